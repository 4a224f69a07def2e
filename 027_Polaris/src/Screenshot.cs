/*
 * Shows a desktop capture in a form and lets the user save it as JPEG, print it or email it. The
 * constructor calls GetScreenShot, which takes the bounding rectangle of all monitors and passes
 * it to GetWindowShot. GetWindowShot copies pixels from a window device context into a bitmap that
 * has an extra 20-pixel footer carrying the product name, version, licence and timestamp. The send
 * handler encodes the image into the _Img stream used as the mail attachment. sim_Finish closes
 * that stream after sending and closes the form only on success.
 */
using logger;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using utilitaires;
using DesignProgress;
using System.Drawing.Printing;

using ObnoTor;
using LoadResources.Constantes;
using LoadResources;
using LienSGBDM;
using RepLinkState = DalvaFen.Constantes.StreamState;

namespace Polaris
{
    public partial class Screenshot : VForm
    {
        /// <summary>
        /// Holds the JPEG bytes of the mail attachment. It must stay open until the send completes,
        /// so it is closed in sim_Finish and not in the click handler.
        /// </summary>
        private MemoryStream _Img;

        public Screenshot()
        {
            this.InitializeComponent();

            // The capture is taken during construction, before Show can make this form visible.
            this.PublishImage();
        }

        /// <summary>
        /// Retourne une capture d'écran du bureau
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Image GetScreenShot()
        {
            // Starting at zero keeps the primary screen's origin inside the union. Monitors left
            // of or above the primary have negative coordinates. Example: screens at (-1920,0) and
            // (0,0), each 1920×1080, give MinX -1920, MaxRight 1920 and MaxBottom 1080.
            int MinX = 0, MinY = 0, MaxRight = 0, MaxBottom = 0;
            foreach (Screen s in System.Windows.Forms.Screen.AllScreens)
            {
                if (s.Bounds.X < MinX)
                {
                    MinX = s.Bounds.X;
                }
                if (s.Bounds.Y < MinY)
                {
                    MinY = s.Bounds.Y;
                }
                if (s.Bounds.Right > MaxRight)
                {
                    MaxRight = s.Bounds.Right;
                }
                if (s.Bounds.Bottom > MaxBottom)
                {
                    MaxBottom = s.Bounds.Bottom;
                }
            }

            // The last four coordinates are right and bottom edges, not sizes. GetWindowShot
            // subtracts the origin from them.
            return Screenshot.GetWindowShot(MinX, MinY, MaxRight, MaxBottom, Gdi32.GetDesktopWindow());
        }

        /// <summary>
        /// Prend une copie d'écran d'une fenêtre
        /// </summary>
        /// <param name="myFormToShoot"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetWindowShot(VForm myFormToShoot)
        {
            // For a form the source covers its full outer size from the window DC origin, so the
            // title bar and borders are included.
            return Screenshot.GetWindowShot(0, 0, myFormToShoot.Width, myFormToShoot.Height, myFormToShoot.Handle);
        }
        /// <summary>
        /// Prend une copie d'écran d'une zone définie
        /// </summary>
        /// <param name="nX"></param>
        /// <param name="nY"></param>
        /// <param name="nPX"></param>
        /// <param name="nPY"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetWindowShot(int nX, int nY, int nPX, int nPY, IntPtr hWnd)
        {
            System.Drawing.Bitmap p = null;
            System.Drawing.Graphics g = null;

            IntPtr ptr1;
            IntPtr ptr2;

            try
            {
                // The right and bottom edges are exclusive. (-1920,0,1920,1080) gives num2 3840
                // and num1 1080. A zero or negative result makes the Bitmap constructor throw,
                // which the catch below wraps.
                int num2 = nPX - nX;
                int num1 = nPY - nY;
                ptr1 = Gdi32.GetWindowDC(hWnd);
                // The 20 extra rows hold the caption band, which is drawn starting at y = num1,
                // just below the copied pixels.
                p = new System.Drawing.Bitmap(num2, num1 + 20);
                g = System.Drawing.Graphics.FromImage(p);
                ptr2 = g.GetHdc();
                // 0xCC0020 is the raster operation that copies the source as is. The pixels land
                // at (0,0) in the bitmap while the source is read from (nX,nY).
                Gdi32.BitBlt(ptr2, 0, 0, num2, num1, ptr1, nX, nY, 0xCC0020);
                g.ReleaseHdc(ptr2);
                // The window DC is released straight after the copy. The footer drawing only needs
                // the bitmap's own Graphics.
                Gdi32.ReleaseDC(hWnd, ptr1);
                g.FillRectangle(System.Drawing.SystemBrushes.Info, 0, num1, num2, 20);
                g.DrawRectangle(new System.Drawing.Pen(System.Drawing.SystemBrushes.WindowText, 2f), 1, num1, num2 - 2, 19);
                System.Drawing.Font font1 = new System.Drawing.Font("Verdana", 8f, System.Drawing.FontStyle.Bold);
                g.DrawString(LoadResources.LoadPack.ProductName + " - ", font1, System.Drawing.SystemBrushes.WindowText, 2f, (float) (num1 + 3));
                // Sets the x position of the version text: the width of the product name plus a
                // dash, plus 10 pixels of padding.
                float num3 = g.MeasureString(LoadResources.LoadPack.ProductName + "-", font1).Width + 10f;
                string licencename = "?";
                // LinkState is a flag set. The licence is shown only while the LinkedReplicator
                // bit is set; otherwise the footer shows "?".
                if ((SGBDM.Replicateur.LinkState & (RepLinkState.LinkedReplicator)) > 0)
                {
                    licencename = SGBDM.Replicateur.CurrentLicence.LicenceID + " - " + SGBDM.Replicateur.CurrentLicence.Name;
                }
                g.DrawString("V. " + LoadResources.LoadPack.ProductVersionToString() + " / "+licencename+" (" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")", new System.Drawing.Font("Verdana", 8f, System.Drawing.FontStyle.Regular), System.Drawing.SystemBrushes.WindowText, num3 + 2f, (float) (num1 + 3));
            }
            catch (Exception exception1)
            {
                // Any failure during capture or drawing reaches callers as FENBEZO_Exception with
                // ERR_IMAGE.
                throw new FENBEZO_Exception(exception1, FENBEZO_ReturnValue.ERR_IMAGE, new object[0]);
            }
            finally
            {
                // Only the Graphics is disposed here. On success the bitmap is returned and
                // belongs to the caller.
                if (g != null)
                {
                    g.Dispose();
                }
            }
            return p;
        }

        /// <summary>
        /// Prend une image spécifiée
        /// </summary>
        /// <param name="myImage">L'image à prendre</param>
        public void PublishImage(System.Drawing.Image myImage)
        {
            this.vShoot.Image = myImage;
        }
        /// <summary>
        /// Prend l'écran du bureau
        /// </summary>
        public void PublishImage()
        {
            this.vShoot.Image = GetScreenShot();
        }
        /// <summary>
        /// Sauvegarde l'image dans un fichier choisi par l'utilisateur
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog s = new SaveFileDialog();
            s.Title = LoadResources.LoadPack.Translate("Sauver la copie d'écran sous...");
            s.AddExtension = true;
            s.DefaultExt = ".jpg";
            s.Filter = "Fichiers JPEG (*.jpg)|*.jpg";
            s.RestoreDirectory = true;
            if (s.ShowDialog() == DialogResult.OK)
            {
                // The file is always encoded as JPEG, whatever extension the user types.
                this.vShoot.Image.Save(s.FileName, ImageFormat.Jpeg);
            }
        }
        /// <summary>
        /// Fermer sans rien faire
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }
        /// <summary>
        /// Imprimer la copie d'écran
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonPrint_Click(object sender, EventArgs e)
        {
            PrintDialog dlg = new PrintDialog();
            PrintDocument myPrinting = new System.Drawing.Printing.PrintDocument();

            System.Drawing.Printing.PrinterSettings myPrinter = new System.Drawing.Printing.PrinterSettings();
            System.Drawing.Printing.PageSettings myPage = new System.Drawing.Printing.PageSettings();
            myPage.Landscape = true; //On tente une orientation Paysage à défaut, il utilisera la valeur par défaut pour un papier A4
            myPrinting.DefaultPageSettings = myPage;
            myPrinting.PrinterSettings = myPrinter;
            // The handler draws the whole image once and leaves HasMorePages false, so one page is
            // printed.
            myPrinting.PrintPage += new PrintPageEventHandler(myPrinting_PrintPage);
            // The dialog and the document share the same PrinterSettings object, so the printer
            // chosen in the dialog is the one Print uses.
            dlg.PrinterSettings = myPrinter;
            dlg.AllowPrintToFile = true;
            dlg.AllowSelection = false;
            dlg.AllowSomePages = false;
            dlg.ShowNetwork = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                //Nous allons imprimer
                myPrinting.Print();
            }
        }

        /// <summary>
        /// Envoyer au support
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonSendTo_Click(object sender, EventArgs e)
        {
            System.Net.Mail.MailMessage m = new System.Net.Mail.MailMessage();
            m.To.Add(LoadResources.LoadPack.SupportEmail);
            m.BodyEncoding = System.Text.Encoding.UTF8;
            m.IsBodyHtml = true;
            m.Subject = LoadResources.LoadPack.Translate("Copie d'écran")+" " + LoadResources.LoadPack.ProductName;
            StringBuilder sb = new StringBuilder();
            sb.Append("<p>");
            sb.Append(LoadResources.LoadPack.Translate("Bonjour,"));
            sb.Append("</p><p>");
            sb.Append(LoadResources.LoadPack.Translate("Je me permet de vous transmettre la copie d'écran ci-jointe."));
            sb.Append("</p><p>");
            sb.Append(LoadResources.LoadPack.Translate("En vous souhaitant bonne réception."));
            sb.Append("</p>");

            m.Body = sb.ToString();

            m.Attachments.Clear();
            try
            {
                this._Img = new MemoryStream();
                this.vShoot.Image.Save(this._Img, ImageFormat.Jpeg);
                // Rewinds after Save leaves the position at the end. Without this, the attachment
                // would read no bytes.
                this._Img.Seek(0, SeekOrigin.Begin);
                m.Attachments.Add(new Attachment(this._Img, "Copie d'écran.jpg"));
            }
            catch
            {
                // If encoding fails, the mail is still sent, without an attachment. The stream is
                // closed and set to null so sim_Finish does not close it again.
                if (this._Img != null)
                {
                    this._Img.Close();
                }
                this._Img = null;
            }
            
            string Email ="";
            // Email stays empty if reading the current user's address throws.
            try {
                Email =SGBDM.Replicateur.CurrentUser.Email;
            } catch { }
            SendInternetMail sim = new SendInternetMail("mail.example", Email);
            sim.Finish += new Traitment.TraitmentCompleteEventHandler(sim_Finish);
            sim.Send(this, m);
        }

        void sim_Finish(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The form closes only when the send reports no error. _Img is closed in both cases.
            if (Error == null)
            {
                base.Close();
            }
            if (this._Img != null)
            {
                this._Img.Close();
            }
        }

        void myPrinting_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The image is stretched to the page margin rectangle, so its aspect ratio is not
            // kept.
            e.Graphics.DrawImage(vShoot.Image, e.MarginBounds);
        }

    }
}
