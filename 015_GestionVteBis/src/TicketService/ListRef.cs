/*
 * A memory-backed list with Model and Size columns whose cells are filled line by line through
 * AppelLigneParLigne. For each Reference, one query finds the model code and label by No_CritMod
 * and the size label by No_LibTaille, then writes them into the line's first two data cells. Each
 * call borrows a connection from SGBDM.ListeConnexions and always hands it back through Delock.
 */
using System.Data.Common;
using LienSGBDM;
using Listes;
using LoadResources;
using piu_GestionStock.Metier.Vente;

namespace GestionVteBis.TicketService
{
    /// <summary>
    /// Articles (modèle et taille) d'un suivi de service : le code et le libellé du modèle, le libellé de la taille.
    /// </summary>
    public class ListRef : BrowseMem<MetierSuiviService.Reference>
    {
        readonly BColumnHeader bModele = new BColumnHeader();
        readonly BColumnHeader bTaille = new BColumnHeader();

        public ListRef()
        {
            bModele.Text = LoadPack.Translate("Modèle");
            bModele.Width = 250;
            bTaille.Text = LoadPack.Translate("Taille");
            bTaille.Width = 80;
            Columns.AddRange(new BColumnHeader[] { bModele, bTaille });
            AppelLigneParLigne += (Liste, Reference, Ligne) =>
            {
                DbConnection Cnx = SGBDM.ListeConnexions.GetConnection(null);
                try
                {
                    using (DbCommand Cmd = Cnx.CreateCommand())
                    {
                        // The size label comes from a scalar subquery, so an unknown size gives
                        // NULL in the second column without losing the row, while an unknown
                        // critmod gives no row at all.
                        Cmd.CommandText = "SELECT m.code_modele || ' ' || m.libelle, (SELECT lt.libelle FROM libtaille AS lt WHERE lt.no_libtaille = @taille) FROM critmod AS c JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE c.no_critmod = @critmod";
                        DbParameter Critmod = Cmd.CreateParameter();
                        Critmod.ParameterName = "critmod";
                        // A null value is sent to the database as DBNull.
                        Critmod.Value = (object)Reference.No_CritMod ?? System.DBNull.Value;
                        Cmd.Parameters.Add(Critmod);
                        DbParameter Taille = Cmd.CreateParameter();
                        Taille.ParameterName = "taille";
                        Taille.Value = (object)Reference.No_LibTaille ?? System.DBNull.Value;
                        Cmd.Parameters.Add(Taille);
                        using (DbDataReader Reader = Cmd.ExecuteReader())
                        {
                            // With no row, the line's cells are not written.
                            if (Reader.Read())
                            {
                                // A SQL NULL in either column becomes an empty string.
                                Ligne.data[0].donnee = Reader.IsDBNull(0) ? "" : Reader.GetString(0);
                                Ligne.data[1].donnee = Reader.IsDBNull(1) ? "" : Reader.GetString(1);
                            }
                        }
                    }
                }
                finally
                {
                    // The finally block hands the connection back even when the query throws.
                    SGBDM.ListeConnexions.Delock(Cnx);
                }
            };
        }
    }
}
