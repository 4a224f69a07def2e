/*
 * A search control exposes, as designer properties, settings stored in fields of
 * AvAbstractRecherche. These cover the search source and its SQL conditions, the SQL pieces and
 * limit of the selection list, the pre-search settings, the browse GUID and the column headers.
 * Apart from Choix, each property only reads and writes its field, and the Category attributes
 * group them in the designer's property grid. Choix holds the chosen record's reference. A pending
 * reference takes precedence over the stored one, and assigning a new reference clears the cached
 * item lists and starts a lookup through RechercheInformation.
 */
using Browse;
using DesignProgress;
using LoadResources;
using LienSGBDM;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;
using ObnoTor;
using VegaControl;

namespace AvTextBox
{
    public class SAvRecherche : AvAbstractRecherche
    {

        [Description("Retourne ou définit l'appel à une fenêtre personnalisée"),
        Category("AvRecherche"),
        Browsable(true)]
        public string BaseModifier
        {
            get { return _BaseModifier; }
            set
            {
                _BaseModifier = value;
            }
        }

        [Description("Retourne ou définit le type de la fenêtre de sélection par défaut"),
        Category("AvRecherche"),
        Browsable(true)]
        public string Titre
        {
            get { return _Titre; }
            set
            {
                _Titre = value;
            }
        }

        /// <summary>
        /// DefaultValue only tells the designer when to leave the property out of generated code;
        /// it does not set the field, which keeps whatever the base class gives it.
        /// </summary>
        [Description("Retourne ou définit la table, la vue ou la jointure de recherche"),
        Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue("")]
        public string Table
        {
            get { return _Table; }
            set { _Table = value; }
        }

        /// <summary>
        /// Distinct and SqlUseDistinct are separate fields under separate categories (search data
        /// versus browse), so setting one leaves the other unchanged.
        /// </summary>
        [Description("Retourne ou définit si la commande DISTINCT est appliquée"),
        Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue(false)]
        public bool Distinct
        {
            get { return _Distinct; }
            set { _Distinct = value; }
        }

        [Description("Retourne ou définit la condition de jointure additionnelle"),
        Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue("")]
        public string SQLAddJointure
        {
            get { return _SQLAddJointure; }
            set { _SQLAddJointure = value; }
        }

        [Description("Retourne ou définit la condition \"WHERE\" sur la recherche"),
        Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue("")]
        public string SQLAddCondition
        {
            get { return _SQLAddCondition; }
            set { _SQLAddCondition = value; }
        }

        /// <summary>
        /// Virtual, so a derived control can replace how the search field is read or stored.
        /// </summary>
        [Description("Retourne ou définit le champ de recherche"),
        Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue("")]
        public virtual string Champ
        {
            get { return _Champ; }
            set { _Champ = value; }
        }

        /// <summary>
        /// Le champs de recherche pour la gestion de la touche "ENTREE" quand il n'y a qu'un seul resultat.
        /// </summary>
        [Description("Retourne ou définit le champ de référence interne (la clé primaire)"),
        Category("AvRecherche.Data"),
        Browsable(true)]
        public string RefInterne
        {
            get { return _RefInterne; }
            set { _RefInterne = value; }
        }


        /// <summary>
        /// Ensemble de la définition des colonnes de la liste de sélection
        /// </summary>
        [Description("Retourne ou définit la liste des entêtes des colonnes de la fenêtre de sélection par défaut"),
        Category("AvRecherche"),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BrowseColumnHeaderCollection Columns
        {
            get { return _IColumns; }
        }


        /// <summary>
        /// Colonnes enregistrées dans la liste de sélection
        /// </summary>
        [Description("Complète la liste de sélection de colonne"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlAddColSelect
        {
            get { return _SqlAddColSelect; }
            set { _SqlAddColSelect = value; }
        }

        /// <summary>
        /// Comment faire la référence de l'enregistrement
        /// </summary>
        [Description("Retourne ou définit le champ de référence de l'enregistrement"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlChampDeReference
        {
            get { return _SqlChampDeReference; }
            set { _SqlChampDeReference = value; }
        }

        [Description("Retourne ou définit la table, vue ou jointures de la commande Sql"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlAddTable
        {
            get { return _SqlAddTable; }
            set { _SqlAddTable = value; }
        }

        /// <summary>
        /// Completion de la table ou de la jointure
        /// </summary>
        [Description("Retourne ou définit une commande SQL libre après les jointures"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlAddLibre
        {
            get { return _SqlAddLibre; }
            set { _SqlAddLibre = value; }
        }

        /// <summary>
        /// Condition de sélection des enregistrements
        /// </summary>
        [Description("Retourne ou définit les conditions de sélection"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlAddWhere
        {
            get { return _SqlAddWhere; }
            set { _SqlAddWhere = value; }
        }

        [Description("Retourne ou définit l'ordre de sélection"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string SqlAddOrder
        {
            get { return _SqlAddOrder; }
            set { _SqlAddOrder = value; }
        }

        [Description("Retourne ou définit le nombre d'enregistrements limite de la liste de la fenêtre de sélection par défaut"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue(0)]
        public int SqlLimite
        {
            get { return _SqlLimite; }
            set { _SqlLimite = value; }
        }

        [Description("Retourne ou définit si le nombre d'enregistrements est limité dans la liste de la fenêtre de sélection par défaut"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue(false)]
        public bool ActiveLimite
        {
            get { return _ActiveLimite; }
            set { _ActiveLimite = value; }
        }


        [Description("Retourne ou définit si le mode DISTINCT est active sur le browse"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue(false)]
        public bool SqlUseDistinct
        {
            get { return _SqlUseDistinct; }
            set { _SqlUseDistinct = value; }
        }


        /// <summary>
        /// Stored apart from Champ and shown under its own "Table" category, so the two can hold
        /// different fields.
        /// </summary>
        [Description("Retourne ou définit le champ de la table SQL utilisé"),
        Category("Table"),
        Browsable(true),
        DefaultValue("")]
        public string Champs
        {
            get { return _Champs; }
            set { _Champs = value; }
        }

        //Composants pour la pré-recherche
        [Description("Table de recherche"),
        Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue("")]
        public String PreSQLRecherche
        {
            get { return _PreSQLRecherche; }
            set { _PreSQLRecherche = value; }
        }

        [Description("Table de pre-recherche"),
        Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue("")]
        public String PreTableRecherche
        {
            get { return _PreTableRecherche; }
            set { _PreTableRecherche = value; }
        }

        [Description("Champ de pre-recherche"),
        Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue("")]
        public String PreChampRecherche
        {
            get { return _PreChampRecherche; }
            set { _PreChampRecherche = value; }
        }

        [Description("Champ de lien de pre-recherche"),
        Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue("")]
        public String PreLienRecherche
        {
            get { return _PreLienRecherche; }
            set { _PreLienRecherche = value; }
        }

        [Description("Active la gestion de pre-recherche"),
        Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue("")]
        public Boolean PreActiveRechereche
        {
            get { return _PreActiveRechereche; }
            set { _PreActiveRechereche = value; }
        }

        [Description("GUILD de du browse de recherche"),
        Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue("")]
        public string GuidBrowse
        {
            get { return _GuidBrowse; }
            set { _GuidBrowse = value; }
        }

        /// <summary>
        /// Choix est soit la reference unique de l'element ou "nil" si on stoque la valeur en texte
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String Choix
        {
            get
            {
                // The pending reference wins, even in design mode; only when it is empty does
                // design mode force an empty result.
                if (_TemporaryChoixRef != "")
                    return _TemporaryChoixRef;

                if (Parametre.Params.DesignMode) return "";

                return _Choixref;
            }
            set
            {
                // "%nil%" is accepted as a way to assign an empty reference.
                if (value == "%nil%") value = "";

                _TemporaryChoixRef = value;
                // Assigning the reference already in _Choixref only records it as pending; the
                // caches and the lookup are left alone.
                if (_Choixref != value)
                {
                    // Both cached lists are emptied so stale entries from the previous reference
                    // are not reused. For example, with _Choixref "17", assigning "42" clears
                    // them, sets _AutoRecherche and calls RechercheInformation("42"). Choix then
                    // returns "42" while that pending value stays set.
                    _myItems.Clear();
                    _ItemRecherche.Clear();
                    if (_TemporaryChoixRef != "")
                    {
                        _AutoRecherche = true;
                        RechercheInformation(value);
                    }
                }
            }
        }
    }
}
