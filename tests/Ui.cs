using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BouyomiDiscord.Tests
{
    /// <summary>
    /// Runs the program's windows on one UI thread, as the program has one (under Mono every await
    /// returns to the first UI thread), and answers every dialog: under Xvfb a modal dialog would
    /// wait forever.
    /// </summary>
    static class Ui
    {
        // Captions of the dialogs answered so far; each is answered Yes (or OK).
        public static readonly ConcurrentQueue<string> Captions = new ConcurrentQueue<string>();

        static Control uiThread;

        static Ui()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            uiThread = control;
            new Thread(AnswerDialogs) { IsBackground = true }.Start();
        }

        static void AnswerDialogs()
        {
            var answered = new HashSet<Form>();
            while (true)
            {
                Thread.Sleep(50);
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    continue; // the UI thread changed the list meanwhile
                }
                foreach (Form dialog in forms)
                {
                    if (!(dialog is MainForm) && dialog.IsHandleCreated && answered.Add(dialog))
                    {
                        Captions.Enqueue(dialog.Text);
                        dialog.BeginInvoke(new MethodInvoker(() => { dialog.DialogResult = DialogResult.Yes; }));
                    }
                }
            }
        }

        /// <summary>Opens the main window; returns it once its start-up is done.</summary>
        public static MainForm Start(Func<MainForm> open = null)
        {
            while (Captions.TryDequeue(out _)) { }
            MainForm form = open != null ? open() : (MainForm)uiThread.Invoke(new Func<MainForm>(() =>
            {
                var window = new MainForm();
                window.Show();
                return window;
            }));
            // Speech recognition is the last to start; under Mono it ends in DISABLE, with a dialog.
            WaitFor(() => Captions.Contains("音声認識"));
            WaitForDialogs(form);
            return form;
        }

        /// <summary>Waits until every dialog has been answered and the window takes input again.</summary>
        public static void WaitForDialogs(MainForm form)
        {
            WaitFor(() => (bool)form.Invoke(new Func<bool>(() => Application.OpenForms.Cast<Form>().All(f => f is MainForm) && form.Enabled)));
        }

        public static void Close(MainForm form)
        {
            if (!form.IsDisposed)
            {
                form.Invoke(new MethodInvoker(form.Close));
            }
        }

        public static T Get<T>(MainForm form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static string Text(MainForm form, string name)
        {
            return (string)form.Invoke(new Func<string>(() => Get<Control>(form, name).Text));
        }

        public static void OnUi(MainForm form, Action action)
        {
            form.Invoke(action);
        }

        public static void Click(MainForm form, string button)
        {
            WaitForDialogs(form);
            OnUi(form, () => Get<Button>(form, button).PerformClick());
        }

        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Thread.Sleep(50);
            }
        }
    }
}
