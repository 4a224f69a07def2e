using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LoadResources;

namespace VegaControl
{
    /// <summary>Menu item that may show an image and, right-aligned, a text such as its shortcut.</summary>
    public class VMenuItem : VBaseMenuItem
    {
        private const int ImageSize = 16;
        private const int Marge = 4;

        private string _ImageFromIconPack;

        public VMenuItem()
        {
        }

        public VMenuItem(string text)
            : base(text)
        {
        }

        public VMenuItem(string text, EventHandler onClick)
            : base(text, onClick)
        {
        }

        [DefaultValue(null)]
        public Image Image { get; set; }

        /// <summary>Name of the icon pack's image shown before the text; null leaves the image as it is.</summary>
        [DefaultValue(null)]
        public string ImageFromIconPack
        {
            get { return _ImageFromIconPack; }
            set
            {
                _ImageFromIconPack = value;
                if (!string.IsNullOrEmpty(value))
                    Image = LoadPack.Images(value, ImageSize);
            }
        }

        /// <summary>Text shown right-aligned, after the item's text.</summary>
        [DefaultValue(null)]
        public string RightText { get; set; }

        /// <summary>A click switches the item's check mark.</summary>
        [DefaultValue(false)]
        public bool ActiveChecked { get; set; }

        protected override void OnClick(EventArgs e)
        {
            if (ActiveChecked)
                Checked = !Checked;
            base.OnClick(e);
        }

        private bool IsSeparator
        {
            get { return Text == "-"; }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            if (IsSeparator)
            {
                e.ItemHeight = 2 * Marge + 1;
                e.ItemWidth = 0;
                return;
            }
            Font font = SystemInformation.MenuFont;
            Size texte = TextRenderer.MeasureText(Text ?? "", font);
            int width = ImageSize + 3 * Marge + texte.Width;
            if (!string.IsNullOrEmpty(RightText))
                width += 4 * Marge + TextRenderer.MeasureText(RightText, font).Width;
            e.ItemWidth = width;
            e.ItemHeight = Math.Max(ImageSize, texte.Height) + Marge;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            Rectangle r = e.Bounds;
            if (IsSeparator)
            {
                int y = r.Top + r.Height / 2;
                e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + ImageSize + 2 * Marge, y, r.Right, y);
                return;
            }
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            using (SolidBrush back = new SolidBrush(selected && Enabled ? SystemColors.Highlight : SystemColors.Menu))
                e.Graphics.FillRectangle(back, r);
            Color colorBar = ColorBarOf(Parent);
            if (!colorBar.IsEmpty && !selected)
                using (SolidBrush bar = new SolidBrush(colorBar))
                    e.Graphics.FillRectangle(bar, r.Left, r.Top, ImageSize + 2 * Marge, r.Height);
            Rectangle rImage = new Rectangle(r.Left + Marge, r.Top + (r.Height - ImageSize) / 2, ImageSize, ImageSize);
            if (Image != null)
                e.Graphics.DrawImage(Image, rImage);
            else if (Checked)
                ControlPaint.DrawMenuGlyph(e.Graphics, rImage, RadioCheck ? MenuGlyph.Bullet : MenuGlyph.Checkmark);
            Color fore = !Enabled ? SystemColors.GrayText : (selected ? SystemColors.HighlightText : SystemColors.MenuText);
            Rectangle rText = new Rectangle(rImage.Right + 2 * Marge, r.Top, r.Right - rImage.Right - 3 * Marge, r.Height);
            Font font = SystemInformation.MenuFont;
            TextRenderer.DrawText(e.Graphics, Text, font, rText, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            if (!string.IsNullOrEmpty(RightText))
                TextRenderer.DrawText(e.Graphics, RightText, font, rText, fore, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        }

        private static Color ColorBarOf(Menu parent)
        {
            while (parent is MenuItem)
                parent = ((MenuItem)parent).Parent;
            if (parent is VContextMenu) return ((VContextMenu)parent).ColorBar;
            if (parent is VMainMenu) return ((VMainMenu)parent).ColorBar;
            return Color.Empty;
        }
    }

    /// <summary>Menu item that may carry the plug-in entry it launches.</summary>
    public class VBaseMenuItem : MenuItem
    {
        public VBaseMenuItem()
        {
        }

        public VBaseMenuItem(string text)
            : base(text)
        {
        }

        public VBaseMenuItem(string text, EventHandler onClick)
            : base(text, onClick)
        {
        }

        /// <summary>Plug-in entry the item was built from, null for a plain item.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public PlugIns.PluginEntry PluginEntry { get; set; }
    }

    /// <summary>Item of the main menu.</summary>
    public class VMMenuItem : VMenuItem
    {
        private readonly VMMenuItemCollection _MenuItems;

        public VMMenuItem()
        {
            _MenuItems = VMMenuItemCollection.Install(this);
        }

        public VMMenuItem(string text)
            : base(text)
        {
            _MenuItems = VMMenuItemCollection.Install(this);
        }

        public new VMMenuItemCollection MenuItems
        {
            get { return _MenuItems; }
        }
    }

    /// <summary>Items of a VMainMenu or a VMMenuItem.</summary>
    public class VMMenuItemCollection : Menu.MenuItemCollection
    {
        public VMMenuItemCollection(Menu owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The menu's own collection field is given the typed collection, so that both names hold
        /// the same items whatever the runtime keeps them in.
        /// </summary>
        internal static VMMenuItemCollection Install(Menu owner)
        {
            VMMenuItemCollection items = new VMMenuItemCollection(owner);
            foreach (FieldInfo f in typeof(Menu).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(Menu.MenuItemCollection))
                    f.SetValue(owner, items);
            return items;
        }

        public int Add(VMMenuItem item)
        {
            return base.Add(item);
        }

        public new VMMenuItem this[int index]
        {
            get { return (VMMenuItem)base[index]; }
        }
    }

    /// <summary>Items of a VContextMenu.</summary>
    public class VMenuItemCollection : Menu.MenuItemCollection
    {
        public VMenuItemCollection(Menu owner)
            : base(owner)
        {
        }
    }

    public class VContextMenu : ContextMenu
    {
        private readonly VMenuItemCollection _MenuItems;

        public VContextMenu()
        {
            // The menu's own collection field is given the typed collection, so that both names
            // hold the same items whatever the runtime keeps them in.
            _MenuItems = new VMenuItemCollection(this);
            foreach (FieldInfo f in typeof(Menu).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(Menu.MenuItemCollection))
                    f.SetValue(this, _MenuItems);
        }

        /// <summary>Colour of the bar drawn down the left of the items, behind their images.</summary>
        public Color ColorBar { get; set; } = Color.Empty;

        /// <summary>Images the menu's items may show.</summary>
        [DefaultValue(null)]
        public ImageList IconMenu { get; set; }

        public new VMenuItemCollection MenuItems
        {
            get { return _MenuItems; }
        }
    }

    public class VMainMenu : MainMenu
    {
        private readonly VMMenuItemCollection _MenuItems;

        public VMainMenu()
        {
            _MenuItems = VMMenuItemCollection.Install(this);
        }

        public new VMMenuItemCollection MenuItems
        {
            get { return _MenuItems; }
        }

        public Color ColorBar { get; set; } = Color.Empty;

        [DefaultValue(null)]
        public ImageList IconMenu { get; set; }
    }
}
