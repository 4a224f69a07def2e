/*
 * Shows the store's identity as a QR code with a caption. On load it works out a port, builds an
 * https address from the context's NUR, the lowercased licence ID and that port, and draws it as a
 * QR image. The caption is the formatted store name, or "Magasin inconnu", followed by the NUR.
 */
using System;
using System.Windows.Forms;
using LienSGBDM;
using DalvaFen;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.SystemCaches;
using VegaControl.Templates;
using Zen.Barcode;

namespace Polaris.Utilitaires
{
    public partial class QrCode : ObnoTor.VForm
    {
        public QrCode()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
        }

        private void QrCode_Load(object sender, EventArgs e)
        {
            ContexteFrontEnd UserParams = new ContexteFrontEnd(new ProgressTraitment(null, null, null));
            //valeur par défaut
            int portAJouter = SGBDM.Replicateur.Port + 443;
            // The port defaults to the replicator port plus 443. A positive "autoport" user
            // parameter replaces that base.
            ContexteFrontEnd  ctx1  = new ContexteFrontEnd(new ProgressTraitment(null, null, null));
            int iPort = ctx1.UserParams.GetInt32("autoport");
            if (iPort > 0)
            {
                portAJouter = iPort + 443;
                // When the context is not IsTLR, its NUR is added as well. For example, autoport
                // 8000 with NUR 3 gives 8000 + 443 + 3 = 8446.
                if (!ctx1.IsTLR) portAJouter = portAJouter + ctx1.NUR;
            }

            string dataToEncodeInQR = String.Format("**https://nur{0}.{1}.storeserver.example:{2}**", UserParams.NUR, SGBDM.Replicateur.CurrentLicence.LicenceID.ToLower(), portAJouter);
            CodeQrBarcodeDraw barcode = BarcodeDrawFactory.CodeQr;
            pictureBoxQrCode.Image = barcode.Draw(dataToEncodeInQR, 60);

            ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment(null, null, null));
            // The store is looked up by the user's No_Magasin. The lookup can return null, which
            // leads to the fallback name below.
            Magasin mag = ctx.UserParams.SystemCache.Magasins.GetByNo(ctx.UserParams.No_Magasin, false);
            string leNomResolu = "";
            if (mag != null)
            {
                leNomResolu = ProcedureFormatage.PMagasin(ctx.UserParams, null, mag.OrdreMagasin, mag.Code, mag.Nom, mag.Ville, mag.NomSociete);
            }
            else
            {
                leNomResolu = "Magasin inconnu";
            }
            
            // The caption reads "name (NUR)", for example "Magasin inconnu (3)" when no store
            // matches.
            vLabel1.Text = String.Format("{0} ({1})", leNomResolu, ctx.NUR);
        }

        private void vCLose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
