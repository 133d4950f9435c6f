using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Email2SMS.Tests
{
    public class DialogTests
    {
        private readonly ClsMain clsMain = new ClsMain();

        /// <summary>
        /// Fields and Values pair by index. cboPort and cboBaud come back joined as the modem
        /// parameters "COM5,19200".
        /// </summary>
        private static readonly string[] Fields = { "txtServer", "txtPort", "txtUsername", "txtPassword", "cboPort", "cboBaud", "txtSMSC", "txtWaitSec" };
        private static readonly string[] Values = { "pop.example.com", "995", "user", "secret", "COM5", "19200", "+15550177", "3" };
        private static readonly string[] Checks = { "chkSSL", "chkSPA", "chkActivate", "chkPermit", "chkPrevent" };

        [Fact]
        public void SettingsAreSavedLoadedAndApplied()
        {
            App.Reset("COM5");
            bool[] refused = null;
            using (var form = App.Start())
            {
                using (new Dialogs(d =>
                {
                    for (int i = 0; i < Fields.Length; i++) App.Get<Control>(d, Fields[i]).Text = Values[i];
                    // Every box is ticked except chkPermit, so the saved flags read true, true,
                    // true, false, true.
                    foreach (string check in Checks) App.Get<CheckBox>(d, check).Checked = check != "chkPermit";
                    // OnKeyPress is raised by reflection so that the dialog's key filter on
                    // txtPort runs. Handled true means the key was refused: the letter is refused
                    // and the digit is let through.
                    refused = new[] { 'a', '5' }.Select(c =>
                    {
                        var e = new KeyPressEventArgs(c);
                        App.Call(App.Get<TextBox>(d, "txtPort"), "OnKeyPress", e);
                        return e.Handled;
                    }).ToArray();
                    App.Get<Button>(d, "btnSave").PerformClick();
                }))
                {
                    App.Click(form, "Settings");
                }

                Assert.Equal(new[] { true, false }, refused);
                Assert.True(clsMain.gsmDeviceConnected);
                Assert.Equal(19200, clsMain.gsmDevice.BaudRate);
                Assert.Equal(3, clsMain.gsmDevice.SMSInterval);

                // Each field is set to the opposite of its expected value, so the assertion below
                // holds only if getConfigs really reloaded it from the database.
                clsMain.pop3ServerName = clsMain.pop3Username = clsMain.pop3Password = clsMain.gsmModemParameters = string.Empty;
                clsMain.pop3ServerPort = clsMain.waitSec = 0;
                clsMain.pop3SSL = clsMain.pop3SPA = clsMain.pop3Activate = clsMain.isPreventEmail = false;
                clsMain.isPermitEmail = true;
                new ClsMain().getConfigs();
                Assert.Equal(new object[] { "pop.example.com", 995, "user", "secret", "COM5,19200", "+15550177", 3, true, true, true, false, true },
                    new object[] { clsMain.pop3ServerName, clsMain.pop3ServerPort, clsMain.pop3Username, clsMain.pop3Password, clsMain.gsmModemParameters,
                        clsMain.gsmSMSC, clsMain.waitSec, clsMain.pop3SSL, clsMain.pop3SPA, clsMain.pop3Activate, clsMain.isPermitEmail, clsMain.isPreventEmail });

                string[] shown = null;
                bool[] checks = null;
                using (new Dialogs(d =>
                {
                    shown = Fields.Select(f => App.Get<Control>(d, f).Text).ToArray();
                    checks = Checks.Select(c => App.Get<CheckBox>(d, c).Checked).ToArray();
                }))
                {
                    App.Click(form, "Settings");
                }
                Assert.Equal(Values, shown);
                Assert.Equal(new[] { true, true, true, false, true }, checks);
            }
        }

        [Fact]
        public void EmailListAddsValidNewAddressesAndDeletes()
        {
            App.Reset("COM3");
            object[] listed = null;
            using (var form = App.Start())
            using (var dialogs = new Dialogs(d =>
            {
                var email = App.Get<TextBox>(d, "txtEmail");
                var list = App.Get<ListBox>(d, "lstEmail");
                foreach (string address in new[] { "a@example.com", "b@example.com", "not an address", "a@example.com" })
                {
                    email.Text = address;
                    App.Get<Button>(d, "btnAdd").PerformClick();
                }
                list.SelectedItem = "b@example.com";
                App.Get<Button>(d, "btnDelete").PerformClick();
                listed = list.Items.Cast<object>().ToArray();
            }))
            {
                App.Click(form, "Email to SMS");
                // Seen holds the Email dialog plus two more modal dialogs opened while it ran.
                // Only the first dialog gets the callback, so the timer closes the other two as
                // they appear.
                Assert.Equal(3, dialogs.Seen.Count);
            }

            Assert.Equal(new object[] { "a@example.com" }, listed);
            // The list writes through to the email table, and isAuthorization answers from the
            // stored addresses.
            Assert.Equal(1, App.Sql("select count(*) from email"));
            Assert.True(clsMain.isAuthorization("a@example.com"));
            Assert.False(clsMain.isAuthorization("b@example.com"));
        }
    }
}
