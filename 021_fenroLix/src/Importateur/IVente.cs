/*
 * Reads a sales import file line by line into an in-memory tree, then writes that tree to the
 * database as sale days and debits. The tree groups data by store and date (EntVente), then by
 * till (EntCaisse), then by debit keyed by tag (DebitVente), and each debit holds its detail lines
 * (DetailVente) and payments (RegVente). TraitmentEntete sends each line to the header, debit,
 * detail or payment handler. These handlers share _Key, _Caisse and _Tag, which point at the
 * current header, till and debit, so a debit line must follow its header, and detail and payment
 * lines must follow their debit. Init must run before any line is read, because it creates the
 * dictionary the handlers fill. Enregistrement then walks the tree, finds or creates each sale
 * day, skips debits that already exist, and saves the new ones with their details, payments and
 * client cards.
 */
using System;
using System.Collections.Generic;
using logger;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using norroZo.TemplateComplements;
using ralrifen_GestionStock;
using evroBex;
using torbeZo;
using TemplateObjet.SystemCaches;
using ralrifen_iCatalog;


namespace fenroLix.Importateur
{
    /// <summary>
    /// Import is left empty here, so the work for each line is done in TraitmentEntete, and the
    /// database writes are done in Enregistrement.
    /// </summary>
    public class IVente : Utilitaire.Extracteur
    {


        /// <summary>
        /// Number of the current till inside the current header. It is 0 when the header line has
        /// no till field, and a debit line with its own till field can change it.
        /// </summary>
        int _Caisse = 0;
        Dictionary<string, EntVente> _EntVente; // Key = N°magasin-date -> Entete de la vente
        /// <summary>
        /// Key of the current header in _EntVente. It stays empty until a header line has been
        /// read, and the debit, detail and payment handlers refuse lines while it is empty.
        /// </summary>
        string _Key = "";
        /// <summary>
        /// Key of the current debit inside the current till. It is cleared at the start of each
        /// debit line, so detail and payment lines are refused when the last debit line failed its
        /// cashier lookup.
        /// </summary>
        string _Tag = "";
        /// <summary>
        /// When true, each saved detail line is marked so that saving the sale does not change
        /// stock.
        /// </summary>
        bool _SansModifStock = false;
        /// <summary>
        /// Sub-family used for a detail line when the import gives no sub-family. Enregistrement
        /// uses it to add an article when the line has no EAN.
        /// </summary>
        long? _No_Sous_Famille = null;
        /// <summary>
        /// Fallback for the cashier of a debit and for the seller of a detail line when neither is
        /// given or resolved.
        /// </summary>
        long? _No_Vendeur = null;
        /// <summary>
        /// Number of distinct debits added by _ImportDebit. Enregistrement uses it to size the
        /// progress bar.
        /// </summary>
        int _CptDebit = 0;
        /// <summary>
        /// Stores the fallback sub-family, seller and stock option. All other settings, including
        /// the currency forcing, go to the base Extracteur.
        /// </summary>
        public IVente(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, Common.OptionImp OptionImp, long No_Param_Referencier, long No_Sous_Famille, long No_Vendeur, 
            bool ForcerMonnaies, long No_Monnaies,
            bool SansModifStock) 
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, null, ForcerMonnaies, No_Monnaies)
        {
            _No_Sous_Famille = No_Sous_Famille;
            _No_Vendeur = No_Vendeur;
            _SansModifStock = SansModifStock;
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des ventes");
        }

        public override Common.TImp TypeImport
        {
            get { return Common.TImp.Vente; }
        }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, String Ligne)
        {
        }

        /// <summary>
        /// Decides which handlers a line feeds. For each of the four kinds (header, debit, detail,
        /// payment), if its marker field is active, the handler runs only when the field's text
        /// equals the configured type code in lower case. If the marker field is inactive, the
        /// handler runs on every line. With all four markers inactive, one line runs header, debit,
        /// detail and payment in that order, so a single line can carry a whole one-item sale.
        /// </summary>
        protected override void TraitmentEntete(ContexteMetier ContexteMetier, String Ligne)
        {
            Common.InfoChamp ChampEntlig = _InfoImportation[Common.ChampDImportation.EntVte];
            if (ChampEntlig != null && ChampEntlig.Actif)
            {
                // The configured code is lowered but the field text is not, so a marker read as
                // "E" does not match a configured "E".
                if (ChampEntlig.Champ == _InfoImportation[Common.OptionImportion.TypeEntVte].String.ToLower())
                {
                    _ImportEntete(ContexteMetier, Ligne);
                }
            }
            else
            {
                _ImportEntete(ContexteMetier, Ligne);
            }

            Common.InfoChamp ChampDebvte = _InfoImportation[Common.ChampDImportation.DebVte];
            if (ChampDebvte != null && ChampDebvte.Actif)
            {
                if (ChampDebvte.Champ == _InfoImportation[Common.OptionImportion.TypeDebVte].String.ToLower())
                {
                    _ImportDebit(ContexteMetier, Ligne);
                }
            }
            else
            {
                _ImportDebit(ContexteMetier, Ligne);
            }

            Common.InfoChamp ChampDetvte = _InfoImportation[Common.ChampDImportation.DetVte];
            if (ChampDetvte != null && ChampDetvte.Actif)
            {
                if (ChampDetvte.Champ == _InfoImportation[Common.OptionImportion.TypeDetVte].String.ToLower())
                {
                    _ImportDetail(ContexteMetier, Ligne);
                }
            }
            else
            {
                _ImportDetail(ContexteMetier, Ligne);
            }

            Common.InfoChamp ChampRegvte = _InfoImportation[Common.ChampDImportation.RegVte];
            if (ChampRegvte != null && ChampRegvte.Actif)
            {
                if (ChampRegvte.Champ == _InfoImportation[Common.OptionImportion.TypeRegVte].String.ToLower())
                {
                    _ImportReglement(ContexteMetier, Ligne);
                }
            }
            else
            {
                _ImportReglement(ContexteMetier, Ligne);
            }
        }

        /// <summary>
        /// Builds the header for a line, registers it under the store and date key, and makes the
        /// line's till current. A missing store, a missing date field, or a till outside 0 to 9999
        /// stops the line with an exception.
        /// </summary>
        private void _ImportEntete(ContexteMetier ContexteMetier, String Ligne)
        {
            EntVente OEntVte = new EntVente();

            string valeur = "";
            // Takes the store from the line, or falls back to _No_Magasin. Its code is then read
            // from the store cache by number.
            OEntVte.NoMagasin = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Magasin, ref valeur, _No_Magasin);
            if (OEntVte.NoMagasin == null) throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Magasin"));
            OEntVte.Code_Magasin = ContexteMetier.UserParams.SystemCache.Magasins.GetByNo(OEntVte.NoMagasin.No, true).Code;

            Common.InfoChamp lChamp = _InfoImportation[Common.ChampDImportation.DateVte];
            if (lChamp.Actif)
            {
                OEntVte.Date_Vte = DeFormatDate(lChamp.Champ, Common.OptionImportion.TypeDate);
            }
            else
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Date de ventes"));
            }

            // The key is the store number, a hyphen, and the date in the current culture's short
            // date pattern, for example "12-" followed by that date. A later header with the same
            // store and date reuses the first entry, and the new object is dropped.
            _Key = string.Format("{0}-{1:d}", OEntVte.NoMagasin.No, OEntVte.Date_Vte);
            if (!_EntVente.ContainsKey(_Key))
            {
                _EntVente.Add(_Key, OEntVte);
            }

            // With no till field, the till is 0. Convert.ToInt32 throws on text that is not a
            // number, before the range check below runs.
            lChamp = _InfoImportation[Common.ChampDImportation.Caisse];
            if (lChamp.Actif)
            {
                _Caisse = Convert.ToInt32(lChamp.Champ);
                if (!_EntVente[_Key].DCaisse.ContainsKey(_Caisse))
                {
                    EntCaisse OCaisse = new EntCaisse();
                    OCaisse.Caisse = Convert.ToInt32(lChamp.Champ);
                    _EntVente[_Key].DCaisse.Add(_Caisse, OCaisse);
                }
            }
            else
            {
                _Caisse = 0;
                if (!_EntVente[_Key].DCaisse.ContainsKey(_Caisse))
                {
                    EntCaisse OCaisse = new EntCaisse();
                    OCaisse.Caisse = 0;
                    _EntVente[_Key].DCaisse.Add(_Caisse, OCaisse);
                }
            }
            if (_EntVente[_Key].DCaisse[_Caisse].Caisse < 0 || _EntVente[_Key].DCaisse[_Caisse].Caisse > 9999)
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.StringFormat("Caisse {0} non supporté par le systéme", _EntVente[_Key].DCaisse[_Caisse].Caisse));
            }
        }

        /// <summary>
        /// Registers a debit (ticket) under the current header and till, and makes it current
        /// through _Tag. A line seen before any header is reported and skipped.
        /// </summary>
        private void _ImportDebit(ContexteMetier ContexteMetier, String Ligne)
        {
            if (_Key == "")
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
                return;
            }
            Common.InfoChamp lChamp = _InfoImportation[Common.ChampDImportation.CaisseDebit];
            // A till field on the debit line overrides the header's till. Without it, the debit
            // goes to the till left by the last header or debit line.
            if (lChamp.Actif)
            {
                _Caisse = Convert.ToInt32(lChamp.Champ);
                if (!_EntVente[_Key].DCaisse.ContainsKey(_Caisse))
                {
                    EntCaisse OCaisse = new EntCaisse();
                    OCaisse.Caisse = Convert.ToInt32(lChamp.Champ);
                    _EntVente[_Key].DCaisse.Add(_Caisse, OCaisse);
                }
            }
            if (_EntVente[_Key].DCaisse[_Caisse].Caisse < 0 || _EntVente[_Key].DCaisse[_Caisse].Caisse > 9999)
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.StringFormat("Caisse {0} non supporté par le systéme", _EntVente[_Key].DCaisse[_Caisse].Caisse));
            }
            // Cashier comes from the line's seller code when that field is active, otherwise from
            // the constructor's default. Quotes are doubled before the code is placed into the
            // _RVendeur query text.
            long? No_Caissier = _No_Vendeur;
            lChamp = _InfoImportation[Common.ChampDImportation.Caisier];
            if (lChamp.Actif)
            {
                No_Caissier = (long?)ContexteMetier.SQLReader(string.Format(_RVendeur, ContexteMetier.ALaBonneTaille(lChamp.Champ, "vendeur", "code_vendeur").Replace("'", "''")));
                if (No_Caissier == null)
                {
                    // Clearing the tag makes the following detail and payment lines of this debit
                    // get refused, instead of being added to the previous debit.
                    _Tag = "";
                    MessageErr(LoadResources.LoadPack.StringFormat("Le code vendeur {0} n'existe pas", ContexteMetier.ALaBonneTaille(lChamp.Champ, "vendeur", "code_vendeur")));
                    return;
                }
            }

            string CodeClient = "";
            string Nom = "";
            string Prenom = "";
            string Libelle = "";
            lChamp = _InfoImportation[Common.ChampDImportation.CodeClient];
            if (lChamp.Actif)
            {
                CodeClient = lChamp.Champ;
            }
            lChamp = _InfoImportation[Common.ChampDImportation.NomClient];
            if (lChamp.Actif)
            {
                Nom = ContexteMetier.ALaBonneTaille(lChamp.Champ, "membre", "nom");
            }
            lChamp = _InfoImportation[Common.ChampDImportation.PrenomClient];
            if (lChamp.Actif)
            {
                Prenom = ContexteMetier.ALaBonneTaille(lChamp.Champ, "membre", "prenom");
            }
            lChamp = _InfoImportation[Common.ChampDImportation.LibelleVente];
            if (lChamp.Actif)
            {
                Libelle = ContexteMetier.ALaBonneTaille(lChamp.Champ, "ligvte", "libelle");
            }

            Common.InfoChamp ChampTag = _InfoImportation[Common.ChampDImportation.TagVente];
            Common.InfoChamp ChampN_Debit = _InfoImportation[Common.ChampDImportation.Code_debit];
            _Tag = "";
            long? n_debit = null;
            DebitVente ODebit = new DebitVente();
            // The debit number packs two parts: the first part fills the low 14 bits and the
            // second is shifted left by 14. With the two-part format, "7-3" gives 7 + (3 << 14) =
            // 7 + 49152 = 49159, and "7" gives 7. Without it, "5" gives 5 << 14 = 81920.
            if (ChampN_Debit.Actif)
            {
                if (_InfoImportation[Common.OptionImportion.DebFormat].TBool == Common.TBool.True)
                {
                    String[] lvaleur = ChampN_Debit.Champ.Split('-');
                    if (lvaleur.Length > 1)
                    {
                        n_debit = Convert.ToInt64(lvaleur[0]) + (Convert.ToInt64(lvaleur[1]) << 14);
                    }
                    else
                    {
                        n_debit = Convert.ToInt64(lvaleur[0]);
                    }
                }
                else
                {
                    n_debit = Convert.ToInt64(ChampN_Debit.Champ) << 14;
                }
                // Default tag built from the date as yyyy-MM-dd, the store code, the till and the
                // packed number. For example, store code 4, till 2 and number 49159 give
                // "<date>-4-2-49159".
                _Tag = string.Format("{0:yyyy-MM-dd}-{1}-{2}-{3}", _EntVente[_Key].Date_Vte, _EntVente[_Key].Code_Magasin,
                    _EntVente[_Key].DCaisse[_Caisse].Caisse, n_debit);
            }
            // An active tag field replaces the generated tag, even when a debit number was also
            // given.
            if (ChampTag.Actif)
            {
                _Tag = ContexteMetier.ALaBonneTaille(ChampTag.Champ, "ligvte", "tag");
            }
            // A repeated tag keeps the first debit's client, cashier and label. The later line
            // still makes that debit current, so its details and payments are added to it.
            if (!_EntVente[_Key].DCaisse[_Caisse].ListDebit.ContainsKey(_Tag))
            {
                ODebit.CodeClient = CodeClient.Trim().TrimStart('0');
                ODebit.N_Debit = n_debit;
                ODebit.Nom = Nom.Trim();
                ODebit.Prenom = Prenom.Trim();
                ODebit.No_Caissier = No_Caissier;
                ODebit.Libelle = Libelle;
                ODebit.tagvte = _Tag;

                _EntVente[_Key].DCaisse[_Caisse].ListDebit.Add(_Tag, ODebit);
                _CptDebit++;
            }
            // With neither a debit number nor a tag field giving a tag, the line ends with an
            // exception.
            if (_Tag == "")
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Tag du ticket"));
            }
        }

        /// <summary>
        /// Adds one sold item to the current debit. It needs both a header and a debit, and
        /// otherwise reports the line and skips it.
        /// </summary>
        private void _ImportDetail(ContexteMetier ContexteMetier, String Ligne)
        {
            if (_Key == "")
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
                return;
            }
            if (_Tag == "")
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
                return;
            }
            DetailVente ODetail = new DetailVente();
            Common.InfoChamp lChamp = _InfoImportation[Common.ChampDImportation.Ean];
            // The EAN is read from the whole line by the base Ean method, and only when the field
            // is active and not empty. An empty EAN makes Enregistrement add the item by
            // sub-family instead.
            if (lChamp.Actif)
            {
                if (lChamp.Champ != "")
                {
                    ODetail.Ean13 = Ean(Ligne);
                }
                else ODetail.Ean13 = "";
            }
            else ODetail.Ean13 = "";
            string valeur = "";
            ODetail.NoSousFamille = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Groupe3, ref valeur, _No_Sous_Famille);

            // An unknown seller code reports an error and drops only this detail line. The debit
            // stays current for the lines that follow.
            lChamp = _InfoImportation[Common.ChampDImportation.Vendeur];
            if (lChamp.Actif)
            {
                ODetail.No_Vendeur = (long?)ContexteMetier.SQLReader(string.Format(_RVendeur, ContexteMetier.ALaBonneTaille(lChamp.Champ, "vendeur", "code_vendeur").Replace("'", "''")));
                if (ODetail.No_Vendeur == null)
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Le code vendeur {0} n'existe pas", ContexteMetier.ALaBonneTaille(lChamp.Champ, "vendeur", "code_vendeur")));
                    return;
                }
            }

            // Quantity is required. Without an active field, the line fails with an exception.
            lChamp = _InfoImportation[Common.ChampDImportation.Qte];
            if (lChamp.Actif)
            {
                ODetail.Qte = lChamp.ChampInt;
            }
            else
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Quantité"));
            }

            Common.InfoChamp ChampCodePromo = _InfoImportation[Common.ChampDImportation.codepromo];
            if (ChampCodePromo.Actif)
            {
                ODetail.CodePromo = ChampCodePromo.Champ;
            }

            Common.InfoChamp ChampPA = _InfoImportation[Common.ChampDImportation.PA];
            if (ChampPA.Actif)
            {
                ODetail.Pamp = ChampPA.ChampNumeric;
            }
            Common.InfoChamp ChampPVU = _InfoImportation[Common.ChampDImportation.PVU];
            if (ChampPVU.Actif)
            {
                ODetail.PVU = ChampPVU.ChampNumeric;
            }
            Common.InfoChamp ChampPVT = _InfoImportation[Common.ChampDImportation.PVT];
            if (ChampPVT.Actif)
            {
                ODetail.PVT = ChampPVT.ChampNumeric;
            }
            // When the price option is true, amounts come in hundredths, so 1250 becomes 12.50.
            // Only active fields are scaled, and the decimal division keeps the cents.
            if ( ((Common.TBool)_InfoImportation[Common.OptionImportion.TypeDePrix].Donnee) == Common.TBool.True)
            {
                if (ChampPA.Actif)
                {
                    ODetail.Pamp = ODetail.Pamp / 100;
                }
                if (ChampPVU.Actif)
                {
                    ODetail.PVU = ODetail.PVU / 100;
                }
                if (ChampPVT.Actif)
                {
                    ODetail.PVT = ODetail.PVT / 100;
                }
            }

            // Time of day is parsed with Convert.ToDateTime using the current culture. Without the
            // field it stays at DateTime.MinValue.
            lChamp = _InfoImportation[Common.ChampDImportation.Heure];
            if (lChamp.Actif)
            {
                ODetail.Heure = Convert.ToDateTime(lChamp.Champ);
            }

            _EntVente[_Key].DCaisse[_Caisse].ListDebit[_Tag].ListDetail.Add(ODetail);
        }

        /// <summary>
        /// Adds one payment to the current debit, with the same header and debit checks as detail
        /// lines.
        /// </summary>
        private void _ImportReglement(ContexteMetier ContexteMetier, String Ligne)
        {
            if (_Key == "")
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
                return;
            }
            if (_Tag == "")
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", Ligne));
                return;
            }

            RegVente ORegVente = new RegVente();
            Common.InfoChamp ChampRg = _InfoImportation[Common.ChampDImportation.MontantRg];
            if (ChampRg.Actif) ORegVente.Rg = ChampRg.ChampNumeric;

            Common.InfoChamp ChampCode_Devise = _InfoImportation[Common.ChampDImportation.DeviseRg];
            if (ChampCode_Devise.Actif) ORegVente.Devise = ChampCode_Devise.ChampNumeric;

            // Payment amount and currency value use the same hundredths rule as prices, so 5000
            // becomes 50.00.
            if (((Common.TBool)_InfoImportation[Common.OptionImportion.TypeDePrix].Donnee) == Common.TBool.True)
            {
                 if (ChampCode_Devise.Actif)
                {
                    ORegVente.Devise = ORegVente.Devise / 100;
                }
                 if (ChampRg.Actif)
                {
                    ORegVente.Rg = ORegVente.Rg / 100;
                }
            }

            Common.InfoChamp ChampNomDevise = _InfoImportation[Common.ChampDImportation.Devise];
            if (ChampNomDevise.Actif) ORegVente.NomDevise = ChampNomDevise.Champ.ToLower();

            Common.InfoChamp ChampeDateDif = _InfoImportation[Common.ChampDImportation.DateRg];
            // An empty date leaves DateDif at MinValue, and Enregistrement turns that into no
            // deferred date.
            if (ChampeDateDif.Actif && ChampeDateDif.Champ != "") ORegVente.DateDif = DeFormatDate(ChampeDateDif.Champ, Common.OptionImportion.TypeDate);

            Common.InfoChamp ChampeTypeReg = _InfoImportation[Common.ChampDImportation.Rg];
            // Payment type is lowered here, and lowered again when it is passed to AddModReg.
            if (ChampeTypeReg.Actif) ORegVente.TypeReg = ChampeTypeReg.Champ.ToLower();

            Common.InfoChamp ChampeTypeOReg = _InfoImportation[Common.ChampDImportation.TypeRg];
            // The numeric text is cast straight to ComportementReglement, so any integer is
            // accepted as a value of the enum.
            if (ChampeTypeOReg.Actif) ORegVente.OReg = (ComportementReglement)Convert.ToInt32(ChampeTypeOReg.Champ);

            _EntVente[_Key].DCaisse[_Caisse].ListDebit[_Tag].ListReg.Add(ORegVente);
        }

        /// <summary>
        /// Starts a new run with an empty header dictionary and a zero debit count. Without this
        /// call, the first header line would fail on a null dictionary.
        /// </summary>
        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _EntVente = new Dictionary<String, EntVente>();
            _CptDebit = 0;
        }

        /// <summary>
        /// Writes every collected debit. For each till that has debits, it finds or creates the
        /// sale day, checks each debit against existing lines by tag and then by number, creates
        /// the debits that do not exist yet, and finally sends a control file to the replicator.
        /// Progress advances once per debit, whether it was created or skipped.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _CptDebit, true);
            // In school mode, only a warning is shown and nothing is written, even though the
            // progress bar has already been sized.
            if (ContexteMetier.ModeEcoleCaisse == true)
            {
                _IExtracteur.Warning(LoadResources.LoadPack.Translate("Mode école activé l'importation de ventes est impossible"));
                return;
            }
            Common.InfoChamp ChampMagasin = _InfoImportation[Common.ChampDImportation.Magasin];

            int CptGroupe = 0;
            Common.InfoChamp ChampSousFamille = _InfoImportation[Common.ChampDImportation.Groupe3];
            if (_InfoImportation[Common.OptionImportion.RFSPolaris].TBool == Common.TBool.True)
            {
                if (ChampSousFamille.Actif)
                {
                    CptGroupe += 1;
                }
            }
            else
            {
                Common.InfoChamp ChampFamillePolaris = _InfoImportation[Common.ChampDImportation.Groupe0];
                Common.InfoChamp ChampSousFamillePolaris = _InfoImportation[Common.ChampDImportation.Groupe1];
                Common.InfoChamp ChampSousFamilleccessitePolaris = _InfoImportation[Common.ChampDImportation.Groupe2];
                if (ChampFamillePolaris.Actif)
                {
                    CptGroupe += 1;
                }
                if (ChampSousFamillePolaris.Actif)
                {
                    CptGroupe += 1;
                }
                if (ChampSousFamilleccessitePolaris.Actif)
                {
                    CptGroupe += 1;
                }
                if (ChampSousFamille.Actif)
                {
                    CptGroupe += 1;
                }
            }

            foreach (EntVente entvte in _EntVente.Values)
            {
                foreach (EntCaisse ec in entvte.DCaisse.Values)
                {
                    // A till without debits creates no sale day.
                    if (ec.ListDebit.Count > 0)
                    {
                        long? no_entvte = null;
                        // Looks for an existing sale day by store, till and date. The delegate
                        // keeps the number and reports an error when that day is closed, but
                        // loading goes on.
                        ContexteMetier.SQLReader(string.Format("SELECT no_entvte, cloture FROM entvte WHERE no_magasin = '{0}' AND caisse = '{1}' AND date_vte = '{2}' ",
                            entvte.NoMagasin.No,
                            ec.Caisse,
                            StringSQL.FormatSQLDate(entvte.Date_Vte)),
                            delegate(SQLReaderResult data)
                            {
                                no_entvte = data.DataReader.GetInt64(0);
                                if (data.DataReader.GetBoolean(1)) MessageErr(LoadResources.LoadPack.StringFormat("Journée de vente du {0:d} du magasin {1} de la caisse {2} est clôturée ", entvte.Date_Vte, entvte.Code_Magasin, ec.Caisse));
                            });
                        // A missing day is created and saved first, so that its number exists for
                        // the duplicate queries and debits below. An existing day is loaded. Both
                        // paths pass the recovery option.
                        if (no_entvte == null)
                        {
                            ec.MetierJourneeVente = MetierJourneeVente.CreateMetierJourneeVente(ContexteMetier, entvte.Date_Vte, Convert.ToInt64(entvte.NoMagasin.No), (short)ec.Caisse,
                                true, true, false, ((Common.TBool)_InfoImportation[Common.OptionImportion.Recuperation].Donnee) == Common.TBool.True);
                            ec.MetierJourneeVente.Sauvegarde(ContexteMetier, true);
                            no_entvte = ec.MetierJourneeVente.GetEntVteNoEntVte();
                        }
                        else
                        {
                            ec.MetierJourneeVente = MetierJourneeVente.LoadEntVte(ContexteMetier, (long)no_entvte, true, true, ((Common.TBool)_InfoImportation[Common.OptionImportion.Recuperation].Donnee) == Common.TBool.True);
                        }
                        foreach (DebitVente DVente in ec.ListDebit.Values)
                        {
                            int Cpt = 0;
                            int NbMoDe = 0;
                            String Req = "";
                            long? TvteExiste = null;
                            // First duplicate check: any existing sale line carrying the same tag,
                            // searched across all days.
                            if (DVente.tagvte != "")
                            {
                                Req = string.Format("SELECT no_ligvte FROM ligvte WHERE tag = '{0}'", DVente.tagvte.Replace("'", "''"));
                                TvteExiste = (long?)ContexteMetier.SQLReader(Req);
                            }
                            if (TvteExiste == null && DVente.N_Debit != null)
                            {
                                // When the low 14 bits are zero, only the high part is compared by
                                // masking with -16384, which is ~16383. For example, 81920 matches
                                // any stored number from 81920 to 98303 in that day. Otherwise the
                                // whole number must match.
                                if ((DVente.N_Debit & 16383) == 0)
                                {
                                    Req = string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = '{0}' AND n_debit & {2} = '{1}'",
                                        ec.MetierJourneeVente.GetEntVteNoEntVte(),
                                        DVente.N_Debit, -16384L);
                                }
                                else
                                {
                                    Req = string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = '{0}' AND n_debit = '{1}'",
                                        ec.MetierJourneeVente.GetEntVteNoEntVte(),
                                        DVente.N_Debit, -16384L);
                                }
                                TvteExiste = (long?)ContexteMetier.SQLReader(Req);
                            }
                            // Only debits with no match are created. Matches are skipped silently,
                            // but they still count toward progress.
                            if (TvteExiste == null)
                            {
                                if (DVente.No_Caissier == null) DVente.No_Caissier = _No_Vendeur;
                                MetierDebit ODebit = ec.MetierJourneeVente.CreateDebit(ContexteMetier, Convert.ToInt64(DVente.No_Caissier), false);
                                // A client code other than "" or "0" is attached as a card. When
                                // no card is found, a client is created with the imported name,
                                // the day's store and date, the default country and, if
                                // configured, the default card type. The card is then attached
                                // again.
                                if (DVente.CodeClient != "" && DVente.CodeClient != "0")
                                {
                                    ODebit.AddCarte(ContexteMetier, null, null, null, DVente.CodeClient);
                                    if (!ODebit.IsCarte())
                                    {
                                        // Carte inconnue : création du client
                                        MetierClient OClient = MetierClient.CreateClient(ContexteMetier);
                                        OClient.SetMembreNom(DVente.Nom);
                                        OClient.SetMembrePrenom(DVente.Prenom);
                                        OClient.SetFamilleClientNoMagasin(ec.MetierJourneeVente.GetEntVteNoMagasin());
                                        OClient.SetFamilleClientDateCreate(ec.MetierJourneeVente.GetEntVteDateVte());
                                        OClient.SetAdressesNoPays(Convert.ToInt64(_UserParams.LocalComportement.PaysDefaut));
                                        OClient.SetCodeBarre(DVente.CodeClient);
                                        if (ContexteMetier.UserParams.LocalComportement.OptionClient.CarteDefaut != "")
                                        {
                                            OClient.SetNoTypeCarte(Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.OptionClient.CarteDefaut));
                                        }
                                        OClient.Sauvegarde(ContexteMetier, false);
                                        ODebit.AddCarte(ContexteMetier, null, null, null, DVente.CodeClient);
                                    }
                                }
                                if (DVente.tagvte != "")
                                {
                                    ODebit.SetLigVteTag(DVente.tagvte);
                                }
                                ODebit.SetLigVteLibelle(DVente.Libelle);

                                ODebit.AddCarte(ContexteMetier, null, null, null, DVente.CodeClient);

                                // Ajouter les détails de la ventes
                                foreach (DetailVente DTVente in DVente.ListDetail)
                                {
                                    MetierDebit.DetVte OTeteVte = null;
                                    // With an EAN, the article is added by its code. Without one,
                                    // it is added by sub-family. Both calls ask for a quantity of
                                    // 1, which the imported quantity then replaces.
                                    if (DTVente.Ean13 != "")
                                    {
                                        OTeteVte = ODebit.AddDetail(ContexteMetier, DTVente.Ean13, piu_GestionStock.QueVeuxTu.TAction.SaisieTexte, 1);
                                    }
                                    else
                                    {
                                        OTeteVte = ODebit.AddDetail(ContexteMetier, Convert.ToInt64(DTVente.NoSousFamille.No), 1, null, null);
                                    }
                                    ODebit.SetLigVteHeure(DTVente.Heure);

                                    // A detail line with no resolved seller takes the
                                    // constructor's default seller.
                                    if (DTVente.No_Vendeur == null) DTVente.No_Vendeur = _No_Vendeur;
                                    OTeteVte.SetVendeur(ContexteMetier, Convert.ToInt64(DTVente.No_Vendeur));

                                    // Imported cost, unit price, quantity and total replace
                                    // whatever AddDetail put in these fields.
                                    OTeteVte.PAMP = DTVente.Pamp;
                                    OTeteVte.PV = DTVente.PVU;
                                    OTeteVte.QT_Vte = DTVente.Qte;
                                    OTeteVte.PVT = DTVente.PVT;
                                    // A line marked as already applied (maj = 2) leaves the
                                    // article's stock as it is when the sale is saved.
                                    if (_SansModifStock) OTeteVte.Maj = OpMaj.Totale;
                                    // The promo code only matters when the article is on sale or
                                    // promotion: "s" gives SoldeMag, "r" gives Remarque, and any
                                    // other code, including an empty one, gives Promotion. All
                                    // other lines are Normal.
                                    if (OTeteVte.IsSoldeOrPromo)
                                    {
                                        switch (DTVente.CodePromo.ToLower())
                                        {
                                            case "s":
                                                OTeteVte.Statut = StatutVte.SoldeMag;
                                                break;
                                            case "r":
                                                OTeteVte.Statut = StatutVte.Remarque;
                                                break;
                                            case "p":
                                                OTeteVte.Statut = StatutVte.Promotion;
                                                break;
                                            default:
                                                OTeteVte.Statut = StatutVte.Promotion;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        OTeteVte.Statut = StatutVte.Normal;
                                    }
                                    Cpt++;
                                }

                                // Ajouter les règlements de la ventes
                                MetierDebit.ModReg OModReg;
                                foreach (RegVente DRregVente in DVente.ListReg)
                                {
                                    // Each payment is added by its lowered type and amount. A
                                    // DateDif still at MinValue becomes null.
                                    OModReg = ODebit.AddModReg(DRregVente.TypeReg.ToLower(), DRregVente.Rg);
                                    OModReg.SetDevise(DRregVente.Devise);
                                    OModReg.Date_Dif = DRregVente.DateDif != DateTime.MinValue ? DRregVente.DateDif : (DateTime?)null;
                                    OModReg.Rg = DRregVente.Rg;

                                    NbMoDe++;
                                }
                                // A failed save is logged as a warning, and the loop moves on to
                                // the next debit. If InfoVente itself throws, that error is
                                // ignored so that the warning is still logged, without the info.
                                try
                                {
                                    ODebit.SetNomLogiciel(IExtracteur.NomImportation);
                                    ODebit.Sauvegarde(ContexteMetier, true);
                                }
                                catch (Exception lEx)
                                {
                                    string Info = "";
                                    try
                                    {
                                        Info = ODebit.InfoVente().ToString();
                                    }
                                    catch { }
                                    ContexteMetier.Logs.Warning(lEx, "<br/>" + Info);
                                }
                            }
                            ContexteMetier.IncProgress(1);
                        }
                    }
                }
            }
            // Runs after every store, till and debit has been processed, and sends one control
            // file with the sale-day priority.
            ContexteMetier.SendToReplicateur(AddControlFile(), Constantes.RepPriorities.JourneeDeVente, Constantes.JobTypes.NomTransfert);
        }

        /// <summary>
        /// One sale header per store and date, holding its tills.
        /// </summary>
        private class EntVente
        {
            public ralrifen_GestionStock.StructNo NoMagasin;
            /// <summary>
            /// Store code from the cache, used in generated tags and in messages.
            /// </summary>
            public int Code_Magasin;
            public DateTime Date_Vte = DateTime.MinValue;
            public Dictionary<Int32, EntCaisse> DCaisse = new Dictionary<int, EntCaisse>(); // Key = caisse
        } // EntVente

        /// <summary>
        /// One till of a header. MetierJourneeVente stays null until Enregistrement finds or
        /// creates the sale day.
        /// </summary>
        private class EntCaisse
        {
            public int Caisse;
            public MetierJourneeVente MetierJourneeVente;
            public Dictionary<String, DebitVente> ListDebit = new Dictionary<string, DebitVente>(); // Key = n°tag du débit
        } // EntCaisse

        /// <summary>
        /// One debit (ticket), holding the client, cashier, label, items and payments read for its
        /// tag.
        /// </summary>
        private class DebitVente
        {
            /// <summary>
            /// Packed debit number: first part in the low 14 bits, second part above them. It is
            /// null when no debit number field is active.
            /// </summary>
            public long? N_Debit;
            public long? No_Caissier;
            public String CodeClient = "";
            public String Nom = "";
            public String Prenom = "";
            public String Libelle = "";
            public List<DetailVente> ListDetail = new List<DetailVente>();
            public List<RegVente> ListReg = new List<RegVente>();
            public string tagvte = "";
        }

        /// <summary>
        /// One sold item as read from the file. Its prices are already scaled when the price option
        /// is set.
        /// </summary>
        private class DetailVente
        {
            public String Ean13 = "";
            public Decimal Pamp;
            public Decimal PVU;
            public Decimal PVT;
            public int Qte;
            public StructNo NoSousFamille;
            public long? No_CritMod;
            public long? No_Article;
            public long? No_Vendeur;
            /// <summary>
            /// Stays at MinValue when no time field is active.
            /// </summary>
            public DateTime Heure = DateTime.MinValue;
            public String CodePromo = "";
        }

        /// <summary>
        /// One payment line. DateDif at MinValue means no deferred date.
        /// </summary>
        private class RegVente
        {
            public Decimal Rg;
            public Decimal Devise;
            public ComportementReglement OReg;
            public String NomDevise = "";
            public DateTime DateDif = DateTime.MinValue;
            public String TypeReg = "";
        }
    }
}
