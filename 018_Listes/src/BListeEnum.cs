using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalvaFen;
using TemplateObjet.ParamsControl;
using System.Reflection;
using utilitaires;
using System.Collections.Generic;

namespace Listes
{
    /// <summary>
    /// <para> BListeEnum permet de d'afficher une liste de valeurs d'énumérations (voir la page Type énumération de l'aide Visual Studio .NET).</para>
    /// <para>Les valeurs dans la liste sont affichées dans l'ordre des valeurs de l'énumération.</para>
    /// <para>Les valeurs peuvent être récupérées dans la propriété SelectedItem.</para>
    /// <para>BListeEnum descend de BListView.</para>
    /// </summary>
    /// <seealso cref="BListView">BListView</seealso>
    public class BListeEnum : BListView
    {
        private string WantedType;
        private Type _TypeEnum;

        /// <value> Titre des éléments affichés dans la liste d'énumération.</value>
        [Description("Obtient ou définit le titre de l'énumération dans laquelle l'utilisateur devra choisir sa valeur")]
        [Category("Données")]
        [Browsable(true)]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                if (base.Columns.Count > 0)
                    base.Columns.OriginalOrder[0].Text = value;
            }
        }

        private string _Title;

        /// <value> Nom de classe qualifié du type d'énumération devant être affiché.
        /// (ex : typeof(MonEspace.MonEnum).AssemblyQualifiedName)</value>
        [Description("Obtient ou définit le type d'énumération dans laquelle l'utilisateur devra choisir sa valeur")]
        [Category("Données")]
        [Browsable(true)]
        public string Enumeration
        {
            get
            {
                if (_TypeEnum == null)
                    return "";
                else
                    return WantedType;
            }
            set
            {
                WantedType = value;
                _TypeEnum = null;
                if (value != "")
                {
                    try
                    {
                        _TypeEnum = Type.GetType(value, true, true);
                    }
                    catch
                    {
                        // Fallback when the name cannot be resolved from the loaded assemblies; an
                        // exception from this lookup propagates to the caller.
                        _TypeEnum = Assembly.GetCallingAssembly().GetType(value, true, true);
                    }
                }
                // Every assignment replaces the single column and rebuilds the rows, so earlier
                // Filter or IFilter restrictions are lost.
                BColumnHeader LETitre = new BColumnHeader();
                LETitre.Text = _Title;
                LETitre.FormatChamp = ColumnCasing.Enum;
                LETitre.ListView = this;
                LETitre.procStyle = FormatEnum;
                // Keeps 32 pixels of margin, the same amount as the Resize handler.
                if (Width != 0)
                    LETitre.Width = Width - 32;
                base.Columns.Clear();
                base.Columns.Add(LETitre);
                ConstructEnum(null);
            }
        }

        /// <summary>
        /// Hidden so that callers and the designer cannot add rows; rows come only from the enum
        /// values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new BListViewItemCollection Items
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new ListColumnHeader Columns
        {
            get
            {
                return base._Columns;
            }
            set
            {
            }
        }

        /// <summary>
        /// Rebuilds all rows from the enum type; a null filter keeps every value, otherwise only
        /// values that are keys of Filters. The first row is selected, or -1 when none remain.
        /// </summary>
        void ConstructEnum(Dictionary<object, bool> Filters)
        {
            base.Items.Clear();
            if (_TypeEnum != null) // construit la liste
            {
                Array TabNoms = Enum.GetValues(_TypeEnum);
                for (int i = 0; i < TabNoms.Length; i++) // dans l'ordre des valeurs de l'enum
                {
                    // Keys are the boxed enum values, so a restriction must have the enum type
                    // itself; a plain integer with the same value does not match.
                    if ((Filters == null) || (Filters.ContainsKey(TabNoms.GetValue(i))))
                    {
                        base.Items.Add(new BListViewItem(
                        new BListViewModule(new object[] { TabNoms.GetValue(i) })));
                    }
                }
                if (base.Items.Count > 0)
                    Selected = 0;
                else
                    Selected = -1;
            }
        }

        /// <summary> Permet de préciser à BListeEnum les valeurs qui seront affichées</summary>
        /// <param name="Restrictions"> Tableau contenant les valeurs qui seront affichées</param>
        public void Filter(object[] Restrictions)
        {
            Dictionary<object, bool> RestrictionsDico = new Dictionary<object, bool>();
            // Dictionary.Add throws on a value given twice.
            foreach (object O in Restrictions)
                RestrictionsDico.Add(O, true);
            ConstructEnum(RestrictionsDico);
        }

        /// <summary> Permet d'éliminer de BListeEnum des valeurs de l'énumération qui n'ont pas à y figurer</summary>
        /// <param name="Restrictions"> Tableau contenant les valeurs qui ne seront PAS affichées</param>
        public void IFilter(object[] Restrictions)
        {
            Dictionary<object, bool> RestrictionsDico = new Dictionary<object, bool>();
            // initialise avec toutes les valeurs possibles
            foreach (object O in Enum.GetValues(_TypeEnum))
                RestrictionsDico.Add(O, true);
            foreach (object O in Restrictions)
            {
                if (RestrictionsDico.ContainsKey(O))
                    RestrictionsDico.Remove(O);
            }
            ConstructEnum(RestrictionsDico);
        }

        /// <value> Valeur d'énumération sélectionnée</value>
        public object SelectedItem
        {
            get
            {
                if ((Selected < 0) || (Selected >= base.Items.Count))
                    return null;
                // Each row holds a single-element array with the enum value, as built in
                // ConstructEnum.
                return ((object[])base.Items[Selected].data[0].donnee)[0];
            }
            set
            {
                // Leaves the selection unchanged when no row holds the value.
                int i = 0;
                foreach (BListViewItem item in base.Items)
                {
                    object[] Elems = (object[])item.data[0].donnee;
                    if (Elems[0].Equals(value))
                    {
                        Selected = i;
                        break;
                    }
                    i++;
                }
            }
        }

        /// <summary> Constructeur du BListeEnum</summary>
        public BListeEnum() : base()
        {
            InitializeComponent();

            Resize += new System.EventHandler(BListeEnum_Resize);
            // The search column is bound to the only column, index 0.
            lock (ColonnesRecherche)
            {
                ColonnesRecherche[0].ColonneRecherche = new BListView.myReverserClass.ColonneTri(base.Columns.OriginalOrder[0]);
            }
        }

        void BListeEnum_Resize(object sender, EventArgs e)
        {
            base.Columns.OriginalOrder[0].Text = _Title;
            // For example a control 200 wide gets a column 168 wide.
            base.Columns.OriginalOrder[0].Width = Width - 32;
        }

        public string FormatEnum(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] RawData)
        {
            return TemplateObjet.EnumDescription.ReturnDescription(RawData[0]);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            //
            // BListeEnum
            //
            base.Columns.AddRange(new BColumnHeader[] { new BColumnHeader() });
            ColumnMove = false;
            HeaderCliquable = false;
            MenuSauve = false;
            SauveColList = false;
            ResumeLayout(false);
        }
    }
}
