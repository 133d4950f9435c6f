/*
 * Main MDI window of the application. On load it creates a SQLite connection to Email2SMS.db in
 * the startup folder and hands it to the shared ClsMain. It then builds the ribbon and status bar,
 * and creates the GSM modem object, which it configures only if a COM port is detected. Ribbon
 * clicks arrive in CommandBars_Execute, which routes them by control id to dialogs, view toggles,
 * MDI layout, or reflective calls (DoRefresh, DoSend, DoDelete, DoPrint) on the form last stored
 * in frm. CommandBars_UpdateEvent reads enable flags from clsMain, so other code turns refresh,
 * save, delete and close-all on or off by setting those flags.
 */
using System;
using System.Drawing;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.Windows.Forms;
using XtremeCommandBars;
using System.Threading;
using System.Reflection;
using lcgsmSMSLib;

namespace Email2SMS
{
    public class MDIParent1 : Form
    {
        /// <summary>
        /// Command ids shared by the ribbon controls, the F5 key binding, Execute and UpdateEvent,
        /// so each value must stay unique among them.
        /// </summary>
        private const int ID_REFRESH = 10;
        private const int ID_SAVE = 11;
        private const int ID_DELETE = 12;
        private const int ID_PRINT = 13;
        private const int ID_CLOSEALL = 14;
        private const int ID_SYS_BUTTON = 100;
        private const int ID_EXIT = 101;
        private const int ID_ABOUT = 102;
        private const int TAB_HOME = 200;
        private const int TAB_HOME_SUB = 201;
        private const int ID_EMAIL2SMS = 203;
        private const int ID_STATUS = 302;
        private const int ID_WORKSPACE = 303;
        private const int ID_SETTINGS = 305;
        private const int TAB_WINDOW = 400;
        private const int ID_WINDOW_TOPMOST = 401;
        private const int ID_WINDOW_TILE_HORZ = 402;
        private const int ID_WINDOW_TILE_VERT = 403;
        private const int ID_WINDOW_CASCADE = 404;
        /// <summary>
        /// Status bar pane ids, added after pane 0 in MDIParent1_Load.
        /// </summary>
        private const int ID_INDICATOR_RECORDS = 59137;
        private const int ID_INDICATOR_CAPS = 59138;
        private const int ID_INDICATOR_DATE = 59139;

        /// <summary>
        /// Given its keyword and hex output mode in MDIParent1_Load.
        /// </summary>
        private VBCrypt.ClsCrypt clsVBCrypt = new VBCrypt.ClsCrypt();
        /// <summary>
        /// Date string from clsMain.getCurrentDate, set in the constructor and replaced by
        /// timer1_Tick when the returned value changes.
        /// </summary>
        private static string _date;
        private ClsMain clsMain = new ClsMain();
        private System.Data.SQLite.SQLiteConnection sqlite;
        private FrmAbout frmAbout = new FrmAbout();
        /// <summary>
        /// Form last opened by Execute; the refresh, save, delete and print commands call methods
        /// on it by reflection.
        /// </summary>
        private Form frm = null;

        private XtremeCommandBars.StatusBar StatusBar = null;
        public XtremeCommandBars.CommandBarsGlobalSettings CommandBarsGlobalSettings;
       
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.ToolTip toolTip;
        private AxXtremeCommandBars.AxCommandBars CommandBars;
        private AxXtremeCommandBars.AxImageManager axImageManager1;
        private System.Windows.Forms.Timer timer1;
        
        /// <summary>
        /// Casts the active menu bar, which is the ribbon only after createRibbonBar has run, so
        /// Load calls this after building it.
        /// </summary>
        private RibbonBar RibbonBar()
        {
            return (RibbonBar)CommandBars.ActiveMenuBar;
        }

        public MDIParent1()
        {
            InitializeComponent();
            _date = clsMain.getCurrentDate();
            
        }

        //Local Function(s)
        private void MDIParent1_Load(object sender, EventArgs e)
        {
            try
            {
                // The connection object is only constructed here, not opened; clsMain receives it
                // for later use.
                string db_name = Application.StartupPath + "\\Email2SMS.db";
                sqlite = new SQLiteConnection("Data Source="+ db_name);
                clsMain.sqliteConnection = sqlite;
                
                clsVBCrypt.Keyword = "YOUR_CRYPT_KEYWORD";
                clsVBCrypt.AsHex = true;

                // The ribbon must exist before the status bar setup and before RibbonBar() is
                // called below.
                createRibbonBar();

                StatusBar = CommandBars.StatusBar;
                StatusBar.Visible = true;
                StatusBar.AddPane(0);
                StatusBar.AddPane(ID_INDICATOR_RECORDS);
                StatusBar.AddPane(ID_INDICATOR_CAPS);
                StatusBar.AddPane(ID_INDICATOR_DATE);
                                
                RibbonBar().EnableFrameTheme();
                CommandBars.Options.KeyboardCuesShow = XtremeCommandBars.XTPKeyboardCuesShow.xtpKeyboardCuesShowWindowsDefault;
                
                //Must have the folowing peice of code in for MDIClient changes (XP Theme etc.) to take place
                foreach (Control o in this.Controls)
                {
                    // IsMdiContainer adds an MdiClient control to Controls; its handle is given to
                    // the command bars so they can attach to the MDI area.
                    if (o is MdiClient)
                    {
                        CommandBars.SetMDIClient(o.Handle.ToInt32());
                    }
                }

                CommandBars.ShowTabWorkspace(true);
                CommandBars.EnableCustomization(true);

                // The modem object is created and given a Log folder under the startup folder
                // before the COM port check.
                clsMain.gsmDevice = new lcgsmSMSLib.GSMSMS();
                clsMain.gsmDevice.LogPath = Application.StartupPath + "\\Log\\"; 
               
                // When detectCOM returns 0, the method returns early, so configs are not loaded,
                // modem properties are not set and timer1 stays disabled.
                if (clsMain.detectCOM()==0)
                {
                    clsMain.Message("COM Port unavailable");
                    return;
                }
                else
                {
                    clsMain.getConfigs();
                    clsMain.setModemProperties();
                } 

                timer1.Enabled = true;
            }
            catch (Exception ex)
            {
                // Any failure during load is shown as a message, and the window still opens with
                // whatever had been set up before the exception.
                clsMain.Message(ex.Message);
            }
            finally 
            {  
                
            }
            
        }

        /// <summary>
        /// Builds a system button holding Exit, a right-aligned About button and one Home tab with
        /// four groups. The group ids are derived from TAB_HOME_SUB: 201+100 = 301 and 201+103 =
        /// 304, which avoid 302, 303 and 305 used by controls.
        /// </summary>
        private void createRibbonBar()
        {
            RibbonTab tab = null;
            RibbonGroup group = null;
            RibbonGroup group1 = null;
            RibbonGroup oGroup = null;
            RibbonGroup windowGroup = null;
            CommandBarControl control = null;
            RibbonBar oRibbonBar = null;

            oRibbonBar = CommandBars.AddRibbonBar("The Ribbon");

            oRibbonBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

            // Add Backsatge (Start up) menu
            CommandBarPopup pControl = oRibbonBar.AddSystemButton();
            // Selects icon 100 from the icon list that is assigned to CommandBars at the end of
            // this method.
            pControl.IconId = ID_SYS_BUTTON;
            control = pControl.CommandBar.Controls.Add(XTPControlType.xtpControlButton, ID_EXIT, "E&xit", false, false);
            control.BeginGroup = true;
            pControl.CommandBar.SetIconSize(32, 32);
            CommandBarControl objItem = oRibbonBar.Controls.Add(XTPControlType.xtpControlButton, ID_ABOUT, "&About", false, false);
            objItem.Flags = XTPControlFlags.xtpFlagRightAlign;

            // Data group
            tab = oRibbonBar.InsertTab(0, "&Home");
            tab.Id = TAB_HOME;
            group = tab.Groups.AddGroup("Data",TAB_HOME_SUB);           
            group.Add(XTPControlType.xtpControlButton, ID_EMAIL2SMS, "Email to SMS", false, false);

            // Show group
            group1 = tab.Groups.AddGroup("Show/Hide", TAB_HOME_SUB+100);                       
            // Both checkboxes start checked, matching the visible status bar and the shown tab
            // workspace; Execute flips Checked on each click.
            group1.Add(XTPControlType.xtpControlCheckBox, ID_STATUS, "Status Bar", false, false).Checked = true;           
            group1.Add(XTPControlType.xtpControlCheckBox, ID_WORKSPACE, "Workspace", false, false).Checked = true;            
            
            //Options group
            oGroup = tab.Groups.AddGroup("Options", TAB_HOME_SUB + 103);
            oGroup.Add(XTPControlType.xtpControlButton, ID_SETTINGS, "Settings", false, false);
            
            // Window group
            windowGroup = tab.Groups.AddGroup("Window", TAB_WINDOW);
            // This is a plain button, but its Checked state is what Execute uses to remember the
            // topmost mode.
            windowGroup.Add(XTPControlType.xtpControlButton, ID_WINDOW_TOPMOST, "Always on Top", false, false).Checked = false;
            windowGroup.Add(XTPControlType.xtpControlButton, ID_WINDOW_TILE_HORZ, "Horizontal", false, false);
            windowGroup.Add(XTPControlType.xtpControlButton, ID_WINDOW_TILE_VERT, "Vertical", false, false);
            windowGroup.Add(XTPControlType.xtpControlButton, ID_WINDOW_CASCADE, "Cascade", false, false);
            
            // Ribbon customization and the quick access bar are both turned off.
            oRibbonBar.Customizable = false;

            oRibbonBar.ControlQuickAccess.Visible = false;
            oRibbonBar.AllowQuickAccessCustomization = false;
            

            CommandBars.Icons = axImageManager1.Icons;
            CommandBars.Options.UseSharedImageList = false;

            CommandBars.ShowTabWorkspace(true);
            // Binds F5 with no modifier to ID_REFRESH, so the key fires Execute with that id.
            // UpdateEvent enables or disables it through clsMain.refreshCmd.
            CommandBars.KeyBindings.Add(0, (int)Keys.F5, ID_REFRESH);
        }
        
        /// <summary>
        /// Exit and About are handled before the demo check, so they keep working after the demo
        /// has expired; every other command is blocked once clsMain.demoExpired is set.
        /// </summary>
        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            try
            {
                
                if (e.control.Id == ID_EXIT)
                {
                    Close();
                    return;
                }

                if (e.control.Id == ID_ABOUT)
                {
                    frmAbout = new FrmAbout();
                    frmAbout.ShowDialog();
                    return;
                }

                if (clsMain.demoExpired)
                {
                    clsMain.Message("Demo version of SytaVan EmailBroadcaster already expired, call vendor for more information");
                    return;
                }

                switch (e.control.Id)
                {
                    case ID_SETTINGS:
                        frm = new FrmSettings();
                        frm.ShowDialog();
                        break;
                    case ID_EMAIL2SMS:
                        frm = new FrmEmail2SMS();
                        frm.ShowDialog();
                        break;                       
                    case ID_STATUS:
                        // Checked is flipped first and then read as the new state, so the status
                        // bar follows the checkbox. RecalcLayout re-lays out the frame for the
                        // changed bar.
                        e.control.Checked = !e.control.Checked;
                        CommandBars.StatusBar.Visible = e.control.Checked;
                        CommandBars.RecalcLayout();
                        break;
                    case ID_WORKSPACE:
                        e.control.Checked = !e.control.Checked;
                        CommandBars.ShowTabWorkspace(e.control.Checked);
                        break;
                    case ID_WINDOW_TOPMOST:
                        {
                            // The new mode is the inverse of the stored state, e.g. Checked false
                            // gives TopMost true, which is then stored back.
                            bool bMode = !e.control.Checked;
                            this.TopMost = bMode;
                            e.control.Checked = bMode;
                            break;
                        }
                    case ID_WINDOW_TILE_HORZ:
                        LayoutMdi(MdiLayout.TileHorizontal);
                        break;
                    case ID_WINDOW_TILE_VERT:
                        LayoutMdi(MdiLayout.TileVertical);
                        break;
                    case ID_WINDOW_CASCADE:
                        LayoutMdi(MdiLayout.Cascade);
                        break;
                    case ID_REFRESH:                        
                        // Needs frm to be set and to expose a public DoRefresh. If frm is null or
                        // the method is missing, the call throws and the catch below shows the
                        // message.
                        frm.GetType().GetMethod("DoRefresh").Invoke(frm, null);
                        break;
                    case ID_SAVE:
                        // DoSend must return a bool, because its result is cast for the message.
                        // After a successful send, clsMain.rssControl is unchecked if it was
                        // checked.
                        DialogResult res = clsMain.Confirmation("Send Broadcast Email Now?");
                        if (res == System.Windows.Forms.DialogResult.Yes)
                        {
                            MethodInfo mi = frm.GetType().GetMethod("DoSend");
                            object o = mi.Invoke(frm, null);
                            clsMain.Message((bool)o?"Email sent":"Fail to sent email");
                            if ((bool)o && clsMain.rssControl.Checked)
                            {
                                clsMain.rssControl.Checked = false;
                            }
                        }                        
                        break;
                    case ID_DELETE:
                         res = clsMain.Confirmation("Delete Selected Data?");
                        if (res == System.Windows.Forms.DialogResult.Yes)
                        {
                            MethodInfo mi = frm.GetType().GetMethod("DoDelete");
                            object o = mi.Invoke(frm, null);
                            clsMain.Message((bool)o ? "Selected data deleted" : "Fail to delete data");
                        }                          
                        break;
                    case ID_PRINT:
                         res = clsMain.Confirmation("Print Data?");
                        if (res == System.Windows.Forms.DialogResult.Yes)
                        {
                            frm.GetType().GetMethod("DoPrint").Invoke(frm, null);
                        }                         
                        break;
                    case ID_CLOSEALL:
                         res = clsMain.Confirmation("Close All Forms?");
                        if (res == System.Windows.Forms.DialogResult.Yes)
                        {
                            // MdiChildren returns an array, so closing forms inside the loop does
                            // not change the collection being iterated.
                            foreach (Form mdiform in this.MdiChildren)
                            {
                                mdiform.Close();
                            }
                        }                         
                        break;
                }
                // Repaints the window after any handled command.
                this.Refresh();

            }
            catch (Exception ex)
            { 
                clsMain.Message(ex.Message);
            }
            finally
            {
            }        
        }

        /// <summary>
        /// Only these four ids have their enabled state set here; every other control keeps its
        /// current state.
        /// </summary>
        private void CommandBars_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
        {
            switch (e.control.Id)
            {
                case ID_REFRESH:
                    e.control.Enabled = clsMain.refreshCmd;
                    break;
                case ID_SAVE:
                    e.control.Enabled = clsMain.saveCmd;
                    break;
                case ID_DELETE:
                    e.control.Enabled = clsMain.deleteCmd;
                    break;
                case ID_CLOSEALL:
                    e.control.Enabled = clsMain.closeallCmd;
                    break;
            }
        }
             
        
        private void CommandBars_Customization(object sender, AxXtremeCommandBars._DCommandBarsEvents_CustomizationEvent e)
        {
            e.options.ShowRibbonQuickAccessPage = true;
        }

        
        /// <summary>
        /// Fires every 1000 ms once Load enables it, and replaces _date only when
        /// clsMain.getCurrentDate returns a different string.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (clsMain.getCurrentDate() != _date)
            {
                _date = clsMain.getCurrentDate();
                
            }
        }

        private void doCheckPOP3()
        {
            try
            { 
            }
            finally 
            {
                
            }
            

        }
        /// <summary>
        /// The container owns toolTip and timer1 because both were created with it. The base Form
        /// disposes the controls in Controls, including the two ActiveX hosts.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the timer and the two ActiveX hosts, restores the hosts' saved control state
        /// from resources, and wires the Update, Execute and Load handlers. The BeginInit and
        /// EndInit calls bracket the ActiveX setup, and layout stays suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIParent1));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.axImageManager1 = new AxXtremeCommandBars.AxImageManager();
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            ((System.ComponentModel.ISupportInitialize)(this.axImageManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // axImageManager1
            // 
            this.axImageManager1.Enabled = true;
            this.axImageManager1.Location = new System.Drawing.Point(362, 210);
            this.axImageManager1.Name = "axImageManager1";
            this.axImageManager1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axImageManager1.OcxState")));
            this.axImageManager1.Size = new System.Drawing.Size(24, 24);
            this.axImageManager1.TabIndex = 7;
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(328, 164);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 1;
            this.CommandBars.UpdateEvent += new AxXtremeCommandBars._DCommandBarsEvents_UpdateEventHandler(this.CommandBars_UpdateEvent);
            this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
            // 
            // MDIParent1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(917, 561);
            this.Controls.Add(this.axImageManager1);
            this.Controls.Add(this.CommandBars);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "MDIParent1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SytaVan Email2SMS";
            this.Load += new System.EventHandler(this.MDIParent1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axImageManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
