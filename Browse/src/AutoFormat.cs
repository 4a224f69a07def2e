using System;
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
        NoLibCarte,
        Mail = CodeMagasin,
        // Formats of the customer lists (Clients): the column keeps its field, only its casing is set.
        None = 100, PhoneNumber, PhoneNumberCS, Fax, Telephone, Sexe, SexeEnum, TransfoPays, DropDownToolTip, Monetaire, Montant, Decimal,
        // Formats named by the barcode entry lists (SaisieCodeBarres).
        CATLIBRE_1 = 200,
        CATLIBRE_2 = 201,
        CATLIBRE_3 = 202,
        CATLIBRE_4 = 203,
        CATTARIF_1 = 204,
        CODEREFERENCEARTICLE = 205,
        CODE_MODELE = 206,
        CategorieArticle1 = 207,
        CategorieArticle2 = 208,
        CategorieArticle3 = 209,
        CategorieArticle4 = 210,
        CodeFamilleArticle = 211,
        CodeLib = 212,
        CodeMarque = 213,
        CodeModele = 214,
        CodeModele5 = 215,
        CodeRefArticle = 216,
        CodeType = 217,
        CritereRef = 218,
        Desc6 = 219,
        Description = 220,
        EntBar = 221,
        FamilleArticle = 222,
        FormatSimple = 223,
        FormatWithDefault = 224,
        FormatWithType = 225,
        Fournisseur = 226,
        Information = 227,
        IntituleCategorie1 = 228,
        IntituleCategorie2 = 229,
        IntituleCategorie3 = 230,
        IntituleCategorie4 = 231,
        LIBELLE_CRITERE = 232,
        LIBELLE_FAMSTAT = 233,
        LIBELLE_MARQUE = 234,
        LIBELLE_MODELE = 235,
        LibCategorie1 = 236,
        LibCategorie2 = 237,
        LibCategorie3 = 238,
        LibCategorie4 = 239,
        LibCritere = 240,
        LibModele = 241,
        LibRFS = 242,
        Libelle = 243,
        LibelleCat1 = 244,
        LibelleCat2 = 245,
        LibelleCat3 = 246,
        LibelleCat4 = 247,
        LibelleCritere = 248,
        LibelleMarq = 249,
        LibelleModele = 250,
        LibelleSRfam = 251,
        Magasin = 252,
        MarqueArticle = 253,
        Niveau1 = 254,
        Niveau2 = 255,
        Niveau3 = 256,
        Niveau4 = 257,
        PV = 258,
        REF_ARTICLE = 259,
        ReferenceArticle = 260,
        Referenece = 261,
        SousFamille = 262,
        SousFamilleArticle = 263,
        Text = 264,
        // Formats of the waiting-sales list (Ventes).
        Texte_Centre = 300,
        Money1 = Monetaire,
        AvCodePrenomNom = 301,
        // Formats of the customer lists (Clients): columns that keep their field, text, whole numbers, amounts.
        ftText = 400, ftVarchar, chaine_de_caractere_unicode_10, chaine_de_caractere_unicode_20, chaine_de_caractere_unicode_30,
        chaine_de_caractere_unicode_50, chaine_de_caractere_unicode_100, modele_fournisseur, nomprenom_lignes,
        raisonsocialedesfournissseurs, reference_modele_et_couleur,
        return_no_facture = 415,
        ftInteger = 420, entier10,
        decimal_standard_pm = 430, ResultSum,
        magasin = CodeMagasin,
        // Formats of the sales forms (GestionVteBis): product help, reservations, customer balances.
        TYPE_MAGASIN = 500, TYPE_RFS, TYPE_MODELE_SAISON, TYPE_MODELE_CATEGORIE1, TYPE_MODELE_CATEGORIE2, TYPE_MODELE_CATEGORIE3,
        TYPE_MODELE_CATEGORIE4, TYPE_MODELE_LIB, TYPE_CRITERE_LIB, TYPE_MODELE_COL, TYPE_MODELE_MARQ, TYPE_MODELE_CODE, TYPE_MODELE_LTA,
        TYPE_CRITERE_CODE, Modeles, Collections, Genre, Fournisseurs, CodeCritereModele, Saisons, Marques, CodeFournisseur,
        ReferencesFournisseurs, Brand, Category1, Category2, Category3, Category4, Criterion, ModelCode, ModelName, PriceCurrency,
        PriceUnitRetail, ReferenceCode, Season, SizeName, MagasinFixe, PVSoldeClient, PVTTCQte,
        MagasinIntReference, FloatCurency, FormatedTEL, FormatedTEL2,
        // Formats of the sales lists and statistics (Ventes): amounts, whole numbers, texts.
        numberwithdecimal = Decimal,
        Chaine = ftText, nom = ftText, vendcode = ftText, marqutname = ftText,
        deprtype = ftText, servichainedesciprt = ftText,
        // The sales list (Ventes): an amount followed by the currency symbol, the store's fields (ordermagasin, code,
        // name, town, company), a code shown by the procedure the column is then given; the bank deposit's amounts.
        c15dd = 600, Longueur, c10, Numerique,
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
            Colonne.FormatChamp = ColumnCasing.Procedure;
            Colonne.procStyle = null;
            switch (Format)
            {
                case FormatHeaderType.CodeMagasin: case FormatHeaderType.TYPE_MAGASIN: case FormatHeaderType.MagasinFixe:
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
                case FormatHeaderType.None: case FormatHeaderType.PhoneNumber: case FormatHeaderType.PhoneNumberCS:
                case FormatHeaderType.Fax: case FormatHeaderType.Telephone: case FormatHeaderType.Sexe:
                case FormatHeaderType.SexeEnum: case FormatHeaderType.TransfoPays: case FormatHeaderType.DropDownToolTip:
                    Colonne.FormatChamp = ColumnCasing.Lower;
                    break;
                case FormatHeaderType.modele_fournisseur:
                    // The model's code then the labels of its four levels (aliases: model, niveau1 to niveau4).
                    Colonne.ChampSQL = Alias[0] + ".code_modele, " + Alias[1] + ".libelle, " + Alias[2] + ".libelle, " + Alias[3] + ".libelle, " + Alias[4] + ".libelle";
                    Colonne.FormatChamp = ColumnCasing.Lower;
                    break;
                case FormatHeaderType.CodeCritereModele:
                    // The reservation lines (GestionVteBis): the model's code and its four levels, the
                    // sub-family's code and label, the model's and criterion's references.
                    Colonne.procStyle = ProcedureFormatage.PCritere;
                    break;
                case FormatHeaderType.ReferencesFournisseurs:
                    Colonne.procStyle = ProcedureFormatage.PSousFamille;
                    break;
                case FormatHeaderType.CodeFournisseur:
                    Colonne.procStyle = ProcedureFormatage.PCodeRef;
                    break;
                case FormatHeaderType.return_no_facture:
                    // The invoice code, its fields kept as an array (the lists read the first).
                    Colonne.procStyle = (UserParams, Transform, Reader) => Convert.ToString(Reader[0]);
                    break;
                case FormatHeaderType f when f >= FormatHeaderType.ftText && f <= FormatHeaderType.reference_modele_et_couleur:
                    Colonne.FormatChamp = ColumnCasing.Lower;
                    break;
                case FormatHeaderType.ftInteger: case FormatHeaderType.entier10:
                    Colonne.FormatChamp = ColumnCasing.Integer;
                    break;
                case FormatHeaderType.decimal_standard_pm: case FormatHeaderType.ResultSum:
                    Colonne.FormatChamp = ColumnCasing.Monetaire;
                    break;
                case FormatHeaderType.Decimal:
                    Colonne.FormatChamp = ColumnCasing.Numeric;
                    break;
                case FormatHeaderType.c15dd: case FormatHeaderType.Monetaire: case FormatHeaderType.Montant:
                case FormatHeaderType.PriceUnitRetail: case FormatHeaderType.PriceCurrency: case FormatHeaderType.PVTTCQte: case FormatHeaderType.PVSoldeClient: case FormatHeaderType.Numerique:
                    // An amount, followed by its currency symbol when the column reads it.
                    Colonne.FormatChamp = ColumnCasing.Procedure;
                    Colonne.procStyle = (UserParams, Transform, Reader) => Reader.Length > 1 ? ProcedureFormatage.PPrix(UserParams, Transform, Reader) : Convert.ToString(Reader[0]);
                    break;
                case FormatHeaderType.Longueur:
                    Colonne.FormatChamp = ColumnCasing.Procedure;
                    Colonne.procStyle = ProcedureFormatage.PMagasin;
                    break;
                case FormatHeaderType.c10:
                    Colonne.FormatChamp = ColumnCasing.Procedure;
                    Colonne.procStyle = (UserParams, Transform, Reader) => Convert.ToString(Reader[0]);
                    break;
                default:
                    // The column keeps its own field and title (AvCritmod's view columns), the field put under the alias unless it names its table.
                    if (string.IsNullOrEmpty(Colonne.Text))
                        Colonne.Text = Format.ToString();
                    Colonne.ChampSQL = string.IsNullOrEmpty(Colonne.ChampSQL) ? a + "libelle" : Colonne.ChampSQL.Contains(".") ? Colonne.ChampSQL : a + Colonne.ChampSQL;
                    Colonne.FormatChamp = ColumnCasing.Style;
                    break;
            }
        }

        /// <summary>
        /// Colonne d'une liste en mémoire (BrowseMem) : le titre et l'affichage du format, sans champ SQL.
        /// </summary>
        public static void ForceFormat(this Listes.BColumnHeader Colonne, FormatHeaderType Format, params string[] Alias)
        {
            if (Colonne is BrowseColumnHeader b)
            {
                b.ForceFormat(Format, Alias);
                return;
            }
            BrowseColumnHeader c = new BrowseColumnHeader { Text = Colonne.Text };
            c.ForceFormat(Format, Alias);
            Colonne.Text = c.Text;
            Colonne.FormatChamp = c.FormatChamp;
            Colonne.procStyle = c.procStyle;
        }
    }
}
