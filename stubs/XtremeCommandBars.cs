// Stand-in for the XtremeCommandBars ActiveX library (ribbon, command bars, status bar), which
// needs COM and can't be had here: a small replacement on Windows Forms tool strips, holding only
// the members the program calls. AxXtremeCommandBars.AxCommandBars hosts it on the form.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XtremeCommandBars
{
    public enum XTPControlType { xtpControlButton = 1, xtpControlCheckBox = 9 }
    public enum XTPControlFlags { xtpFlagRightAlign = 1 }
    public enum XTPToolBarFlags { xtpFlagStretched = 128 }
    public enum XTPKeyboardCuesShow { xtpKeyboardCuesShowAlways, xtpKeyboardCuesShowNever, xtpKeyboardCuesShowWindowsDefault }

    public class CommandBarsGlobalSettings
    {
    }

    public class ImageManagerIcons
    {
    }

    public class CommandBarsOptions
    {
        public XTPKeyboardCuesShow KeyboardCuesShow { get; set; }
        public bool UseSharedImageList { get; set; }
    }

    public class CustomizeOptions
    {
        public bool ShowRibbonQuickAccessPage { get; set; }
    }

    public class CommandBarControl
    {
        private XTPControlFlags _flags;
        private bool _begingroup;

        public CommandBarControl(int id, ToolStripItem item)
        {
            Id = id;
            Item = item;
        }

        public ToolStripItem Item { get; private set; }
        public int Id { get; set; }
        public int IconId { get; set; }

        public bool Enabled
        {
            get { return Item.Enabled; }
            set { Item.Enabled = value; }
        }

        public bool Visible
        {
            get { return Item.Available; }
            set { Item.Available = value; }
        }

        public bool Checked
        {
            get { return Item is ToolStripButton && ((ToolStripButton)Item).Checked; }
            set { if (Item is ToolStripButton) ((ToolStripButton)Item).Checked = value; }
        }

        public XTPControlFlags Flags
        {
            get { return _flags; }
            set { _flags = value; Item.Alignment = value == XTPControlFlags.xtpFlagRightAlign ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left; }
        }

        // A group begins with a separator before the control.
        public bool BeginGroup
        {
            get { return _begingroup; }
            set
            {
                ToolStrip owner = Item.Owner;
                if (value && !_begingroup && owner != null) owner.Items.Insert(owner.Items.IndexOf(Item), new ToolStripSeparator());
                _begingroup = value;
            }
        }
    }

    public class CommandBarControls
    {
        private readonly ToolStripItemCollection _items;
        private readonly Action<CommandBarControl> _execute;
        private readonly List<CommandBarControl> _all;

        public CommandBarControls(ToolStripItemCollection items, Action<CommandBarControl> execute, List<CommandBarControl> all)
        {
            _items = items;
            _execute = execute;
            _all = all;
        }

        // A check-box control shows its check as a pressed button.
        public CommandBarControl Add(XTPControlType type, int id, string caption, bool temporary, bool before)
        {
            // Unlike the real library, which creates a control of the requested type, this stub
            // ignores type, temporary and before, and always appends a plain ToolStripButton at
            // the end.
            var button = new ToolStripButton(caption);
            var control = new CommandBarControl(id, button);
            button.Click += (s, e) => _execute(control);
            _items.Add(button);
            _all.Add(control);
            return control;
        }

        internal CommandBarControls Sibling(ToolStripItemCollection items)
        {
            return new CommandBarControls(items, _execute, _all);
        }
    }

    public class CommandBar
    {
        public CommandBar(CommandBarControls controls)
        {
            Controls = controls;
        }

        public CommandBarControls Controls { get; private set; }

        public void SetIconSize(int width, int height)
        {
            IconSize = new Size(width, height);
        }

        public Size IconSize { get; private set; }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup(int id, ToolStripDropDownButton item, CommandBar commandBar) : base(id, item)
        {
            CommandBar = commandBar;
        }

        public CommandBar CommandBar { get; private set; }
    }

    public class RibbonBar : CommandBar
    {
        private readonly ToolStrip _bar;
        private readonly TabControl _tabs;

        public RibbonBar(ToolStrip bar, TabControl tabs, CommandBarControls controls) : base(controls)
        {
            _bar = bar;
            _tabs = tabs;
        }

        public bool Customizable { get; set; }
        public bool AllowQuickAccessCustomization { get; set; }
        public CommandBarControl ControlQuickAccess { get; } = new CommandBarControl(0, new ToolStripButton());
        public bool FrameTheme { get; private set; }
        public XTPToolBarFlags DockingFlags { get; private set; }

        public void EnableFrameTheme()
        {
            FrameTheme = true;
        }

        public void EnableDocking(XTPToolBarFlags flags)
        {
            DockingFlags = flags;
        }

        public CommandBarPopup AddSystemButton()
        {
            var button = new ToolStripDropDownButton("File");
            _bar.Items.Insert(0, button);
            return new CommandBarPopup(0, button, new CommandBar(Controls.Sibling(button.DropDownItems)));
        }

        public RibbonTab InsertTab(int index, string caption)
        {
            var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
            var page = new TabPage(caption);
            page.Controls.Add(strip);
            _tabs.TabPages.Insert(index, page);
            return new RibbonTab(new RibbonGroups(Controls.Sibling(strip.Items), strip.Items));
        }
    }

    public class RibbonTab
    {
        public RibbonTab(RibbonGroups groups)
        {
            Groups = groups;
        }

        public int Id { get; set; }
        public RibbonGroups Groups { get; private set; }
    }

    // Groups share their tab's strip: each begins with a separator and its caption.
    public class RibbonGroups
    {
        private readonly CommandBarControls _controls;
        private readonly ToolStripItemCollection _items;

        public RibbonGroups(CommandBarControls controls, ToolStripItemCollection items)
        {
            _controls = controls;
            _items = items;
        }

        public RibbonGroup AddGroup(string caption, int id)
        {
            if (_items.Count > 0) _items.Add(new ToolStripSeparator());
            _items.Add(new ToolStripLabel(caption) { ForeColor = SystemColors.GrayText });
            return new RibbonGroup(id, _controls);
        }
    }

    public class RibbonGroup
    {
        private readonly CommandBarControls _controls;

        public RibbonGroup(int id, CommandBarControls controls)
        {
            Id = id;
            _controls = controls;
        }

        public int Id { get; private set; }

        public CommandBarControl Add(XTPControlType type, int id, string caption, bool temporary, bool before)
        {
            return _controls.Add(type, id, caption, temporary, before);
        }
    }

    public class StatusBar
    {
        private readonly StatusStrip _strip;

        public StatusBar(StatusStrip strip)
        {
            _strip = strip;
        }

        public bool Visible
        {
            get { return _strip.Visible; }
            set { _strip.Visible = value; }
        }

        // Pane 0 takes the free width; the indicator panes follow it on the right.
        public void AddPane(int id)
        {
            _strip.Items.Add(new ToolStripStatusLabel { Name = id.ToString(), Spring = id == 0, BorderSides = id == 0 ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All });
        }
    }

    // fVirt holds the accelerator flags FSHIFT (4), FCONTROL (8) and FALT (16).
    public class KeyBindings
    {
        internal readonly List<int[]> Bindings = new List<int[]>();

        public void Add(int fVirt, int key, int cmd)
        {
            Bindings.Add(new[] { fVirt & 28, key, cmd });
        }
    }
}
