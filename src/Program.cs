/*
 * Starts the Windows Forms app with MainForm and routes uncaught exceptions into PerformException.
 * That includes exceptions from the UI message loop and from other threads of the application
 * domain. PerformException writes the message and stack trace to a timestamped text file, tells
 * the user where it went (or shows the message if saving failed), and then exits the application.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace BouyomiDiscord
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The handler is attached before Application.Run so that exceptions thrown inside
            // MainForm's message loop reach it instead of the default error dialog.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Thread.GetDomain() returns the current AppDomain, so this handler sees exceptions
            // thrown on threads other than the UI thread.
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);
            Application.Run(new MainForm());
        }


        /// <summary>
        /// スレッドの例外ハンドリング。
        /// Form上の未捕捉例外をここで捕捉するように、Applicationクラスに登録しておく。
        /// </summary>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            PerformException(e.Exception);
        }
        /// <summary>
        /// スレッド以外の例外ハンドリング。
        /// ハンドルしていない例外をここで捕捉。基本ここには飛んでこず、
        /// Formの未ハンドル例外はThreadExceptionで捕捉される。
        /// AppDomainに登録しておく。
        /// </summary>
        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, in which case
            // nothing is recorded or shown.
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                PerformException(ex);
            }
        }
        /// <summary>
        /// エラーメッセージのファイルへの記録と、
        /// ユーザ向けメッセージを画面に表示する。
        /// </summary>
        public static void PerformException(Exception ex)
        {
            //メッセージの作成
            string time = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The 14-digit timestamp has one-second resolution, and append is false, so two
            // failures within the same second write to the same file and the second overwrites the
            // first.
            string filename = "exception_" + time + ".txt";
            bool isSaved = false;

            //ファイルへの保存
            try
            {
                // GetEncoding sits inside the try, so an unavailable Shift_JIS encoding is treated
                // like any other write failure and leaves isSaved false.
                using (StreamWriter sw = new StreamWriter(filename, false, Encoding.GetEncoding("Shift_JIS")))
                {
                    sw.WriteLine("Date: " + time);
                    sw.WriteLine("Message: " + ex.Message);
                    sw.WriteLine("StackTrace: ");
                    sw.WriteLine(ex.StackTrace);
                    sw.Flush();
                }
                isSaved = true;
            }
            catch (Exception)
            {
                //エラーの記録自体に失敗
            }
            // The relative filename resolves against the current working directory, and FileInfo
            // is used only to show that full path to the user.
            FileInfo fi = new FileInfo(filename);

            //ユーザへ通知 (保存に失敗した場合はエラー内容を画面に出す)
            string detail = isSaved ? "エラー内容を " + fi.FullName + " に保存しました。\r\n開発元にご連絡いただき、指示に従いエラー内容ファイルをお渡しください。\r\n"
                                    : "エラー内容の保存に失敗しました。\r\nエラー内容: " + ex.Message + "\r\n";
            MessageBox.Show("想定外のエラーが発生したため、アプリケーションを終了します。\r\n\r\n" + detail, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Application.Exit asks every message loop to close once the user has dismissed the
            // dialog.
            Application.Exit();//強制終了
        }
    }
}
