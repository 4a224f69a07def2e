/*
 * Lists the keys that stock labels can be sorted by. Each member pairs a user-facing label, read
 * through DescriptionAttribute, with an SQL expression text held by SortEtiquettesAttribute. The
 * expressions refer to table aliases such as modele, libtaille, magasin and soldeprix, so they
 * only make sense inside a query that defines those aliases. Numeric columns are wrapped in
 * TO_CHAR with fixed-width masks, so comparing the resulting text follows numeric order.
 */
using System.ComponentModel;

namespace EditionsSpec.Etiquettes
{
    public enum SortEtiquettesStock
    {
        /// <summary>
        /// Plain column references such as this one have no formatting, so their values keep the
        /// column's own type.
        /// </summary>
        [Description("Code modèle")]
        [SortEtiquettes("modele.code_modele")]
        Modele,

        [Description("Niveau 1")]
        [SortEtiquettes("niveau1.libelle")]
        Niveau1,

        [Description("Niveau 2")]
        [SortEtiquettes("niveau2.libelle")]
        Niveau2,

        [Description("Niveau 3")]
        [SortEtiquettes("niveau3.libelle")]
        Niveau3,

        [Description("Niveau 4")]
        [SortEtiquettes("niveau4.libelle")]
        Niveau4,

        /// <summary>
        /// The zero-padded ordre comes first and the libelle is appended after it. For example,
        /// ordre 3 and libelle M give 0003 followed by M, so sizes order by grid position first and
        /// the label only breaks ties.
        /// </summary>
        [Description("Taille")]
        [SortEtiquettes("CONCAT(TO_CHAR(libtaille.ordre, '0000'), libtaille.libelle)")]
        Taille,

        /// <summary>
        /// Store codes are padded to four digits, so that 7 orders before 12 when compared as text.
        /// </summary>
        [Description("Magasin")]
        [SortEtiquettes("TO_CHAR(magasin.code_magasin,  '0000')")]
        Magasin,

        [Description("RFS")]
        [SortEtiquettes("sous_famille.code_rfs")]
        RFS,

        [Description("Marque")]
        [SortEtiquettes("marque.nom")]
        Marque,

        [Description("Catégorie 1")]
        [SortEtiquettes("categorie1.libelle")]
        Categorie1,

        [Description("Catégorie 2")]
        [SortEtiquettes("categorie2.libelle")]
        Categorie2,

        [Description("Catégorie 3")]
        [SortEtiquettes("categorie3.libelle")]
        Categorie3,

        [Description("Catégorie 4")]
        [SortEtiquettes("categorie4.libelle")]
        Categorie4,

        [Description("Grille de tailles")]
        [SortEtiquettes("libtaille.no_grille_taille")]
        GrilleDeTailles,

        /// <summary>
        /// The mask gives ten integer digits, the locale decimal separator (D) and four decimals.
        /// For example, 12.5 becomes 0000000012, then the separator, then 5000, which keeps text
        /// order equal to numeric order for non-negative values.
        /// </summary>
        [Description("PV de la démarque 1 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.pvs1, '0000000000D0000')")]
        PrixDeVenteP1,

        [Description("PV de la démarque 2 ")] 
        [SortEtiquettes("TO_CHAR(soldeprix.pvs2, '0000000000D0000')")]
        PrixDeVenteP2,

        [Description("PV de la démarque 3 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.pvs3, '0000000000D0000')")]
        PrixDeVenteP3,

        [Description("PV de la démarque 4 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.pvs4, '0000000000D0000')")]
        PrixDeVenteP4,

        [Description("PV de la démarque 5 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.pvs5, '0000000000D0000')")]
        PrixDeVenteP5,

        [Description("PV de la démarque 6 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.pvs6, '0000000000D0000')")]
        PrixDeVenteP6,

        /// <summary>
        /// The markdown percentages use the same fixed-width mask as the six prices above.
        /// </summary>
        [Description("% de la démarque 1 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p1, '0000000000D0000')")]
        PrixPourcentageP1,

        [Description("% de la démarque 2 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p2, '0000000000D0000')")]
        PrixPourcentageP2,

        [Description("% de la démarque 3 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p3, '0000000000D0000')")]
        PrixPourcentageP3,

        [Description("% de la démarque 4 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p4, '0000000000D0000')")]
        PrixPourcentageP4,

        [Description("% de la démarque 5 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p5, '0000000000D0000')")]
        PrixPourcentageP5,

        [Description("% de la démarque 6 ")]
        [SortEtiquettes("TO_CHAR(soldeprix.p6, '0000000000D0000')")]
        PrixPourcentageP6,

        /// <summary>
        /// FM drops padding blanks, so coderef 42 and critmod.coderef 3 give 00004203. When that
        /// concatenation yields null, COALESCE falls back to modele.code_modele.
        /// </summary>
        [Description("Code Référence")]
        [SortEtiquettes("COALESCE(to_char(modele.coderef, 'FM000000') || to_char(critmod.coderef, 'FM00'), modele.code_modele)")]
        Reference
    }
}
