/*
 * A search text box for picking a model together with its criteria, built on AvAbstractRecherche.
 * The constructor first calls InitializeComponent to create the thirteen column headers. It then
 * registers them in _IColumns and sets the SQL field list, reference column, joined view and table
 * name. Last, it forces a display format on each column against the _v view alias. Dispose
 * releases the designer container before passing on to the base class.
 */
using Browse;
using DalvaFen;
using System.ComponentModel;
using System.Drawing;

namespace AvTextBox
{
    /// <summary>Browse de sélection d'un modèle et de ses critères.</summary>
    public class AvCritmod : AvAbstractRecherche
    {
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Column headers created in InitializeComponent, each pairing a ChampSQL field with a
        /// caption and pixel width; they stay null until that method runs.
        /// </summary>
        private Browse.BrowseColumnHeader browseColumnHeaderMod1;
        private Browse.BrowseColumnHeader browseColumnHeaderMod5;
        private Browse.BrowseColumnHeader browseColumnHeaderMod6;
        private Browse.BrowseColumnHeader browseColumnHeaderMod7;
        private Browse.BrowseColumnHeader browseColumnHeaderMod8;
        private Browse.BrowseColumnHeader browseColumnHeaderMod10;
        private Browse.BrowseColumnHeader browseColumnHeaderMod11;
        private Browse.BrowseColumnHeader browseColumnHeaderMod12;
        private Browse.BrowseColumnHeader browseColumnHeaderMod13;
        private Browse.BrowseColumnHeader browseColumnHeaderMod14;
        private Browse.BrowseColumnHeader browseColumnHeaderMod15;
        private Browse.BrowseColumnHeader browseColumnHeaderMod16;
        /// <summary>
        /// Unlike the other headers it has an empty ChampSQL and Text, and the constructor gives it
        /// the color_Critmod format with two _v entries.
        /// </summary>
        private Browse.BrowseColumnHeader bCodeRef;

        /// <summary>Constructeur de la classe.</summary>
        public AvCritmod()
		{
                      
			//Requis pour la prise en charge du Concepteur Windows Form
			InitializeComponent();
            // InitializeComponent must stay above this point, because the AddRange and ForceFormat
            // calls below pass the header fields, which are null before it runs.
            ProStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PModele);
            PremierMembre = true;

            // Seven qualified fields: the model code and label under alias m, then labels under
            // aliases c and n1 to n4.
            _Champ = "m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle";
            ((Listes.ListColumnHeader)this._IColumns).AddRange(new Listes.BColumnHeader[]
            {
                this.browseColumnHeaderMod1,
                this.browseColumnHeaderMod7,
                this.browseColumnHeaderMod5,
                this.browseColumnHeaderMod13,
                this.browseColumnHeaderMod14,
                this.browseColumnHeaderMod15,
                this.browseColumnHeaderMod16,
                this.browseColumnHeaderMod6,
                this.browseColumnHeaderMod8,
                this.browseColumnHeaderMod10,
                this.browseColumnHeaderMod11,
                this.browseColumnHeaderMod12,
                this.bCodeRef
            });
            FormSize = new Size(500, 300);
            this.Name = "AvCritmod";
            // Names the same column as _SqlChampDeReference below, qualified here with alias c and
            // bare there.
            this._RefInterne = "c.no_critmod";
            // The width of 228 holds the 206-pixel text box and the search button placed at x 207
            // in InitializeComponent.
            this.Size = new System.Drawing.Size(228, 21);
            this._SqlAddTable = "_view_critere As _v";
            this._SqlChampDeReference = "no_critmod";
            this._GuidBrowse = "{5052E3F9-07C6-4E43-BE4F-315F7422982A}";
            // The table name is read from this class's resources under "$this.Table" rather than
            // written here, and ResourceManager.GetString returns null when that key is absent.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvCritmod));
            this._Table = resources.GetString("$this.Table");
            this._Titre = "Sélection d'un modèle et de ses critères";
            // The model code column gets five _v entries for its Color format, each single-field
            // format below gets one, and bCodeRef gets two.
            AutoFormat.ForceFormat(this.browseColumnHeaderMod1, Browse.FormatHeaderType.Color, new string[]
            {
                "_v",
                "_v",
                "_v",
                "_v",
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod13, Browse.FormatHeaderType.FirstCategory, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod14, Browse.FormatHeaderType.SecondCategory, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod15, Browse.FormatHeaderType.ThirdCategory, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod16, Browse.FormatHeaderType.ForthCategory, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod11, Browse.FormatHeaderType.Saison, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod10, Browse.FormatHeaderType.Collection, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod5, Browse.FormatHeaderType.ProdSubFamily, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod6, Browse.FormatHeaderType.Marque, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod8, Browse.FormatHeaderType.Critere, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.browseColumnHeaderMod7, Browse.FormatHeaderType.Critmod, new string[]
            {
                "_v"
            });
            AutoFormat.ForceFormat(this.bCodeRef, Browse.FormatHeaderType.color_Critmod, new string[]
            {
                "_v",
                "_v"
            });
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// disposing is true only on an explicit Dispose call, so the designer container is
			// released then and not from a finalizer.
			if (disposing)
			{
				// components is never assigned in this class, so this check is what keeps Dispose
				// from throwing.
				if (components != null) 
				{
                    components.Dispose();
                }
            }

			// Reached on both branches, so base cleanup runs whether or not components was null.
			base.Dispose(disposing);
		}

        /// <summary>
        /// Creates all thirteen headers and sets their field, caption and width. Layout is
        /// suspended so that each property change does not trigger its own layout pass, and
        /// ResumeLayout(false) resumes without forcing one.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseColumnHeaderMod1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod7 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod13 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod14 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod15 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod16 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod6 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod8 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod10 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod11 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMod12 = new Browse.BrowseColumnHeader();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // vBRecherche
            // 
            this.vBRecherche.Location = new System.Drawing.Point(207, 0);
            // 
            // vSaisieText
            // 
            this.vSaisieText.Size = new System.Drawing.Size(206, 21);
            // 
            // browseColumnHeaderMod1
            // 
            this.browseColumnHeaderMod1.ChampSQL = "code_modele";
            this.browseColumnHeaderMod1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod1.IconPackImg = null;
            this.browseColumnHeaderMod1.ImageIndex = 0;
            this.browseColumnHeaderMod1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod1.PosIndex = 0;
            this.browseColumnHeaderMod1.Text = "Code modèle";
            this.browseColumnHeaderMod1.Width = 90;
            // 
            // browseColumnHeaderMod7
            // 
            this.browseColumnHeaderMod7.ChampSQL = "mod_libelle";
            this.browseColumnHeaderMod7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod7.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod7.ColonneEdit = true;
            this.browseColumnHeaderMod7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod7.IconPackImg = null;
            this.browseColumnHeaderMod7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod7.PosIndex = 6;
            this.browseColumnHeaderMod7.Text = "Libellé";
            this.browseColumnHeaderMod7.Width = 100;
            // 
            // browseColumnHeaderMod5
            // 
            this.browseColumnHeaderMod5.ChampSQL = "code_rfs";
            this.browseColumnHeaderMod5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod5.IconPackImg = null;
            this.browseColumnHeaderMod5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod5.PosIndex = 4;
            this.browseColumnHeaderMod5.Text = "Sous famille";
            this.browseColumnHeaderMod5.Width = 75;
            // 
            // browseColumnHeaderMod13
            // 
            this.browseColumnHeaderMod13.ChampSQL = "categorie1";
            this.browseColumnHeaderMod13.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod13.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod13.IconPackImg = null;
            this.browseColumnHeaderMod13.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod13.PosIndex = 6;
            this.browseColumnHeaderMod13.Text = "Catégorie 1";
            this.browseColumnHeaderMod13.Width = 60;
            // 
            // browseColumnHeaderMod14
            // 
            this.browseColumnHeaderMod14.ChampSQL = "categorie2";
            this.browseColumnHeaderMod14.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod14.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod14.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod14.IconPackImg = null;
            this.browseColumnHeaderMod14.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod14.PosIndex = 7;
            this.browseColumnHeaderMod14.Text = "Catégorie 2";
            this.browseColumnHeaderMod14.Width = 60;
            // 
            // browseColumnHeaderMod15
            // 
            this.browseColumnHeaderMod15.ChampSQL = "categorie3";
            this.browseColumnHeaderMod15.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod15.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod15.IconPackImg = null;
            this.browseColumnHeaderMod15.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod15.PosIndex = 8;
            this.browseColumnHeaderMod15.Text = "Catégorie 3";
            this.browseColumnHeaderMod15.Width = 60;
            // 
            // browseColumnHeaderMod16
            // 
            this.browseColumnHeaderMod16.ChampSQL = "categorie4";
            this.browseColumnHeaderMod16.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod16.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod16.IconPackImg = null;
            this.browseColumnHeaderMod16.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod16.PosIndex = 9;
            this.browseColumnHeaderMod16.Text = "Catégorie 4";
            this.browseColumnHeaderMod16.Width = 60;
            // 
            // bCodeRef
            // 
            this.bCodeRef.ChampSQL = "";
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.PosIndex = 9;
            this.bCodeRef.Text = "";
            this.bCodeRef.Width = 60;
            // 
            // browseColumnHeaderMod6
            // 
            this.browseColumnHeaderMod6.ChampSQL = "marque_nom";
            this.browseColumnHeaderMod6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod6.IconPackImg = null;
            this.browseColumnHeaderMod6.ImageIndex = 0;
            this.browseColumnHeaderMod6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod6.PosIndex = 5;
            this.browseColumnHeaderMod6.Text = "Marque";
            this.browseColumnHeaderMod6.Width = 75;
            // 
            // browseColumnHeaderMod8
            // 
            this.browseColumnHeaderMod8.ChampSQL = "crit_libelle";
            this.browseColumnHeaderMod8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod8.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod8.ColonneEdit = true;
            this.browseColumnHeaderMod8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod8.IconPackImg = null;
            this.browseColumnHeaderMod8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod8.PosIndex = 7;
            this.browseColumnHeaderMod8.Text = "Critère";
            this.browseColumnHeaderMod8.Width = 100;
            // 
            // browseColumnHeaderMod10
            // 
            this.browseColumnHeaderMod10.ChampSQL = "col_libelle";
            this.browseColumnHeaderMod10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod10.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod10.ColonneEdit = true;
            this.browseColumnHeaderMod10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod10.IconPackImg = null;
            this.browseColumnHeaderMod10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod10.PosIndex = 0;
            this.browseColumnHeaderMod10.Text = "Collection";
            this.browseColumnHeaderMod10.Width = 60;
            // 
            // browseColumnHeaderMod11
            // 
            this.browseColumnHeaderMod11.ChampSQL = "saison";
            this.browseColumnHeaderMod11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod11.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod11.IconPackImg = null;
            this.browseColumnHeaderMod11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod11.PosIndex = 14;
            this.browseColumnHeaderMod11.Text = "Saison";
            this.browseColumnHeaderMod11.Width = 50;
            // 
            // browseColumnHeaderMod12
            // 
            this.browseColumnHeaderMod12.ChampSQL = "Derniere_Date_Liv";
            this.browseColumnHeaderMod12.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.browseColumnHeaderMod12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderMod12.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMod12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMod12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMod12.FormatChamp = DalvaFen.ColumnCasing.Jour4;
            this.browseColumnHeaderMod12.IconPackImg = null;
            this.browseColumnHeaderMod12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMod12.PosIndex = 15;
            this.browseColumnHeaderMod12.Text = "Date de dernière livraison";
            this.browseColumnHeaderMod12.Width = 90;
            this.ResumeLayout(false);

        }
    }
}
