using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using DalvaFen;

namespace SqlPhotosCollection
{
	public enum DiaporamaModifiableState { Modifiable, NonModifiable }

	/// <summary>
	/// Shows the photo NoDiaporama of the photo table (031's sale sheet shows the current line's
	/// article photo); 0 clears it, and TitleDiaporamaByDefault is written when there is none.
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
					SGBDM.Action(FindForm(), c => c.SQLReader(r =>
					{
						using (var cmd = RepGestionSQL.SQLQuery.CreateCommand(r.SQLConnection, "SELECT data FROM photo WHERE no_photo = @p", new KeyValuePair<string, object>("p", value)))
						{
							object data = cmd.ExecuteScalar();
							if (data is string)
								_Image = StringSQL.ImgFromBase64((string)data);
						}
					}), t => Invalidate(), null);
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
