/*
 * Runs analyses against the live database named by PGTEST_URL. Each test instance creates a
 * randomly named sales table with four rows, stores field and formula elements in the definitions
 * table, and builds a replicator context with the rights the test chooses. The constructor creates
 * and fills the table, Brique records the number of every stored definition, and Dispose drops the
 * table and deletes those definitions, so each test works on its own data. Connecteur then builds
 * the element library from the database and a connector keyed on the store column, whose rows the
 * tests read back through each field's data definition.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DalvaFen;
using IOLicence;
using ManagedReports.Constantes;
using ManagedReports.DataConnectors;
using ManagedReports.Elements;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionBase;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Constantes;
using Xunit;

namespace ManagedReports.Tests
{
	/// <summary>
	/// Analyses sur la base de test (PGTEST_URL) : les briques sont lues de la table definitions,
	/// les données d'une table de ventes propre au test, dans le contexte du réplicateur (tâches
	/// planifiées) dont le test fixe lui-même l'utilisateur et les droits.
	/// </summary>
	public class AnalyseTests : IDisposable
	{
		readonly DbConnection _Cnx;
		/// <summary>
		/// The name is "mr_" followed by the first 10 hex characters of a new GUID, so repeated or
		/// parallel runs do not share a table. The name is also reused to form the key column
		/// no_{table}.
		/// </summary>
		readonly string _Table = "mr_" + Guid.NewGuid().ToString("N").Substring(0, 10);
		readonly List<long> _Definitions = new List<long>();

		public AnalyseTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			// Without the variable the constructor throws, so every test in the class fails before
			// any database is touched.
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			Sql($"CREATE TABLE {_Table} (no_{_Table} bigint PRIMARY KEY, no_magasin bigint, qte numeric(10,2), montant numeric(10,2))");
			// Store 1 has quantities 2+3=5 and amounts 10+20=30, store 2 has 4 and 50, and store 3
			// has 0 and 7, for a total amount of 87. The zero quantity of store 3 is what the
			// failing-formula test relies on.
			Sql($"INSERT INTO {_Table} VALUES (1, 1, 2, 10), (2, 1, 3, 20), (3, 2, 4, 50), (4, 3, 0, 7)");
		}

		public void Dispose()
		{
			Sql($"DROP TABLE {_Table}");
			// Only definitions recorded by Brique are deleted, so other rows of the definitions
			// table stay untouched.
			foreach (long no in _Definitions)
				Sql("DELETE FROM definitions WHERE no_definitions = @p0", no);
			_Cnx.Dispose();
		}

		object Sql(string Sql, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				for (int i = 0; i < Args.Length; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i;
					p.Value = Args[i];
					cmd.Parameters.Add(p);
				}
				return cmd.ExecuteScalar();
			}
		}

		ContexteReplicateur Contexte(Rights Droits)
		{
			// Les réglages de l'utilisateur : ceux que déclarent les plug-ins, à leur valeur par défaut
			ParamsSet set = new ParamsSet();
			// Each plug-in declares its settings into the same set, so the values built below hold
			// the defaults of all three plug-ins.
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres(), new VReport.ParametresPlugin() })
				p.SetParamsList(set);
			IParamsValues reglages = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", null);
			// The Rights passed in are the only part that varies between contexts; the
			// purchase-price test relies on that to compare a context with PA against one without.
			return new ContexteReplicateur(new ProgressTraitment(), new RepEnvironment { UserParams = reglages, Rights = Droits, NUR = 5, NoMagasin = "1" }, _Cnx);
		}

		/// <summary>
		/// Enregistre la brique comme le fait le gestionnaire des éléments d'édition (catégorie 16 ou 32).
		/// </summary>
		T Brique<T>(T Element, int Categorie) where T : EMElement
		{
			// The key is the current tick count plus the number of definitions already stored, so
			// two calls within the same tick still get distinct keys in one test instance.
			long no = DateTime.Now.Ticks + _Definitions.Count;
			// The element is stored as its XML export. Connecteur builds its library from the
			// database, so Champ and Calcul must run before Connecteur for the elements to be
			// known.
			Sql("INSERT INTO definitions (no_definitions, category, def) VALUES (@p0, @p1, @p2)", no, Categorie, Element.ExportToXml());
			_Definitions.Add(no);
			return Element;
		}

		EMSQLElement Champ(string Colonne, ElementFieldType Type, EMElementRight Droit = EMElementRight.Aucun)
		{
			// Category 16 holds SQL field elements. The column is qualified with the test table's
			// name.
			return Brique(new EMSQLElement { SQLField = new EMSQLField(_Table + "." + Colonne), Type = Type, RightNeeded = Droit, Name = new LoadResources.LocalizableString(Colonne) }, 16);
		}

		EMOperationElement Calcul(string Formule)
		{
			// Category 32 holds formula elements, and their result is typed as money.
			return Brique(new EMOperationElement { Formula = Formule, Type = ElementFieldType.Money }, 32);
		}

		static string Jeton(EMElement Element)
		{
			// Builds the token a formula uses for an element's summed value. For example, the
			// amount divided by the quantity becomes "{amountUID/Sum} / {qtyUID/Sum}".
			return "{" + Element.UID + "/Sum}";
		}

		SqlConnector Connecteur(ContexteMetier Ctx, string Where, params ConnectorDesc.Field[] Champs)
		{
			EMElementLibrary lib = EMElementLibrary.CreateFromBdd(Ctx, true);
			SqlConnector c = new SqlConnector(lib, Ctx.Rights, null);
			// The single From entry is keyed on the store column, which is why the four sales rows
			// come back as one row per store. Init runs after construction and before any fetch.
			c.Init(new ConnectorDesc(new[] { new ConnectorDesc.From("mag", _Table + ".no_magasin", _Table, Where, true) }, Champs));
			return c;
		}

		[Fact]
		public void Une_analyse_par_magasin_calcule_ses_formules_et_suit_son_parametre()
		{
			EMSQLElement qte = Champ("qte", ElementFieldType.Quantity);
			EMSQLElement montant = Champ("montant", ElementFieldType.Money);
			EMOperationElement prix = Calcul(Jeton(montant) + " / " + Jeton(qte));
			ContexteReplicateur ctx = Contexte(new Rights());

			ConnectorDesc.Field fQte = new ConnectorDesc.Field(qte.UID, operation: DataOperation.Sum);
			ConnectorDesc.Field fMontant = new ConnectorDesc.Field(montant.UID);
			// Here the summed amount is recomputed as a share of the grand total. For store 2 that
			// is 50 / 87, about 0.574713, which the assertions compare to six decimals.
			ConnectorDesc.Field fPart = new ConnectorDesc.Field(montant.UID, operation: DataOperation.Sum, valueRecompute: ValueTransformation.DispatchFromTotal);
			ConnectorDesc.Field fPrix = new ConnectorDesc.Field(prix.UID);
			// Paramètre de l'analyse : le magasin, retiré de la requête tant qu'il n'est pas donné
			SqlConnector c = Connecteur(ctx, "true [{{magasin}} AND " + _Table + ".no_magasin = {{magasin}}]", fQte, fMontant, fPart, fPrix);

			List<MetierData> lignes = c.FetchDatas(ctx);
			// There are three rows because there are three distinct stores (1, 2 and 3).
			Assert.Equal(3, lignes.Count);
			// Reads the raw value of field f in row i through that field's data definition on the
			// same connector.
			Func<ConnectorDesc.Field, int, object> val = (f, i) => c.GetFieldDataDefinitionFor(f).GetRawData(ctx, lignes[i]);
			// Magasin 1 : 5 pièces pour 30, soit 6 pièce ; magasin 2 : 4 pour 50, soit 12,5
			Assert.Equal(5m, Convert.ToDecimal(val(fQte, 0)));
			Assert.Equal(30m, Convert.ToDecimal(val(fMontant, 0)));
			Assert.Equal(6m, Convert.ToDecimal(val(fPrix, 0)));
			Assert.Equal(12.5m, Convert.ToDecimal(val(fPrix, 1)));
			// Part du montant total (87)
			Assert.Equal(Math.Round(50m / 87m, 6), Math.Round(Convert.ToDecimal(val(fPart, 1)), 6));

			// The same connector is fetched again. The parameter now keeps only store 2, so the
			// single row holds 50 and a price of 50 / 4 = 12.5.
			c.SetAutoFilterData("magasin", 2);
			lignes = c.FetchDatas(ctx);
			Assert.Single(lignes);
			Assert.Equal(50m, Convert.ToDecimal(val(fMontant, 0)));
			Assert.Equal(12.5m, Convert.ToDecimal(val(fPrix, 0)));
		}

		[Fact]
		public void Une_formule_qui_echoue_ne_donne_pas_de_valeur_sans_arreter_l_analyse()
		{
			EMSQLElement qte = Champ("qte", ElementFieldType.Quantity);
			EMSQLElement montant = Champ("montant", ElementFieldType.Money);
			EMOperationElement prix = Calcul(Jeton(montant) + " / " + Jeton(qte));
			ContexteReplicateur ctx = Contexte(new Rights());
			ConnectorDesc.Field fPrix = new ConnectorDesc.Field(prix.UID);
			SqlConnector c = Connecteur(ctx, null, fPrix);

			List<MetierData> lignes = c.FetchDatas(ctx);
			GenericConnector.FieldDataDefinition d = c.GetFieldDataDefinitionFor(fPrix);
			// Magasin 3 n'a rien vendu en quantité : la division par zéro laisse la case vide
			Assert.Equal(6m, Convert.ToDecimal(d.GetRawData(ctx, lignes[0])));
			Assert.Null(d.GetRawData(ctx, lignes[2]));
			// A failed formula formats as an empty string. By contrast, a field hidden for lack of
			// rights formats as "-", as the next test shows.
			Assert.Equal("", d.GetFormatedData(ctx, lignes[2]));
		}

		[Fact]
		public void Une_brique_de_prix_d_achat_est_cachee_a_qui_n_a_pas_le_droit_PA()
		{
			// This element requires the PA right, so it is readable only through a context whose
			// Rights include PA.
			EMSQLElement montant = Champ("montant", ElementFieldType.Money, EMElementRight.PA);
			ConnectorDesc.Field f = new ConnectorDesc.Field(montant.UID, operation: DataOperation.Sum);

			ContexteReplicateur sansPA = Contexte(new Rights());
			SqlConnector c = Connecteur(sansPA, null, f);
			List<MetierData> lignes = c.FetchDatas(sansPA);
			// Without PA the raw value is null and the formatted value is "-", even though the
			// column has data.
			Assert.Null(c.GetFieldDataDefinitionFor(f).GetRawData(sansPA, lignes[0]));
			Assert.Equal("-", c.GetFieldDataDefinitionFor(f).GetFormatedData(sansPA, lignes[0]));

			ContexteReplicateur avecPA = Contexte(new Rights(CSTRights.PA));
			// A new field and a new connector are built for the second context, because each
			// connector takes its rights from the context passed to Connecteur.
			f = new ConnectorDesc.Field(montant.UID, operation: DataOperation.Sum);
			c = Connecteur(avecPA, null, f);
			lignes = c.FetchDatas(avecPA);
			// With PA, store 1 sums its amounts to 10 + 20 = 30.
			Assert.Equal(30m, Convert.ToDecimal(c.GetFieldDataDefinitionFor(f).GetRawData(avecPA, lignes[0])));
		}
	}
}
