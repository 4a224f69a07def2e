/*
 * Caches photos in the temporary blob file. CachePhoto fetches a photo stream at the size given to
 * the constructor and stores its bytes under an id, and GetPhoto rebuilds an Image from those
 * bytes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using LoadResources;
using RepGestionBase;
using DalvaFen;
using norroZo.Utilitaire;
using logger;

namespace VReport.Utilitaires
{
    public class TmpPhotosFile : TmpDataFile
    {
        private PhotoSize _PhotoSize;

        public TmpPhotosFile(PhotoSize photoSize) : base()
        {
            this._PhotoSize = photoSize;
        }

        /// <summary>
        /// id_photo must convert to Int64. A failed conversion, a failed fetch or a duplicate id is
        /// logged as a warning and nothing is stored; a null stream also stores nothing.
        /// </summary>
        public void CachePhoto(ContexteMetier ctx, string id, string id_photo)
        {
            try
            {
                using (Stream BanniereStream = MetierSequencePhoto.GetPhotoStream(ctx, Convert.ToInt64(id_photo), this._PhotoSize))
                {
                    if (BanniereStream != null)
                        this.StoreValue(id, BanniereStream);
                }
            }
            catch (Exception ex)
            {
                ctx.Logs.Warning(ex, "Impossible de rétribuer la photo {0}", id);
            }
        }

        /// <summary>
        /// Returns null for an id that was never stored. The MemoryStream is left open because
        /// Image.FromStream needs its stream for the image's lifetime.
        /// </summary>
        public Image GetPhoto(string id)
        {
            if (Exists(id))
                return Image.FromStream(new MemoryStream(GetValue(id)));
            else
                return null;
        }
    }
}
