using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VBCrypt;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Email2SMS.Tests
{
    /// <summary>
    /// Runs the program as a user does: its database beside the runner (Application.StartupPath),
    /// the modem stand-in on a port, ribbon commands clicked, and modal dialogs handled as they open.
    /// </summary>
    static class App
    {
        public const string Smsc = "+15550100";

        public static string Db
        {
            get { return Application.StartupPath + "\\Email2SMS.db"; }
        }

        // Empties the database and puts the simulated modem on port (null: no modem answers).
        public static void Reset(string modemPort)
        {
            Environment.SetEnvironmentVariable("GSMSMS_MODEM_PORT", modemPort);
            Environment.SetEnvironmentVariable("GSMSMS_MODEM_SMSC", modemPort == null ? null : Smsc);
            Sql("delete from config; delete from email");
            new ClsMain().sqliteConnection = new SQLiteConnection("Data Source=" + Db);
        }

        public static long Sql(string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Db))
            {
                connection.Open();
                return Convert.ToInt64(new SQLiteCommand(sql, connection).ExecuteScalar() ?? 0L);
            }
        }

        // Stores a setting as the Settings dialog does and getConfigValue reads it.
        public static void Store(string key, string value)
        {
            string xkey = string.Empty, xvalue = string.Empty;
            var crypt = new ClsCrypt { Keyword = "YOUR-CONFIG-KEYWORD", AsHex = true };
            crypt.Encrypt(key, ref xkey);
            crypt.Encrypt(value, ref xvalue);
            new ClsMain().addConfig(xkey, xvalue);
        }

        public static MDIParent1 Start()
        {
            var form = new MDIParent1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static ToolStripItem Item(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                var strip = control as ToolStrip;
                var item = strip == null ? null : Find(strip.Items, text);
                item = item ?? Item(control, text);
                if (item != null) return item;
            }
            return null;
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text.Replace("&", "") == text) return item;
                var dropDown = item as ToolStripDropDownItem;
                var found = dropDown == null ? null : Find(dropDown.DropDownItems, text);
                if (found != null) return found;
            }
            return null;
        }

        public static void Click(Form form, string text)
        {
            Item(form, text).PerformClick();
            Application.DoEvents();
        }

        public static bool Checked(Form form, string text)
        {
            return ((ToolStripButton)Item(form, text)).Checked;
        }

        public static T Get<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Call(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        // A message box's text is held in a private field of its form.
        public static string Text(Form dialog)
        {
            return string.Join("|", dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(dialog)).OfType<string>());
        }
    }

    /// <summary>
    /// While it lives, each modal dialog that opens is recorded, closed and at last disposed; the first is handed to
    /// act before, and what act throws is thrown again by Dispose.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<Form> Seen = new List<Form>();
        private readonly Timer _timer = new Timer { Interval = 100 };
        private Exception _error;

        public Dialogs(Action<Form> act = null)
        {
            _timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !Seen.Contains(f));
                if (dialog == null) return;
                bool first = Seen.Count == 0;
                Seen.Add(dialog);
                dialog.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (first) act?.Invoke(dialog);
                    }
                    catch (Exception ex)
                    {
                        _error = ex;
                    }
                    if (dialog.Visible) dialog.Close();
                }));
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
            // Mono's finalizer fails on an undisposed dialog that has an owner.
            Seen.ForEach(dialog => dialog.Dispose());
            if (_error != null) throw new Exception("in a dialog", _error);
        }
    }
}
