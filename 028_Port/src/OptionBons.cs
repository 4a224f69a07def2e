/*
 * Holds the settings for a label or slip printing run: quantity, text lines, preloaded label data,
 * movement type, sort and interleaf orders, label number, brand and XML filters, and the mode. The
 * two factory methods fill only the fields their source provides and leave the others at their
 * defaults.
 */
using System.Collections.Generic;
using EditionsSpec.Etiquettes;
using EditionsSpec.TravailPrepare;
using piu_GestionStock.Metier.Mouvement;
using EtiquettesCalculOptions = DalvaFen.PlancheEtiquettesOptions;

namespace Port
{
    public class OptionBons
    {
        public int Qte;

        public List<string> Ligne;
        public List<InfoEtiquetteEltron> EtiquetteDataLoaded;
        /// <summary>
        /// Defaults to Transfert when no factory or caller sets the movement type.
        /// </summary>
        public MetierMvt.TypeRealMvt TypeMvt = MetierMvt.TypeRealMvt.Transfert;
        public SortEtiquettesStock[] SortingEtiquettesStock;
        public SortEtiquettesStock[] IntercalaireEtiquettesStock;

        public bool Intercalaire;
        public string No_Etiquette = "";
        public string NoFiltreMarque = "";

        public string XmlFilter = "";

        //Editions d'étiquette
        public Modes Mode = Modes.Mouvements;
        /// <summary>
        /// Edition has the same value as Article, so a comparison or switch cannot tell the two
        /// apart.
        /// </summary>
        public enum Modes
        {
            Article,
            Mouvements,
            // Name of 031's return labels (one label per article of the list).
            Edition = Article
        }

        /// <summary>
        /// Copies only the label data and the movement type; the filters, the sort arrays and
        /// Intercalaire keep their defaults.
        /// </summary>
        public static OptionBons CreateFromTravailImpressionPreparee(TravailImpressionPreparee Travail)
        {
            var i = new OptionBons
            {
                EtiquetteDataLoaded = Travail.EltronData,
                TypeMvt = Travail.TypeMvt,
            };
            return i;
        }

        /// <summary>
        /// Intercalaire is true only when every bit of the EtiquettesIntercalairesPlanche flag is
        /// set in the sheet's CalculOptions.
        /// </summary>
        public static OptionBons CreateFromConfigurationPlanche(ConfigurationPlanche Planche)
        {
            var i = new OptionBons
            {
                SortingEtiquettesStock = Planche.SortingStock,
                IntercalaireEtiquettesStock = Planche.EtiquettesIntercalairesStock,
                TypeMvt = Planche.TypeMvt,
                XmlFilter = Planche.XMLFilter,
                Intercalaire = (Planche.CalculOptions & EtiquettesCalculOptions.EtiquettesIntercalairesPlanche) == EtiquettesCalculOptions.EtiquettesIntercalairesPlanche,
            };
            return i;
        }
    }
}
