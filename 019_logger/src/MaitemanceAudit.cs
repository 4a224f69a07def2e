/*
 * Turns an exposed-function choice into a record on the application log's audit trail and returns
 * whether anything was recorded. Data takeover and editor functions require maintenance mode,
 * fiscal control does not, and notes pass through FormatAuditNF first.
 */
namespace logger
{
    public class MaitemanceAudit
    {
        public MaitemanceAudit()
        {

        }

        public bool Audit(FonctionExposer FonctionExposer, string note, bool IsMaintenance, string donnee)
        {
            switch (FonctionExposer)
            {
                case logger.FonctionExposer.Aucune:
                    return false;
                case logger.FonctionExposer.RepiseDonnee:
                    if(!IsMaintenance)
                    {
                        return false;
                    }
                    ULog.AppLog.NF525.Audit210_RepriseDonneeAutreLogiciel(note.FormatAuditNF());
                    return true;
                case logger.FonctionExposer.ConFiscal:
                    ULog.AppLog.NF525.Audit280_ControleFiscal(note.FormatAuditNF());
                    return true;
                default:
                    if (!IsMaintenance)
                    {
                        return false;
                    }
                    // The editor function is the value modulo 100, so 105 maps to function 5.
                    ULog.AppLog.NF525.AuditFonctionEditeur((FonctionEditeurAuditNF525)((int)(FonctionExposer) % 100), note.FormatAuditNF());
                    return true;
            }
        }
        
    }
}
