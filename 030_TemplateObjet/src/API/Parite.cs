using System;

namespace TemplateObjet.API
{
    /// <summary>
    /// Classe pour permettre de convertir plus facilement des devises par rapport à une réference.
    /// </summary>
    public class Parite
    {
        /// <summary>
        /// Parité de la monnaie
        /// </summary>
        public decimal PariteMonnaie1 = 1.0M;

        /// <summary>
        /// Parité de la monnaie
        /// </summary>
        public decimal PariteMonnaie2 = 1.0M;

        /// <summary>
        /// Calcul de la parité
        /// </summary>
        public CalculParite CalculParite1 = CalculParite.Multi;

        /// <summary>
        /// Calcul de la parité
        /// </summary>
        public CalculParite CalculParite2 = CalculParite.Multi;

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public Parite()
        {

        }


        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="Parite1">Parité de la monnaie</param>
        /// <param name="FlagCalculParite1">Calcul de la parité</param>
        /// <param name="Parite2">Parité de la monnaie</param>
        /// <param name="FlagCalculParite2">Calcul de la parité</param>
        public Parite(decimal Parite1, CalculParite FlagCalculParite1, decimal Parite2, CalculParite FlagCalculParite2)
        {
            PariteMonnaie1 = Parite1;
            PariteMonnaie2 = Parite2;
            CalculParite1 = FlagCalculParite1;
            CalculParite2 = FlagCalculParite2;

        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="Parite1">Parité de la monnaie</param>
        /// <param name="FlagCalculParite1">Calcul de la parité</param>
        /// <param name="Parite2">Parité de la monnaie</param>
        /// <param name="FlagCalculParite2">Calcul de la parité</param>
        public Parite(decimal Parite1, int FlagCalculParite1, decimal Parite2, int FlagCalculParite2)
        {
            PariteMonnaie1 = Parite1;
            PariteMonnaie2 = Parite2;
            // Only the bits covered by CalculParite.Bool are kept from the int flag.
            CalculParite1 = (CalculParite)(FlagCalculParite1 & (int)CalculParite.Bool);
            CalculParite2 = (CalculParite)(FlagCalculParite2 & (int)CalculParite.Bool);

        }

        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie de réference</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie voulue</returns>
        public decimal MonnaieRefToMonnaie1(decimal Montant, int Round)
        {
            // With Div the rate is the reference amount per unit of currency 1, and with Multi it
            // is units per reference. A rate of zero gives 0 instead of a division error.
            if (CalculParite1 == CalculParite.Div)
            {
                return (PariteMonnaie1 != 0) ? Math.Round(Montant / PariteMonnaie1, Round) : 0;
            }
            else
            {
                return Math.Round(Montant * PariteMonnaie1, Round);
            }
        }

        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie de réference</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie voulue </returns>
        public decimal MonnaieRefToMonnaie2(decimal Montant, int Round)
        {
            if (CalculParite2 == CalculParite.Div)
            {
                return (PariteMonnaie2 != 0) ? Math.Round(Montant / PariteMonnaie2, Round) : 0;
            }
            else
            {
                return Math.Round(Montant * PariteMonnaie2, Round);
            }
        }

        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie localisé</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie de réference</returns>
        public decimal Monnaie1ToMonnaieRef(decimal Montant, int Round)
        {
            // This is the inverse of MonnaieRefToMonnaie1, so the multiply and divide steps are
            // swapped.
            if (CalculParite1 == CalculParite.Div)
            {
                return Math.Round(Montant * PariteMonnaie1, Round);
            }
            else
            {
                return (PariteMonnaie1 != 0) ? Math.Round(Montant / PariteMonnaie1, Round) : 0;
            }
        }
        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie localisé</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie de réference </returns>
        public decimal Monnaie2ToMonnaieRef(decimal Montant, int Round)
        {
            if (CalculParite2 == CalculParite.Div)
            {
                return Math.Round(Montant * PariteMonnaie2, Round);
            }
            else
            {
                return (PariteMonnaie2 != 0) ? Math.Round(Montant / PariteMonnaie2, Round) : 0;
            }
        }
        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie localisé</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie de réference </returns>
        public decimal Monnaie1ToMonnaie2(decimal Montant, int Round)
        {
            // The middle step is rounded to 28 places, the most decimal allows, so only the final
            // result takes the requested rounding.
            return MonnaieRefToMonnaie2(Monnaie1ToMonnaieRef(Montant, 28), Round);
        }
        /// <summary>
        /// Conversion du montant demandé
        /// </summary>
        /// <param name="Montant">Montant des la monnaie localisé</param>
        /// <param name="Round">Arrondi</param>
        /// <returns>Montant dans la monnaie de réference </returns>
        public decimal Monnaie2ToMonnaie1(decimal Montant, int Round)
        {
            return MonnaieRefToMonnaie1(Monnaie2ToMonnaieRef(Montant, 28), Round);
        }
    }
}
