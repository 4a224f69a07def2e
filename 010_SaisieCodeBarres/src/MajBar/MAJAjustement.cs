/*
 * Turns an adjustment-movement header number into the update command string that ReturnCommande
 * returns. ReturnCommande starts an asynchronous SQLReader query that lists, for each brand
 * reached from the header's scanned codes, its suppliers, and then blocks on _AutoResetEvent.
 * getF_DatasTraitment groups the rows by brand, and getF_TraitmentComplete either builds the
 * command directly or opens a SelectFournisseurs dialog whose close handler builds it. _Commande
 * and _AutoResetEvent are shared by these methods: every completion path must Set the event
 * exactly once, or the waiting caller never returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;

namespace SaisieCodeBarres.MajBar
{
    public class MAJAjustement : MiseAJourBar
    {
        #region Variables privées

        // Commande reçu
        private string _Commande = "";
        /// <summary>
        /// Starts unsignaled. ReturnCommande waits on it, and each completion branch (direct
        /// command, dialog close, exception, error) Sets it once; the auto-reset brings it back to
        /// unsignaled for the next call.
        /// </summary>
        private AutoResetEvent _AutoResetEvent = new AutoResetEvent(false);

        #endregion

        #region Surcharge MiseAJourBar

        protected override string TypeFichier { get { return LoadResources.LoadPack.Translate("de mouvement"); } }

        /// <summary>
        /// Méthode arrivée de commande.
        /// </summary>
        /// <param name="Source">ProgressTraitment</param>
        /// <param name="No_Ent">Numéro d'entête</param>
        /// <param name="Force">force le chargement du fichier</param>
        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            #region Traitment Java

            // The cast requires Source to be a ProgressTraitment; the context supplies the
            // ParamCodeBarres flags that shape the join below.
            ContexteFrontEnd CtxFrontEnd = new ContexteFrontEnd((ProgressTraitment)Source);

            System.Text.StringBuilder cmd = new System.Text.StringBuilder();
            // Because of DISTINCT, each (brand, brand name, supplier) triple appears once, reached
            // from the scanned code through code, critcode, critmod, modele, marque and
            // lienfourmarque.
            cmd.Append("SELECT DISTINCT marq.no_marque, marq.nom, lfm.no_fournisseur ");
            cmd.Append("FROM mvtcode AS t ");
            // Besides the exact code match filtered by RetourWhereArticle, Partiel adds type-2
            // codes equal to the scanned code minus its last character ("12345" also matches
            // "1234"), and PrologBase adds type-2 codes equal to calcodage(t.code).
            cmd.AppendFormat("LEFT JOIN code AS c ON ((c.code = t.code AND {0}){1}{2}) ", ConditionCode.RetourWhereArticle("c"), CtxFrontEnd.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (c.code = substr(t.code ,1 , length(btrim(t.code)) - 1) and c.type = 2)" : "", CtxFrontEnd.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(t.code) and c.type = 2)" : "");
            cmd.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            cmd.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            cmd.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            cmd.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            cmd.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
			// A null header becomes "" and single quotes are doubled, so "a'b" is sent as 'a''b'.
			cmd.AppendFormat("WHERE t.no_entmvtbar = '{0}' ", (No_Ent ?? "").Replace("'", "''"));

            SQLReader reader = new SQLReader(cmd.ToString());
            reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getF_DatasTraitment);
            reader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getF_TraitmentComplete);
            // No_Ent and Force travel with the reader and come back as ContextDatas[0] and [1].
            // This call returns without waiting for rows.
            reader.BeginExecute((Form)Source.GraphicsInvokeControl, No_Ent, Force);

            // WaitAny has no timeout, so this thread stays blocked until one of the handlers Sets
            // the event. Cacher is true only for the length of that wait.
            WaitHandle[] Handles = { this._AutoResetEvent };
            Source.Cacher = true;
            WaitHandle.WaitAny(Handles);
            Source.Cacher = false;
            // Holds whatever a handler wrote. On the error path nothing is written, so the
            // previous value is returned, which is "" on the first call.
            return _Commande;

            #endregion
        }


        /// <summary>
        /// Méthode contenant le résultat de la requète demandé.
        /// </summary>
        /// <param name="Reader">Lecteur de la source des données.</param>
        /// <param name="SqlDataResult">Résultat contenant le lecteur.</param>
        private void getF_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // Two maps keyed by brand number: the list of its supplier numbers, and its name,
            // which is stored once when the brand is first seen.
            Dictionary<string, List<string>> dicMarqueFournisseurs = new Dictionary<string, List<string>>();
            Dictionary<string, string> dicMarque = new Dictionary<string, string>();
            string sMarque = "";
            while (SqlDataResult.DataReader.Read())
            {
                // Checked on every row so that a cancel request can stop a long read.
                Reader.CancelCheck();
                // Rows without a brand, such as codes that matched no article through the left
                // joins, add nothing to either map.
                if (!SqlDataResult.DataReader.IsDBNull(0))
                {
                    sMarque = SqlDataResult.DataReader.GetString(0);
                    if (dicMarqueFournisseurs.ContainsKey(sMarque))
                        dicMarqueFournisseurs[sMarque].Add(SqlDataResult.DataReader.GetString(2));
                    else
                    {
                        List<string> valeurs = new List<string>();
                        valeurs.Add(SqlDataResult.DataReader.GetString(2));
                        dicMarqueFournisseurs.Add(sMarque, valeurs);
                        dicMarque.Add(sMarque, SqlDataResult.DataReader.GetString(1));
                    }
                }
            }
            // The layout [No_Ent, Force, brand→suppliers, brand→name] must match the indexes read
            // in getF_TraitmentComplete.
            object[] cdt = {((object[])Reader.ContextDatas)[0], ((object[])Reader.ContextDatas)[1], dicMarqueFournisseurs, dicMarque};
            ((ProgressTraitment)Reader).ContextReturnData = cdt;
        }

        /// <summary>
        /// Méthode de fin de traitement.
        /// </summary>
        /// <param name="Source">ProgressTraitment</param>
        /// <param name="Error">Exception</param>
        /// <param name="ExceptionHandled">Indique si l'exception à été gérée</param>
        private void getF_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Capture une exception qui ça peu faire dans le traitment qui peu provoquer blocage
                try
                {
                    // Unpacks the array built by getF_DatasTraitment; any cast failure falls into
                    // the catch below.
                    object[] cdt = (object[])((ProgressTraitment)Source).ContextReturnData;
                    string No_Ent = Convert.ToString(cdt[0]);
                    bool Force = Convert.ToBoolean(cdt[1]);
                    Dictionary<string, List<string>> dicMarqueFournisseurs = (Dictionary<string, List<string>>)cdt[2];
                    Dictionary<string, string> dicMarque = (Dictionary<string, string>)cdt[3];
                    // No brand was found for any scanned code; throwing goes through the catch,
                    // which releases the waiter before rethrowing.
                    if (dicMarqueFournisseurs.Count == 0)
                        throw new FENBEZO_Exception(0x100007D);

                    // A dialog is needed as soon as one brand has two or more suppliers. For
                    // example, {"12":["F1"], "15":["F2","F3"]} needs a choice for brand 15.
                    bool bSelectfourn = false;
                    foreach (KeyValuePair<string, List<string>> keyvalue in dicMarqueFournisseurs)
                    {
                        if (keyvalue.Value.Count > 1)
                        {
                            bSelectfourn = true;
                            break;
                        }
                    }

                    if (bSelectfourn == false)
                    {
                        // With No_Ent "42" and Force true this gives "MAJRETBAR 42 ON", with no
                        // supplier list.
                        string cmd = "MAJRETBAR " + No_Ent.ToString() + " ";
                        if (Force)
                            cmd += "ON";
                        else
                            cmd += "OFF";
                        _Commande = cmd;
                        _AutoResetEvent.Set();
                    }
                    else
                    {
                        // The dialog is shown without blocking and the event is not Set here;
                        // selectfourn_ApresParentReactive builds the command and releases the
                        // waiter when it closes.
                        SelectFournisseurs selectfourn =
                            new SelectFournisseurs(dicMarqueFournisseurs, dicMarque, No_Ent, Force);
                        selectfourn.ApresParentReactive += new EventHandler(selectfourn_ApresParentReactive);
                        selectfourn.Show((Form)Source.GraphicsInvokeControl);
                    }
                }
                catch
                {
                    // Released before rethrowing so that ReturnCommande does not block forever on
                    // a failed completion.
                    _AutoResetEvent.Set();
                    throw;
                }
            }
            else
            {
                // The query failed: the waiter is released and _Commande is left unchanged.
                _AutoResetEvent.Set();
            }
        }

        private void selectfourn_ApresParentReactive(object sender, EventArgs e)
        {
            try
            {
                // Only OK writes a command. Any other result leaves _Commande as it was, but the
                // finally block still releases the waiter.
                if (((Form)sender).DialogResult == DialogResult.OK)
                {
                    SelectFournisseurs selectfourn = (SelectFournisseurs)sender;
                    // The selected suppliers are formatted by GenerationINSansEspace and appended
                    // after ON or OFF, for example "MAJRETBAR 42 OFF " followed by that list.
                    string listFourn = StringSQL.GenerationINSansEspace(selectfourn.SelectedFournisseurs);
                    string cmd = "MAJRETBAR " + selectfourn.No_EntMvtBar.ToString() + " ";
                    if (selectfourn.Force_Update)
                        cmd += "ON " + listFourn;
                    else
                        cmd += "OFF " + listFourn;
                    _Commande = cmd;
                }
            }
            finally
            {
                _AutoResetEvent.Set();
            }
        }
        #endregion
    }
}
