/*
 * Builds the update command for a reception header, picking its verb from the header's operation
 * type. ReturnCommande first reads the entrecbar flag synchronously as an OpRec, then runs an
 * asynchronous brand/supplier query over reccode and blocks on _AutoResetEvent.
 * getF_DatasTraitment groups suppliers by brand, and getF_TraitmentComplete either writes the
 * command straight away or opens SelectFournisseurs, whose close handler writes it. Purchase and
 * transfer headers produce MAJRECBAR; order headers produce MAJRECCDEBAR and never show the
 * supplier dialog. Each completion branch must Set the event once to release the caller.
 */
using System;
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
    public class MAJReceptionX : MiseAJourBar
    {
        #region Variables privées

        // Commande reçu
        private string _Commande = "";
        /// <summary>
        /// Unsignaled at first. ReturnCommande blocks on it until one completion branch Sets it;
        /// the auto-reset makes it ready for the next header.
        /// </summary>
        private AutoResetEvent _AutoResetEvent = new AutoResetEvent(false);

        #endregion

        #region Surcharge MiseAJourBar

        protected override string TypeFichier { get { return LoadResources.LoadPack.Translate("de réception"); } }

        /// <summary>
        /// Méthode arrivée de commande.
        /// </summary>
        /// <param name="Source">ProgressTraitment</param>
        /// <param name="No_Ent">Numéro d'entête</param>
        /// <param name="Force">force le chargement du fichier</param>
        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            #region Détermination du type de traitement de la réception (achat / commande)

            // Juste pour prendre l'univers en compte
            ContexteFrontEnd CtxFrontEnd = new ContexteFrontEnd((ProgressTraitment)Source);

            // The header number is quoted with single quotes doubled and null treated as "".
            // Execute runs synchronously, so the flag is known before the main query starts.
            SQLDirectReader readOpRec = new SQLDirectReader(SGBDM.ListeConnexions, string.Format("SELECT flag FROM entrecbar WHERE no_entrecbar = '{0}'", (No_Ent ?? "").Replace("'", "''")));
            readOpRec.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);
            readOpRec.Execute((ProgressTraitment)Source);
            // The integer stored by read_DatasTraitment is unboxed here as OpRec.
            OpRec OpRecBar = (OpRec)readOpRec.ContextReturnData;

            #endregion

            #region Traitment Java

            StringBuilder cmd = new StringBuilder();
            cmd.Append("SELECT DISTINCT marq.no_marque, marq.nom, lfm.no_fournisseur ");
            cmd.Append("FROM reccode AS t ");
			// Same join as for movements: an exact code filtered by RetourWhereArticle, plus, when
			// Partiel is set, a type-2 code equal to the scanned code minus its last character,
			// and, when PrologBase is set, a type-2 code equal to calcodage(t.code).
			cmd.AppendFormat("LEFT JOIN code AS c ON ((c.code = t.code AND {0}){1}{2}) ", ConditionCode.RetourWhereArticle("c"), CtxFrontEnd.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (c.code = substr(t.code ,1 , length(btrim(t.code)) - 1) and c.type = 2)" : "", CtxFrontEnd.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(t.code) and c.type = 2)" : "");
            cmd.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            cmd.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            cmd.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            cmd.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            cmd.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            // Filters on the reception header rather than a movement header, with the same quote
            // doubling as above.
            cmd.AppendFormat("WHERE t.no_entrecbar = '{0}' ", (No_Ent ?? "").Replace("'", "''"));

            SQLReader reader = new SQLReader(cmd.ToString());
            reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getF_DatasTraitment);
            reader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getF_TraitmentComplete);
            // OpRecBar is passed as a third context value so that it comes back as
            // ContextDatas[2]; the call returns before any row is read.
            reader.BeginExecute((Form)Source.GraphicsInvokeControl, No_Ent, Force, OpRecBar);

            WaitHandle[] Handles = { this._AutoResetEvent };
            Source.Cacher = true;
            // Blocks with no timeout until a handler Sets the event; Cacher is true only during
            // the wait.
            WaitHandle.WaitAny(Handles);
            Source.Cacher = false;
            // A handler has written the command, or, after a failed query, the previous value is
            // still there ("" on first use).
            return _Commande;

            #endregion
        }
        private void read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Only the first row is used; when there is none, ContextReturnData is not assigned
            // here.
            if (SqlDataResult.DataReader.Read())
            {
                Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(0);
            }
        }
        /// <summary>
        /// Méthode contenant le résultat de la requète demandé.
        /// </summary>
        /// <param name="Reader">Lecteur de la source des données.</param>
        /// <param name="SqlDataResult">Résultat contenant le lecteur.</param>
        private void getF_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // Maps keyed by brand number: its distinct suppliers (the query is DISTINCT), and its
            // name, stored once.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> dicMarqueFournisseurs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            System.Collections.Generic.Dictionary<string, string> dicMarque = new System.Collections.Generic.Dictionary<string, string>();
            string sMarque = "";
            while (SqlDataResult.DataReader.Read())
            {
                // Lets a cancel request stop the read between rows.
                Reader.CancelCheck();
                // Codes that reach no brand through the left joins are skipped.
                if (!SqlDataResult.DataReader.IsDBNull(0))
                {
                    sMarque = SqlDataResult.DataReader.GetString(0);
                    if (dicMarqueFournisseurs.ContainsKey(sMarque))
                        dicMarqueFournisseurs[sMarque].Add(SqlDataResult.DataReader.GetString(2));
                    else
                    {
                        System.Collections.Generic.List<string> valeurs = new System.Collections.Generic.List<string>();
                        valeurs.Add(SqlDataResult.DataReader.GetString(2));
                        dicMarqueFournisseurs.Add(sMarque, valeurs);
                        dicMarque.Add(sMarque, SqlDataResult.DataReader.GetString(1));
                    }
                }
            }
            // Layout [No_Ent, Force, brand→suppliers, brand→name, OpRec]; OpRec sits last, at
            // index 4.
            object[] cdt = { ((object[])Reader.ContextDatas)[0], ((object[])Reader.ContextDatas)[1], dicMarqueFournisseurs, dicMarque, ((object[])Reader.ContextDatas)[2] };
            Reader.ContextReturnData = cdt;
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
                    // Indexes must follow the layout built in getF_DatasTraitment; a cast failure
                    // goes to the catch below.
                    object[] cdt = Source.ContextReturnDatas;
                    string No_Ent = Convert.ToString(cdt[0]);
                    bool Force = Convert.ToBoolean(cdt[1]);
                    OpRec OpRecBar = (OpRec)cdt[4];
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> dicMarqueFournisseurs = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>)cdt[2];
                    System.Collections.Generic.Dictionary<string, string> dicMarque = (System.Collections.Generic.Dictionary<string, string>)cdt[3];
                    // No brand behind any scanned code: throwing reaches the catch, which releases
                    // the waiter first.
                    if (dicMarqueFournisseurs.Count == 0)
                        throw new FENBEZO_Exception(0x100007D);

                    // Set as soon as any brand has more than one supplier, for example brand "15"
                    // with ["F2","F3"].
                    bool bSelectfourn = false;
                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> keyvalue in dicMarqueFournisseurs)
                    {
                        if (keyvalue.Value.Count > 1)
                        {
                            bSelectfourn = true;
                            break;
                        }
                    }

                    // Order receptions skip the dialog even when a brand has several suppliers.
                    if (bSelectfourn == false || OpRecBar == OpRec.Commande)
                    {
                        string cmd = "";
                        // Any other OpRec value leaves the prefix empty, so only "ON " or "OFF "
                        // is appended.
                        switch (OpRecBar)
                        {
                            case OpRec.Achat:
                            case OpRec.Transfert:
                                cmd = "MAJRECBAR " + No_Ent.ToString() + " ";
                                break;
                            case OpRec.Commande:
                                // With No_Ent "42", Commande and Force false this gives
                                // "MAJRECCDEBAR 42 OFF ".
                                cmd = "MAJRECCDEBAR " + No_Ent.ToString() + " ";
                                break;
                        }

                        if (Force)
                            cmd += "ON ";
                        else
                            cmd += "OFF ";
                        _Commande = cmd;
                        _AutoResetEvent.Set();
                    }
                    else
                    {
                        // OpRecBar is passed to the dialog so that the close handler can pick the
                        // verb again from selectfourn.OpRec.
                        SelectFournisseurs selectfourn =
                            new SelectFournisseurs(dicMarqueFournisseurs, dicMarque, No_Ent, Force, OpRecBar);
                        selectfourn.ApresParentReactive += new EventHandler(selectfourn_ApresParentReactive);
                        // Shown without blocking; the event stays unsignaled until
                        // selectfourn_ApresParentReactive runs.
                        selectfourn.Show((Form)Source.GraphicsInvokeControl);
                    }
                }
                catch
                {
                    // Releases the waiting ReturnCommande before rethrowing, so an exception
                    // cannot leave it blocked.
                    _AutoResetEvent.Set();
                    throw;
                }
            }
            else
            {
                // The query reported an error: the caller is released and _Commande keeps its
                // previous value.
                _AutoResetEvent.Set();
            }
        }

        private void selectfourn_ApresParentReactive(object sender, EventArgs e)
        {
            try
            {
                // Only an OK close writes a new command; the finally still releases the waiter
                // otherwise.
                if (((Form)sender).DialogResult == DialogResult.OK)
                {
                    SelectFournisseurs selectfourn = (SelectFournisseurs)sender;
                    // The formatted list of chosen suppliers is appended after ON or OFF.
                    string listFourn = StringSQL.GenerationINSansEspace(selectfourn.SelectedFournisseurs);
                    string cmd = "";
                    switch (selectfourn.OpRec)
                    {
                        case OpRec.Achat:
                        case OpRec.Transfert:
                            // For example, Achat, header 42 and Force true give "MAJRECBAR 42 ON "
                            // followed by the supplier list.
                            cmd = "MAJRECBAR " + selectfourn.No_EntMvtBar.ToString() + " ";
                            break;
                        case OpRec.Commande:
                            cmd = "MAJRECCDEBAR " + selectfourn.No_EntMvtBar.ToString() + " ";
                            break;
                    }
                    if (selectfourn.Force_Update)
                        cmd += "ON " + listFourn;
                    else
                        cmd += "OFF " + listFourn;
                    _Commande = cmd;
                }
            }
            finally
            {
                // Runs on every close, including a cancelled dialog or an exception, so the caller
                // always resumes.
                _AutoResetEvent.Set();
            }
        }
        #endregion
    }
}
