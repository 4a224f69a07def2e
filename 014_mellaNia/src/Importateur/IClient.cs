/*
 * Reads an import file row by row into in-memory customer records, then writes them to the
 * database as members with cards. Init resets the progress steps, creates the country cache, loads
 * card types from typecarte and empties _Clients, so it must run before any call to Import. Import
 * turns each row into a Client through small helpers such as _Champ, _Tel, _Int and _Date, each of
 * which returns a default when its column is inactive, and stores the record under its card code
 * or a running counter. Fin calls Enregistrement only when no error was counted and the extractor
 * is graphical. Enregistrement matches each record to a member by card code, then by mail,
 * otherwise creates one, then fills, checks and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalvaFen;
using mellaNia.Utilitaire;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using RepGestionSQL;
using Parametre;
using Parametre.TableauxDonnee;
using IOLicence;
using torbeZo;
using RepMetier;
using TemplateObjet.API;
using mellaNia.Common;
using static LoadResources.LoadPack;

namespace mellaNia.Importateur
{
    public class IClient : Extracteur
    {
        /// <summary>
        /// One parsed row, held in _Clients until Enregistrement, where ToJSON writes it into the
        /// log when checks or saving fail.
        /// </summary>
        class Client : SerializableJSON<Client>
        {
            /// <summary>
            /// Three day, month and year triples filled by _Jour, _Mois and _Annee; 0 in any part
            /// means the column was inactive or unreadable. Enregistrement converts each value to
            /// Int16.
            /// </summary>
            public int JJ1 = 0;
            public int MM1 = 0;
            public int AA1 = 0;
            public int JJ2 = 0;
            public int MM2 = 0;
            public int AA2 = 0;
            public int JJ3 = 0;
            public int MM3 = 0;
            public int AA3 = 0;
            /// <summary>
            /// Criteria read with _Int, 0 when the column is inactive or not an integer.
            /// </summary>
            public int Crit1 = 0;
            public int Crit2 = 0;
            public int Crit3 = 0;
            /// <summary>
            /// Replaced in Import by _Date, which yields the current date and time when the column
            /// is inactive or unparsable.
            /// </summary>
            public DateTime Date_Create = DateTime.Now;
            public Sexe Sexe = Sexe.Unknown;
            public DateTime Date_Emit = DateTime.Now;
            /// <summary>
            /// Card counters. Enregistrement copies all of them onto the card of a new member, but
            /// only N_Point onto the card of an existing member.
            /// </summary>
            public int N_Article = 0;
            public int N_Passage = 0;
            public int N_Point = 0;
            public decimal Vente = 0;
            public decimal Montant_Cadeaux = 0;
            public int Total_Article = 0;
            public int Total_Passage = 0;
            public decimal Total_Vente = 0;
            /// <summary>
            /// Null when the validity column is inactive or unparsable; for an existing member the
            /// card's validity is cleared whatever this holds.
            /// </summary>
            public DateTime? Date_Validite = null;
            public decimal P_Rem = 0;
            public decimal CompteDeb = 0;
            /// <summary>
            /// LD SMS
            /// </summary>
            public bool ld_SMS = false;
            /// <summary>
            /// ld Mail
            /// </summary>
            public bool ld_Email = false;
            /// <summary>
            /// ld adresse postale
            /// </summary>
            public bool ld_adresse = false;
            /// <summary>
            /// Ld telephone
            /// </summary>
            public bool ld_tel = false;
            /// <summary>
            /// Identité
            /// </summary>
            public string Ident = "";
            /// <summary>
            /// Nom du client
            /// </summary>
            public string Nom = "";
            /// <summary>
            /// Prénom du client
            /// </summary>
            public string Prenom = "";
            /// <summary>
            /// Mot de passe du compte client
            /// </summary>
            public string MotDePasse = "";

            /// <summary>
            /// Phone fields keep only digits and '+', through FiltreTel, and are cut to their
            /// column size; Tel3 is written to the address phone, not to the member.
            /// </summary>
            public string Tel1 = "";
            public string Tel2 = "";
            public string Tel3 = "";
            public string Fax = "";
            /// <summary>
            /// Address fields are trimmed and cut to the size of their column in the adresses
            /// table.
            /// </summary>
            public string Adresse1 = "";
            public string Adresse2 = "";
            public string Adresse3 = "";
            public string Code_Postal = "";
            public string Ville = "";
            /// <summary>
            /// Numéro de pays
            /// </summary>
            public string No_Pays = "16384";
            public string Memo = "";
            /// <summary>
            /// Always overwritten in Import, either from the row's store column or with the store
            /// passed to the constructor.
            /// </summary>
            public string No_Magasin = "16384";
            public string Mail = "";
            /// <summary>
            /// Overwritten by _TypeCarte with a matched card type number or the user's default
            /// card.
            /// </summary>
            public string No_TypeCarte = "16384";
            /// <summary>
            /// Inscrit dans le magasin
            /// </summary>
            public string Magasin = "";
            /// <summary>
            /// Code produced by Gencod for the row; when not empty it is also the key in _Clients
            /// and the first lookup key in Enregistrement.
            /// </summary>
            public string Code = "";
            /// <summary>
            /// Company fields, read as trimmed text cut to the membre column sizes.
            /// </summary>
            public string raisonsociale = "";
            public string tva_intra = "";
            public string code_naf = "";
            public string siret = "";
        }

        /// <summary>
        /// Maps lowercased country text to no_pays, filled by _Pays from the pays table or with the
        /// default country, so each distinct value is queried and warned about at most once per
        /// run.
        /// </summary>
        private Dictionary<string, string> _DicPays;
        /// <summary>
        /// Maps a card type label to its no_typecarte, loaded once in Init; when a label repeats,
        /// the first row read wins.
        /// </summary>
        private Dictionary<string, string> _DicCarte;
        /// <summary>
        /// Format : en-GB
        /// </summary>
        private IFormatProvider _Format;
        /// <summary>
        /// Clients à importer
        /// </summary>
        private Dictionary<string, Client> _Clients;
        /// <summary>
        /// Gives the keys "0", "1", "2" and so on to rows that have no card code.
        /// </summary>
        private int _Cpt;
        /// <summary>
        /// Numéro de magasin par défaut
        /// </summary>
        private string _No_Magasin = "16384";

        /// <summary>
        /// Importation des clients
        /// </summary>
        public IClient(mellaNia.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Magasin)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
        {
            // Store number used for every row whose store column is inactive.
            _No_Magasin = No_Magasin;
            _Cpt = 0;
        }

        public override TImp TypeImport { get { return TImp.Client; } }

        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            // Business context used by _Pays to query countries and to log warnings for this row.
            ContexteMetier cm = _IExtracteur.CreateContexteMetier(Source);
            // Computed first, because it becomes both cl.Code and the key in _Clients.
            string code = Gencod(Ligne, false);
            // Gestion des données et suppression des lignes ne servant pas
            InfoTable tInfo = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            // Its Taille bounds the store code before it is passed to _CalculNo or NoMagasin.
            DescriptionChamp DNoMagasin = tInfo.Champs.ReturnObject("code_magasin");

            // Données
            // membre
            InfoTable tMembre = _IExtracteur.InfoTables.ReturnObject("membre");
            // Each DescriptionChamp here is used only for its Taille, the length to which _Champ
            // and _Tel cut the value.
            DescriptionChamp dNom = tMembre.Champs.ReturnObject("nom");
            DescriptionChamp dPrenom = tMembre.Champs.ReturnObject("prenom");
            DescriptionChamp dIdent = tMembre.Champs.ReturnObject("ident");
            DescriptionChamp dTel1 = tMembre.Champs.ReturnObject("tel1");
            DescriptionChamp dTel2 = tMembre.Champs.ReturnObject("tel2");
            DescriptionChamp dMail = tMembre.Champs.ReturnObject("mail");
            DescriptionChamp draisonsociale = tMembre.Champs.ReturnObject("raisonsociale");
            DescriptionChamp dtva_intra = tMembre.Champs.ReturnObject("tva_intra");
            DescriptionChamp dcode_naf = tMembre.Champs.ReturnObject("code_naf");
            DescriptionChamp dsiret = tMembre.Champs.ReturnObject("siret");
            // adresse
            InfoTable tAdresse = _IExtracteur.InfoTables.ReturnObject("adresses");
            DescriptionChamp dAdresse1 = tAdresse.Champs.ReturnObject("adresse1");
            DescriptionChamp dAdresse2 = tAdresse.Champs.ReturnObject("adresse2");
            DescriptionChamp dAdresse3 = tAdresse.Champs.ReturnObject("adresse3");
            DescriptionChamp dZipCode = tAdresse.Champs.ReturnObject("code_postal");
            DescriptionChamp dMotDePasse = tMembre.Champs.ReturnObject("motdepasse");
            DescriptionChamp dCity = tAdresse.Champs.ReturnObject("ville");
            // The tel1 column of adresses bounds Tel3, which Enregistrement writes as the address
            // phone.
            DescriptionChamp dTel1_Adresse = tAdresse.Champs.ReturnObject("tel1");
            DescriptionChamp dFax = tAdresse.Champs.ReturnObject("fax");
            // code
            InfoTable tCode = _IExtracteur.InfoTables.ReturnObject("code");
            DescriptionChamp dCode = tCode.Champs.ReturnObject("code");

            // Culture for the integer parsing in _Jour, _Mois and _Annee; it must be set before
            // those calls below.
            _Format = new System.Globalization.CultureInfo("en-GB", true);
            // A partir de chaque ligne on va calculer les données
            Client cl = new Client();
            // Ident
            cl.Ident = _Champ(ChampDImportation.Ident, dIdent, _UserParams.GetString("IdentDefaut")).ToLower();
            // Nom
            cl.Nom = _Champ(ChampDImportation.NomClient, dNom).ToLower();
            // Prenom
            cl.Prenom = _Champ(ChampDImportation.PrenomClient, dPrenom).ToLower();
            // A row with neither last name nor first name is dropped without an error and without
            // using a counter key.
            if (cl.Nom == "" && cl.Prenom == "")
                return;
            // Mot de passe
            InfoChamp MdPasse = _InfoImportation[ChampDImportation.MotDePasse];
            // Only the hex MD5 of the trimmed UTF-8 value is kept. An inactive column leaves
            // MotDePasse empty, so no password is set later.
            if (MdPasse.Actif)
                cl.MotDePasse = Md5Hash.HexaHash(Encoding.UTF8.GetBytes(MdPasse.Champ.Trim()));

            // Tel
            cl.Tel1 = _Tel(ChampDImportation.Tel1, dTel1);
            cl.Tel2 = _Tel(ChampDImportation.Tel2, dTel2);
            // Mail is kept as trimmed text; Enregistrement uses it as the second lookup key, after
            // the card code.
            cl.Mail = _Champ(ChampDImportation.email, dMail);
            cl.raisonsociale = _Champ(ChampDImportation.raisonsociale, draisonsociale);
            cl.tva_intra = _Champ(ChampDImportation.tva_intra, dtva_intra);
            cl.code_naf = _Champ(ChampDImportation.code_naf, dcode_naf);
            cl.siret = _Champ(ChampDImportation.siret, dsiret);
            // tel3
            cl.Tel3 = _Tel(ChampDImportation.Tel3, dTel1_Adresse);
            // Written to the adresses fax, cut to that column's size.
            cl.Fax = _Tel(ChampDImportation.Fax, dFax);
            // adresse
            cl.Adresse1 = _Champ(ChampDImportation.Adresse1, dAdresse1);
            cl.Adresse2 = _Champ(ChampDImportation.Adresse2, dAdresse2);
            cl.Adresse3 = _Champ(ChampDImportation.Adresse3, dAdresse3);
            // postal
            cl.Code_Postal = _Champ(ChampDImportation.CodePostal, dZipCode);
            // ville
            cl.Ville = _Champ(ChampDImportation.Ville, dCity);
            // pays
            cl.No_Pays = _Pays(cm, ChampDImportation.Pays);
            // No_Civilité
            cl.Sexe = _Sex(cl.Ident, (Sexe)_UserParams.GetValue("SexeDefaut"));
            // Date de naissance
            cl.JJ1 = _Jour(ChampDImportation.Jour1);
            cl.MM1 = _Mois(ChampDImportation.Mois1);
            cl.AA1 = _Annee(ChampDImportation.Annee1);

            cl.JJ2 = _Jour(ChampDImportation.Jour2);
            cl.MM2 = _Mois(ChampDImportation.Mois2);
            cl.AA2 = _Annee(ChampDImportation.Annee2);

            cl.JJ3 = _Jour(ChampDImportation.Jour3);
            cl.MM3 = _Mois(ChampDImportation.Mois3);
            cl.AA3 = _Annee(ChampDImportation.Annee3);

            // Critere1, 2, 3
            cl.Crit1 = _Int(ChampDImportation.Critere1);
            cl.Crit2 = _Int(ChampDImportation.Critere2);
            cl.Crit3 = _Int(ChampDImportation.Critere3);
            // memo
            cl.Memo = _Text(ChampDImportation.Memo);
            // magasin
            string MagasinLog = "";
            // Store resolution. A row whose store cannot be resolved ends here and is never added
            // to _Clients.
            InfoChamp MagInfo = _InfoImportation[ChampDImportation.Magasin];
            if (MagInfo.Actif)
            {
                // With the MagasinPolaris option off, _CalculNo resolves the code against
                // ref_magasin.code_magasin and fills cl.Magasin; an empty result means it was not
                // found.
                if (!_InfoImportation[OptionImportion.MagasinPolaris].TBool)
                {
                    cl.No_Magasin = _CalculNo(Source, ALaBonneTaille(MagInfo.Champ,DNoMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref cl.Magasin, "ref_magasin", "code_magasin",
                        Translate("Le code magasin ({0}) n'est pas défini"), ref MagasinLog);
                    if (cl.No_Magasin == "")
                    {
                        // Before the row is dropped, pending _Instructions are sent to the
                        // replicator and cleared, so they are not carried into the next row.
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    // With MagasinPolaris on, NoMagasin resolves the code; an empty result drops
                    // the row and sends nothing.
                    cl.No_Magasin = NoMagasin(Source, ALaBonneTaille(MagInfo.Champ, DNoMagasin));
                    if (cl.No_Magasin == "") {
                        return;
                    }
                }
            }
            else
            {
                // Inactive store column: every row takes the default given to the constructor.
                cl.No_Magasin = _No_Magasin;
            }
            // Date de création du compte
            cl.Date_Create = _Date(ChampDImportation.DateCreation_Client);
            // Type de carte
            cl.No_TypeCarte = _TypeCarte(ChampDImportation.TypeCarte);
            // Date émission
            cl.Date_Emit = _Date(ChampDImportation.DateCreation_Carte);
            // N_Article
            cl.N_Article = _Int(ChampDImportation.NArticle);
            // N_Passage
            cl.N_Passage = _Int(ChampDImportation.NPassage);
            // N_Point
            cl.N_Point = _Int(ChampDImportation.NPoint);
            // Vente
            cl.Vente = _Decimal(ChampDImportation.Vente);
            // compte de départ
            cl.CompteDeb = _Decimal(ChampDImportation.CompteDeb);
            // Montant Cadeaux
            cl.Montant_Cadeaux = _Decimal(ChampDImportation.MontantCadeaux);
            // Total_Article
            cl.Total_Article = _Int(ChampDImportation.TArticle);
            // Total_Passage
            cl.Total_Passage = _Int(ChampDImportation.TPassage);
            // Total_Vente
            cl.Total_Vente = _Decimal(ChampDImportation.TVente);
            // Date_Validite
            cl.Date_Validite = _DateNull(ChampDImportation.DateValidite_Carte);
            // P_Rem
            cl.P_Rem = _Decimal(ChampDImportation.PRem);
            // List de diffusion
            cl.ld_adresse = _ld(ChampDImportation.ld_adresse);
            cl.ld_Email = _ld(ChampDImportation.ld_Email);
            cl.ld_SMS = _ld(ChampDImportation.ld_SMS);
            cl.ld_tel = _ld(ChampDImportation.ld_tel);
            // Ajout du code
            cl.Code = code;

            // Nouveau système
            if (cl.Code != "")
            {
                // Rows that share a card code collapse to the first one read. Rows without a code
                // get "0", "1" and so on from _Cpt.
                MagasinLog = cl.Code;
            } else
            {
                MagasinLog = (_Cpt++).ToString();
            }
            // Ajout
            if (!_Clients.ContainsKey(MagasinLog))
            {
                // A later row with an existing key is ignored, not merged.
                _Clients.Add(MagasinLog, cl);
            }
        }

        /// <summary>
        /// Reads a diffusion-list flag. An inactive column or one of the listed negative words,
        /// after trimming and lowercasing, gives false; anything else gives true. For example
        /// "Oui", "1" or "x" give true, and " NON " gives false.
        /// </summary>
        private bool _ld(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (Info.Actif)
            {
                string Valeur = Info.Champ.Trim().ToLower();
                if (Valeur == "" || Valeur == "0" || 
                    Valeur == "false" || Valeur == "n" ||
                    Valeur == "non" || Valeur == "no") {
                    return false;
                } else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the trimmed, lowercased cell in _DicCarte, which is keyed on libelle exactly as
        /// read; an inactive column or an unknown label yields OptionClient.CarteDefaut.
        /// </summary>
        private string _TypeCarte(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return _UserParams.LocalComportement.OptionClient.CarteDefaut;
            }
            else
            {
                var Valeur = Info.Champ.Trim().ToLower();
                if (_DicCarte.ContainsKey(Valeur))
                {
                    return _DicCarte[Valeur];
                }
                else
                {
                    return _UserParams.LocalComportement.OptionClient.CarteDefaut;
                }
            }
        }

        /// <summary>
        /// Returns 0 for an inactive column or when ChampNumeric throws, so a bad amount never
        /// stops the row.
        /// </summary>
        private decimal _Decimal(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return 0;
            }
            else
            {
                try
                {
                    return Info.ChampNumeric;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Parses with DeFormatDate using the TypeDate option and keeps only the date part;
        /// inactive or unparsable input gives DateTime.Now, including the time.
        /// </summary>
        private DateTime _Date(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return DateTime.Now;
            }
            else
            {
                try
                {
                    return DeFormatDate(Info.Champ, OptionImportion.TypeDate).Date;

                }
                catch
                {
                    return DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Same parsing as _Date, but inactive or unparsable input gives null instead of now.
        /// </summary>
        private DateTime? _DateNull(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return null;
            }
            else
            {
                try
                {
                    return DeFormatDate(Info.Champ, OptionImportion.TypeDate).Date;

                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Cuts the value to at most DChamp.Taille characters. For example, a Taille of 5 turns
        /// "abcdefg" into "abcde" and leaves "abc" unchanged.
        /// </summary>
        private string _ALaBonneTaille(string Donnne, DescriptionChamp DChamp)
        {
            return Donnne.Substring(0, Math.Min(Convert.ToInt32(DChamp.Taille), Donnne.Length));
        }


        /// <summary>
        /// Active column: the trimmed value, truncated. Inactive column: the given default,
        /// lowercased, as for the IdentDefaut parameter.
        /// </summary>
        private string _Champ(ChampDImportation Position, DescriptionChamp DChamp, string defaut = "")
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return defaut.ToLower();
            }
            else
            {
                return _ALaBonneTaille(Info.Champ.Trim(), DChamp);
            }
        }

        /// <summary>
        /// Keeps digits and '+' in their order, so "+33 (0)1-23" becomes "+330123"; a string
        /// without either gives "".
        /// </summary>
        public string FiltreTel(string Tel)
        {
            string ok = "";

            foreach (var car in Tel)
            {
                if ((car >= '0' && car <= '9' || car == '+'))
                {
                    ok += car;
                }
            }
            return ok;
        }

        /// <summary>
        /// Resolves a country number from the cached value, then from the pays table, then from the
        /// default country. An inactive column gives the default without touching the cache.
        /// </summary>
        private string _Pays(ContexteMetier ContexteMetier, ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return Parametre.CurrentUser.Params.LocalComportement.PaysDefaut;
            }
            else
            {
                var Valeur = Info.Champ.Trim().ToLower();
                if (_DicPays.ContainsKey(Valeur))
                {
                    return _DicPays[Valeur];
                }
                else
                {
                    // On scinde le jtio
                    string[] ChampP = Valeur.ToLower().Split(',', '|', '-', ';');
                    // Text before the first ',', '|', '-' or ';' is the country and the next piece
                    // is the province, so "france - corse" gives "france" and "corse"; further
                    // pieces are ignored.
                    string pays = ChampP[0].Trim();
                    string province = "";
                    if (ChampP.Length > 1)
                    {
                        province = ChampP[1].Trim();
                    }
                    // Single quotes are doubled because both values are written into the SQL text.
                    string paysSql = pays.Replace("'", "''");
                    string provinceSql = province.Replace("'", "''");
                    // On recherche dans la base
                    ContexteMetier.SQLReader($"SELECT DISTINCT polaris_unaccent(pays), no_pays FROM pays WHERE polaris_unaccent(pays) = polaris_unaccent('{paysSql}') and polaris_unaccent(province) = polaris_unaccent('{provinceSql}') ", (SQLReaderResult data) =>
                    {
                        // The query may return several rows; only the first no_pays read is
                        // cached.
                        if (!_DicPays.ContainsKey(Valeur))
                        {
                            _DicPays.Add(Valeur, data.DataReader.GetString(1));
                        }
                    });
                    if (_DicPays.ContainsKey(Valeur))
                    {
                        return _DicPays[Valeur];
                    }
                    else
                    {
                        // On le rajoute en erreur
                        ContexteMetier.Logs.Warning($"Pays {Valeur} inconnu, il est remplacé par le pays par défaut");
                        // Caching the default stops the same unknown value from being queried and
                        // warned about again.
                        _DicPays.Add(Valeur, CurrentUser.Params.LocalComportement.PaysDefaut);
                        return CurrentUser.Params.LocalComportement.PaysDefaut;
                    }
                }
            }
        }

        /// <summary>
        /// Memo text: trimmed but, unlike _Champ, not cut to a column size.
        /// </summary>
        private string _Text(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return "";
            }
            else
            {
                return Info.Champ.Trim();
            }
        }

        /// <summary>
        /// Returns 0 when the column is inactive or when ChampInt throws.
        /// </summary>
        private int _Int(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return 0;
            }
            else
            {
                try
                {
                    return Info.ChampInt;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Filters before truncating, so the length limit counts only the characters that are kept.
        /// </summary>
        private string _Tel(ChampDImportation Position, DescriptionChamp DChamp)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return "";
            }
            else
            {
                return _ALaBonneTaille(FiltreTel(Info.Champ.Trim()), DChamp);
            }
        }

        /// <summary>
        /// The Sexe column is read first, accepting French words for women and men; an unknown
        /// value or an inactive column falls back to the title in Ident.
        /// </summary>
        private Sexe _Sex(string Ident, Sexe defaut = Sexe.Unknown)
        {
            var Info = _InfoImportation[ChampDImportation.Sexe];
            if (Info.Actif)
            {
                switch (Info.Champ.Trim().ToLower())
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
                        // Clearing Champ on the shared InfoChamp is what lets the Ident fallback
                        // below run.
                        Info.Champ = "";
                        break;
                }
            }
            else
            {
                Info.Champ = "";
            }
            if (Info.Champ == "")
            {
                // Ident is already lowercased by Import, so "Mme" matches "mme"; any other title
                // returns defaut.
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
            }
            return defaut;
        }

        /// <summary>
        /// Commas become dots, then the value is parsed as an integer with _Format. A day from 1 to
        /// 31 is returned, an integer outside that range falls through to 0, and text that is not
        /// an integer is parsed as a date by FormatDate.GetDate to take its day. For example "15"
        /// gives 15 and "40" gives 0.
        /// </summary>
        private int _Jour(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return 0;
            }
            else
            {
                string Valeur = Info.Champ.Trim().Replace(',', '.');
                try
                {
                    int Res = Convert.ToInt32(Valeur, _Format);
                    if (Res >= 1 && Res <= 31)
                    {
                        return Res;
                    }
                }
                catch
                {
                    try
                    {
                        return FormatDate.GetDate(Valeur).Day;
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Same steps as _Jour, with a range of 1 to 12 and the month of a parsed date.
        /// </summary>
        private int _Mois(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return 0;
            }
            else
            {
                string Valeur = Info.Champ.Trim().Replace(',', '.');
                try
                {
                    int Res = Convert.ToInt32(Valeur, _Format);
                    if (Res >= 1 && Res <= 12)
                    {
                        return Res;
                    }
                }
                catch
                {
                    try
                    {
                        return FormatDate.GetDate(Valeur).Month;
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// 0 stays 0, values of 1900 or more are kept, and values under 100 get 1900 added, so "85"
        /// gives 1985 and "05" gives 1905. Values from 100 to 1899 fall through to 0, and
        /// non-integer text is parsed as a date to take its year.
        /// </summary>
        private int _Annee(ChampDImportation Position)
        {
            var Info = _InfoImportation[Position];
            if (!Info.Actif)
            {
                return 0;
            }
            else
            {
                // On remet le format correct
                string Valeur = Info.Champ.Trim().Replace(',', '.');
                try
                {
                    int Res = Convert.ToInt32(Valeur, _Format);
                    if (Res == 0)
                    {
                        return 0;
                    }
                    else if (Res >= 1900)
                    {
                        return Res;
                    }
                    else if (Res < 100)
                    {
                        return Res + 1900;
                    }
                }
                catch
                {
                    try
                    {
                        return FormatDate.GetDate(Valeur).Year;
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Prepares a run: one progress step, an empty country cache, card types loaded from the
        /// database and an empty _Clients.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(Translate("Importation des clients"), Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(Translate("Traitement des clients"));
            _DicPays = new Dictionary<string, string>();
            var cm = _IExtracteur.CreateContexteMetier(Source);

            _DicCarte = new Dictionary<string, string>();
            // Card types are loaded once here for _TypeCarte; the two columns are read as strings.
            cm.SQLReader($"SELECT DISTINCT libelle, no_typecarte  FROM typecarte", (SQLReaderResult data) =>
            {
                if (!_DicCarte.ContainsKey(data.DataReader.GetString(0)))
                {
                    _DicCarte.Add(data.DataReader.GetString(0), data.DataReader.GetString(1));
                }

            });


            // _Clients is emptied here, so each run starts with no records.
            _Clients = new Dictionary<string, Client>();

        }

        protected override void Fin(ProgressTraitment Source)
        {
            // Records are written only when no error was counted; any error leaves them unwritten
            // and sets _ToBeContinue to false.
            if (CptError == 0)
            {
                if (_IExtracteur.Graphique)
                {
                    Enregistrement(Source);
                }
            }
            else
            {
                _ToBeContinue = false;
            }
        }

        // Enregistrer les données dans la base !
        public override void Enregistrement(ProgressTraitment Source)
        {
            // Writes every record in _Clients. Each one is matched to a member or creates one,
            // then it is filled, checked and saved. A record that fails does not stop the others.
            ContexteMetier cm = _IExtracteur.CreateContexteMetier();
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(Translate("Importation des clients"),
                    Translate("Ecriture dans la base"), true));
            // The progress bar counts one unit per record.
            Source.Stats.ChangeToStep(0, _Clients.Count);
            Source.Stats.Invalidate();
            IExtracteur.CreateContexteMetier(Source);
            foreach (var cl in _Clients.Values)
            {
                // A partir du code ou du mail on recherche un membre
                Source.Stats.CurrentNbMade++;
                MetierClient tMembre = null;

                // Lookup order is card code, then mail; a result without NoMembre is treated as
                // not found.
                if (cl.Code != "" && tMembre == null)
                {
                    tMembre = MetierClient.LoadCode(cm, cl.Code);
                    if (!tMembre.GetMembreNoMembre().HasValue)
                    {
                        tMembre = null;
                    }
                }
                if (cl.Mail != "" && tMembre == null)
                {
                    // Pas de json car on efface toutes les caracs
                    tMembre = MetierClient.LoadMail(cm, cl.Mail, null, true);
                    if (!tMembre.GetMembreNoMembre().HasValue)
                    {
                        tMembre = null;
                    }
                }
                if (tMembre == null)
                {
                    // A created member has no NoMembre until it is saved, which the tests below
                    // use to tell a new member from an existing one.
                    tMembre = MetierClient.CreateClient(cm);
                }
                tMembre.SetMembreNom(cl.Nom);
                tMembre.SetMembrePrenom(cl.Prenom);
                // Identité
                tMembre.SetMembreIdent(cl.Ident);
                // membre
                tMembre.SetMembreSexe(cl.Sexe);
                // Mémo
                tMembre.SetMembreMemo(cl.Memo);

                // Day, month and year values lie within Int16 range. Criteria come from _Int
                // without bounds, so a value outside that range makes Convert.ToInt16 throw here.
                tMembre.SetMembreJJ1(Convert.ToInt16(cl.JJ1));
                tMembre.SetMembreMM1(Convert.ToInt16(cl.MM1));
                tMembre.SetMembreAA1(Convert.ToInt16(cl.AA1));

                tMembre.SetMembreJJ2(Convert.ToInt16(cl.JJ2));
                tMembre.SetMembreMM2(Convert.ToInt16(cl.MM2));
                tMembre.SetMembreAA2(Convert.ToInt16(cl.AA2));

                tMembre.SetMembreJJ3(Convert.ToInt16(cl.JJ3));
                tMembre.SetMembreMM3(Convert.ToInt16(cl.MM3));
                tMembre.SetMembreAA3(Convert.ToInt16(cl.AA3));

                tMembre.SetMembreCrit1(Convert.ToInt16(cl.Crit1));
                tMembre.SetMembreCrit2(Convert.ToInt16(cl.Crit2));
                tMembre.SetMembreCrit3(Convert.ToInt16(cl.Crit3));

                tMembre.SetMembreTel1(cl.Tel1);
                tMembre.SetMembreTel2(cl.Tel2);
                tMembre.SetAdressesTel1(cl.Tel3);
                tMembre.SetAdressesFax(cl.Fax);

                // With NoModifEmail true, mail is written only on a new member; otherwise any
                // non-empty mail overwrites the existing one. An empty mail never clears a stored
                // one.
                if ((TBool)_InfoImportation[OptionImportion.NoModifEmail].Donnee == TBool.True)
                {
                    if (tMembre.GetMembreNoMembre() == null && cl.Mail != "")
                    {
                        tMembre.SetMembreMail(cl.Mail);
                    }
                }
                else if (cl.Mail != "")
                {
                    tMembre.SetMembreMail(cl.Mail);
                }

                tMembre.SetMembreRaisonSocial(cl.raisonsociale);
                tMembre.SetMembreTVAIntra(cl.tva_intra);
                tMembre.SetMembreNAF(cl.code_naf);
                tMembre.SetMembreSIRET(cl.siret);

                tMembre.SetAdressesAdresse1(cl.Adresse1);
                tMembre.SetAdressesAdresse2(cl.Adresse2);
                tMembre.SetAdressesAdresse3(cl.Adresse3);
                tMembre.SetAdressesCodePostal(cl.Code_Postal);
                tMembre.SetAdressesVille(cl.Ville);

                tMembre.SetCompteDepart(cl.CompteDeb);

                // Country and card type numbers are kept as text and converted to long here; text
                // that is not a number would throw.
                tMembre.SetAdressesNoPays(Convert.ToInt64(cl.No_Pays));
                tMembre.SetFamilleClientDateCreate(cl.Date_Create);

                // Pas de pensose "pas définie" pour un magasin
                if (!tMembre.GetMembreNoMembre().HasValue)
                {
                    tMembre.SetFamilleClientNoMagasin(Convert.ToInt64(cl.No_Magasin));

                    // mot de passe
                    if (cl.MotDePasse != "")
                        tMembre.SetMembreMotDePasse(cl.MotDePasse);
                }

                // For a new member, a card is built with every counter, date and the code from the
                // row.
                if (tMembre.GetMembreNoMembre().HasValue == false)
                {
                    MetierCarteClient tMetier = new MetierCarteClient();
                    tMetier.SetCarteClientNoTypeCarte(cm, Convert.ToInt64(cl.No_TypeCarte));
                    tMetier.SetCarteClientDateEmit(cl.Date_Emit);
                    tMetier.SetCarteClientDateValidite(cl.Date_Validite);
                    if (cl.Code != "")
                        tMetier.SetCode(cl.Code);
                    tMetier.SetCarteClientNPoint(cl.N_Point);
                    tMetier.SetCarteClientNArticle(cl.N_Article);
                    tMetier.SetCarteClientVente(cl.Vente);
                    tMetier.SetCarteClientMontantCadeaux(cl.Montant_Cadeaux);
                    tMetier.SetCarteClientNPassage(cl.N_Passage);
                    tMetier.SetCarteClientTotalArticle(cl.Total_Article);
                    tMetier.SetCarteClientTotalPassage(cl.Total_Passage);
                    tMetier.SetCarteClientTotalVente(cl.Total_Vente);
                    tMetier.SetCarteClientPRemise(cl.P_Rem);
                    tMembre.ADDCarte(tMetier);
                }
                else
                {
                    // For an existing member, the card of the same type is reused, or a new one is
                    // added; its validity is cleared in both cases.
                    var tCarte = RechercheCarte(tMembre, Convert.ToInt64(cl.No_TypeCarte));
                    if (tCarte == null)
                    {
                        tCarte = new MetierCarteClient();
                        tMembre.ADDCarte(tCarte);
                    }
                    tCarte.SetCarteClientDateValidite(null);

                    // Est-ce une carte existante ou bien à créer ?
                    if (!tCarte.GetCarteClientNoCarte().HasValue)
                    {
                        // A card without a number gets the member's creation date as its emit date
                        // and the type; a numbered card only has its code updated.
                        tCarte.SetCarteClientDateEmit(tMembre.GetFamilleClientDateCreate());
                        tCarte.SetCarteClientNoTypeCarte(cm, Convert.ToInt64(cl.No_TypeCarte));
                        if (cl.Code != "")
                            tCarte.SetCode(cl.Code);
                    }
                    else
                    {
                        if (cl.Code != "")
                            tCarte.SetCode(cl.Code);
                    }

                    // Only the points are updated on an existing member's card.
                    tCarte.SetCarteClientNPoint(cl.N_Point);
                }
                // Listes de diffusion
                List<int> TabRelus = null;
                // CheckData fills TabRelus with error codes. The list flags are added after this
                // call, so they are not part of the check.
                tMembre.CheckData(cm, ref TabRelus);
                {
                    if (cl.ld_adresse)
                        tMembre.AddListDiffusion(16384L);
                    if (cl.ld_Email)
                        tMembre.AddListDiffusion(32768L);
                    if (cl.ld_SMS)
                        tMembre.AddListDiffusion(49152L);
                    if (cl.ld_tel)
                        tMembre.AddListDiffusion(81920L);
                }
                // Any error code skips saving this record and logs the row as JSON, followed by
                // each error description.
                if (TabRelus.Count > 0)
                {
                    cm.Logs.Warning("Impossible d'importer : {0}", cl.ToJSON());
                    foreach (int err in TabRelus)
                    {
                        cm.Logs.Warning(tMembre.DescriptionError(err));
                    }
                    continue;
                }
                try
                {
                    // A failed save is logged and the loop goes on with the next record.
                    tMembre.Sauvegarde(cm);
                }
                catch (Exception err)
                {
                    cm.Logs.Warning(err, "Erreur sur : {0}", cl.ToJSON());
                }
            }
            // After all records are processed, the control file from AddControlFile is sent to the
            // replicator.
            _IExtracteur.SendToReplicateur(Source, AddControlFile());
        }

        /// <summary>
        /// Returns the member's first card whose type number equals no_type_carte, or null when no
        /// card matches.
        /// </summary>
        private MetierCarteClient RechercheCarte(MetierClient tMembre, long no_type_carte)
        {
            foreach (var tCarte in tMembre.GetCartes())
            {
                if (tCarte.GetCarteClientNoTypeCarte() == no_type_carte)
                {
                    return tCarte;
                }
            }
            return null;
        }
    }
}
