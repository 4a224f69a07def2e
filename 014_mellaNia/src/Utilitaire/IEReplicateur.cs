/*
 * Adapts the extractor base to a replication environment. The constructor loads import options
 * either from an XML resource embedded in the calling assembly or from a param_referencier row.
 * Every replication call is wrapped in a new operation that runs against that environment and the
 * shared connection. The schema, identifier, profile and temp path properties, and the business
 * contexts, are all read from or built around the RepEnvironment captured at construction.
 */
using logger;
using evroBex;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Reflection;

namespace mellaNia.Utilitaire
{
    public class IEReplicateur : IExtracteur
    {
        private RepEnvironment _RepEnvironment;
        /// <summary>
        /// Import options, set by the constructor or by SetOption; they stay null when the
        /// constructor receives an empty identifier.
        /// </summary>
        private Common.OptionImp _OptionImp;

        public Common.OptionImp OptionImp => this._OptionImp;

        public IEReplicateur(
          TemplateObjet.ProgressTraitment CronTraitment,
          System.Data.Common.DbConnection SqlConnection,
          RepEnvironment RepEnvironment,
          string No_Param_Referencier)
          : base(CronTraitment, SqlConnection)
        {
            this._RepEnvironment = RepEnvironment;
            if (No_Param_Referencier.StartsWith("res://"))
            {
                string name = No_Param_Referencier.Substring(6);
                // The resource is looked up in the assembly that called this constructor, not in
                // this one, and the stream is disposed once the XML has been deserialized.
                using (System.IO.Stream manifestResourceStream = Assembly.GetCallingAssembly().GetManifestResourceStream(name))
                    this._OptionImp = TemplateObjet.SerializableXml<Common.OptionImp>.LoadFromXML(manifestResourceStream);
                this.NomImportation = "Mode Urgence";
            }
            else
            {
                // An empty identifier ends construction here, with no options and an empty import
                // name.
                if (!(No_Param_Referencier != "") || No_Param_Referencier == null)
                    return;
                // Single quotes are doubled so the identifier stays one SQL literal; for example
                // A'B is sent as 'A''B'.
                SQLDirectReader sqlDirectReader = new SQLDirectReader(this.SqlConnection, string.Format("SELECT donneexml, libelle FROM param_referencier WHERE no_param_referencier = '{0}'", No_Param_Referencier.Replace("'", "''")));
                sqlDirectReader.DatasTraitment += (SQLDirectReader.DataTraitmentEventHandler)((Reader, SqlDataResult) =>
                {
                    // When no row matches, a coded exception is thrown, so construction fails
                    // instead of leaving the options unset.
                    if (!SqlDataResult.DataReader.Read())
                        throw new FENBEZO_Exception(16777320);
                    Common.OptionImp optionImp = TemplateObjet.SerializableXml<Common.OptionImp>.LoadFromXML(SqlDataResult.DataReader.GetString(0));
                    // The handler runs inside Execute and returns the options through the reader's
                    // context, while the label in the second column becomes the import name.
                    Reader.ContextReturnData = optionImp;
                    this.NomImportation = SqlDataResult.DataReader.GetString(1);
                });
                sqlDirectReader.Execute(CronTraitment);
                // This is read only after Execute returns, so it holds what the handler stored.
                this._OptionImp = (Common.OptionImp)sqlDirectReader.ContextReturnData;
            }
        }

        /// <summary>
        /// Uses Normal priority and delegates to the prioritized overload.
        /// </summary>
        public override RepGestionBase.Replication.NoReturns SendToReplicateur(
          TemplateObjet.ProgressTraitment Source,
          RepGestionBase.Replication.Instructions Instructions)
        {
            return this.SendToReplicateur(Source, Instructions, DalvaFen.Constantes.RepPriorities.Normal);
        }

        public override RepGestionBase.Replication.NoReturns SendToReplicateur(
          TemplateObjet.ProgressTraitment Source,
          RepGestionBase.Replication.Instructions Instructions,
          DalvaFen.Constantes.RepPriorities RepPriorities)
        {
            // Each call builds a new operation that holds only the given instructions, added to
            // its Instructions collection, and runs it against the environment and the current
            // connection.
            return new RepGestionBase.Replication.Operation()
            {
                Instructions = {
          Instructions
        },
                Priority = RepPriorities
            }.TraitementOperation(Source, this._RepEnvironment, this._SqlConnection);
        }

        public override RepGestionBase.Replication.NoReturns SendToReplicateur(
          TemplateObjet.ProgressTraitment Source,
          RepGestionBase.Replication.Instruction Instruction)
        {
            return this.SendToReplicateur(Source, Instruction, DalvaFen.Constantes.RepPriorities.Normal);
        }

        public override RepGestionBase.Replication.NoReturns SendToReplicateur(
          TemplateObjet.ProgressTraitment Source,
          RepGestionBase.Replication.Instruction Instruction,
          DalvaFen.Constantes.RepPriorities RepPriorities)
        {
            // Works like the batch variant but wraps a single instruction.
            return new RepGestionBase.Replication.Operation()
            {
                Instructions = {
          Instruction
        },
                Priority = RepPriorities
            }.TraitementOperation(Source, this._RepEnvironment, this._SqlConnection);
        }

        public override TemplateObjet.API.ULogInfo SendToReplicateur(
          RepGestionBase.ContexteMetier ContexteMetier,
          string Commande,
          object donnee)
        {
            // Only the MAJVTE command is handled; donnee must be a ParameCaisse and the context a
            // ContexteMetier that is a ContexteReplicateur, otherwise the casts throw. Any other
            // command raises a coded exception that carries the command name.
            if (Commande == "MAJVTE")
                return new MAJJourneeNF525((ParameCaisse)donnee).MettreAJour((ContexteReplicateur)ContexteMetier);
            throw new FENBEZO_Exception(16777334, new object[1] { Commande });
        }

        public override bool Graphique => false;

        /// <summary>
        /// The schema, identifier, profile and temp path all come from the environment passed to
        /// the constructor.
        /// </summary>
        public override InfoTables InfoTables => this._RepEnvironment.Daemon.SqlPool.BaseSchema;

        public override int ID => this._RepEnvironment.Daemon.Environment.NUR;

        public override string No_Profil => this._RepEnvironment.UserParams.No_Profil;

        public void SetOption(Common.OptionImp OptionImp) => this._OptionImp = OptionImp;

        /// <summary>
        /// Reuses the progress tracker given to the constructor; the overload below accepts a
        /// different one.
        /// </summary>
        public override ContexteMetier CreateContexteMetier() => new ContexteReplicateur(this._CronTraitment, this._RepEnvironment, this._SqlConnection);

        public override ContexteMetier CreateContexteMetier(
          TemplateObjet.ProgressTraitment CronTraitment)
        {
            return new ContexteReplicateur(CronTraitment, this._RepEnvironment, this._SqlConnection);
        }

        public override string TmpPath => this._RepEnvironment.Daemon.Config.TmpExePath;
    }
}
