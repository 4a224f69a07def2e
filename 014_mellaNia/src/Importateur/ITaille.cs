/*
 * Imports size codes in two phases. Import turns each parsed line into a record keyed by
 * Code_Fournisseur and Code_Polaris and keeps it in _DicBase. Enregistrement then runs over those
 * records and looks each one up in "ref_taille" by its code column. It sends an insert or an
 * update to the replicator for each record, and a control file at the end.
 */
using LoadResources;
using logger;
using mellaNia.Common;
using mellaNia.Exception;
using mellaNia.Service;
using mellaNia.Utilitaire;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Linq;
using System.Text;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    public class ITaille : IBaseGeneral
    {
        public ITaille(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
        }

        public override TImp TypeImport { get { return TImp.Taille; } }
        public override String TitreTraitement { get { return LoadPack.Translate("Importation des codes taille"); } }
        public override String ActionTraitement { get { return LoadPack.Translate("Traitement des codes tailles"); } }
        public override String Table { get { return "taille"; } }
        public override String Nom { get { return "libtaille"; } }
        public override String Code { get { return "code_taille"; } }

        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            var ImportBase = new _ImportBaseTaille();
            // If the Code_Fournisseur field is inactive, the line is aborted with a data error
            // that names that field.
            var info = _InfoImportation[ChampDImportation.Code_Fournisseur];
            if (info.Actif)
            {
                var grille = _InfoImportation[ChampDImportation.Code_Grille];
                if (grille.Actif)
                {
                    // For example, grid G1 and Code_Fournisseur 38 give the stored code "G1-38".
                    // The same code under another grid therefore stays distinct.
                    ImportBase.Code_Fournisseur = grille.Champ + "-" + info.Champ;
                    ImportBase.Code_Grille = grille.Champ;
                }
                else ImportBase.Code_Fournisseur = info.Champ;
            }
            else throw new FENBEZO_Exception((int)AccessErreur.Donnee, LoadPack.Translate("Code Fournisseur"));

            var inf = _InfoImportation[ChampDImportation.Code_Polaris];
            if (inf.Actif)
            {
                ImportBase.Code_Polaris = inf.Champ;
                // An empty or "." Code_Polaris becomes "tu", so an empty value never reaches the
                // key. If the field is inactive, the line is aborted with a data error.
                if (ImportBase.Code_Polaris == "" || ImportBase.Code_Polaris == ".")
                    ImportBase.Code_Polaris = "tu";
            }
            else throw new FENBEZO_Exception((int)AccessErreur.Donnee, LoadPack.Translate("Code Polaris"));

            // La clé est la concaténation des 2 codes.
            String ClePrimaire = String.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Polaris);
            // A record is kept only when both its composite key and its Code_Fournisseur are new.
            // _DicBase2 tracks Code_Fournisseur alone, so a later line with the same code but
            // another Code_Polaris is silently dropped and the first one wins.
            if (!_DicBase.ContainsKey(ClePrimaire) && !_DicBase2.ContainsKey(ImportBase.Code_Fournisseur))
            {
                _DicBase2.Add(ImportBase.Code_Fournisseur, true);
                _DicBase.Add(ClePrimaire, ImportBase);
                // ImportSuite runs only for kept records, and its result becomes the record's
                // extra data.
                ImportBase.DonneeSup = ImportSuite(Source, Cpt, Ligne);
            }
        }

        /// <summary>
        /// Writes every record collected by Import through the replicator, under a single progress
        /// step sized to the record count.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(TitreTraitement,
                                             LoadPack.Translate("Ecriture dans la base"),
                                             true));
            Source.Stats.ChangeToStep(0, _DicBase.Count);

            Source.Stats.Invalidate();
            // The column descriptions for Nom and Code are looked up once and passed to
            // ALaBonneTaille with each value below.
            InfoTable infoTable = _IExtracteur.InfoTables.ReturnObject("ref_" + this.Table);
            DescriptionChamp nom = infoTable.Champs.ReturnObject(this.Nom);
            DescriptionChamp code = infoTable.Champs.ReturnObject(this.Code);

            foreach (_ImportBaseTaille item in _DicBase.Values)
            {
                item.Code_Fournisseur = ALaBonneTaille(item.Code_Fournisseur, code);
                item.Code_Polaris = ALaBonneTaille(item.Code_Polaris, nom);
                // The lookup matches the Code column within the current no_param_referencier.
                // Single quotes are doubled, so a code such as O'1 stays inside the SQL literal.
                string Requete = string.Format("SELECT no_{0}, {3}  FROM {0} WHERE {1} = '{2}' AND no_param_referencier = {4}", "ref_" + this.Table, this.Code, item.Code_Fournisseur.Replace("'", "''"), this.Nom, _No_Param_Referencier);

                SQLDirectReader ClassLecture = new SQLDirectReader(_IExtracteur.SqlConnection, Requete);
                String no_ref_table = "";
                String no_table_De_Ref = "";

                // When several rows match, the variables keep the last row read. When no row
                // matches, no_ref_table stays empty, which selects the insert branch.
                ClassLecture.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        no_ref_table = SqlDataResult.DataReader.GetString(0);
                        no_table_De_Ref = SqlDataResult.DataReader.GetString(1);
                    }
                };
                ClassLecture.Execute(Source);
                Fields Champs = new Fields();
                // GenerationField fills Champs before the branch. In the update branch, its count
                // helps decide whether anything must be sent.
                this.GenerationField(item, Champs);
                if (no_ref_table == "")
                {
                    this.GenerationFieldInsert(item, Champs);
                    Champs.Add(new RepGestionBase.Replication.Field(Code, item.Code_Fournisseur));
                    Champs.Add(new RepGestionBase.Replication.Field("no_param_referencier", _No_Param_Referencier));
                    Champs.Add(new RepGestionBase.Replication.Field(Nom, item.Code_Polaris));
                    Champs.Add(new RepGestionBase.Replication.Field("code_grille", item.Code_Grille));
                    var instruction = new InstructionInsert("ref_" + this.Table, Champs);
                    this.AddInsert(item, instruction);
                    IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", item.Code_Polaris));
                    NoReturns retour = _IExtracteur.SendToReplicateur(Source, instruction);

                    no_ref_table = retour.ReturnNo_Interne(this.Table);
                }
                else
                {
                    // An existing row is updated only when GenerationField produced fields or the
                    // stored Nom differs from Code_Polaris. Otherwise nothing is sent for this
                    // record.
                    if (Champs.Count != 0 || no_table_De_Ref != item.Code_Polaris)
                    {
                        Champs.Add(new RepGestionBase.Replication.Field(Nom, item.Code_Polaris));
                        Champs.Add(new RepGestionBase.Replication.Field("code_grille", item.Code_Grille));
                        var instruction = new InstructionUpdate("ref_" + this.Table, Champs, no_ref_table);
                        _IExtracteur.SendToReplicateur(Source, instruction);
                    }
                }
                // The progress counter advances once per record, whether it was inserted, updated
                // or left unchanged.
                Source.Stats.CurrentNbMade += 1;
            }

            // After all records are processed, the instruction from AddControlFile is sent once.
            _IExtracteur.SendToReplicateur(Source, AddControlFile());
        }

        /// <summary>
        /// Extends the base record with a grid code. It stays empty unless the Code_Grille field
        /// was active during Import.
        /// </summary>
        protected class _ImportBaseTaille : _ImportBase
        {
            public String Code_Grille = "";
        }
    }
}
