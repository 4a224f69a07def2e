/*
 * Reads the photos not in quarantine in a background traitment, turns each one into a 64-pixel
 * thumbnail, and lists them by photo number once the read has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using ObnoTor;

namespace SqlPhotosCollection.MiniPhoto
{
	/// <summary>
	/// Mini photos : les photos de la base (table photo), en vignettes de 64 pixels.
	/// </summary>
	public class MiniPhoto : VForm
	{
		/// <summary>
		/// Every item's image index points into this shared ImageList, sized for 64 by 64
		/// thumbnails.
		/// </summary>
		public readonly ListView vListe = new ListView { Dock = DockStyle.Fill, View = View.LargeIcon, LargeImageList = new ImageList { ImageSize = new Size(64, 64), ColorDepth = ColorDepth.Depth32Bit } };

		public MiniPhoto()
		{
			Text = LoadPack.Translate("Mini photos");
			Size = new Size(640, 480);
			Controls.Add(vListe);
			// Reading starts on Load and runs as a traitment owned by this form.
			Load += (s, e) => Charger();
		}

		private void Charger()
		{
			// Filled by the reading callback and used only after success; a failed read leaves the
			// list untouched.
			List<KeyValuePair<long, Image>> photos = new List<KeyValuePair<long, Image>>();
			new Traitment(LoadPack.Translate("Lecture des photos")).OnDo((t, st) =>
			{
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(t))
					ctx.SQLReader("SELECT no_photo, data FROM photo WHERE quarantaine = 0 ORDER BY no_photo", r =>
					{
						Image img = null;
						try
						{
							img = StringSQL.ImgFromBase64(r.DataReader.GetString(1));
						}
						catch (Exception ex)
						{
							// An unreadable photo is logged with its number and skipped, so the
							// read does not fail.
							t.Logs.Warning(ex, "Photo {0} illisible", r.DataReader.GetInt64(0));
						}
						// Only the 64 by 64 thumbnail is kept; the full decoded image is not
						// stored.
						if (img != null)
							photos.Add(new KeyValuePair<long, Image>(r.DataReader.GetInt64(0), img.GetThumbnailImage(64, 64, null, IntPtr.Zero)));
					});
			}).OnNoError(t =>
			{
				vListe.Items.Clear();
				foreach (KeyValuePair<long, Image> p in photos)
				{
					vListe.LargeImageList.Images.Add(p.Value);
					// The image just added is the last one, hence index Count - 1; the caption is
					// the photo number.
					vListe.Items.Add(new ListViewItem(Convert.ToString(p.Key), vListe.LargeImageList.Images.Count - 1));
				}
			}).BeginExecute(this);
		}
	}
}
