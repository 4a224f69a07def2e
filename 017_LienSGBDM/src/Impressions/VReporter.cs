/*
 * Builds VReport objects and either previews them in a window or prints them. Preview paths run
 * each build inside a Traitment started with BeginExecute on the parent form, and on success open
 * a preview box from the resulting PrintableFormater, logging an error when no box is created. The
 * delegate overloads first gather reports in one Traitment, then hand the list to the per-report
 * overload from its OnNoError callback. Print paths build directly under a caller-supplied
 * ProgressTraitment and print only when the printer settings are valid. LoadPrintEnvAndLaunch runs
 * a caller's launch callback with three declared progress steps and previews its result on
 * completion.
 */
namespace LienSGBDM.Impressions 
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Threading;

    using ObnoTor;
    using DesignProgress;
    using TemplateObjet;
    using VegaControl;
    using VReport;
    using VReport.Renderer;
    using logger;
    using VReport.Formaters;
    using RepGestionBase;
    using LoadResources;
    
    public class VReporter
    {
        public delegate IEnumerable<VReport> VReportGiverHandlerMulti(ContexteFrontEnd ctx);
        public delegate VReport VReportGiverHandlerSingle(ContexteFrontEnd ctx);

        /// <summary>
        /// Titles the Traitment with the report name in the current culture and lets the report add
        /// its own steps before the report-generation step is appended, so that step always comes
        /// last.
        /// </summary>
        public static Traitment CreateTraitment(VReport Report)
        {
            Traitment traitment = new Traitment();
            traitment.Title = Report.GetName(LoadPack.CurrentCulture);
            Report.OnCreateTraitment(traitment);
            // Creation d'une dernière étape avant l'affichage.
            traitment.Stats.AddStep(
                new ProgressStep(LoadPack.Translate(@"Génération rapport"),
                    LoadPack.Translate(@"La disposition des données est préparée et publiée..."), false));
            return traitment;
        }          
        
        public static void BuildAndPreview(VForm Parent, VReportGiverHandlerSingle ReportsGiver, CultureInfo RenderCulture = null) 
        {
            // Wraps the single giver into a multi giver returning a one-element array; a null
            // report from the giver is filtered out by the multi overload.
            BuildAndPreview(Parent, (VReportGiverHandlerMulti)((ContexteFrontEnd ctx) => { 
                return new VReport[] { ReportsGiver(ctx) }; 
            }), RenderCulture);
        }

        public static void BuildAndPreview(VForm Parent, VReport Report, CultureInfo RenderCulture = null)
        {
            BuildAndPreview(Parent, new VReport[] {Report}, RenderCulture);
        }

        /// <summary>Same, under the main window (WindowsManager.Manager.MainWindow, a Form).</summary>
        public static void BuildAndPreview(Form Parent, VReport Report, CultureInfo RenderCulture = null)
        {
            // If Parent is not a VForm, the cast yields null and that null is passed on as the
            // parent.
            BuildAndPreview(Parent as VForm, new VReport[] {Report}, RenderCulture);
        }
                       
        /// <summary>
        /// Construit une liste de VReport, mais convertie en PrintableFormater, pour l'afficher dans une fenêtre de prévisualisation.
        /// </summary>
        public static void BuildAndPreview(VForm Parent, IEnumerable<VReport> Reports, CultureInfo RenderCulture = null)
        {
            if (RenderCulture == null)
                RenderCulture = LoadPack.CurrentCulture;

            foreach (VReport report in Reports)
            {
                // Declared inside the loop so each report's pair of callbacks shares its own
                // variable: OnDo assigns it and OnNoError reads it.
                PrintableFormater formater = null;
                CreateTraitment(report);
                // The as cast yields null when Build returns something other than a
                // PrintableFormater, and the null check below then skips the preview without
                // logging anything.
                CreateTraitment(report).OnDo((Traitment tt, ProgressStats stat) => 
                    { formater = report.Build(new ContexteFrontEnd(tt), RenderCulture) as PrintableFormater; })
                    .OnNoError((Traitment tt) => 
                    { 
                        if(formater != null) 
                            if (VPreviewWindow.CreatePreviewBox(formater) == null)
                                tt.Logs.Error(new FENBEZO_Exception(0x200009C, formater.ToString()));
                    })
                    .BeginExecute(Parent);
            }
        }

        public static void BuildAndPreview(VForm Parent, VReportGiverHandlerMulti ReportsGiver, CultureInfo RenderCulture = null)
        {
            // Filled by the OnDo callback and read by OnNoError, so per-report builds start only
            // after every report has been gathered.
            List<VReport> reports = new List<VReport>();

            if (RenderCulture == null)
                RenderCulture = LoadPack.CurrentCulture;

            (new Traitment(LoadPack.Translate("Génération du rapport")))
                    .OnDo((Traitment gtt, ProgressStats stat) =>
                    {
                        foreach (VReport report in ReportsGiver(new ContexteFrontEnd(gtt)))
                            if (report != null) reports.Add(report);
                    })
                    .OnNoError((Traitment gtt) =>
                    {
                        // Starts one more Traitment per collected report through the IEnumerable
                        // overload.
                        BuildAndPreview(Parent, reports, RenderCulture);
                    })
                    .BeginExecute(Parent);
        }

        /// <summary>
        /// BuildAndPrint --> contexte metier front
        /// </summary>
        public static void BuildAndPrint(ProgressTraitment Source, VReport Report, CultureInfo RenderCulture = null, string NomImprimante = "" )
        {
            if (RenderCulture == null)
                RenderCulture = LoadPack.CurrentCulture;

            PrintDocument document = new PrintDocument(
                Report.Build(new ContexteFrontEnd(Source), RenderCulture) as PrintableFormater);

                        
            // An empty name leaves the printer as PrintDocument set it up.
            if (NomImprimante != "")
            {
                document.WindowsDocument.PrinterSettings.PrinterName = NomImprimante;
            }

            // With invalid settings nothing is printed and no error is raised here.
            if (document.WindowsDocument.PrinterSettings.IsValid)
            {
                document.WindowsDocument.Print();
            }

        }


        /// <summary>
        /// BuildAndPrintTicket --> contexte metier front
        /// </summary>
        public static void BuildAndPrintTicket(ProgressTraitment Source, VReport Report, CultureInfo RenderCulture = null, string NomImprimante = "")
        {
            if (RenderCulture == null)
                RenderCulture = LoadPack.CurrentCulture;

            //dans le cas de l'imprimante ticket on désactive tout ce qui peut impacter le rendu en listing
            //(formatting du fax du listing)
            PrintableFormater fPrintableFormater=Report.Build(new ContexteFrontEnd(Source), RenderCulture) as PrintableFormater;
            fPrintableFormater.SetReportOption("listing-mode", 1);
            fPrintableFormater.SetReportOption("fax", 1);
            fPrintableFormater.SetReportOption("landscape", 0);
            
            PrintDocument document = new PrintDocument(fPrintableFormater);
            // Unlike BuildAndPrint, the name is assigned even when it is empty.
            document.WindowsDocument.PrinterSettings.PrinterName = NomImprimante;

            document.Formater.Margins = new global::VReport.Utilitaires.XMargins(15, 15, 0, 15);

            if (document.WindowsDocument.PrinterSettings.IsValid)
            {
                document.WindowsDocument.Print();
            }

        }

        /// <summary>
        /// Returns the formatter to preview; a null return means neither the terminated callback
        /// nor the preview runs.
        /// </summary>
        public delegate IPrintableFormater LaunchHandler(ContexteMetier context);
        /// <summary>
        /// The returned value becomes ExceptionHandled for the failed Traitment.
        /// </summary>
        public delegate bool CallBackErrorHandler(Exception e);

        public static void LoadPrintEnvAndLaunch(VForm parent, LaunchHandler launch, ThreadStart callbackTerminated = null, CallBackErrorHandler callbackError = null)
        {
            // Captured by both handlers: set by TraitmentProc, read by TraitmentComplete.
            IPrintableFormater result = null;
            Traitment t = new Traitment(LoadPack.Translate("Génération de l'édition"));
            t.Stats.AddStep(new ProgressStep(LoadPack.Translate(@"Chargement des éléments d'analyses"),
                LoadPack.Translate(@"Le système charge vos éléments d'analyses"), true));
            t.Stats.AddStep(new ProgressStep(LoadPack.Translate(@"Chargement des droits d'analyses"),
                LoadPack.Translate(@"Le système charge vos droits d'analyses"), true));
            t.Stats.AddStep(new ProgressStep(LoadPack.Translate(@"Génération du rapport"),
                LoadPack.Translate(@"Le système interroge la base et génère votre édition"), true));
            t.TraitmentProc += delegate(Traitment src, ProgressStats Stats)
                {
                    ContexteMetier context = new ContexteFrontEnd(src);

                    // Etape
                    Stats.ChangeToStep(2, 1);
                    result = launch(context);
                };
            // When launch throws, result stays null, so only callbackError runs; on success
            // callbackTerminated runs before the preview box is opened.
            t.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled)
                {
                    if (Error != null && callbackError != null)
                        ExceptionHandled = callbackError(Error);

                    if (result != null)
                    {
                        if (callbackTerminated != null)
                            callbackTerminated();

                        if (VPreviewWindow.CreatePreviewBox(result) == null)
                            Source.Logs.Error(new FENBEZO_Exception(0x200009C, result.ToString()));
                    }
                };
            t.BeginExecute(parent);
        }       
    }

}
