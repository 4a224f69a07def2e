/*
 * Flag set of the elements to show, each with a display description. Single bits stand for models,
 * criteria, sizes, model and criterion labels, brand, category and three levels, and the other
 * members are named unions of them. Because every composite is a bitwise OR of those single bits,
 * any value can be tested bit by bit with HasFlag or a mask.
 */
using System.ComponentModel;
using System;

namespace DalvaFen
{

    /// <summary>
    /// With Flags, ToString of a value equal to a named member gives that name, so 5 prints as
    /// ModeleTaille. Other sums are printed as comma-separated names.
    /// </summary>
    [Flags()]
    public enum TypeAffichageVte
    {
        /// <summary>
        /// Zero is the empty set: HasFlag(Aucun) returns true for every value, so test for it with
        /// equality instead.
        /// </summary>
        [Description("Aucun")]
        Aucun = 0,

        [Description("Modèles")]
        Modele = 1,

        [Description("Critères")]
        Critere = 2,

        [Description("Tailles")]
        Taille = 0x4,

        [Description("Libellés Modèles")]
        LibModele = 0x8,

        [Description("Libellés Critères")]
        LibCritere = 0x10,
        
        /// <summary>
        /// Composites are unions, so ModeleTaille (1 | 4 = 5) also passes HasFlag(Modele) and
        /// HasFlag(Taille).
        /// </summary>
        [Description("Modèles et Tailles")]
        ModeleTaille = Modele | Taille,

        [Description("Modèles, Critères et Tailles")]
        ModeleCritereTaille = Modele | Critere | Taille,

        [Description("Modèles, Libellés Critères et Tailles")]
        ModeleLibCritereTaille = Modele | LibCritere | Taille,

        [Description("Modèles, Critères, Libellés Critères et Tailles")]
        ModeleCritereLibCritereTaille = Modele | Critere | LibCritere | Taille,

        [Description("Modèles, Libellés Modèles, Critères, Libellés Critères et Tailles")]
        ModeleLibModeleCritereLibCritereTaille = Modele | LibModele | Critere | LibCritere | Taille,
        
        [Description("Libellés Modèles et Tailles")]
        LibModeleTaille = LibModele | Taille,

        [Description("Libellés Modèles, Critères et Tailles")]
        LibModeleCritereTaille = LibModele | Critere | Taille,

        [Description("Libellés Modèles, Libellés Critères et Tailles")]
        LibModeleLibCritereTaille = LibModele | LibCritere | Taille,

        [Description("Libellés Modèles, Critères, Libellés Critères et Tailles")]
        LibModeleCritereLibCritereTaille = LibModele | Critere | LibCritere | Taille,

        [Description("Modèles et Critères")]
        ModeleCritere = Modele | Critere,

        [Description("Modèles et Libellés Critères")]
        ModeleLibCritere = Modele | LibCritere,

        [Description("Modèles, Critères et Libellés Critères")]
        ModeleCritereLibCritere = Modele | Critere | LibCritere,

        [Description("Modèles, Libellés Modèles, Critères et Libellés Critères")]
        ModeleLibModeleCritereLibCritere = Modele | LibModele | Critere | LibCritere,

        [Description("Libellés Modèles et Critères")]
        LibModeleCritere = LibModele | Critere,

        [Description("Libellés Modèles et Libellés Critères")]
        LibModeleLibCritere = LibModele | LibCritere,

        [Description("Libellés Modèles, Critères et Libellés Critères")]
        LibModeleCritereLibCritere = LibModele | Critere | LibCritere,

       // Niveaux

        [Description("Modèles, Niveau2 et Taille")]
        ModeleNiveau2Taille = Modele | Niveau2 | Taille,
        
        /// <summary>
        /// Uses Niveau1, which is declared further down, as enum members may do: 1 | 0x100 | 4 =
        /// 0x105.
        /// </summary>
        [Description("Modèles, Niveau1 et Taille")]
        ModeleNiveau1Taille = Modele | Niveau1 | Taille,

        [Description("Marque")]
        Marque = 0x20,

        [Description("Niveau 2")]
        Niveau2 = 0x40,

        [Description("Catégorie 1")]
        Categorie1 = 0x80,

        [Description("Niveau 1")]
        Niveau1 = 0x100,

        [Description("Niveau 3")]
        Niveau3 = 0x200,

        [Description("Modèles, Marque et Tailles")]
        ModeleMarqueTaille = Modele | Taille | Marque,

        [Description("Modèles, Critères, Marque et Tailles")]
        ModeleCritereMarqueTaille = Modele | Critere | Taille | Marque,

        /// <summary>
        /// Written in hex: 0xE8 = 0x80 Categorie1 + 0x40 Niveau2 + 0x20 Marque + 0x08 LibModele.
        /// </summary>
        [Description("Marque, Catégorie1, Libellé, niveau2")]
        MARQUE_CATEGORIE1_LIBELLE_MODELE_NIVEAU2 = 0xE8,

        /// <summary>
        /// 0xEC is the previous value plus Taille (0x4).
        /// </summary>
        [Description("Marque, Catégorie1, Libellé, niveau2, Taille")]
        MARQUE_CATEGORIE1_LIBELLE_MODELE_NIVEAU2_Taille = 0xEC,

        /// <summary>
        /// 0x1EC adds Niveau1 (0x100) to 0xEC.
        /// </summary>
        [Description("Marque, Catégorie1, Libellé, niveau2, Taille, niveau1")]
        MARQUE_CATEGORIE1_LIBELLE_MODELE_NIVEAU1_NIVEAU2_Taille = 0x1EC,

        /// <summary>
        /// 0x2EC adds Niveau3 (0x200) to 0xEC, not Niveau1.
        /// </summary>
        [Description("Marque, Catégorie1, Libellé, niveau2 Taille, niveau3,")]
        MARQUE_CATEGORIE1_LIBELLE_MODELE_NIVEAU2_NIVEAU3_Taille = 0x2EC,

        [Description("PL-P3-21098-1388")]
        PL_P3_21098_1388 = 0x4000
    }

}
