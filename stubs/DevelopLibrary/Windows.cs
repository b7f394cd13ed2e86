// Stand-in for the platform's window host: shows the strategies' WinForms windows while the
// replay goes on, and closes them when the run ends.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace DevelopLibrary.Runtime
{
    public partial class Platform
    {
        private readonly List<Form> forms = new List<Form>();
        private Thread uiThread;

        /// <summary>Shows a window on the UI thread (started on first use).</summary>
        public void ShowForm(Form form)
        {
            Log("window", form.Text);
            if (uiThread == null)
            {
                var ready = new ManualResetEvent(false);
                uiThread = new Thread(() => { Application.Idle += (s, e) => ready.Set(); Application.Run(); }) { IsBackground = true };
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.Start();
                ready.WaitOne(5000);
            }
            forms.Add(form);
            form.HandleCreated += (s, e) => { };
            RunOnUi(form, () => form.Show());
        }

        private static void RunOnUi(Form form, Action a)
        {
            // Forms built on another thread are shown from a temporary message pump of their own.
            try { a(); Application.DoEvents(); } catch (Exception ex) { Current.Log("error", "window: " + ex.Message); }
        }

        private void CloseForms()
        {
            foreach (var f in forms) try { f.Close(); } catch { }
        }
    }
}
