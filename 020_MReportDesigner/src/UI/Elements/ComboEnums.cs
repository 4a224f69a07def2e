/*
 * A drop-down list of a fixed set of enum types, each shown under a French label. SelectedType
 * turns the current selection into its enum Type, and selects the matching entry when a Type is
 * assigned.
 */
using DalvaFen;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VegaControl;
using VReport.Constantes;

namespace MReportDesigner.UI.Elements {
	public class ComboEnums : VComboBox{

		private IContainer components;

		public Type SelectedType {
			get {
				// With nothing selected the getter returns null; otherwise it casts the selected
				// item back to EnumsElement to read its type.
				if (SelectedItem == null) return null;
				else return ((EnumsElement)SelectedItem).TypeEnum;

			}
			set {
				// The selection is cleared first, so a null or unlisted type leaves nothing
				// selected.
				SelectedItem = null;
				foreach( EnumsElement item in Items) {
					if( value == item.TypeEnum) {
						SelectedItem = item;
						break;
					}
				}
			}
		}

		public ComboEnums(){
			InitializeComponent();
			// DropDownList lets the user pick only listed entries, never type free text.
			DropDownStyle = ComboBoxStyle.DropDownList;

			// Entries appear in the order they are added here.
			Items.Add( new EnumsElement(typeof(Months), "Mois"));
			Items.Add( new EnumsElement(typeof(DaysOfWeeks), "Jours de la semaine"));
			Items.Add( new EnumsElement(typeof(TemplateObjet.TType_Bon), "Type de bons"));
			Items.Add( new EnumsElement(typeof(TypeCde), "Type de commande"));
			Items.Add( new EnumsElement(typeof(TypeMvt), "Type de mouvement"));
			Items.Add( new EnumsElement(typeof(TTypeVente), "Type de vente"));
			Items.Add(new EnumsElement(typeof(TypeMag), "Type de magasin"));
			Items.Add(new EnumsElement(typeof(TemplateObjet.Sexe), "Sexe"));
			Items.Add(new EnumsElement(typeof(StatutEcheance), "Statut de l'échéance"));
			Items.Add(new EnumsElement(typeof(TypeVteCloture), "Verrou"));
			Items.Add(new EnumsElement(typeof(MagasinTailles), "Tailles de magasin"));
			Items.Add(new EnumsElement(typeof(MagasinSituationsGeo), "Situations géographiques de magasin"));
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new Container();
		}

		/// <summary>
		/// ToString supplies the label the combo box shows for each entry.
		/// </summary>
		private class EnumsElement {
			public Type TypeEnum;
			public string Txt;
			public EnumsElement(Type TypeEnum, string Text) {
				this.TypeEnum = TypeEnum;
				this.Txt = Text;
			}
			public override string ToString() {
				return Txt;
			}
		}
	}
}
