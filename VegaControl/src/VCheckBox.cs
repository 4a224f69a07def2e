using System;
using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;

namespace VegaControl
{
    public class VCheckBox : CheckBox, IHotModifiableCtrl
    {
        public event EventHandler DataChanged;

        private string _ImageFromIconPack;

        /// <summary>Name of the icon pack's image shown beside the text; null leaves the image as it is.</summary>
        [DefaultValue(null)]
        public string ImageFromIconPack
        {
            get { return _ImageFromIconPack; }
            set
            {
                _ImageFromIconPack = value;
                if (!string.IsNullOrEmpty(value))
                    Image = LoadPack.Images(value, 16);
            }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            OnDataChanged();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        public void SelectToCorrect()
        {
            Focus();
        }
    }
}
