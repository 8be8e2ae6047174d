// Stand-in for the bridge plugin that runs inside BouyomiChan: it listens on localhost at port
// 38723 (or the port in the environment variable BOUYOMI_LINK_PORT), speaks the text of
// "GET /?text=<url-encoded text>" into a new WAV file with espeak-ng, and answers with that
// file's full path as plain text.
using BouyomiChan;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Plugin_BouyomiBridge
{
    public class BouyomiBridge : IPlugin
    {
        private HttpListener listener = new HttpListener();

        public void Begin()
        {
            string port = Environment.GetEnvironmentVariable("BOUYOMI_LINK_PORT");
            listener.Prefixes.Add("http://localhost:" + (string.IsNullOrEmpty(port) ? "38723" : port) + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string text = HttpUtility.ParseQueryString(context.Request.Url.Query)["text"] ?? "";
                string wavPath = Path.Combine(Path.GetTempPath(), "BouyomiBridge_" + Guid.NewGuid().ToString("N") + ".wav");

                // 日本語の音声で WAV ファイルを生成する (テキストは標準入力から渡す)
                var psi = new ProcessStartInfo("espeak-ng", "-v ja --stdin -w \"" + wavPath + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                };
                using (Process espeak = Process.Start(psi))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    espeak.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                    espeak.StandardInput.Close();
                    espeak.WaitForExit();
                }

                byte[] body = Encoding.UTF8.GetBytes(wavPath);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
