/*
 * Copies the settings of a customer card type in both directions between the form's controls and
 * the option object returned by _MetierTypeCarteClient.GetOptionCarte(). _Affecte fills the
 * controls from the option: first the common fields, then the Achat tab, then one block picked by
 * the option's runtime type (TRemise, TFidelite or TPoint). PrepareData does the reverse on the
 * object returned by GetOptionCarte, rebuilding each list from the rows of its list view, and then
 * passes the label, report format and store selection to the business object. Percentages are
 * stored as fractions and shown multiplied by 100. Two helper methods trim or pad the list views
 * so that their row counts match the number of tiers entered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvSaisie;
using AvSaisie.Base;
using AvSaisie.Intf;
using AvSaisie.MVP;
using AvTextBox;
using ExtractionWindow;
using Filters;
using Listes;
using LocalResources;
using logger;
using Parametrage.Controls;
using torbeZo;
using VegaControl;

namespace Clients.Carte
{
	public partial class ParamTypeCarteModif : TemplateRecord.RecordMetier
	{
		//--------------------------------------------------------
		#region ""+ Affecte/Init"

		/// -----------------------------------------------------------------------------
		/// <summary>
		/// 	Recupère les données du métier pour affecter à l'interface
		/// </summary>
		/// -----------------------------------------------------------------------------
		private void _Affecte()
		{
			// The method runs only when reintrance is 0. It is set to 1 while the controls are
			// being filled, so a nested call made during that time does nothing.
			if (reintrance == 0)
			{
				reintrance = 1;
				// With no business object there is nothing to show, so the method returns before
				// any control is touched.
				if (_MetierTypeCarteClient == null)
				{
					return;
				}
				// The runtime type of this object decides which type-specific block below fills
				// the controls.
				TOptionCarte option = _MetierTypeCarteClient.GetOptionCarte();

				avPlugin.SelectedItem = option.PluginFID;
				avTypeCarte.SelectedItem = option.ActionCarte;
				// The checkbox is the inverse of EncodageDefaut: ticked means a custom format.
				// PrepareData reverses the negation when saving.
				vCheckCodage.Checked = !option.EncodageDefaut;
				vEncodage.Text = option.FormatCode;
				vCheckAutoEdite.Checked = option.AutoEditeEtiq;
				avValidite.SelectedItem = option.Validite;
				vNumericNbj.ValueInt = option.NbJour;
				vScriptDate.Text = option.ScriptDate;
				// Splitting on CRLF or on LF alone turns stored text with either line ending into
				// separate lines. Empty entries are kept, so "a\r\n\r\nb" gives three lines, the
				// middle one blank.
				vMessageFin.Lines = option.MessageFin.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
				vCheckFiltre.Checked = option.Filtre;
				extractComponent1.XMLFilter = option.DonneeFiltre;
				vCheckSansSolde.Checked = option.SansSolde;
				vCheckSansRemise.Checked = option.SansRemise;
				vChecksansRB.Checked = option.SansRB;
				vCheckCadeuxSup.Checked = option.GenerationBon;
				vCheckArtErr.Checked = option.ArtErr;
				vCheckAutoChange.Checked = option.AutoModifValidite;
				// Only the Achat plugin uses linked card slots. A slot is ticked and filled only
				// when its type number has a value. Slots without a value are not unticked here.
				if (option.PluginFID == PluginFID.Achat)
				{
					if (option.NoTypeCarte1.HasValue)
					{
						vCarte1.Checked = true;
						avCarte1.NextGenChoix = option.NoTypeCarte1;
						avCritmodCarte1.NextGenChoix = option.NoCritmod1;
					}
					if (option.NoTypeCarte2.HasValue)
					{
						vCarte2.Checked = true;
						avCarte2.NextGenChoix = option.NoTypeCarte2;
						avCritmodCarte2.NextGenChoix = option.NoCritmod2;
					}
					if (option.NoTypeCarte3.HasValue)
					{
						vCarte3.Checked = true;
						avCarte3.NextGenChoix = option.NoTypeCarte3;
						avCritmodCarte3.NextGenChoix = option.NoCritmod3;
					}

					// The Achat tab is shown only for the Achat plugin. The Contains checks stop
					// the page from being added twice or removed when it is absent.
					if (!vTabTypeCarte.TabPages.Contains(vAchat))
					{
						vTabTypeCarte.TabPages.Add(vAchat);
					}
				}
				else
				{
					if (vTabTypeCarte.TabPages.Contains(vAchat))
					{
						vTabTypeCarte.TabPages.Remove(vAchat);
					}
				}

				// The same lock is taken in PrepareData around the reverse copy of Arrondi.
				lock (controlArrondi1)
				{
					controlArrondi1.Arrondi = option.Arrondi;
				}

				// The checks are chained with else-if, so only the first matching subtype fills
				// its controls.
				if (option is TRemise)
				{
					TRemise desc = option as TRemise;

					vNumericRemise.Value = desc.PourcentageDefaut;
					vCheckForcedef.Checked = desc.ForcerPourcentageDefaut;
					vCheckRemiseArticle.Checked = desc.RemiseArt;
					// The numbers are offset by one: Remise3 feeds the controls numbered 4,
					// Remise2 those numbered 3, and Remise1 those numbered 2. The filter and rate
					// are loaded only for an active discount, and a stored 0.15 appears as 15.
					if (desc.Remise3 != null)
					{
						vCheckRemise4.Checked = desc.Remise3.Actif;
						if (desc.Remise3.Actif)
						{
							filtre4.FilterComponent.XMLFilter = desc.Remise3.Filtre;
							vremise4.Value = desc.Remise3.Pourcentage * 100;
						}
					}

					if (desc.Remise2 != null)
					{
						vCheckRemise3.Checked = desc.Remise2.Actif;
						if (desc.Remise2.Actif)
						{
							filtre3.FilterComponent.XMLFilter = desc.Remise2.Filtre;
							vremise3.Value = desc.Remise2.Pourcentage * 100;
						}
					}

					if (desc.Remise1 != null)
					{
						vCheckRemise2.Checked = desc.Remise1.Actif;
						if (desc.Remise1.Actif)
						{
							filtre2.FilterComponent.XMLFilter = desc.Remise1.Filtre;
							vremise2.Value = desc.Remise1.Pourcentage * 100;
						}
					}
				}
				else if (option is TFidelite)
				{
					TFidelite fidele = option as TFidelite;

					avFideliteDeclancheur.SelectedItem = fidele.Declancheur;
					vFideliteRepate.Checked = fidele.Repeat;
					vFidelitePaliers.ValueInt = fidele.NbPalier;
					vCheckCompteur.Checked = fidele.CompteurStrict;
					vCheckResetFidelite.Checked = fidele.Reset;
					vCheckdebitapresf.Checked = fidele.NoDebitEncours;
					// Each tier list is cleared, then refilled with rows numbered from 1. It is
					// then trimmed or padded to vFidelitePaliers, which was set a few lines
					// earlier. That order is needed so the resize uses this option's tier count.
					ListeFideliteSeuil.Items.Clear();
					for (int i = 0; i < fidele.Paliers.Count; i++)
					{
						ListeFideliteSeuil.Items.Add(new BListViewItem((i + 1), fidele.Paliers[i]));
					}

					_Controle_listeFidelite(ListeFideliteSeuil);

					vFideliteCadeaux.Checked = fidele.Cadeau;
					avFideliteAvantage.SelectedItem = fidele.Avantage;

					ListeFideliteCadeaux.Items.Clear();
					for (int i = 0; i < fidele.PointCadeaux.Count; i++)
					{
						ListeFideliteCadeaux.Items.Add(new BListViewItem((i + 1), fidele.PointCadeaux[i]));
					}

					_Controle_listeFidelite(ListeFideliteCadeaux);

					// The gift selector list is reloaded from the business object and regenerated
					// before the remaining lists are filled.
					TWListeFideliteCadeaux.Liste = _MetierTypeCarteClient.GetSelecteurs();
					TWListeFideliteCadeaux.GeneListeNonThread();

					ListFidelitePourcentage.Items.Clear();
					for (int i = 0; i < fidele.ListPourcentage.Count; i++)
					{
						ListFidelitePourcentage.Items.Add(new BListViewItem((i + 1), fidele.ListPourcentage[i]));
					}

					_Controle_listeFidelite(ListFidelitePourcentage);

					ListFideliteMontant.Items.Clear();
					for (int i = 0; i < fidele.ListMontant.Count; i++)
					{
						ListFideliteMontant.Items.Add(new BListViewItem((i + 1), fidele.ListMontant[i]));
					}
					_Controle_listeFidelite(ListFideliteMontant);
					vMessageTicket.Text = fidele.MessageTicket;
					// A single Cheque flag is shown in the checkbox that matches the benefit type,
					// and the other checkbox is cleared. For Cadeau, LePlus or any other value,
					// both are cleared.
					switch (fidele.Avantage)
					{
						case Avantage.Montant:
							vEnChequeMontant.Checked = fidele.Cheque;
							vEnChequeP100.Checked = false;
							break;
						case Avantage.Pourcentage:
						case Avantage.Pourcentage100:
							vEnChequeMontant.Checked = false;
							vEnChequeP100.Checked = fidele.Cheque;
							break;
						case Avantage.Cadeau:
						case Avantage.LePlus:
						default:
							vEnChequeMontant.Checked = false;
							vEnChequeP100.Checked = false;
							break;
					}
				}
				else if (option is TPoint)
				{
					TPoint point = option as TPoint;

					avPointDeclancheur.SelectedItem = point.Declancheur;
					vPointRepate.Checked = point.Repeat;
					vPointPaliers.ValueInt = point.NbPalier;
					vNCreationCarte.ValueInt = point.PointDefaut;
					vCheckResetPoint.Checked = point.Reset;
					vCheckResetPointPoint.Checked = point.ResetPoint;
					vCheckdebitapresp.Checked = point.NoDebitEncours;
					vCheckPointFlottant.Checked = point.PointFlottant;
					vNumericMois.Value = point.NMoisPointFlottant;
					vCheckVenteEnPoint.Checked = point.VenteEnPoint;
					vCheckMAven.Checked = point.AffectationAuto;
					vAPoint.Value = point.APoint;
					vPointMin.ValueInt = point.PointMin;
					vCptMin.ValueInt = point.CptMin;
					vVenteUniqueEnPoint.Checked = point.VenteUniquePoint;

					ListePointSeuil.Items.Clear();
					for (int i = 0; i < point.Paliers.Count; i++)
					{
						// Each point tier is a pair read from indexes 0 and 1 and shown after a
						// row number starting at 1. The list is then sized to vPointPaliers, which
						// was set earlier in this block.
						ListePointSeuil.Items.Add(new BListViewItem((i + 1), point.Paliers[i][0], point.Paliers[i][1]));
					}

					_Controle_listePoint(ListePointSeuil);

					vPointCadeaux.Checked = point.Cadeau;
					vPointMontant.Checked = point.Montant;
					vPointPourcentage.Checked = point.Pourcentage;

					// One Cheque flag drives both checkboxes. PrepareData combines them again with
					// a logical OR.
					vEnChequeCadeaux.Checked = point.Cheque;
					vEnChequeCadeauxP.Checked = point.Cheque;

					TWListePointCadeaux.Liste = _MetierTypeCarteClient.GetSelecteurs();
					TWListePointCadeaux.GeneListeNonThread();

					ListPointMontant.Items.Clear();
					for (int i = 0; i < point.ListMontant.Count; i++)
					{
						// The amount and percentage lists carry no row number and are not resized.
						// Each row holds the two values of its pair directly.
						ListPointMontant.Items.Add(new BListViewItem(point.ListMontant[i][0], point.ListMontant[i][1]));
					}

					ListPointPourcentage.Items.Clear();
					for (int i = 0; i < point.ListPourcentage.Count; i++)
					{
						ListPointPourcentage.Items.Add(new BListViewItem(point.ListPourcentage[i][0], point.ListPourcentage[i][1]));
					}
				}
				// Clearing the flag lets the next call run again.
				reintrance = 0;
			}
		}

		//------------------------------------------------
		private void _Controle_listeFidelite(BListView liste)
		{
			if (liste.Items.Count > vFidelitePaliers.ValueInt)
			{
				while (liste.Items.Count > vFidelitePaliers.ValueInt)
				{
					liste.Items.RemoveAt(liste.Items.Count - 1);
				}
			}
			else if (liste.Items.Count < vFidelitePaliers.ValueInt)
			{
				while (liste.Items.Count < vFidelitePaliers.ValueInt)
				{
					liste.Items.Add(new BListViewItem((liste.Items.Count + 1), 0));
				}
			}
		}
		//------------------------------------------------
		private void _Controle_listePoint(BListView liste)
		{
			if (liste.Items.Count > vPointPaliers.ValueInt)
			{
				while (liste.Items.Count > vPointPaliers.ValueInt)
				{
					liste.Items.RemoveAt(liste.Items.Count - 1);
				}
			}
			else if (liste.Items.Count < vPointPaliers.ValueInt)
			{
				while (liste.Items.Count < vPointPaliers.ValueInt)
				{
					liste.Items.Add(new BListViewItem((liste.Items.Count + 1), 0, 0));
				}
			}
		}
		#endregion ""+ Affecte/Init"

		//--------------------------------------------------------
		#region ""+ Methodes "

		/// -----------------------------------------------------------------------------
		/// <summary>Prepare les données du métier DAO pour les soumettre à la sauvegarde
		/// </summary>
		/// -----------------------------------------------------------------------------
		override protected void PrepareData()
		{
			// The base preparation runs first, and then the card-type fields are written onto the
			// option object.
			base.PrepareData();

			TOptionCarte option = _MetierTypeCarteClient.GetOptionCarte();

			// Each of these casts unboxes SelectedItem to an enum, so a value must be selected in
			// the plugin, card type and validity combo boxes.
			option.PluginFID = (PluginFID)avPlugin.SelectedItem;
			option.ActionCarte = (TypeCarte)avTypeCarte.SelectedItem;
			option.EncodageDefaut = !vCheckCodage.Checked;
			option.FormatCode = vEncodage.Text;
			option.AutoEditeEtiq = vCheckAutoEdite.Checked;
			option.Validite = (Validite)avValidite.SelectedItem;
			option.NbJour = vNumericNbj.ValueInt;
			option.ScriptDate = vScriptDate.Text;
			option.MessageFin = vMessageFin.Text;
			option.Filtre = vCheckFiltre.Checked;
			option.DonneeFiltre = extractComponent1.XMLFilter;
			option.SansSolde = vCheckSansSolde.Checked;
			option.SansRemise = vCheckSansRemise.Checked;
			option.SansRB = vChecksansRB.Checked;
			option.GenerationBon = vCheckCadeuxSup.Checked;
			option.ArtErr = vCheckArtErr.Checked;
			option.AutoModifValidite = vCheckAutoChange.Checked;

			// Only Achat writes the linked card fields. An unticked slot sets both of its numbers
			// to null, so a previously saved link is dropped. For the other plugins these fields
			// are left as they were.
			switch (option.PluginFID)
			{
				case PluginFID.Fidelite:
				case PluginFID.Fideliteplus:
				case PluginFID.AvPoints:
					break;

				case PluginFID.Achat:
					if (vCarte1.Checked)
					{
						option.NoTypeCarte1 = avCarte1.NextGenChoix;
						option.NoCritmod1 = avCritmodCarte1.NextGenChoix;
					}
					else
					{
						option.NoTypeCarte1 = null;
						option.NoCritmod1 = null;
					}

					if (vCarte2.Checked)
					{
						option.NoTypeCarte2 = avCarte2.NextGenChoix;
						option.NoCritmod2 = avCritmodCarte2.NextGenChoix;
					}
					else
					{
						option.NoTypeCarte2 = null;
						option.NoCritmod2 = null;
					}

					if (vCarte3.Checked)
					{
						option.NoTypeCarte3 = avCarte3.NextGenChoix;
						option.NoCritmod3 = avCritmodCarte3.NextGenChoix;
					}
					else
					{
						option.NoTypeCarte3 = null;
						option.NoCritmod3 = null;
					}

					break;
			}

			// Taken on the same object as in _Affecte, around the reverse copy of the rounding
			// setting.
			lock (controlArrondi1)
			{
				option.Arrondi = controlArrondi1.Arrondi;
			}

			if (option is TRemise)
			{
				TRemise desc = option as TRemise;

				desc.PourcentageDefaut = vNumericRemise.Value;
				desc.ForcerPourcentageDefaut = vCheckForcedef.Checked;
				desc.RemiseArt = vCheckRemiseArticle.Checked;
				// A missing RemiseAdd is created, so all three discounts exist after saving. An
				// inactive one is reset to an empty filter and a rate of 0. An active one stores
				// the entered value divided by 100, so 15 becomes 0.15.
				if (desc.Remise1 == null)
				{
					desc.Remise1 = new RemiseAdd();
				}
				desc.Remise1.Actif = vCheckRemise2.Checked;
				if (desc.Remise1.Actif)
				{
					desc.Remise1.Filtre = filtre2.FilterComponent.XMLFilter;
					desc.Remise1.Pourcentage = vremise2.Value / 100;
				}
				else
				{
					desc.Remise1.Filtre = "";
					desc.Remise1.Pourcentage = 0;
				}

				if (desc.Remise2 == null)
				{
					desc.Remise2 = new RemiseAdd();
				}
				desc.Remise2.Actif = vCheckRemise3.Checked;
				if (desc.Remise2.Actif)
				{
					desc.Remise2.Filtre = filtre3.FilterComponent.XMLFilter;
					desc.Remise2.Pourcentage = vremise3.Value / 100;
				}
				else
				{
					desc.Remise2.Filtre = "";
					desc.Remise2.Pourcentage = 0;
				}
				if (desc.Remise3 == null)
				{
					desc.Remise3 = new RemiseAdd();
				}
				desc.Remise3.Actif = vCheckRemise4.Checked;
				if (desc.Remise3.Actif)
				{
					desc.Remise3.Filtre = filtre4.FilterComponent.XMLFilter;
					desc.Remise3.Pourcentage = vremise4.Value / 100;
				}
				else
				{
					desc.Remise3.Filtre = "";
					desc.Remise3.Pourcentage = 0;
				}
			}
			else if (option is TFidelite)
			{
				TFidelite fidele = option as TFidelite;

				fidele.Declancheur = (Declancheur)avFideliteDeclancheur.SelectedItem;
				fidele.Repeat = vFideliteRepate.Checked;
				fidele.NbPalier = vFidelitePaliers.ValueInt;
				fidele.CompteurStrict = vCheckCompteur.Checked;
				fidele.Reset = vCheckResetFidelite.Checked;
				fidele.NoDebitEncours = vCheckdebitapresf.Checked;
				fidele.Cadeau = vFideliteCadeaux.Checked;
				fidele.Avantage = (Avantage)avFideliteAvantage.SelectedItem;

				// Each list is rebuilt from column 1 of each row, because column 0 holds the row
				// number. Convert.ToDecimal turns the cell content into a decimal and throws on
				// text that is not numeric.
				fidele.Paliers.Clear();
				for (int i = 0; i < ListeFideliteSeuil.Items.Count; i++)
				{
					fidele.Paliers.Add(Convert.ToDecimal(ListeFideliteSeuil.Items[i].data[1].donnee));
				}

				fidele.PointCadeaux.Clear();
				for (int i = 0; i < ListeFideliteCadeaux.Items.Count; i++)
				{
					fidele.PointCadeaux.Add(Convert.ToDecimal(ListeFideliteCadeaux.Items[i].data[1].donnee));
				}

				fidele.ListPourcentage.Clear();
				for (int i = 0; i < ListFidelitePourcentage.Items.Count; i++)
				{
					fidele.ListPourcentage.Add(Convert.ToDecimal(ListFidelitePourcentage.Items[i].data[1].donnee));
				}

				fidele.ListMontant.Clear();
				for (int i = 0; i < ListFideliteMontant.Items.Count; i++)
				{
					fidele.ListMontant.Add(Convert.ToDecimal(ListFideliteMontant.Items[i].data[1].donnee));
				}

				fidele.MessageTicket = vMessageTicket.Text;

				// Cheque is read only from the checkbox that matches the chosen benefit. Cadeau,
				// LePlus and any other value force it to false.
				switch (fidele.Avantage)
				{
					case Avantage.Montant:
						fidele.Cheque = vEnChequeMontant.Checked;
						break;

					case Avantage.Pourcentage:
					case Avantage.Pourcentage100:
						fidele.Cheque = vEnChequeP100.Checked;
						break;

					case Avantage.Cadeau:
					case Avantage.LePlus:
					default:
						fidele.Cheque = false;
						break;
				}
			}
			else if (option is TPoint)
			{
				TPoint point = option as TPoint;

				point.Declancheur = (Declancheur)avPointDeclancheur.SelectedItem;
				point.Repeat = vPointRepate.Checked;
				point.NbPalier = vPointPaliers.ValueInt;
				point.PointDefaut = vNCreationCarte.ValueInt;
				point.Reset = vCheckResetPoint.Checked;
				point.ResetPoint = vCheckResetPointPoint.Checked;
				point.NoDebitEncours = vCheckdebitapresp.Checked;
				point.PointFlottant = vCheckPointFlottant.Checked;
				// This is read with ValueInt, although _Affecte loads the same control through
				// Value.
				point.NMoisPointFlottant = vNumericMois.ValueInt;
				point.VenteEnPoint = vCheckVenteEnPoint.Checked;
				point.AffectationAuto = vCheckMAven.Checked;
				point.APoint = vAPoint.Value;
				point.PointMin = vPointMin.ValueInt;
				point.CptMin = vCptMin.ValueInt;
				point.VenteUniquePoint = vVenteUniqueEnPoint.Checked;

				// Each tier row becomes a two-value list taken from columns 1 and 2, which mirrors
				// the pairs _Affecte displays.
				point.Paliers.Clear();
				for (int i = 0; i < ListePointSeuil.Items.Count; i++)
				{
					List<decimal> palier = new List<decimal>();
					palier.Add(Convert.ToDecimal(ListePointSeuil.Items[i].data[1].donnee));
					palier.Add(Convert.ToDecimal(ListePointSeuil.Items[i].data[2].donnee));

					point.Paliers.Add(palier);
				}

				point.Cadeau = vPointCadeaux.Checked;
				point.Montant = vPointMontant.Checked;
				point.Pourcentage = vPointPourcentage.Checked;
				// Cheque is true when either of the two gift cheque checkboxes is ticked.
				point.Cheque = vEnChequeCadeaux.Checked || vEnChequeCadeauxP.Checked;

				point.ListMontant.Clear();
				for (int i = 0; i < ListPointMontant.Items.Count; i++)
				{
					List<decimal> montant = new List<decimal>();

					// These rows have no number column, so the pair comes from columns 0 and 1.
					montant.Add(Convert.ToDecimal(ListPointMontant.Items[i].data[0].donnee));
					montant.Add(Convert.ToDecimal(ListPointMontant.Items[i].data[1].donnee));

					point.ListMontant.Add(montant);
				}

				point.ListPourcentage.Clear();
				for (int i = 0; i < ListPointPourcentage.Items.Count; i++)
				{
					List<decimal> pourcentage = new List<decimal>();
					pourcentage.Add(Convert.ToDecimal(ListPointPourcentage.Items[i].data[0].donnee));
					pourcentage.Add(Convert.ToDecimal(ListPointPourcentage.Items[i].data[1].donnee));

					point.ListPourcentage.Add(pourcentage);
				}
			}

			// The label and report format UID are passed to the business object after the option
			// is prepared. The store selection is passed only when load is true.
			_MetierTypeCarteClient.SetTypeCarteLibelle(vLibelle.Text);
			_MetierTypeCarteClient.SetTypeCarteFormatDefUID(customReportDefParam1.SelectedUID);
			if (load)
			{
				_MetierTypeCarteClient.SetMagasin(avMultiMagasin.GetNoMagains());
			}
		}
		#endregion ""+ Methodes "
	}
}
