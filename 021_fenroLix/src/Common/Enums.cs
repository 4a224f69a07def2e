/*
 * Declares the shared enumerations for the import, export and parameter settings. Most enums carry
 * Description attributes holding French labels, and their values come from declaration order
 * unless set explicitly. TImp is a 64-bit flag set: each single-bit member also carries a TagEdi
 * attribute naming the TypeEDIImport message types it relates to, or an empty string when it has
 * none. Bons and Structure are predefined unions of those bits. TBouton and TypeParam have no
 * labels.
 */
using System;
using System.ComponentModel;

namespace fenroLix.Common
{
    /// <summary>
    /// LD through RF are pinned to 0–3, while SF takes 4 implicitly because it follows RF = 3;
    /// inserting a member before SF would change its stored value.
    /// </summary>
    public enum TBonMvt
    {
        [Description("Livraison directe")]
        LD = 0,
        [Description("Réception prévisionnelle")]
        RP = 1,
        [Description("Corrections de stock")]
        AE = 2,
        [Description("Retour fournisseur")]
        RF = 3,
        [Description("Corrections de stock fixe")]
        SF
    }

    /// <summary>
    /// Maps disabled and enabled onto 0 and 1, so casting from an int gives False for 0 and True
    /// for 1.
    /// </summary>
    public enum TBool
    {
        [Description("Désactivé")]
        False = 0,
        [Description("Activé")]
        True = 1
    }

    /// <summary>
    /// Aucun = 0 is the default value; the other members take 1 to 13 in declaration order, so
    /// Ref_Grille_Taille is 13.
    /// </summary>
    public enum TBouton
    {
        Aucun = 0,
        Arrondi,
        Ref_Marque,
        Ref_Collection,
        Ref_Magasin,
        Ref_Saison,
        Ref_Sous_Famille,
        Ref_Categorie1,
        Ref_Categorie2,
        Ref_Categorie3,
        Ref_Categorie4,
        ParamEDI,
        Ref_Fournisseur,
        Ref_Grille_Taille
    }

    /// <summary>
    /// Standard is 0 and the explicit formats follow as 1 to 3, for example YYMMDD = 3.
    /// </summary>
    public enum TDate
    {
        [Description("Date du systéme")]
        Standard = 0,
        [Description("Format de Date AAAAMMDD")]
        YYYYMMDD,
        [Description("Format de Date AAAA-MM-DD")]
        YYYY_MM_DD,
        [Description("Format de Date AAMMDD")]
        YYMMDD
    }

    /// <summary>
    /// Default is 0; the remaining members take 1 to 6 in order, ending with UTF8 = 6.
    /// </summary>
    public enum TEncoding
    {
        [Description("Défaut (Code pasge ASCII du systéme actuel)")]
        Default = 0,
        [Description("ASCII")]
        ASCII,
        [Description("BigEndianUnicode")]
        BigEndianUnicode,
        [Description("Unicode")]
        Unicode,
        [Description("UTF32")]
        UTF32,
        [Description("UTF7")]
        UTF7,
        [Description("UTF8")]
        UTF8
    }

    /// <summary>
    /// Each single member sets exactly one bit (bits 0 to 35), so members combine with | and are
    /// tested with &amp;; the long base is required because bits 32 and above do not fit in an int.
    /// </summary>
    [Flags]
    public enum TImp : long
    {
        /// <summary>
        /// The empty set; value.HasFlag(Aucun) is true for any value, so tests must compare against
        /// a nonzero bit.
        /// </summary>
        Aucun = 0,
        [DescriptionAttribute("Modèles")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Modele = (1L << 0),
        [DescriptionAttribute("Commandes")]
        [TagEdi(TypeEDIImport.ORDERS, TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        Commande = (1L << 1),
        [DescriptionAttribute("Réceptions")]
        [TagEdi(TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        Reception = (1L << 2),
        [DescriptionAttribute("Réceptions sur commandes")]
        [TagEdi(TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        RecCde = (1L << 3),
        [DescriptionAttribute("Changements de prix")]
        [TagEdi(TypeEDIImport.PRICAT)]
        ChangementPrix = (1L << 4),
        /// <summary>
        /// This constructor form takes a string, and an empty string marks a kind with no EDI
        /// message type.
        /// </summary>
        [DescriptionAttribute("Ventes")]
        [TagEdi("")]
        Vente = (1L << 5),
        [DescriptionAttribute("Categories 1")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat1 = (1L << 6),
        [DescriptionAttribute("Categories 2")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat2 = (1L << 7),
        [DescriptionAttribute("Categories 3")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat3 = (1L << 8),
        [DescriptionAttribute("Categories 4")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat4 = (1L << 9),
        [DescriptionAttribute("Sous-familles")]
        [TagEdi("")]
        RFS = (1L << 10),
        [DescriptionAttribute("Marques")]
        [TagEdi("")]
        Marque = (1L << 11),
        [DescriptionAttribute("Magasins")]
        [TagEdi("")]
        Magasin = (1L << 12),
        [DescriptionAttribute("Collections")]
        [TagEdi("")]
        Collection = (1L << 13),
        [DescriptionAttribute("Saisons")]
        [TagEdi("")]
        Saison = (1L << 14),
        [DescriptionAttribute("Référenciers")]
        [TagEdi("")]
        Referencier = (1L << 15),
        [DescriptionAttribute("Cartes pré-payées")]
        [TagEdi("")]
        CartesPrepayées = (1L << 16),
        [DescriptionAttribute("Inventaire par code barres")]
        [TagEdi("")]
        Inventaire = (1L << 17),
        [DescriptionAttribute("Chèque cadeaux, Avoir ...")]
        [TagEdi("")]
        ChequeCad = (1L << 18),
        [DescriptionAttribute("Transfert")]
        [TagEdi("")]
        Transfert = (1L << 19),
        [DescriptionAttribute("Niveau 1")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Niv1 = (1L << 20),
        [DescriptionAttribute("Niveau 2")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Niv2 = (1L << 21),
        [DescriptionAttribute("Niveau 3")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Niv3 = (1L << 22),
        [DescriptionAttribute("Niveau 4")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Niv4 = (1L << 23),
        [DescriptionAttribute("Code Taille")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Taille = (1L << 24),
        [DescriptionAttribute("Acquittement commande")]
        [TagEdi(TypeEDIImport.PRICAT)]
        AcquittementCde = (1L << 25),
        [DescriptionAttribute("Changement de modèle")]
        [TagEdi(TypeEDIImport.PRICAT)]
        ChangementDeModele = (1L << 26),
        [DescriptionAttribute("Solde")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Solde = (1L << 27),
        [DescriptionAttribute("Disponibilité")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Disponibilite = (1L << 28),
        [DescriptionAttribute("Colis")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Colis = (1L << 29),
        [DescriptionAttribute("Grille de tailles")]
        [TagEdi(TypeEDIImport.PRICAT)]
        GrilleTaille = (1L << 30),
        [DescriptionAttribute("Description Internet")]
        [TagEdi("")]
        DescriptionInternet = (1L << 31),
        [DescriptionAttribute("Réservation Internet")]
        [TagEdi("")]
        Reservation = (1L << 32),
        [DescriptionAttribute("Client")]
        [TagEdi("")]
        Client = (1L << 33),
        /// <summary>
        /// Has the same three message types as Commande but sits on its own bit, 34, so the two can
        /// be chosen independently.
        /// </summary>
        [DescriptionAttribute("Commandes 2 (DESADV)")]
        [TagEdi(TypeEDIImport.ORDERS, TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        CommandeTwo = (1L << 34),
        [DescriptionAttribute("Retours fournisseur")]
        [TagEdi("")]
        RetourFournisseur = (1L << 35),


        /// <summary>
        /// Equal to long.MaxValue, so bits 0 to 62 are set and every defined flag is included,
        /// while the sign bit stays clear.
        /// </summary>
        All = 9223372036854775807,
        /// <summary>
        /// The sum is 2^34 + 2^19 + 2 + 4 + 8 + 16.
        /// </summary>
        Bons = CommandeTwo | Transfert | Commande | Reception | RecCde | ChangementPrix,  //17,180,393,502

        /// <summary>
        /// The sum is Cat1–Cat4 (960) + RFS through Saison (31,744) + Niv1–Niv4 (15,728,640) +
        /// Taille (16,777,216) + Colis (536,870,912).
        /// </summary>
        Structure = Cat1 | Cat2 | Cat3 | Cat4 | RFS | Marque | Magasin | Collection | Saison | Niv1 | Niv2 | Niv3 | Niv4 | Taille | Colis //569,409,472

    }

    /// <summary>
    /// Aucun = 0 means no separator; the rest run from 1 for Virgule to 6 for Visibilite in
    /// declaration order.
    /// </summary>
    public enum TSeparateur
    {
        [Description("Aucun")]
        Aucun = 0,
        [Description("Virgule")]
        Virgule,
        [Description("Point virgule")]
        PointVirgule,
        [Description("Tabulation")]
        Tabulation,
        [Description("Espace")]
        Espace,
        [Description("Tube")]
        Tube,
        [Description("Visibilité")]
        Visibilite
    }

    /// <summary>
    /// Names the UN/EDIFACT message types used as TagEdi arguments on TImp; values run from 0 to 3
    /// in order.
    /// </summary>
    public enum TypeEDIImport
    {
        [DescriptionAttribute("PRICAT")]
        PRICAT = 0,
        [DescriptionAttribute("ORDERS")]
        ORDERS,
        [DescriptionAttribute("ORDRSP")]
        ORDRSP,
        [DescriptionAttribute("DESADV")]
        DESADV
    }

    /// <summary>
    /// The values run from 0 for Aucun to 10 for Bon, in declaration order and without labels.
    /// </summary>
    public enum TypeParam
    {
        Aucun = 0,
        Boolean,
        Entier,
        Bouton,
        Separateur,
        String,
        Encoding,
        Date,
        NormeEDI,
        ChequeCad,
        Bon
    }
}
