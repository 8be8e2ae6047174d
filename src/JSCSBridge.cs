/*
 * Gives page script a COM-visible object whose five public methods each forward one call,
 * unchanged, to the same-named method of the SpeechRecognizeManager passed in. The ComVisible and
 * AutoDual attributes expose these methods through a dual COM interface so script can call them.
 */
using System.Runtime.InteropServices;

namespace BouyomiDiscord
{
    /// <summary>
    /// 音声認識ページ (WebView2) へ "class" として渡すホストオブジェクト。
    /// ページからの呼び出しを音声認識マネージャーへ引き渡す。
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class JSCSBridge
    {
        /// <summary>
        /// 音声認識マネージャー
        /// </summary>
        private SpeechRecognizeManager manager;

        /// <summary>
        /// The reference is kept as given and is the only state the bridge holds.
        /// </summary>
        public JSCSBridge(SpeechRecognizeManager manager)
        {
            this.manager = manager;
        }

        /// <summary>開始通知</summary>
        public void NotifyStartRecognize()
        {
            manager.NotifyStartRecognize();
        }

        /// <summary>停止通知</summary>
        public void NotifyStopRecognize()
        {
            manager.NotifyStopRecognize();
        }

        /// <summary>テキスト認識</summary>
        public void RecognizeText(string text)
        {
            manager.RecognizeText(text);
        }

        /// <summary>開始要求</summary>
        public void StartRecognize()
        {
            manager.StartRecognize();
        }

        /// <summary>停止要求</summary>
        public void StopRecognize()
        {
            manager.StopRecognize();
        }
    }
}
