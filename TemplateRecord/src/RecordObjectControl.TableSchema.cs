using System.ComponentModel;
using LienSGBDM.UIs;

namespace TemplateRecord
{
    public partial class RecordObjectControl
    {
        private FileSchema _TableSchema;

        /// <summary>
        /// Schéma de la table de la fiche, pour les zones de saisie qui s'y rattachent.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FileSchema TableSchema
        {
            get { return _TableSchema; }
        }

        partial void InitTableSchema()
        {
            _TableSchema = new FileSchema();
        }

        partial void SetTableSchema(string Table)
        {
            if (!string.IsNullOrEmpty(Table) && _TableSchema.Table != Table)
                _TableSchema.Table = Table;
        }
    }
}
