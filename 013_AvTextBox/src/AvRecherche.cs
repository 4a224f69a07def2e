/*
 * Exposes the search settings of a search text box as design-time properties, and defines the item
 * type that holds one search result. Each AvRecherche property reads and writes a backing field
 * that AvAbstractRecherche provides, because the class is not partial and declares no fields of
 * its own. No property validates or transforms its value, so what is stored is returned as is. The
 * attributes sort the properties into the Properties-window categories AvRecherche,
 * AvRecherche.Data, AvRecherche.Browse, AvRecherche.PreData and Table. AvRechercheItem pairs a
 * display text and a trimmed reference key with the raw row values.
 */
using System;
using System.ComponentModel;
using Browse;

namespace AvTextBox
{
	/// <summary>
	/// Adds only property wrappers to AvAbstractRecherche; it holds no state beyond the inherited
	/// fields.
	/// </summary>
	public class AvRecherche : AvAbstractRecherche
	{

		#region Propriétés externes



        #region Propriété : Ultimate - BaseModifier
        /// <summary>
        /// This property has no DefaultValue attribute, unlike most of the string settings below,
        /// so the designer has no default to compare it with or reset it to.
        /// </summary>
        [Category("AvRecherche"),
		Browsable(true),
        System.ComponentModel.Description("Retourne ou définit l'appel à une fenêtre personnalisée")]
        public string BaseModifier
		{
			get{return _BaseModifier;}
			set{_BaseModifier = value;}
		}
		#endregion
		#region Propriété : Ultimate - Titre
		[Category("AvRecherche"),
		Browsable(true),
        System.ComponentModel.Description("Retourne ou définit le type de la fenêtre de sélection par défaut")]
        public string Titre
		{
			get { return _Titre; }
			set {_Titre = value; }
		}
		#endregion
		#region Propriété : Source - Table
        /// <summary>
        /// The designer writes Table into generated code only when it differs from the empty string
        /// given by DefaultValue. Reset in the Properties window sets it back to that empty string.
        /// </summary>
        [Category("AvRecherche.Data"),
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit la table, la vue ou la jointure de recherche")]
        public string Table
		{
			get{return _Table;}
			set{_Table = value;}
		}
		#endregion
		#region Distinct
		/// <summary>
		/// Permet d'activer la command DISTINCT sur la recherche
		/// </summary>
        [Category("AvRecherche.Data"),
        Browsable(true),
        DefaultValue(false),
        System.ComponentModel.Description("Retourne ou définit si la commande DISTINCT est appliquée")]
        public bool Distinct
		{
			// Distinct sits in the Data category and is stored apart from SqlUseDistinct in the
			// Browse category. Setting one flag leaves the other unchanged.
			get { return _Distinct; }
			set { _Distinct = value; }
		}
		#endregion
		#region Propriété : Source - SQLAddJointure
		[Category("AvRecherche.Data"),
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit la condition de jointure additionnelle")]
        public string SQLAddJointure
		{
			get{return _SQLAddJointure;}
			set{_SQLAddJointure = value;}
		}
		#endregion
		#region Propriété : Source - SQLAddCondition
		/// <summary>
		/// SQLAddCondition and SQLAddJointure are stored as free text. Nothing here checks or
		/// escapes them, so their content must already be valid SQL.
		/// </summary>
		[Category("AvRecherche.Data"),
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit la condition \"WHERE\" sur la recherche")]
        public string SQLAddCondition
		{
			get{return _SQLAddCondition;}
			set{_SQLAddCondition = value;}
		}
		#endregion
		#region Propriété : Ultimate - Champ
		[Category("AvRecherche.Data"),
		Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit le champ de recherche")]
        public virtual string Champ
		{
			// Champ is virtual, so a subclass can change how the search field is read or stored.
			// Every other property here is not virtual.
			get { return _Champ; }
			set {_Champ = value; }
		}
		#endregion
		#region Propriété : Source - RefInterne
		[Category("AvRecherche.Data"),
		Browsable(true),
        System.ComponentModel.Description("Retourne ou définit le champ de référence interne (la clé primaire)")]
        public string RefInterne
		{
			get{return _RefInterne;}
			set{_RefInterne = value;}
		}
		#endregion
		#region Propriété : Ultimate - Columns
        /// <summary>
        /// There is no setter, so the collection instance comes from the base class. Content
        /// serialization makes the designer emit code that adds headers to that existing collection
        /// instead of assigning a new one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("AvRecherche"), 
		Browsable(true),
        System.ComponentModel.Description("Retourne ou définit la liste des entêtes des colonnes de la fenêtre de sélection par défaut")]
        public BrowseColumnHeaderCollection Columns
		{
			get { return _IColumns; }
		}
		#endregion
		#region Propriété : Sql - SqlAddColSelect
        /// <summary>
        /// The Browse-category Sql* properties are plain SQL fragments, each kept in its own field.
        /// Their names point to the SELECT list, tables, free text, WHERE and ORDER parts of the
        /// browse query.
        /// </summary>
        [Category("AvRecherche.Browse"), 
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Complète la liste de sélection de colonne")]
        public string SqlAddColSelect
		{
			get { return _SqlAddColSelect; }
			set { _SqlAddColSelect = value; }
		}
		#endregion
		#region Propriété : Sql - SqlChampDeReference
        [Category("AvRecherche.Browse"),
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit le champ de référence de l'enregistrement")]
        public string SqlChampDeReference
		{
			get { return _SqlChampDeReference; }
			set { _SqlChampDeReference = value; }
		}
		#endregion
		#region Propriété : Sql - SqlAddTable
        [Category("AvRecherche.Browse"), 
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit la table, vue ou jointures de la commande Sql")]
        public string SqlAddTable
		{
			get { return _SqlAddTable; }
			set { _SqlAddTable = value; }
		}
		#endregion
		#region Propriété : Sql - SqlAddLibre
        [Category("AvRecherche.Browse"),
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit une commande SQL libre après les jointures")]
        public string SqlAddLibre
		{
			get { return _SqlAddLibre; }
			set { _SqlAddLibre = value; }
		}
		#endregion
		#region Propriété : Sql - SqlAddWhere
        [Category("AvRecherche.Browse"), 
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit les conditions de sélection")]
        public string SqlAddWhere
		{
			get { return _SqlAddWhere; }
			set { _SqlAddWhere = value; }
		}
		#endregion
		#region Propriété : Sql - SqlAddOrder
        [Category("AvRecherche.Browse"), 
		Browsable(true),
		DefaultValue(""),
        System.ComponentModel.Description("Retourne ou définit l'ordre de sélection")]
        public string SqlAddOrder
		{
			get { return _SqlAddOrder; }
			set { _SqlAddOrder = value; }
		}
		#endregion
		#region Propriété : Sql - SqlLimite
        /// <summary>
        /// The default of 0 is what the designer compares against when deciding whether to
        /// serialize. SqlLimite is stored independently of ActiveLimite, so setting a count does
        /// not switch the limit on.
        /// </summary>
        [Category("AvRecherche.Browse"),
		Browsable(true),
		DefaultValue(0),
        System.ComponentModel.Description("Retourne ou définit le nombre d'enregistrements limite de la liste de la fenêtre de sélection par défaut")]
        public int SqlLimite
		{
			get { return _SqlLimite; }
			set { _SqlLimite = value; }
		}
		#endregion
		#region Propriété : Sql - ActiveLimite
		/// <summary>
		/// A plain flag next to SqlLimite. Nothing in this class links the two values.
		/// </summary>
		[Category("AvRecherche.Browse"),
		Browsable(true),
		DefaultValue(false),
        System.ComponentModel.Description("Retourne ou définit si le nombre d'enregistrements est limité dans la liste de la fenêtre de sélection par défaut")]
        public bool ActiveLimite
		{
			get { return _ActiveLimite; }
			set { _ActiveLimite = value; }
		}
		#endregion
        #region Propriété : Sql - SqlUseDistinct

        [Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue(false),
        System.ComponentModel.Description("Retourne ou définit si le mode DISTINCT est active sur le browse")]
        public bool SqlUseDistinct
        {
            get { return _SqlUseDistinct; }
            set { _SqlUseDistinct = value; }
        }
        #endregion
        #region Propriété : Ultimate - Champs
        /// <summary>
        /// Unlike the others, this property is grouped under the Table category, so it appears
        /// apart from the AvRecherche settings in the Properties window.
        /// </summary>
        [Category("Table"),
		Browsable(true),
        DefaultValue(""),
		System.ComponentModel.Description("Retourne ou définit le champ de la table SQL utilisé")]
		public string Champs
		{
			get { return _Champs; }
			set {_Champs = value; }
        }
        #endregion

        #region Propriété : PreTable - PreSQLRecherche

        /// <summary>
        /// The four Pre* strings and PreActiveRechereche are grouped under AvRecherche.PreData.
        /// They are stored without cross-checks, so enabling the flag does not require the strings
        /// to be filled.
        /// </summary>
        [Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Table de recherche")]
        public string PreSQLRecherche
        {
            get { return _PreSQLRecherche; }
            set { _PreSQLRecherche = value; }
        }
        #endregion		

        #region Propriété : PreTable - PreTableRecherche

        [Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Table de pre-recherche")]
        public string PreTableRecherche
        {
            get { return _PreTableRecherche; }
            set { _PreTableRecherche = value; }
        }
        #endregion

        #region Propriété : PreTable - PreChampRecherche

        [Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Champ de pre-recherche")]
        public string PreChampRecherche
        {
            get { return _PreChampRecherche; }
            set { _PreChampRecherche = value; }
        }

        #endregion

        #region Propriété : PreTable - PreLienRecherche

        [Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Champ de lien de pre-recherche")]
        public string PreLienRecherche
        {
            get { return _PreLienRecherche; }
            set { _PreLienRecherche = value; }
        }
        #endregion

        #region Propriété : PreActiveRechereche

        /// <summary>
        /// A bool property whose DefaultValue is given as an empty string.
        /// </summary>
        [Category("AvRecherche.PreData"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("Active la gestion de pre-recherche")]
        public bool PreActiveRechereche
        {
            get { return _PreActiveRechereche; }
            set { _PreActiveRechereche = value; }
        }
        #endregion

        #region Propriété : GuidBrowse

        /// <summary>
        /// Stored as a plain string. Nothing here parses it or checks its format.
        /// </summary>
        [Category("AvRecherche.Browse"),
        Browsable(true),
        DefaultValue(""),
        System.ComponentModel.Description("GUILD de du browse de recherche")]
        public string GuidBrowse
        {
            get { return _GuidBrowse; }
            set { _GuidBrowse = value; }
        }
        #endregion

        #endregion//Propriétés externes
    }

    #region Classes Internes
    /// <summary>
    /// Holds one search result: the display text, the reference key and the row values it came
    /// from.
    /// </summary>
    internal class AvRechercheItem
    {
        /// <summary>
        /// Keeps the caller's array reference, not a copy, so later changes to that array show
        /// through the item.
        /// </summary>
        public object[] Donnees;
        public string Text = "";
        public string Ref = "";

        /// <summary>
        /// A null myText or myRef throws NullReferenceException at the Trim calls, before any field
        /// is set.
        /// </summary>
        public AvRechercheItem(string myText,  object[] Donnees ,string myRef, bool BFormat )
        {
            
            myText = myText.Trim();  
            // The length test keeps myText[0] from being read on an empty or all-blank string,
            // which would throw. In that case the empty trimmed text is stored as is.
            if (myText.Length > 0 && BFormat != false)
            {
                // Capitalises the first character and lowercases the rest using the current
                // culture. For example, "  dUPONT " trims to "dUPONT" and becomes "D" + "upont" =
                // "Dupont", while a single "a" becomes "A" + "".
                Text = myText[0].ToString().ToUpper() + myText.Substring(1).ToLower();
            }
            else
            {
                Text = myText;
            }
            // Unlike Text, the reference is only trimmed and never recased, so keys keep their
            // exact case.
            Ref = myRef.Trim();
            this.Donnees = Donnees;
        }
    }
    #endregion

}
