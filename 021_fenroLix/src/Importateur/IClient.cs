/*
 * Reads client rows from an import source into an in-memory set of Client records, then writes
 * each record to the database as a member with an address and a loyalty card. Init must run first:
 * it loads card types by label into _DicCarte and creates _Clients. Import is then called once per
 * line. It maps each enabled column from _InfoImportation through small typed readers (_Champ,
 * _Tel, _Int, _Jour and the others), which turn missing or bad values into defaults, and it keys
 * the record by its code or by a counter. Enregistrement then matches each record to an existing
 * member, by code and then by mail, or creates a new one, validates it, saves it and queues a
 * replication job.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using IOLicence;
using torbeZo;
using ralrifen_GestionStock;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;

namespace fenroLix.Importateur
{
    public class IClient:Utilitaire.Extracteur
    {

        /// <summary>
        /// The base receives null and false as its last two arguments. _No_Magasin is later passed
        /// to ExtractChampNoInterne for the store field, in the same position as the default
        /// country number. _Cpt starts the counter used to key rows that have no code.
        /// </summary>
        public IClient(Utilitaire.IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, Common.OptionImp OptionImp, long No_Param_Referencier, long No_Magasin):base(IExtracteur, UserParams, OptionImp,No_Param_Referencier,null,false)
        {
            _No_Magasin = No_Magasin;
            _Cpt = 0;
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des clients");
        }

        public override Common.TImp TypeImport { get { return Common.TImp.Client; } }



        protected override void Import(ContexteMetier ContexteMetier,int Cpt, string Ligne)
        {
            // Gencod is called first with the raw line; its result becomes both the record's Code
            // and, when not empty, its key in _Clients at the end of the method.
            var code = Gencod(Ligne, false);
            var t_code = "";

            // The en-GB format is used by _Jour, _Mois and _Annee when converting integer strings,
            // and it is set again on every row.
            _Format=new CultureInfo("en-GB", true);
            var tClient = new Client();
            // Ident falls back to the user's IdentDefaut parameter and is lowercased, which is why
            // _Sex compares it against lowercase titles such as "mme" and "mr".
            tClient.Ident       =_Champ(ContexteMetier,Common.ChampDImportation.Ident       ,"membre"  ,"ident"      ,_UserParams.GetString("IdentDefaut")).ToLower();
            tClient.Nom         =_Champ(ContexteMetier,Common.ChampDImportation.NomClient  ,"membre"  ,"nom"        ).ToLower();
            tClient.Prenom      =_Champ(ContexteMetier, Common.ChampDImportation.PrenomClient, "membre", "prenom").ToLower();

            // A row with neither name nor first name is skipped silently: nothing is added to
            // _Clients and the counter does not advance.
            if (tClient.Nom == "" && tClient.Prenom == "")
                return;


            // The password is read straight from the field rather than through _Champ, so it is
            // trimmed but never passed to ALaBonneTaille. It is stored as the hexadecimal MD5 of
            // its UTF-8 bytes and stays "" when the column is inactive.
            var tChamp = _InfoImportation[Common.ChampDImportation.MotDePasse];
            if(tChamp.Actif)
                tClient.MotDePasse = Md5Hash.HexaHash(Encoding.UTF8.GetBytes(tChamp.Champ.Trim()));
            // Phone values keep only digits and '+' (see FiltreTel) before being fitted to their
            // column.
            tClient.Tel1        =_Tel(ContexteMetier, Common.ChampDImportation.Tel1,"membre"    ,"tel1");
            tClient.Tel2        =_Tel(ContexteMetier, Common.ChampDImportation.Tel2, "membre"   ,"tel2");
            tClient.Mail        =_Champ(ContexteMetier,Common.ChampDImportation.email       ,"membre"  ,"mail"       );
            tClient.raisonsociale =_Champ(ContexteMetier,Common.ChampDImportation.raisonsociale,"membre","raisonsociale");
            tClient.tva_intra =_Champ(ContexteMetier,Common.ChampDImportation.tva_intra,"membre","tva_intra");
            tClient.code_naf =_Champ(ContexteMetier,Common.ChampDImportation.code_naf,"membre","code_naf");
            tClient.siret =_Champ(ContexteMetier,Common.ChampDImportation.siret,"membre","siret");


            // These fields go with the "adesses" table columns, while those above go with
            // "membre"; the table and column names are passed to ALaBonneTaille alongside each
            // value.
            tClient.Tel3        =_Tel(ContexteMetier, Common.ChampDImportation.Tel3,"adesses","tel1");
            tClient.Fax         =_Tel(ContexteMetier, Common.ChampDImportation.Fax,"adesses","fax");
            tClient.Adresse1    =_Champ(ContexteMetier,Common.ChampDImportation.Adresse1   ,"adesses"  ,"adresse1"   );
            tClient.Adresse2    =_Champ(ContexteMetier,Common.ChampDImportation.Adresse2   ,"adesses"  ,"adresse2"   );
            tClient.Adresse3    =_Champ(ContexteMetier,Common.ChampDImportation.Adresse3   ,"adesses"  ,"adresse3"   );
            tClient.Code_Postal =_Champ(ContexteMetier,Common.ChampDImportation.CodePostal ,"adesses"  ,"code_postal");
            tClient.Ville       =_Champ(ContexteMetier,Common.ChampDImportation.Ville      ,"adesses"  ,"ville"      );
            // t_code is passed by reference here and to the store lookup below, but it is
            // overwritten with the record key afterwards, so whatever these calls leave in it is
            // discarded.
            tClient.NoPays      =ExtractChampNoInterne(
                ContexteMetier,
                Common.ChampDImportation.Pays,
                ref t_code,
                Parametre.CurrentUser.Params.LocalComportement.NoPaysDefaut.Value
                );
            // This must come after Ident is set, because the title decides the sex when the sex
            // column is inactive or unrecognised.
            tClient.Sexe        =_Sex(tClient.Ident,(Sexe)_UserParams.GetValue("SexeDefaut"));

            // Each date part is read separately; a part that is inactive, out of range or
            // unparsable becomes 0.
            tClient.JJ1         =_Jour (Common.ChampDImportation.Jour1);
            tClient.MM1         =_Mois (Common.ChampDImportation.Mois1);
            tClient.AA1         =_Annee(Common.ChampDImportation.Annee1);
            tClient.JJ2         =_Jour (Common.ChampDImportation.Jour2);
            tClient.MM2         =_Mois (Common.ChampDImportation.Mois2);
            tClient.AA2         =_Annee(Common.ChampDImportation.Annee2);
            tClient.JJ3         =_Jour (Common.ChampDImportation.Jour3);
            tClient.MM3         =_Mois (Common.ChampDImportation.Mois3);
            tClient.AA3         =_Annee(Common.ChampDImportation.Annee3);

            tClient.Crit1       =_Int(Common.ChampDImportation.Critere1);
            tClient.Crit2       =_Int(Common.ChampDImportation.Critere2);
            tClient.Crit3       =_Int(Common.ChampDImportation.Critere3);

            tClient.Memo        =_Text (Common.ChampDImportation.Memo);

            tClient.NoMagasin   = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Magasin, ref t_code, _No_Magasin);

            // Falls back to DateTime.Now when the column is inactive or unreadable, unlike
            // Date_Validite below, which stays null in that case.
            tClient.Date_Create =_Date(Common.ChampDImportation.DateCreation_Client);

            tClient.No_TypeCarte=_TypeCarte (Common.ChampDImportation.TypeCarte);

            tClient.Date_Emit   =_Date(Common.ChampDImportation.DateCreation_Carte);

            tClient.N_Article   =_Int(Common.ChampDImportation.NArticle);
            tClient.N_Passage   =_Int(Common.ChampDImportation.NPassage);
            tClient.N_Point     =_Int(Common.ChampDImportation.NPoint);
            tClient.Vente       =_Decimal(Common.ChampDImportation.Vente);
            tClient.CompteDeb   = _Decimal(Common.ChampDImportation.CompteDeb);

            tClient.Montant_Cadeaux=_Decimal(Common.ChampDImportation.MontantCadeaux);
            tClient.Total_Article=_Int(Common.ChampDImportation.TArticle);
            tClient.Total_Passage=_Int(Common.ChampDImportation.TPassage);
            tClient.Total_Vente =_Decimal(Common.ChampDImportation.TVente);
            tClient.Date_Validite=_DateNull(Common.ChampDImportation.DateValidite_Carte);
            tClient.P_Rem=_Decimal(Common.ChampDImportation.PRem);

            // A non-empty code is the key, so a later row with the same code is ignored and the
            // first one kept. Rows without a code get "0", "1", "2"… from _Cpt as their keys.
            tClient.Code = code;
            if (tClient.Code != "")
                t_code = tClient.Code;
            else
                t_code = _Cpt++.ToString();

            if (!_Clients.ContainsKey(t_code))
                _Clients.Add(t_code, tClient);
        }

        /// <summary>
        /// Maps the card type label, trimmed and lowercased, to a card type number through
        /// _DicCarte, which Init builds. An inactive column and a label not found in the dictionary
        /// both give the user's NoCarteDefaut.
        /// </summary>
        private long _TypeCarte(Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];

            if (!tChamp.Actif)
                return _UserParams.LocalComportement.OptionClient.NoCarteDefaut.Value;

            var tChain = tChamp.Champ.Trim().ToLower();

            if (_DicCarte.ContainsKey(tChain))
                return _DicCarte[tChain];

            return _UserParams.LocalComportement.OptionClient.NoCarteDefaut.Value;
        }

        /// <summary>
        /// An inactive column gives 0. Reading ChampNumeric may throw on text that is not a number;
        /// that exception is swallowed, so the value is 0 in that case too.
        /// </summary>
        private decimal _Decimal(Common.ChampDImportation Position)
        {
            var tChamp=_InfoImportation[Position];
            if (!tChamp.Actif)
                return decimal.Zero;

            try
            {
                return tChamp.ChampNumeric;
            }
            catch
            { }


            return decimal.Zero;
        }

        /// <summary>
        /// Returns the parsed date with its time part dropped. When the column is inactive or
        /// DeFormatDate throws, it returns DateTime.Now with the time included. The date layout
        /// comes from the TypeDate option.
        /// </summary>
        private DateTime _Date (Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return DateTime.Now;

            try
            {
                return DeFormatDate(tChamp.Champ, Common.OptionImportion.TypeDate).Date;
            }
            catch
            { }

            return DateTime.Now;
        }
        /// <summary>
        /// Parses the same way as _Date, but returns null instead of the current time, so an absent
        /// or unreadable validity date stays empty.
        /// </summary>
        private DateTime? _DateNull (Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return null;

            try
            {
                return DeFormatDate(tChamp.Champ, Common.OptionImportion.TypeDate).Date;
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// An inactive column returns the lowercased default; an active one is trimmed and handed
        /// to ALaBonneTaille with its target table and column. The value itself is not lowercased
        /// here: Import lowercases ident, name and first name on its own.
        /// </summary>
        private string _Champ(ContexteMetier ContexteMetier, Common.ChampDImportation Position, string table, string champtable,string defaut="")
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return defaut.ToLower();

            return ContexteMetier.ALaBonneTaille(tChamp.Champ.Trim(), table, champtable);
        }

        /// <summary>
        /// Builds a new string from only the characters 0-9 and '+', keeping their order. For
        /// example, "+33 (0)1 23" gives "+330123", and an input with none of these characters gives
        /// "".
        /// </summary>
        public string FiltreTel (string Tel)
        {
            var tChaine = "";
            foreach (var tCar in Tel)
            {
                if ((tCar >= '0' && tCar <= '9') || tCar == '+')
                    tChaine += tCar;
            }
            return tChaine;
        }

        /// <summary>
        /// Memo text is only trimmed, with no fitting to a column, and is "" when the column is
        /// inactive.
        /// </summary>
        private string _Text(Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return "";

            return tChamp.Champ.Trim();
        }

        /// <summary>
        /// Follows the same pattern as _Decimal but reads ChampInt: an inactive or unreadable
        /// column gives 0.
        /// </summary>
        private int _Int (Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return 0;

            try
            {
                return tChamp.ChampInt;
            }
            catch
            { }


            return 0;
        }

        /// <summary>
        /// Works like _Champ, but the value goes through FiltreTel before fitting, and an inactive
        /// column gives "" rather than a caller-supplied default.
        /// </summary>
        private string _Tel(ContexteMetier ContexteMetier, Common.ChampDImportation Position, string table, string champtable)
        {
            var tChamp = _InfoImportation[Position];
            if (!tChamp.Actif)
                return "";

            return ContexteMetier.ALaBonneTaille(FiltreTel(tChamp.Champ.Trim()), table, champtable);
        }

        /// <summary>
        /// An enabled sex column decides when it holds one of the listed letters or words.
        /// Otherwise the column text is blanked and the lowercased title decides: "mme" or "mell"
        /// gives Femme, "mr" or "m." gives Homme, and anything else gives the default passed in,
        /// which is the user's SexeDefaut when called from Import.
        /// </summary>
        private Sexe _Sex(string Ident,Sexe defaut=Sexe.Indefini)
        {
            var tChamp = _InfoImportation[Common.ChampDImportation.Sexe];
            if(tChamp.Actif)
                switch (tChamp.Champ.Trim().ToLower())
                {
                    case "f":
                    case "femme":
                    case "femmes":
                    case "fille":
                    case "filles":
                        return Sexe.Femme;
                    case "h":
                    case "homme":
                    case "hommes":
                    case "garçon":
                    case "garcon":
                    case "garçons":
                    case "garcons":
                    case "g":
                        return Sexe.Homme;
                    default:
                        // Clearing Champ makes the check below fall through to the title lookup.
                        tChamp.Champ = "";
                        break;
                }
            else
                tChamp.Champ = "";

            if (tChamp.Champ == "")
                switch (Ident)
                {
                    case "mme":
                    case "mell":
                        return Sexe.Femme;
                    case "mr":
                    case "m.":
                        return Sexe.Homme;
                    default:
                        return defaut;
                }

            return defaut;
        }

        /// <summary>
        /// Integer text from 1 to 31 is taken as the day; an integer outside that range returns 0
        /// without trying a date parse. Text that is not an integer is handed to FormatDate.GetDate
        /// and the Day of its result is taken; if that also throws, the result is 0. For example,
        /// "3,5" becomes "3.5", and that fails the integer conversion.
        /// </summary>
        private int _Jour(Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];

            if (!tChamp.Actif)
                return 0;

            var tValue = tChamp.Champ.Trim().Replace(',', '.');

            try
            {
                var tRet = Convert.ToInt32(tValue, _Format);
                if (tRet >= 1 && tRet <= 31)
                    return tRet;
            }
            catch
            {
                try
                {
                    return FormatDate.GetDate(tValue).Day;
                }
                catch
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Uses the same scheme as _Jour, with a valid range of 1 to 12 and the Month of a parsed
        /// date as the fallback.
        /// </summary>
        private int _Mois(Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];

            if (!tChamp.Actif)
                return 0;

            var tValue = tChamp.Champ.Trim().Replace(',', '.');

            try
            {
                var tRet = Convert.ToInt32(tValue, _Format);
                if (tRet >= 1 && tRet <= 12)
                    return tRet;
            }
            catch
            {
                try
                {
                    return FormatDate.GetDate(tValue).Month;
                }
                catch
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// For integer text, 0 stays 0, 1900 and above is kept as is, and values below 100 are read
        /// as 19xx (85 gives 1985, 5 gives 1905). Values from 100 to 1899 give 0. Text that is not
        /// an integer falls back to the Year from FormatDate.GetDate, or to 0 if that throws.
        /// </summary>
        private int _Annee(Common.ChampDImportation Position)
        {
            var tChamp = _InfoImportation[Position];

            if (!tChamp.Actif)
                return 0;

            var tValue = tChamp.Champ.Trim().Replace(',', '.');

            try
            {
                var tRet = Convert.ToInt32(tValue, _Format);

                if (tRet == 0)
                    return 0;

                if (tRet >= 1900)
                    return tRet;

                if (tRet < 100)
                    return tRet + 1900;
            }
            catch
            {
                try
                {
                    return FormatDate.GetDate(tValue).Year;
                }
                catch
                {
                    return 0;
                }
            }

            return 0;
        }

        Dictionary<string, long> _DicPays;
        /// <summary>
        /// Maps each card type label (trimmed and lowercased) to its card type number; it is filled
        /// once in Init and read by _TypeCarte.
        /// </summary>
        Dictionary<string, long> _DicCarte;
        IFormatProvider _Format;


        /// <summary>
        /// Holds the records waiting to be saved, keyed by card code or by counter; Import fills it
        /// and Enregistrement walks it.
        /// </summary>
        Dictionary<string, Client> _Clients;

        /// <summary>
        /// Holds the next counter value used as the key for rows without a code. It is
        /// post-incremented, so the first such row gets "0".
        /// </summary>
        int _Cpt;

        /// <summary>
        /// Both dictionaries are recreated here, so every run starts from an empty client set and a
        /// freshly read list of card types.
        /// </summary>
        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);

            _DicPays = new Dictionary<string, long>();
            _DicCarte = new Dictionary<string, long>();

            // Labels are trimmed and lowercased before use. When two rows give the same label, the
            // first number read is kept and later ones are dropped.
            ContexteMetier.SQLReader("SELECT DISTINCT libelle, no_typecarte " +
                                        " FROM typecarte", data =>
               {
                   if (!_DicCarte.ContainsKey(data.DataReader.GetString(0).Trim().ToLower()))
                       _DicCarte.Add(data.DataReader.GetString(0).Trim().ToLower(), data.DataReader.GetInt64(1));
               }
            );

            _Clients =new Dictionary<string, Client >();

        }

        /// <summary>
        /// Walks the records in dictionary order, one progress step each. A validation failure or a
        /// save exception is logged and the loop moves on to the next record.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {

            ProgressInit(ContexteMetier,_Clients.Count, true);

            foreach (var tClient in _Clients.Values)
            {
                ContexteMetier.IncProgress(1);


                MetierClient tMembre = null;

                // Lookup order is code first, then mail. A load that yields a member without a
                // member number counts as not found.
                if (tClient.Code != "" && tMembre == null)
                {
                    tMembre = MetierClient.LoadCode(ContexteMetier, tClient.Code);
                    if (!tMembre.GetMembreNoMembre().HasValue)
                        tMembre = null;
                }
                if (tClient.Mail != ""&&tMembre == null)
                {
                    tMembre = MetierClient.LoadMail(ContexteMetier, tClient.Mail);
                    if (!tMembre.GetMembreNoMembre().HasValue)
                        tMembre = null;
                }

                // When nothing matches, a new member is created. From here on, a missing
                // GetMembreNoMembre value is what marks the member as new.
                if (tMembre == null)
                {
                    tMembre = MetierClient.CreateClient(ContexteMetier);

                }

                tMembre.SetMembreNom(tClient.Nom);
                tMembre.SetMembrePrenom(tClient.Prenom);
                tMembre.SetMembreIdent(tClient.Ident);

                tMembre.SetMembreSexe(tClient.Sexe);
                tMembre.SetMembreMemo(tClient.Memo);
                // Convert.ToInt16 throws OverflowException for values outside -32768..32767. These
                // calls are not inside the try block below, so such a value escapes the save loop.
                tMembre.SetMembreJJ1(Convert.ToInt16(tClient.JJ1));
                tMembre.SetMembreMM1(Convert.ToInt16(tClient.MM1));
                tMembre.SetMembreAA1(Convert.ToInt16(tClient.AA1));
                tMembre.SetMembreJJ2(Convert.ToInt16(tClient.JJ2));
                tMembre.SetMembreMM2(Convert.ToInt16(tClient.MM2));
                tMembre.SetMembreAA2(Convert.ToInt16(tClient.AA2));
                tMembre.SetMembreJJ3(Convert.ToInt16(tClient.JJ3));
                tMembre.SetMembreMM3(Convert.ToInt16(tClient.MM3));
                tMembre.SetMembreAA3(Convert.ToInt16(tClient.AA3));
                tMembre.SetMembreCrit1(Convert.ToInt16(tClient.Crit1));
                tMembre.SetMembreCrit2(Convert.ToInt16(tClient.Crit2));
                tMembre.SetMembreCrit3(Convert.ToInt16(tClient.Crit3));
                tMembre.SetMembreTel1(tClient.Tel1);
                tMembre.SetMembreTel2(tClient.Tel2);
                tMembre.SetAdressesTel1(tClient.Tel3);
                tMembre.SetAdressesFax(tClient.Fax);

                // With NoModifEmail set to True, a mail is written only on a new member, so an
                // existing member's address is never replaced. Otherwise any non-empty mail
                // overwrites it. In both branches, an empty mail never clears an existing one.
                if ((Common.TBool)_InfoImportation[Common.OptionImportion.NoModifEmail].Donnee == Common.TBool.True)
                {
                    if (tMembre.GetMembreNoMembre().HasValue == false && tClient.Mail != "")
                        tMembre.SetMembreMail(tClient.Mail);
                }
                else
                {
                    if (tClient.Mail != "")
                        tMembre.SetMembreMail(tClient.Mail);
                }

                tMembre.SetMembreRaisonSocial(tClient.raisonsociale);
                tMembre.SetMembreTVAIntra(tClient.tva_intra);
                tMembre.SetMembreNAF(tClient.code_naf);
                tMembre.SetMembreSIRET(tClient.siret);

                tMembre.SetAdressesAdresse1(tClient.Adresse1);
                tMembre.SetAdressesAdresse2(tClient.Adresse2);
                tMembre.SetAdressesAdresse3(tClient.Adresse3);
                tMembre.SetAdressesCodePostal(tClient.Code_Postal);
                tMembre.SetAdressesVille(tClient.Ville);

                tMembre.SetCompteDepart(tClient.CompteDeb);

                // Ecriture d'autres valeurs
                tMembre.SetAdressesNoPays(Convert.ToInt64(tClient.NoPays.No));

                tMembre.SetFamilleClientDateCreate(tClient.Date_Create);

                List<int> tListe;

                // For a new member, the code sets the store, the password (only when one was
                // given) and a new card that carries every imported counter and amount.
                if (!tMembre.GetMembreNoMembre().HasValue)
                {
                    tMembre.SetFamilleClientNoMagasin(Convert.ToInt64(tClient.NoMagasin.No));

                    if(tClient.MotDePasse != "")
                        tMembre.SetMembreMotDePasse(tClient.MotDePasse);


                    var tCarte = new MetierCarteClient(null);

                    tCarte.SetCarteClientNoTypeCarte(ContexteMetier,Convert.ToInt64(tClient.No_TypeCarte));

                    tCarte.SetCarteClientDateEmit(tClient.Date_Emit);
                    tCarte.SetCarteClientDateValidite(tClient.Date_Validite);
                    if (tClient.Code != "")
                        tCarte.SetCode(tClient.Code);
                    tCarte.SetCarteClientNPoint(tClient.N_Point);
                    tCarte.SetCarteClientNArticle(tClient.N_Article);
                    tCarte.SetCarteClientVente(tClient.Vente);
                    tCarte.SetCarteClientMontantCadeaux(tClient.Montant_Cadeaux);
                    tCarte.SetCarteClientNPassage(tClient.N_Passage);
                    tCarte.SetCarteClientTotalArticle(tClient.Total_Article);
                    tCarte.SetCarteClientTotalPassage(tClient.Total_Passage);
                    tCarte.SetCarteClientTotalVente(tClient.Total_Vente);
                    tCarte.SetCarteClientPRemise(tClient.P_Rem);




                    tMembre.ADDCarte(tCarte);
                }
                else
                {
                    // For an existing member, the code reuses the member's first card of the same
                    // type or adds an empty card. It updates only the validity date, the points,
                    // and, for an unsaved card, the emit date, type and code; the other counters
                    // are left as they are.
                    var tCarte = RechercheCarte(tMembre, Convert.ToInt64(tClient.No_TypeCarte));
                    if (tCarte == null)
                    {
                        tCarte = new MetierCarteClient(null);
                        tMembre.ADDCarte(tCarte);
                    }
                    // The validity date is cleared on every matched card, whatever the row held.
                    tCarte.SetCarteClientDateValidite(null);
                    if (!tCarte.GetCarteClientNoCarte().HasValue)
                    {
                        // An unsaved card takes the member's own creation date as its emit date,
                        // rather than the row's card date.
                        tCarte.SetCarteClientDateEmit(tMembre.GetFamilleClientDateCreate());
                        tCarte.SetCarteClientNoTypeCarte(ContexteMetier,Convert.ToInt64(tClient.No_TypeCarte));

                        if (tClient.Code != "")
                            tCarte.SetCode(tClient.Code);
                    }
                    else if (tClient.Code != "")
                            tCarte.SetCode(tClient.Code);

                    tCarte.SetCarteClientNPoint(tClient.N_Point);


                }

                // CheckData receives a null list by reference, and the Count check relies on it
                // filling that list. Any entry means the record is logged without its password and
                // is not saved.
                tListe = null;
                tMembre.CheckData(ContexteMetier, ref tListe);
                if (tListe.Count > 0)
                {
                    ContexteMetier.Logs.Warning("Impossible d'importer : {0}", tClient.ToJSONSansMotDePasse());
                    foreach (var tErr in tListe)
                    {
                        ContexteMetier.Logs.Warning(tMembre.DescriptionError(tErr));
                    }
                    continue;
                }

                try
                {
                    // A failed save is logged together with the record and does not stop the
                    // remaining records.
                    tMembre.Sauvegarde(ContexteMetier, false);
                }
                catch (Exception E)
                {
                    ContexteMetier.Logs.Warning(E, "Erreur sur : {0}", tClient.ToJSONSansMotDePasse());
                }

            }

            // This is sent once, after all records, with low priority and the client job type,
            // whether or not individual saves failed.
            ContexteMetier.SendToReplicateur(AddControlFile(),Constantes.RepPriorities.Bas,Constantes.JobTypes.Client);
        }

        /// <summary>
        /// Returns the first card on the member whose type number equals no_type_carte, or null
        /// when no card matches.
        /// </summary>
        private MetierCarteClient RechercheCarte(MetierClient tMembre,long no_type_carte)
        {
            foreach (var tTemp in tMembre.GetCartes())
            {
                if (tTemp.GetCarteClientNoTypeCarte() == no_type_carte)
                    return tTemp;
            }
            return null;
        }

        /// <summary>
        /// Holds one row's values: Import fills it and Enregistrement reads it. Its string fields
        /// start as "", so columns that are never read do not leave null strings.
        /// </summary>
        private class Client : SerializableJSON<Client>
        {
            public string Ident = "";
            public string Nom = "";
            public string Prenom = "";
            public string MotDePasse = "";
            public string Tel1 = "";
            public string Tel2 = "";
            public string Tel3 = ""; //adesse
            public string Fax = ""; //adesses
            public string Adresse1 = ""; //adesses
            public string Adresse2 = ""; //adesses
            public string Adresse3 = ""; //adesses
            public string Code_Postal = ""; //adesses
            public string Ville = ""; //adesses
            public StructNo NoPays;
            public string Memo = "";
            public int JJ1 = 0;
            public int MM1 = 0;
            public int AA1 = 0;
            public int JJ2 = 0;
            public int MM2 = 0;
            public int AA2 = 0;
            public int JJ3 = 0;
            public int MM3 = 0;
            public int AA3 = 0;
            public int Crit1 = 0;
            public int Crit2 = 0;
            public int Crit3 = 0;
            public string Mail = "";
            public long? No_TypeCarte = 16384L;
            public StructNo NoMagasin;
            public DateTime Date_Create;
            public string Magasin = "";
            public Sexe Sexe;
            public string Code = "";
            public DateTime Date_Emit;
            public int N_Article = 0;
            public int N_Passage = 0;
            public int N_Point = 0;
            public decimal Vente = 0;
            public decimal Montant_Cadeaux = 0; //cadeaux
            public int Total_Article = 0;
            public int Total_Passage = 0;
            public decimal Total_Vente = 0;
            public DateTime? Date_Validite = null;
            public decimal P_Rem = 0;
            public decimal CompteDeb = 0;

            public string raisonsociale = "";
            public string tva_intra = "";
            public string code_naf = "";
            public string siret = "";

            /// <summary>
            /// Blanks the hashed password only for the serialisation used in warning logs; the
            /// finally block restores it even if ToJSON throws.
            /// </summary>
            public string ToJSONSansMotDePasse()
            {
                var tMotDePasse = MotDePasse;
                MotDePasse = "";
                try
                {
                    return ToJSON();
                }
                finally
                {
                    MotDePasse = tMotDePasse;
                }
            }
        }
    }
}
