/*
 * Imports pairs of supplier code and Code_Polaris from file lines, keeps one pair per supplier
 * code, and writes them into Table and its "ref_" mapping table through the replicator. Init
 * resets progress, clears both dictionaries and reads no_fournisseur. Import then runs once per
 * line and fills _DicBase. Fin either stops on errors or, in graphical mode, calls Enregistrement.
 * For each kept pair, Enregistrement finds or creates the Table row by name, using the virtual
 * hooks to add fields. MappageAuto then aligns the ref_ row, and a control file is sent last.
 */
using logger;
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.ParamsControl;


namespace mellaNia.Importateur
{
	public abstract class IBaseGeneral : Extracteur
	{
		/// <summary>
		/// Subclasses supply Table, whose name prefixed with "ref_" gives the mapping table, plus
		/// Nom, the Table column matched against Code_Polaris, and Code, the ref_ column holding
		/// the supplier code.
		/// </summary>
		public abstract string Table { get; }
		public abstract string Nom { get; }
		public abstract string Code { get; }
		public abstract string TitreTraitement { get; }
		public abstract string ActionTraitement { get; }

		/// <summary>
		/// Set by Init from param_referencier for the current No_Param_Referencier.
		/// </summary>
		protected string _No_Fournisseur = "";

		/// <summary>
		/// Keyed "Code_Fournisseur-Code_Polaris", and its values are exactly the pairs
		/// Enregistrement writes.
		/// </summary>
		protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();
		/// <summary>
		/// Supplier codes already kept; Import needs a code absent here, so a supplier code keeps
		/// only its first Code_Polaris.
		/// </summary>
		protected Dictionary<string, bool> _DicBase2 = new Dictionary<string, bool>();

		public IBaseGeneral(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{ }

		/// <summary>
		/// Called only when a line's pair is newly kept; the result is stored on that pair, and
		/// null means no extra data.
		/// </summary>
		protected virtual _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			return null;
		}
		/// <summary>
		/// Fields added here go into both insert and update; if none are added, an existing row
		/// gets no update.
		/// </summary>
		protected virtual void GenerationField(_ImportBase ImportBase, Fields Fields)
		{ }
		protected virtual void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{ }
		protected virtual void AddInsert(_ImportBase ImportBase, Instruction Instruction)
		{ }
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase ImportBase = new _ImportBase();

			// Both fields must be active or the line fails with FENBEZO_Exception before anything
			// is stored.
			InfoChamp Code_Fournisseur = this._InfoImportation[ChampDImportation.Code_Fournisseur];
			if (Code_Fournisseur.Actif)
			{ ImportBase.Code_Fournisseur = (string)Code_Fournisseur.Champ; }
			else
			{ throw new FENBEZO_Exception(16777319, LoadPack.Translate("Code Fournisseur")); }

			InfoChamp Code_Polaris = this._InfoImportation[ChampDImportation.Code_Polaris];
			if (Code_Polaris.Actif)
			{ ImportBase.Code_Polaris = (string)Code_Polaris.Champ; }
			else
			{ throw new FENBEZO_Exception(16777319, LoadPack.Translate("Code Polaris")); }

			//========================= Création du fichier base ==============================
			string Truc = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Polaris);
			// Example: lines ("A","X") then ("A","Y"); "A-Y" is not in _DicBase, but "A" is in
			// _DicBase2, so the second line is skipped.
			if (!this._DicBase.ContainsKey(Truc) && !this._DicBase2.ContainsKey(ImportBase.Code_Fournisseur))
			{
				this._DicBase2.Add(ImportBase.Code_Fournisseur, true);
				this._DicBase.Add(Truc, ImportBase);

				_DonneeSup DonneeSup = this.ImportSuite(Source, Cpt, Ligne);
				ImportBase.DonneeSup = DonneeSup;
			}
		}

		protected override void Init(ProgressTraitment Source)
		{

			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();

			this._IExtracteur.Message(ActionTraitement);

			this._DicBase.Clear();
			this._DicBase2.Clear();

			// Quotes are doubled and a null referencier becomes an empty string before the lookup.
			this._No_Fournisseur = this._IExtracteur.DonneeMoiLeNoDe(Source, string.Format(
				@"SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", (this._No_Param_Referencier ?? "").Replace("'", "''"))
				);
		}

		protected override void Fin(ProgressTraitment Source)
		{
			// Arret si erreur:
			if (this.CptError != 0) { this._ToBeContinue = false; return; }


			// Importe dans base uniquement si traité à l'écran
			if (this._IExtracteur.Graphique) { Enregistrement(Source); }
		}

		public override void Enregistrement(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadPack.Translate("Ecriture dans la base"), true));
			// The progress total is the number of kept pairs, and CurrentNbMade advances once per
			// pair.
			Source.Stats.ChangeToStep(0, this._DicBase.Count);
			Source.Stats.Invalidate();

			InfoTable InfoTable = this._IExtracteur.InfoTables.ReturnObject(this.Table);
			InfoTable InfoTable_Ref = this._IExtracteur.InfoTables.ReturnObject("ref_" + this.Table);

			DescriptionChamp DescriptionChamp_Nom = InfoTable.Champs.ReturnObject(this.Nom);
			DescriptionChamp DescriptionChamp_Code = InfoTable_Ref.Champs.ReturnObject(this.Code);

			foreach (_ImportBase ImportBase in _DicBase.Values)
			{
				// Each value is cut to its column's size: the supplier code to the ref_ Code
				// column and Code_Polaris to the Nom column.
				ImportBase.Code_Fournisseur = ALaBonneTaille(ImportBase.Code_Fournisseur, DescriptionChamp_Code);
				ImportBase.Code_Polaris = ALaBonneTaille(ImportBase.Code_Polaris, DescriptionChamp_Nom);

				string sql = string.Format(@"SELECT no_{0} FROM {0} WHERE {1} = '{2}'", this.Table, this.Nom, ImportBase.Code_Polaris.Replace("'", "''"));
				// An empty result means no Table row has this name, which selects the insert
				// branch below.
				string No_Table = _IExtracteur.DonneeMoiLeNoDe(Source, sql);

				Fields Fields = new Fields();
				GenerationField(ImportBase, Fields);

				if (No_Table == "")
				{
					GenerationFieldInsert(ImportBase, Fields);

					// The name is appended after the hooks, so it is always the last field; the
					// new row's internal number is taken from the replicator result.
					Fields.Add(new Field(this.Nom, ImportBase.Code_Polaris));
					Instruction Instruction = new InstructionInsert(this.Table, Fields);
					AddInsert(ImportBase, Instruction);

					this.IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", ImportBase.Code_Polaris));
					No_Table = this._IExtracteur.SendToReplicateur(Source, Instruction).ReturnNo_Interne(this.Table);
				}
				else if (Fields.Count > 0)
				{
					// This update runs only when GenerationField produced fields, and the name is
					// rewritten together with them.
					Fields.Add(new Field(this.Nom, ImportBase.Code_Polaris));
					Instruction Instruction = new InstructionUpdate(this.Table, Fields, No_Table);
					this._IExtracteur.SendToReplicateur(Source, Instruction);
				}

				// The mapping runs in every case, including when the Table row was neither
				// inserted nor updated.
				MappageAuto(Source, ImportBase, No_Table);

				Source.Stats.CurrentNbMade++;
			}

			// The control file goes out once, after all pairs.
			this._IExtracteur.SendToReplicateur(Source, this.AddControlFile());
		}

		/// <summary>
		/// Finds the ref_ row for this supplier code within the current referencier; if several
		/// rows match, the last one read wins.
		/// </summary>
		protected virtual void MappageAuto(ProgressTraitment Source, _ImportBase ImportBase, string No_Table)
		{
			string No_Ref_Table = "";
			string No_Table_De_Ref = "";
			string sql = string.Format(
				@"SELECT no_ref_{0}, no_{0} FROM ref_{0} WHERE no_param_referencier = {3} AND {1} = '{2}'",
				this.Table, this.Code, ImportBase.Code_Fournisseur.Replace("'", "''"), this._No_Param_Referencier
				);
			SQLDirectReader SQLDirectReader = new SQLDirectReader(this._IExtracteur.SqlConnection, sql);

			SQLDirectReader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
				{
					No_Ref_Table = (string)SqlDataResult.DataReader.GetString(0);
					No_Table_De_Ref = (string)SqlDataResult.DataReader.GetString(1);
				}
			};

			SQLDirectReader.Execute(Source);

			Instruction Instruction = null;

			// With no ref_ row it inserts one, with a row pointing at another Table number it
			// repoints it, and otherwise it sends nothing.
			if (No_Ref_Table == "")
			{
				Instruction = new InstructionInsert("ref_" + this.Table, new Field[]{
					new Field(Code,ImportBase.Code_Fournisseur),
					new Field("no_" + this.Table,No_Table),
					new Field("no_param_referencier",this._No_Param_Referencier)
				});
			}
			else if (No_Table_De_Ref != No_Table)
			{
				Instruction = new InstructionUpdate("ref_" + this.Table, new Field[]{
					new Field(Code,ImportBase.Code_Fournisseur),
					new Field("no_" + this.Table,No_Table)
				}, No_Ref_Table);
			}

			if (Instruction != null) { this._IExtracteur.SendToReplicateur(Source, Instruction); }
		}

		/// <summary>
		/// One kept pair together with whatever ImportSuite returned for it.
		/// </summary>
		protected class _ImportBase
		{
			public _DonneeSup DonneeSup = null;

			public string Code_Fournisseur = "";
			public string Code_Polaris = "";
		}
		protected class _DonneeSup
		{ }
	}
}
