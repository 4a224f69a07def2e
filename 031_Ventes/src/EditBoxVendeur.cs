/*
 * Seller picker built on a search control bound to the seller table. A validated search is copied
 * into a four-slot array: three fields from the search result, then the chosen key. Donnee hands
 * that array back to the search control with PVendeur's display text. Validation passes only when
 * a choice is present; otherwise the stored seller is shown again and validation fails.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AvTextBox;
using DalvaFen;

namespace Ventes
{
	public class EditBoxVendeur : AvRControlSaisie, iDefaut
	{
		private AvRechFile _RechercheVendeur;

		private object[] _Donnee = new object[4];

		public override bool OnValidating()
		{
			bool flag = this._AvRecherche.Choix != "";
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				this.Donnee = this._Donnee;
				result = false;
			}
			return result;
		}

		public EditBoxVendeur() : base(new AvRechFile())
		{
			this._RechercheVendeur = (AvRechFile)this._AvRecherche;
			this._RechercheVendeur.TableToUse = AvRechFile.table.Vendeur;
			this._RechercheVendeur.DataValidated += this._RechercheVendeur_DataValidated;
			this.Defaut();
		}

		private void _RechercheVendeur_DataValidated(object sender, EventArgs e)
		{
			// BeginInvoke queues the copy to run on the control's thread once the current event
			// handling has returned, instead of running it inside the search control's event.
			base.BeginInvoke(new ThreadStart(delegate ()
			{
				if (this._AvRecherche.Choix != "")
				{
					this._Donnee = new object[]
					{
						((object[])this._AvRecherche.Donnees)[0],
						((object[])this._AvRecherche.Donnees)[1],
						((object[])this._AvRecherche.Donnees)[2],
						this._AvRecherche.Choix
					};
				}
			}));
		}

		public override object Donnee
		{
			get
			{
				string choix = this._RechercheVendeur.Choix;
				return this._Donnee;
			}
			set
			{
				if (value is object[])
				{
					this._Donnee = (object[])value;
					this._RechercheVendeur.FixeValeur(Convert.ToString(this._Donnee[3]), ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, null, this._Donnee), this._Donnee);
				}
			}
		}

		public virtual void Defaut()
		{
			this.Donnee = new object[] { 0, "", "", "" };
		}
	}
}
