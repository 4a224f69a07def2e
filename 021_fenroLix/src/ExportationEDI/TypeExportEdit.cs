/*
 * Lists the EDI export formats. Each Description gives a French label with the message type in
 * parentheses: INVRPT is an inventory report, SLSRPT a sales report and RECADV a receiving advice.
 * Values are implicit, from Invrpt_35 = 0 to Slsrpt_35Prinotro = 12. Inserting a member mid-list
 * would therefore shift the stored value of every member after it.
 */
using System.ComponentModel;

namespace fenroLix.ExportationEDI
{
    public enum TypeExportEdit
    {
        [Description("Inventaire (Invrpt)")]
        Invrpt_35,
        [Description("Vente (Slsrpt)")]
        Slsrpt,
        [Description("Inventaire stock (Invrpt)")]
        Invrpt_35_Stock,
        [Description("Vente VF Europe (Slsrpt)")]
        SlsrptDalsaDex,
        [Description("Inventaire VF Europe (Invrpt)")]
        Invrpt_35DalsaDex,
        [Description("Vente ZALTAZO (Slsrpt)")]
        SlsrptZALTAZO,
        [Description("Confirmation de réception ZALTAZO (Recadv)")]
        RecadvZALTAZO,
        [Description("Inventaire Esprit (Invrpt)")]
        Invrpt_35Esprit,
        [Description("Vente Esprit(Slsrpt)")]
        SlsrptEsprit,
        [Description("Inventaire Bestseller (Invrpt)")]
        Invrpt_35Bestseller,
        [Description("Inventaire Bestseller 2010 (Invrpt)")]
        Invrpt_35Bestseller2010,
        [Description("Vente Bestseller 2010 (Slsrpt)")]
        Slsrpt_35Bestseller2010,
        [Description("Vente Prinotro (Slsrpt)")]
        Slsrpt_35Prinotro
    }
}
