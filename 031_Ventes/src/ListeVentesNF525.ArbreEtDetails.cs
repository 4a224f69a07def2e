/*
 * Manages the NF525 daily sales list (browse1), its tree view and the totals and icons of the
 * detail list (browse2). Tree mode groups browse1 rows in three levels through browse1_TreeFormat
 * and hides the store columns. It stores each column's sort icon in _SauveOrdre so flat mode can
 * put the icons back. The tree flag and its order are saved to the user's comfort parameters
 * before the XML layout is saved, and read back after it loads. Actions on a selected day find the
 * line row under a tree selection and check closure before acting. Building browse2 starts an
 * aggregate query whose completion fills totals and labels.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using AvControl;
using ObnoTor;
using AvSaisie;
using Listes;
using LienSGBDM;
using LoadResources;
using DesignProgress;
using Browse;
using FicheStock;
using VegaControl;
using RepGestionSQL;
using TemplateObjet;
using PlugIns;
using ApiPolaris;
using IOLicence;
using RepMetier;
using DalvaFen;
using logger;
using norroZo;
using evroBex;
using RepGestionBase;
using GestionVteBis;
using Ventes.Statistiques;


namespace Ventes
{
	public partial class ListeVentesNF525 : VForm
	{
		#region Arbre

		private void EnArbre()
		{
            // Date fields are recomputed first in both modes, so the date column's format change
            // below uses current values.
            CalculDesChampDate();
			if (vTree.Checked)
            {
				// The date column becomes the tree column, which carries the group labels built by
				// browse1_TreeFormat.
				bDateVte.FormatChamp = ColumnCasing.ET;
				
				browse1.TreeColumn = bDateVte;
				browse1.TreeFormat = new TTreeFormat(browse1_TreeFormat);
				// Header sorting is turned off in tree mode and each column's sort icon is stashed
				// by column index; _SauveOrdre must already be sized to the column count, which
				// browse1_EventApresLectureXml does.
				foreach (BrowseColumnHeader RefCol in browse1.Columns)
                {
					RefCol.AutoTrie = false;
					_SauveOrdre[RefCol.Index] = RefCol.ImageIndex;
					RefCol.ImageIndex = -1;
				}
				// The tree's own ordering replaces header sorting; its direction comes from
				// _OrdreArbre.
				OrdreArbre();
				// The store label is shown at a tree level, so the store columns are hidden; oMag
				// takes the casing of the hidden store column.
				oMag.ColumnCasing = bMagasins.FormatChamp;
				bMagasins.Cacher();
				browseColumnHeader7.Cacher();
				
				// The current row reference is kept so the rebuilt tree can reselect the same
				// sale, and the search field is cleared.
				browse1.SelectReference = browse1.ChampDeReference;
				browse1.ChampRecherche = "";
			}
			else
			{
				bDateVte.FormatChamp = ColumnCasing.UC;
				// Supprimer le tri de l'arbre
				browse1.SqlAddOrder = "";
				browse1.TreeColumn = null;
				browse1.TreeFormat = null;
				bMagasins.Montrer();
				browseColumnHeader7.Montrer();
				foreach(BrowseColumnHeader RefCol in browse1.Columns)
                {
					RefCol.AutoTrie = true;
					RefCol.ImageIndex = _SauveOrdre[RefCol.Index];
				}
			}
		}

		/// <summary>
		/// Les Niveaux de l'arbre
		/// </summary>
		/// <param name="Champ"></param>
		/// <param name="Reftree"></param>
		/// <param name="Quarantaine"></param>
		/// <returns></returns>
		object[] browse1_TreeFormat(object sender, object[] Champ, out object[] Reftree, out object[] Quarantaine)
		{
			// Three entries, one per tree level: level 0 is labelled with the date from Champ[0],
			// level 1 with the store name built from Champ[2] to Champ[5], and level 2 with the
			// integer from Champ[6].
			object[] TabRet = new string[3];
			object[] TTree = new string[3];
			// Every level uses Champ[7] as its tree key, and each quarantine flag is "0".
			TTree[0] = Champ[7].ToString();
			TTree[1] = Champ[7].ToString();
			TTree[2] = Champ[7].ToString();
			Quarantaine = new string[3];
			Quarantaine[0] = "0";
			Quarantaine[1] = "0";
			Quarantaine[2] = "0";
			TabRet[0] = BListView.ReturnDate(Champ[0]);
            TabRet[1] = ProcedureFormatage.NomMagasin(Parametre.CurrentUser.Params, null, new string[] { Champ[2].ToString(), Champ[3].ToString(), Champ[4].ToString(), Champ[5].ToString() });
            TabRet[2] = BListView.ReturnEntier0(Champ[6]);
			Reftree = TTree;
			return TabRet;
		}

        /// <summary>
        /// Two-level variant: the labels are the formatted internal document number (Champ[0]) and
        /// a code (Champ[1]), and both levels use Champ[2] as their key.
        /// </summary>
        object[] browse3_TreeFormat(object sender, object[] Champ, out object[] Reftree, out object[] Quarantaine)
        {
            object[] TabRet = new string[2];
            object[] TTree = new string[2];
            TTree[0] = Champ[2].ToString();
            TTree[1] = Champ[2].ToString();
            Quarantaine = new string[2];
            Quarantaine[0] = "0";
            Quarantaine[1] = "0";            
            TabRet[0] = ProcedureFormatage.PFormatNF525DocumentNoInterne(Parametre.CurrentUser.Params, null,Champ[0]);
            TabRet[1] = ProcedureFormatage.PCode(Parametre.CurrentUser.Params, null, Champ[1]);
            Reftree = TTree;
            return TabRet;
        }

		/// <summary>
		/// boule sur la date de ventes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="Index"></param>
		void browse1_HeaderClickColumn(object sender, int Index)
		{
			// Only a click on the date column matters, and only in tree mode; other clicks are
			// left to the list's own handling.
			if (Index == this.bDateVte.PosIndex)
			{
				if (vTree.Checked)
					{
						// Toggles the tree order between 0 and 1: 0 gives 1 and 1 gives 0. The
						// list is then rebuilt on the same selected reference.
						this._OrdreArbre = ((this._OrdreArbre + 1) & 1);
						OrdreArbre();
						browse1.SelectReference = browse1.ChampDeReference;
						browse1.ActiveFocus = true;
						browse1.GeneListe();					
					}
			}
		}

		#endregion
            #region Event form
            /// <summary>
            /// Sauvegarde les info avant la fermeture
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void ListeVentes_AvantSauvegardXml(object sender, EventArgs e)
		{
			// In tree mode the store columns and sort icons are put back before saving, so the
			// saved layout is the flat one; the tree state is saved as separate parameters just
			// below.
			if (vTree.Checked)
			{
				bMagasins.Montrer();
				browseColumnHeader7.Montrer();
				foreach (BrowseColumnHeader Ref in browse1.Columns)
				{
					Ref.AutoTrie = true;
					Ref.ImageIndex = _SauveOrdre[Ref.Index];
				}
			}
			// These two keys are read back in browse1_EventApresLectureXml; the section and key
			// names must match exactly.
			Parametre.CurrentUser.ConfortParams.SetParam("Entête de ventes", "En Arbre", this.vTree.Checked);
			Parametre.CurrentUser.ConfortParams.SetParam("Entête de ventes", "Ordre de Arbre", this._OrdreArbre);
		}

		/// <summary>
		/// relecture des variables apres une lecture du xml
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browse1_EventApresLectureXml(object sender, EventArgs e)
		{
			// Sized here to the column count loaded from the XML, because EnArbre and the save
			// handler index it by column index.
			_SauveOrdre = new int[this.browse1.Columns.Count];
			foreach (BrowseColumnHeader Ref in browse1.Columns)
			{
                _SauveOrdre[Ref.Index] = Ref.ImageIndex = Ref.ImageIndex;
			}
			// The saved tree order is restored only when the list keeps its column settings;
			// otherwise _OrdreArbre keeps its current value.
			if (browse1.SauveColList)
				this._OrdreArbre = Convert.ToInt32(Parametre.CurrentUser.ConfortParams.GetParam("Entête de ventes", "Ordre de Arbre", 0));

			// Defaults to the flat view when no value was ever saved.
			vTree.Checked = Convert.ToBoolean(Parametre.CurrentUser.ConfortParams.GetParam("Entête de ventes", "En Arbre", false));

            // Applies the loaded mode. In tree mode the old flat items are cleared before the list
            // is regenerated.
            EnArbre();
			if (vTree.Checked)
			{
				browse1.Items.Clear();
			}
			browse1.ActiveFocus = true;
			browse1.GeneListe();
			
			// Marks that the XML settings have been read.
			_TestLecture = true;
		}

		private void browse1_ApresDefautColonne(object sender, EventArgs e)
		{
			// Resetting to the default columns shows the store columns and sort icons again, so
			// tree mode is applied once more to hide them.
			if (vTree.Checked)
				EnArbre();
		}

        #endregion

        # region Event vente

        /// <summary>
        /// Ouverture d'un débit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vBDebit_Click(object sender, EventArgs e)
		{
			// In isolated mode no sale can be opened, so the action stops before any selection
			// check.
			if (SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				if (browse1.SelectValide())
				{
					string no_entvte = "";
					// Verification returns true when the day must not be opened, and it returns
					// the selected sale header number through no_entvte.
					if (Verification(ref no_entvte))
					{
						return;
					}


					OVentesNF525 journee = new OVentesNF525();
					MetierJourneeVente JourneeVente = null;
					// The first callback loads the day's sales header through the connection, and
					// the second one opens it in the plugin. The plugin step relies on
					// JourneeVente having been set by the first.
					SGBDM.Action(this.FindForm(), (c) => 
					{ 
						JourneeVente = MetierJourneeVente.LoadEntVte(c, no_entvte, false, false, false);
					},(t)=>
					{
                        journee.PluginRun(this.FindForm(), JourneeVente, browse1, null, false, "");
					}, null);
				}
			}
			catch (Exception Except)
			{
				// Errors are logged and not shown to the user.
				ULog.AppLog.Error(Except);
			}
		}


		/// <summary>
		/// Verifie l'état d'une journée
		/// </summary>
		/// <returns></returns>
		private bool Verification(ref string no_entvte)
		{
			bool Cloture = false;
			bool DernierLigne = false;
			// In flat mode the selected row is the sale itself: custom data 6 is the closure flag
			// and 7 is the last-line flag.
			if (!vTree.Checked)
			{
				Cloture = Convert.ToBoolean(browse1.GetCustomData(6));
				DernierLigne = Convert.ToBoolean(browse1.GetCustomData(7));
				no_entvte = Convert.ToString(browse1.ChampDeReference);
			}
			else
			{
				// In tree mode the selection may be a date or store node, so the scan moves
				// forward to the first line-level item. For example, selecting a date node at
				// index 3, with its store node at 4 and its first line at 5, reads row 5.
				BListViewItem RefItem = browse1.Items[browse1.Selected];
				int i = browse1.Selected;
				while (RefItem.NiveauAbs != (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
				{
					i += 1;
					if (i >= browse1.Items.Count)
					{
						break;
					}
					RefItem = browse1.Items[i];
				}
				// If no line-level item follows, both flags stay false and no_entvte stays empty,
				// and the closure check runs on those defaults.
				if (RefItem.NiveauAbs == (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
				{
					Cloture = Convert.ToBoolean(browse1.GetCustomData(RefItem, 6));
					DernierLigne = Convert.ToBoolean(browse1.GetCustomData(RefItem, 7));
					no_entvte = Convert.ToString(browse1.GetChampDeReference(RefItem));
				}
			}
			return VerificationCloture(Cloture, DernierLigne, this);
		}

		#region Modifiée un débit
		/// <summary>
		/// Modifiée un débit
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browse1_EventCreationModification(object sender, BrowseEventDataArgs e)
		{
			// The context is set before any early return, so the caller gets it even when the edit
			// is cancelled.
			e.BrowseContext = browse1;
			// Verifie qu'une journée est ouverte
			if (SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}
			// This uses the same row resolution as Verification, but a blocked day cancels the
			// edit instead of returning.
			if (!vTree.Checked)
			{
				bool Cloture = Convert.ToBoolean(browse1.GetCustomData(6));
				bool DernierLigne = Convert.ToBoolean(browse1.GetCustomData(7));
				if (VerificationCloture(Cloture, DernierLigne, this))
				{
					e.Cancel = true;
				}
			}
			else
			{
				BListViewItem RefItem = browse1.Items[browse1.Selected];
				int i = browse1.Selected;
				while (RefItem.NiveauAbs != (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
				{
					i += 1;
					if (i >= browse1.Items.Count)
					{
						break;
					}
					RefItem = browse1.Items[i];
				}
				// When no line-level item follows the selection in tree mode, the edit is not
				// cancelled.
				if (RefItem.NiveauAbs == (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
				{
					bool Cloture = Convert.ToBoolean(browse1.GetCustomData(RefItem, 6));
					bool DernierLigne = Convert.ToBoolean(browse1.GetCustomData(RefItem, 7));
					if (VerificationCloture(Cloture, DernierLigne, this))
					{
						e.Cancel = true;
					}
				}
			}
		}
		#endregion


		#endregion

		#region Event ajouter

		private void vButtonTemplate2_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

        #region Details
  
        #region pour le detail
        private void browse2_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // The detail buttons are enabled only when browse2 has rows.
            if (browse2.Items.Count == 0)
            {
                this.vVoir.Enabled = false;
                this.vAnnuleModif.Enabled = false;
                this.vAnnuler.Enabled = false;
                this.vLibelle.Enabled = false;
                this.vRetour.Enabled = false;
            }
            else
            {
                this.vVoir.Enabled = true;
                this.vAnnuleModif.Enabled = true;
                this.vAnnuler.Enabled = true;
                this.vLibelle.Enabled = true;
                this.vRetour.Enabled = true;
            }
            // The rights check runs after the enable step, so a user without sales management
            // rights always ends with these buttons disabled, whatever the row count.
            if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_GestionDesVentes_GESTIONVENTE))
            {
                this.vBDebit.Enabled = false;
                this.vAnnuleModif.Enabled = false;
                this.vAnnuler.Enabled = false;
                this.vLibelle.Enabled = false;
                this.vRetour.Enabled = false;
            }
            // Labels and the first total are reset, so stale figures never stay on screen while
            // the query below runs.
            vLabelNbart.Text = "";
            vLabel1.Text = "";
            browse2.donneeTotal.data[0].donnee = new object[] { 0 };
            if (browse1.SelectValide())
            {
                StringBuilder StrSql = new StringBuilder();
                StrSql.Append("SELECT ");
                // Returns one row: the number of distinct sale lines, the total quantity and the
                // total price including tax of the detail rows.
                StrSql.Append("COUNT(distinct l.no_ligvte), sum(d.qt_vte), sum(d.pvtttc) ");
                StrSql.Append("FROM detvte AS d ");
                StrSql.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
                StrSql.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
                // The selected header reference is inserted straight into the IN list.
                StrSql.AppendFormat("WHERE l.no_entvte IN({0}) ", this.browse1.ChampDeReference);
                // Only lines with neither of the two low flag bits set are counted, and they must
                // be neither cancelled nor compensated, with non-quarantined details. The next
                // condition also leaves out lines whose typevente has bit 1 set.
                StrSql.Append("AND l.flag & 3 = 0 and l.annulation = false and l.no_ligvteann is null AND d.quarantaine = 0 ");
                StrSql.AppendFormat("AND (l.typevente & {0}) <> {0}", 1);
                Traitment PurgeTilds = new Traitment();
                PurgeTilds.TraitmentProc += new Traitment.TraitmentEventHandler(rechecheNbDebit_TraitmentProc);
                PurgeTilds.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(rechecheNbDebit_TraitmentComplete);
                // The SQL text passed here is what rechecheNbDebit_TraitmentProc reads back as
                // ContextDatas[0].
                PurgeTilds.BeginExecute(this, StrSql.ToString());
            }
        }

        /// <summary>
        /// Procedure pour le calcul du nombre de débit 
        /// Call back de la procedure rechecheNbDebit_TraitmentProc
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Error"></param>
        private void rechecheNbDebit_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // lecture des données
            if ((Error == null) && (Source.ContextReturnData != null))
            {
                // The order follows the SELECT: line count, quantity sum, price sum.
                int NbrLigne = Convert.ToInt32(Source.ContextReturnDatas[0]);
                int nbdetail = Convert.ToInt32(Source.ContextReturnDatas[1]);
                decimal pvtttc = Convert.ToDecimal(Source.ContextReturnDatas[2]);
                browse2.donneeTotal.data[2].donnee = nbdetail;
                // The price total is written only when the second total slot already holds an
                // array.
                if ((object[])browse2.donneeTotal.data[1].Donnees != null)
                {
                    ((object[])browse2.donneeTotal.data[1].Donnees)[0] = pvtttc;
                }
                browse2.donneeTotal.data[0].donnee = new object[] { NbrLigne };
                // Articles per sale line are the quantity total divided by the line count. For
                // example, 30 articles over 12 lines shows 2.50. A zero count leaves the label
                // empty.
                if (NbrLigne != 0)
                    vLabelNbart.Text = LoadPack.StringFormat("Nombre d'articles par débit : {0:n2}", Convert.ToDouble(browse2.donneeTotal.data[2].donnee) / NbrLigne);
                else
                    vLabelNbart.Text = "";
                // The visit count comes from the cPassage column of the row selected in browse1.
                long NbrPassage = browse1.Items[browse1.Selected].data[cPassage.Index].Int64;
                if (NbrPassage != 0)
                    vLabel1.Text = LoadPack.StringFormat("Indice brut : {0:p}", (decimal)NbrLigne / (decimal)NbrPassage);
                else
                    vLabel1.Text = "";
                // Repaints browse2 so the new totals show.
                browse2.Invalidate();
            }
        }

        /// <summary>
        /// Procedure pour le calcul du nombre de débit
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Stats"></param>
        private void rechecheNbDebit_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // This is the processing step of the Traitment. Its result is copied to Source so the
            // completion handler can read it through ContextReturnData.
            SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions, (string)Source.ContextDatas[0]);
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readnbdebit_DatasTraitment);
            Reader.Execute(Source);
            Source.ContextReturnData = Reader.ContextReturnData;
        }
        
        /// <summary>
        /// Fonction de lecture des données du nombre de débit
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private void readnbdebit_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // The aggregate has no GROUP BY, so a row is expected. A NULL price sum is read as 0.
            if (SqlDataResult.DataReader.Read())
            {
                Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetInt32(0), SqlDataResult.DataReader.GetInt32(1), SqlDataResult.DataReader.IsDBNull(2) ? 0m : SqlDataResult.DataReader.GetDecimal(2) };
            }
            else
            {
                Reader.ContextReturnData = null;
            }
        }
        #endregion

        #region Icones des details
        private void _DetailIcone2(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            // The item built for the current reader row is the last one in the collection, so
            // icons are set on it and not on the Item parameter.
            BListViewItem Tmp = items[items.Count - 1];

            int n_detail = Reader.GetInt32(Reader.GetOrdinal("n_detail"));
            int n_maj = Reader.GetInt32(Reader.GetOrdinal("n_maj"));
            int flag = Reader.GetInt32(Reader.GetOrdinal("flag"));
            bool annulation = Reader.GetBoolean(Reader.GetOrdinal("annulation"));
            
            bool estcompenser = false;
            if (!Reader.IsDBNull(Reader.GetOrdinal("no_ligvteann")))
            {
                estcompenser = true;
            }
            bool exterieur = Reader.GetBoolean(Reader.GetOrdinal("exterieur"));
            bool estNegatif = Reader.GetBoolean(Reader.GetOrdinal("negatif"));

            // Status precedence: compensated, then cancelled, then pending (flag bit 0), then the
            // count check. For example, a line that is both cancelled and pending shows the
            // cancelled icon.
            if (estcompenser)
                Tmp.data[0].Apparence = _IndexDCompensation;
            else if (annulation)
                Tmp.data[0].Apparence = _IndexDAnnuler;
            else if (((flag & 0x1) == 0x1))
                Tmp.data[0].Apparence = _IndexDEnAttente;
            else if (n_detail == n_maj)
            {
                // Matching detail and update counts show OK, or the negative icon for a negative
                // line. Any mismatch shows the error icon.
                if (!estNegatif)
                    Tmp.data[0].Apparence = _IndexDStyleOK;
                else
                    Tmp.data[0].Apparence = _IndexNegatif;
            }
            else
                Tmp.data[0].Apparence = _IndexDStyleErr;
            
            // Column 1 shows whether the sale is inside or outside.
            if (exterieur)
                Tmp.data[1].Apparence = _IndexExterieur;
            else
                Tmp.data[1].Apparence = _IndexInterieur;
        }
        private void _DetailIcone3(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            // Same rules as _DetailIcone2. The only difference is that the inside/outside icon
            // goes in column 3.
            BListViewItem Tmp = items[items.Count - 1];

            int n_detail = Reader.GetInt32(Reader.GetOrdinal("n_detail"));
            int n_maj = Reader.GetInt32(Reader.GetOrdinal("n_maj"));
            int flag = Reader.GetInt32(Reader.GetOrdinal("flag"));
            bool annulation = Reader.GetBoolean(Reader.GetOrdinal("annulation"));
            
            bool estcompenser = false;
            if (!Reader.IsDBNull(Reader.GetOrdinal("no_ligvteann")))
            {
                estcompenser = true;
            }
            bool exterieur = Reader.GetBoolean(Reader.GetOrdinal("exterieur"));
            bool estnegatif = Reader.GetBoolean(Reader.GetOrdinal("negatif"));

            if (estcompenser)
                Tmp.data[0].Apparence = _IndexDCompensation;
            else if (annulation)
                Tmp.data[0].Apparence = _IndexDAnnuler;
            else if (((flag & 0x1) == 0x1))
                Tmp.data[0].Apparence = _IndexDEnAttente;
            else if (n_detail == n_maj)
            {
                if (!estnegatif)
                    Tmp.data[0].Apparence = _IndexDStyleOK;
                else
                    Tmp.data[0].Apparence = _IndexNegatif;
            }
            else
                Tmp.data[0].Apparence = _IndexDStyleErr;

            if (exterieur)
                Tmp.data[3].Apparence = _IndexExterieur;
            else
                Tmp.data[3].Apparence = _IndexInterieur;
        }
        #endregion

        #region Icones de l'arbre
        /// <summary>
		/// Changer l'icone en fonction de la pseudo base et de la date de la télétransmission
		/// </summary>
		/// <param name="BaseNUr"></param>
		/// <param name="n_maj"></param>
		/// <param name="n_detail"></param>
		/// <param name="TmpTableColAdd"></param>
		/// <param name="items"></param>
		/// <param name="Item"></param>
		private void DonneeDeLArbre(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
		{
			// Sets the icons of the line item just added for the current reader row.
			BListViewItem Tmp = items[items.Count - 1];

			int n_detail = Reader.GetInt32(Reader.GetOrdinal("n_detail"));
			int n_maj = Reader.GetInt32(Reader.GetOrdinal("n_maj"));
			bool cloture = Reader.GetBoolean(Reader.GetOrdinal("cloture"));
			bool findejournee = Reader.GetBoolean(Reader.GetOrdinal("findejournee"));

			// A non-empty control value on a day that is not at end of day takes priority. After
			// that comes the closed icon, then the end-of-day icon. If none of these apply, column
			// 0 keeps its default look.
			if (Reader.GetString(Reader.GetOrdinal("controle"))!="" && !findejournee)
				Tmp.data[0].Apparence = _IndexStyleFinErr;
			else if (cloture)
				Tmp.data[0].Apparence = _IndexStyleCloture;
			else if (findejournee)
				Tmp.data[0].Apparence = _IndexStyleFin;
			// Column 1 compares the detail count with the update count.
			if (n_detail == n_maj)
				Tmp.data[1].Apparence = _IndexStyleOK;
			else
				Tmp.data[1].Apparence = _IndexStyleErr;
			// Les niveaux sup
			if (vTree.Checked)
			{
				// In the tree, a line's parent is its store node and the store's parent is its
				// date node. This follows the level order of browse1_TreeFormat, and each node
				// gets its own style on the achieved, target and percentage columns.
				if (Tmp.Node != null)
				{
					BListViewItem Itemsuh = Tmp.Node;
					Itemsuh.data[_IndexRealise].Apparence = _IndexStyleMag;
					Itemsuh.data[_IndexObjectif].Apparence = _IndexStyleMag;
					Itemsuh.data[_PoucentageObjectif].Apparence = _IndexStyleMag;
					if (Itemsuh.Node != null)
					{
						BListViewItem ItemsuhMag = Itemsuh.Node;
						ItemsuhMag.data[_IndexRealise].Apparence = _IndexStyleJournee;
						ItemsuhMag.data[_IndexObjectif].Apparence = _IndexStyleJournee;
						ItemsuhMag.data[_PoucentageObjectif].Apparence = _IndexStyleJournee;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Charge les couleurs des elements
		/// </summary>
		/// <param name="UserConfort"></param>
		public override void UpdateIU(UserConfort UserConfort)
		{
			// Theme settings are skipped at design time.
			if (Parametre.Params.DesignMode)
				return;
			// The base update runs first, so these header colours and fonts replace whatever it
			// applied.
			base.UpdateIU(UserConfort);
			bMagasin.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant1;
			bJournee.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant2;
			bMagasin.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne;
			bJournee.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne;
		}

		private void ListeVentes_Shown(object sender, EventArgs e)
		{
			// Without the NF525 recap right the achieved column is hidden, and without the stamps
			// right the gross index label is hidden.
			if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_ACCESS_RECAP_NF525))
			{
				cRealise.NonVisible = true;
			}
			if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_GestionDesVentes_STAMPS))
			{
				vLabel1.Visible = false;
			}

			if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_GestionDesVentes_GESTIONVENTE))
			{
				this.vBDebit.Enabled = false;
				this.vAnnuleModif.Enabled = false;
				this.vAnnuler.Enabled = false;
				this.vLibelle.Enabled = false;
				this.vRetour.Enabled = false;
			}

			// Lecture des vente pour les profil (caissier, Chef, van)
			if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_ACCESS_ALLMAG_ALLCASH_ALLDAY))
			{
				// Full access: no extra filter, so every store, till and day is listed.
				this.browse1.SqlAddWhere = "";
			}
			else if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.CST_ACCESS_INTETNANT_ALLCASH_ALLDAY))
			{
				// Keeps only headers whose low 14 bits match the current base number. For example,
				// 16385 & 16383 gives 1.
				this.browse1.SqlAddWhere = string.Format("(e.no_entvte & 16383) = {0}", SGBDM.Replicateur.CurrentService.BaseNUR);
			}
			else
			{
				// Otherwise the list is limited to the store of the user's profile and to the
				// current till. Only the last two digits of caisse are compared, so 203 matches
				// code 3.
				this.browse1.SqlAddWhere = string.Format("e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}", Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil), SGBDM.Replicateur.CurrentToken.CodeCaisse);
			}
		}
        #endregion
        private void vStat_Click(object sender, EventArgs e)
        {
            UtilitairesNF525 Utilitaires = new UtilitairesNF525();
            // The list is refreshed when the statistics window hands control back to this form.
            Utilitaires.ApresParentReactive += new EventHandler(u_ApresParentReactive);
            if (browse1.SelectValide())
            {
                try
                {
                    if (!vTree.Checked)
                    {
                        // Custom data 2, 3 and 4 of the sale row give the date, a text value and
                        // an integer for the statistics context.
                        Utilitaires.DataContextChange((DateTime)browse1.GetCustomData(2), browse1.GetCustomData(3).ToString(), Convert.ToInt32(browse1.GetCustomData(4)));
                    }
                    else
                    {
                        // Tree mode resolves the line row under the selection the same way as
                        // Verification.
                        BListViewItem RefItem = browse1.Items[browse1.Selected];
                        int i = browse1.Selected;
                        while (RefItem.NiveauAbs != (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
                        {
                            i += 1;
                            if (i >= browse1.Items.Count)
                            {
                                break;
                            }
                            RefItem = browse1.Items[i];
                        }
                        if (RefItem.NiveauAbs == (int)ListeVentesNF525.MonTreeEnum.TreeLigne)
                        {
                            Utilitaires.DataContextChange((DateTime)browse1.GetCustomData(RefItem, 2), browse1.GetCustomData(RefItem, 3).ToString(), Convert.ToInt32(browse1.GetCustomData(RefItem, 4)));
                        }
                    }
                    Utilitaires.ShowOwned(this);
                }
                catch
                {
                }
            }
        }
        private void u_ApresParentReactive(object sender, EventArgs e)
        {
            // Rebuilds the list with focus, since the statistics window may have changed data.
            browse1.ActiveFocus = true;
            browse1.GeneListe();
        }
    }
}
