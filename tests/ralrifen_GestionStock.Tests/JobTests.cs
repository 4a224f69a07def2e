/*
 * Checks that a RepJob of sale instructions survives a round trip through its XML. Each
 * instruction comes back in order as its own concrete type, and InstMajCdeCliMagic reports the
 * si_entcdecli table.
 */
using ralrifen_GestionStock.Metier.Gestion;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace ralrifen_GestionStock.Tests
{
	public class JobTests
	{
		[Fact]
		public void LesInstructionsDeLaVenteVoyagentEnXmlVersLeService()
		{
			// Ce que MetierDebit envoie par WRITEBASE (SGBDM : Job.ToXml) et que le service relit.
			MagicField vente = new MagicField("no_ligvte");
			RepJob job = new RepJob(new InsGrandTicket(vente));
			job.Instructions.Add(new InstMajBon(12, true));
			job.Instructions.Add(new InstMajCdeCliMagic("34", vente));
			job.Instructions.Add(new InstQuanrantaineWithCondition("cartepointflottant", "cartepointflottant.no_ligvte = {0}", TypeQuarantaine.Quarantaine, new[] { new Field("no_ligvte", 5) }, false));

			// The asserts read the instructions by index, so they depend on the order in which
			// they were added.
			RepJob lu = SerializableXml<RepJob>.LoadFromXMLWithError(job.ToXml());
			Assert.IsType<InsGrandTicket>(lu.Instructions[0]);
			Assert.IsType<InstMajBon>(lu.Instructions[1]);
			Assert.IsType<InstMajCdeCliMagic>(lu.Instructions[2]);
			Assert.Equal("si_entcdecli", lu.Instructions[2].Table);
			Assert.IsType<InstQuanrantaineWithCondition>(lu.Instructions[3]);
		}
	}
}
