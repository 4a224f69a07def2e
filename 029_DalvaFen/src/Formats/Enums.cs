/*
 * Format choices for displaying articles, stores, weekdays and sellers, each value described in
 * French by its Description attribute. Most are plain choice lists numbered implicitly from 0.
 * TypeModele is the one bit set, and its combined members spell out which parts appear together.
 */
using System;
using System.ComponentModel;

namespace DalvaFen.Formats
{
    #region Article
    /// <summary>
    /// Values are implicit from 0 to 4, each giving the order in which the model code and four
    /// criterion levels are listed, as the Description spells out.
    /// </summary>
    public enum TypeCritere
    {
        [Description("Code Modèles, Niveau 1, Niveau 2, Niveau 3, Niveau 4")]
        N1N2N3N4,

        [Description("Code Modèles, Niveau 2, Niveau 3, Niveau 4, Niveau 1")]
        N2N3N4N1,

        [Description("Code Modèles, Niveau 3, Niveau 2, Niveau 1, Niveau 4")]
        N3N2N1N4,

        [Description("Niveau 2, Code Modèles, Niveau 1, Niveau 3, Niveau 4")]
        N2MN1N3N4,

        [Description("Niveau 2, Code Modèles, Niveau 3, Niveau 1, Niveau 4")]
        N2MN3N1N4,
    }

    /// <summary>
    /// The bits are Modele 0x01, Critere 0x02, LibModele 0x08 and LibCritere 0x10, and each
    /// combination is their OR. For example, ModeleCritereLibCritere = 0x01 | 0x02 | 0x10 = 0x13,
    /// and (x &amp; Critere) != 0 tells whether criteria are included.
    /// </summary>
    [Flags]
    public enum TypeModele
    {
        [Description("Modèle")]
        Modele = 0x01,
        [Description("Critères")]
        Critere = 0x02,
        [Description("Libellé modèle")]
        LibModele = 0x08,
        [Description("Libellé critère")]
        LibCritere = 0x10,
        [Description("Modèle et libellé modèle")]
        ModeleLibModele = Modele | LibModele,
        [Description("Modèle et critères")]
        ModeleCritere = Modele | Critere,
        [Description("Modèle et libellé critère")]
        ModeleLibCritere = Modele | LibCritere,
        [Description("Modèle, critères et libellé critère")]
        ModeleCritereLibCritere = Modele | Critere | LibCritere,
        [Description("Modèle, libellé modèle, critères et libellé critère")]
        ModeleLibModeleCritereLibCritere = Modele | LibModele | Critere | LibCritere,
        [Description("Libellé modèle et critères")]
        LibModeleCritere = LibModele | Critere,
        [Description("Libellé modèle et libellé critère")]
        LibModeleLibCritere = LibModele | LibCritere,
        [Description("Libellé modèle, critères et libellé critère")]
        LibModeleCritereLibCritere = LibModele | Critere | LibCritere,
    }


    #endregion

    #region Magasin

    /// <summary>
    /// Implicit values run from 0 to 6 in declaration order, so inserting a member shifts every
    /// later stored value.
    /// </summary>
    public enum TypeMagasin
    {
        [Description("Code magasin, nom du magasin")]
        CodeMag_NomMag,
        [Description("Code magasin, nom et ville du magasin")]
        CodeMag_NomMag_VilleMag,
        [Description("Code magasin, nom de la société et de la ville du magasin")]
        CodeMag_NomSoc_VilleMag,
        [Description("Nom de la société et de la ville du magasin")]
        NomSoc_VilleMag,
        [Description("Nom du magasin et de sa ville")]
        NomMag_VilleMag,
        [Description("Code du magasin")]
        CodeMag,
        [Description("Code magasin et ville du magasin")]
        CodeMagVille,
    }

    #endregion

    #region Temps

    /// <summary>
    /// Long 0, Court 1 and UltraCourt 2 go from the full day name down to its first letter.
    /// </summary>
    public enum TypeJourSemaine
    {
        [Description("Nom du jour entier")]
        Long,
        [Description("Nom du jour abrégé")]
        Court,
        [Description("Première lettre du nom")]
        UltraCourt,
    }

    #endregion

    #region Vendeur

    /// <summary>
    /// Code_Nom_Prenom is set to 0 and the rest follow as 1 to 8, so a default field selects code,
    /// last name and first name.
    /// </summary>
    public enum TypeVendeur
    {
        [Description("Code vendeur, nom et prénom")]
        Code_Nom_Prenom = 0,
        [Description("Code vendeur")]
        Code,
        [Description("Nom et prénom")]
        Nom_Prenom,
        [Description("Code vendeur et nom")]
        Code_Nom,
        [Description("Code vendeur et prénom")]
        Code_Prenom,
        [Description("Nom")]
        Nom,
        [Description("Prénom")]
        Prenom,
        [Description("Prénom et nom")]
        Prenom_Nom,
        [Description("Code vendeur, prénom et nom")]
        Code_Prenom_Nom,
    }

    #endregion
}
