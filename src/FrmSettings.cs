/*
 * Edits the application settings. On load, the form asks clsMain to read the stored configuration
 * and copies each value into a control. Save writes every control back as an encrypted key and
 * value pair, inserting or updating each one. It then closes the COM port, rereads the
 * configuration and calls setModemProperties in that order, and closes the dialog with OK. Cancel
 * closes the dialog without writing anything.
 */
using System;
using System.Windows.Forms;
using VBCrypt;

namespace Email2SMS
{
    public class FrmSettings : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// getConfigs fills this instance's fields, and Load then copies them into the controls.
        /// </summary>
        private ClsMain clsMain = new ClsMain();

        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.CheckBox chkSSL;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkSPA;
        private System.Windows.Forms.CheckBox chkActivate;
        private System.Windows.Forms.Label lblModem;
        private System.Windows.Forms.ComboBox cboPort;
        private System.Windows.Forms.ComboBox cboBaud;
        private System.Windows.Forms.Label lblSMSC;
        private System.Windows.Forms.TextBox txtSMSC;
        private System.Windows.Forms.Label lblWaitSec;
        private System.Windows.Forms.TextBox txtWaitSec;
        private System.Windows.Forms.CheckBox chkPermit;
        private System.Windows.Forms.CheckBox chkPrevent;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        public FrmSettings()
        {
            InitializeComponent();
        }

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            clsMain.getConfigs();
            // The port list is filled only when comPorts is not null; the stored port still
            // appears as the box's text either way.
            if (clsMain.comPorts != null) cboPort.Items.AddRange(clsMain.comPorts);
            txtServer.Text = clsMain.pop3ServerName;
            txtPort.Text = clsMain.pop3ServerPort.ToString();
            chkSSL.Checked = clsMain.pop3SSL;
            txtUsername.Text = clsMain.pop3Username;
            txtPassword.Text = clsMain.pop3Password;
            chkSPA.Checked = clsMain.pop3SPA;
            chkActivate.Checked = clsMain.pop3Activate;
            // Modem Parameters is stored as "PORT,BAUD", the form setModemProperties splits.
            string[] modem = clsMain.stringtoArray(clsMain.gsmModemParameters, ",");
            cboPort.Text = modem[0];
            // When the split gives a single element, for example a port with no baud rate, the
            // baud box is left empty.
            cboBaud.Text = modem.Length > 1 ? modem[1] : string.Empty;
            txtSMSC.Text = clsMain.gsmSMSC;
            txtWaitSec.Text = clsMain.waitSec.ToString();
            chkPermit.Checked = clsMain.isPermitEmail;
            chkPrevent.Checked = clsMain.isPreventEmail;
        }

        /// <summary>
        /// This handler is shared by the port and wait-seconds boxes. Setting Handled to true drops
        /// the key, so a key is rejected when isNumber returns true for it and passes through
        /// otherwise.
        /// </summary>
        private void txtNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = clsMain.isNumber(e.KeyChar);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Booleans are stored through bool.ToString as "True" or "False". The modem pair is
            // rebuilt as "PORT,BAUD", for example "COM3,9600", which matches the split done on
            // load.
            saveConfig("POP3 Server", txtServer.Text);
            saveConfig("POP3 Port", txtPort.Text);
            saveConfig("POP3 SSL", chkSSL.Checked.ToString());
            saveConfig("POP3 Username", txtUsername.Text);
            saveConfig("POP3 Password", txtPassword.Text);
            saveConfig("POP3 SPA", chkSPA.Checked.ToString());
            saveConfig("POP3 Activate", chkActivate.Checked.ToString());
            saveConfig("Modem Parameters", cboPort.Text + "," + cboBaud.Text);
            saveConfig("SMSC", txtSMSC.Text);
            saveConfig("Wait sec", txtWaitSec.Text);
            saveConfig("Permit", chkPermit.Checked.ToString());
            saveConfig("Prevent", chkPrevent.Checked.ToString());

            // The port is closed before the settings are reread, and setModemProperties runs only
            // after getConfigs has reloaded the values just saved.
            clsMain.closeCOMPort();
            clsMain.getConfigs();
            clsMain.setModemProperties();
            // Setting DialogResult ends a modal dialog; Close also ends the form when it was
            // opened with Show.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        // Key and value are stored encrypted, as ClsMain.getConfigValue reads them.
        private void saveConfig(string key, string value)
        {
            string _xkey = string.Empty;
            string _xvalue = string.Empty;

            // A new crypt with a fixed keyword and hex output is built on each call. isConfig is
            // given the encrypted key, so the existence test compares ciphertext, and it can find
            // an earlier row only if Encrypt gives the same output for the same name each time.
            ClsCrypt crypt = new ClsCrypt();
            crypt.Keyword = "YOUR-CONFIG-KEYWORD";
            crypt.AsHex = true;
            crypt.Encrypt(key, ref _xkey);
            crypt.Encrypt(value, ref _xvalue);

            // The row is inserted when no row has this encrypted key and updated otherwise, so
            // saving twice leaves one row per setting.
            if (!clsMain.isConfig(_xkey))
                clsMain.addConfig(_xkey, _xvalue);
            else clsMain.updateConfig(_xkey, _xvalue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Save is the AcceptButton and Cancel is the CancelButton with DialogResult.Cancel, so
        /// Enter saves and Esc closes without saving. Only txtPort and txtWaitSec get the key
        /// filter, and txtPassword masks its text.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkSPA = new System.Windows.Forms.CheckBox();
            this.chkActivate = new System.Windows.Forms.CheckBox();
            this.lblModem = new System.Windows.Forms.Label();
            this.cboPort = new System.Windows.Forms.ComboBox();
            this.cboBaud = new System.Windows.Forms.ComboBox();
            this.lblSMSC = new System.Windows.Forms.Label();
            this.txtSMSC = new System.Windows.Forms.TextBox();
            this.lblWaitSec = new System.Windows.Forms.Label();
            this.txtWaitSec = new System.Windows.Forms.TextBox();
            this.chkPermit = new System.Windows.Forms.CheckBox();
            this.chkPrevent = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 18);
            this.lblServer.Text = "POP3 Server";
            this.lblServer.Name = "lblServer";
            this.lblServer.TabIndex = 0;
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(130, 15);
            this.txtServer.Size = new System.Drawing.Size(240, 20);
            this.txtServer.Name = "txtServer";
            this.txtServer.TabIndex = 1;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 45);
            this.lblPort.Text = "POP3 Port";
            this.lblPort.Name = "lblPort";
            this.lblPort.TabIndex = 2;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(130, 42);
            this.txtPort.Size = new System.Drawing.Size(240, 20);
            this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumber_KeyPress);
            this.txtPort.Name = "txtPort";
            this.txtPort.TabIndex = 3;
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Location = new System.Drawing.Point(130, 69);
            this.chkSSL.Text = "POP3 SSL";
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.TabIndex = 4;
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(12, 99);
            this.lblUsername.Text = "POP3 Username";
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.TabIndex = 5;
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(130, 96);
            this.txtUsername.Size = new System.Drawing.Size(240, 20);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.TabIndex = 6;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 126);
            this.lblPassword.Text = "POP3 Password";
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 7;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(130, 123);
            this.txtPassword.Size = new System.Drawing.Size(240, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TabIndex = 8;
            // 
            // chkSPA
            // 
            this.chkSPA.AutoSize = true;
            this.chkSPA.Location = new System.Drawing.Point(130, 150);
            this.chkSPA.Text = "POP3 SPA";
            this.chkSPA.Name = "chkSPA";
            this.chkSPA.TabIndex = 9;
            // 
            // chkActivate
            // 
            this.chkActivate.AutoSize = true;
            this.chkActivate.Location = new System.Drawing.Point(130, 177);
            this.chkActivate.Text = "POP3 Activate";
            this.chkActivate.Name = "chkActivate";
            this.chkActivate.TabIndex = 10;
            // 
            // lblModem
            // 
            this.lblModem.AutoSize = true;
            this.lblModem.Location = new System.Drawing.Point(12, 207);
            this.lblModem.Text = "Modem Parameters";
            this.lblModem.Name = "lblModem";
            this.lblModem.TabIndex = 11;
            // 
            // cboPort
            // 
            this.cboPort.Location = new System.Drawing.Point(130, 204);
            this.cboPort.Size = new System.Drawing.Size(120, 20);
            this.cboPort.Name = "cboPort";
            this.cboPort.TabIndex = 12;
            // 
            // cboBaud
            // 
            this.cboBaud.Location = new System.Drawing.Point(256, 204);
            this.cboBaud.Size = new System.Drawing.Size(114, 20);
            this.cboBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            this.cboBaud.Name = "cboBaud";
            this.cboBaud.TabIndex = 13;
            // 
            // lblSMSC
            // 
            this.lblSMSC.AutoSize = true;
            this.lblSMSC.Location = new System.Drawing.Point(12, 234);
            this.lblSMSC.Text = "SMSC";
            this.lblSMSC.Name = "lblSMSC";
            this.lblSMSC.TabIndex = 14;
            // 
            // txtSMSC
            // 
            this.txtSMSC.Location = new System.Drawing.Point(130, 231);
            this.txtSMSC.Size = new System.Drawing.Size(240, 20);
            this.txtSMSC.Name = "txtSMSC";
            this.txtSMSC.TabIndex = 15;
            // 
            // lblWaitSec
            // 
            this.lblWaitSec.AutoSize = true;
            this.lblWaitSec.Location = new System.Drawing.Point(12, 261);
            this.lblWaitSec.Text = "Wait sec";
            this.lblWaitSec.Name = "lblWaitSec";
            this.lblWaitSec.TabIndex = 16;
            // 
            // txtWaitSec
            // 
            this.txtWaitSec.Location = new System.Drawing.Point(130, 258);
            this.txtWaitSec.Size = new System.Drawing.Size(240, 20);
            this.txtWaitSec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumber_KeyPress);
            this.txtWaitSec.Name = "txtWaitSec";
            this.txtWaitSec.TabIndex = 17;
            // 
            // chkPermit
            // 
            this.chkPermit.AutoSize = true;
            this.chkPermit.Location = new System.Drawing.Point(130, 285);
            this.chkPermit.Text = "Permit";
            this.chkPermit.Name = "chkPermit";
            this.chkPermit.TabIndex = 18;
            // 
            // chkPrevent
            // 
            this.chkPrevent.AutoSize = true;
            this.chkPrevent.Location = new System.Drawing.Point(130, 312);
            this.chkPrevent.Text = "Prevent";
            this.chkPrevent.Name = "chkPrevent";
            this.chkPrevent.TabIndex = 19;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(214, 344);
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 20;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(295, 344);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 21;
            // 
            // FrmSettings
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 379);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.chkSSL);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkSPA);
            this.Controls.Add(this.chkActivate);
            this.Controls.Add(this.lblModem);
            this.Controls.Add(this.cboPort);
            this.Controls.Add(this.cboBaud);
            this.Controls.Add(this.lblSMSC);
            this.Controls.Add(this.txtSMSC);
            this.Controls.Add(this.lblWaitSec);
            this.Controls.Add(this.txtWaitSec);
            this.Controls.Add(this.chkPermit);
            this.Controls.Add(this.chkPrevent);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
