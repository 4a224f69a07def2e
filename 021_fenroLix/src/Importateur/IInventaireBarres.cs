/*
 * Imports barcode inventory counts and groups the lines into inventory headers by shop, date and
 * label. TraitmentEntete may treat a line as a header that sets the date, shop or label for the
 * lines after it. Import stores each counted line in _DicBase, summing the quantities of identical
 * keys. Enregistrement sorts the entries so each group is contiguous, creates one header per group
 * through the replicator, and adds the remaining barcodes as inventory lines sent in batches.
 * Constructing the importer requires the inventory licence option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using logger;
using LoadResources;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.Import;
using fenroLix.Common;
using norroZo;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
using GestionBase;
using TemplateObjet.ParamsControl;
using fenroLix.Utilitaire;

namespace fenroLix.Importateur
{
    public class IInventaireBarres : Extracteur
    {
        /// <summary>
        /// One counted barcode line. Qte is 1 when the file has no quantity column, and NoMagasin
        /// is the shop the count belongs to.
        /// </summary>
        protected class _ImportBase
        {
            public string Code_Barres = "";
            public string Libelle = "";
            public DateTime Date = DateTime.MinValue;
            public int Qte;
            public StructNo NoMagasin;
        }

        /// <summary>
        /// The shop taken from the most recent header line. Import uses it when the line itself has
        /// no active shop column.
        /// </summary>
        private StructNo _StructMagasin;
        /// <summary>
        /// Keyed by "barcode-shopNo-date-label", so the same barcode in the same inventory has its
        /// quantities summed.
        /// </summary>
        protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();

        protected string _Libelle = "";
        /// <summary>
        /// The inventory date for the following lines. It holds the construction time until a line
        /// with an active date field updates it, so lines read before any header use that time.
        /// </summary>
        protected DateTime _Date = DateTime.Now;

        public IInventaireBarres(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadPack.Translate("Importation d'inventaire par code barres");
            // Without the inventory licence option the importer cannot be built, because the
            // constructor throws.
            if (UserParams.Licence.HaveOption(IOLicence.IOLicenceOptions.inventaire) == false)
            {
                throw new InvalidOperationException(LoadPack.Translate("L'importation d'inventaires est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."));
            }
        }

        public override TImp TypeImport
        {
            get { return TImp.Inventaire; }
        }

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

            InfoChamp _Qte = _InfoImportation[ChampDImportation.Qte];
            if (_Qte.Actif)
            {
                _Base.Qte = _Qte.ChampInt;
            }
            else
            {
                _Base.Qte = 1;
            }

            // Shop resolution order: the line's own shop column first, then the shop of the last
            // header, then the default _No_Magasin.
            string _No = "";
            if (_InfoImportation[ChampDImportation.Magasin].Actif)
            {
                _Base.NoMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref _No, _No_Magasin);
            }
            else if(_StructMagasin != null)
            {
                _Base.NoMagasin = _StructMagasin;
            }
            else
            {
                _Base.NoMagasin = new StructNo(_No_Magasin);
            }

            _Base.Date = _Date;
            _Base.Libelle = _Libelle;
            
            // Builds the grouping key. Barcode "123", shop 4, date ticks 637000000000000000 and
            // label "inv.csv" give "123-4-637000000000000000-inv.csv". Two lines with that key and
            // quantities 2 and 3 leave one entry of 5.
            _No = _Base.Code_Barres + "-" + _Base.NoMagasin.No.ToString() + "-" + _Base.Date.Ticks.ToString() + "-" + _Base.Libelle;
            if (!_DicBase.ContainsKey(_No))
            {
                _DicBase.Add(_No, _Base);
            }
            else
            {
                _DicBase[_No].Qte += _Base.Qte;
            }
        }

        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);

            _DicBase.Clear();
        }

        /// <summary>
        /// Decides whether a line is a header. With an active header tag field, only a line whose
        /// tag equals the lowercased tag option is a header: it updates the inventory date and shop
        /// and is not imported. Without that tag field, every line passed here refreshes the date
        /// and shop from its own active columns and is still imported.
        /// </summary>
        protected override void TraitmentEntete(ContexteMetier ContexteMetier, string Ligne)
        {
            bool _AddLigne = true;

            InfoChamp _InfoChampEnteteInv = _InfoImportation[ChampDImportation.TagEnteteInv];

            if (_InfoChampEnteteInv != null && _InfoChampEnteteInv.Actif)
            {
                // The option is lowercased before the comparison, so a configured tag "INV"
                // matches only a field reading exactly "inv".
                if (_InfoChampEnteteInv.Champ == _InfoImportation[OptionImportion.TagEnteteInv].String.ToLower())
                {
                    _AddLigne = false;

                    InfoChamp _InfoChampDateInv = _InfoImportation[ChampDImportation.DateInv];
                    if (_InfoChampDateInv.Actif)
                    {
                        _Date = DeFormatDate(_InfoChampDateInv.Champ, OptionImportion.TypeDate);
                    }
                    if(_InfoImportation[ChampDImportation.Magasin].Actif)
                    {
                        string _No = "";
                        _StructMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref _No, _No_Magasin);
                    }
                }
            }
            else
            {
                InfoChamp _InfoChampDateInv = _InfoImportation[ChampDImportation.DateInv];
                if (_InfoChampDateInv.Actif)
                {
                    _Date = DeFormatDate(_InfoChampDateInv.Champ, OptionImportion.TypeDate);
                }
                if (_InfoImportation[ChampDImportation.Magasin].Actif)
                {
                    string _No = "";
                    _StructMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref _No, _No_Magasin);
                }
            }

            // Label tags work the same way, independently of the date tag. A matching label line
            // sets _Libelle, replacing the file name, and is also kept out of the import.
            InfoChamp _InfoChampLibelleInv = _InfoImportation[ChampDImportation.TagLibelleInv];
            if (_InfoChampLibelleInv != null && _InfoChampLibelleInv.Actif)
            {
                if (_InfoChampLibelleInv.Champ == _InfoImportation[OptionImportion.TagLibelleInv].String.ToLower())
                {
                    _AddLigne = false;

                    InfoChamp _InfoChampLibelle = _InfoImportation[ChampDImportation.LibelleInv];
                    if (_InfoChampLibelle.Actif)
                    {
                        _Libelle = _InfoChampLibelle.Champ;
                    }
                }
            }
            else
            {
                InfoChamp _InfoChampLibelle = _InfoImportation[ChampDImportation.LibelleInv];
                if (_InfoChampLibelle.Actif)
                {
                    _Libelle = _InfoChampLibelle.Champ;
                }
            }

            if (_AddLigne)
            {
                // Lines that matched neither tag go through Import like ordinary data lines,
                // always with counter 0 here.
                Import(ContexteMetier, 0, Ligne);
            }
        }

        /// <summary>
        /// Sends the inventory to the replicator. The local _Date shadows the field and, together
        /// with _LibelleInv and _NoMag, tracks the current group.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicBase.Count, true);
                                    
            long? _NoEntInv = null;
            Instructions _Inst = new Instructions();

            string _LibelleInv = "";
            long? _NoMag = null;
            DateTime _Date = DateTime.MinValue;

            List<_ImportBase> _ArticleDate = new List<_ImportBase>();
            _ArticleDate.AddRange(_DicBase.Values);
            // Sorting by shop, then date, then label makes each group contiguous. A new group is
            // therefore detected when any of the three differs from the previous entry.
            _ArticleDate.Sort(delegate (_ImportBase x, _ImportBase y)
            {
                int _Return = ((long)x.NoMagasin.No).CompareTo((long)y.NoMagasin.No);
                if (_Return == 0)
                {
                    _Return = x.Date.CompareTo(y.Date);
                    if (_Return == 0)
                    {
                            _Return = x.Libelle.CompareTo(y.Libelle);
                    }
                }

                return _Return;
            });
            
            foreach (_ImportBase _Base in _ArticleDate)
            {
                // The barcode is fitted to the invcode column size. Leading zeros are kept here.
                _Base.Code_Barres = ContexteMetier.ALaBonneTaille(_Base.Code_Barres, "invcode", "code");
                if (_LibelleInv != _Base.Libelle || _NoMag != _Base.NoMagasin.No || _Date != _Base.Date)
                {
                    _LibelleInv = _Base.Libelle;
                    _NoMag = _Base.NoMagasin.No;
                    _Date = _Base.Date;
                    // Clearing the header number forces a new header for the new group.
                    _NoEntInv = null;
                }

                if (_NoEntInv == null)
                {
                    // The first entry of each group is carried inside the header instruction
                    // itself. This instruction is sent at once because every following line of the
                    // group needs the header's internal number, which the replicator returns.
                    Instruction _Inst2 = Add.EntInvBar(ContexteMetier.ALaBonneTaille(_Base.Libelle, "entinvbar", "libelle"),
                                                            "%nil%", _Base.NoMagasin.No.ToString(), _Base.Date,
                                                            _Base.Code_Barres, _Base.Qte);
                    IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", new object[] { _Base.Libelle }));
                    NoReturns _NoReturn = ContexteMetier.SendToReplicateur(_Inst2);
                    _NoEntInv = Convert.ToInt64(_NoReturn.ReturnNo_Interne("entinvbar"));
                }
                else
                {
                    // Later entries of the group refer to the header by its number. They can
                    // therefore stay buffered even after the next group's header has been sent.
                    _Inst.Add(Add.InvCode(_Base.Code_Barres, _Base.Qte, _NoEntInv.ToString()));

                    // The buffer is flushed once it holds more than 100 instructions, that is at
                    // 101.
                    if (_Inst.Count > 100)
                    {
                        ContexteMetier.SendToReplicateur(_Inst);
                        _Inst = new Instructions();
                    }
                }

                ContexteMetier.IncProgress(1);
            }

            // The control file instruction is appended to the last batch, so it goes out in the
            // same send as the remaining lines.
            _Inst.Add(AddControlFile());
            if (_Inst.Count > 0)
            {
                ContexteMetier.SendToReplicateur(_Inst);
            }
        }

        public override void Importer(string FileName, ContexteMetier ContexteMetier)
        {
            // The file name, without its directory, is the default inventory label until a label
            // line replaces it.
            FileInfo _FI = new FileInfo(FileName);
            _Libelle = _FI.Name;

            base.Importer(FileName, ContexteMetier);
        }
    }
}
