/*
 * Single-choice combo box listing the tariffs that the current user's settings allow. Each entry
 * shows the name from ProcedureFormatage.PNomTarification and carries the Tarification value
 * behind it. GeneListe rebuilds the whole list: it walks the enum values in declaration order,
 * keeps A when UseA is true and B to F when their U setting is not -1, sizes the drop-down to the
 * widest text and selects the first entry. The constructor and every UseA assignment call it, so
 * changing UseA also resets the selection. The hiding SelectedItem property trades the wrapper
 * objects for bare tariff values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using TemplateObjet;

namespace AvTextBox
{
    /// <summary>
    /// Composant ComboBox permet la sélection d'une Tarification.
    /// </summary>
    public class AvTarification : VegaControl.VComboBox
    {
		/// <summary>
		/// Pairs a label with a value; the combo box displays Label through ToString, while Value
		/// holds the tariff.
		/// </summary>
		public class ComboBoxFormatter {
			public readonly Object Value;
			public readonly String Label;
			public ComboBoxFormatter (String Label, Object Value) {
				this.Value = Value;
				this.Label = Label;
			}
			public override String ToString() {
				return Label;
			}
		}

        bool _UseA = true;
		public bool UseA {
			get { return _UseA; }
			set {
				_UseA = value;
				GeneListe();
			} 
		}

        public AvTarification()
        	: base()
        {
            // le type de liste est a choix unique
            this.DropDownStyle = ComboBoxStyle.DropDownList;
			GeneListe();
		}

        private void GeneListe()
        {
            this.Items.Clear();

            float maxFont = 0;

            // The Graphics object only measures text widths for the drop-down and is released at
            // the end of the block.
            using (Graphics g = this.CreateGraphics())
            {
                // On initialise la liste
                BeginUpdate();
                // EndUpdate sits in finally so the combo box does not stay frozen if formatting a
                // name throws.
                try
                {
                    List<ComboBoxFormatter> items = new List<ComboBoxFormatter>();

                    // Enum values other than A to F match no case and are skipped.
                    foreach (DalvaFen.Tarification u in Enum.GetValues(typeof(DalvaFen.Tarification)))
                    {
                        switch (u)
                        {
                            case Tarification.A:
                                if (_UseA)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                            case Tarification.B:
                                if (Parametre.CurrentUser.Params.LocalComportement.UTarificationB != -1)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                            case Tarification.C:
                                if (Parametre.CurrentUser.Params.LocalComportement.UTarificationC != -1)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                            case Tarification.D:
                                if (Parametre.CurrentUser.Params.LocalComportement.UTarificationD != -1)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                            case Tarification.E:
                                if (Parametre.CurrentUser.Params.LocalComportement.UTarificationE != -1)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                            case Tarification.F:
                                if (Parametre.CurrentUser.Params.LocalComportement.UTarificationF != -1)
                                {
                                    ComboBoxFormatter i = new ComboBoxFormatter(ProcedureFormatage.PNomTarification(Parametre.CurrentUser.Params, null, new object[] { u }), u);
                                    items.Add(i);
                                }
                                break;
                        }
                    }

                    // After this loop the widest text sets the drop-down width. For example, a
                    // widest text of 83.4 px with a 17 px scroll bar gives ceil(83.4) + 2 × 17 =
                    // 118; an empty list leaves just the two scroll-bar widths.
                    foreach (ComboBoxFormatter item in items)
                    {
                        // The width is measured on the enum's description text from
                        // EnumDescription, not on the Label shown in the list.
                        string label = TemplateObjet.EnumDescription.ReturnDescription(item.Value);
                        this.Items.Add(item);

                        float largeur = g.MeasureString(label, this.Font).Width;
                        if (largeur > maxFont)
                            maxFont = largeur;
                    }
                }
                finally
                {
                    // Et on ferme l'ajout des items.
                    this.EndUpdate();
                }
            }

            // on calcule la largeur maximal à donner à la boite déroulante.
            this.DropDownWidth = (Int32)Math.Ceiling(maxFont) + SystemInformation.VerticalScrollBarWidth * 2;

            // on sélectionne l'élément 0.
            if (this.Items.Count > 0) this.SelectedIndex = 0;
            else this.SelectedIndex = -1;
        }
    
        /// <summary>
        /// Obtient ou définit l'élément sélectionné
        /// </summary>
        public new object SelectedItem
        {
            // Returns the wrapped tariff, or Tarification cast from -1 when nothing is selected.
            // Because the property is declared with new, it is bypassed when the control is used
            // through a ComboBox reference, which yields the ComboBoxFormatter itself.
            get
            {
                if (base.SelectedItem != null)
                {
                    return  (base.SelectedItem as ComboBoxFormatter).Value;
                }
                return (DalvaFen.Tarification)(-1);
            }
            set
            {
                foreach (ComboBoxFormatter item in this.Items)
                {
                    // Equals on boxed values also compares their types, so value must be a
                    // Tarification: an int holding the same number does not match. An unlisted
                    // value leaves the selection unchanged.
                    if (item.Value.Equals(value))
                    {
                        base.SelectedItem = item;
                        return;
                    }
                }
            }
        }
    }
}
