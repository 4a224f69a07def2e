using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using DalvaFen;
using norroZo.Utilitaire;

namespace SqlPhotosCollection
{
	public enum DiaporamaModifiableState { Modifiable, NonModifiable }

	/// <summary>
	/// Shows the first photo of the photo sequence NoDiaporama, read through the service as the other
	/// windows read a sequence's photos (031's sale sheet shows the current line's model photo); 0
	/// clears it, and TitleDiaporamaByDefault is written when there is none.
	/// </summary>
	public class Diaporama : Control
	{
		private long _NoDiaporama;
		private Image _Image;

		public DiaporamaModifiableState Modifiable { get; set; }
		public int PhotosSizeMax { get; set; }
		public DalvaFen.Constantes.RepPriorities RepPriorities { get; set; }
		public int SlideTime { get; set; }
		public string TitleDiaporamaByDefault { get; set; }

		public Diaporama()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public long NoDiaporama
		{
			get { return _NoDiaporama; }
			set
			{
				_NoDiaporama = value;
				_Image = null;
				if (value != 0)
					SGBDM.Action(FindForm(), c =>
					{
						long noPhoto = c.SqlQueryScalar<long>("SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto = {0} ORDER BY index LIMIT 1", value);
						if (noPhoto != 0)
							_Image = MetierSequencePhoto.GetPhotoImage(c, noPhoto, (PhotoSize)c.UserParams.GetInt32("ParamsDiversLocalPhotoSize"));
					}, t => Invalidate(), null);
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_Image != null)
			{
				float k = Math.Min((float)Width / _Image.Width, (float)Height / _Image.Height);
				e.Graphics.DrawImage(_Image, 0, 0, _Image.Width * k, _Image.Height * k);
			}
			else if (!string.IsNullOrEmpty(TitleDiaporamaByDefault))
				TextRenderer.DrawText(e.Graphics, TitleDiaporamaByDefault, Font, ClientRectangle, ForeColor);
		}
	}
}
