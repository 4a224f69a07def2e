/*
 * Loads and saves mail settings. The store's address comes from column mail1 of the current
 * store's magasin row, while the server, port, user, password, SSL flag and testmail address are
 * kept in the user parameters under fixed keys. Sauvegarde writes the store address through the
 * replicator instead of a direct SQL update, then stores the user parameters and saves them.
 * Ref_PieceJointeMessage describes the insert-only table piece_jointe_imessage, which is linked to
 * a Ref_PieceJointe table and keeps only four columns writable.
 */
using Constantes = DalvaFen.Constantes;
using RepGestionBase;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.GestionCommerciale;
using RepGestionBase.RefTable;
using RepGestionBase.Replication;
using RepMetier;
using TemplateObjet.ParamsControl;
using System.Net.Mail;

namespace norroZo.IMail
{
    public class MetierParamMail
    {
        public string EmailE { get; set; }
        public string UrlServeur { get; set; }
        public int Port { get; set; }
        public string Utilisateur { get; set; }
        public string PW { get; set; }
        public bool SSL { get; set; }
        public string EmailT { get; set; }

        /// <summary>
        /// Load and Sauvegarde use the same keys, so values saved by Sauvegarde are read back by
        /// the next Load.
        /// </summary>
        public void Load(ContexteMetier ContexteMetier)
        {
            //load l'email de la société
            ContexteMetier.SQLReader(string.Format("SELECT mail1 FROM magasin WHERE no_magasin = {0}", ContexteMetier.RepNoMagasin), data => { EmailE = data.DataReader.GetString(0); });
            //load les records du user
            UrlServeur = ContexteMetier.UserParams.GetString("urlmail");
            Utilisateur = ContexteMetier.UserParams.GetString("usermail");
            PW = ContexteMetier.UserParams.GetString("pwmail");
            SSL = ContexteMetier.UserParams.GetBool("sslmail");
            Port = ContexteMetier.UserParams.GetInt32("portmail");
            EmailT = ContexteMetier.UserParams.GetString("testmail");
        }

        public void Sauvegarde(ContexteMetier ContexteMetier)
        {
            //génère les INS-UPD
            ContexteMetier.SendToReplicateur(new InsUpdateMagic("magasin", new Field[] { new Field("mail1", EmailE) }, ContexteMetier.RepNoMagasin), Constantes.RepPriorities.Top, Constantes.JobTypes.Database, null, false);
            //sauvegarde les user config
            ContexteMetier.UserParams.SetValue("urlmail", UrlServeur);
            ContexteMetier.UserParams.SetValue("usermail", Utilisateur);
            ContexteMetier.UserParams.SetValue("pwmail", PW);
            ContexteMetier.UserParams.SetValue("sslmail", SSL);
            ContexteMetier.UserParams.SetValue("portmail", Port);
            ContexteMetier.UserParams.SetValue("testmail", EmailT);
            // Saving always turns OptionsTicketMailActif on, whatever the other values are.
            ContexteMetier.UserParams.SetValue("OptionsTicketMailActif", true);
            // This call comes after every SetValue so that the save includes all seven values set
            // above.
            ContexteMetier.UserParams.Sauvegarde(ContexteMetier);
        }
    }

    class Ref_PieceJointeMessage : TRefTable
    {
        public Ref_PieceJointeMessage()
            :base("piece_jointe_imessage")
        {
            TypeInsWrite = TypeInsWrite.Ins;

            EvConstruction += (sender, e) =>
            {
                new TClassTable(e.Parent, new Ref_PieceJointe());
                // All columns are made read-only first and the four named ones are reopened
                // afterwards; in the other order, ForceAll would undo the Force.
                e.Parent.Comportement.ForceAll(TypeRW.RO);
                e.Parent.Comportement.Force(TypeRW.RW, "no_piece_jointe_imessage", "no_imessage", "no_piece_jointe", "nom");
            };
            EvAddNewClassTable += (sender, e) =>
            {
                // The first field passed in becomes the attachment's nom.
                e.ClassTable["nom"] = e.Champs[0];
            };
        }
    }
}
