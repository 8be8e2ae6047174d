/*
 * Watches for a running BouyomiChan process, can launch it, installs a bridge plugin DLL into its
 * folder, and sends it text over local HTTP to get back a sound file name. Initialize optionally
 * launches the program, checks the process list at once, and then starts a timer that repeats the
 * check every three seconds. Each time the running state changes, EventUpdateStatus is raised.
 * Launching requires the plugin beside the EXE to match the bundled copy under bouyomiPlugin in
 * both size and file version. CreateSound proceeds only while Status is ENABLE, and the result
 * arrives later through EventCreateSoundComplete.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;

namespace BouyomiDiscord
{
    public class BouyomiManager
    {
        /// <summary>
        /// NOT_INITIALIZED lasts only until the first process check; after that Status switches
        /// between ENABLE and DISABLE as the process appears and disappears.
        /// </summary>
        public enum StatusList
        {
            NOT_INITIALIZED,
            ENABLE,
            DISABLE,
        }

        // メインフォームの参照
        private MainForm parent;

        // 棒読みちゃん状態確認用タイマー
        private System.Timers.Timer tmProcessMonitor;

        /// <summary>
        /// Value carries the new StatusList.
        /// </summary>
        public event EventHandler<GenericEventArgs> EventUpdateStatus;
        /// <summary>
        /// Value is the response body from the local HTTP endpoint, taken as the generated file
        /// name.
        /// </summary>
        public event EventHandler<GenericEventArgs> EventCreateSoundComplete;

        public StatusList Status { get; set; }

        public BouyomiManager(MainForm parent)
        {
            this.parent = parent;

            this.Status = StatusList.NOT_INITIALIZED;
        }

        /// <summary>
        /// Launching comes before the first check, so a process started here is already counted by
        /// that check.
        /// </summary>
        public void Initialize()
        {
            parent.Log("棒読み連携", "初期化開始");
            if (Properties.Settings.Default.BOUYOMI_RUN_ON_LOGIN)
            {
                RunBouyomi();
            }

            // 棒読みちゃん状態確認を即実行する
            CheckBouyomiProcess();

            // タイマーオブジェクト生成
            tmProcessMonitor = new System.Timers.Timer();
            tmProcessMonitor.AutoReset = true;
            tmProcessMonitor.Interval = 3 * 1000; // ms
            tmProcessMonitor.Elapsed += TmProcessMonitor_Elapsed;

            // タイマー開始
            tmProcessMonitor.Start();
        }

        /// <summary>
        /// A System.Timers.Timer with no synchronizing object raises Elapsed on a thread-pool
        /// thread, so status events raised from here do not arrive on the UI thread.
        /// </summary>
        private void TmProcessMonitor_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckBouyomiProcess();
        }

        /// <summary>棒読みちゃんプロセスの状況確認・保存と、画面反映</summary>
        private void CheckBouyomiProcess()
        {
            // Running means at least one process named BouyomiChan exists, whatever its path; the
            // name is given without the .exe extension.
            bool isRunning = false;

            // プロセスが起動しているかの確認
            isRunning = (Process.GetProcessesByName("BouyomiChan").Length != 0);

            // 起動状況の更新
            if ((isRunning && StatusList.ENABLE != Status) || (!isRunning && StatusList.DISABLE != Status))
            {
                // The event fires only on a transition. For example, DISABLE followed by a check
                // that finds the process becomes ENABLE and raises once, and later checks that
                // still find it raise nothing. Coming from NOT_INITIALIZED, the first check always
                // raises.
                Status = (isRunning ? StatusList.ENABLE : StatusList.DISABLE);

                // 状態変更イベントを発行
                if (EventUpdateStatus != null)
                {
                    EventUpdateStatus(this, new GenericEventArgs() { Value = Status });
                }
            }
        }

        // 棒読みちゃんの起動
        private void RunBouyomi()
        {
            // Each check logs and stops on failure, in this order: the path is set and the file
            // exists, no instance is already running, the plugin is present beside the EXE, and
            // the plugin matches the bundled copy. Only then is the EXE started.
            parent.Log("棒読み連携", "棒読みちゃん起動");
            string exePath = Properties.Settings.Default.BOUYOMI_EXE_PATH;

            // パス項目未指定
            if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
            {
                parent.Log("棒読み連携", "棒読みちゃんEXEファイルのパスが未指定、または不正");
                return;
            }
            Process[] prcs = Process.GetProcessesByName("BouyomiChan");
            if (prcs.Length != 0)
            {
                parent.Log("棒読み連携", "既に起動済");
                return;
            }

            // プラグイン連携状態の確認を行う
            if (false == IsLibraryInstalled())
            {
                // 未インストールの場合アラートを出し、起動しない
                parent.Log("棒読み連携", "棒読みちゃん側に連携プラグインが導入されていないため、自動起動を実施しません。",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Reached only after IsLibraryInstalled succeeded, so the destination plugin file
            // exists here; a missing bundled copy counts as not valid.
            if (false == IsValidLibraryInstalled())
            {
                parent.Log("棒読み連携", "棒読みちゃん側に導入されている連携プラグインが古い可能性があります。再インストールをしてください。",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Process.Start(exePath);
        }


        private bool IsLibraryInstalled()
        {
            // Looks only in the EXE's own folder; both callers check that the EXE path setting is
            // valid before calling this.
            FileInfo fi = new FileInfo(Properties.Settings.Default.BOUYOMI_EXE_PATH);
            string pluginFullPath = Path.Combine(fi.DirectoryName, @"Plugin_BouyomiBridge.dll");
            return (File.Exists(pluginFullPath));
        }

        private bool IsValidLibraryInstalled()
        {
            FileInfo fi = new FileInfo(Properties.Settings.Default.BOUYOMI_EXE_PATH);
            string destFile = Path.Combine(fi.DirectoryName, @"Plugin_BouyomiBridge.dll");
            string srcFile = GetPluginLocalPath();
            if (!File.Exists(srcFile))
            {
                return false;
            }

            // サイズ一致の確認
            long destSize = new FileInfo(destFile).Length;
            long srcSize = new FileInfo(srcFile).Length;
            if (destSize != srcSize)
            {
                return false;
            }

            // バージョン確認
            FileVersionInfo destVersion = FileVersionInfo.GetVersionInfo(destFile);
            FileVersionInfo srcVersion = FileVersionInfo.GetVersionInfo(srcFile);
            // The version strings are compared as text, so two files without version resources
            // (both null) count as equal.
            if (destVersion.FileVersion != srcVersion.FileVersion)
            {
                return false;
            }

            return true;
        }

        private string GetPluginLocalPath()
        {
            // Relative to the EXE folder, whatever the working directory the program was started in.
            string pluginDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bouyomiPlugin");
            return Path.Combine(pluginDir, @"Plugin_BouyomiBridge.dll");
        }

        // 棒読みちゃんライブラリのインストール
        public void InstallLibrary()
        {
            // The path is checked first, then the user is asked before overwriting an existing
            // plugin, then the code waits until BouyomiChan has stopped, then copies the bundled
            // DLL, and finally offers to start the program.
            parent.Log("棒読み連携", "ライブラリインストール");
            string exePath = Properties.Settings.Default.BOUYOMI_EXE_PATH;

            // パス項目未指定
            if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
            {
                MessageBox.Show("【棒読み連携】先に「棒読みちゃんEXEファイル」の指定を行ってください。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 処理確認
            if (IsLibraryInstalled())
            {
                DialogResult retOw = MessageBox.Show("【棒読み連携】既にライブラリがインストール済です。上書きしてよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == retOw)
                {
                    return;
                }
            }

            // 棒読みちゃんの停止 
            bool isCanceled = false;
            // Repeats until no BouyomiChan process remains or the user cancels; pressing OK while
            // it is still running just shows the prompt again.
            while (true)
            {
                Process[] prcs = Process.GetProcessesByName("BouyomiChan");
                if (prcs.Length == 0)
                {
                    break;
                }

                DialogResult ret = MessageBox.Show("【棒読み連携】既に棒読みちゃんが動いています。\n停止してから OK を押してください。\nキャンセルを推すとインストールを中断します。",
                                                    "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (DialogResult.Cancel == ret)
                {
                    isCanceled = true;
                    break;
                }
            }
            if (isCanceled)
            {
                return;
            }

            // コピー
            string sourceFilePath = GetPluginLocalPath();
            FileInfo fi = new FileInfo(exePath);
            string destFilePath = Path.Combine(fi.DirectoryName, @"Plugin_BouyomiBridge.dll");
            if (!File.Exists(sourceFilePath))
            {
                MessageBox.Show("【棒読み連携】インストールする連携プラグインが見つかりません。\n" + sourceFilePath, "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Overwrite is true, so a plugin already in the folder is replaced.
            File.Copy(sourceFilePath, destFilePath, true);

            var retRun = MessageBox.Show("【棒読み連携】インストールが完了しました。\n棒読みちゃん側でプラグインの有効化などの設定を行ってください。\nこのまま棒読みちゃんを起動しますか？",
                                                "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DialogResult.Yes == retRun)
            {
                Process.Start(exePath);
            }
        }

        /// <summary>サウンドファイル生成要求</summary>
        public void CreateSound(string text)
        {
            // 棒読みちゃんが起動していない場合は処理をしない
            if (StatusList.ENABLE != Status)
            {
                parent.Log("棒読み連携", "棒読みちゃんが起動していないため、サウンドファイルの生成ができません。",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Returns at once; the async void helper delivers its outcome later, either through
            // EventCreateSoundComplete or as a logged failure.
            CreateSoundHelper(text);
        }

        /// <summary>サウンドファイル生成要求 (非同期メソッドの呼び出し用)</summary>
        private async void CreateSoundHelper(string text)
        {
            try
            {
                string urlEncoded = System.Web.HttpUtility.UrlEncode(text);
                string fileName = "";
                string url = @"http://localhost:" + Properties.Settings.Default.BOUYOMI_LINK_PORT.ToString() + @"/?text=" + urlEncoded;
                using (HttpClient client = new HttpClient())
                {
                    // An error status is thrown and reported below instead of being passed on as a
                    // file name.
                    fileName = (await client.GetAsync(url)).EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
                }

                // サウンドファイル生成完了
                if (EventCreateSoundComplete != null)
                {
                    EventCreateSoundComplete(this, new GenericEventArgs() { Value = fileName });
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a refused connection or a non-success status, is only
                // logged, and EventCreateSoundComplete is not raised.
                parent.Log("棒読み連携", "サウンドファイルの生成に失敗しました。: " + ex.Message,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // 状態の更新
        private void UpdateStatus(StatusList stat)
        {
            // Sets Status and raises EventUpdateStatus even when the value is unchanged, unlike
            // the process check, which raises only on a change.
            this.Status = stat;

            // 状態変更イベントを発行
            if (EventUpdateStatus != null)
            {
                EventUpdateStatus(this, new GenericEventArgs() { Value = this.Status });
            }
        }

        // 状態を文字で返す
        public string GetStatusText()
        {
            // Every status other than ENABLE or DISABLE, which here means NOT_INITIALIZED, shows
            // the preparing text.
            string ret = "準備中";
            if (StatusList.ENABLE == Status)
            {
                ret = "起動中";
            }
            else if (StatusList.DISABLE == Status)
            {
                ret = "未起動";
            }

            return ret;
        }
    }
}
