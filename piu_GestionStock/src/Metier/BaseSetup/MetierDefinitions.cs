/*
 * Business object over one row of the definitions table, which keeps an XML definition with its
 * UID, category flags, label, path, revision, profile and MD5. Static methods find rows by number
 * or UID, or through category filters for lists. They also read a definition's own description
 * from its XML and import XML either as a new row or as a new revision of the row that already
 * holds the UID. Getters and setters work on _Def, set up by NewClass. ListCheckData requires def
 * and uid before saving. List definitions are cached in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DalvaFen;
using LoadResources;
using RepGestionBase;
using RepMetier;

namespace piu_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Définition (table definitions) : un rapport, une requête, un élément de rapport, une liste...
	/// gardé en XML (def), avec son UID, sa catégorie, son libellé et sa révision.
	/// </summary>
	public class MetierDefinitions : CMetier
	{
		/// <summary>
		/// Values are bit flags, so several categories can be asked for at once. Names such as
		/// ManagedReport or customReport are aliases sharing the bit of another name.
		/// </summary>
		[Flags]
		public enum Category
		{
			Inconnu = 0,
			Listes = 1,
			Rapport = 2,
			Requete = 4,
			ManagedReport = Requete,
			Extraction = 8,
			FrontEndSQLElement = 16,
			EletmentRapport = FrontEndSQLElement,
			OperationElement = 32,
			ElementRapportLocal = OperationElement,
			CustomReport = 64,
			customReport = CustomReport,
			EnveloppeDynamique = 128,
			Reporting = 256,
			Templates = 512,
			Bordereaux = 1024,
			Factures = 2048,
			Edition = 4096,
			Librairies = 8192,
			EditionLibre = 16384,
			miniReport = 32768,
			miniReportType = miniReport,
			TOP = 65536,
			Operation = 131072
		}

		/// <summary>
		/// Ce qu'une définition dit d'elle-même (lu dans son XML) ou ce que la base en garde.
		/// </summary>
		public class FileDescriptor
		{
			public string UID = "";
			public Category Category = Category.Inconnu;
			public string Libelle = "";
			public string Path = "";
			public string NoInterne = "";
			public string Profil = "";
		}

		/// <summary>
		/// Définitions des listes, par UID, lues à la connexion.
		/// </summary>
		public static Dictionary<string, string> BrowseDefinitions { get; private set; } = new Dictionary<string, string>();

		/// <summary>
		/// The single row this object edits; NewClass fills it and every getter and setter goes
		/// through it.
		/// </summary>
		TClassTable _Def;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Def = new TClassTable(Parent, new TRefTable("definitions"), ContexteCMetier);
			// Only a new row gets these defaults: no category, revision 0, unprotected, enabled
			// and out of quarantine.
			if (_Def.IsCreation)
			{
				_Def["category"] = (int)Category.Inconnu;
				_Def["revision"] = 0;
				_Def["protected"] = false;
				_Def["enabled"] = 1;
				_Def["quarantaine"] = 0;
			}
			return new[] { _Def };
		}

		public static MetierDefinitions LoadFromDefinitions(ContexteMetier ContexteMetier, string UID)
		{
			MetierDefinitions m = new MetierDefinitions();
			long no;
			// A numeric text is taken as the row number and any other text as a UID, whose quotes
			// are doubled inside the SQL literal (a'b becomes 'a''b'). A UID lookup skips
			// quarantined rows, and rows come ordered by revision, highest first.
			string where = long.TryParse(UID, out no) ? string.Format("definitions.no_definitions = {0}", no)
				: string.Format("definitions.uid = '{0}' AND definitions.quarantaine = 0", (UID ?? "").Replace("'", "''"));
			m.Load(ContexteMetier, new ChampWhere("definitions", where, "definitions.revision DESC", ""));
			return m;
		}

		/// <summary>
		/// Lit les définitions des listes.
		/// </summary>
		public static void LoadBrowseDefinition(ContexteMetier ContexteMetier)
		{
			// Each call replaces the whole dictionary with uid mapped to def for every
			// non-quarantined list definition.
			BrowseDefinitions = ContexteMetier.SqlMap<string, string>("SELECT uid, def FROM definitions WHERE category = {0} AND quarantaine = 0", (int)Category.Listes);
		}

		/// <summary>
		/// Définitions des catégories données, visibles du profil (toutes si No_Profil est null).
		/// </summary>
		public static List<FileDescriptor> ListFiles(ContexteMetier ContexteMetier, string No_Profil, Category Categories, bool AvecProtegees, string Libelle, string[] Selecteurs, string[] UIDs)
		{
			List<object> args = new List<object> { (int)Categories };
			// Filters are appended one by one, each taking the next placeholder index; with a
			// profile and a label, the profile is {1} and the label {2}, after the categories at
			// {0}. A row matches when its category shares any bit with Categories, so
			// Rapport|Requete (6) finds categories 2, 4 and 6.
			string sql = "SELECT no_definitions, uid, category, libelle, path, no_profil FROM definitions WHERE quarantaine = 0 AND (category & {0}) <> 0";
			// Rows with no profile are visible to every profile.
			if (!string.IsNullOrEmpty(No_Profil)) { sql += " AND (no_profil IS NULL OR no_profil = {" + args.Count + "})"; args.Add(Convert.ToInt64(No_Profil)); }
			if (!AvecProtegees) sql += " AND NOT protected";
			if (!string.IsNullOrEmpty(Libelle)) { sql += " AND libelle = {" + args.Count + "}"; args.Add(Libelle); }
			// Rows with an empty selector always match; the others must be one of Selecteurs.
			if (Selecteurs != null && Selecteurs.Length > 0) { sql += " AND (selector = '' OR selector = ANY({" + args.Count + "}))"; args.Add(Selecteurs); }
			if (UIDs != null && UIDs.Length > 0) { sql += " AND uid = ANY({" + args.Count + "})"; args.Add(UIDs); }
			List<FileDescriptor> l = new List<FileDescriptor>();
			ContexteMetier.SqlForEach(sql + " ORDER BY libelle", d => l.Add(new FileDescriptor
			{
				NoInterne = d.GetInt64(0).ToString(),
				UID = d.GetString(1),
				Category = (Category)d.GetInt32(2),
				Libelle = d.GetString(3),
				Path = d.GetString(4),
				Profil = d.IsDBNull(5) ? "" : d.GetInt64(5).ToString()
			}), args.ToArray());
			return l;
		}

		/// <summary>
		/// Catégorie, UID et libellé d'une définition, lus dans son XML (l'élément racine dit son type).
		/// </summary>
		public static FileDescriptor ResolveFileDescription(string Xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Xml);
			XmlElement racine = doc.DocumentElement;
			// Each name is tried first as a child element, then as an attribute of the root. The
			// first one with non-blank text wins, trimmed, and "" comes back when none has any.
			Func<string[], string> lire = noms =>
			{
				foreach (string n in noms)
				{
					XmlNode x = racine.SelectSingleNode(n) ?? racine.Attributes?[n];
					if (x != null && x.InnerText.Trim() != "") return x.InnerText.Trim();
				}
				return "";
			};
			Category cat;
			// Four root names fix the category. Any other root must carry a Category or category
			// value that Enum.TryParse reads as a name or number, such as "Rapport" or "2";
			// otherwise an LException is thrown.
			switch (racine.Name)
			{
				case "CustomReportDesc": cat = Category.CustomReport; break;
				case "EMEdition": cat = Category.Requete; break;
				case "EMSQLElement": cat = Category.FrontEndSQLElement; break;
				case "EMOperationElement": cat = Category.OperationElement; break;
				default:
					if (!Enum.TryParse(lire(new[] { "Category", "category" }), out cat))
						throw new LException(LoadPack.StringFormat("Type de définition inconnu : {0}", racine.Name));
					break;
			}
			return new FileDescriptor
			{
				Category = cat,
				UID = lire(new[] { "guid", "EditionUID", "UID", "uid" }),
				Libelle = lire(new[] { "Titre", "Title", "Libelle", "Name", "Nom" }),
				Path = lire(new[] { "Path", "Chemin" })
			};
		}

		/// <summary>
		/// Enregistre la définition XML sous cet UID (nouvelle révision si elle existe).
		/// </summary>
		public static MetierDefinitions Import(ContexteMetier ContexteMetier, string Xml, string UID)
		{
			FileDescriptor fd = ResolveFileDescription(Xml);
			// A UID found in the XML replaces the one passed in.
			if (fd.UID != "") UID = fd.UID;
			MetierDefinitions m = LoadFromDefinitions(ContexteMetier, UID);
			// An existing row is kept and its revision raised, 3 becoming 4; a new row stays at
			// revision 0.
			if (!m.IsCreation()) m.IncDefinitionsRevision();
			m.SetDefinitionsFileDescriptor(fd);
			// The UID is set after the descriptor, so the stored value is this UID: the XML's own
			// when it had one.
			m.SetDefinitionsUID(UID);
			m.SetDefinitionsDef(Xml);
			m.Sauvegarde(ContexteMetier, true);
			return m;
		}

		/// <summary>
		/// Enregistre l'objet (brique, analyse...) sous l'UID que donne son XML.
		/// </summary>
		public static MetierDefinitions Import(ContexteMetier ContexteMetier, TemplateObjet.Interfaces.IRemoteFileDesc Definition)
		{
			StringWriter xml = new StringWriter();
			new XmlSerializer(Definition.GetType()).Serialize(xml, Definition);
			// The object's XML serialization is imported with no UID passed, so the UID can only
			// come from the XML itself.
			return Import(ContexteMetier, xml.ToString(), "");
		}

		/// <summary>
		/// L'objet décrit par le XML, du type que nomme son élément racine.
		/// </summary>
		public object GetDefinitionsObjectFromDef()
		{
			string xml = GetDefinitionsDef();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			// Every type of every loaded assembly is scanned, and an assembly whose types cannot
			// be loaded is passed over. The first non-abstract type whose short name equals the
			// root element name is used, so two such types with that name resolve by assembly
			// order.
			Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.FirstOrDefault(x => x.Name == doc.DocumentElement.Name && !x.IsAbstract);
			if (t == null)
				throw new LException(LoadPack.StringFormat("Type de définition inconnu : {0}", doc.DocumentElement.Name));
			using (StringReader r = new StringReader(xml))
				return new XmlSerializer(t).Deserialize(r);
		}

		public long? GetDefinitionsNoDefinitions() { return (long?)_Def["no_definitions"]; }
		/// <summary>
		/// These getters turn a null column into "" or, for category, into 0 (Inconnu).
		/// </summary>
		public string GetDefinitionsDef() { return (string)_Def["def"] ?? ""; }
		public string GetDefinitionsUID() { return (string)_Def["uid"] ?? ""; }
		public string GetDefinitionsLibelle() { return (string)_Def["libelle"] ?? ""; }
		public Category GetDefinitionsCategory() { return (Category)Convert.ToInt32(_Def["category"] ?? 0); }
		public string GetDefinitionsMD5() { return (string)_Def["md5"] ?? ""; }

		public void SetDefinitionsDef(string Def)
		{
			_Def["def"] = Def ?? "";
			// Every change of def also stores the MD5 of its UTF-8 text as 32 lowercase hex
			// characters, two per byte.
			using (MD5 md5 = MD5.Create())
				_Def["md5"] = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Def ?? "")).Select(b => b.ToString("x2")));
		}
		public void SetDefinitionsFileDescriptor(FileDescriptor Descriptor)
		{
			if (Descriptor == null) return;
			SetDefinitionsCategory(Descriptor.Category);
			// An empty descriptor UID keeps the stored one, while category, label and path are
			// always overwritten.
			if (Descriptor.UID != "") SetDefinitionsUID(Descriptor.UID);
			_Def["libelle"] = Descriptor.Libelle ?? "";
			_Def["path"] = Descriptor.Path ?? "";
		}
		public void SetDefinitionsUID(string UID) { _Def["uid"] = UID ?? ""; }
		public void SetDefinitionsContentUid(string UID) { _Def["contentuid"] = UID ?? ""; }
		public void SetDefinitionsCategory(Category Category) { _Def["category"] = (int)Category; }
		public void SetDefinitionsIsProtected(bool Protege) { _Def["protected"] = Protege; }
		public void SetDefinitionsRevision(int Revision) { _Def["revision"] = Revision; }
		/// <summary>
		/// A null revision counts as 0, so the first increment gives 1.
		/// </summary>
		public void IncDefinitionsRevision() { _Def["revision"] = Convert.ToInt32(_Def["revision"] ?? 0) + 1; }
		/// <summary>
		/// An empty or null profile stores null; other text must parse as a long.
		/// </summary>
		public void SetDefinitionsCreator(string No_Profil) { _Def["no_profil"] = string.IsNullOrEmpty(No_Profil) ? null : (object)Convert.ToInt64(No_Profil); }
		public void SetDefinitionsSelector(string Selecteur) { _Def["selector"] = Selecteur ?? ""; }
		/// <summary>
		/// La définition sera effacée à la prochaine sauvegarde.
		/// </summary>
		public void Delete() { _Def.Delete(); }

		[ErreurAttribut(@"1 : La définition est vide
		                  2 : L'UID de la définition n'est pas défini")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> e = new List<int>();
			// A row marked for deletion is not checked, so an empty definition can still be
			// deleted.
			if (_Def.A_Supprimer) return e;
			if (GetDefinitionsDef().Trim() == "") e.Add(1);
			if (GetDefinitionsUID().Trim() == "") e.Add(2);
			return e;
		}
	}
}
