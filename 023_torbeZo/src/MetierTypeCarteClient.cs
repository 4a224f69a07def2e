using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using DalvaFen;
using TemplateObjet.API;
using TemplateObjet;

namespace torbeZo
{
    /// <summary>
    /// Gestion de la classe métier pour les types client
    /// </summary>
    public class MetierTypeCarteClient : RepMetier.CMetier
    {
        #region Variable(s)

        private RepMetier.TClassTable _TypeCarteClient;

        private bool _ReadOnly;

        private TOptionCarte _OptionCarte;

        #endregion Variable(s)

        #region Constante(s)

        /// <summary>
        /// Placeholder {0} is replaced by a selector index, so each row of a UNION of these queries
        /// carries the index of the selector that produced it.
        /// </summary>
        private const string ControleFiltre = @"SELECT a.no_article, {0}, a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)";

        public const string RFiltre =
            "SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, {0}, c.no_critmod, lt.no_libtaille FROM critmod AS c " +
            "LEFT JOIN critcode USING(no_critmod) " +
            "LEFT JOIN libtaille AS lt USING(no_libtaille) " +
            "LEFT JOIN modele AS m USING(no_modele) " +
            "LEFT JOIN niveau1 AS n1 USING (no_niveau1) " +
            "LEFT JOIN niveau2 AS n2 USING (no_niveau2) " +
            "LEFT JOIN niveau3 AS n3 USING(no_niveau3) " +
            "LEFT JOIN niveau4 AS n4 USING (no_niveau4)";

        #endregion Constante(s)
        #region Constructeur(s)
        /// <summary>
        /// Création.
        /// </summary>
        public MetierTypeCarteClient(List<RepMetier.PluginMetier> PluginMetiers = null)
            : base(PluginMetiers)
        {
            // Card types are not segmented by store; store membership is held in the cartemagasin
            // child rows instead.
            TransactionClient = true;
            SegmentationMagasin = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.CPLevel1;

            // The cached options must be dropped after every load, otherwise options from a
            // previously loaded row would survive.
            EvApresLoad += (s, e) => ApresLoad();

            // Options are serialised back into paramobject just before saving, so changes made
            // through the option objects reach the database.
            EvAvantSauvegarde += (s, e) => SauvOptionChAuto();
        }

        /// <summary>
        /// Contrôleur général pour la gestion des types client
        /// </summary>
        /// <param name="TypeCarteClient">Table globale à notre fichier</param>
        internal MetierTypeCarteClient(RepMetier.TClassTable TypeCarteClient)
            : base()
        {
            // This instance only wraps an existing table: NewClass will not replace it and
            // ListCheckData always reports error 1.
            _ReadOnly = true;
            _TypeCarteClient = TypeCarteClient;
            ApresLoad();
        }
        #endregion Constructeur(s)

        #region Méthode(s)

        /// <summary>
        /// Appeler après le Load()
        /// </summary>
        protected virtual void ApresLoad()
        {
            // Reset first, because GetOptionCarte only deserialises when the cache is null.
            _OptionCarte = null;
            GetOptionCarte();
        }

        /// <summary>
        /// Sauvegarde des options automatique
        /// </summary>
        private void SauvOptionChAuto()
        {
            // With no options, paramobject is written as an empty string rather than left
            // unchanged.
            if (_OptionCarte != null)
            {
                SerialiseurOption Ser = new SerialiseurOption(_OptionCarte);
                _TypeCarteClient["paramobject"] = Ser.ToXml();
            }
            else
                _TypeCarteClient["paramobject"] = "";
        }

        /// <summary>
        /// Permet de créer une ou plusieurs classes attachée au parent.
        /// </summary>
        /// <param name="Parent">Table parente</param>
        /// <param name="ContexteCMetier">Contexte aydant à la création de la classe.</param>
        /// <returns>Renvoi les classes créer et attachée au parent.</returns>
        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
        {
            // In read-only mode the table given to the constructor is returned as is.
            if (!_ReadOnly)
            {
                _TypeCarteClient = new RepMetier.TClassTable(Parent, new Ref_TypeCarte(TypeRW.Write), ContexteCMetier);
            }
            return new RepMetier.TClassTable[] { _TypeCarteClient };
        }

        /// <summary>
        /// Charge une classe métier pour la gestion des types de carte client
        /// </summary>
        /// <param name="Contexte">Connexion de la base</param>
        /// <param name="No_TypeCarte">Numéro pour l'identification de la fiche type client</param>
        /// <param name="PluginMetiers">Plugin métier</param>
        /// <returns>Nouvelle Instance</returns>
        public static MetierTypeCarteClient LoadFromTypeCarteClient(ContexteMetier Contexte, string No_TypeCarte, List<RepMetier.PluginMetier> PluginMetiers = null)
        {
            // Throws if the text is not a valid 64-bit integer.
            return LoadFromTypeCarteClient(Contexte, Convert.ToInt64(No_TypeCarte), PluginMetiers);
        }

        /// <summary>
        /// Charge une classe métier pour la gestion des types de carte client
        /// </summary>
        /// <param name="Contexte">Connexion de la base</param>
        /// <param name="No_TypeCarte">Numéro pour l'identification de la fiche type client</param>
        /// <param name="PluginMetiers">Plugin métier</param>
        /// <returns>Nouvelle Instance</returns>
        public static MetierTypeCarteClient LoadFromTypeCarteClient(ContexteMetier Contexte, long No_TypeCarte, List<RepMetier.PluginMetier> PluginMetiers = null)
        {
            MetierTypeCarteClient mtc = new MetierTypeCarteClient(PluginMetiers);
            // The number is formatted into the SQL condition; being a long, only digits and a sign
            // can appear.
            mtc.Load(Contexte, new RepMetier.ChampWhere("typecarte", string.Format("typecarte.no_typecarte = {0}", No_TypeCarte)));
            return mtc;
        }

        /// <summary>
        /// Récupère l'option de carte, si elle est null elle est initialisé au type aucune.
        /// </summary>
        /// <returns>Retourne l'option choisi pour la carte</returns>
        public TOptionCarte GetOptionCarte()
        {
            if (_OptionCarte == null)
            {
                // Any failure while reading paramobject (null, empty or invalid XML) falls back to
                // options of the base type.
                try
                {
                    _OptionCarte = ((SerialiseurOption)SerializableXml<SerialiseurOption>.LoadFromXML((string)_TypeCarteClient["paramobject"])).OptionCarte;
                }
                catch
                {
                    _OptionCarte = new TOptionCarte();
                }
            }
            return _OptionCarte;
        }

        /// <summary>
        /// Récupère l'option de carte en tant que carte à point
        /// </summary>
        /// <returns></returns>
        public TPoint GetOptionPoint()
        {
            // These accessors return null when the options are of another card type.
            return GetOptionCarte() as TPoint;
        }

        /// <summary>
        /// Récupère l'option de carte en tant que carte de fidélité
        /// </summary>
        /// <returns></returns>
        public TFidelite GetOptionFidelite()
        {
            return GetOptionCarte() as TFidelite;
        }

        /// <summary>
        /// Récupère l'option de carte en tant que carte à remise
        /// </summary>
        /// <returns></returns>
        public TRemise GetOptionRemise()
        {
            return GetOptionCarte() as TRemise;
        }

        public TDeclancheur GetOptionDeclancheur()
        {
            return GetOptionCarte() as TDeclancheur;
        }

        /// <summary>
        /// Permet de vérifier l'ensemble des informations de la classe métier
        /// </summary>
        /// <param name="ContexteMetier">Connexion de la base</param>
        /// <returns>Liste des erreurs rencontrées ou null si pas d'erreur</returns>
        [ErreurAttribut(@"1 : Lecture Seule
                         2 : Le libellé n'est pas défini
                         3 : Aucun magasin de définie
                         4 : le nombre de palier ne peut être nulle (fidélité)
                         5 : le nombre de palier ne peut être nulle (Point)
                         6 : Le palier n'est pas unique (fidélité)
                         7 : Le palier n'est pas unique (Point)
                         8 : Le seuil de point n'est pas unique (Point)
                         9 : Les montants sont en double (fidélité)
                         10 : les pourcentages sont en double (fidélité)
                         11 : le message du ticket n'est pas définie
                         12 : Les montants sur les point sont en double (Point)
                         13 : Les point sur les montants sont en double (Point)
                         14 : Les pourcentages sur les points sont en double (Point)
                         15 : Les point sur les pourcentages sont en double (Point)
                         16 : Aucun cadeau de définie (fidélité)
                         17 : Aucun cadeau de définie (Point)
                         18 : les points des cadeaux sont mal défini (fidélité)
                         19 : Les données sur les cadeaux ne sont pas cohérente (fidélité)
                         20 : Les données sur les cadeaux ne sont pas cohérente (Point)
                         21 : Selon les articles achetés n'est plus supporté
                         22 : les magasins n'ont pas tous la même monnaie
                         23 : Un modèles de vente n'est pas saisie")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Options are written to paramobject first, so the check sees the same state that
            // would be saved.
            SauvOptionChAuto();

            List<int> E = new List<int>();

            if (_ReadOnly)
                E.Add(1);//Lecture Seule

            if (_TypeCarteClient["libelle"] == null || ((string)_TypeCarteClient["libelle"]) == "")
                E.Add(2);//Le libellé n'est pas défini

            List<long> magasins = GetMagasins();
            if (magasins.Count == 0)
                E.Add(3);//Aucun magasin de définie
            else if (!((bool)ContexteMetier.SQLReader($"SELECT count(distinct no_monnaies) = 1 FROM magasin WHERE no_magasin IN({StringSQL.GenerationIN(magasins)})")))
            {
                E.Add(22);
            }

            switch (GetOptionCarte().PluginFID)
            {
                case PluginFID.FidCarteMultiCarte:
                    // For a multi-card, each linked card type (slots 1 to 3) needs its sales
                    // model; each empty slot adds its own 23, so 23 can appear more than once.
                    if (GetOptionCarte().NoTypeCarte1 != null && GetOptionCarte().NoCritmod1 == null)
                        E.Add(23);
                    if (GetOptionCarte().NoTypeCarte2 != null && GetOptionCarte().NoCritmod2 == null)
                        E.Add(23);
                    if (GetOptionCarte().NoTypeCarte3 != null && GetOptionCarte().NoCritmod3 == null)
                        E.Add(23);
                    break;
                case PluginFID.FidCarteMultiCarteFille:
                    // A child card of a multi-card needs no stores of its own, so the store and
                    // currency errors are withdrawn.
                    E.Remove(3);
                    E.Remove(22);
                    break;
                case PluginFID.FidCarteProgressive:

                    break;
            }


            switch (GetOptionCarte().ActionCarte)
            {
                case TypeCarte.CarteFidelite:
                    TFidelite TFid = GetOptionFidelite();
                    // gestion extérieure, on ne contrôle pas les paramètres de saisie
                    if (TFid.Declancheur != Declancheur.Aucun && TFid.Declancheur != Declancheur.GestionExterieur)
                    {
                        // With no trigger or an external trigger, none of these rules apply.
                        if (TFid.NbPalier <= 0)
                            E.Add(4);//le nombre de palier ne peut être nulle

                        if (DoublonDecimal(TFid.Paliers))
                            E.Add(6);

                        switch (TFid.Avantage)
                        {
                            case Avantage.Montant:
                                if (DoublonDecimal(TFid.ListMontant))
                                    E.Add(9);
                                break;
                            case Avantage.PourcentageTotal:
                            case Avantage.PourcentageDebit:
                            case Avantage.PourcentageProchainDebit:
                                if (DoublonDecimal(TFid.ListPourcentage))
                                    E.Add(10);
                                break;
                            case Avantage.TypeMessage:
                                if ((TFid.MessageTicket == null) || (TFid.MessageTicket == ""))
                                    E.Add(11);
                                break;
                            case Avantage.SelonArticle:
                                E.Add(21);
                                break;
                        }

                        if (TFid.Cadeau)
                        {
                            if (GetSelecteurs().Count == 0)
                                E.Add(16);
                            else if (this.RechercheSelecteur(ContexteMetier, GetSelecteurs()))
                                E.Add(19);//Les données sur les cadeaux ne sont pas cohérente

                            if (DoublonDecimal(TFid.PointCadeaux))
                                E.Add(18);
                        }
                    }
                    break;
                case TypeCarte.CartePoint:
                    TPoint TPoint = GetOptionPoint();
                    // gestion extérieure, on ne contrôle pas les paramètres de saisie
                    if (TPoint.Declancheur != Declancheur.Aucun && TPoint.Declancheur != Declancheur.GestionExterieur)
                    {
                        if (TPoint.NbPalier <= 0)
                            E.Add(5);//le nombre de palier ne peut être nulle

                        // The pair overload returns 1 for a bad first value (level) and 2 for a
                        // bad second value (threshold); each maps to its own error.
                        switch (this.DoublonDecimal(TPoint.Paliers))
                        {
                            case 1://doublon sur le palier de la liste
                                E.Add(7);
                                break;
                            case 2://doublon sur le seuil de la liste
                                E.Add(8);
                                break;
                            default://pas de doublon
                                break;
                        }

                        // Amount and percentage lists are not checked for progressive cards.
                        if (TPoint.PluginFID != PluginFID.FidCarteProgressive)
                        {

                            if (TPoint.Montant)
                            {
                                switch (this.DoublonDecimal(TPoint.ListMontant))
                                {
                                    case 1:
                                        E.Add(12);
                                        break;
                                    case 2:
                                        E.Add(13);
                                        break;
                                    default:
                                        break;
                                }
                            }

                            if (TPoint.Pourcentage)
                            {
                                switch (this.DoublonDecimal(TPoint.ListPourcentage))
                                {
                                    case 1:
                                        E.Add(14);
                                        break;
                                    case 2:
                                        E.Add(15);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        //Cadeau
                        if (TPoint.Cadeau)
                        {
                            if (GetSelecteurs().Count == 0)
                                E.Add(17);
                            else if (this.RechercheSelecteur(ContexteMetier, GetSelecteurs()))
                                E.Add(20);//Les données sur les cadeaux ne sont pas cohérente
                        }
                    }
                    break;
                case TypeCarte.CarteRemise:
                    // Discount cards have no rule to check here.
                    GetOptionRemise();
                    break;
            }

            return E;
        }

        /// <summary>
        /// Contrôle d'un doublon dans une liste
        /// </summary>
        /// <param name="list">liste des valeurs</param>
        /// <returns>renvoi true s'il y a un doublon ou une valeur nulle, false sinon</returns>
        public bool DoublonDecimal(List<decimal> list)
        {
            HashSet<decimal> Controle = new HashSet<decimal>();
            foreach (decimal value in list)
            {
                if (Controle.Contains(value) || value == 0)
                    return true;
                Controle.Add(value);
            }
            return false;
        }

        /// <summary>
        /// Contrôle d'un doublon dans une liste de couple
        /// </summary>
        /// <param name="list">liste des valeurs</param>
        /// <returns>0 s'il n'y a pas de doublon, 1 s'il y a doublon sur les premiers, 2 s'il y a un doublon sur les derniers.</returns>
        public int DoublonDecimal(List<List<decimal>> list)
        {
            HashSet<decimal> Controle = new HashSet<decimal>();
            HashSet<decimal> Controle2 = new HashSet<decimal>();
            foreach (List<decimal> value in list)
            {
                if (Controle.Contains(value[0]) || value[0] == 0)
                    return 1;
                Controle.Add(value[0]);

                if (Controle2.Contains(value[1]) || value[1] == 0)
                    return 2;
                Controle2.Add(value[1]);
            }
            return 0;
        }

        /// <summary>
        /// Permet de mettre à jour la base avec la table de type de client, utile pour les ecr ou sqlite lorsque l'on ne vient pas de la table typecarte
        /// </summary>
        /// <param name="CarteClient"></param>
        internal void SetTypeCarte(RepMetier.TClassTable CarteClient)
        {
            // After this the card type is read-only in this instance and is attached to the card
            // as a read table.
            _TypeCarteClient.Comportement.TypeRW = TypeRW.Read;
            _ReadOnly = true;
            CarteClient.SetTableRead("typecarte", _TypeCarteClient);
        }

        /// <summary>
        /// Calcul la date de validité de la carte en fonction de ses paramètres
        /// </summary>
        /// <returns></returns>
        public DateTime? CalculDateValidite()
        {
            switch (GetOptionCarte().Validite)
            {
                case Validite.RelativeCreation:
                case Validite.RelativeVente:
                    // Both relative modes count NbJour days from now; the time of day is kept.
                    // Example: NbJour 30 on 1 March 14:00 gives 31 March 14:00.
                    return DateTime.Now.AddDays(GetOptionCarte().NbJour);
                case Validite.Fix:
                    return FormatDate.ScriptDate(GetOptionCarte().ScriptDate);

                case Validite.Aucune:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Calcul le nombre de point initial de la carte
        /// </summary>
        /// <returns></returns>
        public int CalculNPoint()
        {
            if (GetOptionCarte().ActionCarte == TypeCarte.CartePoint)
            {
                return (GetOptionCarte() as TPoint).PointDefaut;
            }
            else//pas une carte à Point
                return 0;
        }

        public decimal CalculPRemise()
        {
            if (GetOptionCarte().ActionCarte == TypeCarte.CarteRemise)
            {
                return (GetOptionCarte() as TRemise).PourcentageDefaut;
            }
            else//pas une carte à Remise
                return 0;
        }

        /// <summary>
        /// Verification de lavidité du point en fonction des parametre de la fidélité
        /// </summary>
        /// <param name="DatePoint"></param>
        /// <param name="DateVte"></param>
        /// <returns></returns>
        public bool IsPointFlottantValide(DateTime DatePoint, DateTime DateVte)
        {
            TPoint TP = GetOptionCarte() as TPoint;

            if (TP != null)
            {
                if (TP.PointFlottant)
                {
                    // Floating points stay valid back to the first day of the sale's month minus
                    // NMoisPointFlottant months. Example: sale on 15 June 2023 with 3 months keeps
                    // points dated from 1 March 2023.
                    DateTime DateMaxInf = new DateTime(DateVte.Year, DateVte.Month, 1);
                    DateMaxInf = DateMaxInf.AddMonths(-TP.NMoisPointFlottant);
                    return (DatePoint.Date >= DateMaxInf.Date);
                }
            }
            // Cards that are not point cards, or have no floating points, always keep their
            // points.
            return true;
        }

        /// <summary>
        /// Récupère le libellé du type de carte client
        /// </summary>
        /// <returns>renvoi le libellé du type de carte client</returns>
        public string GetTypeCarteLibelle()
        {
            return (string)_TypeCarteClient["libelle"];
        }

        /// <summary>
        /// Indique si un magasin fait parti des magasins d'un type de carte client
        /// </summary>
        /// <param name="No_Magasin">le magasin à controler</param>
        /// <returns>Vrai si le magasin fait partie</returns>
        public bool IsMagasin(long No_Magasin)
        {
            // Unlike GetMagasins, this walks every cartemagasin row, not only those in A_Afficher.
            foreach (RepMetier.TClassTable x in (RepMetier.TClassTable)_TypeCarteClient.GetTables("cartemagasin"))
            {
                if ((long)x["no_magasin"] == No_Magasin) return true;
            }
            return false;
        }

        /// <summary>
        /// Ajoute un selecteur
        /// </summary>
        /// <returns>renvoi le selecteur ajouté</returns>
        public Selecteur AddGetSelecteur()
        {
            RepMetier.TClassTable x = _TypeCarteClient.GetTables("selecteur").AddNewClassTable();
            return new Selecteur(_TypeCarteClient, x);
        }

        /// <summary>
        /// Récupère l'ensemble des selecteurs
        /// </summary>
        /// <returns>les selecteurs</returns>
        public List<Selecteur> GetSelecteurs()
        {
            List<Selecteur> S = new List<Selecteur>();
            foreach (TClassTable x in _TypeCarteClient.GetTables("selecteur").A_Afficher)
            {
                S.Add(new Selecteur(_TypeCarteClient, x));
            }
            return S;
        }

        /// <summary>
        /// Efface tous les selecteurs
        /// </summary>
        private void ClearSelecteur()
        {
            // Selectors depend on the card type, so they are dropped whenever the type changes.
            foreach (TClassTable x in _TypeCarteClient.GetTables("selecteur").A_Afficher)
            {
                x.Delete();
            }
        }

        /// <summary>
        /// Sélectionne le type de carte client (Fidélité, Aucune, point)
        /// </summary>
        /// <param name="TypeCarte">type de carte</param>
        public void SetTypeCarte(TypeCarte TypeCarte)
        {
            // Options are only rebuilt when the type actually changes, so settings of the current
            // type are kept; an unknown type always resets.
            TOptionCarte OldValue = GetOptionCarte();

            // on ne réassigne pas au cas où l'objet serait déjà du bon type
            switch (TypeCarte)
            {
                case TypeCarte.CarteFidelite:
                    if (OldValue.ActionCarte != TypeCarte)
                    {
                        _OptionCarte = new TFidelite();
                        ClearSelecteur();
                    }
                    break;
                case TypeCarte.CartePoint:
                    if (OldValue.ActionCarte != TypeCarte)
                    {
                        _OptionCarte = new TPoint();
                        ClearSelecteur();
                    }
                    break;
                case TypeCarte.CarteRemise:
                    if (OldValue.ActionCarte != TypeCarte)
                    {
                        _OptionCarte = new TRemise();
                        ClearSelecteur();
                    }
                    break;
                default:
                    _OptionCarte = new TOptionCarte();
                    ClearSelecteur();
                    break;
            }
        }

        /// <summary>
        /// sauvegarde le libellé du type de carte client
        /// </summary>
        /// <param name="Libelle">libellé du type carte client</param>
        public void SetTypeCarteLibelle(string Libelle)
        {
            // Throws on null; the label is stored trimmed and in lower case.
            _TypeCarteClient["libelle"] = Libelle.Trim().ToLower();
        }

        /// <summary>
        /// sauvegarde le format de def_uid  du type de carte client
        /// </summary>
        /// <param name="format_def_uid">format de def_uid  du type carte client</param>
        public void SetTypeCarteFormatDefUID(string format_def_uid)
        {
            _TypeCarteClient["format_def_uid"] = format_def_uid;
        }

        public string GetTypeCarteFormatDefUID()
        {
            return (string)_TypeCarteClient["format_def_uid"];
        }

        /// <summary>
        /// Récupère le numéro du type de carte client
        /// </summary>
        /// <returns>Numéro du type de carte client</returns>
        public long GetTypeCarteNoTypeCarte()
        {
            return (long)this._TypeCarteClient["no_typecarte"];
        }

        /// <summary>
        /// Récupère la liste des numéros de magasin faisant partie des numéros de magasin du type de carte client 
        /// </summary>
        /// <returns></returns>
        public List<long> GetMagasins()
        {
            List<long> L = new List<long>();
            foreach (RepMetier.TClassTable TC in
                ((RepMetier.TClassTable)this._TypeCarteClient.GetTables("cartemagasin")).A_Afficher)
            {
                L.Add((long)TC["no_magasin"]);
            }
            return L;
        }

        /// <summary>
        /// Récupère la liste des numero de magasin faisant partie des numéros de magasin du type de carte cliené
        /// </summary>
        /// <returns></returns>
        public List<string> GetSMagasins()
        {
            List<string> L = new List<string>();
            foreach (RepMetier.TClassTable TC in
                ((RepMetier.TClassTable)this._TypeCarteClient.GetTables("cartemagasin")).A_Afficher)
            {
                L.Add(TC["no_magasin"].ToString());
            }
            return L;
        }

        /// <summary>
        /// Enregistre la liste des magasins dans le type de carte client
        /// </summary>
        /// <param name="No_Magasins">Liste des numéros de magasins</param>
        public void SetMagasin(List<string> No_Magasins)
        {
            List<long> L = new List<long>();
            foreach (string S in No_Magasins)
            {
                L.Add(Convert.ToInt64(S));
            }
            SetMagasin(L);
        }
        /// <summary>
        /// Enregistre la liste des numéros de magasins dans le type de carte client
        /// </summary>
        /// <param name="No_Magasins">Liste des numéros de magasins</param>
        public void SetMagasin(List<long> No_Magasins)
        {
            // H1 holds the wanted stores, H2 the existing rows that were kept, so only stores
            // missing from H2 get a new row.
            HashSet<long> H1 = new HashSet<long>();
            HashSet<long> H2 = new HashSet<long>();

            foreach (long x in No_Magasins)
            {
                H1.Add(x);
            }

            RepMetier.TClassTables TCs = _TypeCarteClient.GetTables("cartemagasin");
            foreach (RepMetier.TClassTable TC in TCs)
            {
                object magasin = TC["no_magasin"];
                if (magasin == null || !H1.Contains(((long)magasin)))
                    TC.Delete();
                else
                {
                    // Rows marked deleted but requested again are restored rather than duplicated.
                    TC.Restore();
                    H2.Add(((long)TC["no_magasin"]));
                }
            }

            // On parcour à nouveau la liste pour ajouter de nouveaux magasins
            foreach (long mag in No_Magasins)
            {
                if (!H2.Contains(mag))
                    TCs.AddNewClassTable()["no_magasin"] = mag;
            }
        }

        /// <summary>
        /// Returns true when one article is matched by more than one active selector, which makes
        /// the gift data inconsistent. Always false in design mode.
        /// </summary>
        public bool RechercheSelecteur(ContexteMetier ContexteMetier, List<Selecteur> Selecteurs)
        {
            if (!Parametre.Params.DesignMode)
            {
                string LeCtrl = "";
                Filters.UserFilterComponent UFC = ContexteMetier.CreateFilter("");
                // Setting the base query lets the filter component turn each selector's XML filter
                // into a SQL condition.
                UFC.FilterQuery(String.Format(ControleFiltre, 0));
                int idx = 0;
                foreach (Selecteur s in Selecteurs)
                {
                    idx++;
                    if (s.Quarantaine == TypeQuarantaine.AEnvoyer)
                    {
                        UFC.XMLFilter = s.ParamSelecteur;
                        string res = UFC.SQLFilter;
                        StringBuilder SB = new StringBuilder();
                        if (res != "")
                            SB.Append(String.Format("{0} WHERE {1}",
                                String.Format(ControleFiltre, idx),
                                res));
                        else
                            SB.Append(String.Format("{0}", String.Format(ControleFiltre, idx)));

                        if (LeCtrl == "")
                            LeCtrl = SB.ToString();
                        else
                            LeCtrl += " UNION " + SB.ToString();
                        // A selector with zero data ends the check as consistent, whatever the
                        // selectors after it.
                        if (s.Donnee == 0)
                            return false;
                    }
                }
                if (LeCtrl != "")
                {
                    bool test = false;
                    HashSet<long> controleArt = new HashSet<long>();
                    ContexteMetier.SQLReader(LeCtrl,
                        data =>
                        {
                            // Column 0 is no_article; seeing the same article twice across the
                            // UNION means two selectors overlap.
                            if (!controleArt.Contains(data.DataReader.GetInt64(0)))
                                controleArt.Add(data.DataReader.GetInt64(0));
                            else
                                test = true;
                        });
                    return test;
                }
            }
            return false;
        }

        #endregion Méthode(s)
        #region Classe(s) interne(s)

        internal class Ref_TypeCarte : TRefTable
        {
            public Ref_TypeCarte(DalvaFen.TypeRW TypeRW)
                : base("typecarte")
            {
                this.TypeRW = TypeRW;
                this.EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_CarteMagasin(TypeRW));
                    new TClassTables(e.Parent, new Ref_Selecteur(TypeRW));
                };
            }
        }

        private class Ref_CarteMagasin : TRefTable
        {
            public Ref_CarteMagasin(DalvaFen.TypeRW TypeRW)
                : base("cartemagasin")
            {
                // Store link rows use TypeInsWrite.IfExiste.
                this.TypeInsWrite = RepMetier.TypeInsWrite.IfExiste;

                this.TypeRW = TypeRW;
                this.EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Magasin());
                };
            }
        }

        private class Ref_Magasin : TRefTable
        {
            public Ref_Magasin()
                : base("magasin")
            {
                this.TypeRW = DalvaFen.TypeRW.Read;
                this.EvConstruction += (sender, e) =>
                {
                    // seul le champ no_magasin est à remplir pour les tables cartemagasin
                    e.Parent.Comportement.ForceAll(DalvaFen.TypeRW.None);
                    e.Parent.Comportement.Force(DalvaFen.TypeRW.Read, "no_magasin");
                };
            }
        }

        private class Ref_Selecteur : TRefTable
        {
            public Ref_Selecteur(DalvaFen.TypeRW TypeRW)
                : base("selecteur")
            {
                this.TypeRW = TypeRW;
                this.EvConstruction += (sender, e) =>
                    {
                        // New selectors start in the AEnvoyer state, which is the only state
                        // RechercheSelecteur checks.
                        e.Parent.SetLecture("quarantaine", (int)TypeQuarantaine.AEnvoyer);
                    };
            }
        }

        public class Selecteur : MetierData
        {
            #region Variable(s)

            private TClassTable _Selecteur;

            #endregion Variable(s)

            #region Constructeur(s)

            public Selecteur(TClassTable parent, TClassTable Selecteur)
                : base(parent)
            {
                _Selecteur = Selecteur;
            }


            #endregion Constructeur(s)

            #region Méthode(s)

            public long No_TypeCarte
            {
                get
                {
                    return (long)_Selecteur["no_typecarte"];
                }
                set
                {
                    _Selecteur["no_typecarte"] = value;
                }
            }

            public string Libelle
            {
                get
                {
                    return (string)_Selecteur["libelle"];
                }
                set
                {
                    // Throws on null; labels are stored in lower case.
                    _Selecteur["libelle"] = value.ToLower();
                }
            }

            public string ParamSelecteur
            {
                get
                {
                    return (string)_Selecteur["paramselecteur"];
                }
                set
                {
                    _Selecteur["paramselecteur"] = value;
                }
            }

            public decimal Donnee
            {
                get
                {
                    return (decimal)_Selecteur["donnee"];
                }
                set
                {
                    _Selecteur["donnee"] = value;
                }
            }

            public DalvaFen.TypeSelecteur Type
            {
                get
                {
                    return (DalvaFen.TypeSelecteur)_Selecteur["type"];
                }
                set
                {
                    _Selecteur["type"] = value;
                }
            }


            public TypeQuarantaine Quarantaine
            {
                get
                {
                    return (TypeQuarantaine)_Selecteur["quarantaine"];
                }
            }

            public void Delete()
            {
                _Selecteur.Delete();
            }

            #endregion Méthode(s)
        }

        #endregion Classe(s) interne(s)
    }
}
