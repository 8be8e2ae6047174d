/*
 * Runs speech recognition inside a web page hosted in the parent form's WebView2 control and
 * tracks its progress as a StatusList value. Initialize hooks the WebView2 events and starts core
 * creation. When that completes, the settings are locked down, JSCSBridge is exposed to page
 * script, cookies are cleared, and the page is loaded. A successful load sets WAITING_START.
 * StartRecognize and StopRecognize call the page functions startSR and stopSR and enter the
 * REQUEST states, while NotifyStartRecognize and NotifyStopRecognize complete the transitions.
 * RecognizeText forwards recognized text to EventRecognizeText subscribers, and after construction
 * every status change goes through UpdateStatus, which raises EventUpdateStatus.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Windows.Forms;

namespace BouyomiDiscord
{
    /// <summary>
    /// 音声認識マネージャー
    /// </summary>
    public class SpeechRecognizeManager
    {
        /// <summary>
        /// ステータスリスト
        /// </summary>
        public enum StatusList
        {
            /// <summary>
            /// GetStatusText has no branch for NOT_INITIALIZED, so that value falls through to the
            /// default text.
            /// </summary>
            NOT_INITIALIZED = 0,//未初期化
            WAITING_START, //開始待ち
            REQUEST_START, //開始リクエスト
            RECOGNIZING, //音声認識中
            REQUEST_STOP, //停止リクエスト
            DISABLE, //利用不可
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public StatusList Status { get; set; }

        /// <summary>
        /// ステータス更新通知
        /// </summary>
        public event EventHandler<GenericEventArgs> EventUpdateStatus;
        /// <summary>
        /// テキスト認識通知
        /// </summary>
        public event EventHandler<GenericEventArgs> EventRecognizeText;

        /// <summary>
        /// 親フォーム
        /// </summary>
        MainForm parent;
        /// <summary>
        /// Webページ用ブリッジ
        /// </summary>
        JSCSBridge bridge;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親フォーム</param>
        public SpeechRecognizeManager(MainForm parent)
        {
            this.parent = parent;
            Status = StatusList.NOT_INITIALIZED;
        }

        /// <summary>
        /// この音声認識マネージャの初期化
        /// </summary>
        public void Initialize()
        {
            parent.Log("音声認識", "初期化開始");

            // The bridge is created before the core exists so it is ready to be registered once
            // initialization completes.
            bridge = new JSCSBridge(this);

            // Both handlers are subscribed before EnsureCoreWebView2Async so the completion events
            // cannot be missed.
            parent.wv.NavigationCompleted += Wv_NavigationCompleted;
            parent.wv.CoreWebView2InitializationCompleted += Wv_CoreWebView2InitializationCompleted;
            // The call is not awaited; null selects the default environment, and the outcome
            // arrives through Wv_CoreWebView2InitializationCompleted.
            parent.wv.EnsureCoreWebView2Async(null);
        }

        /// <summary>
        /// WebView2の初期化完了通知
        /// </summary>
        private void Wv_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // A null CoreWebView2 means creation failed, and InitializationException carries the
            // reason.
            if (null == parent.wv.CoreWebView2)
            {
                UpdateStatus(StatusList.DISABLE);
                parent.Log("音声認識", "CoreWebView2の生成に失敗しました。音声認識は利用できません。: " + e.InitializationException.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            parent.wv.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            parent.wv.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            // Host objects must be allowed for the object registered by AddHostObjectToScript to
            // be reachable from page script.
            parent.wv.CoreWebView2.Settings.AreHostObjectsAllowed = true;
            parent.wv.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;
            parent.wv.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;
            parent.wv.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
            parent.wv.CoreWebView2.Settings.IsPinchZoomEnabled = false;
            parent.wv.CoreWebView2.Settings.IsScriptEnabled = true;
            parent.wv.CoreWebView2.Settings.IsStatusBarEnabled = false;
            parent.wv.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
            parent.wv.CoreWebView2.Settings.IsWebMessageEnabled = true;
            parent.wv.CoreWebView2.Settings.IsZoomControlEnabled = false;

            // Page script reaches the bridge under the name "class" through
            // chrome.webview.hostObjects.
            parent.wv.CoreWebView2.AddHostObjectToScript("class", bridge);
            // Cookies are cleared before navigating so the page loads without any stored cookies.
            parent.wv.CoreWebView2.CookieManager.DeleteAllCookies();
            parent.wv.CoreWebView2.Navigate("https://recognizer.example/speech_recognize/");

            parent.Log("音声認識", "オブジェクト初期化完了");
            parent.Log("音声認識", "音声認識アプリケーション読み込み実行");
        }

        /// <summary>
        /// ロードされた場合
        /// </summary>
        private void Wv_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A failed navigation leaves the page without its scripts, so recognition cannot be used.
            if (!e.IsSuccess)
            {
                UpdateStatus(StatusList.DISABLE);
                parent.Log("音声認識", "音声認識アプリケーションの読み込みに失敗しました。音声認識は利用できません。: " + e.WebErrorStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Any completed navigation, including a repeated one, resets the state to
            // WAITING_START, even during recognition.
            UpdateStatus(StatusList.WAITING_START);
            parent.Log("音声認識", "音声認識アプリケーション読み込み完了");
            parent.Log("音声認識", "開始準備完了");
        }

        /// <summary>
        /// 開始を行う
        /// </summary>
        public void StartRecognize()
        {
            try
            {
                // WebView2 must be used from the thread that created it, so calls from other
                // threads are re-run synchronously on the form's UI thread, where InvokeRequired
                // is false.
                if (parent.InvokeRequired)
                {
                    parent.Invoke(new MethodInvoker(() => { StartRecognize(); }));
                    return;
                }
            }
            catch (Exception)
            {
            }

            // Starting is accepted only from WAITING_START; for example, a second start while in
            // REQUEST_START only logs a notice.
            if (StatusList.WAITING_START != Status)
            {
                parent.Log("音声認識", "音声認識を開始できるステータスではありません。", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // ExecuteScriptAsync is not awaited, so RECOGNIZING is reached only when
            // NotifyStartRecognize is called.
            UpdateStatus(StatusList.REQUEST_START);
            parent.wv.ExecuteScriptAsync("startSR()");
            parent.Log("音声認識", "音声認識開始リクエスト");
        }

        /// <summary>
        /// 停止を行う
        /// </summary>
        public void StopRecognize()
        {
            try
            {
                if (parent.InvokeRequired)
                {
                    parent.Invoke(new MethodInvoker(() => { StopRecognize(); }));
                    return;
                }
            }
            catch (Exception)
            {
            }

            // Stopping is accepted only from RECOGNIZING, so a stop issued while still in
            // REQUEST_START is refused.
            if (StatusList.RECOGNIZING != Status)
            {
                parent.Log("音声認識", "音声認識を停止できるステータスではありません。", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            UpdateStatus(StatusList.REQUEST_STOP);
            parent.wv.ExecuteScriptAsync("stopSR()");
            parent.Log("音声認識", "音声認識停止リクエスト");
        }

        /// <summary>
        /// 開始通知
        /// </summary>
        public void NotifyStartRecognize()
        {
            // The current status is not checked here; any call sets RECOGNIZING.
            UpdateStatus(StatusList.RECOGNIZING);

            parent.Log("音声認識", "音声認識開始");
        }

        /// <summary>
        /// 停止通知
        /// </summary>
        public void NotifyStopRecognize()
        {
            // Returning to WAITING_START lets StartRecognize be accepted again.
            UpdateStatus(StatusList.WAITING_START);

            parent.Log("音声認識", "音声認識終了");
        }

        /// <summary>
        /// テキスト認識
        /// </summary>
        /// <param name="text">認識した文字列</param>
        public void RecognizeText(string text)
        {
            // Null or empty text raises no event and writes no log entry.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (null != EventRecognizeText)
            {
                EventRecognizeText(this, new GenericEventArgs { Value = text });
            }

            parent.Log("音声認識", "認識テキスト: " + text);

        }

        /// <summary>
        /// ステータスの更新
        /// </summary>
        /// <param name="stat">ステータス</param>
        private void UpdateStatus(StatusList stat)
        {
            Status = stat;

            if (null != EventUpdateStatus)
            {
                // Value carries the boxed StatusList, which subscribers must cast back.
                EventUpdateStatus(this, new GenericEventArgs { Value = Status });
            }
        }

        /// <summary>
        /// ステータス文字列の取得
        /// </summary>
        /// <returns>ステータス文字列</returns>
        public string GetStatusText()
        {
            // The default text covers NOT_INITIALIZED and any value not matched below.
            string retStr = "準備中";
            if (StatusList.WAITING_START == Status)
            {
                retStr = "開始待ち";
            }
            else if (StatusList.REQUEST_START == Status)
            {
                retStr = "開始処理中";
            }
            else if (StatusList.RECOGNIZING == Status)
            {
                retStr = "音声認識実行中";
            }
            else if (StatusList.REQUEST_STOP == Status)
            {
                retStr = "停止処理中";
            }
            else if (StatusList.DISABLE == Status)
            {
                retStr = "利用不可";
            }
            return retStr;
        }
    }
}
