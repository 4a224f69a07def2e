/*
 * Imports vouchers or cheques from a delimited file. Import turns each line into an _ImportBase
 * keyed by barcode in _DicBase, and Enregistrement later writes the collected entries inside one
 * transaction. Barcodes that already exist as matching codes in the database are skipped, and only
 * newly created vouchers are counted. Importer records the file name first, because every voucher
 * takes it as its label. A failure while saving rolls back the whole batch and reports zero
 * imported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using logger;
using LoadResources;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.Import;
using ralrifen_GestionStock.Metier.Vente;
using fenroLix.Common;
using norroZo;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
using GestionBase;
using fenroLix.Utilitaire;

namespace fenroLix.Importateur
{
    public class IChequeCad : Extracteur
    {
        /// <summary>
        /// One pending voucher. DateTime.MinValue on either date means the line gave no date.
        /// Import sets exactly one of Montant and P100, and the other stays null.
        /// </summary>
        protected class _ImportBase
        {
            public string Code_Barres = "";
            public DateTime DateEmis = DateTime.MinValue;
            public DateTime DateValidite = DateTime.MinValue;
            public string Libelle = "";
            public decimal? Montant = null;
            public decimal? P100 = null;
            public TType_Bon TypeBon = TType_Bon.Monétaire;
            public string CodeClient = "";
        }

        /// <summary>
        /// Keyed by the raw barcode. When a barcode appears on several lines, only the first line
        /// is kept and later ones are dropped without merging.
        /// </summary>
        protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();

        protected string _Libelle = "";
        protected DateTime _Date = DateTime.Now;

        public IChequeCad(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadPack.Translate("Importation de bons ou de chèques");
        }

        public override TImp TypeImport
        {
            get { return TImp.ChequeCad; }
        }

        /// <summary>
        /// Reads one parsed line into a new entry. The barcode is mandatory: an inactive barcode
        /// field and an active one with an empty column name raise the same error. Optional dates
        /// are parsed with the configured date format. The client code is kept as text and looked
        /// up at save time.
        /// </summary>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {            
            _ImportBase _Base = new _ImportBase();

            InfoChamp _CodeBarres = _InfoImportation[ChampDImportation.Ean];
            if (_CodeBarres.Actif)
            {
                if (_CodeBarres.Champ != "")
                {
                    _Base.Code_Barres = Ean(Ligne);
                }
                else
                {
                    throw new FENBEZO_Exception(0x1000067, new object[] { LoadPack.Translate("Code barres") });
                }
            }
            else
            {
                throw new FENBEZO_Exception(0x1000067, new object[] { LoadPack.Translate("Code barres") });
            }

            InfoChamp _InfoMontant = _InfoImportation[ChampDImportation.MontantBon];
            InfoChamp _InfoP100 = _InfoImportation[ChampDImportation.P100Bon];


            // Montant takes priority. If both the amount and the percentage fields are active,
            // only Montant is stored, so Enregistrement never sees both.
            if (_InfoMontant.Actif)
                _Base.Montant = _InfoMontant.ChampNumeric;
            else if(_InfoP100.Actif)
                _Base.P100 = _InfoP100.ChampNumeric;
            else
                throw new FENBEZO_Exception(0x1000067, new object[] { LoadPack.Translate("Montant") });
            

            InfoChamp _DateEmis = _InfoImportation[ChampDImportation.DateBonEmis];
            if (_DateEmis.Actif)
            {
                _Base.DateEmis = DeFormatDate(_DateEmis.Champ, OptionImportion.TypeDate);
            }

            InfoChamp _DateValidite = _InfoImportation[ChampDImportation.DateBonValidite];
            if (_DateValidite.Actif)
            {
                _Base.DateValidite = DeFormatDate(_DateValidite.Champ, OptionImportion.TypeDate);
            }

            InfoChamp _CodeClient = _InfoImportation[ChampDImportation.CodeClient];
            if (_CodeClient.Actif)
            {
                _Base.CodeClient = _CodeClient.Champ;
            }
            
            // The voucher type comes from the import options, not from the line, so all entries of
            // one file share it.
            _Base.TypeBon = (TType_Bon) _InfoImportation[OptionImportion.TChequeCad].Donnee;
            _Base.Libelle = _Libelle;
            if (!_DicBase.ContainsKey(_Base.Code_Barres))
            {
                _DicBase.Add(_Base.Code_Barres, _Base);
            }
        }

        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);

            _DicBase.Clear();
        }

        /// <summary>
        /// Writes the entries inside one transaction. The progress range is the entry count, and
        /// progress advances by one per entry whether or not a voucher is created.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicBase.Count, true);

            int _AddBon = 0;

            ContexteMetier.Transaction(true);
            
            try
            {
                foreach (_ImportBase _Base in _DicBase.Values)
                {
                    // Normalises the barcode before the existence check. It is fitted to the size
                    // of code.code, trimmed and stripped of leading zeros, so " 000123 " becomes
                    // "123". The normalised value replaces the stored one and is what gets saved.
                    _Base.Code_Barres = ContexteMetier.ALaBonneTaille(_Base.Code_Barres, "code", "code").Trim().TrimStart(new char[] { '0' });
                    // Single quotes are doubled so the code stays inside the SQL string literal.
                    // ConditionCode.RetourWhereBon adds the extra filter on the alias co.
                    string _Where = string.Format("SELECT count(*) FROM code AS co WHERE co.code = '{0}' AND ({1})", _Base.Code_Barres.Replace("'", "''"), ConditionCode.RetourWhereBon("co"));

                    if ((long)ContexteMetier.SQLReader(_Where) == 0)
                    {
                        MetierBon cBon = new MetierBon();

                        // A line with no issue date falls back to the current time. A missing
                        // validity date further down is simply not set.
                        if (_Base.DateEmis != DateTime.MinValue)
                        {
                            cBon.SetBonDateEmis(ContexteMetier, _Base.DateEmis);
                        }
                        else
                        {
                            cBon.SetBonDateEmis(ContexteMetier, DateTime.Now);
                        }

                        cBon.SetBonTypeBon(ContexteMetier, _Base.TypeBon);
                        if (_Base.Montant != null)
                        {
                            cBon.SetBonMontant((decimal)_Base.Montant);
                        }
                        else
                        {
                            // Reached only when Montant is null, in which case Import stored P100,
                            // so the cast has a value.
                            cBon.SetBonP100((decimal)_Base.P100);
                        }


                        // The currency comes from the user's default currency, never from the
                        // file.
                        cBon.SetBonNoMonnaies(Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.MonnaieDefaut));
                        cBon.SetBonLibelle(ContexteMetier.ALaBonneTaille(_Base.Libelle, "bon", "libelle"));

                        if (_Base.DateValidite != DateTime.MinValue)
                        {
                            cBon.SetBonDateValidite(_Base.DateValidite);
                        }

                        if (_Base.CodeClient != "")
                        {
                            // Finds the member owning the card whose code equals the client code.
                            // The client code is normalised like the barcode: trimmed, leading
                            // zeros removed and quotes doubled.
                            string _WhereCarte = string.Format("SELECT c.no_membre FROM carte AS c " +
                                                               "LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte) " +
                                                               "LEFT JOIN code AS co ON(co.no_code = cc.no_code) " +
                                                               "WHERE co.code = '{0}' AND ({1})", 
                                                                _Base.CodeClient.Trim().TrimStart(new char[] { '0' }).Replace("'", "''"), 
                                                                ConditionCode.RetourWhereClient("co"));

                            cBon.SetBonNoMembre((long?)ContexteMetier.SQLReader(_WhereCarte));
                        }

                        cBon.SetBonCode(ContexteMetier.ALaBonneTaille(_Base.Code_Barres, "code", "code"));

                        // _AddBon counts only vouchers created here. Barcodes already present are
                        // skipped without being counted.
                        cBon.Sauvegarde(ContexteMetier, false);
                        _AddBon++;
                    }

                    ContexteMetier.IncProgress(1);
                }

                ContexteMetier.Commit();
            }
            catch
            {
                // A failed batch is rolled back whole: no import is reported and the file is not
                // marked as done.
                ContexteMetier.RollBack();
                IExtracteur.Message(LoadPack.StringFormat("{0} bons d'importés", new object[] { 0 }));
                return;
            }
            
            // Only after a commit is the count of created vouchers reported and the result of
            // AddControlFile sent to the replicator.
            IExtracteur.Message(LoadPack.StringFormat("{0} bons d'importés", new object[] { _AddBon }));
            ContexteMetier.SendToReplicateur(AddControlFile());
        }

        /// <summary>
        /// Keeps the file name without its directory before base.Importer runs, so "C:\in\bons.csv"
        /// gives "bons.csv". Every voucher from this file is labelled with it.
        /// </summary>
        public override void Importer(string FileName, ContexteMetier ContexteMetier)
        {
            FileInfo _FI = new FileInfo(FileName);
            _Libelle = _FI.Name;

            base.Importer(FileName, ContexteMetier);
        }
    }
}
