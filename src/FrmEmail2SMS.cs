/*
 * Maintains the list of e-mail addresses held in the SQLite table email. Loading the form fills
 * the list box. Add inserts the trimmed text after a format check and a duplicate check, and
 * Delete removes the selected entry. Each database call opens its own connection built from the
 * connection string of clsMain.sqliteConnection and closes it in a finally block. Each change ends
 * with DoRefresh, so the list box is reloaded from the table rather than edited in place.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;

namespace Email2SMS
{
    /// <summary>
    /// The e-mail list: the addresses in the table email that ClsMain.isAuthorization looks up.
    /// </summary>
    public class FrmEmail2SMS : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// A private ClsMain used here only for its connection string, its address and duplicate
        /// checks, and its message box.
        /// </summary>
        private ClsMain clsMain = new ClsMain();

        private System.Windows.Forms.ListBox lstEmail;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnClose;

        public FrmEmail2SMS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is cleared before the query runs, so an exception part way through leaves only
        /// the rows read before it, or an empty list.
        /// </summary>
        public void DoRefresh()
        {
            lstEmail.Items.Clear();
            try
            {
                string query = "select email from email";
                // The command gets a new connection made from the string of
                // clsMain.sqliteConnection, so that shared connection object is never opened or
                // closed here.
                using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(clsMain.sqliteConnection.ConnectionString)))
                {
                    try
                    {
                        cmd.Connection.Open();
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                lstEmail.Items.Add(dr.GetString(0));
                            }
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                    }
                    finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
                }
            }
            catch { }
            finally { }
        }

        /// <summary>
        /// With nothing selected, this returns false without touching the database. Otherwise it
        /// returns whether any row was deleted, and it reloads the list in both cases.
        /// </summary>
        public bool DoDelete()
        {
            if (lstEmail.SelectedItem == null)
                return false;
            bool ret = execute("delete from email where email = @email", (string)lstEmail.SelectedItem);
            DoRefresh();
            return ret;
        }

        private bool execute(string query, string email)
        {
            bool ret = false;
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(clsMain.sqliteConnection.ConnectionString)))
                {
                    cmd.Parameters.AddWithValue("@email", email ?? string.Empty);
                    try
                    {
                        cmd.Connection.Open();
                        ret = cmd.ExecuteNonQuery() > 0;
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                    }
                    finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
                }
            }
            catch { }
            finally { }
            return ret;
        }

        private void FrmEmail2SMS_Load(object sender, EventArgs e)
        {
            DoRefresh();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string email = txtEmail.Text.Trim();
            if (!clsMain.isEmail(email))
            {
                clsMain.Message("Invalid email address");
                return;
            }
            if (clsMain.isAuthorization(email))
            {
                clsMain.Message("Email address already listed");
                return;
            }
            // The box is cleared and the list reloaded whether or not the insert changed a row, so
            // the reloaded list shows what the table actually holds.
            execute("insert into email (email) values (@email)", email);
            txtEmail.Clear();
            DoRefresh();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The result of DoDelete is not used here; the reload inside DoDelete is what updates
            // the view.
            DoDelete();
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
        /// Add is the AcceptButton, so pressing Enter in the text box adds the address. Close is
        /// the CancelButton with DialogResult.Cancel, so pressing Esc closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstEmail = new System.Windows.Forms.ListBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(12, 12);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(279, 20);
            this.txtEmail.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(297, 10);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstEmail
            // 
            this.lstEmail.Location = new System.Drawing.Point(12, 40);
            this.lstEmail.Name = "lstEmail";
            this.lstEmail.Size = new System.Drawing.Size(279, 199);
            this.lstEmail.TabIndex = 2;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(297, 40);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(297, 216);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            // 
            // FrmEmail2SMS
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 251);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstEmail);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEmail2SMS";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Email to SMS";
            this.Load += new System.EventHandler(this.FrmEmail2SMS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
