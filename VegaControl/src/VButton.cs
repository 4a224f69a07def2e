using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;

namespace VegaControl
{
    public class VButton : Button, IListBouton
    {
        /// <summary>Sizes of the icon pack's images, in pixels.</summary>
        public static class IconSizeType
        {
            public const int x32 = 32;
        }

        private string _ImageFromIconPack;
        private int _IconSize = 16;

        /// <summary>
        /// Name of the icon pack's image shown on the button, at IconSize pixels. Null leaves the
        /// image as it is.
        /// </summary>
        [DefaultValue(null)]
        public string ImageFromIconPack
        {
            get { return _ImageFromIconPack; }
            set
            {
                _ImageFromIconPack = value;
                if (!string.IsNullOrEmpty(value))
                    Image = LoadPack.Images(value, _IconSize);
            }
        }

        [DefaultValue(16)]
        public int IconSize
        {
            get { return _IconSize; }
            set
            {
                _IconSize = value;
                if (!string.IsNullOrEmpty(_ImageFromIconPack))
                    Image = LoadPack.Images(_ImageFromIconPack, _IconSize);
            }
        }

        /// <summary>The label may wrap on several lines.</summary>
        [DefaultValue(true)]
        public bool MultiLineLabel { get; set; } = true;
    }
}
