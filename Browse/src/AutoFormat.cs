using DalvaFen;

namespace Browse
{
    /// <summary>
    /// Formats types des colonnes : champs SQL, procédure d'affichage et titre.
    /// </summary>
    public enum FormatHeaderType
    {
        CodeMagasin, Etat, Libellé, Règlement, RFS, Color, color_Critmod, Critmod, Critere,
        FirstCategory, SecondCategory, ThirdCategory, ForthCategory, Saison, Collection, ProdSubFamily, Marque,
        Mail = CodeMagasin
    }

    public static class AutoFormat
    {
        /// <summary>
        /// Donne à la colonne les champs SQL (préfixés des alias de tables donnés), la procédure
        /// d'affichage et le titre du format.
        /// </summary>
        public static void ForceFormat(this BrowseColumnHeader Colonne, FormatHeaderType Format, params string[] Alias)
        {
            string a = Alias != null && Alias.Length > 0 && Alias[0].Trim() != "" ? Alias[0].Trim() + "." : "";
            Colonne.FormatChamp = ColumnCasing.ProcString;
            Colonne.procStyle = null;
            switch (Format)
            {
                case FormatHeaderType.CodeMagasin:
                    Colonne.Text = "Magasin";
                    Colonne.ChampSQL = ProcedureFormatage.ChampSqlMagasin(Alias);
                    Colonne.procStyle = ProcedureFormatage.PMagasin;
                    break;
                case FormatHeaderType.Etat:
                    Colonne.Text = "Vendeur";
                    Colonne.ChampSQL = ProcedureFormatage.ChampSqlVendeur(Alias[0]);
                    Colonne.procStyle = ProcedureFormatage.PVendeur;
                    break;
                case FormatHeaderType.Règlement:
                    Colonne.Text = "Règlement";
                    Colonne.ChampSQL = a + "libelle";
                    Colonne.procStyle = ProcedureFormatage.PLibReglement;
                    break;
                case FormatHeaderType.RFS:
                case FormatHeaderType.ProdSubFamily:
                    Colonne.Text = "Sous-famille";
                    Colonne.ChampSQL = ProcedureFormatage.ChampSqlSousFamille(Alias[0]);
                    Colonne.procStyle = ProcedureFormatage.PSousFamille;
                    break;
                default:
                    // The column keeps its own field and title (AvCritmod's view columns), the field put under the alias.
                    if (string.IsNullOrEmpty(Colonne.Text))
                        Colonne.Text = Format.ToString();
                    Colonne.ChampSQL = a + (string.IsNullOrEmpty(Colonne.ChampSQL) ? "libelle" : Colonne.ChampSQL);
                    Colonne.FormatChamp = ColumnCasing.Style;
                    break;
            }
        }
    }
}
