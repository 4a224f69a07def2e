/*
 * Enumerates the portable device models the communication code can target. Each member carries a
 * Description attribute holding its display label, and the numeric values run without gaps from 0
 * to 10.
 */
using LectureCodeBarres;

namespace SaisieCodeBarres.Communication
{
    public enum TypePortableInv
    {
        /// <summary>
        /// Zero is the enum's default, so an unset field of this type reads as Aucun.
        /// </summary>
        [System.ComponentModel.Description("Aucun portable")]
        Aucun = 0,
        [System.ComponentModel.Description("Opl 97xx")]
        OPL_97xx = 1,
        [System.ComponentModel.Description("PHL 1700")]
        PHL1700 = 2,
        [System.ComponentModel.Description("PHL 2700")]
        PHL2700 = 3,
        [System.ComponentModel.Description("PHL 1700 IRDA")]
        PHL1700IRDA = 4,
        [System.ComponentModel.Description("CPT711")]
        CPT711 = 5,
        [System.ComponentModel.Description("CPT720")]
        CPT720 = 6,
        [System.ComponentModel.Description("OPH 1004")]
        OPH_10xx = 7,
        [System.ComponentModel.Description("OPH 1005")]
        OPH_1005 = 8,
        [System.ComponentModel.Description("OPN 2001")]
        OPN_2001 = 9,
        [System.ComponentModel.Description("CPT8000/80001")]
        CPT8000 = 10
    }
}
