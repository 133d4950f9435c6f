// Stand-in for the AxXtremeCommandBars ActiveX wrappers, which need COM and can't be had here.
// AxCommandBars hosts the XtremeCommandBars replacement on its parent form: the ribbon, the
// status bar and a tab strip for the MDI children, key bindings, and the Execute and UpdateEvent
// events. AxImageManager only holds its icons. Neither keeps OCX state beyond OcxState itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using XtremeCommandBars;

namespace AxXtremeCommandBars
{
    public class _DCommandBarsEvents_ExecuteEvent
    {
        public CommandBarControl control;

        public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    public class _DCommandBarsEvents_UpdateEvent
    {
        public CommandBarControl control;

        public _DCommandBarsEvents_UpdateEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    public class _DCommandBarsEvents_CustomizationEvent
    {
        public CustomizeOptions options = new CustomizeOptions();
    }

    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);
    public delegate void _DCommandBarsEvents_UpdateEventHandler(object sender, _DCommandBarsEvents_UpdateEvent e);

    public class AxImageManager : Control, ISupportInitialize
    {
        public AxImageManager()
        {
            Visible = false;
        }

        public AxHost.State OcxState { get; set; }
        public ImageManagerIcons Icons { get; } = new ImageManagerIcons();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class AxCommandBars : Control, ISupportInitialize
    {
        private readonly List<CommandBarControl> _controls = new List<CommandBarControl>();
        private readonly ToolStrip _bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Top, Height = 60, Visible = false };
        private readonly ToolStrip _workspace = new ToolStrip { Name = "TabWorkspace", GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        private readonly StatusStrip _status = new StatusStrip();
        private RibbonBar _ribbon;

        public AxCommandBars()
        {
            Visible = false;
            StatusBar = new XtremeCommandBars.StatusBar(_status);
            Application.Idle += OnIdle;
        }

        public event _DCommandBarsEvents_ExecuteEventHandler Execute;
        public event _DCommandBarsEvents_UpdateEventHandler UpdateEvent;

        public AxHost.State OcxState { get; set; }
        public CommandBarsOptions Options { get; } = new CommandBarsOptions();
        public ImageManagerIcons Icons { get; set; }
        public XtremeCommandBars.StatusBar StatusBar { get; private set; }
        public KeyBindings KeyBindings { get; } = new KeyBindings();
        public int MDIClient { get; private set; }
        public bool Customization { get; private set; }

        public RibbonBar ActiveMenuBar
        {
            get { return _ribbon; }
        }

        public void BeginInit()
        {
        }

        // The form's controls dock in reverse order of adding: the ribbon's bar on top, then its
        // tabs and the workspace strip, with the status bar at the bottom.
        public void EndInit()
        {
            Form form = FindForm();
            if (form == null) return;
            form.Controls.Add(_workspace);
            form.Controls.Add(_tabs);
            form.Controls.Add(_bar);
            form.Controls.Add(_status);
            form.KeyPreview = true;
            form.KeyDown += OnKeyDown;
            form.MdiChildActivate += (s, e) => ShowChildren(form);
        }

        public RibbonBar AddRibbonBar(string title)
        {
            _ribbon = new RibbonBar(_bar, _tabs, new CommandBarControls(_bar.Items, OnExecute, _controls));
            _bar.Visible = _tabs.Visible = true;
            return _ribbon;
        }

        public void ShowTabWorkspace(bool show)
        {
            _workspace.Visible = show;
        }

        public void SetMDIClient(int handle)
        {
            MDIClient = handle;
        }

        public void EnableCustomization(bool enable)
        {
            Customization = enable;
        }

        public void RecalcLayout()
        {
            FindForm()?.PerformLayout();
        }

        private void OnExecute(CommandBarControl control)
        {
            Execute?.Invoke(this, new _DCommandBarsEvents_ExecuteEvent(control));
        }

        private void OnIdle(object sender, EventArgs e)
        {
            foreach (CommandBarControl control in _controls.ToArray())
            {
                UpdateEvent?.Invoke(this, new _DCommandBarsEvents_UpdateEvent(control));
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            int fVirt = (e.Shift ? 4 : 0) | (e.Control ? 8 : 0) | (e.Alt ? 16 : 0);
            foreach (int[] binding in KeyBindings.Bindings.ToArray())
            {
                if (binding[0] == fVirt && binding[1] == (int)e.KeyCode) OnExecute(new CommandBarControl(binding[2], new ToolStripButton()));
            }
        }

        private void ShowChildren(Form form)
        {
            _workspace.Items.Clear();
            foreach (Form child in form.MdiChildren)
            {
                var tab = new ToolStripButton(child.Text) { Checked = child == form.ActiveMdiChild };
                tab.Click += (s, e) => child.Activate();
                _workspace.Items.Add(tab);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }
    }
}
