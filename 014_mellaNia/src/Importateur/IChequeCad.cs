/*
 * Reads a file of vouchers or cheques one row at a time and buffers each row by barcode, then
 * writes the new ones to the database in one transaction. Importer records the file name first,
 * because Import copies it into every row as the voucher label. Init empties the buffer before the
 * rows are read. Import fills the buffer. Fin calls Enregistrement only when no row raised an
 * error and the extractor's Graphique flag is true. A successful save ends by sending a control
 * file to the replicator.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ralrifen_GestionStock.Metier;
using System.IO;
using RepGestionBase;
using RepMetier;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.Metier.Vente;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionBase.Replication;
using mellaNia.Common;
using DalvaFen;
using LoadResources;
using logger;
using RepClient.API;
using mellaNia.Utilitaire;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Import de bons ou de chèques
    /// </summary>
    public class IChequeCad : Extracteur
    {
        /// <summary>
        /// Holds one parsed row. DateEmis and DateValidite keep DateTime.MinValue when the file
        /// gives no date, and Enregistrement reads that value as "absent". Import sets only one of
        /// Montant or P100.
        /// </summary>
        protected class _ImportBase
        {
            public string Code_Barres = "";
            public decimal? Montant = null;
            public decimal? P100 = null;
            public DateTime DateEmis = DateTime.MinValue;
            public DateTime DateValidite = DateTime.MinValue;
            public string Libelle = "";
            public TType_Bon TypeBon = TType_Bon.Bon;
            public string CodeClient = "";

            public _ImportBase()
            { }
        }
        /// <summary>
        /// Keyed by the barcode exactly as read, before any trimming. When a barcode repeats, the
        /// first row wins and later rows are dropped without a message.
        /// </summary>
        protected Dictionary<string, _ImportBase > _DicBase = new Dictionary<string,_ImportBase>();

        protected string _Libelle = "";
        protected DateTime _Date = DateTime.Now;
        protected string _No_Magasin = "%nil%";

        public IChequeCad(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) :
            base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
        {
        }

        /// <summary>
        /// Donne le type import
        /// </summary>
        public override TImp TypeImport
        {
            get
            {
                return TImp.ChequeCad;
            }
        }
        #region Import
        /// <summary>
        /// Turns one line into an _ImportBase and buffers it. A missing barcode column or a missing
        /// amount column throws, so the row goes no further.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            _ImportBase I = new _ImportBase();

            // The barcode is mandatory. The field must be active and mapped to a non-empty column.
            InfoChamp Info = _InfoImportation[ChampDImportation.Ean];
            if (Info.Actif)
            {
                if(Info.Champ != "")                
                  I.Code_Barres = Ean(Ligne);
                else 
                    throw new FENBEZO_Exception((int)Erreur.E_ChampNonDefini, LoadPack.Translate("Code barres"));
            }
            else throw new FENBEZO_Exception((int)Erreur.E_ChampNonDefini, LoadPack.Translate("Code barres"));

            // A fixed amount takes priority over a percentage. P100 is read only when MontantBon
            // is inactive.
            InfoChamp InfoM = _InfoImportation[ChampDImportation.MontantBon];
            InfoChamp InfoP = _InfoImportation[ChampDImportation.P100Bon];
            if (InfoM.Actif) I.Montant = InfoM.ChampNumeric;
            else if (InfoP.Actif) I.P100 = InfoP.ChampNumeric;
            else throw new FENBEZO_Exception((int)Erreur.E_ChampNonDefini, LoadPack.Translate("Montant"));

            InfoChamp Info2 = _InfoImportation[ChampDImportation.DateBonEmis];
            if (Info2.Actif) I.DateEmis = DeFormatDate(Info2.Champ, OptionImportion.TypeDate);

            Info2 = _InfoImportation[ChampDImportation.DateBonValidite];
            if (Info2.Actif) I.DateValidite = DeFormatDate(Info2.Champ, OptionImportion.TypeDate);

            Info2 = _InfoImportation[ChampDImportation.CodeClient];
            if (Info2.Actif) I.CodeClient = Info2.Champ;

            // The voucher type comes from an import option, not from the line, so every row of a
            // file gets the same type.
            I.TypeBon = (TType_Bon)_InfoImportation[OptionImportion.TChequeCad].Donnee;
            // _Libelle is the file name that Importer stored before the base import ran.
            I.Libelle = _Libelle;

            // Keeps the first row for a barcode and ignores duplicates.
            if (!_DicBase.ContainsKey(I.Code_Barres))
                _DicBase.Add(I.Code_Barres, I);
        }
        #endregion

        /// <summary>
        /// Resets progress to a single indeterminate step and empties the buffer, so a previous
        /// run's rows are never saved again.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation de bons ou de chèques"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();

            IExtracteur.Message(LoadPack.Translate("Importation de bons ou de chèques"));

            _DicBase.Clear();
        }

        protected override void Fin(ProgressTraitment Source)
        {
            // Any counted error cancels the save of the whole file.
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique == true)
                Enregistrement(Source);
        }

        #region Enregistrement
        /// <summary>
        /// Saves every voucher whose barcode is not already known, inside one transaction. Any
        /// exception rolls back the whole batch, reports no import and skips replication.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            ContexteMetier cm = _IExtracteur.CreateContexteMetier(Source);

            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation de bons ou de chèques"), LoadPack.Translate("Ecriture dans la base"), true));

            // The step total counts every buffered row, including rows that are later skipped
            // because the barcode already exists.
            Source.Stats.ChangeToStep(0, _DicBase.Count);

            Source.Stats.Invalidate();

            InfoTable TBon = _IExtracteur.InfoTables.ReturnObject("bon");
            InfoTable TCode = _IExtracteur.InfoTables.ReturnObject("code");
            DescriptionChamp Libelle = TBon.Champs.ReturnObject("libelle");
            DescriptionChamp Code = TCode.Champs.ReturnObject("code");

            int CptImp = 0;

            // Every insert shares this transaction, so one failure rolls back the whole batch.
            cm.Transaction(true);
            try
            {
                foreach (_ImportBase I in _DicBase.Values)
                {
                    // Cuts the barcode to the width of code.code, trims it and strips leading
                    // zeros. For example, "000123 " becomes "123". The same stripped form is used
                    // for the existence check and for the stored code.
                    I.Code_Barres = ALaBonneTaille(I.Code_Barres,Code).Trim().TrimStart(new char[]{'0'});

                    // Counts existing voucher codes equal to this barcode. Quotes are doubled so
                    // they stay inside the SQL literal.
                    string Q = string.Format("SELECT count(*) FROM code AS co WHERE co.code = '{0}' AND ({1})",
                         I.Code_Barres.Replace("'", "''"), ConditionCode.RetourWhereBon("co"));
                    if ((long)cm.SQLReader(Q) == 0L)
                    {

                        // Without a date of issue, the voucher is dated now. Montant is written
                        // when present; otherwise P100 is written.
                        MetierBon Bon = new MetierBon();
                        // Date du Bon
                        if (I.DateEmis != DateTime.MinValue)
                            Bon.SetBonDateEmis(cm,I.DateEmis);
                        else
                            Bon.SetBonDateEmis(cm,DateTime.Now);

                        // The currency is always the user's default currency. The label is cut to
                        // the width of bon.libelle. A validity date is set only when the row had
                        // one.
                        Bon.SetBonTypeBon(cm, I.TypeBon);

                        // Montant du Bon
                        if (I.Montant != null)
                            Bon.SetBonMontant((decimal)I.Montant);
                        else
                            Bon.SetBonP100((decimal)I.P100);

                        // Monnaie
                        Bon.SetBonNoMonnaies(Convert.ToInt64(cm.UserParams.LocalComportement.MonnaieDefaut));

                        // Libellé
                        Bon.SetBonLibelle(ALaBonneTaille(I.Libelle, Libelle));

                        // Date fin
                        if (I.DateValidite != DateTime.MinValue)
                            Bon.SetBonDateValidite(I.DateValidite);

                        // Links the voucher to a member by looking up a client card code, with
                        // leading zeros stripped as for the barcode.
                        if (I.CodeClient != "")
                        {

                            string Requete = string.Format("SELECT c.no_membre FROM carte AS c " +
                    "LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte) " +
                    "LEFT JOIN code AS co ON(co.no_code = cc.no_code) " +
                    "WHERE co.code = '{0}' AND ({1})", I.CodeClient.Trim().TrimStart(new char[]{'0'}).Replace("'", "''"), ConditionCode.RetourWhereClient("co"));

                            Bon.SetBonNoMembre((long?)cm.SQLReader(Requete));
                        }

                        // Cut again to the column width, because stripping only shortens the
                        // value.
                        Bon.SetBonCode(ALaBonneTaille(I.Code_Barres, Code));
                        Bon.Sauvegarde(cm, false);

                        CptImp++;
                    }
                    // Progress advances for every row, whether it was saved or skipped.
                    Source.Stats.CurrentNbMade++;
                }
                cm.Commit();
            }
            catch (Exception e)
            {
                // On failure nothing is kept. The log gets the exception, the import reports zero
                // vouchers, the run stops and replication is not sent.
                cm.Logs.Warning(e.ToString());
                cm.RollBack();
                _ToBeContinue = false;
                IExtracteur.Message(LoadPack.StringFormat("{0} bons d'importés", 0));
                return;
            }

            // CptImp counts only the vouchers actually saved.
            IExtracteur.Message(LoadPack.StringFormat("{0} bons d'importés", CptImp));

            _IExtracteur.SendToReplicateur(Source, AddControlFile());

        }
        #endregion

        public override void Importer(string FileName, ProgressTraitment Source)
        {
            FileInfo f = new FileInfo(FileName);
            // Must run before base.Importer, because Import reads _Libelle for every row.
            _Libelle = f.Name;
            base.Importer(FileName, Source);
        }

    }
}
