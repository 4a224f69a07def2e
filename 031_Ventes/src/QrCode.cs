/*
 * Window that shows a QR code of the ticket URL together with a store caption. On load it builds
 * the URL from the front-end NUR, the lower-cased licence ID and the replicator port plus 443.
 * Zen.Barcode draws it into the picture box. The caption shows the formatted store description, or
 * "Magasin inconnu", followed by the NUR in parentheses. The close button only closes the window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LienSGBDM;
using static LienSGBDM.SGBDM;
using RepGestionBase;
using RepGestionSQL;
using DAOMetier;
using GestionVte;
using DalvaFen;
using Port;
using LienSGBDM.Access;
using TemplateObjet.SystemCaches;

namespace Ventes
{
    public partial class QrCode : ObnoTor.VForm
    {
        public QrCode()
        {
            InitializeComponent();
        }

        /// <summary>
        ///Initialisation du QrCode avec le num de la licence et le numéro du port
        /// </summary>
        private void QrCode_Load(object sender, EventArgs e)
        {
            ContexteFrontEnd Contexte = new ContexteFrontEnd(new TemplateObjet.ProgressTraitment((LoadResources.LString)null, null, null));
            // The port is offset from 443; for example, Replicateur.Port 8 gives 451.
            string strUrl = string.Format("https://nur{0}.{1}.ticket-service.example:{2}/ticket", Contexte.NUR, Replicateur.CurrentLicence.LicenceID.ToLower(), Replicateur.Port + 443);
            Zen.Barcode.CodeQrBarcodeDraw qrcode = Zen.Barcode.BarcodeDrawFactory.CodeQr;
            pictureBoxQrCode.Image = qrcode.Draw(strUrl, 60);


            // A second context is built only to reach the user parameters and the store cache.
            ContexteFrontEnd Contexte2 = new ContexteFrontEnd(new TemplateObjet.ProgressTraitment((LoadResources.LString)null, null, null));

            // The user's store number is converted to Int64 to look it up in the cached stores.
            Magasin Mag = Contexte2.UserParams.SystemCache.Magasins.GetByNo(Convert.ToInt64(Contexte2.UserParams.No_Magasin)); 
            string strTextMagasin = "";

            if (Mag != null)
	        {
                strTextMagasin = DalvaFen.ProcedureFormatage.PMagasin(Contexte2.UserParams, null, new Object[] { Mag.OrdreMagasin, Mag.Code, Mag.Nom, Mag.Ville, Mag.NomSociete});
	        }
            else
            {
                // Used when the cache has no store with that number.
                strTextMagasin = "Magasin inconnu";
            }

            vLabel1.Text = String.Format("{0} ({1})", strTextMagasin, Contexte2.NUR);
        }

        /// <summary>
        /// Fermeture de la fenêtre
        /// </summary>
        private void vCLose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
