// Stands in for Office's command bars (Microsoft.Office.Core.CommandBars and its bars, controls, buttons
// and popups) in the Outlook stand-in: each bar the add-in adds is a ToolStrip in its window's toolbar
// area, each button a real ToolStrip button or menu item whose click raises the button's Click event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace OutlookStandIn
{
    /// <summary>The bars of one window; new bars go into its toolbar area.</summary>
    public class HostCommandBars : CommandBars
    {
        private readonly Control toolbarArea;
        internal readonly List<HostCommandBar> Bars = new List<HostCommandBar>();

        public HostCommandBars(Control toolbarArea)
        {
            this.toolbarArea = toolbarArea;
        }

        /// <summary>
        /// Position, MenuBar and Temporary are ignored here, and a Name already in use is accepted;
        /// Office places the bar by Position, drops a temporary bar when the application closes,
        /// and refuses a second bar of the same name.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Visible = false };
            var bar = new HostCommandBar(this, strip) { Name = Name as string ?? "" };
            Bars.Add(bar);
            toolbarArea.Controls.Add(strip);
            return bar;
        }

        public IEnumerator GetEnumerator()
        {
            // Only the bars the add-in added are enumerated here, whereas Office's CommandBars
            // collection also holds the built-in bars.
            return Bars.ToArray().GetEnumerator();
        }
    }

    public class HostCommandBar : CommandBar
    {
        private readonly HostCommandBars owner;
        internal readonly ToolStrip Strip;

        internal HostCommandBar(HostCommandBars owner, ToolStrip strip)
        {
            this.owner = owner;
            Strip = strip;
            Controls = new HostCommandBarControls(strip.Items, false);
        }

        public CommandBarControls Controls { get; }
        public string Name { get; set; }

        public bool Visible
        {
            get { return Strip.Visible; }
            set { Strip.Visible = value; }
        }

        public void Delete()
        {
            owner.Bars.Remove(this);
            Strip.Parent?.Controls.Remove(Strip);
            Strip.Dispose();
        }
    }

    /// <summary>The controls of a bar, or of a popup's menu (inMenu).</summary>
    public class HostCommandBarControls : CommandBarControls
    {
        private readonly ToolStripItemCollection items;
        private readonly bool inMenu;

        internal HostCommandBarControls(ToolStripItemCollection items, bool inMenu)
        {
            this.items = items;
            this.inMenu = inMenu;
        }

        /// <summary>
        /// Id, Parameter, Before and Temporary are ignored: each control is appended at the end,
        /// and every type but a popup becomes a plain button, whereas Office inserts at Before and
        /// builds edit boxes, combo boxes and built-in controls by Id.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            if (Type is MsoControlType t && t == MsoControlType.msoControlPopup)
            {
                var dropDown = new ToolStripDropDownButton();
                items.Add(dropDown);
                return new HostCommandBarPopup(dropDown);
            }
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            items.Add(item);
            return new HostCommandBarButton(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class HostCommandBarButton : CommandBarButton
    {
        internal readonly ToolStripItem Item;
        private MsoButtonStyle style;
        private stdole.IPictureDisp picture;

        internal HostCommandBarButton(ToolStripItem item)
        {
            Item = item;
            item.Click += (sender, e) =>
            {
                bool cancelDefault = false;
                Click?.Invoke(this, ref cancelDefault);
            };
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public string Caption
        {
            get { return Item.Text; }
            set { Item.Text = value; Item.ToolTipText = value; }
        }

        public bool Visible
        {
            get { return Item.Available; }
            set { Item.Available = value; }
        }

        public MsoButtonStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                Item.DisplayStyle = value == MsoButtonStyle.msoButtonIcon ? ToolStripItemDisplayStyle.Image
                    : value == MsoButtonStyle.msoButtonCaption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        /// <summary>The add-in hands its images as com.nordelor.jalvotix.util.ConvertImage, which holds the Image.</summary>
        public stdole.IPictureDisp Picture
        {
            get { return picture; }
            set
            {
                picture = value;
                // Only a ConvertImage carries an image to the item here, so any other picture
                // leaves the button blank, whereas Office shows any IPictureDisp.
                Item.Image = (value as com.nordelor.jalvotix.util.ConvertImage)?.Image;
            }
        }

        /// <summary>
        /// The mask is only kept here, whereas Office uses it to make parts of the button's icon
        /// transparent.
        /// </summary>
        public stdole.IPictureDisp Mask { get; set; }
    }

    public class HostCommandBarPopup : CommandBarPopup
    {
        private readonly ToolStripDropDownButton dropDown;

        internal HostCommandBarPopup(ToolStripDropDownButton dropDown)
        {
            this.dropDown = dropDown;
            var menu = new HostCommandBarsMenu(dropDown);
            CommandBar = menu;
        }

        public string Caption
        {
            get { return dropDown.Text; }
            set { dropDown.Text = value; }
        }

        public string TooltipText
        {
            get { return dropDown.ToolTipText; }
            set { dropDown.ToolTipText = value; }
        }

        public bool Visible
        {
            get { return dropDown.Available; }
            set { dropDown.Available = value; }
        }

        public CommandBar CommandBar { get; }
    }

    /// <summary>The bar behind a popup: its controls are the popup's menu items.</summary>
    public class HostCommandBarsMenu : CommandBar
    {
        private readonly ToolStripDropDownButton dropDown;

        internal HostCommandBarsMenu(ToolStripDropDownButton dropDown)
        {
            this.dropDown = dropDown;
            Controls = new HostCommandBarControls(dropDown.DropDownItems, true);
        }

        public CommandBarControls Controls { get; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;

        public void Delete()
        {
            dropDown.DropDownItems.Clear();
        }
    }
}
