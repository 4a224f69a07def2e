/*
 * Imports a referencer file by loading the whole file as an XML OptionImp instead of reading it
 * line by line. Its serialized form is then written into the param_referencier row given by
 * _No_Param_Referencier. Importer drives the run: it resets counters, opens logging, calls Init,
 * refuses an already processed file in non-graphical mode, loads the XML, then calls Fin. Saving
 * happens in Fin in graphical mode, and in Importer otherwise, only when no error was counted.
 */
using System;
using DalvaFen;
using RepGestionBase.Replication;
using TemplateObjet.ParamsControl;
using mellaNia.Utilitaire;
using mellaNia.Common;
using TemplateObjet;
using LoadResources;
using System.IO;

namespace mellaNia.Importateur
{
    public class IReferencier : Extracteur
    {
        string _TitreTraitement = LoadResources.LoadPack.Translate("Importation du référencier");
        string _ActionTraitement = LoadResources.LoadPack.Translate("Traitement du référencier");
        #region Constructeur

        /// <summary>
        /// No licence check is made here.
        /// </summary>
        public IReferencier(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp,No_Param_Referencier)
        {
            /// Aucun controle pour celui_là
        }



        #endregion

        #region Redefinition

        public override void Importer(string FileName, ProgressTraitment Source)
        {
            // The lock on the instance keeps two imports through the same object from interleaving
            // their shared state (_CptError, _ToBeContinue, _FileName, _OptionImp).
            lock(this)
            {
                _CptError = 0;
                _ToBeContinue = true;
                _FileName = FileName;
                ProgressTraitment.LogSwitch Logs = null;

                try
                {

                    // A log is opened in graphical mode or when no log is active yet. Only a log
                    // opened here is closed in finally.
                    if (_IExtracteur.Graphique || !IExtracteur.IsLog())
                    {
                        Logs = Source.UseLog("Importation");

                        Source.Logs.Info(LoadPack.StringFormat("Importation : {0}",
                            EnumDescription.ReturnDescription(TypeImport))
                            );

                        _IExtracteur.SetLog(Source.Logs);
                    }

                    Init(Source);

                    // The duplicate-file control applies only in non-graphical mode. Returning
                    // here still runs the finally block that closes the log.
                    if (!_IExtracteur.Graphique)
                    {
                        ///Mise en place du protocole de controle
                        if (ControleDuFichier(Source, FileName))
                        {
                            //Le fichier à déjà été traité
                            MessageErr(LoadPack.StringFormat("Le fichier \"{0}\" a déjà été traité. Il est donc ignoré",
                                new FileInfo(FileName).Name.ToUpper()));
                            return;
                        }

                        _IExtracteur.Message(LoadPack.StringFormat("Traitement du fichier \"{0}\"",
                            new FileInfo(FileName).Name.ToUpper())); 
                    }
                    
                    try
                    {

                        // A null result means the file could not be read as an OptionImp, and
                        // _CptError is increased.
                        _OptionImp = SerializableXml<OptionImp>.LoadFromXmlFileWithError(FileName);
                        
                        if (_OptionImp == null)
                        {
                            IExtracteur.Message(LoadPack.Translate("Le fichier n'est pas au bon format Xml"));
                            _CptError++;
                        }

                        // In graphical mode Fin saves. Otherwise saving is done just below,
                        // depending on _ToBeContinue.
                        Fin(Source);
                        if (!_IExtracteur.Graphique)
                        {
                            if (_ToBeContinue)
                            {
                                Enregistrement(Source);
                            }
                            else
                            {
                                IExtracteur.Message(LoadPack.Translate("Il y a eu des erreurs rien ne sera importer"));
                            }
                        }
                        IExtracteur.Message(LoadPack.Translate("Traitement terminé"));
                   
                    }
                    catch (Exception e)
                    {
                        // Exceptions from loading or saving are logged and handed to the caller
                        // through ContextReturnData rather than rethrown.
                        WriteException(e);
                        Source.ContextReturnData = e;
                    }
                }
                finally
                {
                    if (Logs != null)
                    {
                        Source.Logs.Info(LoadPack.Translate("Fin du traitement"));
                        Logs.Dispose();
                    }
                }
            }
        }
        protected override void Init(TemplateObjet.ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(
                new ProgressStep(_TitreTraitement, LoadResources.LoadPack.Translate("Traitement du fichier"),
                false));
            Source.Stats.Invalidate();
            IExtracteur.Message(_ActionTraitement);
        }


        protected override void Fin(TemplateObjet.ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique)
            {
                Enregistrement(Source);
            }
        }


        /// <summary>
        /// Single-step progress. When an OptionImp was loaded, its XML replaces the donneexml
        /// column of the param_referencier row identified by _No_Param_Referencier.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(
                new ProgressStep(_TitreTraitement,
                LoadResources.LoadPack.Translate("Ecriture dans la base"),
                true));


            Source.Stats.ChangeToStep(0,1);

            Source.Stats.Invalidate();

            if (_OptionImp != null)
            {
                Instruction I = 
                    new InstructionUpdate("param_referencier",
                        new Field("donneexml", _OptionImp.ToXml()),
                        _No_Param_Referencier);

                _IExtracteur.SendToReplicateur(Source, I);
            }
        }

        public override TImp TypeImport
        {
            get { return TImp.Referencier; }
        }

        /// <summary>
        /// Left empty because Importer reads the file whole as XML, so no line is processed.
        /// </summary>
        protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
        {
        }
        #endregion
    }
}
