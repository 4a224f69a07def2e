/*
 * Marks barcode entries of the chosen kinds as quarantined, for a single date or an inclusive date
 * range. It does this by sending one batch of updates through the replicator. The constructor
 * fills the checklist in a fixed order, and the delete handler maps each checked index to a table
 * by that same order. AfterDelete runs when the replicator answers. Closing the form refreshes the
 * browse list it was given.
 */
using System;
using System.Windows.Forms;
using ObnoTor;
using DalvaFen;
using RepGestionBase.Replication;
using VegaControl.Templates;
using LienSGBDM;
using RepClient;
using logger;

namespace SaisieCodeBarres
{
    public partial class Suppression : ObnoTor.VForm
    {
        /// <summary>
        /// The list that GeneListe reloads when the form is closed.
        /// </summary>
        Browse.Browse _ToRefresh;

        public Suppression(Browse.Browse ToRefresh)
        {
            InitializeComponent();

            _ToRefresh = ToRefresh;

            // Item order must match switch cases 0 to 4 in vSupprimer_Click. Reordering or adding
            // items here without changing the switch targets the wrong table.
            vCheckListBoxType.Items.Add(LoadResources.LoadPack.Translate("Saisie des inventaires"));
            vCheckListBoxType.Items.Add(LoadResources.LoadPack.Translate("Saisie des transferts"));
            vCheckListBoxType.Items.Add(LoadResources.LoadPack.Translate("Saisie des réceptions"));
            vCheckListBoxType.Items.Add(LoadResources.LoadPack.Translate("Saisie des retours/corrections de stock"));
            vCheckListBoxType.Items.Add(LoadResources.LoadPack.Translate("Saisie des changements de prix"));
        }

        private void vSupprimer_Click(object sender, EventArgs e)
        {
            string strWhere;
            string strDateFrom = StringSQL.FormatSQLDate(avDateDebut.Date);
            if(vCheckBoxUntil.Checked)
            {
                string strDateTo = StringSQL.FormatSQLDate(avDateFin.Date);
                // BETWEEN includes both ends, so the 1st to the 3rd covers three days.
                strWhere = string.Format("date BETWEEN '{0}' AND '{1}'", strDateFrom, strDateTo);
            }
            else
                strWhere = string.Format("date = '{0}'", strDateFrom);

            Instructions instr = new Instructions();
            for (int iType = 0; iType < vCheckListBoxType.Items.Count; ++iType)
            {
                if (vCheckListBoxType.GetItemChecked(iType))
                {
                    string strTable = "";
                    switch (iType)
                    {
                        case 0:
                            strTable = "entinvbar";
                            break;
                        case 1:
                            strTable = "enttrabar";
                            break;
                        case 2:
                            strTable = "entrecbar";
                            break;
                        case 3:
                            strTable = "entmvtbar";
                            break;
                        case 4:
                            strTable = "entprixbar";
                            break;

                    }

                    // Copied per table so that the filter on one table's number column is not
                    // carried into the next table's condition.
                    string strTableWhere = strWhere;
                    if (SGBDM.Replicateur.CurrentUser.ProfilToken != IOLicence.TokenKind.Software)
                    {
                        // The mask 16383 keeps the low 14 bits of the row number. For example,
                        // 16389 & 16383 = 5, which matches base 5.
                        strTableWhere += string.Format(" AND no_{1} & 16383 = {0}", SGBDM.Replicateur.CurrentService.BaseNUR, strTable);
                    }

                    // Rows are not removed; their quarantaine field is set to 1.
                    instr.Add(new InstructionUpdateWithCondition(strTable, new Field[] { new Field("quarantaine", 1) }, strTableWhere, false));
                }
            }

            // When no kind is checked, nothing is sent.
            if(instr.Count > 0)
                SGBDM.SendToReplicateur(this, LoadResources.LoadPack.Translate("Suppression multiple d'une saisie de codes barres"), AfterDelete, Constantes.JobTypes.Redux, instr);
        }

        private void AfterDelete(RepMessage Message)
        {
            // On failure the checks stay as they were, so the user can retry.
            if (Message.AnswerCode != RepAnswer.OK)
                throw new FENBEZO_Exception((int)ErrorCodeCommon.CannotUpdate, new object[] { Message.StrErr });

            // vide le checklistbox
            for (int iType = 0; iType < vCheckListBoxType.Items.Count; ++iType)
            {
                // Clearing the checks after success means a second click sends nothing.
                vCheckListBoxType.SetItemChecked(iType, false);
            }
        }

        private void vCheckBoxUntil_CheckedChanged(object sender, EventArgs e)
        {
            // The end date starts disabled in the designer and is enabled only while the range box
            // is checked.
            if (vCheckBoxUntil.Checked)
                avDateFin.Enabled = true;
            else
                avDateFin.Enabled = false;
        }

        private void vFermer_Click(object sender, EventArgs e)
        {
            // The list is reloaded so it reflects the quarantined entries.
            _ToRefresh.GeneListe();
            this.Close();
        }
    }
}
