/*
 * Imports a barcode inventory file. Header lines set the current store, date and label, and each
 * data line becomes a barcode-and-quantity entry collected in _DicBase under a key built from
 * barcode, store, date and label. Init empties the dictionary before a run, and TraitmentEntete
 * fills the header state that Import then copies into each entry. Fin stops on errors and, in
 * graphical mode, calls Enregistrement. Enregistrement sorts the entries so each inventory is
 * contiguous, creates one inventory header per store/date/label group and sends the other barcodes
 * as batched detail rows. Importer sets the file name as the default label before the base import
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DalvaFen;
using RepGestionBase.Replication;
using TemplateObjet;
using mellaNia.Utilitaire;
using mellaNia.Common;
using TemplateObjet.ParamsControl;
using IOLicence;
using LoadResources;
using logger;

namespace mellaNia.Importateur
{
    public class IInventaireBarres: Extracteur
    {
        #region Class Données

        /// <summary>
        /// One aggregated inventory line. No_Magasin starts as "%nil%", the same marker used for
        /// _No_Magasin. Magasin receives whatever _CalculNo writes back through its ref parameter
        /// during Import.
        /// </summary>
        protected class _ImportBase
        {
            public string Code_Barres = "";
            public int Qte =0;
            public string No_Magasin = "%nil%";
            public DateTime Date = DateTime.MinValue;
            public string Libelle = "";
            public string Magasin = "";
        }
        #endregion
        #region Variable Privé

        /// <summary>
        /// Keyed by "barcode-store-date-label", so a barcode read twice for the same inventory adds its
        /// quantities instead of making a second entry.
        /// </summary>
        protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();
        /// <summary>
        /// Current inventory label. Importer sets it to the file name, a header label field
        /// replaces it when present, and Import copies it into every entry.
        /// </summary>
        protected string _Libelle = "";
        /// <summary>
        /// Current inventory date. It holds the construction time until a header supplies DateInv,
        /// and Init does not reset it.
        /// </summary>
        protected DateTime _Date = DateTime.Now;
        /// <summary>
        /// Store number used for data lines when the line itself has no active store field;
        /// TraitmentEntete sets it from the header.
        /// </summary>
        protected string _No_Magasin = "%nil%";

        #endregion
        #region Constructeur

        public IInventaireBarres(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) :base (IExtracteur, UserParams, OptionImp,No_Param_Referencier)
        {
            // Controle de l'autorisation de l'utilisation du module
           

            if (!UserParams.Licence.HaveOption(IOLicenceOptions.iPANIER_IMPORT_MAG_1))
            {
                // Construction fails when the licence lacks the inventory import option, so no
                // instance exists without that option.
                throw new InvalidOperationException(LoadPack.Translate("L'importation d'inventaires est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."));
            }
        }
        #endregion

        #region Redefinition
        public override TImp TypeImport
        {
            get { return TImp.Inventaire; }
        }
        /// <summary>
        /// Builds one entry from a data line and either adds it to _DicBase or adds its quantity to
        /// the existing entry with the same key.
        /// </summary>
        protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
        {
            _ImportBase Base = new _ImportBase();

            #region Assignation des données
            // The barcode is mandatory. An inactive field and an empty field value both raise the
            // same exception, so the line is not imported.
            InfoChamp InfoCB = _InfoImportation[ChampDImportation.Ean];

            if (InfoCB.Actif)
            {
                if (InfoCB.Champ != "")
                {
                    Base.Code_Barres= base.Ean(Ligne);
                }
                else
                {
                    throw new FENBEZO_Exception(16777319,LoadPack.Translate("Code barres"));
                }
            }
            else
            {
                throw new FENBEZO_Exception(16777319,LoadPack.Translate("Code barres"));
            }

			// Without a quantity column each read counts as 1. A file listing the same barcode
			// three times therefore yields quantity 3 after aggregation.
			InfoChamp InfoQ = _InfoImportation[ChampDImportation.Qte];
			if (InfoQ.Actif)
			{
			    Base.Qte = InfoQ.ChampInt;
			}
			else
			{
                Base.Qte = 1;
			}

            string Err = "";

            // Column description of the store code, which ALaBonneTaille uses to fit the read code
            // to that column before the lookup.
            DescriptionChamp dcm = _IExtracteur.InfoTables.ReturnObject("ref_magasin").Champs.ReturnObject("code_magasin");
            InfoChamp IM = _InfoImportation[ChampDImportation.Magasin];

            if (IM.Actif)
            {
                // When MagasinPolaris is off, the code is resolved through _CalculNo. An empty
                // result means no store number was found: pending _Instructions are sent and
                // cleared, and the line is dropped.
                if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == 0)
                {
                    ///Rattachage au magasin
                    Base.No_Magasin = _CalculNo(
                        Source,
                        ALaBonneTaille(IM.Champ, dcm),
                        _ErrMagasin,
                        _RMagasin,
                        ref _OpenMagasin,
                        ref Base.Magasin,
                        "ref_magasin",
                        "code_magasin",
                        LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                        ref Err);
                    
                    if (Base.No_Magasin == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    // Other store mode: lookup through NoMagasin. An empty result drops the line
                    // without sending anything.
                    Base.No_Magasin = NoMagasin(Source, ALaBonneTaille(IM.Champ, dcm));
                    if(Base.No_Magasin=="")
                        return;
                }
            }
            else
            {
                // No store column on the line, so the store taken from the header is used.
                Base.No_Magasin = _No_Magasin;
            }

            Base.Date = _Date;
            Base.Libelle = _Libelle;

            // Err is reused as the dictionary key: barcode, store, date and label of the inventory.
            Err = Base.Code_Barres + '-' + Base.No_Magasin + '-' + Base.Date.Ticks + '-' + Base.Libelle;
            
            // Example: barcode 123 read with quantity 2 and then 5 for the same store, date and
            // label leaves one entry with quantity 7. The same barcode under another label makes a
            // separate entry.
            if (!_DicBase.ContainsKey(Err))
            {
                _DicBase.Add(Err, Base);
            }
            else
            {
                // Same barcode in the same inventory: only the quantity is added.
                _DicBase[Err].Qte += Base.Qte;
            }
            #endregion
        }

        /// <summary>
        /// Resets the progress display to one file-processing step and empties _DicBase, so entries
        /// from a previous run are not saved again.
        /// </summary>
        protected override void Init(TemplateObjet.ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(
                new ProgressStep(
                LoadResources.LoadPack.Translate("Importation d'inventaire par code barres"), 
                LoadResources.LoadPack.Translate("Traitement du fichier"),
                false));
            Source.Stats.Invalidate();
             IExtracteur.Message(LoadResources.LoadPack.Translate("Importation d'inventaire par code barres"));

            _DicBase.Clear();
        }

        /// <summary>
        /// Any counted error cancels the run by clearing _ToBeContinue. Otherwise only graphical
        /// mode saves here.
        /// </summary>
        protected override void Fin(TemplateObjet.ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique)
            {
                Enregistrement(Source);
            }
        }

        /// <summary>
        /// A line counts as a header only when the tag field is active and its value equals the
        /// configured tag in lower case; such a line sets the date and store and is not imported.
        /// When the tag field is null or inactive, the same date and store fields are read from
        /// this line and the line is still imported as data.
        /// </summary>
        protected override void TraitmentEntete(TemplateObjet.ProgressTraitment Source, string Ligne)
        {
            #region Traitement des données se trouvant dans l'entête du fichier
            bool importer = true;
                InfoChamp InfoTBEB = _InfoImportation[mellaNia.Common.ChampDImportation.TagEnteteInv];
            if (InfoTBEB != null && InfoTBEB.Actif)
            {
                if (InfoTBEB.Champ == _InfoImportation[mellaNia.Common.OptionImportion.TagEnteteInv].String.ToLower())
                {
                    importer = false;
                    InfoChamp InfoDBEB = _InfoImportation[mellaNia.Common.ChampDImportation.DateInv];

                    if (InfoDBEB.Actif)
                    {
                        _Date = DeFormatDate(InfoDBEB.Champ, mellaNia.Common.OptionImportion.TypeDate);
                    }

                    string Err = "";

                    InfoChamp IM = _InfoImportation[ChampDImportation.Magasin];

                    if (IM.Actif)
                    {
                        DescriptionChamp dcm = _IExtracteur.InfoTables.ReturnObject("ref_magasin").Champs.ReturnObject("code_magasin");

                        if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == 0)
                        {
                            // IM.Champ is passed by ref, so _CalculNo can write into the field
                            // value itself.
                            _No_Magasin = _CalculNo( 
                            Source,
                            ALaBonneTaille(IM.Champ, dcm),
                            _ErrMagasin,
                            _RMagasin,
                            ref _OpenMagasin,
                            ref IM.Champ,
                            "ref_magasin",
                            "code_magasin",
                            LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                            ref Err);
                        }
                        else
                        {
                            _No_Magasin = NoMagasin(Source, ALaBonneTaille(IM.Champ, dcm));
                        }
                    }

                }
            }
            else
            {
                InfoChamp InfoDBEB = _InfoImportation[mellaNia.Common.ChampDImportation.DateInv];

                if (InfoDBEB.Actif)
                {
                    _Date = DeFormatDate(InfoDBEB.Champ, mellaNia.Common.OptionImportion.TypeDate);
                }

                string Err = "";

                InfoChamp IM = _InfoImportation[ChampDImportation.Magasin];

                if (IM.Actif)
                {
                    DescriptionChamp dcm = _IExtracteur.InfoTables.ReturnObject("ref_magasin").Champs.ReturnObject("code_magasin");

                    if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == 0)
                    {
                        _No_Magasin = _CalculNo(
                        Source,
                        ALaBonneTaille(IM.Champ, dcm),
                        _ErrMagasin,
                        _RMagasin,
                        ref _OpenMagasin,
                        ref IM.Champ,
                        "ref_magasin",
                        "code_magasin",
                        LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                        ref Err);
                    }
                    else
                    {
                        _No_Magasin = NoMagasin(Source, ALaBonneTaille(IM.Champ, dcm));
                    }
                }
            }
            
                // The label follows the same rule with its own tag. A matching label tag also
                // marks the line as header-only, so a line matching either tag is not imported.
                InfoTBEB = _InfoImportation[mellaNia.Common.ChampDImportation.TagLibelleInv];

            if (InfoTBEB != null && InfoTBEB.Actif)
            {
                if (InfoTBEB.Champ == _InfoImportation[mellaNia.Common.OptionImportion.TagLibelleInv].String.ToLower())
                {
                    importer = false;
                    InfoChamp InfoDBEB = _InfoImportation[mellaNia.Common.ChampDImportation.LibelleInv];

                    if (InfoDBEB.Actif)
                    {
                        _Libelle = InfoDBEB.Champ;
                    }
                }
            }
            else
            {
                InfoChamp InfoDBEB = _InfoImportation[mellaNia.Common.ChampDImportation.LibelleInv];

                if (InfoDBEB.Actif)
                {
                    _Libelle = InfoDBEB.Champ;
                }
            }
            
            // Import receives 0 as the line counter.
            if (importer)
                Import(Source, 0, Ligne);

            #endregion
        }

        /// <summary>
        /// Writes the aggregated entries: one EntInvBar header per store/date/label group, then
        /// InvCode detail rows linked to that header's internal number.
        /// </summary>
        public override void Enregistrement(TemplateObjet.ProgressTraitment Source)
        {
            #region Enregistrement dans la base de données
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(
               new ProgressStep(
               LoadResources.LoadPack.Translate("Importation d'inventaire par code barres"),
               LoadResources.LoadPack.Translate("Ecriture dans la base"),
               true));


            // Progress is sized on the number of dictionary entries, one tick per entry.
            Source.Stats.ChangeToStep(0, _DicBase.Count);

            Source.Stats.Invalidate();

            InfoTable EntTable = _IExtracteur.InfoTables.ReturnObject("entinvbar");
            InfoTable CodeTable = _IExtracteur.InfoTables.ReturnObject("invcode");
            DescriptionChamp LibelleChamp = EntTable.Champs.ReturnObject("libelle");
            DescriptionChamp CodeChamp = CodeTable.Champs.ReturnObject("code");
            
            // Internal number of the inventory header currently being filled; an empty value means
            // the next entry must create a new header.
            string No_Interne = "";

            Instructions Inst_Qte = new RepGestionBase.Replication.Instructions();

            // These locals shadow the fields of the same name and track the store, date and label
            // of the current group.
            string _Libelle = "";
            string _Magasin = "";
            DateTime _Date = DateTime.MinValue;

            List<_ImportBase> LstBase = new List<_ImportBase>();

            LstBase.AddRange(_DicBase.Values);

            // Entries are sorted by store, then date, then label so that entries of one inventory
            // are adjacent. The loop below detects a new inventory only by comparing with the
            // previous entry, so without this sort one inventory would get several headers.
            LstBase.Sort(
                delegate(_ImportBase x, _ImportBase y)
                {
                    int r=x.No_Magasin.CompareTo(y.No_Magasin);

                    if(r==0)
                    {
                        r=x.Date.CompareTo(y.Date);
                        if(r==0)
                        {
                            r=x.Libelle.CompareTo(y.Libelle); 
                        }
                    }
                    return r;
                });

            foreach (_ImportBase IB in LstBase)
            {
                // The barcode is fitted to the size of the invcode code column.
                IB.Code_Barres = ALaBonneTaille(IB.Code_Barres, CodeChamp);

                // A change in any of the three group values starts a new inventory.
                if (_Libelle != IB.Libelle || _Magasin != IB.No_Magasin || _Date != IB.Date)
                {
                    _Libelle = IB.Libelle;
                    _Magasin = IB.No_Magasin;
                    _Date = IB.Date;

                    No_Interne = "";
                }
                
                // The first entry of a group is sent alone, with its barcode and quantity inside
                // EntInvBar, because the reply gives the internal number that the following
                // InvCode rows need as their parent.
                if (No_Interne == "")
                {
                    Instruction I = GestionBase.Add.EntInvBar(IB.Libelle,"%nil%", IB.No_Magasin, IB.Date, IB.Code_Barres,IB.Qte);

                    IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création de : {0}", IB.Libelle));

                    Reponse R = _IExtracteur.SendToReplicateur(Source, I);

                    No_Interne = R.ReturnNo_Interne("entinvbar");
                }
                else
                {
                    Inst_Qte.Add(GestionBase.Add.InvCode(IB.Code_Barres, IB.Qte, No_Interne));

                    // Batches are flushed once they exceed 20, that is at 21 rows. For example, 50
                    // detail rows go out as 21, 21, then the last 8 together with the control
                    // file.
                    if (Inst_Qte.Count > 20)
                    {
                        _IExtracteur.SendToReplicateur(Source, Inst_Qte);
                        Inst_Qte.Clear();
                    }
                }
                Source.Stats.CurrentNbMade += 1;
            }

            // The control-file instruction goes out with the last batch.
            Inst_Qte.Add(AddControlFile());

            if (Inst_Qte.Count > 0)
            {
                _IExtracteur.SendToReplicateur(Source, Inst_Qte);
            }
            #endregion
        }


        /// <summary>
        /// The file name, extension included, becomes the default inventory label before the base
        /// import reads any line, so a header label can still replace it.
        /// </summary>
        public override void Importer(string FileName, ProgressTraitment Source)
        {
            System.IO.FileInfo FI = new System.IO.FileInfo(FileName);

            _Libelle = FI.Name;

            base.Importer(FileName, Source);

        }

        #endregion
    }
}
