/*
 * Nested types of MetierClient map an external client payload onto membre, adresses, pays,
 * familleclient and cachemembre columns through AutoSql attributes, and apply that payload to a
 * MetierClient. A DorrilixClientId resolves to an internal member number by trying three things in
 * turn: its number, then its external keys under a prefix, then its mail. GetOrCreateMetierClient
 * and GetClient use that lookup to load, create or reject a client. UpdateMetierClient copies each
 * non-null field onto the client and runs the OnBeforeUpdateMetierClient and OnUpdateMetierClient
 * hooks, which DorrilixClientUpdateable overrides; it then saves, records the external keys and
 * merges any members that share them. DorrilixClient adds raw columns that PostFill turns into
 * event dates and phones, and the loyalty-card types read points from, or add points to, a
 * MetierCarteClient.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
#pragma warning disable 219, 1591

namespace torbeZo
{
    public partial class MetierClient
    : RepMetier.CMetier
    {
		[System.ComponentModel.Description("Structure représentant une identification client")]
		public class DorrilixClientId
		: RepGestionSQL.AutoSql.IAutoSql
		{
			[RepGestionSQL.AutoSql.AutoSql("{membre}.no_membre", "Numéro interne du client (code client, en lecture seule uniquement)", PK=true)]
			public long? No ;

			[RepGestionSQL.AutoSql.AutoSql("{membre}.mail", "Adresse mail du client")]
			public string Mail ;

			[RepGestionSQL.AutoSql.AutoSql("(SELECT ARRAY_ACCUM(cle) FROM cachemembre WHERE no_membre = {membre}.no_membre AND prefix = '@@prefixKey')", "Vos références")]
			public string[] RefsExt ;

			/// <summary>
			/// A mail made only of spaces counts as absent, so an id holding just "   " is empty,
			/// and the client methods below then skip the lookup entirely.
			/// </summary>
			public bool IsEmpty() // Retourne vrai si pas d'identification client
				{ return No == null && (Mail == null || Mail.Trim() == "") && (RefsExt == null || RefsExt.Length == 0) ; }

			/// <summary>
			/// Resolves to a member number in a fixed priority order: the number alone, then the
			/// external keys, then the mail. A number that does not exist returns null at once,
			/// without falling back. Keys that match nothing fall through to the mail, so an id
			/// with keys and a mail can still resolve by mail.
			/// </summary>
			public long? GetNoMembre(RepGestionBase.ContexteMetier ctx, string prefixKey)
				{
				// S'il y a un numéro: il cause une identification ultraprécise. Si on le fournit
				// c'est qu'on est censé le connaître forcément.
				if (No.HasValue)
					{
					// Only checks that the number exists; the first row returned is the answer.
					foreach (long no in ctx.SqlList<long>($"SELECT no_membre FROM membre WHERE no_membre = {No.Value}"))
						return no ;
					return null ;
					}

				// Références externes: on recherchera parmi toutes celles fournies qeulle
				// portât le plus petit numéro interne en cas d'ambiguité.
				if (RefsExt != null && RefsExt.Length != 0)
					{
					// All the keys go into a single IN list, and ORDER BY takes the smallest
					// member number. For example, keys held by members 40 and 12 resolve to 12.
					string fcheExt = DalvaFen.StringSQL.GenerationINCote(RefsExt) ;
					string fchePrefix = TemplateObjet.API.FormatString.SqlEscape(prefixKey) ;
					foreach (long no in ctx.SqlList<long>($"SELECT no_membre FROM cachemembre WHERE prefix = '{fchePrefix}' AND cle IN ({fcheExt}) ORDER BY no_membre ASC"))
						return no ;
					}

				// Adresse mail: théoriquement unique
				if (Mail != null && Mail.Trim() != "")
					{
					// The mail is trimmed and lowercased before the exact match, so the stored
					// mail must be lowercase to be found.
					string fcheMail = TemplateObjet.API.FormatString.SqlEscape(Mail.Trim().ToLower()) ;
					foreach (long no in ctx.SqlList<long>($"SELECT no_membre FROM membre WHERE mail = '{fcheMail}' ORDER BY no_membre ASC"))
						return no ;
					}

				// Reached when the keys and the mail both fail, or when neither is given.
				return null ;
				}
			/// <summary>
			/// Joins whichever parts are present, in number, keys, mail order. For example, No=5
			/// with keys A and B and mail x gives "No #5; ExtRefs A/B; x". This text feeds the "non
			/// trouvé" exception messages.
			/// </summary>
			public override string ToString()
				{
				List<string> loges = new List<string>() ;
				if (No!=null)
					loges.Add($"No #{No.Value}") ;
				if (RefsExt != null && RefsExt.Length != 0)
					loges.Add($"ExtRefs {string.Join("/", RefsExt)}") ;
				if (Mail!=null && Mail.Trim() != "")
					loges.Add(Mail) ;
				return string.Join("; ", loges) ;
				}
		}


		public class DorrilixAdresse
		: RepGestionSQL.Rgpd.Rgpd
		, RepGestionSQL.AutoSql.IAutoSql
		{
			/// <summary>
			/// NoMembre and No are mapped for reading only; NonSerialized keeps them out of
			/// serialized payloads.
			/// </summary>
			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("{membre}.no_membre", null)]
			public long NoMembre ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("{adresses}.no_adresses", "Numéro interne de l'adresse")]
			public string No ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.libelle", "Nom de l'adresse")]
			public string Nom ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.raisonsociale", "Destinataire / Entreprise")]
			public string RaisonSociale ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.adresse1", "Adresse, ligne 1")]
			public string Adresse1 ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.adresse2", "Adresse, ligne 2")]
			public string Adresse2 ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.adresse3", "Adresse, ligne 3")]
			public string Adresse3 ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.code_postal", "Code postal")]
			public string CodePostal ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.ville", "Ville")]
			public string Ville ;

			[RepGestionSQL.AutoSql.AutoSql("{pays}.iso_3166a3", "Code international du pays")]
			public string CodePays ;

			[RepGestionSQL.AutoSql.AutoSql("{adresses}.memo", "Mémo sur l'adresse")]
			public string Memo ;
		}


		public class DorrilixCarteFidelite
		{
			[System.ComponentModel.Description("Code de la carte")]
			public string CodeCarte ;

			[System.ComponentModel.Description("Date de validité de la carte")]
			public DateTime? DateValide ;

			[System.ComponentModel.Description("la carte de fidélité est en cours de validité")]
			public bool EstValide ;

			[System.ComponentModel.Description("Points sur la carte")]
			public int NbPoints ;

			[System.ComponentModel.Description("Nombre d'articles achetés avec cette carte depuis la dernière affectation d'un bonus")]
			public int NbArticles ;

			[System.ComponentModel.Description("Montant des ventes réalisées avec cette carte depuis la dernière affectation d'un bonus")]
			public decimal MontantVentes ;

			[System.ComponentModel.Description("Nombre de passages effectués en présentant avec cette carte depuis la dernière affectation d'un bonus")]
			public int NbPassages ;

			[System.ComponentModel.Description("Date du dernier passage en caisse")]
			public DateTime? DatePassage ;

			/// <summary>
			/// Needs at least one code on the card, or codes[0] throws. When there are several
			/// codes, the smallest by CompareTo is exposed, so the same card always shows the same
			/// code.
			/// </summary>
			public static DorrilixCarteFidelite CreateFrom(MetierCarteClient metierCarte, bool isValid = true)
				{
				DorrilixCarteFidelite f = new DorrilixCarteFidelite() ;
				List<MetierCarteClient.CodeCarte> codes = metierCarte.GetCodes() ;
				if (codes.Count > 1)
					codes.Sort((a, b) => a.Code.CompareTo(b.Code)) ;
				f.CodeCarte = codes[0].Code ;
				f.DateValide = metierCarte.GetMetaCarteDateValidite() ;
				f.EstValide = isValid ;
				// The remaining floating points are evaluated at the current clock time, so the
				// same card can report fewer points later as they lapse.
				f.NbPoints = metierCarte.GetMetaCartePointFlottantRestant(DateTime.Now) ;
				f.MontantVentes = metierCarte.GetMetaCarteVente() ;
				f.NbArticles = metierCarte.GetMetaCarteNArticle() ;
				f.NbPassages = metierCarte.GetMetaCarteNPassage() ;
				f.DatePassage = metierCarte.GetCarteClientDatePassage() ;
				return f ;
				}
		} // end of class MetierClient.DorrilixCarteFidelite


		public class DorrilixCarteFideliteModification
		{
			[System.ComponentModel.Description("Date d'acquisition des points si vous désirez générer des points flottants. Laissez vide pour des points normaux.")]
			public DateTime? DatePoints ;

			[System.ComponentModel.Description("Nombre de points à ajouter sur la carte")]
			public int NbPoints ;

			/// <summary>
			/// Always returns true; a failure inside AddPoints can only surface as an exception. A
			/// null DatePoints is passed through unchanged.
			/// </summary>
			public bool Update(RepGestionBase.ContexteMetier ctx, MetierCarteClient metierCarte)
				{
				metierCarte.AddPoints(ctx, NbPoints, this.DatePoints) ;
				return true ;
				}
		} // end of class MetierClient.DorrilixCarteFideliteModification


		public class DorrilixClientMinimal
		: DorrilixClientId
		{
			[RepGestionSQL.AutoSql.AutoSql("{membre}.ident", "Titre de civilité")]
			public string Ident ;

			[RepGestionSQL.AutoSql.AutoSql("{membre}.nom", "Nom de famille")]
			public string Nom ;

			[RepGestionSQL.AutoSql.AutoSql("{membre}.prenom", "Prénom")]
			public string Prenom ;

			[System.ComponentModel.Description("Adresse principale du client")]
			public DorrilixAdresse Adresse = new DorrilixAdresse() ;

			[System.ComponentModel.Description("Numéro de Téléphone fixe du client")]
			public RepGestionSQL.Rgpd.Telephone Telephone ;

			[System.ComponentModel.Description("Numéro de téléphone mobile du client")]
			public RepGestionSQL.Rgpd.Telephone Mobile ;

			/// <summary>
			/// Runs first in UpdateMetierClient and can replace the store number by reference
			/// before the client is touched.
			/// </summary>
			protected virtual void OnBeforeUpdateMetierClient(RepGestionBase.ContexteMetier ctx, MetierClient client, ref long noMagasin)
				{
				}

			/// <summary>
			/// Runs after the base setters and before the save, so anything it sets overrides what
			/// the base wrote.
			/// </summary>
			protected virtual void OnUpdateMetierClient(RepGestionBase.ContexteMetier ctx, MetierClient client, long noMagasin)
				{
				}

			/// <summary>
			/// Returns null when the id is empty. A member that is found is loaded, and updated
			/// when cfg.ModifyClients is set. A member that is not found is created only when no
			/// number was given and cfg.ImportClients is set; every other miss throws.
			/// </summary>
			public MetierClient GetOrCreateMetierClient(RepGestionBase.ContexteMetier ctx, DalvaFen.DorrilixConfig cfg, long? noMagasin = null)
				{
				MetierClient MetierClient = null ;
				if (!this.IsEmpty())
					{
					long? no_membre = this.GetNoMembre(ctx, cfg.Prefix) ;
					if (no_membre != null)
						{
						MetierClient = MetierClient.LoadFromClient(ctx, no_membre.Value, null) ;
						// IsCreation on a freshly loaded client means no row came back for that
						// number, so it is treated as not found.
						if (MetierClient.IsCreation())
							throw new LoadResources.LException("Client {0} non trouvé", this) ;
						else if (cfg.ModifyClients)
							UpdateMetierClient(ctx, MetierClient, cfg, noMagasin) ;
						}
					else
						{
						// An explicit number that does not resolve is never turned into a new
						// client, even when import is allowed.
						if (No != null)
							throw new LoadResources.LException("Client {0} non trouvé", this) ;
						else if (cfg.ImportClients)
							{
							MetierClient = MetierClient.CreateClient(ctx) ;
							UpdateMetierClient(ctx, MetierClient, cfg, noMagasin) ;
							}
						else
							throw new LoadResources.LException("Client {0} non trouvé", this) ;
						}
					}
				// The priority is set here as well because the load-only path never goes through
				// UpdateMetierClient.
				if (MetierClient != null)
					MetierClient.RepPriorities = DalvaFen.Constantes.RepPriorities.CONDITIONNE ;
				return MetierClient ;
				}

			/// <summary>
			/// Read-only counterpart of GetOrCreateMetierClient: it never creates or updates
			/// anything, and it returns null both for an empty id and for an id that resolves to no
			/// member.
			/// </summary>
			public MetierClient GetClient(RepGestionBase.ContexteMetier ctx, DalvaFen.DorrilixConfig cfg, long? noMagasin = null)
				{
				MetierClient MetierClient = null ;
				if (!this.IsEmpty())
					{
					long? no_membre = this.GetNoMembre(ctx, cfg.Prefix) ;
					if (no_membre != null)
						{
						MetierClient = MetierClient.LoadFromClient(ctx, no_membre.Value, null) ;
						if (MetierClient.IsCreation())
							throw new LoadResources.LException("Client {0} non trouvé", this) ;
						}
					else
						{
						return null ;
						}
					}
				return MetierClient ;
				}

			/// <summary>
			/// A null field leaves the client value as it is, while an empty string clears it. The
			/// order matters: hook, creation defaults, base setters, name check, subclass hook,
			/// save, then external keys. The keys are saved last because they need the saved member
			/// number.
			/// </summary>
			public void UpdateMetierClient(RepGestionBase.ContexteMetier ctx, MetierClient client, DalvaFen.DorrilixConfig cfg, long? noMagasinCreation = null)
				{
				// Example: with noMagasinCreation null and cfg.NoMagasin 3, the store is 3 unless
				// OnBeforeUpdateMetierClient changes it.
				long noMagasin = noMagasinCreation ?? cfg.NoMagasin ;
				OnBeforeUpdateMetierClient(ctx, client, ref noMagasin) ;

				if (client == null)
					client = MetierClient.CreateClient(ctx) ;

				// Store, default card type and default country are set only for a new client, so
				// an existing client keeps its values unless the payload overrides them.
				if (client.IsCreation())
					{
					client.SetFamilleClientNoMagasin(noMagasin) ;
					if (ctx.UserParams.LocalComportement.OptionClient.CarteDefaut != "")
						client.SetNoTypeCarte(Convert.ToInt64(ctx.UserParams.LocalComportement.OptionClient.CarteDefaut)) ;
					// The default country is required for creation even when the payload carries
					// its own country code, because it is applied first and overridden later.
					if (ctx.UserParams.LocalComportement.PaysDefaut == null || ctx.UserParams.LocalComportement.PaysDefaut == "")
						{
						throw new Exception("aucun pays par défaut n'a été défini") ;
						}
					client.SetAdressesNoPays(Convert.ToInt64(ctx.UserParams.LocalComportement.PaysDefaut)) ;
					}

				client.ForceInsertionImport = false ;

				if (Mail != null)
					client.SetMembreMail(Mail) ;
				if (Ident != null)
					client.SetMembreIdent(Ident) ;
				if (Prenom != null)
					client.SetMembrePrenom(Prenom) ;
				if (Nom != null)
					client.SetMembreNom(Nom) ;

				if (Telephone != null && Telephone.Numero != null)
					client.SetMembreTel2(Telephone.Numero) ;
				if (Mobile != null && Mobile.Numero != null)
					client.SetMembreTel1(Mobile.Numero) ;

				if (Adresse != null)
					{
					if (Adresse.Adresse1 != null || Adresse.Adresse2 != null || Adresse.Adresse3 != null)
						{ // On force si l'un des trois est fourni.
						if (Adresse.Adresse1 == null)
							Adresse.Adresse1 = "" ;
						if (Adresse.Adresse2 == null)
							Adresse.Adresse2 = "" ;
						if (Adresse.Adresse3 == null)
							Adresse.Adresse3 = "" ;
						client.SetAdressesAdresse1(Adresse.Adresse1) ;
						client.SetAdressesAdresse2(Adresse.Adresse2) ;
						client.SetAdressesAdresse3(Adresse.Adresse3) ;
						}
					if (Adresse.CodePostal != null)
						client.SetAdressesCodePostal(Adresse.CodePostal) ;
					if (Adresse.Ville != null)
						client.SetAdressesVille(Adresse.Ville) ;
					// The code is tried as ISO alpha-2, then alpha-3, then numeric. A code that
					// cannot be converted to a short number throws inside the try and is ignored,
					// and a code that matches nothing leaves the country unchanged without any
					// error.
					if (Adresse.CodePays != null)
						{
						TemplateObjet.SystemCaches.Pays pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a2(Adresse.CodePays, false) ;
						if (pays == null)
							pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a3(Adresse.CodePays, false) ;
						
						try
							{
							if (pays == null)
								pays = ctx.UserParams.SystemCache.Pays.GetByISO3166n1(Convert.ToInt16(Adresse.CodePays), false) ;
							}
						catch
							{
							}
						if (pays != null)
							client.SetAdressesNoPays(pays.No) ;
						}

					// The address memo is written to the member memo, not to the address, and
					// DorrilixClientUpdateable can overwrite it later with its own Memo.
					if (Adresse.Memo != null)
						client.SetMembreMemo(Adresse.Memo) ;
					if (Adresse.RaisonSociale != null)
						client.SetAdressesRaisonSociale(Adresse.RaisonSociale) ;
					}

				if (client.IsCreation())
					{
					// The name check runs after all setters, so a name set by a hook in
					// DorrilixClientUpdateable would not be seen here; only the base fields count.
					if (client.GetMembreNom() == null || client.GetMembreNom().Trim() == "")
						throw new Exception("Impossible de créer le client : vous n'avez pas précisé le nom du client !") ;
					// A new client must end up with a non-blank surname, whether it came from this
					// payload or was already on the client; the first name only needs to be
					// non-null.
					if (client.GetMembrePrenom() == null)
						client.SetMembrePrenom("") ; // Le champ est "non NULL" en SQL mais le métier le tolère.
					}
				

				// Subclass setters run after the base ones and therefore win. For example,
				// DorrilixClientUpdateable rewrites every address field, using "" for nulls.
				OnUpdateMetierClient(ctx, client, noMagasin) ;
				client.RepPriorities = DalvaFen.Constantes.RepPriorities.CONDITIONNE ;
				// Saving here gives a new client its member number, which the external keys and
				// the merge below depend on.
				client.Sauvegarde(ctx, true) ;

				// références externes du client
				if (RefsExt != null && RefsExt.Length != 0)
					{
					// The set starts from the keys already stored under this prefix. Adding each
					// new key to it also skips duplicates inside RefsExt.
					HashSet<string> existantes = new HashSet<string>(client.ObtenirClesExterieures(ctx, cfg.Prefix)) ;

					foreach (string cle in RefsExt)
						{
						if (!existantes.Contains(cle))
							{
							client.AjoutCleExterieure(ctx, cfg.Prefix, cle) ;
							existantes.Add(cle);
							}
						}

					// Il faut fusionner si les nouvelles identifications externes désignent plusieurs membres sur la table !
					if (existantes.Count > 0)
						{
						// The lookup covers every key the client now holds, old and new. If more
						// than one member shares them, every other member is merged into this
						// client. Example: this client is 12 and member 40 holds one of the keys,
						// so FusionUnClient(ctx, 12, 40) is called.
						string foutoirSQL = $"SELECT DISTINCT no_membre FROM cachemembre WHERE prefix = '{TemplateObjet.API.FormatString.SqlEscape(cfg.Prefix)}' AND cle IN ({DalvaFen.StringSQL.GenerationINCote(existantes)}) ORDER BY no_membre ASC" ;
						var datas = ctx.SqlList<long>(foutoirSQL);
						if (datas.Count > 1)
							foreach (long ano in datas)
								if (ano != client.GetMembreNoMembre())
									MetierClient.FusionUnClient(ctx, client.GetMembreNoMembre().Value, ano) ;
						}
					}
				}
		} // end of MetierClient.DorrilixClientMinimal

		[System.ComponentModel.Description("Evènements concernant un client")]
		public class DorrilixClientEvents
		{
			[System.ComponentModel.Description("Anniversaire du client")]
			public RepGestionSQL.Rgpd.DateEvenement anniversaire ;

			[System.ComponentModel.Description("Evènement Polaris 1 du client, la signification est laissée à l'appréciation de l'exploitant")]
			public RepGestionSQL.Rgpd.DateEvenement event1 ;

			[System.ComponentModel.Description("Evènement Polaris 2 du client, la signification est laissée à l'appréciation de l'exploitant")]
			public RepGestionSQL.Rgpd.DateEvenement event2 ;
		}


		public class DorrilixClientBase
		: DorrilixClientMinimal
		{
			[RepGestionSQL.AutoSql.AutoSql("{membre}.memo", "Mémo")]
			public string Memo ;

			[RepGestionSQL.AutoSql.AutoSql("{magasin}.code_magasin", "Code du magasin auquel ce client est attaché")]
			public int? CodeMagasin ;

			[System.ComponentModel.Description("Evenements")]
			public DorrilixClientEvents Evenements = new DorrilixClientEvents() ;
		}


		/// <summary>
		/// Adds a store code, a memo, mailing lists and event dates to the update. When any address
		/// field is given, the whole address is rewritten.
		/// </summary>
		public class DorrilixClientUpdateable
		: DorrilixClientBase
		{
			[System.ComponentModel.Description("Listes de diffusions auxsquelles il faut ajouter le client")]
			public List<long> AjouterAListeDiffusions = new List<long>() ;

			[System.ComponentModel.Description("Listes de diffusions desquelles retirer le client")]
			public List<long> RetirerDeListeDiffusions = new List<long>() ;
			protected override void OnBeforeUpdateMetierClient(RepGestionBase.ContexteMetier ctx, MetierClient client, ref long noMagasin)
				{
				if (CodeMagasin != null)
					{
					// A result of 0 is treated as "no such store code"; otherwise the store number
					// is passed back by reference to UpdateMetierClient.
					noMagasin = ctx.SqlQueryScalar<long>($"SELECT no_magasin FROM magasin WHERE code_magasin = {CodeMagasin.Value}") ;
					if (noMagasin == 0)
						throw new LoadResources.LException("Code magasin {0} inconnu", CodeMagasin) ;
					}
				}

			protected override void OnUpdateMetierClient(RepGestionBase.ContexteMetier ctx, MetierClient client, long noMagasin)
				{
				client.RepPriorities = DalvaFen.Constantes.RepPriorities.CONDITIONNE ;

				// Unlike the base, which sets the store only on creation, a given store code moves
				// an existing client too.
				if (CodeMagasin != null)
					client.SetFamilleClientNoMagasin(noMagasin) ;
				if (Memo != null)
					client.SetMembreMemo(Memo) ;
				if (Mobile != null && Mobile.Numero != null)
					client.SetMembreTel1(Mobile.Numero) ;

				// Additions run before removals, so a list named in both ends with the client
				// removed.
				if (AjouterAListeDiffusions != null)
					foreach (long no_liste in AjouterAListeDiffusions)
						client.AddListDiffusion(no_liste) ;
				if (RetirerDeListeDiffusions != null)
					foreach (long no_liste in RetirerDeListeDiffusions)
						client.RemoveListDiffustion(no_liste) ;

				if (Telephone != null && Telephone.Numero != null)
					client.SetMembreTel2(Telephone.Numero) ;
				// Each day, month and year part is written only when present, so a payload with
				// only a month updates the month alone. Values are cast to short before they are
				// stored.
				if (Evenements != null)
					{
					if (Evenements.anniversaire != null)
						{
						var e = Evenements.anniversaire ;
						if (e.Annee != null)
							client.SetMembreAA1((short)e.Annee.Value);
						if (e.Mois != null)
							client.SetMembreMM1((short)e.Mois.Value);
						if (e.Jour != null)
							client.SetMembreJJ1((short)e.Jour.Value);
						}
					if (Evenements.event1 != null)
						{
						var e = Evenements.event1 ;
						if (e.Annee != null)
							client.SetMembreAA2((short)e.Annee.Value);
						if (e.Mois != null)
							client.SetMembreMM2((short)e.Mois.Value);
						if (e.Jour != null)
							client.SetMembreJJ2((short)e.Jour.Value);
						}
					if (Evenements.event2 != null)
						{
						var e = Evenements.event2 ;
						if (e.Annee != null)
							client.SetMembreAA3((short)e.Annee.Value);
						if (e.Mois != null)
							client.SetMembreMM3((short)e.Mois.Value);
						if (e.Jour != null)
							client.SetMembreJJ3((short)e.Jour.Value);
						}
					}

				// Any of these fields triggers a full rewrite in which missing parts become "".
				// The address name and memo are not part of the trigger.
				if (Adresse != null && (Adresse.RaisonSociale != null || Adresse.Adresse1 != null || Adresse.Adresse2 != null || Adresse.Adresse3 != null || Adresse.CodePostal != null || Adresse.Ville != null || Adresse.CodePays != null))
					{
					DorrilixAdresse a = Adresse ;
					client.SetAdressesRaisonSociale(a.RaisonSociale ?? "") ;
					client.SetAdressesAdresse1(a.Adresse1 ?? "") ;
					client.SetAdressesAdresse2(a.Adresse2 ?? "") ;
					client.SetAdressesAdresse3(a.Adresse3 ?? "") ;
					client.SetAdressesCodePostal(a.CodePostal ?? "") ;
					client.SetAdressesVille(a.Ville ?? "") ;
					// A missing country defaults to "fra", and the default is stored back into the
					// Adresse object.
					if (a.CodePays == null)
						a.CodePays = "fra" ;
					string codePays = TemplateObjet.API.FormatString.SqlEscape(a.CodePays) ;
					// Matches the country name, alpha-2 or alpha-3 code, and the ordering puts an
					// exact alpha-3 match first, then alpha-2. A result of 0 means nothing
					// matched, and the update then throws.
					long no_pays = ctx.SqlQueryScalar<long>($"SELECT no_pays FROM pays WHERE pays = '{codePays}' OR iso_3166a2 = '{codePays}' OR iso_3166a3 = '{codePays}' ORDER BY iso_3166a3 = '{codePays}' DESC, iso_3166a2 = '{codePays}' DESC" ) ;
					if (no_pays == 0)
						throw new LoadResources.LException("Pays {0} inconnu", a.CodePays) ;
					client.SetAdressesNoPays(no_pays) ;
					}
				}
		} // end of MetierClient.DorrilixClientUpdateable


		[System.ComponentModel.Description("Client")]
		public partial class DorrilixClient
		: DorrilixClientBase
		, RepGestionSQL.AutoSql.IAutoSqlFillExt
		{
			/// <summary>
			/// The NonSerialized underscore fields hold raw columns read from SQL; PostFill turns
			/// them into the public Evenements, Mobile and Telephone values.
			/// </summary>
			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("{familleclient}.no_magasin", null)]
			public int _NoMagasin ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("{membre}.flag", null)]
			public int _Flag ;

			/// <summary>
			/// NULLIF turns a stored 0 into NULL, so an unset part is not read as a real value.
			/// </summary>
			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.jj1, 0)", null)]
			public int _JJ1 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.mm1, 0)", null)]
			public int _MM1 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.aa1, 0)", null)]
			public int _AA1 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.jj2, 0)", null)]
			public int _JJ2 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.mm2, 0)", null)]
			public int _MM2 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.aa2, 0)", null)]
			public int _AA2 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.jj3, 0)", null)]
			public int _JJ3 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.mm3, 0)", null)]
			public int _MM3 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.aa3, 0)", null)]
			public int _AA3 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.tel1, '')", null)]
			public string _Tel1 ;

			[NonSerialized]
			[RepGestionSQL.AutoSql.AutoSql("NULLIF({membre}.tel2, '')", null)]
			public string _Tel2 ;

			/// <summary>
			/// Takes the later of the member and family timestamps, so a change to either table
			/// counts as a modification.
			/// </summary>
			[RepGestionSQL.AutoSql.AutoSql("GREATEST({membre}.t_lastmaj, {familleclient}.t_lastmaj)", "Date de la dernière modification de ce client")]
			public DateTime DerniereModification ;

			/// <summary>
			/// True as soon as either the member or its family row is in quarantine.
			/// </summary>
			[RepGestionSQL.AutoSql.AutoSql("GREATEST({membre}.quarantaine, {familleclient}.quarantaine)", "Vrai si le client n'est plus utilisé et sera supprimé à terme")]
			public bool Quarantaine ;

			// Remplir les champs composites à partir du SQL
			public void PostFill()
				{
				// An event is created only when at least one of its parts is positive. Example:
				// day 0, month 0, year 0 gives null instead of an empty date.
				Evenements.anniversaire = _JJ1 > 0 || _MM1 > 0 || _AA1 > 0 ? new RepGestionSQL.Rgpd.DateEvenement(_JJ1, _MM1, _AA1) : null ;
				Evenements.event1 = _JJ2 > 0 || _MM2 > 0 || _AA2 > 0 ? new RepGestionSQL.Rgpd.DateEvenement(_JJ2, _MM2, _AA2) : null ;
				Evenements.event2 = _JJ3 > 0 || _MM3 > 0 || _AA3 > 0 ? new RepGestionSQL.Rgpd.DateEvenement(_JJ3, _MM3, _AA3) : null ;

				// A null column leaves Mobile or Telephone as it was instead of clearing it.
				if (_Tel1 != null)
					Mobile = new RepGestionSQL.Rgpd.Telephone(_Tel1) ;
				if (_Tel2 != null)
					Telephone = new RepGestionSQL.Rgpd.Telephone(_Tel2) ;
				}


			/// <summary>
			/// Loads one member through the filtered, paged Load with a page size of 1. It returns
			/// null when the filter finds nothing, for example when the number does not exist.
			/// </summary>
			public static DorrilixClient Load(RepGestionBase.ContexteMetier ctx, DalvaFen.DorrilixConfig cfg, long no_membre, bool includeBons = true)
				{
				var all = Load(ctx, cfg, new DorrilixFiltreClient() { Nos = new long[] { no_membre } }, new WebServiceCore.SQL.PagerConfig() { TI = false, Sort = "No", Nb = 1 }, includeBons);
				if (all.Items.Count > 0)
					return all.Items[0] ;
				
				return null ;
				}
		} // end of class MetierClient.DorrilixClient
	} // end of MetierClient
} // end of namespace torbeZo
