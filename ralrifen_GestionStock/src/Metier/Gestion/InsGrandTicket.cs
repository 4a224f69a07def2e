using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepGestionBase.Replication;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Ligne du grand total d'un ticket (grandticket) pour la vente créée dans le même job, dans la
	/// version courante de la chaîne des totaux : ses montants par taux de TVA et son total, les
	/// cumuls perpétuels du NUR (gtp en valeur absolue, gtr signé) repris du grand ticket précédent,
	/// puis la signature chaînée.
	/// </summary>
	public class InsGrandTicket : InsInsertMagic
	{
		public const int VERSION = 8;
		// Connue du sérialiseur des jobs envoyés au service (WRITEBASE), que RepGestionBase ne peut citer.
		static InsGrandTicket() { TemplateObjet.SerializableXml<RepJob>.AddInheritance(typeof(InsGrandTicket)); }
		public InsGrandTicket() { }
		public InsGrandTicket(MagicField No_LigVte)
			: base("grandticket", new MagicField("no_ligvte", No_LigVte.Value, No_LigVte.MagicNumber), new Field("version", VERSION))
		{
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			object no_ligvte = Contexte.Valeur(Fields.First(f => f.Name == "no_ligvte"), Table);
			decimal gt = 0, absolu = 0, gtp = 0, gtr = 0;
			List<string> partaux = new List<string>();
			foreach (object[] l in Contexte.Lignes("SELECT taxe1, sum(pvtttc), sum(abs(pvtttc)) FROM detvte WHERE no_ligvte = @p0 GROUP BY taxe1 ORDER BY taxe1", new[] { no_ligvte }))
			{
				partaux.Add(Signature.FormatNF525DocumentTaxe(Convert.ToDecimal(l[0] ?? 0m)) + ":" + Signature.FormatNF525DocumentDecimal(Convert.ToDecimal(l[1] ?? 0m)));
				gt += Convert.ToDecimal(l[1] ?? 0m);
				absolu += Convert.ToDecimal(l[2] ?? 0m);
			}
			foreach (object[] l in Contexte.Lignes("SELECT gtp, gtr FROM grandticket WHERE (no_grandticket & 16383) = @p0 ORDER BY no_grandticket >> 14 DESC LIMIT 1", new object[] { (long)Contexte.NUR }))
			{
				gtp = Convert.ToDecimal(l[0] ?? 0m);
				gtr = Convert.ToDecimal(l[1] ?? 0m);
			}
			Fields.Add(new Field("montantpartaux", string.Join("|", partaux)));
			Fields.Add(new Field("gt", gt));
			Fields.Add(new Field("gtp", InsArchive.MaxGTP(gtp + absolu)));
			Fields.Add(new Field("gtr", InsArchive.MaxGTP(gtr + gt)));
			Fields.Add(new Field("heurecloture", DateTime.UtcNow));
			long? no = Inserer(Contexte);
			InsSignerVente.Signer(Contexte, Table, "no_grandticket", no);
		}
	}
}
