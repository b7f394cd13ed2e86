// Part of the platform stand-in: the window host. The strategies' WinForms windows live on the
// replay thread (the one that built them in the strategy's field initialiser), which pumps their
// messages between ticks. So the code's per-tick updates need no Invoke, and a button click runs
// one at a time with the other callbacks. Windows close when the run ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DevelopLibrary.Runtime
{
    public partial class Platform
    {
        private readonly List<Form> forms = new List<Form>();

        /// <summary>Shows a window (its Load runs before this returns); when it closes, prints what it shows.</summary>
        public void ShowForm(Form form)
        {
            Log("window", "show " + form.Text);
            if (!forms.Contains(form))
            {
                forms.Add(form);
                form.HandleDestroyed += (s, e) => Log("window", "closed " + form.Text + ": " + string.Join(" | ", Shown(form)));
            }
            form.Show();
            Application.DoEvents();
        }

        /// <summary>The values a window's boxes and grids show (a log box: its last line).</summary>
        private static IEnumerable<string> Shown(Control c)
        {
            var grid = c as DataGridView;
            if (grid != null)
                return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(x => Convert.ToString(x.Value))));
            if (c is TextBoxBase)
                return new[] { c.Text.Split('\r', '\n').LastOrDefault(l => l.Length > 0) ?? "" };
            return c.Controls.Cast<Control>().Reverse().SelectMany(Shown);
        }

        /// <summary>The pause between replayed ticks; open windows are kept live (painted, clickable) meanwhile.</summary>
        public void Pump(int ms)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            do
            {
                if (forms.Any(f => !f.IsDisposed)) lock (Lock) { Application.DoEvents(); Drain(); }
                if (ms > 0) Thread.Sleep(Math.Max(0, Math.Min(10, (int)(until - DateTime.Now).TotalMilliseconds)));
            } while (DateTime.Now < until);
        }

        /// <summary>The user clicks the button with this text in the open windows (--at HH:mm:ss=click:TEXT).</summary>
        public void Click(string text)
        {
            foreach (var f in forms.Where(x => !x.IsDisposed).ToList())
                foreach (var b in Buttons(f).Where(x => x.Text == text)) Dispatch("click " + text, b.PerformClick);
        }

        private static IEnumerable<Button> Buttons(Control c)
        {
            return c.Controls.OfType<Button>().Concat(c.Controls.Cast<Control>().SelectMany(Buttons));
        }

        private void CloseForms()
        {
            foreach (var f in forms.Where(x => !x.IsDisposed)) f.Close();
            forms.Clear();
        }
    }
}
