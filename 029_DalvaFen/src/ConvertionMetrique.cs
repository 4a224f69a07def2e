/*
 * Turns quantities typed with an optional unit symbol into whole numbers of a base unit, and
 * renders stock quantities and unit prices against a pack size. A string such as "2,5kg" is split
 * by a regex, its symbol is parsed into one of the unit enums, and the matching typed overload of
 * NormalisationValeur scales it and truncates it to an int. The Taille overload then divides by a
 * pack size, rounding away from zero. BasePv reuses that path with "1m", "1kg" or "1l" to count
 * packs per display unit, and AfficheQtePV and FacteurPv rely on it.
 */
namespace DalvaFen
{
    using System;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using LoadResources;

    public class ConvertionMetrique
    {
        /// <summary>
        /// Each constructor sets exactly one of these four readonly fields, and the other three
        /// keep their default value. The static methods below cannot read them.
        /// </summary>
        public readonly SystemeMetrique _SystemeMetrique;
        public readonly UniteMettre UniteMettre;
        public readonly UnitePoid UnitePoid;
        public readonly UniteVolume UniteVolume;

        public ConvertionMetrique(SystemeMetrique SystemeMetrique)
        {
            this._SystemeMetrique = SystemeMetrique;
        }

        public ConvertionMetrique(UniteMettre UniteMettre)
        {
            this.UniteMettre = UniteMettre;
        }

        public ConvertionMetrique(UnitePoid UnitePoid)
        {
            this.UnitePoid = UnitePoid;
        }

        public ConvertionMetrique(UniteVolume UniteVolume)
        {
            this.UniteVolume = UniteVolume;
        }

        /// <summary>
        /// The cast truncates toward zero, so 1.9 gives 1. A product outside the int range makes
        /// the decimal cast throw OverflowException.
        /// </summary>
        public static int NormalisationValeur(decimal valeur, UniteIngenieur UniteIngenieur)
        {
            switch (UniteIngenieur)
            {
                case UniteIngenieur.Normal:
                    return (int)valeur;
                case UniteIngenieur.k:
                    return (int)(valeur * 1000);
                case UniteIngenieur.m:
                    return (int)(valeur * 1000000);
                default:
                    throw new Exception(string.Format("unité {0} non supporté", UniteIngenieur));
            }
        }

        /// <summary>
        /// The base unit is the gram: 2.5 kg gives 2500 and 3 t gives 3000000.
        /// </summary>
        public static int NormalisationValeur(decimal valeur, UnitePoid UnitePoid)
        {
            switch (UnitePoid)
            {
                case UnitePoid.g:
                    return (int)valeur;
                case UnitePoid.dag:
                    return (int)(valeur * 10);
                case UnitePoid.hg:
                    return (int)(valeur * 100);
                case UnitePoid.kg:
                    return (int)(valeur * 1000);
                case UnitePoid.t:
                    return (int)(valeur * 1000000);
                default:
                    throw new Exception(string.Format("unité {0} non supporté", UnitePoid));
            }
        }

        /// <summary>
        /// Dimension picks the scale: 1 is linear with mm as base, while 2 and 3 use m² and m³ as
        /// base and square or cube the ratio. For example, 2 hm in dimension 2 gives 20000 and 2
        /// dam in dimension 3 gives 2000. mm, cm and dm are accepted only in dimension 1, and any
        /// other unit or dimension throws.
        /// </summary>
        public static int NormalisationValeur(decimal valeur, UniteMettre UniteMettre, byte Dimension = 1)
        {
            switch (Dimension)
            {
                case 1:
                    switch (UniteMettre)
                    {
                        case UniteMettre.mm:
                            return (int)valeur;
                        case UniteMettre.cm:
                            return (int)(valeur * 10);
                        case UniteMettre.dm:
                            return (int)(valeur * 100);
                        case UniteMettre.m:
                            return (int)(valeur * 1000);
                        case UniteMettre.dam:
                            return (int)(valeur * 10000);
                        case UniteMettre.hm:
                            return (int)(valeur * 100000);
                        case UniteMettre.km:
                            return (int)(valeur * 1000000);
                        default:
                            throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));
                    }

                case 2:
                    switch (UniteMettre)
                    {
                        case UniteMettre.m:
                            return (int)(valeur);
                        case UniteMettre.dam:
                            return (int)(valeur * 100);
                        case UniteMettre.hm:
                            return (int)(valeur * 10000);
                        case UniteMettre.km:
                            return (int)(valeur * 1000000);
                        default:
                            throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));
                    }

                case 3:
                    switch (UniteMettre)
                    {
                        case UniteMettre.m:
                            return (int)(valeur);
                        case UniteMettre.dam:
                            return (int)(valeur * 1000);
                        case UniteMettre.hm:
                            return (int)(valeur * 1000000);
                        case UniteMettre.km:
                            // 3 km³ gives 3000000000, which is beyond the int range, so the cast
                            // throws OverflowException.
                            return (int)(valeur * 1000000000);
                        default:
                            throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));
                    }
                default:
                    throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));

            }


        }

        /// <summary>
        /// The base is the millilitre: 1.5 l gives 1500 and 2 hl gives 200000.
        /// </summary>
        public static int NormalisationValeur(decimal valeur, UniteVolume UniteVolume)
        {
            switch (UniteVolume)
            {
                case UniteVolume.ml:
                    return (int)valeur;
                case UniteVolume.cl:
                    return (int)(valeur * 10);
                case UniteVolume.dl:
                    return (int)(valeur * 100);
                case UniteVolume.l:
                    return (int)(valeur * 1000);
                case UniteVolume.dal:
                    return (int)(valeur * 10000);
                case UniteVolume.hl:
                    return (int)(valeur * 100000);
                case UniteVolume.kl:
                    return (int)(valeur * 1000000);
                default:
                    throw new Exception(string.Format("unité {0} non supporté", UniteVolume));


            }
        }

        /// <summary>
        /// Ramenez la valeur en ml if metrique ou unité en unité
        /// </summary>
        /// <param name="SystemeMetrique">System Metrique</param>
        /// <param name="Valeur">Valeur a normalisé</param>
        /// <returns>Valeur normaliser</returns>
        public static int NormalisationValeur(string Valeur, SystemeMetrique SystemeMetrique)
        {
            //"5m"   "5 m" "5k"
            Regex reg = new Regex(@"^(?<numeric>([-]{0,1})([0-9]*)([\.|,]{0,1})([0-9]*))([\s]{0,1})(?<symbole>[\w\s]*)$");
            // Capture the matches
            MatchCollection matches = reg.Matches(Valeur);
            // The regex takes an optional minus, digits with at most one separator, one optional
            // space, then a symbol made of word characters and spaces. "5 m" gives numeric "5" and
            // symbol "m". When nothing matches, both strings stay empty.
            string strNumeric = "";
            string strSymbole = "";
            foreach (Match match in matches)
            {
                GroupCollection groups = match.Groups;
                strNumeric = groups["numeric"].Value.Trim();
                strSymbole = groups["symbole"].Value.Trim();
            }
            decimal dcValeur = 0;
            // The numeric part can be empty even when the regex matches, as for "kg" alone, so
            // this check is what rejects input with no digits. The comma is swapped for a dot
            // first, so "2,5" and "2.5" reach SQLToDecimal in the same form.
            if (strNumeric != "")
            {
                dcValeur = StringSQL.SQLToDecimal(strNumeric.Replace(',', '.'));
            }
            else
            {
                throw new Exception("La valeur n'est pas un numéric");
            }


            // With no symbol, each system falls back to its base unit (Normal, g, m, m, mm, ml),
            // so "250" read as Mettre means 250 mm. Enum.Parse ignores case, so "KG" maps to kg,
            // while a symbol that is not a member throws ArgumentException.
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Quantite:
                    UniteIngenieur UniteIngenieur = DalvaFen.UniteIngenieur.Normal;
                    if (strSymbole != "")
                    {
                        // Enum.Parse returns a boxed enum, which the as-cast to a nullable
                        // unwraps. The result is never null here, because Parse either succeeds or
                        // throws.
                        UniteIngenieur = (UniteIngenieur.Parse(typeof(UniteIngenieur), strSymbole, true) as UniteIngenieur?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UniteIngenieur);
                case SystemeMetrique.Poid:
                    UnitePoid UnitePoid = DalvaFen.UnitePoid.g;
                    if (strSymbole != "")
                    {
                        UnitePoid = (UnitePoid.Parse(typeof(UnitePoid), strSymbole, true) as UnitePoid?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UnitePoid);
                // Volume and area default to m and pass dimension 3 or 2. So "2 dam" gives 2000 as
                // MettreCube and 200 as MettreCarre.
                case SystemeMetrique.MettreCube:
                    UniteMettre UniteMettre = DalvaFen.UniteMettre.m;
                    if (strSymbole != "")
                    {
                        UniteMettre = (UniteMettre.Parse(typeof(UniteMettre), strSymbole, true) as UniteMettre?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UniteMettre, 3);
                case SystemeMetrique.MettreCarre:
                    UniteMettre UniteMettre2 = DalvaFen.UniteMettre.m;
                    if (strSymbole != "")
                    {
                        UniteMettre2 = (UniteMettre.Parse(typeof(UniteMettre), strSymbole, true) as UniteMettre?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UniteMettre2, 2);
                case SystemeMetrique.Mettre:
                    UniteMettre UniteMettre3 = DalvaFen.UniteMettre.mm;
                    if (strSymbole != "")
                    {
                        UniteMettre3 = (UniteMettre.Parse(typeof(UniteMettre), strSymbole, true) as UniteMettre?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UniteMettre3, 1);
                case SystemeMetrique.Litre:
                    UniteVolume UniteVolume = DalvaFen.UniteVolume.ml;
                    if (strSymbole != "")
                    {
                        UniteVolume = (UniteVolume.Parse(typeof(UniteVolume), strSymbole, true) as UniteVolume?).Value;
                    }
                    return DalvaFen.ConvertionMetrique.NormalisationValeur(dcValeur, UniteVolume);
                // Any system value not listed gives 0 rather than an error.
                default:
                    return 0;

            }
        }
        /// <summary>
        /// Retourne la valeur normalisée divisée par la taille, arrondie à l'unité supérieure en valeur absolue
        /// </summary>
        public static int NormalisationValeur(string Valeur, SystemeMetrique SystemeMetrique, int Taille)
        {
            // The quotient is rounded away from zero when the division is not exact. For example,
            // 2500 with Taille 1000 gives 2 plus 2500/2500, which is 3, and -2500 gives -3. A zero
            // result returns early, which also keeps the sign term from dividing by zero.
            int quoi = NormalisationValeur(Valeur, SystemeMetrique);
            if (quoi == 0) return 0;
            // A zero size counts as one, so the normalised value comes back whole.
            if (Taille == 0) Taille = 1;
            if ((quoi % Taille) != 0)
            {
                return quoi / Taille + (quoi / Math.Abs(quoi));
            }
            else
            {
                return quoi / Taille;
            }
        }
        public static string AfficheQte(SystemeMetrique SystemeMetrique, decimal Valeur, int Taille)
        {
            // Zero stock shows as an empty string, not "0", and an unlisted system also leaves the
            // string empty.
            if (Valeur == 0) { return ""; }

            string strStockQte = "";
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Quantite:
                    strStockQte = Valeur.ToString();
                    break;
                case SystemeMetrique.Poid:
                    // Valeur counts packs of Taille base units, so Valeur 4 with Taille 500 g
                    // shows "4 (2 Kg)". The same division by 1000 is used for every system except
                    // Quantite. Decimals are formatted in the current culture.
                    strStockQte = string.Format("{0} ({1} Kg)", Valeur, Valeur * Taille / 1000);
                    break;
                case SystemeMetrique.MettreCube:
                    strStockQte = string.Format("{0} ({1} m³)", Valeur, Valeur * Taille / 1000);
                    break;
                case SystemeMetrique.MettreCarre:
                    strStockQte = string.Format("{0} ({1} m²)", Valeur, Valeur * Taille / 1000);
                    break;
                case SystemeMetrique.Mettre:
                    strStockQte = string.Format("{0} ({1} m)", Valeur, Valeur * Taille / 1000);
                    break;
                case SystemeMetrique.Litre:
                    strStockQte = string.Format("{0} ({1} l)", Valeur, Valeur * Taille / 1000);
                    break;
            }
            return strStockQte;
        }

        /// <summary>
        /// This is the numeric form of AfficheQte: Valeur * Taille / 1000, or Valeur itself for
        /// Quantite. Zero input and unlisted systems give 0.
        /// </summary>
        public static decimal Qte(SystemeMetrique SystemeMetrique, decimal Valeur, int Taille)
        {
            if (Valeur == 0) { return 0; }
            decimal de = 0;
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Quantite:
                    de = Valeur;
                    break;
                case SystemeMetrique.Poid:
                    de = Valeur * Taille / 1000;
                    break;
                case SystemeMetrique.MettreCube:
                    de = Valeur * Taille / 1000;
                    break;
                case SystemeMetrique.MettreCarre:
                    de = Valeur * Taille / 1000;
                    break;
                case SystemeMetrique.Mettre:
                    de = Valeur * Taille / 1000;
                    break;
                case SystemeMetrique.Litre:
                    de = Valeur * Taille / 1000;
                    break;
            }
            return de;
        }



        /// <summary>
        /// The quantity part matches AfficheQte, and the price is PV times BasePv, that is, the
        /// price per pack times packs per display unit. For example, Poid with Taille 500, PV 3 and
        /// Valeur 4 gives BasePv 1000/500 = 2, so it shows "2 Kg x 6.00/Kg". The currency symbol
        /// and separators come from the supplied NumberFormatInfo.
        /// </summary>
        public static string AfficheQtePV(NumberFormatInfo NumberFormatInfo, SystemeMetrique SystemeMetrique, decimal Valeur, int Taille, decimal PV)
        {
            if (Valeur == 0) { return ""; }

            string strStockQte = "";
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Quantite:
                    strStockQte = string.Format(NumberFormatInfo, "{0} x {1:c}", Valeur, PV);
                    break;
                case SystemeMetrique.Poid:
                    strStockQte = string.Format(NumberFormatInfo, "{0} Kg x {1:c}/Kg", (Valeur * Taille / 1000), (BasePv(SystemeMetrique, Taille) * PV));
                    break;
                case SystemeMetrique.MettreCube:
                    strStockQte = string.Format(NumberFormatInfo, "{0} m³ x {1:c}/m³", (Valeur * Taille / 1000), (BasePv(SystemeMetrique, Taille) * PV));
                    break;
                case SystemeMetrique.MettreCarre:
                    strStockQte = string.Format(NumberFormatInfo, "{0} m² x {1:c}/m²", (Valeur * Taille / 1000), (BasePv(SystemeMetrique, Taille) * PV));
                    break;
                case SystemeMetrique.Mettre:
                    strStockQte = string.Format(NumberFormatInfo, "{0} m x {1:c}/m", (Valeur * Taille / 1000), (BasePv(SystemeMetrique, Taille) * PV));
                    break;
                case SystemeMetrique.Litre:
                    strStockQte = string.Format(NumberFormatInfo, "{0} l x {1:c}/l", (Valeur * Taille / 1000), (BasePv(SystemeMetrique, Taille) * PV));
                    break;
            }
            return strStockQte;
        }

        /// <summary>
        /// Quantite gives an empty string here, while SymboleMetriqueFull returns "Qte" for it.
        /// </summary>
        public static string SymboleMetrique(SystemeMetrique SystemeMetrique)
        {
            string Symbole = "";
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Poid: Symbole = "Kg"; break;
                case SystemeMetrique.MettreCube: Symbole = "m³"; break;
                case SystemeMetrique.MettreCarre: Symbole = "m²"; break;
                case SystemeMetrique.Mettre: Symbole = "m"; break;
                case SystemeMetrique.Litre: Symbole = "l"; break;
                case SystemeMetrique.Quantite: break;
            }
            return Symbole;
        }

        /// <summary>
        /// Each string returned here, once lowercased, is a key of SymboleMetrique(string), so this
        /// output maps back to the same system.
        /// </summary>
        public static string SymboleMetriqueFull(SystemeMetrique SystemeMetrique)
        {
            string Symbole = "";
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Quantite: Symbole = "Qte"; break;
                case SystemeMetrique.Poid: Symbole = "Kg"; break;
                case SystemeMetrique.MettreCube: Symbole = "m³"; break;
                case SystemeMetrique.MettreCarre: Symbole = "m²"; break;
                case SystemeMetrique.Mettre: Symbole = "m"; break;
                case SystemeMetrique.Litre: Symbole = "l"; break;
            }
            return Symbole;
        }

        /// <summary>
        /// Matching ignores case through ToLower, so "KG" gives Poid. Any unknown string, ""
        /// included, gives Quantite, and a null string throws NullReferenceException.
        /// </summary>
        public static SystemeMetrique SymboleMetrique(string chaine)
        {
            SystemeMetrique Quoi = SystemeMetrique.Quantite;
            switch (chaine.ToLower())
            {
                case "qte": return SystemeMetrique.Quantite;
                case "kg": return SystemeMetrique.Poid;
                case "m³": return SystemeMetrique.MettreCube;
                case "m²": return SystemeMetrique.MettreCarre;
                case "m": return SystemeMetrique.Mettre;
                case "l": return SystemeMetrique.Litre;
                default: return Quoi;
            }
        }
        /// <summary>
        /// It multiplies before dividing, in decimal: 2.5 with UniteValeur 1000 and UniteReponce 10
        /// gives 250. UniteReponce 0 throws DivideByZeroException.
        /// </summary>
        public static decimal Convert(decimal Valeur, int UniteValeur, int UniteReponce)
        {
            return (decimal)((Valeur * UniteValeur) / (decimal)UniteReponce);
        }

        /// <summary>
        /// Integer division truncates, so TailleA 1000 and TailleV 300 give 3. TailleV 0 throws
        /// DivideByZeroException for every system except Quantite, which returns 1 before dividing.
        /// </summary>
        public static int FacteurQte(DalvaFen.SystemeMetrique SystemeMetrique, int TailleA, int TailleV)
        {
            if (SystemeMetrique == SystemeMetrique.Quantite) return 1;

            return TailleA / TailleV;
        }



        /// <summary>
        /// TailleA is not used, and the result depends on TailleV alone.
        /// </summary>
        public static int FacteurPv(DalvaFen.SystemeMetrique SystemeMetrique, int TailleA, int TailleV)
        {
            return BasePv(SystemeMetrique, TailleV);
        }

        /// <summary>
        /// It counts packs of TailleV base units per display unit, rounded up: "1kg" with TailleV
        /// 250 gives 4, and with TailleV 300 gives 3 plus 1, which is 4. Length, area and volume
        /// all parse "1m" as linear Mettre, so their base is 1000 mm. TailleV 0 becomes 1, which
        /// gives 1000.
        /// </summary>
        public static int BasePv(DalvaFen.SystemeMetrique SystemeMetrique, int TailleV)
        {
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Mettre:
                case SystemeMetrique.MettreCarre:
                case SystemeMetrique.MettreCube:
                    return ConvertionMetrique.NormalisationValeur("1m", SystemeMetrique.Mettre, TailleV);
                case SystemeMetrique.Poid:
                    return ConvertionMetrique.NormalisationValeur("1kg", SystemeMetrique, TailleV);
                case SystemeMetrique.Litre:
                    return ConvertionMetrique.NormalisationValeur("1l", SystemeMetrique, TailleV);
                // Quantite and any other system are priced per single unit.
                default:
                    return 1;
            }
        }
    }
}
