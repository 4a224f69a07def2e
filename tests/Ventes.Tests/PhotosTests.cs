using System.Drawing;
using System.Drawing.Imaging;
using evroBex.Tests;
using norroZo.Utilitaire;
using TemplateRecord.Tests;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The photos that the sales screen reads through the service's web API: the line's model photo, the store's
	/// receipt logo.
	/// </summary>
	public partial class VenteTests
	{
		/// <summary>
		/// A photo sequence saved linked to the row No of Table as the record forms save it, then given each further
		/// photo (of the colours given) in front of the others, saved again.
		/// </summary>
		long Sequence(string Table, long No, params Color[] Couleurs)
		{
			MetierSequencePhoto seq = new MetierSequencePhoto(_C.B.Params);
			seq.SetSequencePhotoNom("Photo");
			if (Table != null)
				seq.SetLien(Table, "no_" + Table, No);
			foreach (Color c in Couleurs)
			{
				using (Bitmap b = new Bitmap(30, 20))
				{
					Graphics.FromImage(b).Clear(c);
					seq.SetSequencePhotoPhotoPosition(seq.AddPhoto(b, ImageFormat.Png), 0, false);
				}
				seq.Sauvegarde(_C.B.Ctx);
				seq = MetierSequencePhoto.LoadFromSequencePhoto(_C.B.Ctx, seq.GetSequencePhotoNoSequencePhoto().ToString());
			}
			return seq.GetSequencePhotoNoSequencePhoto();
		}

		[Fact]
		public void La_photo_de_la_ligne_est_celle_de_la_sequence_de_son_modele()
		{
			Caisse.Champ<ServiceTest>(_C, "_Service").WebApi();
			StandardVentesNF525 vente = Vendre();
			Sequence("critmod", Base.No(60), Color.Red, Color.Green);
			try
			{
				vente.Photo = true;
				Saisir(vente, "2600002");
				// The photo box shows the sequence's first photo, the green one, drawn from its corner
				Caisse.Attendre(() =>
				{
					using (Bitmap vu = new Bitmap(vente.Diaporama.Width, vente.Diaporama.Height))
					{
						vente.Diaporama.DrawToBitmap(vu, new Rectangle(Point.Empty, vu.Size));
						return vu.GetPixel(2, 2).ToArgb() == Color.Green.ToArgb();
					}
				}, "la photo du modèle");
			}
			finally
			{
				_C.B.Sql("UPDATE critmod SET no_sequencephoto = NULL WHERE no_critmod = @p0", Base.No(60));
			}
		}

		/// <summary>
		/// The store's logo is a photo that the service no longer has (taken out of photo.data to another service's
		/// zone): the receipt prints without it.
		/// </summary>
		[Fact]
		public void Un_logo_de_magasin_que_le_service_n_a_plus_laisse_le_ticket_s_imprimer()
		{
			Caisse.Champ<ServiceTest>(_C, "_Service").WebApi();
			long logo = Sequence(null, 0, Color.Black);
			_C.B.Sql("INSERT INTO magasinphoto (no_magasin, no_sequencephoto, type) VALUES (@p0, @p1, @p2)", Base.Magasin, logo, (int)TemplateObjet.API.ToolBox.DocumentPhotoType.Logo);
			_C.B.Sql("UPDATE photo SET data = '' WHERE no_photo IN (SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto = @p0)", logo);
			try
			{
				VenteEnEspeces();
				Assert.Contains("TOTAL          40.00", _C.Recu("ParamsITicket"));
			}
			finally
			{
				_C.B.Sql("DELETE FROM magasinphoto WHERE no_magasin = @p0", Base.Magasin);
			}
		}
	}
}
