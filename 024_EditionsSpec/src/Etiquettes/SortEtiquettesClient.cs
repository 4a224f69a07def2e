using System.ComponentModel;

namespace EditionsSpec.Etiquettes
{
    /// <summary>
    /// Types de tris d'étiquettes par rapport à un client
    /// </summary>
    /// <remarks>
    /// Attribut appliquant le tri par défaut sur le rapport considéré
    /// </remarks>
    public enum SortEtiquettesClient
    {
        /// <summary>
        /// Tri par ordre alphabétique des clients
        /// </summary>
        [Description("Par nom")]
        [SortEtiquettes("membre.nom")]
        Alpha,

        /// <summary>
        /// Tri par les informations de géolocalisation de l'adresse de facturation dans l'ordre suivant :
        /// <list type="bullet">
        /// <item>
        /// Le pays
        /// </item>
        /// <item>
        /// Le code postal
        /// </item>
        /// <item>
        /// La ville
        /// </item>
        /// <item>
        /// et finalement du nom des clients par tri alphabétique
        /// </item>
        /// </list>
        /// </summary>
        [SortEtiquettes("ADDSTR(_view_u_adresses_facturation.pays, '', ADDSTR(_view_u_adresses_facturation.code_postal, '', ADDSTR(_view_u_adresses_facturation.ville, '', membre.nom)))")]
        [Description("Par géolocalisation")]
        CodePostalVille,
        ByCPTown = CodePostalVille
    }
}
