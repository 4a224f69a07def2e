/*
 * Writes an EDIFACT message header UNH and its UNT trailer. The segments between them are held in
 * WriteEDIs, which shares the message's UNA.
 */
using System;
using System.Linq;
using System.Text;
using mellaNia.EDI;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
        internal class UNH : UN
    {
    public string NumeroDeReferenceDuMessage = "";
    public S009 S009 = new S009();
    public S010 S010 = new S010();
    private ListUNA<IWriteEDIs> _WriteEDIs;
    public ListUNA<IWriteEDIs> WriteEDIs {get{return _WriteEDIs;}}
    #region Constructeur
        public UNH(UNA UNA):base(UNA)
        {
                _WriteEDIs = new ListUNA<IWriteEDIs>(_UNA);
        }
    #endregion
    #region EDI    

    public override string WriteEDI()
    {
        if(UNA == null) return null;
        StringBuilder EDI = new StringBuilder();
        EDI.Append("UNH");
        EDI.Append(UNA.Separateur);
        // The reference goes through FiltreService with a limit of 14 and is repeated in UNT.
        EDI.Append(UNA.FiltreService(NumeroDeReferenceDuMessage,14));
        EDI.Append(S009.WriteEDI(UNA));
        EDI.Append(S010.WriteEDI(UNA));
        return EDI.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne) + _UNA.FinSegment.ToString();
    }

    /// <summary>
    /// UNT counts every segment of the message, including UNH and UNT themselves, hence the +2:
    /// five entries in WriteEDIs give 7. The reference number written here has to equal the one in
    /// the header.
    /// </summary>
    public override string FinUN()
    {
        if(UNA == null) return null;
        int NbSegmentCompris = _WriteEDIs.Count;
        NbSegmentCompris +=2;
        StringBuilder EDI = new StringBuilder();
        EDI.Append("UNT");
        EDI.Append(UNA.Separateur);
        EDI.Append(UNA.FiltreService(NbSegmentCompris.ToString(),6));
        EDI.Append(UNA.Separateur);
        EDI.Append(UNA.FiltreService(NumeroDeReferenceDuMessage,14));
        return EDI.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne) + _UNA.FinSegment.ToString();
    }
    #endregion
    }
}
