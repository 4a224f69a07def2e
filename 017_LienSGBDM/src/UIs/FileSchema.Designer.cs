using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace LienSGBDM.UIs
{
  partial class FileSchema
  {
    /// <summary> 
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    /// <summary> 
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion
  }

  /// <summary>
  /// TextBox relié à un champs de la table pour faire des contôles et formater de façon automatique
  /// </summary>
  public partial class SchemaTextBox : VegaControl.VTextBox
  {
    #region Properties
    /// <summary>
    /// Retourne ou défini comment doit être formaté le champs
    /// </summary>
    public enum TAffichage { Normal, Style, Prenom, Lower, Upper, Telephone,
      UpperCase = Upper, Capitalize = Prenom, NOM = Style, PRENOM = Prenom, TEL = Telephone, INTERNET = Normal, Mail = Normal, Vide = Normal,
      PremiereLn = Prenom };

    private TAffichage _Affichage = TAffichage.Style;
    private FileSchema _FileSchema;
    /// <summary>
    /// Retourne ou défini le fichier relié si la table demandée est à fichier eclaté
    /// </summary>
    [Description("Retourne ou définit le FileSchema associé à SchemaTextBox")]
    [Category("Table")]
    [Browsable(true)]
    [System.ComponentModel.DefaultValue((string)null)]
    public FileSchema FileSchema
    {
      get { return _FileSchema; }
      set
      {
        _FileSchema = value;
        if (_FileSchema != null)
          _FileSchema.ChangementDeLaTable += new EventHandler(_FileSchema_ChangementDeLaTable);
        FixRestriction();
      }
    }
    /// <summary>
    /// Retourne ou défini comment doit être formaté le champs
    /// </summary>
    [Description("Retourne ou défini comment doit être formaté le champs")]
    [Category("Style")]
    [Browsable(true)]
    [System.ComponentModel.DefaultValue(TAffichage.Style)]
    public TAffichage Affichage
    {
      get
      {
        return _Affichage;
      }
      set
      {
        _Affichage = value;
        DoUpperCorrection();
      }
    }
    private string _Champs = "";
    /// <summary>
    /// Retourne ou définit le champs de la table sur le quel nous travaillons
    /// </summary>
    [Description("Retourne ou définit le champ de la table SQL utilisé")]
    [Category("Table")]
    [Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Champs
    {
      get { return _Champs; }
      set
      {
        _Champs = value.ToLower();
        FixRestriction();
      }
    }

    /// <summary>
    /// Redéfinit le texte avec les normes strictes
    /// </summary>
    public override string Text
    {
      get
      {
        try
        {
          if (MaxLength > 0)
          {
            if (base.Text.Length > 0)
              return base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).Trim();
            else
              return "";
          }
          else
            return base.Text.Trim();
        }
        catch
        {
          return "";
        }
      }
      set
      {
        base.Text = value;
        DoUpperCorrection();
      }
    }
    /// <summary>
    /// Retourne le type de donnée du TextBox et ses restrictions
    /// </summary>
    public DalvaFen.DescriptionChamp DescriptionChamp
    {
      get { return _DescriptionChamp; }
    }
    private DalvaFen.DescriptionChamp _DescriptionChamp;
    #endregion

    #region Constructors and destructors
    /// <summary>
    /// Crée l'objet
    /// </summary>
    public SchemaTextBox()
    {
      InitializeComponent();
    }
    #endregion

    #region Action features
    private void DoUpperCorrection()
    {
      if (CharacterCasing != System.Windows.Forms.CharacterCasing.Normal) return;
      if (base.Text.Length > 0)
      {
        switch (this._Affichage)
        {
          case SchemaTextBox.TAffichage.Style:
            base.Text = TemplateObjet.API.FormatString.Style(base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)));
            break;
          case SchemaTextBox.TAffichage.Normal:
            base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length));
            break;
          case SchemaTextBox.TAffichage.Prenom:
            base.Text = TemplateObjet.API.FormatString.StylePrenom(base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)));
            break;
          case SchemaTextBox.TAffichage.Upper:
            base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).ToUpper();
            break;
          case SchemaTextBox.TAffichage.Lower:
            base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).ToLower();
            break;
        }
      }
    }
    private void FixRestriction()
    {
      if (!Parametre.Params.DesignMode && _FileSchema != null && _Champs != "")
      {
        if (_FileSchema.InfoTable == null) return;
        string[] A = _Champs.Split('.');
        this._DescriptionChamp = this._FileSchema.InfoTable.Champs.ReturnObject(A[A.Length - 1]);
        if (this._DescriptionChamp == null)
          throw new logger.FENBEZO_Exception(logger.CODE_ERROR.ErreurTechnique, LoadResources.LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}", this._FileSchema.InfoTable.Table, this._Champs));
        ScrollBars = System.Windows.Forms.ScrollBars.None;
        Multiline = false;
        if (this._DescriptionChamp.Taille != -1)
        {
          switch (this._DescriptionChamp.TypeChamp.ToLower())
          {
            case "bpchar":
            case "char":
            case "varchar":
              this.MaxLength = (int)this._DescriptionChamp.Taille;
              if (this.MaxLength <= 0)
                MaxLength = 255;
              return;
            case "int2":
            case "int4":
            case "int8":
            case "numeric":
            case "float8":
            case "float4":
            case "float16":
              throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"", this._DescriptionChamp.TypeChamp, this._Champs));
            case "date":
              throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
            default:
              throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", this._DescriptionChamp.TypeChamp, this._Champs));
          }
        }
        ScrollBars = System.Windows.Forms.ScrollBars.Both;
        MaxLength = 32767;
        Multiline = true;
      }
    }
    private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
    {
      FixRestriction();
    }
    #endregion

    #region Events
    private void SchemaTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      Text = base.Text;
    }
    #endregion
  }

  partial class SchemaTextBox
  {
    /// <summary> 
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    /// <summary> 
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.Validating += new System.ComponentModel.CancelEventHandler(this.SchemaTextBox_Validating);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
