using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Email2SMS.Tests
{
    public class JobTests
    {
        private readonly ClsMain clsMain = new ClsMain();

        [Fact]
        public void StartOpensTheMainWindowWithItsRibbonAndStatusBar()
        {
            App.Reset("COM3");
            Form main = null;
            string[] missing = null;
            object[] shown = null;
            // Main blocks in the message loop until the main window closes, so the checks run from
            // a timer tick inside that loop. The timer is disposed at once so that it acts only on
            // the first window found, and closing the window lets Main return.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                main = Application.OpenForms.OfType<MDIParent1>().FirstOrDefault();
                if (main == null) return;
                timer.Dispose();
                missing = new[] { "Exit", "About", "Data", "Email to SMS", "Show/Hide", "Status Bar", "Workspace", "Options", "Settings",
                    "Window", "Always on Top", "Horizontal", "Vertical", "Cascade" }.Where(t => App.Item(main, t) == null).ToArray();
                // Exit sits in the drop-down of the "File" system button. The first tab is
                // "&Home", the Status Bar and Workspace buttons start checked, and the status
                // strip holds four panes.
                shown = new object[] { App.Item(main, "Exit").OwnerItem.GetType(), main.Controls.OfType<TabControl>().Single().TabPages[0].Text,
                    App.Checked(main, "Status Bar"), App.Checked(main, "Workspace"), main.Controls.OfType<StatusStrip>().Single().Items.Count };
                main.Close();
            };
            timer.Start();

            // Main is non-public and takes no arguments, so it is invoked by reflection with null.
            typeof(MDIParent1).Assembly.GetType("Email2SMS.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.Equal("SytaVan Email2SMS", main.Text);
            Assert.Equal(new object[] { typeof(ToolStripDropDownButton), "&Home", true, true, 4 }, shown);
            Assert.Empty(missing);
        }

        [Fact]
        public void LoadWithAModemSetsTheModemUpFromTheSettings()
        {
            App.Reset("COM3");
            App.Store("POP3 Server", "pop.example.com");
            App.Store("POP3 Port", "110");
            App.Store("POP3 SSL", "False");
            App.Store("POP3 Username", "user");
            App.Store("POP3 Password", "secret");
            App.Store("POP3 SPA", "False");
            App.Store("POP3 Activate", "True");
            App.Store("Modem Parameters", "COM3,9600");
            App.Store("SMSC", "+15550199");
            App.Store("Wait sec", "7");
            App.Store("Permit", "True");
            App.Store("Prevent", "False");
            // This is cleared first so that the assertion below proves the load connected the
            // modem.
            clsMain.gsmDeviceConnected = false;

            using (App.Start())
            {
                Assert.True(clsMain.gsmDeviceConnected);
                Assert.Equal(App.Smsc, clsMain.gsmSMSC);
                Assert.Equal(9600, clsMain.gsmDevice.BaudRate);
                Assert.Equal(7, clsMain.gsmDevice.SMSInterval);
            }
        }

        [Fact]
        public void LoadWithoutAModemSaysSoAndLoadsNoSettings()
        {
            // With no modem port set, loading shows a message box and stops before reading the
            // settings. The stored server name therefore never reaches pop3ServerName.
            App.Reset(null);
            App.Store("POP3 Server", "pop.example.com");
            clsMain.pop3ServerName = string.Empty;

            using (var dialogs = new Dialogs())
            using (App.Start())
            {
                // App.Text joins the box's string fields with '|', and the first of them holds the
                // message.
                Assert.Equal("COM Port unavailable", App.Text(dialogs.Seen.Single()).Split('|')[0]);
                Assert.Equal(string.Empty, clsMain.pop3ServerName);
            }
        }

        [Fact]
        public void WindowCommandsToggleBarsAndArrangeChildren()
        {
            App.Reset("COM3");
            using (var form = App.Start())
            {
                var status = form.Controls.OfType<StatusStrip>().Single();
                var workspace = form.Controls["TabWorkspace"];

                // Each toggle flips both the bar's visibility and its own button's check, and a
                // second click restores both.
                App.Click(form, "Status Bar");
                Assert.False(status.Visible || App.Checked(form, "Status Bar"));
                App.Click(form, "Status Bar");
                Assert.True(status.Visible && App.Checked(form, "Status Bar"));
                App.Click(form, "Workspace");
                Assert.False(workspace.Visible || App.Checked(form, "Workspace"));
                App.Click(form, "Workspace");
                Assert.True(workspace.Visible && App.Checked(form, "Workspace"));
                App.Click(form, "Always on Top");
                Assert.True(form.TopMost && App.Checked(form, "Always on Top"));
                App.Click(form, "Always on Top");
                Assert.False(form.TopMost || App.Checked(form, "Always on Top"));

                var a = new Form { MdiParent = form, Text = "A" };
                var b = new Form { MdiParent = form, Text = "B" };
                a.Show();
                b.Show();
                // Horizontal stacks the two children (same left, different tops), Vertical sets
                // them side by side, and Cascade offsets both coordinates.
                App.Click(form, "Horizontal");
                Assert.True(a.Left == b.Left && a.Top != b.Top);
                App.Click(form, "Vertical");
                Assert.True(a.Top == b.Top && a.Left != b.Left);
                App.Click(form, "Cascade");
                Assert.True(a.Top != b.Top && a.Left != b.Left);

                // F5 refreshes the form last opened.
                using (var dialogs = new Dialogs())
                {
                    // By the time Click returns, the timer has closed the Email dialog, but it is
                    // only disposed with dialogs. F5 still reloads that dialog's list from the
                    // email table, which Reset emptied, so the inserted row is its only item.
                    App.Click(form, "Email to SMS");
                    App.Sql("insert into email (email) values ('new@example.com')");
                    App.Call(form, "OnKeyDown", new KeyEventArgs(Keys.F5));
                    Assert.Equal(new object[] { "new@example.com" }, App.Get<ListBox>(dialogs.Seen.Single(), "lstEmail").Items.Cast<object>());
                }

                App.Click(form, "Exit");
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void AboutOpensTheAboutBox()
        {
            App.Reset("COM3");
            using (var form = App.Start())
            using (var dialogs = new Dialogs())
            {
                App.Click(form, "About");
                var about = Assert.IsType<FrmAbout>(dialogs.Seen.Single());
                // The About box shows the assembly's informational version after "Version ".
                string version = typeof(FrmAbout).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
                Assert.Contains(about.Controls.Cast<Control>(), c => c.Text == "Version " + version);
            }
        }

        [Fact]
        public void AnExpiredDemoOpensNothingButExitAndAbout()
        {
            App.Reset("COM3");
            using (var form = App.Start())
            {
                // The flag is set after loading. From then on, Settings and Email to SMS show only
                // an expiry message, while About and Exit still work.
                clsMain.demoExpired = true;
                try
                {
                    foreach (string command in new[] { "Settings", "Email to SMS" })
                    {
                        using (var dialogs = new Dialogs())
                        {
                            App.Click(form, command);
                            Assert.Contains("already expired", App.Text(dialogs.Seen.Single()));
                        }
                    }
                    using (var dialogs = new Dialogs())
                    {
                        App.Click(form, "About");
                        Assert.IsType<FrmAbout>(dialogs.Seen.Single());
                    }
                    App.Click(form, "Exit");
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    // The flag is shared by every ClsMain instance, so it is cleared even when an
                    // assertion fails, leaving later tests unaffected.
                    clsMain.demoExpired = false;
                }
            }
        }
    }
}
