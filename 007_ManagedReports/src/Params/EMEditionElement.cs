using System;
using VReport.Constantes;
using VReport.Configuration;
using TemplateObjet;
using LoadResources;
using TemplateObjet.ParamsControl;
using ManagedReports.Elements;
using ManagedReports.Constantes;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using IOLicence;
using ManagedReports.QueryComputer;

namespace ManagedReports.Params
{
    /// <summary>
    /// Décrit un élément
    /// </summary>
    [Serializable]
    public class EMEditionElement<ElementType> : EMEditionElement
        where ElementType : VisualElementParameter, new()
    {
        /// <summary>
        /// Identifiant associé.
        /// </summary>
        public string UID_Element = "";
        /// <summary>
        /// Requete de libellé associée.
        /// </summary>
        [DefaultValue("")]
        public string UID_LibRetriever = "";
        /// <summary>
        /// Indique si l'élément sera visible et pris en compte,
        /// </summary>
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                // The setting is also pushed to the built element, if one exists, so the two stay
                // in step.
                _Visible = value;

                if (_Element != null)
                {
                    _Element.Visible = _Visible;
                }
            }
        }
        /// <summary>
        /// Force le titre de la colonne
        /// </summary>
        [DefaultValue(null)]
        public LocalizableString ForceTitle = null;

        /// <summary>
        /// Position d'affichage de cet élément.
        /// </summary>
        public int Order
        {
            get
            {
                return _Order;
            }
            set
            {
                // The position is also pushed to the built element, if one exists, so sorting and
                // display stay in step.
                _Order = value;

                if (_Element != null)
                {
                    _Element.Order = _Order;
                }
            }
        }
        /// <summary>
        /// Style d'affichage de l'élément si conditions non respectées.
        /// </summary>
        public ElementStyle NormalStyle = new ElementStyle();
        /// <summary>
        /// Style d'affichage de l'élément si conditions respectées.
        /// </summary>
        public ElementStyle StyleOnCondition = new ElementStyle();
        /// <summary>
        /// Le format d'affichage si des listes sont associées.
        /// </summary>
        [DefaultValue(ReportLibFormat.Longest)]
        public ReportLibFormat LibFormat = ReportLibFormat.Longest;
        /// <summary>
        /// Condition d'application des styles d'affichage.
        /// </summary>
        public ElementCondition StyleCondition = new ElementCondition();
        /// <summary>
        /// The parameters.
        /// </summary>
        [NonSerialized]
        internal ElementType _Element;
        [DefaultValue(TextTransformations.None)]
        public TextTransformations TTransform = TextTransformations.None;
        [DefaultValue(30f)]
        public float PhotoHeight = 30.0F;

        /// <summary>
        /// Code opérationnel à exécuter.
        /// </summary>
        [DefaultValue(null)]
        public object Tag = null;

        [NonSerialized, NonClone, XmlIgnore]
        public EMElement TemplateElement;

        [NonSerialized, NonClone, XmlIgnore]
        public bool TemporaryDeactivated = false;
        /// <summary>
        /// Indicates whether the rights are OK for this element.
        /// </summary>
        [NonSerialized, NonClone, XmlIgnore]
        public bool RightsAreOKAY = true;

        /// <summary>
        /// Position d'affichage de cet élément.
        /// </summary>
        [NonSerialized]
        private int _Order = 0;
        /// <summary>
        /// Indique si l'élément sera visible ou non et traité ou non.
        /// </summary>
        [NonSerialized]
        private bool _Visible = true;

        /// <summary>
        /// Indique si la colonne sera calculée en fonction des droits et de son état désactivé.
        /// </summary>
        /// <value><c>true</c> Colonne autorisée pour l'utilisateur courant et non désactivée.</value>
        public virtual bool Compute { get { return TemplateElement != null && Visible && RightsAreOKAY && !TemporaryDeactivated; } }

        /// <summary>
        /// Constructeur vide.
        /// </summary>
        public EMEditionElement()
        {
        }
        /// <summary>
        /// Constructeur spécifique d'éléments globaux.
        /// </summary>
        /// <param name="UID">L'identifiant de la demande.</param>
        public EMEditionElement(string UID)
        {
            UID_Element = UID;
        }

        /// <summary>
        /// Gets the global title.
        /// </summary>
        /// <returns>The forced title, the template title or name, or an empty string.</returns>
        public virtual LocalizableString GetTitle()
        {
            // Order of preference: a non-empty forced title, then the template title, then the
            // template name, then an empty string; so it needs TemplateElement to be set unless a
            // title is forced.
            LocalizableString forceTitle = null;

            if(ForceTitle != null && ForceTitle.ToString() != "")
            {
                forceTitle = ForceTitle;
            }
            else
            {
                forceTitle = TemplateElement.Title;
            }

            if (forceTitle == null)
            {
                forceTitle = TemplateElement.Name;
            }

            if (forceTitle == null)
            {
                forceTitle = new LocalizableString();
            }

            return forceTitle;
        }

        #region Clone methode

        /// <summary>
        /// Convertit l'élément en string.
        /// </summary>
        /// <returns>Le nom de l'élément.</returns>
        public override string ToString()
        {
            return _Element.ToString();
        }

        /// <summary>
        /// Gets the template element.
        /// </summary>
        /// <returns>The template element.</returns>
        public EMElement GetTemplateElement()
        {
            return TemplateElement;
        }

        /// <summary>
        /// Initializes the specified library.
        /// </summary>
        /// <param name="library">The library.</param>
        internal virtual void _Initialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary library, EMElement TemplateElement)
        {
            _Element.Title = GetTitle();
            // Rights are only checked when a template, user rights and an internal number all
            // exist; otherwise the element counts as allowed.
            RightsAreOKAY =this.TemplateElement != null && userRights != null && this.TemplateElement.InternalNo != "" ? library.GetRight(userRights, TemplateElement) : true;
            _Element.EnumType = TemplateElement.EnumType;
            _Element.LibRequest = "";
            // Label and quantity queries only apply to text elements.
            if (this.TemplateElement.Type == ElementFieldType.Texte)
            {
                #region Requêtes de libellé
                if (UID_LibRetriever != "")
                {
                    // The chosen label query is looked up by UID on the template; a missing one
                    // falls back to the template's first label query.
                    EMSQLQuery query = TemplateElement.GetQuery(UID_LibRetriever);

                    if (query != null)
                    {
                        _Element.LibRequest = query.SQLQuery;
                    }
                    else
                    {
                        // Label elements whose UID holds "{ETIQ_" are quietly allowed to have no
                        // label query.
                        if (_Element.UID.IndexOf("{ETIQ_") < 0)
                        { traitment.Logs.Warning("Requête de libellé introuvable pour l'élément {0}, utilisation de la requête par défaut", _Element.ToString()); }
                    }
                }

                if (_Element.LibRequest == "")
                {
                    if (TemplateElement.SQLGetRowLibs.Length > 0)
                    {
                        // The fallback query's UID is written back, so the element keeps this
                        // query from then on.
                        UID_LibRetriever = TemplateElement.SQLGetRowLibs[0].UID;
                        _Element.LibRequest = TemplateElement.SQLGetRowLibs[0].SQLQuery;
                    }
                    else
                    {
                        if (_Element.UID.IndexOf("{ETIQ_") < 0)
                        { traitment.Logs.Warning("Aucune requête de libellé par défaut trouvée pour l'élément «{0}»", _Element.ToString()); }
                    }
                }
                #endregion

                #region Requêtes d'identifiants de quantité.
                _Element.QuaRequest = TemplateElement.QuaRequest;
                // "(none)" means no quantity query on purpose; an empty or null value means one is
                // derived from the first SQL field.
                if (_Element.QuaRequest == "(none)")
                    _Element.QuaRequest = "";
                else if (_Element.QuaRequest == "" || _Element.QuaRequest == null)
                {
                    foreach (EMSQLField EESF in this.TemplateElement.SqlFields)
                    {
                        // Table prefixes are removed from the field, e.g. "t.no_client" becomes
                        // "no_client", giving "client".
                        string sql = EESF.SQLField.ToLower();
                        foreach (string NT in EESF.NeededTables)
                            sql = sql.Replace(NT + '.', "");
                        // Only the first field is examined; if it does not start with "no_", no
                        // quantity query is set.
                        if (!sql.StartsWith("no_"))
                            break;

                        _Element.QuaRequest = sql.Replace("no_", "");
                        break;
                    }
                }
                #endregion
            }
            _Element.NormalStyle = NormalStyle;
            _Element.StyleOnCondition = StyleOnCondition;
            _Element.StyleCondition = StyleCondition;
            _Element.TextTransformation = TTransform;
            _Element.LibFormat = LibFormat;
            _Element.PhotoHeight = PhotoHeight;
            _Element.Tag = Tag;
        }

        /// <summary>
        /// Initializes the specified library.
        /// </summary>
        /// <param name="library">The library.</param>
        virtual public void BaseInitialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary Collection, EMElement TemplateElement)
        {
            _Element.Name = TemplateElement.Name;
            _Element.Legend = TemplateElement.Legend;
            _Element.Type = TemplateElement.Type;
            _Element.Visible = Visible;
            _Element.Order = Order;
            RightsAreOKAY = this.TemplateElement != null && userRights != null && this.TemplateElement.InternalNo != "" ? Collection.GetRight(userRights, TemplateElement) : true;
        }

        /// <summary>
        /// Initializes the specified user params.
        /// </summary>
        public void Initialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary Collection)
        {
            // An unknown UID beginning with "ETIQ_" is skipped without error; any other unknown
            // UID throws.
            EMElement elem = Collection[UID_Element];
            if (elem == null)
            {
                if (UID_Element.IndexOf("ETIQ_") == 0)
                {
                    return;
                }
                else
                {
                    TemplateElement = null;
                    throw new Exception(LoadPack.StringFormat("L'élément {0} est introuvable dans la collection des briques d'édition!", UID_Element));
                }
            }
            TemplateElement = elem;

            // The parameter object and its base settings are built only once; later calls only
            // refresh the settings in _Initialize.
            if (_Element == null)
            {
                _Element = new ElementType();
                _Element.UID = UID_Element;
                BaseInitialize(traitment, userRights, Collection, TemplateElement);
            }
            _Initialize(traitment, userRights, Collection, TemplateElement);
        }
        #endregion

        /// <summary>
        /// Applies the default values.
        /// </summary>
        public virtual void ApplyDefaults()
        {
        }

        /// <summary>
        /// Cette méthode de rigeur pour les IndexOf
        /// </summary>
        /// <param name="x">x item to compare.</param>
        /// <param name="y">y item to compare.</param>
        /// <returns>-1 if x lesser than y, 1 if x greater than y, 0 if equals.</returns>
        public static int SortByOrder(EMEditionElement<ElementType> x, EMEditionElement<ElementType> y)
        {
            // Compares Order only; elements with equal Order give 0, so their relative order after
            // sorting is not fixed.
            if (x.Order < y.Order)
            {
                return -1;
            }
            if (x.Order > y.Order)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Gets the elemnt parameter.
        /// </summary>
        /// <returns>The element parameter.</returns>
        public ElementParameter GetElement()
        {
            return _Element;
        }
    }
}
