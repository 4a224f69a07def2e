using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;

namespace VegaControl
{
    public class VPictureBox : PictureBox
    {
        private string _ImageFromIconPack;

        /// <summary>Name of the icon pack's image shown, at the box's size; null leaves the image as it is.</summary>
        [DefaultValue(null)]
        public string ImageFromIconPack
        {
            get { return _ImageFromIconPack; }
            set
            {
                _ImageFromIconPack = value;
                if (!string.IsNullOrEmpty(value))
                    Image = LoadPack.Images(value, System.Math.Max(16, System.Math.Min(Width, Height)));
            }
        }
    }
}
