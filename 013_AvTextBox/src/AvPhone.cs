/*
 * Phone number entry box: text is normalised through StringSQL.PhoneNumberToSQL and redisplayed by
 * ProcedureFormatage.DisplayNumber for a country number. The country comes from NoPays, or while
 * that is null from the current user's store record, fetched once and kept in _NoPays. The
 * Validated handler wired in InitializeComponent sends the trimmed text back through the Number
 * setter, so leaving the box reformats what was typed. Both setters do nothing in design mode.
 */
using System;
using LienSGBDM.UIs;
using TemplateObjet.SystemCaches;
using Parametre;
using DalvaFen;
using System.Windows.Forms;
using System.ComponentModel;

namespace AvTextBox
{
    public class AvPhone : SchemaTextBox
    {
        private long? _NoPays = null;
        private IContainer components;

        public string Number
        {
            get
            {
                // Returns the normalised form of the displayed text, not the formatted text
                // itself.
                return StringSQL.PhoneNumberToSQL(Text.Trim());
            }
            set
            {
                if (!Params.DesignMode)
                {
                    value = StringSQL.PhoneNumberToSQL(value);

                    // The store's country is fetched only while none is set, then reused by later
                    // assignments.
                    if (_NoPays == null)
                        _NoPays = CurrentUser.Params.SystemCache.Magasins.GetByNo(Convert.ToInt64(CurrentUser.Params.No_Magasin), true).NoPays;

                    Text = ProcedureFormatage.DisplayNumber(CurrentUser.Params, value, _NoPays.Value);
                }
            }
        }

        public long? NoPays
        {
            get
            {
                return _NoPays;
            }
            set
            {
                if (!Params.DesignMode)
                {
                    _NoPays = value;
                    // Assigning null falls back to the store's country, so after any runtime set
                    // _NoPays holds a value.
                    if (_NoPays == null)
                        _NoPays = CurrentUser.Params.SystemCache.Magasins.GetByNo(Convert.ToInt64(CurrentUser.Params.No_Magasin), true).NoPays;
                    Text = ProcedureFormatage.DisplayNumber(CurrentUser.Params, Number, _NoPays.Value);
                }
            }
        }

        public AvPhone()
        {
            InitializeComponent();
        }

        private void AvPhone_Validated(object sender, EventArgs e)
        {
            Number = Text.Trim(); 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Affichage = TAffichage.Telephone;
            this.Validated += new System.EventHandler(this.AvPhone_Validated);
            this.ResumeLayout(false);
        }
    }
}
