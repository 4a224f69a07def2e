/*
 * Imports supplier lines as models, criteria (critmod), size grids, barcodes, per-store articles,
 * photos and availability. Import runs once per file line and writes nothing to the database: it
 * merges lines into StuctureModele entries keyed by ClefModele in _DicListeModele, and it adds
 * each size label to the StuctureGrille stored under the model's clegrille in _DicGrille.
 * Enregistrement runs afterwards: it resolves a sub-family number for every grid, can cluster the
 * grids of one classification group, then passes every model, largest size count first, to
 * RechercheExistant. RechercheExistant matches the model against the database by barcode or by
 * code and calls CreationModele, which resolves the size grid through GestionTaille, writes model,
 * critmod, barcodes and articles in one transaction, and records availability through DispoModele
 * on commit. CreationModele reads _DicGrille through stModele.clegrille, so a model must have
 * passed through Import before it is created.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using RepGestionBase;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using System.IO;
using logger;
using RepGestionSQL;
using RepGestionBase.Replication;
using RepMetier;
using System.Drawing;
using fenroLix.Common;
using System.Runtime.Serialization.Json;
using RepClient;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using DalvaFen;
using System.Net;
using LoadResources;
using DalvaFen.Constantes;
#endregion

namespace fenroLix.Importateur
{
	/// <summary>
	/// The Extracteur overrides (Init, Import, Enregistrement, FinControl, TypeImport) carry the
	/// whole flow; the nested classes hold the in-memory shapes and the JSON contract used for the
	/// photo lookup.
	/// </summary>
	public class IModele : Utilitaire.Extracteur
	{

		#region Structure

		/// <summary>
		/// Structure des groupes
		/// </summary>
		public class StuctureGrille
		{
			/// <summary>
			/// Stores the label trimmed and lower-cased, so " M " and "m" count once. Empty labels
			/// are dropped and first-seen order is kept. These labels are the ones CreationModele
			/// later checks against the database grid.
			/// </summary>
			public void AddTaille(string libtaille)
			{
				libtaille = libtaille.ToLower().Trim();
				if (libtaille != "" && !Tailles.Contains(libtaille))
				{
					Tailles.Add(libtaille);
				}
			}

			/// <summary>
			/// Same string as the key in _DicGrille and as StuctureModele.clegrille of every model
			/// that shares it.
			/// </summary>
			public string clegrille = "";
			/// <summary>
			/// Sub-family code of the line that created this grid, trimmed and lower-cased.
			/// Enregistrement uses it for the _RSousFamille lookup and as the key of its per-run
			/// cache.
			/// </summary>
			public string RFS_Original = "";
			/// <summary>
			/// Empty until Enregistrement sets it from the GroupeTaille regex. CreationModele hands
			/// it to GestionTaille, whose SQL only matches grids with the same
			/// grille_taille.groupeclassification.
			/// </summary>
			public string groupeclassification = "";
			/// <summary>
			/// The Groupe1..Groupe4 values of the creating line joined with ";", e.g.
			/// "Homme;Sport". The ConstructionLibelleGrille regex reads a grid name from this text.
			/// </summary>
			public string LibelleRFS = "";
			/// <summary>
			/// Set at Import when the sub-family mapping gave a number that _AModifier accepts.
			/// Otherwise Enregistrement fills it, falling back to 16384.
			/// </summary>
			public Nullable<Int64> no_rfs;
			/// <summary>
			/// Number of file lines whose key fell on this grid.
			/// </summary>
			public int Count;
			/// <summary>
			/// Union of the size labels of every model sharing the key, so a grid resolved for one
			/// of these models must hold the labels of all of them.
			/// </summary>
			public List<string> Tailles = new List<string>();
		}
		/// <summary>
		/// Cluster of size labels inside one classification group. Enregistrement builds these when
		/// the GroupeTaille option is set, and a cluster absorbs another when Compare reaches 0.5.
		/// </summary>
		public class groupegrilles
		{
			/// <summary>
			/// Returns the share of the given labels already in this cluster, or 0 when IsPaire
			/// answers differently for the two lists. Example: cluster {38,40,42} against
			/// {38,40,44}: both lists are all even numbers, so the flags agree; two of three labels
			/// are found, giving 0.667.
			/// </summary>
			public float Compare(List<string> tailles)
			{
				int cpt = 0;
				// Only the two flags are compared, not the lists. {s,m} (flag false) against an
				// all-even numeric cluster (flag true) scores 0 at once, even if a label overlaps.
				bool tailleimpaire = IsPaire(tailles);
				bool griilleimpaire = IsPaire(Tailles);
				if (tailleimpaire != griilleimpaire)
					return 0;

				foreach (string taille in tailles)
				{
					if (Tailles.Contains(taille))
						cpt++;
				}

				// The divisor is the argument's count, so the score is asymmetric:
				// {38,40,42,44}.Compare({38,40}) is 2/2 = 1, while {38,40}.Compare({38,40,42,44})
				// is 2/4 = 0.5. With an empty list and agreeing flags, the float division 0/0
				// gives NaN, which neither equals 1 nor passes >= 0.5.
				return (float)cpt / (float)tailles.Count;
			}

			/// <summary>
			/// True when the list has more than one label, every label IsEntier accepts is an even
			/// number, and at most one label is not numeric. Examples: {38,40,xl} is true; {37,38}
			/// is false at 37; {s,m} is false at the second text label; {38} is false.
			/// </summary>
			private bool IsPaire(List<string> tailles)
			{
				int cpt = 0;
				if (tailles.Count == 1)
					return false;

				foreach (string taille in tailles)
				{
					if (API.FormatString.IsEntier(taille))
					{
						// The low bit is set only for odd numbers, so an even value moves on and
						// an odd one ends the check with false.
						if ((Convert.ToInt32(taille) & 1) != 1)
							continue;
						else
							return false;
					}
					
					cpt++;
					if (cpt > 1)
						return false;
				}
				return true;
			}

			/// <summary>
			/// Adds the labels not yet present and keeps their order. There is no trimming or case
			/// change here; the labels come from StuctureGrille.Tailles, which are already
			/// lower-cased.
			/// </summary>
			public void Add(List<string> tailles)
			{
				foreach (string taille in tailles)
				{
					if (!Tailles.Contains(taille))
						Tailles.Add(taille);
				}
			}

			/// <summary>
			/// Stays null until Enregistrement stores what GestionTaille returned, which is null
			/// when no grid could be found or built.
			/// </summary>
			public Nullable<Int64> No_Grille_Taille;
			public List<string> Tailles = new List<string>();
		}
		/// <summary>
		/// Structure des modèles
		/// </summary>
		public class StuctureModele : Utilitaire.Extracteur.StrutureMappage
		{
			/// <summary>
			/// Strings start as "" because later code compares them with "" and calls Replace and
			/// ToUpper on them. Tailles and Photos start empty and grow as lines and photos are
			/// added.
			/// </summary>
			public StuctureModele()
			{
				Code_Modele = "";
				LibelleModele = "";
				CodeDouane = "";
				LibelleCritere = "";
				TagCritere = "";
				ZoneModele = "";
				ZoneCritmod = "";
				Ecotaxe = 0;
				Tailles = new Dictionary<string, structureTaille>();
				
				CheminDeLaPhoto = "";

				Photos = new List<_Photo>();
				NomGrilleCollis = "";
				Vrac = true;
				Indices = "";
				clegrille = "";
			}

			public string clegrille;
			public string Code_Modele;
			public string LibelleModele;
			public Nullable<Int64> No_Ref_Sous_Famille;

			/// <summary>
			/// The upper-case model code, a dash, then what SansChaineVide builds from the four
			/// Niveau controls. It serves as a readable identifier in messages and as the label
			/// GestionTaille prints.
			/// </summary>
			public string CodageModele
			{
				get
				{
					return string.Format("{0}-{1}", Code_Modele.ToUpper(), API.FormatString.SansChaineVide(NoNiveau1.Control, NoNiveau2.Control, NoNiveau3.Control, NoNiveau4.Control));
				}
			}

			public string CodeDouane;
			/// <summary>
			/// Each StructNo pairs a resolved number (No) with control text (Control). Import fills
			/// them through ExtractChampNoInterne or CalculMapping; RechercheExistant or
			/// _ControleModification may replace them with database values.
			/// </summary>
			public StructNo NoPays;
			public StructNo NoSousFamille;
			public StructNo NoMarque;
			public StructNo NoCategorie1;
			public StructNo NoCategorie2;
			public StructNo NoCategorie3;
			public StructNo NoCategorie4;
			public StructNo NoNiveau1;
			public StructNo NoNiveau2;
			public StructNo NoNiveau3;
			public StructNo NoNiveau4;
			public StructNo NoSaison;
			public StructNo NoCollection;
			public StructNo NoMagasin;
			public StructNo NoGrilleTaille;

			public string LibelleCritere;
			public string TagCritere;
			public string ZoneModele;
			public string ZoneCritmod;
			/// <summary>
			/// When the TypeDePrix option is on, Import divides this by 100, like the prices.
			/// </summary>
			public Nullable<Decimal> Ecotaxe;

			/// <summary>
			/// Only _ControleModification sets these, and only when ForceModele is on, by comparing
			/// file values with the stored model and critmod. A change of colis grid can also raise
			/// ModifCritmod.
			/// </summary>
			public bool ModifModele;
			public bool ModifCritmod;
			/// <summary>
			/// Read from critmod.pm, and raised by CreationModele when consecutive sizes carry
			/// different prices. While it is true, existing articles are not rewritten.
			/// </summary>
			public bool Pm;

			/// <summary>
			/// Keyed by barcode, not by label. Two barcodes for one label give two entries, and a
			/// repeated barcode only changes prices (DoubleLigne).
			/// </summary>
			public Dictionary<string, structureTaille> Tailles;
			
			public Nullable<Int64> No_Modele;
			public Nullable<Int64> No_CritMod;

			/// <summary>
			/// Photo sequence already attached to the critmod; while it is set, _CalculPhoto does
			/// nothing.
			/// </summary>
			public Nullable<Int64> No_SequencePhoto;
			public string CheminDeLaPhoto;
			public bool ModifPhoto;
			/// <summary>
			/// Photos in the order they were found; each index is compared with
			/// listesequencephoto.index.
			/// </summary>
			internal List<_Photo> Photos;


			/// <summary>
			/// Colis grid label from the file, resolved by LoadFromColisGrilleLibelle both when
			/// comparing and when writing.
			/// </summary>
			public string NomGrilleCollis;
			public Nullable<Int64> No_ColisGrille;
			public bool Vrac;
			/// <summary>
			/// Kept as text. It is compared with the stored encombrement as a string and only
			/// converted with Convert.ToInt32 when written, where a non-numeric value throws.
			/// </summary>
			public string Indices;
			/// <summary>
			/// CreationModele writes the weight in kilograms and the three dimensions in
			/// centimetres. The dimensions are written only when all three have a value.
			/// </summary>
			public Nullable<Int32> Poids;
			public Nullable<Int32> Longueurs;
			public Nullable<Int32> Largeurs;
			public Nullable<Int32> Hauteurs;
			public Nullable<Int32> MCodeReg;
			public Nullable<Int32> CCodeReg;
		}

		/// <summary>
		/// One libtaille row as loaded by GetGrilles, keyed there by its trimmed lower-case label.
		/// </summary>
		private class _ITaille
		{
			public _ITaille()
			{ }

			public Nullable<Int64> No_LibTaille;
			public int Ordre;
			public string Libelle = "";
			public string LibelleGrille = "";
		}

		/// <summary>
		/// One barcode of a model, with its label, prices, stock and availability values as read
		/// from the first line carrying that barcode.
		/// </summary>
		public class structureTaille
		{
			public structureTaille()
			{ }

			public string Taille = "";
			public string Gencod = "";
			public string GencodBis = "";
			
			/// <summary>
			/// All four prices are divided by 100 when TypeDePrix is on. PA_Reel copies PCF when
			/// its own field is inactive, and Pv and PvHT fill each other when only one is
			/// non-zero.
			/// </summary>
			public decimal PCF;
			public decimal PA_Reel;
			public decimal Pv;
			public decimal PvHT;
			public int StockA = 0;
			public int StockFourn = 0;
			public DateTime? DateDispo = null;
			public DateTime? DateDispoPack = null;
			public DateTime? DateMEP = null;
			/// <summary>
			/// The cast of -1 is what Import keeps when the TypeDispo or TypeDispoPack field is
			/// inactive; DispoModele passes the value to AddDispo unchanged.
			/// </summary>
			public ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo TypeDispo = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)(-1);
			public ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo TypeDispoPack = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)(-1);
			public bool VracTaille = true;
		}

		/// <summary>
		/// One loaded photo. PhotoBytes is the image re-encoded by HiResSaveImg, NamePhoto the
		/// local path passed to the sequence, and Md5 the hex hash of PhotoBytes, compared with
		/// photo.md5.
		/// </summary>
		internal class _Photo
		{
			public byte[] PhotoBytes;
			public string NamePhoto = "";
			public string Md5 = "";
		}
        /// <summary>
        /// Contract for the JSON answer of the photo lookup URL used when PhotoGarant is on. Only
        /// result is read, through AddPhoto.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        public class RecherPhotoWeb
        {
            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string cTime;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string ErrMsg;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string error;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string numResults;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public Result result = new Result();
        }
        /// <summary>
        /// The JSON object uses member names "1" to "9", which DataMember Name maps to P1..P9.
        /// Members absent from the answer stay null, and AddPhoto skips them.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        public class Result
        {
            [System.Runtime.Serialization.DataMemberAttribute(Name="1", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P1;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "2", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P2;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "3", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P3;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "4", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P4;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "5", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P5;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "6", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P6;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "7", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P7;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "8", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P8;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "9", EmitDefaultValue = false, IsRequired = false)]
            public PhotoWeb P9;
        }

        /// <summary>
        /// Of these members only img_preview_zoom is read, by AddPhoto.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        public class PhotoWeb
        {
            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string ID;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string dateCreated;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string str_mandant;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string gtin;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string cc_gtin;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_cache;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_cache_detail;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_cache_list;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_cache_info;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_preview;

            [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, IsRequired = false)]
            public string img_preview_zoom;
        }			
		#endregion

		/// <summary>
		/// Maps ClefModele to a model. The first line of a key creates the entry; later lines with
		/// the same key only add barcodes or prices, and their other fields are dropped.
		/// </summary>
		private Dictionary<string, StuctureModele> _DicListeModele = new Dictionary<string, StuctureModele>();
		/// <summary>
		/// Maps clegrille to a grid. Import fills it, Enregistrement completes the sub-family and
		/// group, and CreationModele reads the label set.
		/// </summary>
		private Dictionary<string, StuctureGrille> _DicGrille = new Dictionary<string, StuctureGrille>();
		/// <summary>
		/// Maps a classification group to the grid name the ConstructionLibelleGrille regex
		/// produced; GetNomGrille uses it to name created grids.
		/// </summary>
		private Dictionary<string, string> _DiclibelleGrille = new Dictionary<string, string>();
		private Int64 _No_Saison;
		private List<Int64> _ListMagasin;
		private Utilitaire.RModele _RModele;
		/// <summary>
		/// Appended to generated grid names and incremented by GetNomGrille and GestionTaille, so
		/// grids named within the same DateTime.Now text still differ.
		/// </summary>
		private int _CptNomTaille;
		/// <summary>
		/// Folder where web photos are cached. The constructor creates it and _DansDossierTravail
		/// keeps downloads inside it.
		/// </summary>
		private string _Chemindetravail = "";

		/// <summary>
		/// Keyed by the raw sub-family code. When an entry exists, the AutoRFS branch of Import
		/// adds a no_sous_famille field to it, or warns when it already holds another number.
		/// </summary>
		private Dictionary<string, InstInsertToUpdateMagic> _DicInstruction = new Dictionary<string, InstInsertToUpdateMagic>();
		public Dictionary<string, StuctureModele> DicListeModele
		{
			get
			{
				return _DicListeModele;
			}
		}

		#region Constructors

		/// <summary>
		/// Text overload: each number is converted with ToNo, and the store list item by item,
		/// before the numeric constructor runs.
		/// </summary>
		public IModele(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Saison, List<string> ListMagasin, bool ForcerMonnaies, string No_Monnaies)
			: this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Collection), ToNo(No_Marque), ToNo(No_Saison), ListMagasin.ConvertAll(ToNo), ForcerMonnaies, ToNo(No_Monnaies)) { }
		public IModele(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, Int64 No_Param_Referencier, Int64 No_Collection, Int64 No_Marque, Int64 No_Saison, List<Int64> ListMagasin, bool ForcerMonnaies, Int64 No_Monnaies) :
			base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
		{
			TitreTraitement = LoadResources.LoadPack.Translate("Importation des modèles");
			_No_Saison = No_Saison;
			_ListMagasin = ListMagasin;
			_No_Marque = No_Marque;
			// RModele receives this importer and the brand; Import uses it to build the WHERE
			// clause of the RechercheModele sub-family search.
			_RModele = new Utilitaire.RModele(this, No_Marque);
			// TmpPath is joined by plain concatenation, so the folder is named import-photo only
			// when TmpPath ends with a separator.
			_Chemindetravail = this.IExtracteur.TmpPath + "import-photo";
			if(!Directory.Exists(_Chemindetravail))
			{
				Directory.CreateDirectory(_Chemindetravail);
			}
		}
		#endregion

		#region Transformation de masse
		public override TImp TypeImport
		{
			get { return TImp.Modele; }
		}
		/// <summary>
		/// Turns one parsed line into model, grid and size data in memory; nothing is written to
		/// the database here. A missing sub-family throws FENBEZO_Exception, which abandons the
		/// line.
		/// </summary>
		protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
		{
			// When TypeDePrix is on, prices and ecotaxe are divided by this, so 1999 becomes
			// 19.99.
			int coeffdividepv = 100;
						
			StuctureModele stModele = new StuctureModele();
			string ClefModele = "";
			string ClefCritMod = null;
			string clegrille = "";
			
			string gencod = Gencod(Ligne, false);
			string gencodbis = GencodBis();
			// With no primary barcode, the secondary one takes its place and the secondary is
			// cleared, so a line carrying only a secondary barcode still creates a size.
			if (gencod == "")
			{
				gencod = gencodbis;
				gencodbis = "";
			}

			// ClefModele starts with the code and is passed by ref to the mapping calls below,
			// which may extend it. Lines that end with the same key merge into one model.
			stModele.Code_Modele = ExtractChampString(ContexteMetier, ChampDImportation.Code_modele, true, "");
			ClefModele += stModele.Code_Modele;
			stModele.LibelleModele = ExtractChampString(ContexteMetier, ChampDImportation.LibModele, false, "");
			stModele.CodeDouane = ExtractChampString(ContexteMetier, ChampDImportation.CodeDouane, false, "");
			stModele.LibelleCritere = ExtractChampString(ContexteMetier, ChampDImportation.LibCrit, false, "");
			stModele.ZoneModele = ExtractChampString(ContexteMetier, ChampDImportation.ZoneModele, false, "");
			stModele.ZoneCritmod = ExtractChampString(ContexteMetier, ChampDImportation.ZoneCritmod, false, "");
			stModele.TagCritere = ExtractChampString(ContexteMetier, ChampDImportation.TagCritMod, false, "");
			stModele.NomGrilleCollis = ExtractChampString(ContexteMetier, ChampDImportation.NomGrille, false, "");
			stModele.CheminDeLaPhoto = ExtractChampString(ContexteMetier, ChampDImportation.Photo, false, "");
			stModele.Indices = ExtractChampString(ContexteMetier, ChampDImportation.Indice, false, "");
			stModele.Poids = ExtractChampInt(ContexteMetier, ChampDImportation.Poids, 0);
			stModele.Largeurs = ExtractChampInt(ContexteMetier, ChampDImportation.Largeur, 0);
			stModele.Hauteurs = ExtractChampInt(ContexteMetier, ChampDImportation.Hauteur, 0);
			stModele.Longueurs = ExtractChampInt(ContexteMetier, ChampDImportation.Longueur, 0);
			stModele.MCodeReg = ExtractChampInt(ContexteMetier, ChampDImportation.MCodeRef, 0);
			stModele.CCodeReg = ExtractChampInt(ContexteMetier, ChampDImportation.CCodeRef, 0);
			stModele.Ecotaxe = ExtractChampNumeric(ContexteMetier, ChampDImportation.ecotaxe, 0);
			stModele.Vrac = ExtractChampBool(ContexteMetier, ChampDImportation.Vrac, false);
			// Up to four classification groups. A null result is skipped, so only the groups
			// present are joined, e.g. "Homme;Sport".
			List<string> listClassification = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				string strclass = ExtractChampString(ContexteMetier, ChampDImportation.Groupe1 + i, false, null);
				if(strclass != null)
				{
					listClassification.Add(strclass);
				}
			}
			string classificationli = "";
			if (listClassification.Count > 0)
				classificationli = string.Join(";", listClassification);
			
			// GroupeRFS gives the raw sub-family code. clefRFS is its trimmed, lower-case form,
			// used in the grid key and as RFS_Original.
			string coderef = GroupeRFS(ContexteMetier); 
			string clefRFS = coderef.Trim().ToLower();

			// With RFSPolaris, the Groupe3 field holds the sub-family. With AutoCreateRFS it is
			// replaced by what CreateClassification returns from the ChaineRFS, ChaineLibelleRFS
			// and ConstructionLibelleRFS options and the joined groups; otherwise it is replaced
			// by the GroupeRFS code.
			if (_InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.True)
			{
				var info = _InfoImportation[ChampDImportation.Groupe3];
				if (info.Actif)
				{
					if (_InfoImportation[OptionImportion.AutoCreateRFS].TBool == TBool.True)
					{
						info.Champ = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.CreateClassification(ContexteMetier, _InfoImportation[OptionImportion.ChaineRFS].String, _InfoImportation[OptionImportion.ChaineLibelleRFS].String, info.Champ, classificationli, _InfoImportation[OptionImportion.ConstructionLibelleRFS].String);
					}
					else
					{
						info.Champ = coderef;
					}

					clefRFS = info.Champ.Trim().ToLower();
					stModele.NoSousFamille = CalculMapping(ContexteMetier, ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Sous_Famille, info.Champ, ref ClefModele);
				}
				
				// In this mode a sub-family number is mandatory; without one the line throws.
				Nullable<Int64> no_rfs = stModele.NoSousFamille.No;
				if (!no_rfs.HasValue)
				{
					throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Sous-Famille") });
				}
			}
			else if (coderef != "")
			{
				// Without RFSPolaris, a non-empty code is mapped. An unmapped code is allowed
				// here; Enregistrement later looks it up or falls back to 16384.
				stModele.NoSousFamille = CalculMapping(ContexteMetier, ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Sous_Famille, coderef, ref ClefModele);
				// AutoRFS: when mapping gave no number, the code searches for the sub-family of an
				// article already holding this barcode, to feed a pending mapping instruction.
				if (_InfoImportation[OptionImportion.AutoRFS].TBool == TBool.True)
				{
					Nullable<Int64> no_rfs = stModele.NoSousFamille.No;
					if (!no_rfs.HasValue)
					{
						string reqfindsf = "";
						// With RechercheModele, the condition comes from RetourWhere, which
						// receives gencod by ref and may change it. Otherwise the barcode is
						// matched in the code table, with quotes doubled, plus the condition from
						// ConditionCode.RetourWhereArticle.
						if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
						{
							reqfindsf = string.Format(
@"SELECT distinct m.no_sous_famille FROM article AS a 
LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) 
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) 
LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) 
LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) 
LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) 
LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) 
LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) 
WHERE {0}", _RModele.RetourWhere(ContexteMetier, ref gencod, true));
						}
						else
						{
							reqfindsf = string.Format(
@"SELECT distinct m.no_sous_famille FROM code AS c 
LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) 
LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille ) 
LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) 
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) 
WHERE c.code = '{0}' AND {1}", gencod.Replace("'", "''"), DalvaFen.ConditionCode.RetourWhereArticle("c"));
						}

						// SQLReader without a callback returns a single value, cast here to a
						// nullable number. No row leaves result empty and nothing happens.
						Nullable<Int64> result = (Nullable<Int64>)ContexteMetier.SQLReader(reqfindsf);
						if (result.HasValue)
						{
							if (_DicInstruction.ContainsKey(coderef))
							{
								RepGestionBase.Replication.Field fsf = _DicInstruction[coderef].Fields.ReturnObject("no_sous_famille");
								if (fsf != null)
								{
									// Field values are compared as text, so a pending instruction
									// holding another sub-family only raises a warning and keeps
									// its value.
									if (fsf.Value != result.ToString())
									{
										_IExtracteur.Warning(string.Format("AutoMappage différent pour Rfs : {0}", coderef));
									}
								}
								else
								{
									_DicInstruction[coderef].Fields.Add(new Field("no_sous_famille", result));
									_IExtracteur.Message(string.Format("AutoMappage Rfs : {0}", coderef));
								}
							}
						}
					}
				}
			}
			else
			{
				// Neither RFSPolaris nor a code: the line has no sub-family and is rejected.
				throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Sous-Famille") });
			}
			// Brand, season and collection fall back to the numbers given to the constructor;
			// store, size grid name and country have no fallback.
			stModele.NoMarque = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Marque, ref ClefModele, _No_Marque);
			// Season, grid name, collection and country receive ClefCritMod, which starts as null,
			// instead of ClefModele, so they do not enter the model key.
			stModele.NoSaison = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Saison, ref ClefCritMod, _No_Saison);
			stModele.NoMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref ClefModele);
			stModele.NoGrilleTaille = ExtractChampNoInterne(ContexteMetier, ChampDImportation.NomGrilleTaille, ref ClefCritMod);
			stModele.NoCollection = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Collection, ref ClefCritMod, _No_Collection);
	
			// Categories and levels fall back to 16384 and, like brand and store, are passed
			// ClefModele.
			stModele.NoCategorie1 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie1, ref ClefModele, 16384);
			stModele.NoCategorie2 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie2, ref ClefModele, 16384);
			stModele.NoCategorie3 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie3, ref ClefModele, 16384);
			stModele.NoCategorie4 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie4, ref ClefModele, 16384);
			stModele.NoNiveau1 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau1, ref ClefModele, 16384);
			stModele.NoNiveau2 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau2, ref ClefModele, 16384);
			stModele.NoNiveau3 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau3, ref ClefModele, 16384);
			stModele.NoNiveau4 = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau4, ref ClefModele, 16384);
			stModele.NoPays = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Pays, ref ClefCritMod);
			// Same TBool test on Donnee as the price division further down.
			if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
			{
				stModele.Ecotaxe = stModele.Ecotaxe / coeffdividepv;
			}

			// First line wins: on a later line with the same key, stModele switches to the stored
			// entry, so only the sizes below are merged.
			if (!_DicListeModele.ContainsKey(ClefModele))
			{
				_DicListeModele.Add(ClefModele, stModele);
			}
			else
			{
				stModele = _DicListeModele[ClefModele];
			}
			
			// Grid key: the code with quotes doubled, then "-" plus the control of each of brand,
			// categories 1-4 and sub-family whose Crontrole option is False. Example: code AB,
			// CrontroleMarque False with control M1 and the other options True gives "AB-M1".
			clegrille = stModele.Code_Modele.Replace("'", "''");
			if (_InfoImportation[OptionImportion.CrontroleMarque].TBool == TBool.False)
			{
				clegrille += "-" + stModele.NoMarque.Control;
			}
			if (_InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
			{
				clegrille += "-" + stModele.NoCategorie1.Control;
			}
			if (_InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
			{
				clegrille += "-" + stModele.NoCategorie2.Control;
			}
			if (_InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
			{
				clegrille += "-" + stModele.NoCategorie3.Control;
			}
			if (_InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
			{
				clegrille += "-" + stModele.NoCategorie4.Control;
			}
			if (_InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
			{
				clegrille += "-" + clefRFS;
			}
			// The model keeps the key as built, which is also the key of its grid in _DicGrille.
			stModele.clegrille = clegrille;
			// A grid is created once per key. no_rfs is copied only when _AModifier accepts the
			// sub-family number; otherwise Enregistrement resolves it.
			if (!_DicGrille.ContainsKey(clegrille))
			{
				_DicGrille.Add(clegrille, new StuctureGrille());
				_DicGrille[clegrille].clegrille = clegrille;
				_DicGrille[clegrille].RFS_Original = clefRFS;
				_DicGrille[clegrille].LibelleRFS = classificationli;
				_DicGrille[clegrille].Count = 1;
				if(_AModifier(stModele.NoSousFamille.No))
				{
					_DicGrille[clegrille].no_rfs = Convert.ToInt64(stModele.NoSousFamille.No);
				}
			}
			else
			{
				// Later lines only raise the count; RFS_Original and LibelleRFS stay those of the
				// first line.
				_DicGrille[clegrille].Count++;
			}

			// A line with neither barcode registers its model and grid but adds no size.
			if (gencod != "")
			{
				// The first line of a barcode builds the size; a repeat goes to the DoubleLigne
				// branch.
				if (!stModele.Tailles.ContainsKey(gencod))
				{
					structureTaille strtaille = new structureTaille();

					var infotaille = _InfoImportation[ChampDImportation.Taille];
					if (infotaille.Actif)
					{
						string pathora = "";
						// When CodeTaille is False, the field is the label, passed through
						// ALaBonneTaille for libtaille.libelle. When it is True, the field is a
						// size code, resolved by _CalculLabel in ref_taille.code_taille.
						if (_InfoImportation[OptionImportion.CodeTaille].TBool == TBool.False)
						{
							strtaille.Taille = ContexteMetier.ALaBonneTaille(infotaille.Champ, "libtaille", "libelle"); 
						}
						else if (infotaille.Champ != "")
						{
							string codegrille = "";
							// With an active Code_Grille field, the lookup code is grid code,
							// dash, size code, e.g. "G1-38"; otherwise it is the size code alone.
							var champGroup = _InfoImportation[ChampDImportation.Code_Grille];
							if(champGroup.Actif)
							{
								codegrille = champGroup.Champ + "-" + infotaille.Champ;
							}
							else
							{
								codegrille = infotaille.Champ;
							}
							strtaille.Taille = _CalculLabel(ContexteMetier, ContexteMetier.ALaBonneTaille(codegrille, "libtaille", "libelle"), _ErrTaille, _RTaille, ref _OpenTaille, ref strtaille.Taille, "ref_taille", "code_taille", LoadResources.LoadPack.Translate("Le code taille ({0}) n'est pas défini"), ref pathora);
						}
						// An empty result, or an inactive size field below, falls back to the
						// translated "tu" label.
						if (strtaille.Taille == "")
						{
							strtaille.Taille = ContexteMetier.ALaBonneTaille(LoadResources.LoadPack.Translate("tu"), "libtaille", "libelle");
						}
					}
					else
					{
						strtaille.Taille = ContexteMetier.ALaBonneTaille(LoadResources.LoadPack.Translate("tu"), "libtaille", "libelle");
					}
					// The grid stores the label lower-cased, while strtaille.Taille keeps the
					// file's case until CreationModele or DispoModele lowers it.
					_DicGrille[clegrille].AddTaille(strtaille.Taille);
					
					strtaille.Gencod = gencod;
					strtaille.GencodBis = gencodbis;
					// A price field that is active but unreadable is set to 0, with an error
					// message naming the model. An inactive field leaves the decimal default 0.
					var infopca = _InfoImportation[ChampDImportation.PA];
					if (infopca.Actif)
					{
						try
						{
							strtaille.PCF = infopca.ChampNumeric;
						}
						catch
						{
							strtaille.PCF = 0;
							MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix d'achats catalogue pour le modèle : {0}", stModele.Code_Modele));
						}
					}
					var infopcar = _InfoImportation[ChampDImportation.PA_Reel];
					if (infopcar.Actif)
					{
						try
						{
							strtaille.PA_Reel = infopcar.ChampNumeric;
						}
						catch
						{
							strtaille.PA_Reel = 0;
							MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix d'achats réel pour le modèle : {0}", stModele.Code_Modele));
						}
					}
					else
					{
						// Without a real purchase price field, PA_Reel copies PCF as read; the
						// division below then applies to both.
						strtaille.PA_Reel = strtaille.PCF;
					}
					var infopv = _InfoImportation[ChampDImportation.PV];
					if (infopv.Actif)
					{
						try
						{
							strtaille.Pv = infopv.ChampNumeric;
						}
						catch
						{
							strtaille.Pv = 0;
							MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix de ventes pour le modèle : {0}", stModele.Code_Modele));
						}
					}
					var infopvht = _InfoImportation[ChampDImportation.PVHT];
					if (infopvht.Actif)
					{
						try
						{
							strtaille.PvHT = infopvht.ChampNumeric;
						}
						catch
						{
							strtaille.PvHT = 0;
							MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix de ventes HT pour le modèle : {0}", stModele.Code_Modele));
						}
					}
					// Example with TypeDePrix on: PV 2500 and PVHT 0 are read as 25.00 and 0, then
					// the fill below sets PvHT to 25.00.
					if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
					{
						strtaille.PCF = strtaille.PCF / coeffdividepv;
						strtaille.PA_Reel = strtaille.PA_Reel / coeffdividepv;
						strtaille.Pv = strtaille.Pv / coeffdividepv;
						strtaille.PvHT = strtaille.PvHT / coeffdividepv;
					}
					// When only one of the two sale prices is given, it is copied to the other.
					// Both at 0 stay 0, and CreationModele reports that later.
					if(strtaille.Pv == 0 && strtaille.PvHT != 0)
					{
						strtaille.Pv = strtaille.PvHT;
					}
					else if (strtaille.PvHT == 0 && strtaille.Pv != 0)
					{
						strtaille.PvHT = strtaille.Pv;
					}

					// An unreadable stock alert becomes 0 without a message.
					var stockalert = _InfoImportation[ChampDImportation.StockAlert];
					if (stockalert.Actif)
					{
						try
						{
							strtaille.StockA = stockalert.ChampInt;
						}
						catch
						{
							strtaille.StockA = 0;
						}
					}

					var infotypedipo = _InfoImportation[ChampDImportation.TypeDispo];
					var infostkfourn = _InfoImportation[ChampDImportation.StockFounisseur];
					var infodatedipo = _InfoImportation[ChampDImportation.DateDispo];
					var infotypedispopack = _InfoImportation[ChampDImportation.TypeDispoPack];
					var infodatedipopack = _InfoImportation[ChampDImportation.DateDispoPack];
					var infodatemep = _InfoImportation[ChampDImportation.DateMEP];
					// When its field is inactive, VracTaille is true, the same as the field
					// initialiser.
					if (_InfoImportation[ChampDImportation.VracTaille].Actif)
					{
						strtaille.VracTaille = _InfoImportation[ChampDImportation.VracTaille].ChampBool;
					}
					else
					{
						strtaille.VracTaille = true;
					}
					// An inactive availability type keeps the -1 cast, the same as the field
					// initialisers.
					if (infotypedipo.Actif)
					{
						strtaille.TypeDispo = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)infotypedipo.ChampInt;
					}
					else
					{
						strtaille.TypeDispo = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)(-1);
					}
					if (infotypedispopack.Actif)
					{
						strtaille.TypeDispoPack = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)infotypedispopack.ChampInt;
					}
					else
					{
						strtaille.TypeDispoPack = (ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo)(-1);
					}
					if (infostkfourn.Actif)
					{
						strtaille.StockFourn = infostkfourn.ChampInt;
					}

					// Dates are parsed with DeFormatDate and the TypeDate option only when the
					// field is active and non-empty; otherwise they stay null.
					if (infodatedipo.Actif && infodatedipo.Champ != "")
					{
						strtaille.DateDispo = DeFormatDate(infodatedipo.Champ, OptionImportion.TypeDate);
					}
					if (infodatedipopack.Actif && infodatedipopack.Champ != "")
					{
						strtaille.DateDispoPack = DeFormatDate(infodatedipopack.Champ, OptionImportion.TypeDate);
					}
					if (infodatemep.Actif && infodatemep.Champ != "")
					{
						strtaille.DateMEP = DeFormatDate(infodatemep.Champ, OptionImportion.TypeDate);
					}
					stModele.Tailles.Add(gencod, strtaille);
				}
				else
				{
					// Prix différent pour la taille
					if ((TBool)_InfoImportation[OptionImportion.DoubleLigne].Donnee == TBool.True)
					{
						structureTaille taille = stModele.Tailles[gencod];
						switch (Cpt)
						{
							case 0:
								var infopca = _InfoImportation[ChampDImportation.PA];
								if (infopca.Actif)
								{
									taille.PCF = infopca.ChampNumeric;
									taille.PA_Reel = infopca.ChampNumeric;
								}
								if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
								{
									taille.PCF = taille.PCF / coeffdividepv;
									taille.PA_Reel = taille.PA_Reel / coeffdividepv;
								}
								break;
							case 1:
								
								var infopv = _InfoImportation[ChampDImportation.PV];
								if (infopv.Actif)
								{
									taille.Pv = infopv.ChampNumeric;
								}
								if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
								{
									taille.Pv = taille.Pv / coeffdividepv;
								}
								break;
						}
					}
					else
					{
						// Without DoubleLigne the repeat is only logged at debug level, and the
						// first line's values stay.
						MessageDebug(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Runs once every line has gone through Import. It fills grid sub-families, optionally
		/// clusters grids, matches and writes each model, and finally queues the control file.
		/// </summary>
		protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier)
		{
			ProgressInit(ContexteMetier, _DicListeModele.Count, true);
			IExtracteur.Message(LoadResources.LoadPack.Translate("Vérification et importation des modèles"));
			// Caches RFS_Original to its number, so each code is looked up once per run and grids
			// sharing a code reuse it.
			Dictionary<string, long> dicRFSCorespondance = new Dictionary<string, long>();
			Dictionary<string, long> magasinCritmodexistant = new Dictionary<string, long>();

			#region Récupère les RFS department
			// Only grids whose sub-family Import could not settle are handled here.
			foreach (StuctureGrille strgrille in _DicGrille.Values)
			{
				if (!strgrille.no_rfs.HasValue)
				{
					if (dicRFSCorespondance.ContainsKey(strgrille.RFS_Original))
					{
						strgrille.no_rfs = dicRFSCorespondance[strgrille.RFS_Original];
						continue;
					}
					Nullable<Int64> nosousfamille = null;
					// The database lookup runs only without RFSPolaris and with a non-empty code.
					// _RSousFamille is a format string taking the quote-doubled code and
					// NoMappageReferencier.
					if (_InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.False)
					{
						if (strgrille.RFS_Original != "")
						{
							nosousfamille = (Nullable<Int64>)ContexteMetier.SQLReader(string.Format(_RSousFamille, strgrille.RFS_Original.Replace("'", "''"), NoMappageReferencier));
							
						}
					}
					// A number _AModifier rejects, or no lookup at all, gives 16384.
					if (_AModifier(nosousfamille))
					{
						strgrille.no_rfs = Convert.ToInt64(nosousfamille);
					}
					else
					{
						strgrille.no_rfs = 16384;
					}
						

					dicRFSCorespondance.Add(strgrille.RFS_Original, strgrille.no_rfs.Value);
				}
			}
			#endregion

			#region Groupe Grille
			// Grid clustering runs only when the GroupeTaille regex is set.
			if (_InfoImportation[OptionImportion.GroupeTaille].String != "")
			{
				List<StuctureGrille> ListGrilles = new List<StuctureGrille>();
				ListGrilles.AddRange(_DicGrille.Values);
				// Sorts by descending label count: grids with 3, 8 and 5 labels come as 8, 5, 3,
				// so the largest grid of a group opens its first cluster.
				ListGrilles.Sort((StuctureGrille x, StuctureGrille y) =>
				{
					return -x.Tailles.Count.CompareTo(y.Tailles.Count);
				});
				// The first map sends a group name to its clusters; the second sends a sub-family
				// number to its classification t_coderef, read once per number.
				Dictionary<string, List<groupegrilles>> dicgroupegrille = new Dictionary<string, List<groupegrilles>>();
				Dictionary<Int64, string> dicgrilletailles = new Dictionary<Int64, string>();
				foreach (StuctureGrille grille in ListGrilles)
				{
					if (!grille.no_rfs.HasValue)
					{
						grille.no_rfs = 16384;
					}
					if (!dicgrilletailles.ContainsKey(grille.no_rfs.Value))
					{
						string groupeclassi = (string)ContexteMetier.SQLReader(string.Format("SELECT t_coderef FROM classification where no_classification = {0}", grille.no_rfs)); 
						dicgrilletailles.Add(grille.no_rfs.Value, groupeclassi);
					}
					string valclass = dicgrilletailles[grille.no_rfs.Value];
					// The group name comes from the GroupeTaille regex. A grid with no group keeps
					// "" in groupeclassification and is not clustered.
					string groupetaille = getGroupeTaille(valclass);
					grille.groupeclassification = groupetaille;

					if(groupetaille == "")
						continue;
					
					// The first grid of a group opens its first cluster with a copy of its labels.
					if (!dicgroupegrille.ContainsKey(groupetaille))
					{
						dicgroupegrille.Add(groupetaille, new List<groupegrilles>());
						groupegrilles grltaiil = new groupegrilles();
						grltaiil.Tailles.AddRange(grille.Tailles);
						dicgroupegrille[groupetaille].Add(grltaiil);
						continue;
					}
					// The group's grid name comes from the LibelleRFS of the first grid reaching
					// this point, which is the group's second grid. A group with one grid gets no
					// entry, and GetNomGrille then falls back to "Groupe" naming.
					if (!_DiclibelleGrille.ContainsKey(groupetaille))
					{
						_DiclibelleGrille.Add(groupetaille, getLibelleGrilleRFS(grille.LibelleRFS));
					}
					// A grid starts a new cluster only when no existing cluster already holds all
					// its labels (score 1); otherwise nothing changes.
					float matching = 0;
					foreach (groupegrilles grillegrp in dicgroupegrille[groupetaille])
					{
						matching = grillegrp.Compare(grille.Tailles);
						if (matching == 1)
							break;
					}
					if (matching != 1)
					{
						var grpche = new groupegrilles();
						grpche.Tailles.AddRange(grille.Tailles);
						dicgroupegrille[groupetaille].Add(grpche);
					}
				}
				// Merge pass per group. The cluster at position cpt-1 absorbs every later cluster
				// scoring at least 0.5 against it, growing as it goes. After removals the same
				// position is tried again, and cpt moves on only when nothing was absorbed. The
				// loop stops once no cluster lies after position cpt-1.
				foreach (KeyValuePair<string, List<groupegrilles>> kpgrille in dicgroupegrille)
				{
					int cpt = 1;
					bool test = false;
					do {
						test = false;
						List<groupegrilles> delcompare = new List<groupegrilles>();
						if (kpgrille.Value.Count > cpt)
						{
							groupegrilles ggrl = kpgrille.Value[cpt - 1];

							for (int i = cpt; i < kpgrille.Value.Count; i++)
							{
								// Example: A {38,40,42,44} and B {40,42} both have flag true and
								// both of B's labels are in A, so the score is 1 and B is merged
								// into A and removed. C {s,m} has flag false, scores 0 and stays.
								if (ggrl.Compare(kpgrille.Value[i].Tailles) >= 0.5f)
								{
									delcompare.Add(kpgrille.Value[i]);
									ggrl.Add(kpgrille.Value[i].Tailles);
								}
							}
							foreach (groupegrilles dgrll in delcompare)
							{
								kpgrille.Value.Remove(dgrll);
							}
							test = true;
							if (delcompare.Count == 0)
								cpt++;
						}

					} while (test);
				}
				foreach (KeyValuePair<string, List<groupegrilles>> kpgrille in dicgroupegrille)
				{
					foreach (groupegrilles g in kpgrille.Value)
					{
						// A cluster reaching NombreMaxTaille labels is reported and left without a
						// grid.
						if (g.Tailles.Count >= ContexteMetier.UserParams.LocalComportement.NombreMaxTaille)
						{
							MessageErr(string.Format("Une grille de taille groupé commporte trop de taille {0}", StringSQL.GenerationINCote( g.Tailles)));
							continue;
						}
						// The group name becomes both the grid's groupeclassification and part of
						// its name. No sub-family is passed, so GestionTaille goes straight to the
						// ranked search and creates or completes a grid for the cluster's labels.
						g.No_Grille_Taille = GestionTaille(ContexteMetier, g.No_Grille_Taille, g.Tailles, string.Format("Goupe de taille {0}", kpgrille.Key), StringSQL.GenerationINCote(g.Tailles), kpgrille.Key, null);
					}
				}
			}
			#endregion
			// Models are copied while the progress bar advances and cancellation is checked, then
			// sorted by descending size count. Grids created or completed for larger models are
			// therefore in the database when smaller models are matched.
			List<StuctureModele> ListModele = new List<StuctureModele>();
			foreach (StuctureModele strModele in _DicListeModele.Values)
			{
				ContexteMetier.ProgressTraitment.CancelCheck();
				ListModele.Add(strModele);
				ContexteMetier.IncProgress(1);
			}
			ListModele.Sort((StuctureModele x, StuctureModele y) =>
			{
				return -x.Tailles.Count.CompareTo(y.Tailles.Count);
			});
			foreach (StuctureModele strModele in ListModele)
			{
				RechercheExistant(ContexteMetier, strModele);
			}
			// In graphical mode, imported models are removed, leaving in DicListeModele only those
			// RechercheExistant did not import.
			if (IExtracteur.Graphique)
			{
				List<string> ListCleSupp = new List<string>();
				foreach (KeyValuePair<string, StuctureModele> strmode in _DicListeModele)
				{
					if (strmode.Value.DejaImporter)
					{
						ListCleSupp.Add(strmode.Key);
					}
				}
				foreach(string cle in ListCleSupp)
				{
					_DicListeModele.Remove(cle);
				}
			}
			// Queues the control file built by AddControlFile at high priority.
			ContexteMetier.SendToReplicateur(AddControlFile(), RepPriorities.High, JobTypes.Automatique, null);
			IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des modèles en automatique terminé"));
		}

		/// <summary>
		/// Returns the value of the named group "groupeclassification" from the last match where it
		/// is non-empty, or "". Example: pattern "^(?&lt;groupeclassification&gt;[A-Z]+)" on
		/// "HOM12" gives "HOM". A pattern without that group gives "", because Groups looked up by
		/// an unknown name returns an unmatched group with an empty Value.
		/// </summary>
		private string getGroupeTaille(string coderef)
		{
			string groupetaille = "";
			Regex regexvalue = new Regex(_InfoImportation[OptionImportion.GroupeTaille].String);
			Dictionary<int, string> valeurregex = new Dictionary<int, string>();
			if (regexvalue.IsMatch(coderef))
			{
				foreach (Match mach in regexvalue.Matches(coderef))
				{
					GroupCollection valreg = mach.Groups;
					string title = string.Format("groupeclassification");
					if (valreg[title].Value != "")
					{
						groupetaille = valreg[title].Value;
					}
				}
			}
			return groupetaille;
		}

		/// <summary>
		/// Same scan, using the named group "libellegrille" and the ConstructionLibelleGrille
		/// pattern, over the joined classification labels.
		/// </summary>
		private string getLibelleGrilleRFS(string libelleRFS)
		{
			string nomgrille = "";
			Regex regexvalue = new Regex(_InfoImportation[OptionImportion.ConstructionLibelleGrille].String);
			Dictionary<int, string> valeurregex = new Dictionary<int, string>();
			if (regexvalue.IsMatch(libelleRFS))
			{
				foreach (Match mach in regexvalue.Matches(libelleRFS))
				{
					GroupCollection valreg = mach.Groups;
					string title = string.Format("libellegrille");
					if (valreg[title].Value != "")
					{
						nomgrille = valreg[title].Value;
					}
				}
			}
			return nomgrille;
		}
		/// <summary>
		/// Finds the stored model for one file model and loads stored values into it. It then does
		/// nothing, refreshes availability only, updates, creates, or leaves the model for manual
		/// entry. Force lets a model with no missing mandatory field be created even when
		/// SaisieManuel is on.
		/// </summary>
		public void RechercheExistant(ContexteMetier ContexteMetier, StuctureModele stModele, bool Force = false)
		{
			List<string> ListGencod = new List<string>();
			// Collects each size's barcode, and its secondary barcode when non-empty, for the SQL
			// IN lists.
			foreach (structureTaille strTaille in stModele.Tailles.Values)
			{
				if (ListGencod.IndexOf(strTaille.Gencod) < 1)
				{
					ListGencod.Add(strTaille.Gencod);
				}
				if (strTaille.GencodBis != "" && ListGencod.IndexOf(strTaille.GencodBis) < 1)
				{
					ListGencod.Add(strTaille.GencodBis);
				}
			}
			List<long> ListCritmod = null;
			// Without RechercheModele, the critmods holding these barcodes are looked up with the
			// code type chosen from CodePolaris and CodeBizarre. With it, the list stays empty and
			// the search by model code below runs.
			if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.False)
			{
				TTypeDeCode typecode = TTypeDeCode.Automatique;
				if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
				{
					typecode = TTypeDeCode.Interne;
				}
				else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
				{
					typecode = TTypeDeCode.Bizarre;
				}
				ListCritmod = ContexteMetier.SqlList<long>(string.Format("SELECT DISTINCT cc.no_critmod FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE co.code IN({0}) AND co.type = '{1}'", StringSQL.GenerationINCote(ListGencod), (int)typecode));
			}
			else
			{
				ListCritmod = new List<long>();
			}

			bool ModifModele = false;
			var stockAlert = _InfoImportation[ChampDImportation.StockAlert];
			// One critmod: stored values are loaded. If every barcode is already in place in every
			// store, nothing changed and the stock alert field is inactive, only availability is
			// refreshed and the method stops here.
			if (ListCritmod.Count == 1)
			{
				ModifModele = _ControleModification(ListCritmod[0], ContexteMetier, stModele);
				
				if (_ControlGencod(ContexteMetier, ListGencod, stModele) && !ModifModele && !stockAlert.Actif)
				{
					if (stModele.No_CritMod.HasValue && stModele.No_CritMod.HasValue)
					{
						DispoModele(ContexteMetier, stModele, GetGrilles(ContexteMetier));
					}
					return;
				}
			}
			else if (ListCritmod.Count > 1)
			{
				// Several critmods share the barcodes, so the model is reported and skipped.
				MessageErr(LoadResources.LoadPack.StringFormat("Critère en double sur la lecture par gencod : ({0}) ", stModele.CodageModele));
				return;
			}
			else
			{
				// No critmod by barcode: search by model code, adding brand, categories and
				// sub-family only where the value passes _AModifier and the matching Crontrole
				// option is False. This mirrors the grid key built in Import.
				string reqwhere = string.Format("m.code_modele = '{0}'", stModele.Code_Modele.Replace("'", "''"));
				if (_AModifier(stModele.NoMarque.No) && _InfoImportation[OptionImportion.CrontroleMarque].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.No_Marque = '{0}'", stModele.NoMarque.No);
				}
				if (_AModifier(stModele.NoCategorie1.No) && _InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.no_categorie1 = '{0}'", stModele.NoCategorie1.No);
				}
				if (_AModifier(stModele.NoCategorie2.No) && _InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.no_categorie2 = '{0}'", stModele.NoCategorie2.No);
				}
				if (_AModifier(stModele.NoCategorie3.No) && _InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.no_categorie3 = '{0}'", stModele.NoCategorie3.No);
				}
				if (_AModifier(stModele.NoCategorie4.No) && _InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.no_categorie4 = '{0}'", stModele.NoCategorie4.No);
				}
				if (_AModifier(stModele.NoSousFamille.No) && _InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
				{
					reqwhere += string.Format(" AND m.no_sous_famille = '{0}'", stModele.NoSousFamille.No);
				}
				Nullable<Int64> No_Categorie1 = null;
				Nullable<Int64> No_Categorie2 = null;
				Nullable<Int64> No_Categorie3 = null;
				Nullable<Int64> No_Categorie4 = null;
				Nullable<Int64> No_Sous_Famille = null;
				Nullable<Int64> No_Modele = null;
				string Libelle = "";
				Nullable<Int64> No_Grille_Taille = null;
				int nombremodele = 0;

				// Every row is counted but only the first is kept. With ForceModele off, the
				// stored categories, sub-family and label replace the file's. The model number and
				// grid of that row are taken in either mode.
				ContexteMetier.SQLReader(string.Format("SELECT m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_modele, m.libelle, m.no_grille_taille FROM modele AS m WHERE {0}", reqwhere),
				delegate(SQLReaderResult data)
				{
					nombremodele++;
					if (nombremodele == 1)
					{
						No_Categorie1 = data.DataReader.GetInt64(0);
						No_Categorie2 = data.DataReader.GetInt64(1);
						No_Categorie3 = data.DataReader.GetInt64(2);
						No_Categorie4 = data.DataReader.GetInt64(3);
						No_Sous_Famille = data.DataReader.GetInt64(4);
						No_Modele = data.DataReader.GetInt64(5);
						Libelle = data.DataReader.GetString(6);
						No_Grille_Taille = data.DataReader.GetInt64(7);
					}
					else
					{
						return;
					}
					if (nombremodele == 1)
					{
						if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
						{
							stModele.NoCategorie1 = new StructNo(No_Categorie1);
							stModele.NoCategorie2 = new StructNo(No_Categorie2);
							stModele.NoCategorie3 = new StructNo(No_Categorie3);
							stModele.NoCategorie4 = new StructNo(No_Categorie4);
							stModele.NoSousFamille = new StructNo(No_Sous_Famille);
							stModele.LibelleModele = Libelle;
						}
						stModele.No_Modele = No_Modele;
						stModele.NoGrilleTaille = new StructNo(No_Grille_Taille);
					}
				});
				// Exactly one model: its critmods are searched, filtered on level labels where the
				// CrontroleNiv options are False. A second matching critmod throws inside the
				// reader callback.
				if (nombremodele == 1)
				{
					StringBuilder reqcritmod = new StringBuilder();
					reqcritmod.AppendFormat("SELECT c.no_critmod, c.no_saison, c.no_collection, c.libelle, c.tag, c.zonage FROM critmod AS c "
					+ " LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1)"
					+ " LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2)"
					+ " LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3)"
					+ " LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4)"
					+ " WHERE c.no_modele = '{0}'", stModele.No_Modele);
					if (_InfoImportation[OptionImportion.CrontroleNiv1].TBool == TBool.False)
					{
						reqcritmod.AppendFormat(" AND n1.libelle = '{0}' ", stModele.NoNiveau1.Control.Replace("'", "''"));
					}
					if (_InfoImportation[OptionImportion.CrontroleNiv2].TBool == TBool.False)
					{
						reqcritmod.AppendFormat(" AND n2.libelle = '{0}' ", stModele.NoNiveau2.Control.Replace("'", "''"));
					}
					if (_InfoImportation[OptionImportion.CrontroleNiv3].TBool == TBool.False)
					{
						reqcritmod.AppendFormat(" AND n3.libelle = '{0}' ", stModele.NoNiveau3.Control.Replace("'", "''"));
					}
					if (_InfoImportation[OptionImportion.CrontroleNiv4].TBool == TBool.False)
					{
						reqcritmod.AppendFormat(" AND n4.libelle = '{0}' ", stModele.NoNiveau4.Control.Replace("'", "''"));
					}

					int nombreCritere = 0;
					ContexteMetier.SQLReader(reqcritmod.ToString(), 
					delegate(SQLReaderResult data)
					{
						nombreCritere++;
						stModele.No_CritMod = data.DataReader.GetInt64(0);
						if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
						{
							stModele.NoSaison = new StructNo(data.DataReader.GetInt64(1));
							stModele.NoCollection = new StructNo(data.DataReader.GetInt64(2));
							stModele.LibelleCritere = data.DataReader.GetString(3);
							stModele.TagCritere = data.DataReader.GetString(4);
							stModele.ZoneCritmod = data.DataReader.GetString(5);
						}
						if (nombreCritere > 1)
						{
							throw new FENBEZO_Exception(16777325);
						}
					});


					// One critmod found: the same decision as in the barcode path, except that
					// availability is not refreshed on return.
					if (nombreCritere == 1)
					{
						ModifModele = _ControleModification(stModele.No_CritMod.Value, ContexteMetier, stModele);
						if (_ControlGencod(ContexteMetier, ListGencod, stModele) && !ModifModele && !stockAlert.Actif)
						{
							return;
						}
					}
					else if (nombreCritere > 1)
					{
						MessageErr(LoadResources.LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", stModele.CodageModele));
						return;
					}
				}
				else if (nombremodele > 1)
				{
					// Several stored models match the code and filters, so the model is reported
					// and skipped.
					MessageErr(LoadResources.LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", stModele.CodageModele));
					return;
				}
			}
			// Counts the mandatory classification fields (LocalComportement U* set to 1) whose
			// value _AModifier rejects. Any such field blocks creation of a new critmod.
			int nbsaisie = 0;
			if (Parametre.CurrentUser.Params.LocalComportement.USous_Famille == 1 && !_AModifier(stModele.NoSousFamille.No))
			{
				nbsaisie++;
			}
			if (Parametre.CurrentUser.Params.LocalComportement.UCategorie1 == 1 && !_AModifier(stModele.NoCategorie1.No))
			{
				nbsaisie++;
			}
			if (Parametre.CurrentUser.Params.LocalComportement.UCategorie2 == 1 && !_AModifier(stModele.NoCategorie2.No))
			{
				nbsaisie++;
			}
			if (Parametre.CurrentUser.Params.LocalComportement.UCategorie3 == 1 && !_AModifier(stModele.NoCategorie3.No))
			{
				nbsaisie++;
			}
			if (Parametre.CurrentUser.Params.LocalComportement.UCategorie4 == 1 && !_AModifier(stModele.NoCategorie4.No))
			{
				nbsaisie++;
			}

			// Resolves photos before the write. The search repeats only while no sequence is
			// linked and no photo has been loaded.
			_CalculPhoto(ContexteMetier, stModele);
			
			// A stored model on sub-family 16384 is not rewritten when its ref_rfs_modele code
			// differs from the file's sub-family control.
			if ((Nullable<Int64>)stModele.NoSousFamille.No == 16384 && stModele.No_Modele.HasValue)
			{
				string code_rfs = "";
				ContexteMetier.SQLReader(string.Format(@"SELECT code_sous_famille
FROM  ref_rfs_modele 
LEFT JOIN ref_sous_famille USING(no_ref_sous_famille)
WHERE no_modele = '{0}' and code_sous_famille is not null", stModele.No_Modele), 
					delegate(SQLReaderResult data)
					{
						code_rfs = data.DataReader.GetString(0).Trim();
					});
				if (code_rfs != "" && code_rfs != stModele.NoSousFamille.Control)
				{
					MessageErr(LoadResources.LoadPack.StringFormat("Le modèle {0} n'est pas dans la même sous-famille. Il ne peut être recréé", stModele.CodageModele));
					return;
				}
			}
			// An existing critmod is always written and marked imported once CreationModele
			// returns. Otherwise creation needs no missing mandatory field, plus either
			// SaisieManuel off or Force. Any other model stays unimported.
			if (stModele.No_CritMod.HasValue)
			{
				CreationModele(ContexteMetier, stModele, ModifModele);
				stModele.DejaImporter = true;
				return;
			}
			else if(nbsaisie == 0 && _InfoImportation[OptionImportion.SaisieManuel].TBool == TBool.False)
			{
				CreationModele(ContexteMetier, stModele, ModifModele);
			}
			else if (nbsaisie == 0 && Force)
			{
				CreationModele(ContexteMetier, stModele, ModifModele);
			}
		}
		/// <summary>
		/// Contrôle si il y a une modification
		/// </summary>
		/// <param name="no_critmod"></param>
		/// <param name="ContexteMetier"></param>
		/// <param name="stModele"></param>
		/// <returns></returns>
		private bool _ControleModification(long no_critmod, ContexteMetier ContexteMetier, StuctureModele stModele)
		{
			// Reads the critmod together with its model, country and levels. With ForceModele off,
			// the stored values overwrite the file's and no change flag is set here. With it on,
			// file and stored values are compared into ModifModele and ModifCritmod. The colis
			// grid and photos are then checked, and the result is true when ModifModele,
			// ModifPhoto or ModifCritmod is set.
			bool isnull = false;
			Nullable<long> nocolisgrille = null;
			ContexteMetier.SQLReader(string.Format("SELECT c.no_collection, c.no_saison, c.libelle, m.code_modele, m.libelle, m.no_sous_famille, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, n1.libelle "
			+ ", n2.libelle, n3.libelle, n4.libelle, m.no_grille_taille, c.pm, m.no_modele, c.no_critmod, c.no_sequencephoto, c.tag, c.vrac, c.no_colisgrille, m.encombrement, m.poids, m.volume, m.ecotaxeht, c.zonage"
			+ ", m.zonage, m.codedouane, m.no_pays, polaris_unaccent(COALESCE(p.pays, '')) || polaris_unaccent(COALESCE(', ' || NULLIF(p.province, ''), '')), c.no_niveau1, c.no_niveau2, c.no_niveau3, c.no_niveau4 "
			+ "FROM critmod AS c "
			+ "LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) "
			+ "LEFT JOIN pays as p USING(no_pays) "
			+ "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) "
			+ "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) "
			+ "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) "
			+ "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) "
			+ "WHERE c.no_critmod = '{0}'", no_critmod),
			delegate(SQLReaderResult data)
			{
				if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
				{
					stModele.NoCollection = new StructNo(data.DataReader.GetInt64(0));
					stModele.NoSaison = new StructNo(data.DataReader.GetInt64(1));
					stModele.LibelleCritere = data.DataReader.GetString(2);
					stModele.TagCritere = data.DataReader.GetString(19);
					stModele.Code_Modele = data.DataReader.GetString(3);
					stModele.LibelleModele = data.DataReader.GetString(4);
					stModele.NoSousFamille = new StructNo(data.DataReader.GetInt64(5));
					stModele.NoCategorie1 = new StructNo(data.DataReader.GetInt64(6));
					stModele.NoCategorie2 = new StructNo(data.DataReader.GetInt64(7));
					stModele.NoCategorie3 = new StructNo(data.DataReader.GetInt64(8));
					stModele.NoCategorie4 = new StructNo(data.DataReader.GetInt64(9));
					stModele.NoNiveau1 = new StructNo(data.DataReader.GetString(10), data.DataReader.GetInt64(31));
					stModele.NoNiveau2 = new StructNo(data.DataReader.GetString(11), data.DataReader.GetInt64(32));
					stModele.NoNiveau3 = new StructNo(data.DataReader.GetString(12), data.DataReader.GetInt64(33));
					stModele.NoNiveau4 = new StructNo(data.DataReader.GetString(13), data.DataReader.GetInt64(34));
					stModele.Vrac = data.DataReader.GetBoolean(20);
					stModele.Indices = data.DataReader.GetString(22);
					stModele.Poids = data.DataReader.GetInt32(23);
					// Column 24 (m.volume) is read as an int array in the order length, width,
					// height. A null value leaves the three dimensions null.
					int[] taille = null;
					if (!data.DataReader.IsDBNull(24))
					{
						taille = (int[])data.DataReader.GetValue(24);
					}
					if (taille != null)
					{
						stModele.Longueurs = Convert.ToInt32(taille[0]);
						stModele.Largeurs = Convert.ToInt32(taille[1]);
						stModele.Hauteurs = Convert.ToInt32(taille[2]);
					}
					else
					{
						stModele.Longueurs = null;
						stModele.Largeurs = null;
						stModele.Hauteurs = null;
					}
					if (!data.DataReader.IsDBNull(25))
					{
						stModele.Ecotaxe = data.DataReader.GetDecimal(25);
					}
					else
					{
						stModele.Ecotaxe = 0;
					}
					// A critmod that already has a photo sequence drops the file's photo path.
					if (!data.DataReader.IsDBNull(18))
					{
						stModele.CheminDeLaPhoto = "";
					}
					stModele.ZoneCritmod = data.DataReader.GetString(26);
					stModele.ZoneModele = data.DataReader.GetString(27);
					stModele.CodeDouane = data.DataReader.GetString(28);
					// The query builds the country label as the unaccented country, plus ",
					// province" when a province is set.
					if (!data.DataReader.IsDBNull(29))
						stModele.NoPays = new StructNo(data.DataReader.GetString(30), data.DataReader.GetInt64(29));
				}
				else
				{
					// Model-level comparison: the customs code ignores case, while the other texts
					// must match exactly.
					if(
						stModele.Code_Modele == data.DataReader.GetString(3) &&
						stModele.LibelleModele == data.DataReader.GetString(4) &&
						stModele.NoSousFamille.No == data.DataReader.GetInt64(5) &&
						stModele.NoCategorie1.No == data.DataReader.GetInt64(6) &&
						stModele.NoCategorie2.No == data.DataReader.GetInt64(7) &&
						stModele.NoCategorie3.No == data.DataReader.GetInt64(8) &&
						stModele.NoCategorie4.No == data.DataReader.GetInt64(9) &&
						stModele.ZoneModele == data.DataReader.GetString(27) &&
						String.Compare(stModele.CodeDouane, data.DataReader.GetString(28), true) == 0
						)
					{
						stModele.ModifModele = false;
					}
					else
					{
						stModele.ModifModele = true;
					}
					// A stored country that differs from the file's also marks the model changed;
					// a stored null country is not compared.
					if (!data.DataReader.IsDBNull(29))
					{
						if (stModele.NoPays.No != data.DataReader.GetInt64(29))
						{
							stModele.ModifModele = true;
						}
					}
					// A null stored volume counts as {0,0,0}, which matches file dimensions read
					// with their default of 0.
					int[] taille = null;
					if (!data.DataReader.IsDBNull(24))
					{
						taille = (int[])data.DataReader.GetValue(24);
					}
					else
					{
						taille = new int[3];
					}
					if(
						stModele.LibelleCritere == data.DataReader.GetString(2) &&
						stModele.TagCritere == data.DataReader.GetString(19) &&
						stModele.NoCollection.No == data.DataReader.GetInt64(0) &&
						stModele.NoSaison.No == data.DataReader.GetInt64(1) &&
						stModele.NoNiveau1.Control == data.DataReader.GetString(10) &&
						stModele.NoNiveau2.Control == data.DataReader.GetString(11) &&
						stModele.NoNiveau3.Control == data.DataReader.GetString(12) &&
						stModele.NoNiveau4.Control == data.DataReader.GetString(13) &&
						stModele.NoNiveau1.No == data.DataReader.GetInt64(31) &&
						stModele.NoNiveau2.No == data.DataReader.GetInt64(32) &&
						stModele.NoNiveau3.No == data.DataReader.GetInt64(33) &&
						stModele.NoNiveau4.No == data.DataReader.GetInt64(34) &&
						stModele.Vrac == data.DataReader.GetBoolean(20) &&
						stModele.Indices == data.DataReader.GetString(22) &&
						stModele.Poids == data.DataReader.GetInt32(23) &&
						stModele.ZoneCritmod == data.DataReader.GetString(26))
					{
						stModele.ModifCritmod = false;
					}
					else
					{
						stModele.ModifCritmod = true;
					}
					// The dimensions can only raise the flag. It stays false only if the critmod
					// fields matched and all three dimensions are equal.
					if (taille != null)
					{
						if (
						!stModele.ModifCritmod &&
						stModele.Longueurs == Convert.ToInt32(taille[0]) &&
						stModele.Largeurs == Convert.ToInt32(taille[1]) &&
						stModele.Hauteurs == Convert.ToInt32(taille[2])
						)
						{
							stModele.ModifCritmod = false;
						}
						else
						{
							stModele.ModifCritmod = true;
						}

					}

					// With an ecotaxe field, the stored amount (null read as 0) is compared.
					// Without one, the stored amount is copied into the model so that
					// CreationModele writes it back.
					if (_InfoImportation[ChampDImportation.ecotaxe].Actif)
					{
						decimal ecotaxe = 0;
						if (!data.DataReader.IsDBNull(25))
						{
							ecotaxe = data.DataReader.GetDecimal(25);
						}
						if (!stModele.ModifModele && ecotaxe == stModele.Ecotaxe)
						{
							stModele.ModifModele = false;
						}
						else
						{
							stModele.ModifModele = true;
						}
					}
					else
					{
						decimal ecotaxe = 0;
						if (!data.DataReader.IsDBNull(25))
						{
							ecotaxe = data.DataReader.GetDecimal(25);
						}
						stModele.Ecotaxe = ecotaxe;
					}
				}
					
				// In either mode, the stored grid, per-size price flag, numbers and photo sequence
				// are taken from the row.
				isnull = data.DataReader.IsDBNull(21);
				nocolisgrille = data.DataReader.GetInt64(21);
				stModele.NoGrilleTaille = new StructNo(data.DataReader.GetInt64(14));
				stModele.Pm = data.DataReader.GetBoolean(15);
				stModele.No_Modele = data.DataReader.GetInt64(16);
				stModele.No_CritMod = data.DataReader.GetInt64(17);
				if (!data.DataReader.IsDBNull(18))
				{
					stModele.No_SequencePhoto = data.DataReader.GetInt64(18);
				}
				else
				{
					stModele.No_SequencePhoto = null;
				}
			});
			// The file's colis label is resolved to a number; an empty or unknown label gives
			// null.
			if (stModele.NomGrilleCollis != "")
			{
				ralrifen_GestionStock.Metier.BaseSetup.MetierColis colisgrille = ralrifen_GestionStock.Metier.BaseSetup.MetierColis.LoadFromColisGrilleLibelle(ContexteMetier, stModele.NomGrilleCollis);
				Nullable<long> val = colisgrille.GetColisGrilleNoColisGrille();
				if (val.HasValue)
				{
					stModele.No_ColisGrille = colisgrille.GetColisGrilleNoColisGrille();
				}

				else
				{
					stModele.No_ColisGrille = null;
				}
			}
			else
			{
				stModele.No_ColisGrille = null;
			}

			// The colis grid raises ModifCritmod when a stored one is set and differs, or when
			// none is stored and the file names one.
			if (!stModele.ModifCritmod)
			{
				if (!isnull && ((Nullable<long>)stModele.No_ColisGrille != nocolisgrille))
				{
					stModele.ModifCritmod = true;
				}
				else if(isnull && stModele.No_ColisGrille.HasValue)
				{
					stModele.ModifCritmod = true;
				}
			}
			else
			{
				stModele.ModifCritmod = true;
			}

			// After the comparison the model carries the stored colis number; CreationModele
			// resolves the file's label again when writing.
			if(!isnull)
			{
				stModele.No_ColisGrille = nocolisgrille;
			}
			else
			{
				stModele.No_ColisGrille = null;
			}
			
			// Photos are resolved now that No_CritMod and No_SequencePhoto are known, so
			// ModifPhoto is current before the result is built.
			_CalculPhoto(ContexteMetier, stModele);
			return stModele.ModifModele || stModele.ModifPhoto || stModele.ModifCritmod;
		}

		/// <summary>
		/// Recherche les images
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="stModele"></param>
		private void _CalculPhoto(ContexteMetier ContexteMetier, StuctureModele stModele)
		{
			
			// Loads the model's photos once, from file paths, URLs, or the JSON lookup when
			// PhotoGarant is on. It then sets ModifPhoto by comparing them with the critmod's
			// stored sequence. Nothing runs when a sequence is already linked or photos are
			// already loaded.
			if (stModele.No_SequencePhoto == null && stModele.Photos.Count == 0)
			{

				// No photo path and no lookup: there is nothing to load, and ModifPhoto is left as
				// it is.
				if (stModele.CheminDeLaPhoto == "" && _InfoImportation[OptionImportion.PhotoGarant].TBool == TBool.False)
				{
					return;
				}
				// Trailing slashes of the base folder are replaced by one "/", so C:\img\ gives
				// C:\img/. An empty option gives "", and paths are then used as given.
				string cheminphoto = _InfoImportation[OptionImportion.CheminPhotos].String.TrimEnd(new char[] { '\\', '/' }) + "/";
				if (cheminphoto == "/")
				{
					cheminphoto = "";
				}
				// The photo field may list several paths, split with the SeparateurPhoto option.
				List<string> ListChemin = fenroLix.EDI.LecteurFile.AvSplit(stModele.CheminDeLaPhoto, (TSeparateur)_InfoImportation[OptionImportion.SeparateurPhoto].Donnee);

				//si c'est la photoapis
				if (_InfoImportation[OptionImportion.PhotoGarant].TBool == TBool.True)
				{
					// The lookup URL is the CheminPhotos option plus the size's barcode, or plus
					// the photo field when it is set. A JSON answer replaces the path list with up
					// to nine preview URLs.
					foreach (KeyValuePair<string, structureTaille> Gencod in stModele.Tailles)
					{
						string urlinfo = _InfoImportation[OptionImportion.CheminPhotos].String.Trim();
						if (stModele.CheminDeLaPhoto == "")
						{
							urlinfo += Gencod.Value.Gencod;
						}
						else
						{
							urlinfo += stModele.CheminDeLaPhoto;
						}
						try
						{
							
						
							WebClient reqwb = new WebClient();
							using (Stream stream = reqwb.OpenRead(urlinfo))
							{
								DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(RecherPhotoWeb));
								RecherPhotoWeb resulweb = ser.ReadObject(stream) as RecherPhotoWeb;
								if (resulweb != null)
								{
									ListChemin.Clear();
									AddPhoto(resulweb.result.P1, ListChemin); 
									AddPhoto(resulweb.result.P2, ListChemin);
									AddPhoto(resulweb.result.P3, ListChemin);
									AddPhoto(resulweb.result.P4, ListChemin);
									AddPhoto(resulweb.result.P5, ListChemin);
									AddPhoto(resulweb.result.P6, ListChemin);
									AddPhoto(resulweb.result.P7, ListChemin);
									AddPhoto(resulweb.result.P8, ListChemin);
									AddPhoto(resulweb.result.P9, ListChemin);
								}
							}
							if(ListChemin.Count == 1)
							{
								string cheminprinc = ListChemin[0];
								int indcheminprinc = cheminprinc.IndexOf("-");
								if(indcheminprinc >= 0)
								{
									string cheminninit = cheminprinc.Substring(0, indcheminprinc + 1);
									string cheminfin = cheminprinc.Substring(indcheminprinc+3, cheminprinc.Length - indcheminprinc - 3);
									int debuti = Convert.ToInt32(cheminprinc.Substring(indcheminprinc + 1, 2));
									ListChemin.Clear();
									for(int i = debuti; i < 31; i++)
										ListChemin.Add(string.Format("{0}{1:d02}{2}",cheminninit, i, cheminfin));	
									for (int i = 1; i < debuti; i++)
										ListChemin.Add(string.Format("{0}{1:d02}{2}",cheminninit, i, cheminfin));	
										

								}
							}
						}
						catch(Exception ex)
						{
							MessageErr("Erreur de lecture de web : " + ex.ToString());
						}
						// Stops at the first size whose lookup left any path. When the photo field
						// is set, the first size is enough, since every size builds the same URL.
						if (ListChemin.Count > 0)
						{
							break;
						}
						//si la photo est directement trouvé pas la peine de vérifié les  autres
						if (stModele.CheminDeLaPhoto != "")
						{
							break;
						}
					}
				}

				// Each path becomes an image. URLs go through the cache folder and a download;
				// other paths are read from disk under the base folder. A path that fails is
				// skipped silently.
				foreach (string cheminGarant in ListChemin)
				{
					Image image = null;
					string chemin = cheminphoto + cheminGarant;
					//test si c'est du web
					if (cheminGarant.IndexOf("http://") == 0 || cheminGarant.IndexOf("https://") == 0 || cheminGarant.IndexOf("ftp://") == 0 || cheminGarant.IndexOf("ftps://") == 0)
					{
						Uri urihttp = new Uri(cheminGarant);
						chemin = _Chemindetravail + "/" + stModele.Code_Modele + "-" + new FileInfo(urihttp.LocalPath).Name;
						if (!_DansDossierTravail(chemin))
						{
							continue;
						}
						// A cached file that no longer loads is deleted and downloaded again.
						if (File.Exists(chemin))
						{
							try
							{
								image = Image.FromFile(chemin);
							}
							catch
							{
								image = null;
								File.Delete(chemin);
							}
						}
						if (image == null)
						{
							HttpWebRequest request;
							try
							{
								request = WebRequest.Create(cheminGarant) as HttpWebRequest;
							}
							catch (NotSupportedException)
							{
								// No request kind for the scheme (ftps): the download below
								// could not be made either.
								continue;
							}
							// Redirects are not followed, so any answer other than 200 OK skips
							// this photo. An ftp photo has no HTTP answer to check.
							if (request != null)
							{
								request.AllowAutoRedirect = false; 
								try
								{
									using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
									{
										if (response.StatusCode != HttpStatusCode.OK)
											continue;
									}
								}
								catch (WebException)
								{
									continue;
								}
							}
							// A failed download, a missing file after the download, or a file that
							// is not an image each skip the path.
							WebClient reqwb = new WebClient();
							try
							{
								reqwb.DownloadFile(cheminGarant, chemin);
							}
							catch
							{
								continue;
							}
							if (!File.Exists(chemin))
							{
								continue;
							}
							
							try
							{
								image = Image.FromFile(chemin);
							}
							catch
							{
								continue;
							}
						}
					}
					// Reached with no image only for non-web paths, which are read from the base
					// folder plus the path.
					if (image == null)
					{
						if (!File.Exists(chemin))
						{
							continue;
						}
						try
						{
							image = Image.FromFile(chemin);
						}
						catch
						{
							continue;
						}
					}
					if (image != null)
					{
						_Photo _photo = new _Photo();
						_photo.NamePhoto = chemin;
						try
						{
							// The image is re-encoded in the format GetImageFormat derives from
							// the path. Disposing it in finally releases the file even when
							// encoding throws.
							_photo.PhotoBytes = LoadResources.LoadPack.HiResSaveImg(image, norroZo.Utilitaire.MetierSequencePhoto.GetImageFormat(chemin), null);
						}
						finally
						{
							image.Dispose();
						}
						// Hex MD5 of the encoded bytes, compared with photo.md5 of the stored
						// sequence.
						_photo.Md5 = IOLicence.Md5Hash.HexaHash(_photo.PhotoBytes);
						stModele.Photos.Add(_photo);
						continue;
					}
				}
				
				// on vérifie la compatibilité des séquences
				if (stModele.No_CritMod.HasValue)
				{ 
					// Existing critmod: each stored photo is compared by index with the loaded
					// list. A missing index, another hash or another byte size marks ModifPhoto.
					// test stays true when the critmod has no stored photo, which also marks it.
					bool test = true;
					StringBuilder req = new StringBuilder();
					req.Append("SELECT p.md5, p.size, lsp.index ");
					req.Append("FROM sequencephoto AS sp ");
					req.Append("LEFT JOIN listesequencephoto AS lsp ON(lsp.no_sequencephoto = sp.no_sequencephoto) ");
					req.Append("LEFT JOIN photo AS p ON(lsp.no_photo = p.no_photo) ");
					req.AppendFormat("WHERE sp.no_sequencephoto IN(SELECT no_sequencephoto FROM critmod WHERE no_critmod = '{0}') ", stModele.No_CritMod);
					req.Append("ORDER BY lsp.index");
					ContexteMetier.SQLReader(req.ToString(), 
						delegate(SQLReaderResult data)
						{
							test = false;
							string md5 = data.DataReader.GetString(0);
							int size = data.DataReader.GetInt32(1);
							int index = data.DataReader.GetInt32(2);
							// This return only ends the current row's callback; later rows are
							// still read.
							if (index >= stModele.Photos.Count)
							{
								stModele.ModifPhoto = true;
								return;
							}
							if (stModele.Photos[index].Md5 != md5 || stModele.Photos[index].PhotoBytes.Length != size)
							{
								stModele.ModifPhoto = true;
								return;
							}
						});
					if (test)
					{
						stModele.ModifPhoto = true;
						return;
					}
				}
				else
				{
					// A new critmod always gets ModifPhoto, so CreationModele sets the sequence,
					// or clears it when no photo was loaded.
					stModele.ModifPhoto = true;
				}
			}
		}

		/// <summary>
		/// True only when the full path lies inside the work folder. The separator appended to the
		/// folder keeps a sibling such as "import-photo2\x.jpg" from passing as inside
		/// "import-photo". The comparison ignores case, and a path GetFullPath rejects gives false.
		/// </summary>
		private bool _DansDossierTravail(string chemin)
		{
			try
			{
				string dossier = Path.GetFullPath(_Chemindetravail).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				return Path.GetFullPath(chemin).StartsWith(dossier, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}

		private void AddPhoto(PhotoWeb p1, List<string> list)
		{
			if(p1 != null)
				list.Add("http://" + p1.img_preview_zoom.Replace("\\", ""));
		}

		/// <summary>
		/// vérifie si tous les gencods sont dans le bon critmod
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="listegencod"></param>
		/// <param name="stModele"></param>
		/// <returns></returns>
		private bool _ControlGencod(ContexteMetier ContexteMetier, List<string> listegencod, StuctureModele stModele)
		{
			// Decides whether the model is fully in place: each barcode must exist with the chosen
			// code type, on this critmod, with the same label, and with an article in every store.
			// The result is also stored in DejaImporter. The stores are the model's own store or
			// all constructor stores, and an empty list throws.
			string magasins = "";
			if (stModele.NoMagasin.No.HasValue)
			{
				magasins = stModele.NoMagasin.No.ToString();
			}
			else
			{
				magasins = StringSQL.GenerationIN(_ListMagasin);
			}

			if(magasins == "")
				throw new FENBEZO_Exception(16777326);

			// Code type: CodePolaris gives Interne, else CodeBizarre gives Bizarre, else
			// CodeDoublon gives DoublonSupport; otherwise it is Automatique.
			TTypeDeCode typecode = TTypeDeCode.Automatique;
			if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
			{
				typecode = TTypeDeCode.Interne;
			}
			else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
			{
				typecode = TTypeDeCode.Bizarre;
			}
			else if(_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)
			{
				typecode = TTypeDeCode.DoublonSupport;
			}
			// With CodeDoublon, a barcode found on another critmod is not an error; its row is
			// counted and otherwise ignored.
			bool espacedoublonsupport = _InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True;
			Dictionary<string,int> enregistrement = new Dictionary<string,int>();
			int erreur = 0;
			// Returns one row per code, critmod link and store article. The LEFT JOIN on article
			// gives a null no_article when a store has no article for that critmod and label.
			ContexteMetier.SQLReader(string.Format("SELECT co.code, cc.no_libtaille, lt.libelle, a.no_article, cc.no_critmod FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin IN({2})) WHERE co.code IN({0}) AND co.type = '{1}'", 
				StringSQL.GenerationINCote(listegencod), (int)typecode, magasins), 
			delegate(SQLReaderResult data)
			{
				string gencod = data.DataReader.GetString(0).Trim();
				if (stModele.Tailles.ContainsKey(gencod))
				{
					if (!enregistrement.ContainsKey(gencod))
						enregistrement.Add(gencod, 0);
					enregistrement[gencod]++;
					if(data.DataReader.IsDBNull(3))
						erreur++;

					// The stored label and the file label are compared exactly, case included.
					if (data.DataReader.GetString(2) != stModele.Tailles[data.DataReader.GetString(0).Trim()].Taille)
						erreur++;

					if (data.DataReader.GetInt64(4) != stModele.No_CritMod)
					{
						if (espacedoublonsupport)
							return;
						erreur++;
					}
				}
			});
			// Each barcode needs as many rows as _ListMagasin has stores: with two stores, a
			// barcode with one article row counts as an error.
			foreach (int vall in enregistrement.Values)
			{
				if (vall != _ListMagasin.Count)
					erreur++;
			}
			// True only when every listed barcode was seen and no error was counted.
			stModele.DejaImporter = enregistrement.Count == listegencod.Count && erreur == 0;
			if (stModele.DejaImporter)
				return true;
			return false;
		}

		private Nullable<Int64> GestionTaille(ContexteMetier ContexteMetier, Nullable<Int64> No_Grille_Taille, List<string> listetaille, string codeagemodele, string codagegrille, string groupedetaille, Nullable<Int64> no_rfs)
		{
			// Returns the number of a grid holding every label in listetaille, or null after
			// logging why. A known grid is checked and completed if needed. Otherwise the
			// sub-family's grid is tried, then the best-ranked grid of the same group, which is
			// used, completed or replaced by a new grid. The group name is compared trimmed and
			// lower-cased.
			groupedetaille = groupedetaille.Trim().ToLower();
			
			if (No_Grille_Taille.HasValue)
			{
				Int64 cpt = 0;
				Int64 maxtaille = 0;
				// cpt counts the listed labels found on this grid within the same group; maxtaille
				// counts its usable labels, leaving out '.', '?', '' and quarantined ones.
				ContexteMetier.SQLReader(string.Format("SELECT count(*), (SELECT count(*) FROM libtaille as lt LEFT JOIN grille_taille as gt USING(no_grille_taille) WHERE lt.no_grille_taille = {0} AND lt.libelle <> '.'  AND lt.libelle <> '?' AND lt.libelle <> '' AND lt.quarantaine = 0 and COALESCE(gt.groupeclassification, '') = '{2}') FROM libtaille as lt1 LEFT JOIN grille_taille as gt1 USING(no_grille_taille) WHERE lt1.no_grille_taille = {0} and lt1.libelle IN({1}) and COALESCE(gt1.groupeclassification, '') = '{2}'",
					No_Grille_Taille, StringSQL.GenerationINCote(listetaille), groupedetaille.Replace("'", "''")),
					delegate(SQLReaderResult data)
					{
						cpt = data.DataReader.GetInt64(0);
						maxtaille = data.DataReader.GetInt64(1);
					});
				
				
				// Not every label is on the grid. With CreerGrille False, the grid is completed
				// while it holds fewer than NombreMaxTaille labels; otherwise the model gets no
				// grid.
				if (cpt != listetaille.Count)
				{
					if (_InfoImportation[OptionImportion.CreerGrille].TBool == TBool.False)
					{
						if (maxtaille < ContexteMetier.UserParams.LocalComportement.NombreMaxTaille)
						{
							MetierGrilleTaille mgt = MetierGrilleTaille.LoadFromGrilleTaille(ContexteMetier, No_Grille_Taille.Value);
							if (mgt.GetGrilleTailleLibelle() == "")
							{
								// A grid without a name is named "Grille", the current date and
								// time and the counter before completion.
								mgt.SetGrilleTailleLibelle("Grille " + DateTime.Now.ToString() + " " + (_CptNomTaille++).ToString());
							}
							try
							{
								mgt.CompleteGrille(ContexteMetier, listetaille, IExtracteur.GetLog());
							}
							catch (Exception ex)
							{
								MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, ex.ToString(), codagegrille));
								return null;
							}
						}
						else
						{
							MessageErr(LoadResources.LoadPack.StringFormat("Erreur grille impossible de la compléter : {0} : {1}", codeagemodele, codagegrille));
							return null;
						}
					}
					else
					{
						MessageErr(LoadResources.LoadPack.StringFormat("Grille incomplète : {0} : {1}", codeagemodele, codagegrille));
						return null;
					}
				}
			}
			else
			{
				

				// With a sub-family other than 16384, its grid is tried first and accepted when at
				// least as many of the labels are found on it as were listed.
				if (no_rfs.HasValue && (Nullable<Int64>)no_rfs != 16384)
				{
					Int64 no_gt = 0;
					Int64 cpttaille = 0;
					// Rows are grouped per grid; when several grids match, the last row read wins.
					ContexteMetier.SQLReader(string.Format("SELECT count(*), libtaille.no_grille_taille FROM libtaille LEFT JOIN sous_famille USING(no_grille_taille) WHERE no_sous_famille = {0} AND libtaille.quarantaine = 0 and libtaille.libelle IN({1}) GROUP BY libtaille.no_grille_taille", no_rfs,
					StringSQL.GenerationINCote(listetaille), groupedetaille),
					delegate(SQLReaderResult data)
					{
						no_gt = data.DataReader.GetInt64(1);
						cpttaille = data.DataReader.GetInt64(0);
					});
					if (cpttaille >= listetaille.Count)
					{
						No_Grille_Taille = no_gt;
					}
				}
				if (!No_Grille_Taille.HasValue)
				{
					Int64 cpt = 0;
					Int64 maxtaille = 0;
					Int64 no_grille_taille = 0;
					// Ranks every non-quarantined grid of the same group that holds any listed
					// label: most matches first, then smallest distance, then the SDIV ratio, then
					// fewest usable labels, then lowest number; only the top row is kept. distance
					// is the absolute sum of +1 for an odd ordre and -1 for an even one over the
					// matched labels, so ordre 1, 2, 3 gives 1. The ratio is SDIV of the non-digit
					// characters of all labels by those of the matched labels, or of total by
					// digit characters when the matched labels are all digits.
					ContexteMetier.SQLReader(string.Format(@"SELECT no_grille_taille, cpt, tmax, distance, CASE WHEN cptl2 - cptnum2 <> 0 THEN SDIV( cptl-cptnum, cptl2 - cptnum2 ) ELSE SDIV(cptl,cptnum) END , cptl2 , cptnum2, cptl,cptnum, cptl-cptnum
FROM
(
SELECT gt.no_grille_taille, count(*) as cpt,
(
SELECT count(*)
FROM libtaille as t
WHERE t.no_grille_taille = gt.no_grille_taille AND libelle <> '.' AND libelle <> '?' AND libelle <> '' AND quarantaine = 0
) as tmax,
ABS(SUM(((ordre & 1) * 2) - 1)) as distance
,
(
SELECT COALESCE(SUM(CASE WHEN l in ( '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' ) then 1 ELSE 0 END), 0) FROM (SELECT regexp_split_to_table(t1.libelle, '') as l FROM libtaille as t1 
WHERE t1.no_grille_taille = gt.no_grille_taille) as t 
) as cptnum
,
(
SELECT SUM(length(t2.libelle))  FROM libtaille as t2 WHERE t2.no_grille_taille = gt.no_grille_taille 
) as cptl,
(
SELECT COALESCE(SUM(CASE WHEN l in ( '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' ) then 1 ELSE 0 END), 0) FROM (SELECT regexp_split_to_table(t1.libelle, '') as l FROM libtaille as t1 
WHERE t1.no_grille_taille = gt.no_grille_taille and t1.libelle IN({0}) ) as t 
) as cptnum2
,
(
SELECT SUM(length(t2.libelle))  FROM libtaille as t2 WHERE t2.no_grille_taille = gt.no_grille_taille and t2.libelle IN({0})
) as cptl2

FROM libtaille as s
LEFT JOIN grille_taille as gt USING(no_grille_taille)
WHERE s.libelle IN({0}) and COALESCE(gt.groupeclassification, '') = '{1}' AND s.quarantaine = 0 and gt.quarantaine = 0
GROUP BY gt.no_grille_taille
) as gtaille
ORDER BY cpt desc, distance asc,  CASE WHEN cptl2 - cptnum2 <> 0 THEN SDIV( cptl-cptnum, cptl2 - cptnum2 ) ELSE SDIV(cptl,cptnum) END  asc, tmax asc, no_grille_taille asc LIMIT 1",
						StringSQL.GenerationINCote(listetaille), groupedetaille.Replace("'", "''")),
					delegate(SQLReaderResult data)
					{
						no_grille_taille = data.DataReader.GetInt64(0);
						cpt = data.DataReader.GetInt64(1);
						maxtaille = data.DataReader.GetInt64(2);
					});

					if (_InfoImportation[OptionImportion.CreerGrille].TBool == TBool.False)
					{
						// With CreerGrille False, an empty label list ends with an error.
						if (listetaille.Count == 0)
						{
							MessageErr(LoadResources.LoadPack.StringFormat("Aucune taille de trouvée : {0} : {1}", codeagemodele, codagegrille));
							return null;
						}
						// A new grid is built when nothing matched, or when at most half the
						// labels matched and more than two are missing. Example: 6 labels with 3
						// matched gives 3 <= 3 and 3 missing, so a new grid; 4 labels with 2
						// matched leaves only 2 missing, so the best grid is completed instead.
						if (cpt == 0 || (cpt <= (listetaille.Count / 2D) && listetaille.Count - cpt > 2))
						{
							MetierGrilleTaille mgt = new MetierGrilleTaille(ContexteMetier.UserParams);
							mgt.SetGrilleTailleLibelle(GetNomGrille(ContexteMetier, groupedetaille, ref _CptNomTaille));
							mgt.SetGrilleTailleGroupeClassification(groupedetaille);
							try
							{
								mgt.CompleteGrille(ContexteMetier, listetaille, IExtracteur.GetLog());
								no_grille_taille = mgt.GetGrilleTailleNoGrilleTaille();
							}
							catch (Exception ex)
							{
								MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, ex.ToString(), codagegrille));
							}

						}
						else if (cpt != listetaille.Count)
						{
							// Partial match: the best grid is completed while it holds fewer than
							// NombreMaxTaille labels; otherwise a new grid is built for the
							// labels.
							if (no_grille_taille != 0 && maxtaille < ContexteMetier.UserParams.LocalComportement.NombreMaxTaille)
							{
								MetierGrilleTaille mgt = MetierGrilleTaille.LoadFromGrilleTaille(ContexteMetier, no_grille_taille.ToString());
								if (mgt.GetGrilleTailleLibelle() == "")
								{
									mgt.SetGrilleTailleLibelle(GetNomGrille(ContexteMetier, groupedetaille, ref _CptNomTaille));
								}
								try
								{
									mgt.CompleteGrille(ContexteMetier, listetaille, IExtracteur.GetLog());
								}
								catch (Exception ex)
								{
									MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, ex.ToString(), codagegrille));
								}
							}
							else
							{
								MetierGrilleTaille mgt = new MetierGrilleTaille(ContexteMetier.UserParams);
								mgt.SetGrilleTailleLibelle(GetNomGrille(ContexteMetier, groupedetaille, ref _CptNomTaille));
								mgt.SetGrilleTailleGroupeClassification(groupedetaille);
								try
								{
									mgt.CompleteGrille(ContexteMetier, listetaille, IExtracteur.GetLog());
									no_grille_taille = mgt.GetGrilleTailleNoGrilleTaille();
								}
								catch (Exception ex)
								{
									MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, ex.ToString(), codagegrille));
								}
							}
						}
						// A failed creation leaves 0 and returns null; a failed completion keeps
						// the existing grid number.
						if (no_grille_taille == 0)
						{
							return null;
						}
					}
					else if (no_grille_taille == 0)
					{
						// With CreerGrille True, the best grid is taken as it is, even when it
						// matches only partly; only the absence of any candidate is an error.
						MessageErr(LoadResources.LoadPack.StringFormat("Grille introuvable : {0} : {1}", codeagemodele, codagegrille));
						return null;
					}
					No_Grille_Taille = no_grille_taille;
				}
			}
			return No_Grille_Taille;
		}

		/// <summary>
		/// No group gives "Grille &lt;now&gt; &lt;n&gt;"; a group with a regex-derived name gives
		/// that name; otherwise the result is "Groupe &lt;group&gt;". Each call uses one counter
		/// value, so group "hom" without a name and counter 4 gives "Groupe hom &lt;now&gt; 4".
		/// </summary>
		private string GetNomGrille(ContexteMetier ContexteMetier, string GroupeClassification, ref int cptNomTaille)
		{
			if (GroupeClassification == "")
			{
				return "Grille " + DateTime.Now.ToString() + " " + (cptNomTaille++).ToString();
			}
			if (_DiclibelleGrille.ContainsKey(GroupeClassification) && _DiclibelleGrille[GroupeClassification] != "")
			{
				return _DiclibelleGrille[GroupeClassification] + " " + DateTime.Now.ToString() + " " + (cptNomTaille++).ToString();
			}
			return "Groupe " + GroupeClassification + " " + DateTime.Now.ToString() + " " + (cptNomTaille++).ToString();
		}

		/// <summary>
		/// Loads every non-quarantined grid with its non-quarantined labels other than '.' and '?',
		/// in ordre, keyed by grid and then by trimmed lower-case label. A duplicate label keeps
		/// its first row, and the data is read anew on each call.
		/// </summary>
		private Dictionary<Nullable<Int64>, Dictionary<string, _ITaille>> GetGrilles(ContexteMetier ContexteMetier)
		{
			Dictionary<Nullable<Int64>, Dictionary<string, _ITaille>> listGrille = new Dictionary<Nullable<long>, Dictionary<string, _ITaille>>();
			ContexteMetier.SQLReader("SELECT lt.libelle, lt.ordre, lt.no_grille_taille, lt.no_libtaille, g.libelle \r\n"
			+ "FROM libtaille AS lt\r\n"
			+ "LEFT JOIN grille_taille AS g ON(g.no_grille_taille = lt.no_grille_taille)\r\n"
			+ "WHERE g.quarantaine = 0 and lt.quarantaine = 0 AND lt.libelle <> '.' AND lt.libelle <> '?'\r\n"
			+ "ORDER BY lt.no_grille_taille, lt.ordre",
			delegate(SQLReaderResult data)
			{
				Dictionary<string, _ITaille> dictaille = null;
				Int64 no_grille_taille = data.DataReader.GetInt64(2);
				if (listGrille.ContainsKey(no_grille_taille))
				{
					dictaille = listGrille[no_grille_taille];
				}
				else
				{
					dictaille = new Dictionary<string, _ITaille>();
					listGrille.Add(no_grille_taille, dictaille);
				}
				string libelletaille = data.DataReader.GetString(0).Trim().ToLower();
				if (!dictaille.ContainsKey(libelletaille))
				{
					_ITaille t = new _ITaille();
					t.Libelle = libelletaille;
					t.Ordre = data.DataReader.GetInt32(1);
					t.No_LibTaille = data.DataReader.GetInt64(3);
					t.LibelleGrille = data.DataReader.GetString(4);
					dictaille.Add(libelletaille, t);
				}
			});
			return listGrille;
		}

		/// <summary>
		/// Writes one model. It resolves the grid, loads or creates the model and critmod, sets
		/// their fields, photos, barcodes and per-store articles, and saves everything in one
		/// transaction whose commit also records availability. ModifModele starts from the caller's
		/// comparison and is raised by any new barcode or price difference.
		/// </summary>
		public void CreationModele(ContexteMetier ContexteMetier, StuctureModele stModele, bool ModifModele)
		{
			Instructions instructions = new Instructions();
			HashSet<string> hashlibtaille = new HashSet<string>();
			List<string> ListTailleUnique = new List<string>();
			// The labels come from the grid key's shared set, not from this model alone, so every
			// model on the key is checked against the same label list.
			foreach (string libtaille in _DicGrille[stModele.clegrille].Tailles)
			{
				if (!hashlibtaille.Contains(libtaille.Trim().ToLower()))
				{
					ListTailleUnique.Add(libtaille.Trim().ToLower());
					hashlibtaille.Add(libtaille.Trim().ToLower());
				}
			}
			// GestionTaille has already logged why no grid exists, so the model is then left out
			// silently.
			stModele.NoGrilleTaille = new StructNo(GestionTaille(ContexteMetier, stModele.NoGrilleTaille.No, ListTailleUnique, stModele.CodageModele, CodageGrille(stModele), _DicGrille[stModele.clegrille].groupeclassification, _DicGrille[stModele.clegrille].no_rfs));
			if (!stModele.NoGrilleTaille.No.HasValue)
			{
				return;
			}
			Dictionary<Nullable<Int64>, Dictionary<string, _ITaille>> listGrille = GetGrilles(ContexteMetier);
			if (listGrille == null)
			{
				return;
			}
			if (!stModele.NoSousFamille.No.HasValue)
			{
				throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Sous-Famille") });
			}



			Nullable<Int64> No_Groupe_Taxe = null;
			Nullable<Int64> No_Etiquette = null;

			// Tax group and label come from the sub-family unless it is 16384. Missing values fall
			// back to the user defaults, then to the value most used among sub-families;
			// ForceEtiquette and ForceTaxe impose the defaults.
			if ((Nullable<Int64>)stModele.NoSousFamille.No != 16384)
			{
				ContexteMetier.SQLReader(string.Format("SELECT no_groupe_taxe, no_etiquette FROM sous_famille WHERE no_sous_famille = '{0}'", stModele.NoSousFamille.No),
				delegate(SQLReaderResult data)
				{
					No_Groupe_Taxe = data.DataReader.GetInt64(0);
					No_Etiquette = data.DataReader.GetInt64(1);
				});
			}

			if (No_Groupe_Taxe == null)
			{
				No_Groupe_Taxe = Parametre.CurrentUser.Params.LocalComportement.NoTaxeDefault;
				if (No_Groupe_Taxe == null)
				{
					No_Groupe_Taxe = (Nullable<Int64>)ContexteMetier.SQLReader(string.Format("SELECT no_groupe_taxe FROM (SELECT no_groupe_taxe,  count(*) as cpt FROM sous_famille WHERE no_groupe_taxe is not null GROUP BY no_groupe_taxe) As t ORDER BY cpt  desc LIMIT 1"));
				}
			}
			if (No_Etiquette == null)
			{ 
				No_Etiquette = Parametre.CurrentUser.Params.LocalComportement.NoEtiquetteDefault;
				if (No_Etiquette == null)
				{
					No_Etiquette = (Nullable<Int64>)ContexteMetier.SQLReader(string.Format("SELECT no_etiquette FROM (SELECT no_etiquette,  count(*) as cpt FROM sous_famille WHERE no_etiquette is not null GROUP BY no_etiquette) As t ORDER BY cpt  desc LIMIT 1"));
				}
			}

			if (Parametre.CurrentUser.Params.LocalComportement.ForceEtiquette)
			{
				No_Etiquette = Parametre.CurrentUser.Params.LocalComportement.NoEtiquetteDefault;
			}
			if (Parametre.CurrentUser.Params.LocalComportement.ForceTaxe)
			{
				No_Groupe_Taxe = Parametre.CurrentUser.Params.LocalComportement.NoTaxeDefault;
			}



			TypeParametre.Arrondi arrondi = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

			MetierModele.CritMod critmod = null;
			MetierModele modele = null;
			// An existing critmod is loaded; an existing model without a matching critmod gets a
			// new one; otherwise both are new.
			if (stModele.No_CritMod.HasValue)
			{
				modele = MetierModele.LoadFromCritMod(ContexteMetier, Convert.ToInt64(stModele.No_CritMod), null);
				critmod = modele.GetCritMod(Convert.ToInt64(stModele.No_CritMod));
			}
			else if (stModele.No_Modele.HasValue)
			{
				modele = MetierModele.LoadFromModeleOnly(ContexteMetier, Convert.ToInt64(stModele.No_Modele), false, null);
				critmod = modele.GetCritMod(modele.AddCritMod());
			}
			else
			{
				modele = new MetierModele();
				critmod = modele.GetCritMod(modele.AddCritMod());
			}
			// Convert.ToInt64 turns a null number into 0 before it is stored.
			modele.SetModeleGrilleTaille(Convert.ToInt64(stModele.NoGrilleTaille.No));
			modele.SetModeleSous_Famille(Convert.ToInt64(stModele.NoSousFamille.No));
			modele.SetModeleCategorie(1, Convert.ToInt64(stModele.NoCategorie1.No));
			modele.SetModeleCategorie(2, Convert.ToInt64(stModele.NoCategorie2.No));
			modele.SetModeleCategorie(3, Convert.ToInt64(stModele.NoCategorie3.No));
			modele.SetModeleCategorie(4, Convert.ToInt64(stModele.NoCategorie4.No));
			modele.SetModeleMarque(Convert.ToInt64(stModele.NoMarque.No));
			modele.SetModeleLibelle(stModele.LibelleModele);
			modele.SetModeleCode_Modele(stModele.Code_Modele);
			modele.SetModeleGroupeTaxe(Convert.ToInt64(No_Groupe_Taxe));
			modele.SetModeleEtiquette(Convert.ToInt64(No_Etiquette));
			modele.SetModeleEcoTaxe(stModele.Ecotaxe.Value);
			modele.SetModeleCodeRef(stModele.MCodeReg);
			// Zoning, here and on the critmod, changes only when the file gives a value different
			// from the stored one; an empty file value keeps the stored zoning.
			if (stModele.ZoneModele != "")
			{
				if (modele.GetModeleZonage() != stModele.ZoneModele)
				{
					modele.SetModeleZonage(stModele.ZoneModele);
				}
			}

			modele.SetModeleCodeDouane(stModele.CodeDouane);
			modele.SetModelePays(stModele.NoPays.No);
			if (stModele.Indices != "")
			{
				modele.SetModeleEncombrement(Convert.ToInt32(stModele.Indices));
			}
			if (stModele.Poids.HasValue)
			{
				modele.SetModelePoids(Convert.ToInt32(stModele.Poids), UnitePoid.Kilogramme);
			}
			if (stModele.Longueurs.HasValue && stModele.Largeurs.HasValue && stModele.Hauteurs.HasValue)
			{
				modele.SetModeleHauteur(Convert.ToInt32(stModele.Hauteurs), UniteMettre.Centimetres);
				modele.SetModeleLargeur(Convert.ToInt32(stModele.Largeurs), UniteMettre.Centimetres);
				modele.SetModeleLongueur(Convert.ToInt32(stModele.Longueurs), UniteMettre.Centimetres);
			}
			// PASurTTC: the tax part is taken out of PCF, then the P100Pa percentage applies.
			// Example: PCF 120 with taux 0.2 gives a tax part of round(24 / 1.2, 2) = 20, then
			// (120 - 20) x 50 / 100 = 50 when P100Pa is 50, so PCF and PA_Reel both become 50.
			if (_InfoImportation[OptionImportion.PASurTTC].TBool == TBool.True)
			{
				decimal valtva = (decimal)ContexteMetier.SQLReader(string.Format("SELECT taux FROM groupe_taxe LEFT JOIN taxe USING(no_groupe_taxe) LEFT JOIN tauxtaxe USING(no_taxe) WHERE no_groupe_taxe = {0} AND date_debut <= '{1}' AND date_fin >= '{1}' and ordre = 1 LIMIT 1", No_Groupe_Taxe, StringSQL.FormatSQLDate(DateTime.UtcNow)));
				foreach (structureTaille taille in stModele.Tailles.Values)
				{
					decimal pahtcalc = Math.Round((taille.PCF * valtva) / (valtva + 1), 2);
					decimal pattcalc = Math.Round((taille.PCF - pahtcalc) * (Convert.ToInt32(_InfoImportation[OptionImportion.P100Pa].Donnee) / 100M), 2);
					taille.PA_Reel = pattcalc;
					taille.PCF = pattcalc;
				}
			}

			if (stModele.ZoneCritmod != "")
			{
				if (critmod.Zonage != stModele.ZoneCritmod)
				{
					critmod.SetZonage(stModele.ZoneCritmod);
				}
			}
			critmod.SetNiveau(1, stModele.NoNiveau1.No, stModele.NoNiveau1.Control);
			critmod.SetNiveau(2, stModele.NoNiveau2.No, stModele.NoNiveau2.Control);
			critmod.SetNiveau(3, stModele.NoNiveau3.No, stModele.NoNiveau3.Control);
			critmod.SetNiveau(4, stModele.NoNiveau4.No, stModele.NoNiveau4.Control);
			critmod.SetLibelle(stModele.LibelleCritere);
			critmod.SetTag(stModele.TagCritere);
			critmod.SetCollection(Convert.ToInt64(stModele.NoCollection.No));
			critmod.SetSaison(Convert.ToInt64(stModele.NoSaison.No));
			critmod.SetPrixDif(stModele.Pm);
			critmod.SetVrac(stModele.Vrac);
			critmod.CodeRef = stModele.CCodeReg;
			if (stModele.NomGrilleCollis != "")
			{
				ralrifen_GestionStock.Metier.BaseSetup.MetierColis colisgrille = ralrifen_GestionStock.Metier.BaseSetup.MetierColis.LoadFromColisGrilleLibelle(ContexteMetier, stModele.NomGrilleCollis);
				critmod.SetNoColisGrille(colisgrille.GetColisGrilleNoColisGrille());
			}
			else
			{
				critmod.SetNoColisGrille(null);
			}



			// With ForceModele off on an existing critmod, ForceNonModification is applied to the
			// model.
			if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False && stModele.No_CritMod.HasValue)
			{ 
				modele.ForceNonModification();
			}

			// When photos changed and none was loaded, the sequence is cleared. Otherwise a new
			// sequence replacing No_SequencePhoto is saved and linked; a save error is logged and
			// the model goes on with its former sequence.
			if (stModele.ModifPhoto)
			{
				if (stModele.Photos.Count == 0)
				{
					critmod.SetNoSequencePhoto(null);
				}
				else
				{
					norroZo.Utilitaire.MetierSequencePhoto sequencephoto = new norroZo.Utilitaire.MetierSequencePhoto(ContexteMetier.UserParams);
					sequencephoto.SetOldNoSequencePhoto(stModele.No_SequencePhoto);
					foreach (_Photo ChemPhoto in stModele.Photos)
					{
						sequencephoto.AddPhoto(ChemPhoto.NamePhoto);
					}
					try
					{
						sequencephoto.Sauvegarde(ContexteMetier,true);
						critmod.SetNoSequencePhoto(sequencephoto.GetSequencePhotoNoSequencePhoto());
						_IExtracteur.Message(LoadResources.LoadPack.StringFormat("Importation photo de : {0}", stModele.CheminDeLaPhoto));
					}
					catch (Exception ex)
					{
						MessageErr(LoadResources.LoadPack.StringFormat("Erreur d'importation photo de : {0}", stModele.CheminDeLaPhoto));
						IExtracteur.WriteException(ex);
					}
				}
			}

			// -1 means no size has been compared yet; the first size only records its prices.
			decimal pa = -1;
			decimal pca = -1;
			decimal pv = -1;
			decimal pamp = -1;
			decimal pvht = -1;

			TTypeDeCode typecode = TTypeDeCode.Automatique;
			if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
			{
				typecode = TTypeDeCode.Interne;
			}
			else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
			{
				typecode = TTypeDeCode.Bizarre;
			}
			else if (_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)
			{
				typecode = TTypeDeCode.DoublonSupport;
			}

			// notCodeMove is false for Interne codes and otherwise true when the NotCodeMove
			// option is False; it is passed to AddGencod.
			bool notCodeMove = false;
			if(typecode == TTypeDeCode.Interne)
			{
				notCodeMove = false;
			}
			else
			{
				notCodeMove = _InfoImportation[OptionImportion.NotCodeMove].TBool == TBool.False;
			}

			MetierGencod gencoder = modele.AddGencod(ContexteMetier, notCodeMove, false, typecode);
			// A grid GetGrilles did not load, because it is in quarantine, stops the model before
			// any save.
			if (!listGrille.ContainsKey(stModele.NoGrilleTaille.No))
			{
				MessageErr(LoadResources.LoadPack.StringFormat("La grille de taille du modele est en quarantaine : {0}", stModele.CodageModele));
				return;
			}
			Dictionary<string, _ITaille> ListTailleGRille = listGrille[stModele.NoGrilleTaille.No];
			foreach (structureTaille taille in stModele.Tailles.Values)
			{
				// Grid keys are trimmed and lower case; a label mapped from the size codes may not be.
				taille.Taille = taille.Taille.Trim().ToLower();
				if (ListTailleGRille.ContainsKey(taille.Taille))
				{
					// A barcode containing "_auto_" asks for a generated code, which is made only
					// when the critmod has no Automatique code for this label yet. The prefix is
					// DebutGencod padded to 12 characters with '_' plus "<key>", so "200" gives
					// "200_________<key>".
					if (taille.Gencod.IndexOf("_auto_") >= 0)
					{
						long cpt = 0;
						if(ListTailleGRille[taille.Taille].No_LibTaille.HasValue  && stModele.No_CritMod.HasValue )
						{
							cpt = Convert.ToInt64(  ContexteMetier.SQLReader(string.Format("SELECT count(*) FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) WHERE cc.no_libtaille = {0} and cc.no_critmod = {1} AND c.type = {2}", ListTailleGRille[taille.Taille].No_LibTaille, stModele.No_CritMod, (int)TTypeDeCode.Automatique)) );
						}
						if(cpt == 0)
						{
							string reqpref = _InfoImportation[OptionImportion.DebutGencod].String;
							reqpref = reqpref.PadRight(12, '_') + "<key>";
							gencoder.AddGencodAutoCalcul(critmod, modele.GetTaille(Convert.ToInt64(ListTailleGRille[taille.Taille].No_LibTaille)), reqpref);
							ModifModele = true;
						}
					}
					else
					{
						// A null No_Code means the barcode is new to the database, so the model
						// must be saved.
						Nullable<long> nocode = gencoder.AddGencod(critmod, modele.GetTaille(Convert.ToInt64(ListTailleGRille[taille.Taille].No_LibTaille)), taille.Gencod).No_Code;
						if (nocode == null)
						{
							ModifModele = true;
						}
					}
					if (taille.GencodBis != "")
					{
						Nullable<long> nocode = gencoder.AddGencod(critmod, modele.GetTaille(Convert.ToInt64(ListTailleGRille[taille.Taille].No_LibTaille)), taille.GencodBis).No_Code;
						if (nocode == null)
						{
							ModifModele = true;
						}
					}
				}
				// Any price that differs from the previous size's marks per-size prices. For an
				// existing critmod this happens once and forces a save.
				if (pa != -1)
				{
					if (pa != taille.PCF || pvht != taille.PvHT || pca != taille.PA_Reel || pv != taille.Pv)
					{
						if (stModele.No_CritMod == null)
						{
							critmod.SetPrixDif(true);
							stModele.Pm = true;
						}
						else if (!critmod.Pm)
						{
							critmod.SetPrixDif(true);
							ModifModele = true;
							stModele.Pm = true;
						}
					}
				}

				pa = taille.PCF;
				pv = taille.Pv;
				pvht = taille.PvHT;
				pca = taille.PA_Reel;
			}

			// Articles go to the model's own store, or to every constructor store.
			List<StructNo> ListMagasin = new List<StructNo>();
			if (stModele.NoMagasin.No.HasValue)
			{
				ListMagasin.Add(stModele.NoMagasin);
			}
			else
			{
				foreach (long No_mag in _ListMagasin)
				{
					ListMagasin.Add(new StructNo(No_mag));
				}
			}
			bool test = false;
			foreach (StructNo strmag in ListMagasin)
			{
				Dictionary<Nullable<long>, int> dictailleexiste = new Dictionary<long?, int>();
				decimal r_pca = 0;
				decimal r_pa = 0;
				decimal r_pv = 0;
				decimal r_pamp = 0;
				decimal r_pvht = 0;
				bool testpm = false;
				// Existing critmod without per-size prices: the highest-priced stored article of
				// the store supplies the prices for new articles, and the file prices are then not
				// used.
				if (stModele.No_CritMod.HasValue )
				{
					if (!stModele.Pm)
					{
						ContexteMetier.SQLReader(string.Format("SELECT a.pa_hc, a.pa, a.pva, a.pamp, a.pvaht FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}' ORDER BY pva desc LIMIT 1", stModele.No_CritMod, strmag.No),
						delegate(SQLReaderResult data)
						{
							testpm = true;
							r_pca = data.DataReader.GetDecimal(0);
							r_pa = data.DataReader.GetDecimal(1);
							r_pv = data.DataReader.GetDecimal(2);
							r_pamp = data.DataReader.GetDecimal(3);
							r_pvht = data.DataReader.GetDecimal(4);
						});
						if (testpm)
						{
							pca = r_pca;
							pa = r_pa;
							pv = r_pv;
							pvht = r_pvht;
							pamp = r_pamp;

						}
					}
					// Labels that already have an article in this store, each with its qsm stock
					// alert.
					ContexteMetier.SQLReader(string.Format("SELECT DISTINCT a.no_libtaille, a.qsm FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}'", stModele.No_CritMod, strmag.No),
					delegate(SQLReaderResult data)
					{
						dictailleexiste.Add(data.DataReader.GetInt64(0), data.DataReader.GetInt32(1));
					});
				}


				foreach (structureTaille taille in stModele.Tailles.Values)
				{
					if (!testpm)
					{
						pa = taille.PA_Reel;
						pca = taille.PCF;
						pv = taille.Pv;
						pvht = taille.PvHT;
						pamp = taille.PA_Reel;
					}
					if (ListTailleGRille.ContainsKey(taille.Taille))
					{
						// For an existing article, qsm is updated when the imported alert differs.
						// The article itself is rewritten only when prices are uniform and the
						// model changed.
						if (dictailleexiste.ContainsKey(ListTailleGRille[taille.Taille].No_LibTaille))
						{
							if (_InfoImportation[ChampDImportation.StockAlert].Actif)
							{
								if (dictailleexiste[ListTailleGRille[taille.Taille].No_LibTaille] != taille.StockA)
								{
									InsUpdateConditionMagic requpdatearticle = new InsUpdateConditionMagic("article", new Field[] { new Field("qsm", taille.StockA) }, "no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", new Field[] { new Field("no_critmod", stModele.No_CritMod), new Field("no_libtaille", ListTailleGRille[taille.Taille].No_LibTaille), new Field("no_magasin", strmag.No) });
									instructions.Add(requpdatearticle);
								}
							}
							if (stModele.Pm)
							{
								continue;
							}
							else if (!ModifModele)
							{
								continue;
							}

						}

						// Currency conversion applies only to file prices. The store currency and
						// the importer's currency are source and target, swapped by
						// Inversermonnaies; sale prices are converted and rounded with the
						// configured Arrondi only when ChangementMonnaisPA is False.
						if(_ForcerMonnaies && !testpm)
						{
							MetierMonnaiesParites monnaieSource;
							MetierMonnaiesParites monnaieCible;
							if((TBool)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == TBool.False)
							{
								monnaieSource = RetourMonnaiesMagasin(ContexteMetier, strmag.No);
								monnaieCible = _MetierMonnaiesParites; 
							}
							else
							{
								monnaieCible  = RetourMonnaiesMagasin(ContexteMetier, strmag.No);
								monnaieSource = _MetierMonnaiesParites;
							}
							pca = monnaieSource.ToConvert(pca, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
							pa = monnaieSource.ToConvert(pa, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
							if((TBool)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == TBool.False)
							{
								pv =arrondi.Round(monnaieSource.ToConvert(pv, monnaieCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
								pvht = arrondi.Round(monnaieSource.ToConvert(pvht, monnaieCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
							}
							pamp = monnaieSource.ToConvert(pamp, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
						}

						TClassTable magarticle = critmod.AddArticle(ContexteMetier, Convert.ToInt64(strmag.No), Convert.ToInt64(ListTailleGRille[taille.Taille].No_LibTaille), pca, pa, pv, pvht);
						if (_InfoImportation[ChampDImportation.StockAlert].Actif)
						{
							magarticle["qsm"] = taille.StockA;
						}

						// test records that at least one article was added, which turns the save
						// message into an import.
						test = true;
						if (pv == 0 && pvht == 0)
						{
							MessageErr(LoadResources.LoadPack.StringFormat("La taille ({0}) pour le modèle ({1}) a un prix de vente à 0", taille.Taille, stModele.CodageModele));
						}
					}
					else
					{
						MessageErr(LoadResources.LoadPack.StringFormat("La taille ({0}) n'existe pas pour le modèle ({1})", taille.Taille, stModele.CodageModele));
					}
				}
			}

			// Runs only on commit: the new numbers are copied back, the model is marked imported
			// and availability is written.
			ContexteMetier.Transaction(true).EvCloture += delegate(object sender, ContexteMetier.ContextEventCommitArgs e)
			{
				stModele.No_CritMod = critmod.No_CritMod;
				stModele.No_Modele = modele.GetModeleNoModele();
				stModele.DejaImporter = true;
				if (stModele.No_CritMod != null && stModele.No_CritMod.HasValue)
				{
					DispoModele(ContexteMetier, stModele, listGrille);
				}
			};
			try
			{
				// The model is saved only when something changed or articles were added, but stock
				// alert updates go out in either case. A cancellation rolls back silently; any
				// other error is logged and rolled back.
				Instructions controlmodif = new Instructions();
				if (ModifModele || test)
				{
					_IExtracteur.Message(LoadResources.LoadPack.StringFormat("{1} de : {0}", stModele.CodageModele, test ? "Importation" : "Modification"));
					modele.Sauvegarde(ContexteMetier,true);
					// The sub-family link row is queued only when the model has a primary
					// no_modele field and No_Ref_Sous_Famille is set.
					if(modele.GetPrincipalMagicField("no_modele") != null && stModele.No_Ref_Sous_Famille.HasValue)
					{

						InstInsertLienMagic lienrfs = new InstInsertLienMagic("ref_rfs_modele", new Field[] { new Field("no_ref_sous_famille", stModele.No_Ref_Sous_Famille), modele.GetPrincipalMagicField("no_modele") }, false);
						controlmodif.Add(lienrfs);
					}
				}
				controlmodif.Add(instructions);
				if (controlmodif.Count > 0)
				{
					ContexteMetier.SendToReplicateur(controlmodif, RepPriorities.High, JobTypes.Automatique, null);
				}
				ContexteMetier.Commit();
			}
			catch (CancelException)
			{
				ContexteMetier.RollBack();
			}
			catch (Exception ex)
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Erreur d'importation de : {0}", stModele.CodageModele));
				IExtracteur.WriteException(ex);
				ContexteMetier.RollBack();
			}
		}

		private void DispoModele(ContexteMetier ContexteMetier, StuctureModele stModele, Dictionary<Nullable<Int64>, Dictionary<string, _ITaille>> ListGrille)
		{
			// Writes availability for the sizes whose label is on the model's grid; sizes off the
			// grid, and grids that were not loaded, are skipped. Labels are lower-cased in place
			// to match the GetGrilles keys.
			if (ListGrille == null)
				return;
			if (!ListGrille.ContainsKey(stModele.NoGrilleTaille.No))
				return;

			Dictionary<string, _ITaille> dictaille = ListGrille[stModele.NoGrilleTaille.No];

			ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite dispomodele = ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.LoadFromCritmod(ContexteMetier, stModele.No_CritMod.Value, true);
			foreach (structureTaille taille in stModele.Tailles.Values)
			{
				taille.Taille = taille.Taille.Trim().ToLower();
				if (dictaille.ContainsKey(taille.Taille))
				{
					dispomodele.AddDispo(Convert.ToInt64(dictaille[taille.Taille].No_LibTaille), taille.TypeDispo, taille.DateDispo, taille.StockFourn, taille.TypeDispoPack, taille.DateDispoPack, taille.DateMEP, taille.VracTaille);

				}
			}
			dispomodele.Sauvegarde(ContexteMetier,true);
		}



		#region GestEvent

		/// <summary>
		/// The model dictionary is emptied after the base initialisation, so a new run starts
		/// without models.
		/// </summary>
		protected override void Init(ContexteMetier ContexteMetier)
		{
			base.Init(ContexteMetier);
			_DicListeModele.Clear();
		}

		/// <summary>
		/// Pending mapping instructions are sent before the base end-of-control runs.
		/// </summary>
		protected override bool FinControl(ContexteMetier ContexteMetier)
		{
			if (_Instructions.Count > 0)
			{
				IExtracteur.Message(LoadResources.LoadPack.Translate("Création des nouveaux mappages"));
				ContexteMetier.SendToReplicateur(20, _Instructions, RepPriorities.High, JobTypes.Automatique, null);
			}
			return base.FinControl(ContexteMetier);
		}

		/// <summary>
		/// Upper-case labels in barcode insertion order, joined by ", ": "38" and "m" give "38, M".
		/// The result is used only in messages.
		/// </summary>
		private string CodageGrille(StuctureModele StuctureModele)
		{
			StringBuilder req = new StringBuilder();
			int cpt = 0;
			foreach (structureTaille stTaille in StuctureModele.Tailles.Values)
			{
				if (cpt > 0)
					req.Append(", ");
				req.Append(stTaille.Taille.ToUpper());
				cpt++;
			}
			return req.ToString();
		}
		#endregion
	}

}
