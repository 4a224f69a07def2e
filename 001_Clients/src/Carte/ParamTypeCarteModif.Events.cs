/*
 * Event handlers for the card-type settings form: they keep paired checkboxes in step, enable
 * input zones from their governing checkbox, and reshape tabs and controls when the loyalty plugin
 * changes. The plugin handler first writes the choice into the card options held by
 * _MetierTypeCarteClient and only then adjusts the screen, so it does nothing until that object
 * exists. The gift-list editors reload their selectors from the same object after each validation.
 * Dispose frees the designer components before the base form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using Filters;
using Parametrage;
using TemplateRecord;
using Templates;
using VegaControl;
using VRE;
using Parametre;
using Browse;
using torbeZo;
using System.Linq;
using AvControl;
using RepClient;
using IOLicence.Modules.Clients;
using LoadResources;
using VegaControl.Combos;
using logger;
using Factures;

namespace Clients.Carte
{
    public partial class ParamTypeCarteModif : RecordMetier
    {

        #region Gestion des event

        private void vEnChequeCadeauxP_CheckedChanged(object sender, System.EventArgs e)
        {
            // One-way copy from vEnChequeCadeauxP to vEnChequeCadeaux; the comparison limits the
            // write to when the two differ.
            if (vEnChequeCadeaux.Checked != vEnChequeCadeauxP.Checked)
            {
                vEnChequeCadeaux.Checked = vEnChequeCadeauxP.Checked;
            }
        }

        private void vCheckdebitapresp_CheckedChanged(object sender, System.EventArgs e)
        {
            // This handler and vCheckdebitapresf_CheckedChanged mirror each other, so both boxes
            // end up equal whichever one is ticked. The equality test stops the back-and-forth
            // once they match.
            if (vCheckdebitapresf.Checked != vCheckdebitapresp.Checked)
            {
                vCheckdebitapresf.Checked = vCheckdebitapresp.Checked;
            }
        }

        private void vCheckdebitapresf_CheckedChanged(object sender, System.EventArgs e)
        {
            if (vCheckdebitapresp.Checked != vCheckdebitapresf.Checked)
            {
                vCheckdebitapresp.Checked = vCheckdebitapresf.Checked;
            }
        }

        private void TWListeFideliteCadeaux_EventApresValidation(object sender, System.EventArgs e)
        {
            // The list is replaced with a fresh GetSelecteurs result after each validation, so it
            // reflects the business object's current selectors.
            TWListeFideliteCadeaux.Liste = _MetierTypeCarteClient.GetSelecteurs();
        }

        private void TWListePointCadeaux_EventApresValidation(object sender, System.EventArgs e)
        {
            TWListePointCadeaux.Liste = _MetierTypeCarteClient.GetSelecteurs();
        }

        private void vCheckSansRemise_CheckedChanged(object sender, System.EventArgs e)
        {
            // vChecksansRB can be edited only while vCheckSansRemise is ticked; disabling it
            // leaves its own checked state as it was.
            vChecksansRB.Enabled = vCheckSansRemise.Checked;
        }

        private void avPlugin_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Returns when Params.DesignMode is set, so no business logic runs in that mode.
            if (Parametre.Params.DesignMode)
            {
                return;
            }

            // Without a business object the option write below would fail, so the handler stops
            // here.
            if (_MetierTypeCarteClient == null)
            {
                return;
            }

            // The plugin is stored in the card options before any control is touched, so the saved
            // value never depends on the switch below.
            _MetierTypeCarteClient.GetOptionCarte().PluginFID = (PluginFID)avPlugin.SelectedItem;
            switch ((PluginFID)avPlugin.SelectedItem)
            {
                // MemoCashPlusV2 forces a point card and locks the type, hides and clears both
                // reset options and points-sale, limits triggers to four values and drops the
                // vAchat tab.
                case PluginFID.MemoCashPlusV2:
                    avTypeCarte.SelectedItem = TypeCarte.Point;
                    avPlugin.SelectedItem = PluginFID.MemoCashPlusV2;
                    avTypeCarte.Enabled = false;
                    vCheckResetPointPoint.Visible = false;
                    vCheckResetPointPoint.Checked = false;
                    vCheckResetPoint.Visible = false;
                    vCheckResetPoint.Checked = false;
                    vPanelPointVente.Visible = false;
                    vCheckVenteEnPoint.Checked = false;
                    // Only total-sale and article, family or sub-family origin triggers stay
                    // selectable for this plugin.
                    avPointDeclancheur.Filter(new object[] { Declancheur.TotalVente, Declancheur.ProvenanceArticle, Declancheur.ProvenanceFamille, Declancheur.ProvenanceSousFamille });
                    if (vTabTypeCarte.TabPages.Contains(vAchat))
                    {
                        vTabTypeCarte.TabPages.Remove(vAchat);
                    }
                    avMultiMagasin.Visible = true;
                    break;
                // MemoCashFix is the only case that puts the vAchat tab back; every other case
                // removes it.
                case PluginFID.MemoCashFix:
                    avPlugin.SelectedItem = PluginFID.MemoCashFix;
                    if (!vTabTypeCarte.TabPages.Contains(vAchat))
                    {
                        vTabTypeCarte.TabPages.Add(vAchat);
                    }
                    avTypeCarte.Enabled = true;
                    // The reset checkboxes become visible again but keep the cleared values a
                    // MemoCashPlusV2 selection left behind.
                    vCheckResetPointPoint.Visible = true;
                    vCheckResetPoint.Visible = true;
                    vPanelPointVente.Visible = true;
                    // The Contains test avoids adding vTabGP a second time when it is already
                    // shown.
                    if (!vPointCalcul.TabPages.Contains(vTabGP))
                    {
                        vPointCalcul.TabPages.Add(vTabGP);
                    }
                    avMultiMagasin.Visible = true;
                    // Passing every Declancheur value undoes the four-value restriction set for
                    // MemoCashPlusV2.
                    avPointDeclancheur.Filter(Enum.GetValues(typeof(Declancheur)));
                    break;
                case PluginFID.SamFasterCarte:
                    avPlugin.SelectedItem = PluginFID.SamFasterCarte;
                    if (vTabTypeCarte.TabPages.Contains(vAchat))
                    {
                        vTabTypeCarte.TabPages.Remove(vAchat);
                    }
                    avTypeCarte.Enabled = true;
                    vCheckResetPointPoint.Visible = true;
                    vCheckResetPoint.Visible = true;
                    vPanelPointVente.Visible = true;
                    if (!vPointCalcul.TabPages.Contains(vTabGP))
                    {
                        vPointCalcul.TabPages.Add(vTabGP);
                    }
                    avPointDeclancheur.Filter(Enum.GetValues(typeof(Declancheur)));
                    // SamFasterCarte is the only case that disables and clears vCheckArtErr and
                    // hides avMultiMagasin.
                    vCheckArtErr.Enabled = false;
                    vCheckArtErr.Checked = false;
                    avMultiMagasin.Visible = false;
                    break;
                // Any other plugin gets the MemoCashFix layout without the vAchat tab.
                default:
                    avTypeCarte.Enabled = true;
                    vCheckResetPointPoint.Visible = true;
                    vCheckResetPoint.Visible = true;
                    vPanelPointVente.Visible = true;
                    if (!vPointCalcul.TabPages.Contains(vTabGP))
                    {
                        vPointCalcul.TabPages.Add(vTabGP);
                    }
                    avPointDeclancheur.Filter(Enum.GetValues(typeof(Declancheur)));
                    avMultiMagasin.Visible = true;
                    if (vTabTypeCarte.TabPages.Contains(vAchat))
                    {
                        vTabTypeCarte.TabPages.Remove(vAchat);
                    }
                    break;
            }
        }

        /// <summary>
		/// activation ou non de la zone saisie pour la carte 1
		/// </summary>
		private void vCarte1_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // Chained assignment: the card input and its modification criterion both follow the
            // checkbox.
            avCarte1.Enabled = avCritmodCarte1.Enabled = vCarte1.Checked;
        }

        /// <summary>
        /// activation ou non de la zone saisie pour la carte 2
        /// </summary>
        private void vCarte2_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            avCarte2.Enabled = avCritmodCarte2.Enabled = vCarte2.Checked;
        }

        /// <summary>
        /// activation ou non de la zone saisie pour la carte 3
        /// </summary>
        private void vCarte3_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            avCarte3.Enabled = avCritmodCarte3.Enabled = vCarte3.Checked;
        }

        /// <summary>
        /// Activation ou désactivation du champcoeur de filtre 2
        /// </summary>
        private void vCheckRemise2_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            vLabelremise2.Enabled = filtre2.Enabled = vremise2.Enabled = vCheckRemise2.Checked;
        }

        /// <summary>
        /// Activation ou désactivation du champcoeur de filtre 3
        /// </summary>
        private void vCheckRemise3_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            vLabelremise3.Enabled = filtre3.Enabled = vremise3.Enabled = vCheckRemise3.Checked;
        }

        /// <summary>
        /// Activation ou désactivation du champcoeur de filtre 4
        /// </summary>
        private void vCheckRemise4_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            vLabelremise4.Enabled = filtre4.Enabled = vremise4.Enabled = vCheckRemise4.Checked;
        }

        /// <summary>
        /// Active ou désactive les options de remise si pas d'option ligne
        /// </summary>
        private void vCheckRemiseArticle_CheckedChanged(System.Object sender, EventArgs e)
        {
            // Unticking the article option clears the three discount lines first, so none stays
            // ticked once they are disabled.
            if (!vCheckRemiseArticle.Checked)
            {
                vCheckRemise3.Checked = vCheckRemise4.Checked = vCheckRemise2.Checked = false;
            }
            // The three discount-line checkboxes are usable only while the article discount option
            // is ticked.
            vCheckRemise3.Enabled = vCheckRemise4.Enabled = vCheckRemise2.Enabled = vCheckRemiseArticle.Checked;
        }

        #endregion Gestion des event

        #region Fonction

        /// <summary>
        /// event du form pour le load. impossible de le faire dans le constructeur
        /// </summary>
        private void ParamTypeCarteModif_Load(System.Object sender, System.EventArgs e)
        {
            load = true;
        }

        #endregion Fonction

        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit dispose and only when the designer
            // created it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base form is disposed in every case, after the components.
            base.Dispose(disposing);
        }
    }
}
