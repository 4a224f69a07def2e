using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LectureCodeBarres;
using piu_GestionStock;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// The field "Rechercher par codes..." of the transfer header and of the entries list (a ControlCode searching
	/// movements, as EnteteTra and ListeSaisie set it): the code that the transfer slip prints gives its movement.
	/// </summary>
	public class RechercheMouvementTests : IDisposable
	{
		readonly Session _Session = new Session();

		public void Dispose()
		{
			_Session.Dispose();
		}

		[Fact]
		public void Le_code_du_bordereau_de_transfert_rend_son_mouvement()
		{
			// (a number as the program makes them: a counter, then the NUR in the low 14 bits)
			long n = ((DateTime.Now.Ticks / 10) % 10000000L << 14) | 26;
			// A transfer sent, updated, 3 asked and 1 moved
			Sql("INSERT INTO mvtmagasin (no_mvtmagasin, no_mvtent, typeent, no_magasin, no_magasinlien, maj, t_qt_cde, t_qt_mvtcde) VALUES (@p0, @p0, 32, @p0, @p1, 2, 3, 1)", n, n + 1);
			using (Form entete = new Form { Owner = _Session.Principale })
			{
				ControlCode code = new ControlCode { TypeRecherche = TypeRecherche.Mouvement };
				List<QueVeuxTu.Retourmvt> rendus = new List<QueVeuxTu.Retourmvt>();
				code.EvRechercheTerminee += (s, e) => rendus.Add((QueVeuxTu.Retourmvt)e.Parametre);
				entete.Controls.Add(code);
				entete.Show();
				code.Text = DalvaFen.ProcedureFormatage.RetourCode(n);
				code.RechercheParCode(code.Text);
				Attendre(() => rendus.Count == 1, "le mouvement");
				Assert.Equal(new object[] { n, n, 32, 2, 3m, 1m, 0m }, new object[] { rendus[0].No_MvtMagasin, rendus[0].NoMagasin, rendus[0].TypeEnt, rendus[0].Maj, rendus[0].QtCde, rendus[0].QtCdeMvt, rendus[0].Qt_A });
			}
		}
	}
}
