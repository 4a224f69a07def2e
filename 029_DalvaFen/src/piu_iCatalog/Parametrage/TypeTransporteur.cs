/*
 * Carrier kinds for delivery settings, numbered 0 to 6 with French Description text, ranging from
 * standard and express delivery through pickup, relay points and stations to digital download and
 * other.
 */
using System;
using System.Data.Common;
using System.ComponentModel;

namespace piu_iCatalog.Parametrage
{
    #region Transporteur


    // TP2720b - Type de transporteurs
    public enum TypeTransporteur
    {
        [Description("Livraison traditionnelle")]
        Transporteur = 0x0000,
        [Description("Livraison express")]
        TransporteurExpress = 0x0001,
        [Description("Retrait marchandise")]
        Retrait = 0x0002,
        [Description("Retrait en points relai")]
        Relai = 0x0003,
        [Description("Livraison en gare, aéroport...")]
        Gare = 0x0004,
        [Description("Livraison digitale (téléchargement)")]
        Digitale = 0x0005,
        [Description("Autre type de transporteur")]
        Autre = 0x0006
    }

    #endregion Transporteur
}
