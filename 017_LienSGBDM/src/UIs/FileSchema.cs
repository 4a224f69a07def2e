using System;
using System.ComponentModel;
using DalvaFen;

namespace LienSGBDM.UIs
{
  /// <summary>
  /// Gestion du schéma des fichiers de données de données
  /// </summary>
  public partial class FileSchema : Component
  {
    #region Properties
    /// <summary>
    /// Description de la table si on a un seul fichier dans la table
    /// </summary>
    protected internal InfoTable _InfoTable;
    /// <summary>
    /// Table relative
    /// </summary>
    [Description("Retourne ou définit la table associée à FileSchema")]
    [Category("Table")]
    [Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Table
    {
      get
      {
        return _Table;
      }
      set
      {
        _Table = value;
        // In design mode, only the name is stored. The schema is looked up only at run time.
        if (!Parametre.Params.DesignMode)
        {
          // Errors from the lookup, including an unknown table, are swallowed. InfoTable then
          // keeps its previous value and the event does not fire.
          try
          {
            _InfoTable = SGBDM.ListeConnexions.BaseSchema.ReturnObject(_Table);
            if (_InfoTable == null)
              throw new logger.FENBEZO_Exception(16777223, _Table);
            // The event is raised only after a successful lookup. SchemaTextBox recomputes its
            // restrictions from it.
            if (ChangementDeLaTable != null)
              ChangementDeLaTable(this, EventArgs.Empty);
          }
          catch
          { }
        }
      }
    }
    private string _Table = "";
    /// <summary>
    /// Description de la table si on a un seul fichier dans la table
    /// </summary>
    [Browsable(false)]
    public InfoTable InfoTable
    {
      get { return _InfoTable; }
    }
    /// <summary>
    /// Evenement lorsque la table utilisée par FileSchema change
    /// </summary>
    public event System.EventHandler ChangementDeLaTable;
    #endregion

    #region Constructors and destructors
    /// <summary>
    /// Crée l'objet
    /// </summary>
    public FileSchema()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Crée l'objet
    /// </summary>
    public FileSchema(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }
    #endregion
  }
}
