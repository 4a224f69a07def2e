/*
 * Handles the button, text-box, tab and timer events of the sales list form: cancelling a sale
 * line, opening a sale by its ticket code, editing a ticket label, returning to a ticket, counting
 * negative-stock errors, opening the cash float, and switching the list between value date and
 * creation date. Most line actions need a valid selection in both browse1 and the visible line
 * list. They read the line number from ChampDeReference, open an owned dialog, and regenerate the
 * lists in ApresParentReactive once that dialog closes. Database work goes through SGBDM.Action,
 * whose first delegate loads into a captured local that the second delegate reads. Modifying
 * actions stop early in isolated mode, and the error hotspot kept in _VCtrlHotSpot is closed
 * before the next cancel or return.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using ObnoTor;
using AvControl;
using AvForm.VirtualForms;
using Browse;
using ClientApi;
using DesignProgress;
using GestionVte;
using GraphStat;
using IOLicence;
using Listes;
using LoadResources;
using DalvaFen;
using LienSGBDM;
using Parametre;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using SqlPhotosCollection;
using Templates;
using Browse.VirtualBrowse;
using VegaControl;
using WComponents;
using logger;
using NetworkLayer;
using Ventes.GestionVente;


using Parametre.ORobot;
using FicheStock;
using TemplateObjet;
using __STD__;
using evroBex;

namespace Ventes
{
  public partial class ListeVentesNF525 : ObnoTor.VForm
  {
    #region Initialisation

    //--------------------------------------
    private void vAnnuler_Click(object sender, EventArgs e)
    //--------------------------------------
    {
      // Isolated mode blocks every change to sales or invoices, so only the warning is shown.
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

			// A hotspot left by an earlier failed cancel is closed and cleared so it does not stay
			// over the new attempt.
			if (_VCtrlHotSpot != null)
			{
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }
			if (this.browse2.SelectValide() && this.browse1.SelectValide())
			{
				// The line number is read once and captured by the delegates below, so the load
				// and the later cancel act on the same line.
				long no_ligvte = System.Convert.ToInt64(this.browse2.ChampDeReference);

        // Assigned by the loading delegate and read by the follow-up delegate, so it must be
        // declared outside both lambdas.
        MetierJourneeVente m = (MetierJourneeVente)null;
        SGBDM.Action(FindForm(),
          (ContexteFrontEnd c) =>
          {
            m = MetierJourneeVente.LoadLigVte(c, no_ligvte, false, false);
          },
          (Traitment t) => {
            // TK 24750 
            // si tentative de suppression de vente du mauvais mode, afficher message et quitter
            if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse != m.ModeEcole)
            {
              // A line saved in school mode can only be cancelled while the till is in school
              // mode, and the reverse; this return leaves the follow-up delegate only.
              MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Les tickets saisis en mode école ne sont modifiables qu'en mode école.\nLes tickets normaux ne peuvent pas être modifiés en mode école!"),
                            LoadResources.LoadPack.Translate("Attention"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
              return;
            }

            CSTRights[] rights = null;
            // For a closed or end-of-day sale day, a second right is added to the list handed to
            // the authorization check; otherwise only the cancel right is passed.
            if (m.IsCloture || m.IsFinDeJournee)
            {
              rights = new CSTRights[] { IOLicence.CSTRights.EntvteAnnulerValide, IOLicence.CSTRights.EntvteAnnulerClotureEtFinDeJournee };
            }
            else
            {
              rights = new CSTRights[] { IOLicence.CSTRights.EntvteAnnulerValide };
            }

            // The check gets its own new context and the sale header's log message; the delegate
            // passed to it opens the cancel dialog.
            VBVerrouNext.Autorisation(new ContexteFrontEnd(new DesignProgress.Traitment()),
              rights, IOLicence.CSTRights.EntvteChangeStateValide, FindForm(), m.GetUMsgLogEntVte(),
              delegate ()
              {
                // The dialog collects the cancel label; its result is only acted on after it
                // closes, in ApresParentReactive.
                ActionMessageTicket d = new ActionMessageTicket(System.Convert.ToInt64(browse2.ChampDeReference));
                d.ApresParentReactive += new EventHandler(delegate (object sender2, EventArgs e2)
                {
                  // Only an OK result cancels the line; any other way of closing leaves it
                  // unchanged.
                  if (d.DialogResult == DialogResult.OK)
                  {
                    SGBDM.Action(FindForm(),
                      (ContexteFrontEnd c) =>
                      {
                        // The label typed in the dialog is passed with the line number as the
                        // cancel text.
                        MetierJourneeVente.AnnuleLigVte(c, no_ligvte, false, false, d.Libelle, "Polaris");
                      },
                      (Traitment tt) =>
                      {
                        // Both lists are regenerated so the cancelled line and its day show their
                        // new state.
                        browse1.GeneListe();
                        browse2.GeneListe();
                      },
                      (Traitment tt, Exception ee) => {
                        // Only one FENBEZO error, matched on both its hexadecimal number and its
                        // title text, is handled: a hotspot is attached to browse1 and kept so the
                        // next cancel or return closes it, and true is returned. Any other
                        // exception returns false.
                        FENBEZO_Exception fenbezo = ee as FENBEZO_Exception;
                        if (fenbezo != null)
                        {
                          if (fenbezo.UError.HexaNoErr == "0x0010000A3" && fenbezo.UError.Titre.Contains("MetierJourneeVente : 7"))
                          {
                            _VCtrlHotSpot = new VCtrlHotSpot(browse1, 150995081);
                            return true;
                          }
                        }
                        return false;
                      }
                    );
                  }
                });
                d.ShowOwned(this.FindForm());
              }, null);
          }
        );
      }

    }

    //--------------------------------------
    private void vTextCodeTicket_Validated(object sender, EventArgs e)
    //--------------------------------------
    {
      // Blank or whitespace-only input is ignored.
      if (vTextCodeTicket.Text.Trim() != "")
      {
        // The typed code is turned into a line number; a null result means the code could not be
        // read and leads to the hotspot on the text box.
        var v  = Signature.FormatTicketNF525Document(vTextCodeTicket.Text);
        if (v.HasValue)
        {
          OVentesNF525 journee = new OVentesNF525();
          MetierJourneeVente m = (MetierJourneeVente)null;

          SGBDM.Action(FindForm(),
            (ContexteFrontEnd c) =>
            {
              m = MetierJourneeVente.LoadLigVte(c, v.Value, false, false);
            },
            (Traitment t) => {
              // A line still in creation is treated like an unreadable code; any other line is
              // handed to PluginRun with browse1 and its number.
              if (!m.IsCreation()) 
              {
                journee.PluginRun(FindForm(), m, browse1, v.Value, false, "");
              }
              else
              {
                new VCtrlHotSpot(vTextCodeTicket, 150995086);
              }
            });
        }
        else
        {
          new VCtrlHotSpot(vTextCodeTicket, 150995086);
        }
      }
    }

    //--------------------------------------
    private void vLibelle_Click(object sender, EventArgs e)
    //--------------------------------------
    {
      // Same isolated-mode block as for cancelling.
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      // The label is edited from whichever line list is visible, browse2 checked first; with
      // neither visible nothing happens.
      if (this.browse2.Visible)
      {
        if (this.browse2.SelectValide() && this.browse1.SelectValide())
        {
          ModificationMessageTicket d = new ModificationMessageTicket(System.Convert.ToInt64(this.browse2.ChampDeReference));
          
          // Both line lists are regenerated after the dialog closes, whichever one supplied the
          // line.
          d.ApresParentReactive += delegate(object sender2, EventArgs e2)
          {
						browse3.GeneListe();
						browse2.GeneListe();
					};
          d.ShowOwned(this.FindForm());
        }
      }
      else
      {
        if (this.browse3.Visible)
        {
          if (this.browse3.SelectValide() && this.browse1.SelectValide())
          {
            ModificationMessageTicket d = new ModificationMessageTicket(System.Convert.ToInt64(this.browse3.ChampDeReference));
           
            d.ApresParentReactive += delegate(object sender2, EventArgs e2)
            {
              browse3.GeneListe();
              browse2.GeneListe();
            };
            d.ShowOwned(this.FindForm());
          }
        }
      }
    }

    //-------------------------------
    private void browse2_SelectedIndexChanged(object sender, EventArgs e)
    //-------------------------------
    {
      // Without the edit right, every line action button is disabled and the selection checks
      // below are skipped.
      if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.EntvteEditer))
      {
        this.vBDebit.Enabled = false;
        this.vAnnuleModif.Enabled = false;
        this.vAnnuler.Enabled = false;
        this.vLibelle.Enabled = false;
        this.vRetour.Enabled = false;
        return;
      }
      // No selection, or a row whose first cell has the cancelled or compensation appearance,
      // disables cancel, modify and label. A cancelled row still allows a return, while a
      // compensation row disables that too.
      if (this.browse2.SelectedItem == null || this.browse2.SelectedItem.data[0].Apparence == this._IndexDAnnuler || 
        this.browse2.SelectedItem.data[0].Apparence == this._IndexDCompensation)
      {
        this.vAnnuleModif.Enabled = false;
        this.vAnnuler.Enabled = false;
        this.vLibelle.Enabled = false;
      }
      else
      {
        this.vAnnuleModif.Enabled = true;
        this.vAnnuler.Enabled = true;
        this.vLibelle.Enabled = true;
      }
      if (this.browse2.SelectedItem == null || this.browse2.SelectedItem.data[0].Apparence == this._IndexDCompensation)
      {
        this.vRetour.Enabled = false;
        return;
      }
      this.vRetour.Enabled = true;
    }
    #endregion
    #region Gestion erreur de stock

    //--------------------------------------
    private void timer1_Tick(object sender, EventArgs e)
    //--------------------------------------
    {
      try
      {
        // The count is only refreshed while the form is visible and enabled; an exception from it
        // is swallowed so the interval below is still set.
        if (Visible && Enabled)
        {
          INegatifPlugin.CountNegatif(FindForm(), this.vButtonErreurStock);
        }
      }
      catch
      {
      }
      // Whatever the first interval was, each later tick comes 300000 ms, that is five minutes,
      // after the previous one.
      timer1.Interval = 300000;
    }

    //-----------------------------------------
    private void vButtonErreurStock_Click(object sender, EventArgs e)
    //-----------------------------------------
    {
      // Closing the negative-stock sheet refreshes the count on the button at once, without
      // waiting for the timer.
      VForm form = new FicheNegatif();
      form.ApresParentReactive += new EventHandler(delegate(object sender2, EventArgs e2)
      {
        INegatifPlugin.CountNegatif(FindForm(), this.vButtonErreurStock);
      });
      form.ShowOwned(FindForm());
    }
    #endregion

    #region Affichage en date de valeur

    //-----------------------------------------------------
    private void vTabControl2_SelectedIndexChanged(object sender, EventArgs e)
    //-----------------------------------------------------
    {
      // browse3 is only regenerated when the tab switch has left it visible.
      if (browse3.Visible)
      {
        browse3.GeneListe();
      }
    }

    //-------------------------
    private void CalculDesChampDate()
    //-------------------------
    {
      // The value-date and creation-date tabs share one list panel, which is moved into the
      // selected tab, and they swap the SQL fields behind bDateVte and bDateCreate.
      if (this.vTabControl1.SelectedTab == this.vEntvteValeur)
      {
        this.vEntvteValeur.Controls.Add(this.vPanelListe);
        // In tree mode the date column's field becomes a list: the date, the bMagasins field,
        // browseColumnHeader7's field and e.no_entvte. Otherwise it is the bare date.
        if (this.vTree.Checked)
        {
          bDateVte.ChampSQL = string.Concat(new string[]
			    {
				    "e.Date_Vte, ",
				    bMagasins.ChampSQL,
				    ", ",
				    browseColumnHeader7.ChampSQL,
				    ", e.no_entvte"
			    });
          this.bDateVte.Text = LoadPack.Translate("Journées de vente en date de valeur");
        }
        else
        {
          this.bDateVte.ChampSQL = "e.date_vte";
          this.bDateVte.Text = LoadPack.Translate("Dates de vente");
        }
        // On the value tab, the second date column shows the creation date.
        this.bDateCreate.ChampSQL = "e.datecreate";
        this.bDateCreate.Text = LoadPack.Translate("Date de création");
      }
      else
      {
        if (this.vTabControl1.SelectedTab == this.vEntvteCreation)
        {
          this.vEntvteCreation.Controls.Add(this.vPanelListe);
          if (this.vTree.Checked)
          {
            this.bDateVte.ChampSQL = "e.datecreate, " + this.bMagasins.ChampSQL + ", " + this.browseColumnHeader7.ChampSQL + ", e.no_entvte";
            this.bDateVte.Text = LoadPack.Translate("Journées de vente en date de création");
          }
          else
          {
            this.bDateVte.ChampSQL = "e.datecreate";
            this.bDateVte.Text = LoadPack.Translate("Dates de création");
          }
          // Swapped: on the creation tab, the second date column shows the value date.
          this.bDateCreate.ChampSQL = "e.date_vte";
          this.bDateCreate.Text = LoadPack.Translate("Date de valeur");
        }
      }
    }

    //-----------------------------------------------------
    private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
    //-----------------------------------------------------
    {
      // The fields must be recomputed before regenerating, or browse1 would query with the
      // previous tab's date fields.
      this.CalculDesChampDate();
      this.browse1.GeneListe();
    }

    //-------------------------
    private void vButtonFond_Click(object sender, EventArgs e)
    //-------------------------
    {
      if (this.browse1.SelectValide())
      {
        // Custom data 2, 3 and 4 of the selected row give a date, a long and an integer, and only
        // the last two decimal digits of that integer are passed, e.g. 1207 % 100 gives 7. The
        // bMagasins cell data is passed as an object array.
        hisFondDeCaisse.Open(this.FindForm(),
          (DateTime)browse1.GetCustomData(2),
          (object[])browse1.SelectedItem.data[bMagasins.Index].Donnees,
          (long)browse1.GetCustomData(3),
          Convert.ToInt32(browse1.GetCustomData(4)) % 100);
      }
    }
    #endregion

    #region Retour en arrière gsol15994

    //-------------------------
    private void vRetour_Click(object sender, EventArgs e)
    //-------------------------
    {
      // Same isolated-mode block as for cancelling.
      if (SGBDM.Replicateur.CurrentService.IsolatedMode)
      {
        MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      // Any hotspot left by a failed cancel is closed before the return form opens.
      if (_VCtrlHotSpot != null)
      {
        _VCtrlHotSpot.Close();
        _VCtrlHotSpot = null;
      }
      if (this.browse2.SelectValide() && this.browse1.SelectValide())
      {
        // The browse2 line number is formatted into an NF525 document number for AutoVenteNF525;
        // both lists are regenerated when that form closes.
        AutoVenteNF525 form = 
          new AutoVenteNF525(ProcedureFormatage.PFormatNF525DocumentNoInterne(null, null, Convert.ToInt64(browse2.ChampDeReference)));
        form.ApresParentReactive += new EventHandler(delegate(object sender2, EventArgs e2)
          {
            this.browse1.GeneListe();
            browse2.GeneListe();
          });
        form.ShowOwned(this.FindForm());
      }
    }
    #endregion

    //-------------------------
    protected override void Dispose(bool disposing)
    //-------------------------
    {
      // Designer components are only released on explicit disposal, not when called from a
      // finalizer.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
