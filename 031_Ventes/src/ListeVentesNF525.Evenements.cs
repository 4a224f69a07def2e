/*
 * Handles the sales list form's events: a master list of sales (browse1) drives two detail lists
 * (browse2, browse3) by rewriting their SQL filters and regenerating them when its selection or
 * content changes. In tree mode, the master tree is walked bottom-up so that leaf values roll up
 * into their parent rows. Both detail lists fill up to six payment columns per line. They do this
 * by running a payment query whose rows reader_DatasTraitment groups by line number into a
 * dictionary. The print, view and cancel buttons refuse to act in isolated mode, and each loads
 * the selected sale line inside SGBDM.Action before acting on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AvControl;
using Browse;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using Listes;
using logger;
using LoadResources;
using Parametre;
using evroBex;
using DalvaFen;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Ventes
{
	public partial class ListeVentesNF525 : ObnoTor.VForm
	{
    #region Calcul tree
    /// <summary>
    /// Runs after browse1 is built. It sets the buttons from the selection and the supervisor
    /// right, refilters and reloads the detail lists for the selected sale, then rolls totals up
    /// the tree in tree mode.
    /// </summary>
    private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
	  {
	    // An empty list or an invalid selection turns the debit button off; the other buttons keep
	    // their current state.
	    if( browse1.Items.Count == 0 || !browse1.SelectValide() )
	      vBDebit.Enabled = false;
	    else
	    {
	      vBDebit.Enabled = true;
        // Without the supervisor right, every editing button is turned off even when the selection
        // is valid.
        if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.SUPERVISEUR))
        {
  	      vBDebit.Enabled = false;
  	      vAnnuleModif.Enabled = false;
  	      vAnnuler.Enabled = false;
  	      vLibelle.Enabled = false;
  	      vRetour.Enabled = false;
        }
	    }
	    if( browse1.SelectValide() )
      {
				// Falls back to "0" when the reference is null or empty, so the filters below
				// always get a value.
				string no_entvte = "0";
				if( browse1.ChampDeReference != null && browse1.ChampDeReference.ToString() != "" )
				    no_entvte = browse1.ChampDeReference.ToString();

	      browse2.SqlAddWhere = string.Format("l.no_entvte = '{0}'", no_entvte);
				// chainesuivie is a format string that takes the sale number as {0}; its result
				// becomes browse3's whole filter.
				browse3.SqlAddWhere = string.Format(chainesuivie,no_entvte);
      }
	    else
      {
	      browse2.SqlAddWhere = string.Format("l.no_entvte = '{0}'", 0);
				// This condition is never true, so browse3 selects no rows when nothing is
				// selected.
				browse3.SqlAddWhere = "false";
      }
	    browse2.GeneListe();

	    // browse3 is only regenerated while visible, but its filter is set either way.
	    if(browse3.Visible)
	      browse3.GeneListe();

			// Rolls values up from level-3 leaves to level-2 branches and level-1 roots. Walking
			// from the last row upward visits each row's children before the row itself, so the
			// running sums are complete when the parent is reached.
			if( vTree.Checked && browse1.Items.ListTree != null )
			{
				//somme des branche
				bool samendof = true;
				// Root-level accumulators. samendof stays true while every branch ends with the
				// same second element in its cObjectif cell.
				String Ofmemo = "";
				decimal Objectifmen = 0;
				decimal Salesmen = 0;
				int SachItemmen = 0;
				int NbrSachItemmen = 0;

				//somme des feuille de la branche
				bool samendobranche = true;
				// Branch-level accumulators, reset after each level-2 row.
				String Ofmemobranche = "";
				decimal Objectifmenbranche = 0;
				decimal Salesmenbranche = 0;
				int SachItemmenbranche = 0;
				int NbrSachItemmenbranche = 0;

				for(int line = browse1.Items.ListTree.Count-1; line >= 0; line--)
				{
					if( browse1.Items.ListTree[line].NiveauAbs == 3 )
					{
						// A leaf whose second objective element differs from the previous leaf's
						// marks the branch as mixed, so the branch's totals are not written.
						if( Ofmemobranche != "" && Ofmemobranche != (String)((object[])browse1.Items.ListTree[line].data[cObjectif.Index].Donnees)[1] )
							samendobranche = false;
						Ofmemobranche = (String)((object[])browse1.Items.ListTree[line].data[cObjectif.Index].Donnees)[1];

						// Objective and passage are assigned, not added, so the branch keeps the
						// values of the last leaf visited, which is its first child in display
						// order. Only the realised amount is summed. Example: leaves (objective
						// 100, realised 30, passage 5) above (200, 50, 3) give objective 100,
						// realised 80, passage 5.
						Objectifmenbranche = Convert.ToDecimal(((object[])browse1.Items.ListTree[line].data[cObjectif.Index].Donnees)[0]);
						Salesmenbranche += Convert.ToDecimal(((object[])browse1.Items.ListTree[line].data[cRealise.Index].Donnees)[0]);
						SachItemmenbranche = Convert.ToInt32(browse1.Items.ListTree[line].data[cPassage.Index].Donnee);
						NbrSachItemmenbranche++;
					}
					else if( browse1.Items.ListTree[line].NiveauAbs == 2 )
					{
						// Branch values are added to the root totals whether or not the branch
						// itself gets written.
						Objectifmen += Objectifmenbranche;
						Salesmen += Salesmenbranche;
						SachItemmen += SachItemmenbranche;
						NbrSachItemmen += NbrSachItemmenbranche;

						// samendof compares only the last leaf value of each branch; it does not
						// look at samendobranche.
						if( Ofmemo != "" && Ofmemo != Ofmemobranche)
							samendof = false;
						Ofmemo = Ofmemobranche;

						// Only a uniform branch with at least two leaves is overwritten; a branch
						// with a single leaf keeps its own values. With the example above, cPCent
						// becomes 80 / 100 = 0.8.
						if( samendobranche && NbrSachItemmenbranche > 1 )
						{
							browse1.Items.ListTree[line].data[cObjectif.Index].donnee = new object[] {Objectifmenbranche, Ofmemobranche};
							browse1.Items.ListTree[line].data[cRealise.Index].donnee = new object[] {Salesmenbranche, Ofmemobranche};
							browse1.Items.ListTree[line].data[cPassage.Index].Donnee = SachItemmenbranche;
							// A zero objective stores 0 instead of dividing by zero.
							if(Objectifmenbranche != (decimal)0)
								browse1.Items.ListTree[line].data[cPCent.Index].Donnee = Salesmenbranche/Objectifmenbranche;
							else
								browse1.Items.ListTree[line].data[cPCent.Index].Donnee = 0;
						}

						// Reset so the next branch up starts from empty totals.
						samendobranche = true;
						Ofmemobranche = "";
						Objectifmenbranche = 0;
						Salesmenbranche = 0;
						SachItemmenbranche = 0;
						NbrSachItemmenbranche = 0;
					}
					else if( browse1.Items.ListTree[line].NiveauAbs == 1 )
					{
						// NbrSachItemmen counts leaves across all of the root's branches, so a
						// root with two one-leaf branches still qualifies.
						if( samendof && NbrSachItemmen > 1 )
						{
							browse1.Items.ListTree[line].data[cObjectif.Index].donnee = new object[] {Objectifmen, Ofmemo};
							browse1.Items.ListTree[line].data[cRealise.Index].donnee = new object[] {Salesmen, Ofmemo};
							browse1.Items.ListTree[line].data[cPassage.Index].Donnee = SachItemmen;
							if(Objectifmen != (decimal)0)
								browse1.Items.ListTree[line].data[cPCent.Index].Donnee = Salesmen/Objectifmen;
							else
								browse1.Items.ListTree[line].data[cPCent.Index].Donnee = 0;
						}
						// Reset for the next root.
						samendof = true;
						Ofmemo = "";
						Objectifmen = 0;
						Salesmen = 0;
						SachItemmen = 0;
						NbrSachItemmen = 0;
					}
				}
			}
	  }
    #endregion Calcul tree

    #region Evenement VGen.
    #region browse1_EventApresSuppression
    private void browse1_EventApresSuppression(object sender, EventRecord e)
    {
      // Only the debit button is updated here; it stays disabled without the supervisor right.
      if ( browse1.Items.Count == 0 || !browse1.SelectValide() )
      {
        vBDebit.Enabled = false;
        return;
      }
      vBDebit.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.SUPERVISEUR);
    } 
    #endregion
    #region browse1_SelectedIndexChanged
    /// <summary>
    /// Applies the same button and detail-list logic as after construction, but without the tree
    /// roll-up and without the "0" fallback. A null reference therefore formats as an empty string
    /// in both filters.
    /// </summary>
    private void browse1_SelectedIndexChanged(object sender, EventArgs e)
    {
      if ( browse1.Items.Count == 0 || !browse1.SelectValide() )
        vBDebit.Enabled = false;
      else
      {
        vBDebit.Enabled = true;
        if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.SUPERVISEUR))
        {
  	      vBDebit.Enabled = false;
  	      vAnnuleModif.Enabled = false;
  	      vAnnuler.Enabled = false;
  	      vLibelle.Enabled = false;
  	      vRetour.Enabled = false;
        }
      }

      if(browse1.SelectValide())
      {
        browse2.SqlAddWhere = string.Format("l.no_entvte = '{0}'", browse1.ChampDeReference);
				browse3.SqlAddWhere = string.Format(chainesuivie,browse1.ChampDeReference);
      }
      else
      {
        browse2.SqlAddWhere = string.Format("l.no_entvte = '{0}'", 0);
				browse3.SqlAddWhere = "false";
      }
      browse2.GeneListe();
      if(browse3.Visible)
        browse3.GeneListe();
    }
    #endregion
    #region browse2_DoubleClick
    /// <summary>
    /// Double-clicking a line behaves like the view button.
    /// </summary>
    private void browse2_DoubleClick(object sender, EventArgs e)
    {
      vVoir.PerformClick();
    }
    #endregion
    #region browse2_AppelTraitement
    /// <summary>
    /// Fills the payment columns of browse2's lines for sale _ChampNo, which
    /// browse2_EventAvantGesliste sets just before. The query leaves out quarantined payments and
    /// those whose reglement flag matches the masks.
    /// </summary>
    private void browse2_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
    {
      SQLDirectReader reader = new SQLDirectReader((ISqlConnectionsPool)SGBDM.ListeConnexions, string.Format(
        "SELECT mo.rg, r.type_reg, mo.no_ligvte FROM modreg AS mo LEFT JOIN reglement AS r ON(mo.no_reglement = r.no_reglement) LEFT JOIN ligvte AS l ON(mo.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE l.no_entvte = '{0}' AND (r.flag & {1} != {1} AND NOT(r.flag & {2} = {3} AND e.date_vte >= '{4}' AND {5})) AND mo.quarantaine = 0 ORDER BY mo.no_ligvte, mo.rg DESC ",
        _ChampNo,
        4096, 
        133693440, 
        5767168, 
        StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation), 
        Parametre.CurrentUser.Params.LocalComportement.RbRemise));
      // reader_DatasTraitment builds the dictionary, which is read back from ContextReturnData
      // right after Execute.
      reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
      reader.Execute(Source);
      var oLignes = (Dictionary<string, _Ligne>)((TemplateObjet.ProgressTraitment)reader).ContextReturnData;

      foreach (BListViewItem item in Items)
      {
        // Each item carries its line number in the slot just past the visible columns, which is
        // the dictionary key.
        string no_ligvte = Convert.ToString(item.data[browse2.Columns.Count].donnee);
        if(oLignes.ContainsKey(no_ligvte))
        {
          // At most six payments per line are shown, in the query's rg-descending order. Each cell
          // keeps its existing third element, which TransformReg later passes to the price
          // formatter.
          for (int i = 0; i < oLignes[no_ligvte].Regs.Count && i < 6; i++)
            item.data[_IndexReg[i]].donnee = new object[] { oLignes[no_ligvte].Regs[i].Type, oLignes[no_ligvte].Regs[i].Rg, ((object[])item.data[_IndexReg[i]].Donnees)[2]};
        }
      }
    }
    #endregion
    #region browse3_AppelTraitement
    /// <summary>
    /// Works like browse2_AppelTraitement but for browse3's lines, selected through the
    /// chainesuivie filter. Here the payment cells sit two columns after each _IndexReg entry.
    /// </summary>
    private void browse3_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
    {
      string no_entvte = "0";
      if ( browse1.ChampDeReference != null && browse1.ChampDeReference.ToString() != "" )
          no_entvte = browse1.ChampDeReference.ToString();

      SQLDirectReader reader = new SQLDirectReader((ISqlConnectionsPool)SGBDM.ListeConnexions, string.Format(
        "SELECT mo.rg, r.type_reg, mo.no_ligvte FROM modreg AS mo LEFT JOIN reglement AS r ON(mo.no_reglement = r.no_reglement) LEFT JOIN ligvte AS l ON(mo.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE {0} AND (r.flag & {1} != {1} AND NOT(r.flag & {2} = {3} AND e.date_vte >= '{4}' AND {5})) AND mo.quarantaine = 0 ORDER BY mo.no_ligvte, mo.rg DESC ",
        string.Format(chainesuivie, no_entvte),
        4096, 
        133693440, 
        5767168,
        StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation),
        Parametre.CurrentUser.Params.LocalComportement.RbRemise));
      reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
      reader.Execute(Source);
      var oLignes = (Dictionary<string, _Ligne>)((TemplateObjet.ProgressTraitment)reader).ContextReturnData;

      foreach (BListViewItem item in Items)
      {
        // Lines whose first payment cell is null get no payments filled in.
        if(item.data[_IndexReg[0]+2].donnee != null)
        {
          string no_ligvte = Convert.ToString(item.data[browse3.Columns.Count].donnee);
          if(oLignes.ContainsKey(no_ligvte))
          {
            for (int i = 0; i < oLignes[no_ligvte].Regs.Count && i < 6; i++)
              item.data[_IndexReg[i]+2].donnee = new object[] { oLignes[no_ligvte].Regs[i].Type, oLignes[no_ligvte].Regs[i].Rg, ((object[])item.data[_IndexReg[i]+2].Donnees)[2]};
          }
        }
      }
    }
    #endregion
    #region reader_DatasTraitment
    /// <summary>
    /// Groups the payment rows by sale line. Each new line number gets a _Ligne, and rows are
    /// appended in query order, so Regs stays in rg-descending order within a line.
    /// </summary>
    private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
    {
      Dictionary<string, _Ligne> oLignes = new Dictionary<string, _Ligne>();
      while(SqlDataResult.DataReader.Read())
      {
        // Lets a cancel request stop the read between rows.
        Reader.CancelCheck();
          
        _Reg oReg = new _Reg();
        oReg.Rg = SqlDataResult.DataReader.GetDecimal(0);
        oReg.Type = SqlDataResult.DataReader.GetString(1);
        string No_LigVte = SqlDataResult.DataReader.GetString(2);
        if(!oLignes.ContainsKey(No_LigVte))
        {
          _Ligne oLigne = new _Ligne();
          oLigne.No_LigVte = No_LigVte;
          oLignes.Add(No_LigVte, oLigne);
        }
        oLignes[No_LigVte].Regs.Add(oReg);
      }
      // Hands the dictionary back through the reader, where the caller casts it, rather than as a
      // return value.
      Reader.ContextReturnData = oLignes;
    }
    #endregion
    #region TransformReg
    /// <summary>
    /// Formats a payment cell built by the AppelTraitement methods as {type, rg, third}. An empty
    /// type shows nothing; otherwise the result is the upper-cased type followed by a price
    /// formatted from the last two elements. Example: {"cb", 12.5, x} gives "CB : " followed by the
    /// formatted amount.
    /// </summary>
    private string TransformReg(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
    {
      if((string)Reader[0] != "")
        return string.Format("{0} : {1}", ((string)Reader[0]).ToUpper(), ProcedureFormatage.PPrix(UserParams, IDonneeTransform, new object[] {Reader[1], Reader[2]}));
      return "";
    }
    #endregion
    #region browse2_EventAvantGesliste
    /// <summary>
    /// Runs before browse2 builds its list, so browse2_AppelTraitement queries the selected sale,
    /// or "0" when there is no valid selection. The cast requires the reference to be a string.
    /// </summary>
    private void browse2_EventAvantGesliste(object sender, EventArgs e)
    {
      if(browse1.SelectValide())
          _ChampNo = (string)browse1.ChampDeReference;
      else
          _ChampNo = "0";
    }
    #endregion
    /// <summary>
    /// Blocks creating a sale from browse1 in isolated mode by cancelling the event.
    /// </summary>
    private void browse1_EventCreation(object sender, BrowseEventDataArgs e)
    {
      e.BrowseContext = browse1;
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        e.Cancel = true;
        return;
      }
    }
    /// <summary>
    /// Reprints the ticket of the selected line from whichever detail list is visible, with browse2
    /// taking precedence. Both that line and the browse1 sale must be validly selected.
    /// </summary>
    private void vImprimer_Click(object sender, EventArgs e)
    {
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      if(browse2.Visible)
      {
        if(browse2.SelectValide() && browse1.SelectValide())
        {
          long no_ligvte = Convert.ToInt64(browse2.ChampDeReference);
          ActionImpression(no_ligvte);
        }
      }
      else if(browse3.Visible)
      {
        if (browse3.SelectValide() && browse1.SelectValide())
        {
          long no_ligvte = Convert.ToInt64(browse3.ChampDeReference);
          ActionImpression(no_ligvte);
        }
      }
    }

    /// <summary>
    /// Loads the line as a debit inside SGBDM.Action, then opens a dialog in the second callback.
    /// When mailed tickets are enabled, AppelImpression offers print or e-mail; otherwise
    /// ModificationDuplicata asks for a reason. The printing runs in each dialog's
    /// ApresParentReactive callback once the dialog closes.
    /// </summary>
    private void ActionImpression(long no_ligvte)
    {
      MetierDebit oDebit = null;
      SGBDM.Action(this.FindForm(), c =>
      {
        oDebit = MetierDebit.LoadLigVte(c, no_ligvte, true, true);
      }
      , t =>
      {
        ContexteFrontEnd context = new ContexteFrontEnd((ProgressTraitment)null);
        if(context.OptionsTicketMail)
        {
            var oFrm = new GestionVente.AppelImpression(oDebit);
            // For a member, the card's number is prefilled, along with its e-mail when the card
            // allows mail.
            if (oDebit.IsMembre())
            {
                if (oDebit.MetierCarteClient.IsMail)
                    oFrm.Email = oDebit.MetierCarteClient.GetMembreMail1();
                oFrm.NoMembre = oDebit.MetierCarteClient.GetCarteClientNoMembre();
            }
            oFrm.ApresParentReactive += (sender2, e2) =>
              {
                  // OK prints and Yes e-mails; the last PrintTicketAll argument is true only for
                  // e-mail. Motif and Email are read before the database action starts.
                  if (oFrm.DialogResult == DialogResult.OK || oFrm.DialogResult == DialogResult.Yes)
                  {
                      string Motif = oFrm.Motif;
                      string Email = oFrm.Email;

                      SGBDM.Action(Owner, c2 =>
                      {
                          if(oFrm.DialogResult == DialogResult.OK)
                            oDebit.ImpressionDemandeClient(c2, true);
                          else if(oFrm.DialogResult == DialogResult.Yes)
                              oDebit.ImpressionEmail(c2, true);
                          
                          ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.PrintTicketAll(c2, oDebit, false, Motif, Email, oFrm.DialogResult == DialogResult.Yes);
                      });
                  }
              };

            oFrm.ShowOwned(this.FindForm());
        }
        else
        {
            bool force = false;
            // On a virtual ticket port, a sale posted by e-mail is printed physically only if the
            // user agrees here; force carries that answer to PrintTicketAll.
            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsVirtuel && oDebit.IsPostEMail)
            {
                force = MessageBox.Show(FindForm(), LoadPack.Translate("Voulez-vous imprimer physiquement le ticket?"),
                    LoadPack.Translate("Demande de ré-impression !"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes;
            }

            var oFrm = new Templates.ModificationDuplicata();
            oFrm.ApresParentReactive += (sender2, e2) =>
                {
                    string Motif = oFrm.Motif;
                    if (oFrm.DialogResult == DialogResult.OK)
                    {
                        SGBDM.Action(Owner, c2 =>
                        {
                            ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.PrintTicketAll(c2, oDebit, false, Motif, "", force);
                        });
                    }
                };
            oFrm.ShowOwned(FindForm());
        }
      });
    }

    /// <summary>
    /// Acts on the selected browse2 line. After the école-mode check, it requests authorisation
    /// with rights that depend on whether the day is closed or ended. A message dialog then
    /// collects the text that is passed to the plugin.
    /// </summary>
    private void vAnnuleModif_Click(object sender, EventArgs e)
    {
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      if(browse2.SelectValide() && browse1.SelectValide())
      {
        OVentesNF525 oPlugin = new OVentesNF525();
        long no_ligvte = Convert.ToInt64(browse2.ChampDeReference);

        MetierJourneeVente oLigVte = null;
        SGBDM.Action(this.FindForm(), c =>
        {
          oLigVte = MetierJourneeVente.LoadLigVte(c, no_ligvte, false, false);
        }
        , t =>
        {
          // A ticket can only be handled in the same école mode it was entered in.
          if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse != oLigVte.ModeEcole)
          {
            MessageBox.Show(this.FindForm(), LoadPack.Translate("Les tickets saisis en mode école ne sont modifiables qu'en mode école.\nLes tickets normaux ne peuvent pas être modifiés en mode école!"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return;
          }
          CSTRights[] oRights;
          // A closed or ended day also requires the right to cancel after closing and end of day.
          if(oLigVte.IsCloture || oLigVte.IsFinDeJournee)
            oRights = new CSTRights[]{CSTRights.GESTION_CAISSE_CLOTURE, CSTRights.EntvteAnnulerClotureEtFinDeJournee};
          else
            oRights = new CSTRights[]{CSTRights.GESTION_CAISSE_CLOTURE};
          
          VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), oRights, CSTRights.SAISIE_VENTES, this.FindForm(), oLigVte.GetUMsgLogEntVte(),

            delegate()
            {
              GestionVente.ActionMessageTicket oFrmMsg = new GestionVente.ActionMessageTicket(Convert.ToInt64(browse2.ChampDeReference));
              oFrmMsg.ApresParentReactive += (sender2, e2) =>
              {
                if(oFrmMsg.DialogResult == DialogResult.OK)
                {
                  // Passing true and the dialog's Libelle sets this call apart from the plain
                  // opening in vVoir_Click, which passes false and an empty string.
                  oPlugin.PluginRun(this.FindForm(), oLigVte, browse1, no_ligvte, true, oFrmMsg.Libelle);
                }
              };
              oFrmMsg.ShowOwned(this.FindForm());
            }, null);
        }
        , (t, ee) =>
        {
          // One specific load error is handled by pointing at browse1 with a hot spot and
          // returning true; any other error returns false.
          FENBEZO_Exception oErr = ee as FENBEZO_Exception;
          if (oErr != null && oErr.UError.HexaNoErr == "0x0010000A3" && oErr.UError.Titre.Contains("MetierJourneeVente : 7"))
          {
            _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(browse1, 150995081);
            return true;
          }
          return false;
        });
      }
    }

    private void vVoir_Click(object sender, EventArgs e)
    {
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      // Removes any hot spot left by vAnnuleModif_Click before opening.
      if (_VCtrlHotSpot != null)
      {
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }

      // Opens the selected line of the visible detail list through the plugin, with false and an
      // empty label, after the same école-mode check.
      if (browse2.Visible)
      {
        if(browse2.SelectValide() && browse1.SelectValide())
        {
          OVentesNF525 oPlugin = new OVentesNF525();
          long no_ligvte = Convert.ToInt64(browse2.ChampDeReference);
          MetierJourneeVente oLigVte = null;
          SGBDM.Action(this.FindForm(), c =>
          {
            oLigVte = MetierJourneeVente.LoadLigVte(c, no_ligvte, false, false);
          }
          , t =>
          {
            if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse != oLigVte.ModeEcole)
            {
              MessageBox.Show(this.FindForm(), LoadPack.Translate("Les tickets saisis en mode école ne sont modifiables qu'en mode école.\nLes tickets normaux ne peuvent pas être modifiés en mode école!"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
              return;
            }
            oPlugin.PluginRun(this.FindForm(), oLigVte, browse1, no_ligvte, false, "");
          }, null);
        }
      }
      else if(browse3.Visible)
      {
        if(browse3.SelectValide() && browse1.SelectValide())
        {
          OVentesNF525 oPlugin = new OVentesNF525();
          long no_ligvte = Convert.ToInt64(browse3.ChampDeReference);
          MetierJourneeVente oLigVte = null;
          SGBDM.Action(this.FindForm(), c =>
          {
            oLigVte = MetierJourneeVente.LoadLigVte(c, no_ligvte, false, false);
          }
          , t =>
          {
            if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse != oLigVte.ModeEcole)
            {
              MessageBox.Show(this.FindForm(), LoadPack.Translate("Les tickets saisis en mode école ne sont modifiables qu'en mode école.\nLes tickets normaux ne peuvent pas être modifiés en mode école!"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
              return;
            }
            oPlugin.PluginRun(this.FindForm(), oLigVte, browse1, no_ligvte, false, "");
          }, null);
        }
      }
    }
    
    /// <summary>
    /// Shows a message and returns true when the day is closed or ended, checking closed first;
    /// returns false with no message otherwise.
    /// </summary>
    static public bool VerificationCloture(bool Cloture, bool FinDeJournee, Form Form)
    {
      if(Cloture)
      {
        MessageBox.Show(Form, LoadPack.Translate("La journée est clôturée. il n'est plus possible de la modifier"), LoadPack.Translate("Stop"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return true;
      }
      else if(FinDeJournee)
      {
        MessageBox.Show(Form, LoadPack.Translate("La journée est terminée. il n'est plus possible de la modifier"), LoadPack.Translate("Stop"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return true;
      }
      return false;
    }
    #endregion Evenement VGen.
	}
}
