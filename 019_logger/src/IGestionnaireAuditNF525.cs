using System;
using System.IO;

namespace logger
{
  /// <summary>
  /// Reçoit le flux de la piste d'audit NF525 extraite.
  /// </summary>
  public delegate void AuditNF525ExtractEventHandler(Stream flux);

  /// <summary>
  /// Destination de la piste d'audit NF525 : locale (GestionnaireAuditNF525) ou distante.
  /// </summary>
  public interface IGestionnaireAuditNF525
  {
    void Close();

    void EnregistrementPiste(OperationAuditNF525 operation, string descriptif, string utilisateur, string terminal, string informations, string notes);

    void Extraction(AuditNF525ExtractEventHandler onExtract, int NUR = -1, DateTime? date_debut = null, DateTime? date_fin = null);
  }
}
