/*
 * Keeps a card-type editing form's controls consistent with its current selections.
 * _ControlAffichage recomputes which controls are enabled or visible and which tab pages are
 * present. It works from the encoding checkbox, the validity choice, the filter checkbox, the card
 * type and, for loyalty and points cards, the trigger and advantage choices. Event handlers feed
 * into it: plain data changes call it directly, while a card-type change first stores the new type
 * in the business object and calls _Affecte. Other handlers fill browse contexts for child list
 * editors, add or delete rows in the points grids, close open error hotspots and keep paired
 * checkboxes in step. Every tab Add or Remove is guarded by an IndexOf check, so repeated calls
 * never duplicate a page.
 */
namespace Clients.Carte
{
	using System;
	using System.Windows.Forms;
		
	using ObnoTor;
	using Listes;
	using LoadResources;
	using DalvaFen;
	using torbeZo;
	
	public partial class ParamTypeCarteModif : TemplateRecord.RecordMetier
	{
		/// <summary>
		/// Rebuilds the whole layout from the current selections rather than reacting to one
		/// change, so it can run after any edit and gives the same result when called twice. Each
		/// combo's SelectedItem is unboxed to an enum, so every combo involved must have a
		/// selection when this runs.
		/// </summary>
		private void _ControlAffichage()
		{			
			// Only the enabled state changes here; a value already typed in vEncodage is kept when
			// the checkbox is cleared.
			if ( vCheckCodage.Checked )
			{
				vEncodage.Enabled		= true;
			}
			else
			{
				vEncodage.Enabled		= false;
			}

			// CumulConsomme shows vFix and vScriptDate, while MinCarte and MinMag show vNbj and
			// vNumericNbj. MinMag forces vCheckAutoChange on and locks it, and the default case
			// forces it off and locks it. CumulConsomme and MinCarte leave its value to the user.
			switch ( (Validite)avValidite.SelectedItem )
			{
				case Validite.CumulConsomme:
					vFix.Visible		= true;
					vNbj.Visible		= false;										
					vNumericNbj.Visible = false;
					vScriptDate.Visible	= true;
					vCheckAutoChange.Enabled = true;
				break;
				case Validite.MinCarte:
					vCheckAutoChange.Enabled = true;
					vFix.Visible		= false;
					vNbj.Visible		= true;
					vNumericNbj.Visible = true;
					vScriptDate.Visible	= false;							
				break;
				case Validite.MinMag:
					vCheckAutoChange.Checked = true;
					vCheckAutoChange.Enabled = false;
					vFix.Visible		= false;
					vNbj.Visible		= true;										
					vNumericNbj.Visible = true;
					vScriptDate.Visible	= false;							
				break;
				default:
					vCheckAutoChange.Checked = false;
					vCheckAutoChange.Enabled = false;
					vFix.Visible		= false;
					vNbj.Visible		= false;
					vNumericNbj.Visible = false;
					vScriptDate.Visible	= false;						
				break;
			}

			// The filter button and vCheckArtErr are usable only while vCheckFiltre is ticked;
			// their values are not reset.
			if ( vCheckFiltre.Checked )
			{
				filtreBouton1.Enabled			= true;
				vCheckArtErr.Enabled			= true;
			}
			else
			{
				filtreBouton1.Enabled			= false;
				vCheckArtErr.Enabled			= false;
			}

			// Card type picks at most one of the vRemise, vPoint and vFidelite tabs, and none for
			// an unknown type. vTArrondi follows the advantage choice for Fidelite and
			// vPointPourcentage for Point. It is always shown for Remise and removed otherwise.
			switch ( (TypeCarte)avTypeCarte.SelectedItem )
			{
				case TypeCarte.Fidelite :
					vCheckSansRemise.Enabled		= true;
					// vChecksansRB is editable only while vCheckSansRemise is ticked; its own
					// checked state is left untouched.
					vChecksansRB.Enabled			= vCheckSansRemise.Checked;			
					// Re-enabled on every call so that moving from a supplier trigger back to
					// another trigger unlocks it again. The supplier cases below then disable it
					// once more when they apply.
					vCheckdebitapresf.Enabled		= true;
					if ( vTabTypeCarte.TabPages.IndexOf(vRemise) >=0 ) vTabTypeCarte.TabPages.Remove(vRemise);
					if ( vTabTypeCarte.TabPages.IndexOf(vPoint) >=0 ) vTabTypeCarte.TabPages.Remove(vPoint);

					if ( vTabTypeCarte.TabPages.IndexOf(vFidelite) <0 ) vTabTypeCarte.TabPages.Add(vFidelite);
		
					// The trigger sets the threshold column's header and format: quantity and
					// visit triggers use QteAchatEntier, amount triggers use PXAchatAffichage.
					// Invalidate makes the list redraw with the new format. For example, switching
					// from PassageQte to Montant relabels the column to the translated "Montant"
					// and reformats existing thresholds as amounts.
					switch ( (Declancheur)avFideliteDeclancheur.SelectedItem ) 
					{
						// Supplier-based triggers also untick and lock vCheckdebitapresf; the
						// other cases leave it as set above.
						case Declancheur.PassageQteFournisseur:
							vCheckdebitapresf.Enabled		= false;
							vCheckdebitapresf.Checked		= false;
							bFideliteSeuil.Text				= LoadPack.Translate("Nombre d'articles");
							bFideliteSeuil.FormatChamp		= ColumnCasing.QteAchatEntier;
							ListeFideliteSeuil.Invalidate();				
							vFideliteRepate.Enabled			= true;
							vFidelitePaliers.Enabled		= true;
							ListeFideliteSeuil.Enabled		= true;
							vFideliteAvantage.Enabled		= true;
							break;
						case Declancheur.PassageQte:
							bFideliteSeuil.Text				= LoadPack.Translate("Nombre d'articles");
							bFideliteSeuil.FormatChamp		= ColumnCasing.QteAchatEntier;
							ListeFideliteSeuil.Invalidate();				
							vFideliteRepate.Enabled			= true;
							vFidelitePaliers.Enabled		= true;
							ListeFideliteSeuil.Enabled		= true;
							vFideliteAvantage.Enabled		= true;
							break;
						case Declancheur.PassageMag:
							bFideliteSeuil.Text				= LoadPack.Translate("Nombre de passages");
							bFideliteSeuil.FormatChamp		= ColumnCasing.QteAchatEntier;
							ListeFideliteSeuil.Invalidate();				
							vFideliteRepate.Enabled			= true;
							vFidelitePaliers.Enabled		= true;
							ListeFideliteSeuil.Enabled		= true;
							vFideliteAvantage.Enabled		= true;
							break;
						case Declancheur.MontantFournisseur:
							vCheckdebitapresf.Enabled		= false;
							vCheckdebitapresf.Checked		= false;
							bFideliteSeuil.Text				= LoadPack.Translate("Montant");
							bFideliteSeuil.FormatChamp		= ColumnCasing.PXAchatAffichage;
							ListeFideliteSeuil.Invalidate();
							vFideliteRepate.Enabled			= true;
							vFidelitePaliers.Enabled		= true;
							ListeFideliteSeuil.Enabled		= true;
							vFideliteAvantage.Enabled		= true;
							break;
						case Declancheur.Montant:
							bFideliteSeuil.Text				= LoadPack.Translate("Montant");
							bFideliteSeuil.FormatChamp		= ColumnCasing.PXAchatAffichage;
							ListeFideliteSeuil.Invalidate();
							vFideliteRepate.Enabled			= true;
							vFidelitePaliers.Enabled		= true;
							ListeFideliteSeuil.Enabled		= true;
							vFideliteAvantage.Enabled		= true;
							break;
						// With no recognised trigger, the threshold list and its related options
						// are locked and the header is blanked. FormatChamp keeps whatever format
						// was last set.
						default:
							vFideliteRepate.Enabled			= false;
							vFidelitePaliers.Enabled		= false;
							ListeFideliteSeuil.Enabled		= false;
							vFideliteAvantage.Enabled		= false;	
							bFideliteSeuil.Text				= "";
							break;
					}

					// The counter option exists only for PassageMag and PassageQte. For other
					// triggers it is also unticked, so no hidden counter setting stays checked.
					switch ( (Declancheur)avFideliteDeclancheur.SelectedItem )
					{
						case Declancheur.PassageMag:
						case Declancheur.PassageQte:
							vCheckCompteur.Enabled			= true;
							break;
						default:
							vCheckCompteur.Enabled			= false;
							vCheckCompteur.Checked			= false;
							break;
					}

					// The gifts tab is present exactly while vFideliteCadeaux is ticked.
					if (vFideliteCadeaux.Checked)
					{
						if (vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabCadeaux) <0 ) 
							vFideliteTabAvantage.TabPages.Add(vFideliteTabCadeaux);
					}
					else
					{
						if (vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabCadeaux) >= 0) 
							vFideliteTabAvantage.TabPages.Remove(vFideliteTabCadeaux);
					}

					// Exactly one advantage detail tab is kept: percentage for the three RemiseSur
					// kinds, fixed amount for RemiseSurMontantFixe, message for EnBon, and none
					// otherwise. vTArrondi appears only together with the percentage tab.
					switch ( (Avantage)avFideliteAvantage.SelectedItem )
					{
						case Avantage.RemiseSurTicket:
						case Avantage.RemiseSurMontant:
						case Avantage.RemiseSurTotal:
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) < 0 ) 
								vFideliteTabAvantage.TabPages.Add(vFideliteTabP100);
							if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0) 
								vTabTypeCarte.TabPages.Add(vTArrondi);
							break;
						case Avantage.RemiseSurMontantFixe:
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) < 0 ) 
								vFideliteTabAvantage.TabPages.Add(vFideliteTabMontanFix);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >=0) 
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
						case Avantage.EnBon:
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) < 0 ) 
								vFideliteTabAvantage.TabPages.Add(vFideliteTabMessage);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0 ) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0) 
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;						
						default:
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if ( vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0) 
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0) 
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
					}
					break;
				// vTArrondi is removed here unconditionally and re-added below when
				// vPointPourcentage is ticked. Because Add appends, it therefore ends up as the
				// last tab after each call in that case.
				case TypeCarte.Point:
					vCheckSansRemise.Enabled		= true;
					vChecksansRB.Enabled			= vCheckSansRemise.Checked;					
					if ( vTabTypeCarte.TabPages.IndexOf(vRemise) >=0 ) vTabTypeCarte.TabPages.Remove(vRemise);
					if ( vTabTypeCarte.TabPages.IndexOf(vPoint)<0 ) vTabTypeCarte.TabPages.Add(vPoint);
					if ( vTabTypeCarte.TabPages.IndexOf(vFidelite) >=0 )  vTabTypeCarte.TabPages.Remove(vFidelite);
					if ( vTabTypeCarte.TabPages.IndexOf(vTArrondi) >=0 )  vTabTypeCarte.TabPages.Remove(vTArrondi);
		
					// Same header and format mapping as the loyalty trigger, but the supplier
					// variants share their cases and vCheckdebitapresf is not touched. This switch
					// also sets vFideliteAvantage.Enabled.
					switch ( (Declancheur)avPointDeclancheur.SelectedItem ) 
					{
						case Declancheur.PassageQte:
						case Declancheur.PassageQteFournisseur:
							bPointSeuil.Text				= LoadPack.Translate("Nombre d'articles");
							bPointSeuil.FormatChamp			= ColumnCasing.QteAchatEntier;
							ListePointSeuil.Invalidate();				
							vPointRepate.Enabled			= true;
							vPointPaliers.Enabled			= true;
							ListePointSeuil.Enabled			= true;	
							vFideliteAvantage.Enabled		= true;
							vPointAvantage.Enabled			= true;
						break;
						case Declancheur.Montant:
						case Declancheur.MontantFournisseur:
							bPointSeuil.Text				= LoadPack.Translate("Montant");
							bPointSeuil.FormatChamp			= ColumnCasing.PXAchatAffichage;
							ListePointSeuil.Invalidate();				
							vPointRepate.Enabled			= true;
							vPointPaliers.Enabled			= true;
							ListePointSeuil.Enabled			= true;				
							vFideliteAvantage.Enabled		= true;							
							vPointAvantage.Enabled			= true;
						break;
						case Declancheur.PassageMag:
							bPointSeuil.Text				= LoadPack.Translate("Nombre de passages");
							bPointSeuil.FormatChamp			= ColumnCasing.QteAchatEntier;
							ListePointSeuil.Invalidate();				
							vPointRepate.Enabled			= true;
							vPointPaliers.Enabled			= true;
							ListePointSeuil.Enabled			= true;
							vFideliteAvantage.Enabled		= true;
							vPointAvantage.Enabled			= true;		
						break;
						default:
							vPointRepate.Enabled			= false;
							vPointPaliers.Enabled			= false;
							ListePointSeuil.Enabled			= false;
							vFideliteAvantage.Enabled		= false;
							bPointSeuil.Text				= "";
							vPointAvantage.Enabled			= false;								
						break;
					}

					// Unlike the loyalty advantage, each of the three points checkboxes toggles
					// its own tab independently, so several advantage tabs can be shown at once.
					if (vPointCadeaux.Checked)
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabCadeaux) <0 ) 
							vPointTabAvantage.TabPages.Add(vPointTabCadeaux);
					}
					else
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabCadeaux) >= 0) 
							vPointTabAvantage.TabPages.Remove(vPointTabCadeaux);
					} 
					if (vPointMontant.Checked)
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabMontant) <0 ) 
							vPointTabAvantage.TabPages.Add(vPointTabMontant);
					}
					else
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabMontant) >= 0)
							vPointTabAvantage.TabPages.Remove(vPointTabMontant);
					} 
					// The rounding tab follows the percentage choice, because only a percentage
					// advantage adds it for points cards.
					if (vPointPourcentage.Checked)
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabPourcentage) <0 ) 
							vPointTabAvantage.TabPages.Add(vPointTabPourcentage);
						if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0) 
							vTabTypeCarte.TabPages.Add(vTArrondi);
					}
					else
					{
						if (vPointTabAvantage.TabPages.IndexOf(vPointTabPourcentage) >= 0) 
							vPointTabAvantage.TabPages.Remove(vPointTabPourcentage);
						if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0) 
							vTabTypeCarte.TabPages.Remove(vTArrondi);
					} 
					break;

				// Discount cards lock both no-discount options without clearing their checked
				// states. They show the discount and rounding tabs.
				case TypeCarte.Remise:
					vCheckSansRemise.Enabled		= false;
					vChecksansRB.Enabled			= false;
					if ( vTabTypeCarte.TabPages.IndexOf(vRemise) < 0 ) vTabTypeCarte.TabPages.Add(vRemise);
					if ( vTabTypeCarte.TabPages.IndexOf(vPoint) >=0 ) vTabTypeCarte.TabPages.Remove(vPoint);
					if ( vTabTypeCarte.TabPages.IndexOf(vFidelite) >=0 ) vTabTypeCarte.TabPages.Remove(vFidelite);
					if ( vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0 ) vTabTypeCarte.TabPages.Add(vTArrondi);
				break;

				// An unknown card type removes all four card-specific tabs and leaves every
				// checkbox state as it was.
				default:
					if ( vTabTypeCarte.TabPages.IndexOf(vRemise) >=0 ) vTabTypeCarte.TabPages.Remove(vRemise);
					if ( vTabTypeCarte.TabPages.IndexOf(vPoint) >=0 ) vTabTypeCarte.TabPages.Remove(vPoint);
					if ( vTabTypeCarte.TabPages.IndexOf(vFidelite) >=0 ) vTabTypeCarte.TabPages.Remove(vFidelite);
					if ( vTabTypeCarte.TabPages.IndexOf(vTArrondi) >=0 ) vTabTypeCarte.TabPages.Remove(vTArrondi);
			    break;
			}
		} // fin _ControlAffichage
			
		/// <summary>
		/// Shared handler for controls whose changes only affect layout and need no business-object
		/// update.
		/// </summary>
		private void _DataChanged(object sender, EventArgs e)
		{
			_ControlAffichage();
		}

		/// <summary>
		/// The order matters: the new type goes into _MetierTypeCarteClient before _Affecte runs,
		/// and layout is recomputed last. The plugin is copied into the card options only when it
		/// is InfosReaders; any other choice leaves the stored value unchanged here.
		/// </summary>
		private void avTypeCarte_DataChanged(object sender, EventArgs e)
		{						
			_MetierTypeCarteClient.SetTypeCarte( ((TypeCarte)avTypeCarte.SelectedItem));
			if ((PluginFID)avPlugin.SelectedItem == PluginFID.InfosReaders)
				_MetierTypeCarteClient.GetOptionCarte().PluginFID = (PluginFID)avPlugin.SelectedItem;
			
			_Affecte();
			_ControlAffichage();
		}

		/// <summary>
		/// Toggling loyalty tiers rechecks all four loyalty lists; the points version below covers
		/// three lists and has no gifts list.
		/// </summary>
		private void vFidelitePaliers_DataChanged(object sender, EventArgs e)
		{
			_Controle_listeFidelite(ListeFideliteSeuil);
			_Controle_listeFidelite(ListeFideliteCadeaux);
			_Controle_listeFidelite(ListFidelitePourcentage);
			_Controle_listeFidelite(ListFideliteMontant);
		}

		private void vPointPaliers_DataChanged(object sender, EventArgs e)
		{
			_Controle_listePoint(ListePointSeuil);
			_Controle_listePoint(ListPointMontant);
			_Controle_listePoint(ListPointPourcentage);	
		}



		/// <summary>
		/// The browse context is a three-slot array: business object, selector, TypeSelecteur.Fils.
		/// Creation passes null for the selector because there is no existing row.
		/// </summary>
		private void _EventCreation( object sender, Listes.BrowseEventDataArgs e)
		{					
			e.BrowseContext = new object[] {_MetierTypeCarteClient, null, TypeSelecteur.Fils};
		}
		
		/// <summary>
		/// The selected row's Selecteur fills the middle slot; the cast throws if ChampDeSelection
		/// holds another type.
		/// </summary>
		private void _EventModification( object sender, Listes.BrowseEventDataArgs e)
		{							
			MetierTypeCarteClient.Selecteur sel =  (MetierTypeCarteClient.Selecteur)e.ChampDeSelection;			
			e.BrowseContext = new object[] {_MetierTypeCarteClient, sel, TypeSelecteur.Fils};			
		}

		/// <summary>
		/// Deletion builds the same context as modification, so the child editor receives the row
		/// to remove.
		/// </summary>
		private void _EventSuppression( object sender, Listes.BrowseEventDataArgs e)
		{								
			MetierTypeCarteClient.Selecteur sel =  (MetierTypeCarteClient.Selecteur)e.ChampDeSelection;			
			e.BrowseContext = new object[] {_MetierTypeCarteClient, sel, TypeSelecteur.Fils};
		}

		/// <summary>
		/// This context has only two slots, with no selector in the middle, unlike _EventCreation.
		/// </summary>
		private void TWListePointCadeaux_EventCreation( object sender, Listes.BrowseEventDataArgs e)
		{					
			e.BrowseContext = new object[] {_MetierTypeCarteClient, TypeSelecteur.Fils};
		}

		// TRT SPECIFIQUE GENERATION MULTIMAGS
		private void avMultiMagasin_BrowseGenerated(object sender, EventArgs e)
		{
			// A new record starts with every store selected, while an existing one is seeded from
			// the stores already stored on the business object. Focus then moves to vLibelle.
			if (IsInCreation)
				avMultiMagasin.SelectTousMagasin();
			else
				avMultiMagasin.IncludeListMags(_MetierTypeCarteClient.GetSMagasins());

			vLibelle.Focus();
		}

		/// <summary>
		/// Ends any cell edit in progress, then appends a row of two zeros and opens its first
		/// column. With three rows, the new row gets index 3 (Count-1) and becomes both selected
		/// and edited.
		/// </summary>
		private void vAddPoint_Click(object sender, System.EventArgs e)
		{
			ListPointMontant.AnnuleSaisie();
			ListPointMontant.Items.Add( new BListViewItem(new object[]{0 ,0}));
			ListPointMontant.Focus();
			ListPointMontant.Selected = ListPointMontant.Items.Count-1;
			ListPointMontant.EditCase(ListPointMontant.Items.Count-1,0);
		}

		/// <summary>
		/// Nothing happens unless the selection is valid. After removal, a selection no longer
		/// reported valid moves to the last row. For example, deleting index 2 of three rows leaves
		/// Count 2, so selection becomes 1. Editing always reopens the last row's first cell,
		/// whichever row is selected.
		/// </summary>
		private void vSuppPoint_Click(object sender, System.EventArgs e)
		{
			if (ListPointMontant.SelectValide())
			{
				ListPointMontant.Items.Remove(ListPointMontant.Items[ListPointMontant.Selected]);
				if (ListPointMontant.Items.Count > 0)
				{
					if (!ListPointMontant.SelectValide()) ListPointMontant.Selected = ListPointMontant.Items.Count-1;
					ListPointMontant.Focus();
					ListPointMontant.EditCase(ListPointMontant.Items.Count-1,0);
				}
			}
		}

		/// <summary>
		/// Same add pattern as vAddPoint_Click, applied to the percentage grid.
		/// </summary>
		private void vAddPointP_Click(object sender, System.EventArgs e)
		{
			ListPointPourcentage.AnnuleSaisie();
			ListPointPourcentage.Items.Add( new BListViewItem(new object[]{0 ,0}));
			ListPointPourcentage.Focus();
			ListPointPourcentage.Selected = ListPointPourcentage.Items.Count-1;
			ListPointPourcentage.EditCase(ListPointPourcentage.Items.Count-1,0);
		}

		/// <summary>
		/// Same delete-and-reselect pattern as vSuppPoint_Click, applied to the percentage grid.
		/// </summary>
		private void vSuppPointP_Click(object sender, System.EventArgs e)
		{
			if (ListPointPourcentage.SelectValide())
			{
				ListPointPourcentage.Items.Remove(ListPointPourcentage.Items[ListPointPourcentage.Selected]);
				if (ListPointPourcentage.Items.Count > 0)
				{
					if (!ListPointPourcentage.SelectValide()) ListPointPourcentage.Selected = ListPointPourcentage.Items.Count-1;
					ListPointPourcentage.Focus();
					ListPointPourcentage.EditCase(ListPointPourcentage.Items.Count-1,0);
				}
			}
		}

		/// <summary>
		/// Closes each open, non-null hotspot; _ListeErreur itself is not emptied, so later calls
		/// walk the same entries and skip those already closed.
		/// </summary>
		private void _SuppErreur()
		{					
			// pour tous les hotspots ouvert on referme
			foreach (VCtrlHotSpot vHotSpotErreur in _ListeErreur)
			{
				if (vHotSpotErreur != null)
					if (!vHotSpotErreur.Closed)
						vHotSpotErreur.Close();							
			} //for					
		}

		/// <summary>
		/// The counter requires repeat: unticking repeat unticks the counter. Setting Checked to
		/// its current value raises no CheckedChanged, so this pair of handlers cannot loop.
		/// </summary>
		private void vFideliteRepate_CheckedChanged(object sender, EventArgs e)
		{
			if ( vCheckCompteur.Checked && !vFideliteRepate.Checked) vCheckCompteur.Checked = false;
		}

		private void vCheckCompteur_CheckedChanged(object sender, EventArgs e)
		{
			// The reverse rule: ticking the counter ticks repeat, and unticking the counter leaves
			// repeat as it is.
			if ( vCheckCompteur.Checked)  vFideliteRepate.Checked = true;
		}

		private void vEnChequeCadeaux_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirrors the checked state one way into vEnChequeCadeauxP; the inequality test skips
			// redundant assignments.
			if(vEnChequeCadeaux.Checked != vEnChequeCadeauxP.Checked)
				vEnChequeCadeauxP.Checked = vEnChequeCadeaux.Checked;

		}
	}// fin classe
}// fin namespace
