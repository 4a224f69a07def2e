/*
 * Lets a user edit a custom report description in a property grid and see it rendered beside it,
 * with import and export to local XML files or a remote store. ChangeReportDesc swaps in a
 * description, resets the options and calls RenderPreview. RenderPreview skips work when the
 * description XML and the example text match the last render; otherwise it builds the report in a
 * Traitment and hands the resulting formatter to the preview control when it completes. Each
 * render also fills a debug buffer, which the mouse handlers use to map a point in the preview
 * back to a description object and highlight or select it in the grid. The element library and the
 * LicenceClient are shared fields that are loaded or created lazily on first need.
 */
using System;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using DynamicCodes;
using TemplateObjet;
using VegaControl;
using CustomReports;
using DesignProgress;
using ManagedReports.Elements;
using System.Linq;
using System.IO;
using CustomReports.Editor;
using ManagedReports.DataConnectors;
using System.Collections.Generic;
using System.Drawing;
using VReport.Formaters;
namespace MReportDesigner.CustomReportEditor
{
    
    public partial class CREditor : VForm
    {

        /// <summary>
        /// Description being edited; it is the grid's selected object and the source serialized by
        /// every render and export.
        /// </summary>
        CustomReports.Description.CustomReportDesc _CurrentReportDesc;
        /// <summary>
        /// Cached element library; null means the next render reloads it from the database, which
        /// the refresh button forces by clearing it.
        /// </summary>
        ManagedReports.Elements.EMElementLibrary _Library = null;
        /// <summary>
        /// Report object reused across renders; created on the first RenderPreview and given the
        /// current description each time.
        /// </summary>
        CustomReport _CurrentReportPreview;
        /// <summary>
        /// Rendered-object map from the latest render; replaced on every render and read by the
        /// preview mouse handlers for hit-testing.
        /// </summary>
        DebugRenderedObjectBuffer _DebugBuffer;

        /// <summary>
        /// Option values shown in crOptionsControl1 and passed to the renderer; replaced with
        /// defaults whenever the description changes.
        /// </summary>
        CustomReportOptions _CROptions = new CustomReportOptions();
        /// <summary>
        /// Store client; null until _InitLicence creates it.
        /// </summary>
        LicenceClient _MagLicence;
        /// <summary>
        /// Store revision currently loaded or saved; it decides whether the publish button shows,
        /// and a local file import clears it.
        /// </summary>
        FileDefRelease _SelectedReport;

        public CREditor()
        {
            InitializeComponent();
            vPreviewControl1.SetEditMode(null);
            this.Load += new System.EventHandler(this.CREditor_Load);

            // Fills the tag list with one row per array: the first entry goes in the tag column
            // and the second in the description column, so each array needs at least two entries.
            foreach (string[] sv in CustomReports.CustomReportFormater.GetSuperVar())
            {
                
                Listes.BListViewItem entry = new Listes.BListViewItem(
                    new Listes.BListViewModule(sv[0]),
                    new Listes.BListViewModule(sv[1]));
                vListeBalises.Items.Add(entry);
                
            }

        }
        /// <summary>
        /// Prompts for credentials only when the stored ones do not pass the check; if the dialog
        /// is cancelled nothing is stored, but the client below is still created, so _MagLicence is
        /// non-null after this returns.
        /// </summary>
        private void _InitLicence()
        {
            if (!LicenceClient.UsernameAndPasswordOk())
            {
                CredentialsDialog c = new CredentialsDialog();
                if (c.ShowDialog(this) == DialogResult.OK)
                {
                    LicenceClient.SetCreds(c.Username, c.Password);
                }
            }
            if (_MagLicence == null)
            {
                _MagLicence = new LicenceClient();
            }
        }
        private void CREditor_Load(object sender, EventArgs e)
        {

            // Starts the form on a fresh empty description, which also runs the first render.
            ChangeReportDesc(new CustomReports.Description.CustomReportDesc());
        }
        /// <summary>
        /// The grid and example text box are set before RenderPreview because the render reads
        /// both; options are reset so values from the previous report are not carried over.
        /// </summary>
        public void ChangeReportDesc(CustomReports.Description.CustomReportDesc newDesc)
        {
            _CurrentReportDesc = newDesc;
            propertyGrid1.SelectedObject = _CurrentReportDesc;
            vTextBoxPreviewData.Text = _CurrentReportDesc.ExampleSet;
            _CROptions = new CustomReportOptions();
            RenderPreview();

        }

        /// <summary>
        /// Unless force is true, returns at once when both the serialized description and the
        /// example text equal those of the last render, e.g. a grid validation that changed
        /// nothing.
        /// </summary>
        private void RenderPreview(bool force = false)
        {
            string aggr = (_CurrentReportDesc).ToXml();
            string tstrp = vTextBoxPreviewData.Text;
            if (aggr == OldCRD && tstrp == OldExempleSet && !force)
                return;

            // The cache keys are stored before the render runs, so a render that fails still
            // counts as done and identical input will only retry with force.
            OldCRD = aggr;
            OldExempleSet = tstrp;


            if (_CurrentReportDesc != null)
            {

                // Rebuilds the option editor from the description's option definitions, bound to
                // the shared _CROptions object.
                crOptionsControl1.InitFor(_CurrentReportDesc.OptionsDescription, _CROptions);
            }
            CustomReportFormater printable = null;
            // The text is read here so the work delegate uses the value from when the render
            // started.
            string selectorTxt = vTextBoxPreviewData.Text.Trim();
            

            if (_CurrentReportPreview == null)
            {
                _CurrentReportPreview = new CustomReport();
            }

            _CurrentReportPreview.ReportDescription = _CurrentReportDesc;
            // A fresh buffer per render keeps hit-testing in step with the layout of the latest
            // preview.
            _DebugBuffer = new DebugRenderedObjectBuffer();
            _CurrentReportPreview.SetDebugBuffer(_DebugBuffer);

            // TraitmentProc does the build and stores the formatter in the captured printable;
            // TraitmentComplete reads it afterwards and receives any exception in Error.
            Traitment traitement = new Traitment();
            traitement.TraitmentProc += delegate(Traitment source, ProgressStats stats)
            {
                var c = new LienSGBDM.ContexteFrontEnd(source);
                string[] selectors;
                // Text containing "select" in any letter case is run as SQL and each returned
                // string becomes a selector, unless the description aggregates; otherwise it is
                // split on '|', so "12|15" gives two selectors and "65993" gives one.
                if (!_CurrentReportDesc.AggregatingSelector && selectorTxt.ToLower().Contains("select"))
                {
                    selectors = c.SqlList<string>(selectorTxt).ToArray();
                }
                else
                {
                    selectors = selectorTxt.Split('|');
                }
                // The library is loaded from the database only when the cache is empty, then
                // shared with FieldSelector's static properties so field pickers use the same
                // elements.
                var target = _Library;
                if (target == null)
                {
                    target = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(c);
                    _Library = target;
                    FieldSelector.Library = target;


                    FieldSelector.BddSchema = LienSGBDM.SGBDM.ListeConnexions.BaseSchema;

                }


                printable = _CurrentReportPreview.BuildAndRender(c, target, _CROptions, null, false, "BROUILLON", selectors);
            };

            traitement.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error the preview keeps its previous formatter; otherwise the design-mode
                // checkbox state is copied onto the new formatter before display.
                if (Error == null)
                {
                    printable.DesignMode = vCheckBoxDesignMode.Checked;
                    vPreviewControl1.Formater = printable;


                }
            };


            traitement.BeginExecute(this);
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // Clearing the library makes the render reload elements from the database, and force
            // bypasses the unchanged-input check.
            _Library = null;
            RenderPreview(true);
        }

        private void vCheckBoxDesignMode_CheckedChanged(object sender, EventArgs e)
        {
            // Forced because the checkbox state is not part of the render cache key, so an
            // unforced call would be skipped.
            RenderPreview(true);
        }

        private void propertyGrid1_Validated(object sender, EventArgs e)
        {
            // Unforced: rerenders only if the serialized description actually changed.
            RenderPreview();
        }

        private void vTextBoxPreviewData_Validated(object sender, EventArgs e)
        {
            // Unforced: rerenders only if the example text or description changed.
            RenderPreview();
        }

        private void vButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared before the dialog opens, so even after a cancel the editor no longer
                // points at a store revision and publishing stays hidden.
                _SelectedReport = null; 
                vButtonPublish.Visible = false;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    var report= CustomReports.Description.CustomReportDesc.LoadFromXmlFileWithError(
                         openFileDialog1.FileName);
                    ChangeReportDesc(report);
                }
            }
            catch (Exception exception)
            {
                // Load errors are only logged; the current description stays in place.
                logger.ULog.AppLog.Error(exception);
            }
        }

        private void vButtonImportOnline_Click(object sender, EventArgs e)
        {
            try
            {
                // The null check below covers the case where the client could not be obtained.
                _InitLicence();
                if (_MagLicence == null)
                {
                    return;
                }
                

                CustomReports.Description.CustomReportDesc aggr = null;

                // Two steps: pick a report definition, then one of its revisions; cancelling
                // either leaves the current description untouched.
                ChooseDefFromStore choiceForm = new ChooseDefFromStore(_MagLicence, DalvaFen.TypeRemoteFile.Report);
                if (choiceForm.ShowDialog() == DialogResult.OK)
                {
                    FileDefInfos fdi = choiceForm.SelectedDef;
                    ChooseFileFromStore fileForm = new ChooseFileFromStore(_MagLicence,fdi.title,fdi.id);
                    if (fileForm.ShowDialog(this) != DialogResult.OK)
                        return;
                    var rev = fileForm.SelectedRev;


                    // The revision's content is fetched by id and parsed; a null parse result
                    // becomes an exception that the catch below logs.
                    aggr = CustomReports.Description.CustomReportDesc.LoadFromXMLWithError(
                        _MagLicence.GetFileById(rev.id));
                    if (aggr == null)
                        throw new InvalidOperationException(LoadResources.LoadPack.Translate("Impossible de charger le rapport sélectionné"));
                    // Takes the definition's uid so a later online save targets the same
                    // definition.
                    aggr.Id = fdi.uid;

                    ChangeReportDesc(aggr);
                    _SelectedReport = rev;

                    // Publishing is offered only for a revision whose pub flag is "0".
                    if (rev.pub == "0")
                        vButtonPublish.Visible = true;

                }
                

            }
            catch (Exception exception)
            {
                logger.ULog.AppLog.Error(exception,"Erreur lors du chargement du document");
            }
        }

        private void vButton2_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Keeps one backup: any older ".old" file is deleted first because File.Move fails
                // when the destination exists, then the current file becomes the backup, e.g.
                // report.xml moves to report.xml.old.
                if (File.Exists(saveFileDialog1.FileName + ".old"))
                    File.Delete(saveFileDialog1.FileName + ".old");

                if (File.Exists(saveFileDialog1.FileName))
                    File.Move(saveFileDialog1.FileName, saveFileDialog1.FileName + ".old");
                using (StreamWriter sw = new StreamWriter(saveFileDialog1.FileName))
                {
                    // Saved in the format version the description itself carries.
                    _CurrentReportDesc.SaveToStream(sw, _CurrentReportDesc.UseReportVersion);
                }
                // Gathers, once per UID, the library elements the report uses that are not
                // Original; if no render has loaded the library yet, nothing is gathered and no
                // element file is written.
                var libSel = new Dictionary<string, EMElement>();
                foreach (string UID in _CurrentReportDesc.CollectEMElementsUID())
                {
                    EMElement select = _Library != null ? _Library[UID] : null;
                    //import pour cet editeur seulement elements non originaux
                    if (select != null && !select.Original && !libSel.ContainsKey(select.UID))
                    {
                        libSel.Add(select.UID, select);
                    }
                }
                if (libSel.Count > 0)
                {
                    var eltdistri = new IOLicence.Distribution.DistributionFile<ManagedReports.Fichiers.ElementsDistribution>();

                    eltdistri.Data.Editor = LoadResources.LoadPack.ProductName;
                    eltdistri.Data.Author = string.Format("{0} ({1})", LienSGBDM.SGBDM.Replicateur.CurrentUser.Name, LienSGBDM.SGBDM.Replicateur.CurrentLicence.LicenceID);
                    eltdistri.Data.Collection = libSel.Values.ToArray(); ;
                    eltdistri.Data.Description = new LoadResources.LocalizableString("Exportation briques");
                    eltdistri.Data.Title = new LoadResources.LocalizableString("Exportation briques");
                    
                    try
                    {
                        // Elements go to a second file beside the report, e.g. report.xml gives
                        // report.xml-custom-elt.pereport.xml.
                        string eltxmlDstrPath = saveFileDialog1.FileName + "-custom-elt.pereport.xml";
                        using (StreamWriter sw2 = new StreamWriter(eltxmlDstrPath))
                        {
                            eltdistri.ExportToXml(sw2.BaseStream);
                        }

                        // Signing runs only when the private key is loaded; otherwise the file is
                        // left unsigned.
                        if (IOLicence.IOLicence.ZALVARENPrivateKey != null)
                        {
                            IOLicence.Distribution.DistributionSignature.Sign(eltxmlDstrPath);
                        }
                    }
                    catch(Exception ex)
                    {
                        // An element-export failure is logged; the report file written above is
                        // kept.
                        logger.ULog.AppLog.Error(ex);
                    }
                }
            }
        }

        private void vButtonChooseFilter_Click(object sender, EventArgs e)
        {
            // Acts only when the selected grid row is the Prop_XMLFilter property.
            if (propertyGrid1.SelectedGridItem != null
                && propertyGrid1.SelectedGridItem.PropertyDescriptor.Name == "Prop_XMLFilter")
            {
                var prop = propertyGrid1.SelectedGridItem;
                // The filter window is built on "FROM " plus the join that the grid selection
                // handler last stored in FieldSelector.DefaultQuery, so filter fields come from
                // the enclosing group's query.
                var selector = new ExtractionWindow.FiltersWindow(new ExtractionWindow.FrontEndFilterComponent("FROM " + FieldSelector.DefaultQuery));

                // A null property value starts the filter window with an empty filter.
                if (prop.Value == null)
                {
                    selector._ExtractComponent.XMLFilter = "";
                }
                else
                {
                    selector._ExtractComponent.XMLFilter = prop.Value as string;
                }

                // When ApresParentReactive fires, the edited filter is written through the
                // property descriptor onto the object that owns the property.
                selector.ApresParentReactive += delegate (Object snd, EventArgs e2)
                {
                    prop.PropertyDescriptor.SetValue(prop.Parent.Value, selector._ExtractComponent.XMLFilter);
                };
                selector.ShowOwned(this.FindForm());
               

            }
        }

        /// <summary>
        /// Walks up from the new selection to the nearest item whose property type is one of the
        /// three group description types, and derives the join offered to field pickers from that
        /// group's queries.
        /// </summary>
        private void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            string fromClause = "";
            string jforCData = "";

            var cur = e.NewSelection;
            while (cur != null)
            {
               // The group-type test covers the selected item itself as well as its ancestors.
               if (cur.PropertyDescriptor != null
                    && (cur.PropertyDescriptor.PropertyType == typeof(CustomReports.Description.CustomReportGroupDesc)
                    || cur.PropertyDescriptor.PropertyType == typeof(CustomReports.Description.CustomReportGeneralHeaderGroupDesc)
                    || cur.PropertyDescriptor.PropertyType == typeof(CustomReports.Description.CustomReportLevelableGroupDesc)))
                {
                    break;
                }
                cur = cur.Parent;
                // Field ids are read only from ancestors, and each match overwrites the previous
                // one, so the field nearest the group wins.
                if (cur != null)
                {
                    if (cur.Value is ConnectorDesc.Field)
                    {
                        jforCData = (cur.Value as ConnectorDesc.Field).RequestId;
                    }
                    else if (cur.Value is ConnectorDesc.Field[] && (cur.Value as ConnectorDesc.Field[]).Length>0)
                    {
                        jforCData = (cur.Value as ConnectorDesc.Field[])[0].RequestId;
                    }

                }
            }
            // With no group ancestor, cur is null and the default query becomes empty.
            if (cur != null)
            {
                // If the found value is not a CustomReportGroupDesc the as-cast gives null and the
                // join stays empty.
                CustomReports.Description.CustomReportGroupDesc g = cur.Value as CustomReports.Description.CustomReportGroupDesc;
                if (g != null && g.Queries!=null && g.Queries.Length> 0)
                {
                    // Picks the query whose Id matches the field's RequestId; if several match,
                    // the last wins. E.g. queries A (join T1) and B (join T2) with a field on B
                    // give T2.
                    foreach(var qr in g.Queries)
                    {
                        if(qr.Id== jforCData)
                        {
                            fromClause = qr.Join;
                        }
                    }
                    // No matching field falls back to the first query, so the example above
                    // without a field gives T1.
                    if (fromClause == "")
                        fromClause = g.Queries[0].Join;
                }
            }
            FieldSelector.DefaultNonNumericHide = false;
            FieldSelector.DefaultQuery = fromClause;
            try
            {
                // The filter button shows only while Prop_XMLFilter is selected; any exception
                // while checking is ignored and the button keeps its last state.
                vButtonChooseFilter.Visible = (propertyGrid1.SelectedGridItem != null && propertyGrid1.SelectedGridItem.PropertyDescriptor != null && propertyGrid1.SelectedGridItem.PropertyDescriptor.Name == "Prop_XMLFilter");
            }
            catch
            {

            }

        }

        private void vButtonExportOnLine_Click(object sender, EventArgs e)
        {
            _InitLicence();

            // The work delegate reloads the library from the database so the save dialog gets
            // current elements; the dialog itself opens in the completion delegate.
            Traitment traitement = new Traitment();
            traitement.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                var c = new LienSGBDM.ContexteFrontEnd(Source);
                _Library = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(c);
            };

            // The client is captured before the work starts; if it is null the completion delegate
            // does nothing.
            var maglicence = _MagLicence;
            traitement.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (maglicence == null)
                    return;
                piu_GestionStock.Metier.BaseSetup.MetierDefinitions metierRaw = new piu_GestionStock.Metier.BaseSetup.MetierDefinitions();
                // The description XML is wrapped as a definitions object, and its file descriptor
                // is resolved from that same XML before saving.
                metierRaw.SetDefinitionsDef(_CurrentReportDesc.ToXml());

                var filedesc = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.ResolveFileDescription(metierRaw.GetDefinitionsDef());
                metierRaw.SetDefinitionsFileDescriptor(filedesc);

                SaveFileToStore sftf = new SaveFileToStore(maglicence, metierRaw, _Library);
                // With a revision already loaded or saved, its definition is preset so the save
                // adds to that definition.
                if (_SelectedReport != null)
                {
                    sftf.SetCurrentDef(_SelectedReport.def);
                }
                if (sftf.ShowDialog(this) == DialogResult.OK)
                {
                    

                    // On success the new revision becomes current and the description takes the
                    // uid of the saved definitions.
                    _SelectedReport = sftf.CreatedRev;
                    _CurrentReportDesc.Id = metierRaw.GetDefinitionsUID();

                    if (sftf.CreatedRev.pub == "0")
                        vButtonPublish.Visible = true;

                }
            };


            traitement.BeginExecute(this);
        }

        private void vButtonPublish_Click(object sender, EventArgs e)
        {
            // Nothing to do without a store revision, or when it is already published ("1").
            if (_SelectedReport == null || _SelectedReport.pub=="1")
                return;

            Traitment traitement = new Traitment();
            string Message = string.Empty;
            traitement.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // Gets the confirmation text from the store; "<br/>" tags become line breaks so
                // the message box shows separate lines.
                Message = _MagLicence.ConfirmPublishFile(_SelectedReport.id).Replace("<br/>", "\r\n");
            };

            traitement.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // An empty message or an error skips the confirmation entirely.
                if (Error == null && Message != "")
                {
                    if (MessageBox.Show(this.FindForm(), Message, "Publier le fichier ?", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        _MagLicence.PublishFile(_SelectedReport.id);
                        // The local flag is updated so this button handler returns early next
                        // time, and the button is hidden.
                        _SelectedReport.pub = "1";
                        vButtonPublish.Visible = false;
                    }
                }
            };
            traitement.BeginExecute(this.FindForm());
        }

        private void vButtonSyncParams_Click(object sender, EventArgs e)
        {
            _InitLicence();

            Traitment traitement = new DesignProgress.Traitment();
            traitement.TraitmentProc += delegate(Traitment Source, ProgressStats stats)
            {
                var filterContext = new LienSGBDM.ContexteFrontEnd(Source);
                // Loads the parameter set for the current licence, store number and user profile,
                // then sends it to the store client.
                var parambuilder = norroZo.Parametre.MetierParametre.LoadFromAllMagasinProfil(filterContext, LienSGBDM.SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set, LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin, LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil);
                _MagLicence.SyncParamDef(parambuilder);

            };

            traitement.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Success and failure are both reported in a message box; the error text is
                // included in the failure message.
                if (Error==null)
                {
                    MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Synchronisation des paramètres disponibles dans Polaris effectuée !"));
                }
                else
                {
                    MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Erreur de synchronisation : " + Error.Message));
                }
            };


            traitement.BeginExecute(this.FindForm());
        }
        /// <summary>
        /// Maps a preview pixel to the debug object drawn there, or null when there is no buffer,
        /// the conversion fails or the page is beyond the buffer's pages.
        /// </summary>
        private DebugRenderedObject LocateObjectAtPixelPosition(int x, int y, out int pageIndex)
        {
            pageIndex = 0;
            DebugRenderedObjectBuffer debugBuffer = _DebugBuffer;
            if (debugBuffer == null)
                return null;

            PointF ptf = new PointF();
            if (vPreviewControl1.ConvertPixelToPhysical(new Point(x, y), out pageIndex, out ptf)
                && debugBuffer.Pages.Count > pageIndex)
            {
                DebugRenderedPage pg = debugBuffer.Pages[pageIndex];
                // The converted point is a fraction of the page, so it is scaled to page units:
                // (0.5, 0.25) on a 210 by 297 page gives (105, 74.25).
                ptf.X = (float)(ptf.X * pg.PageWidth);
                ptf.Y = (float)(ptf.Y * pg.PageHeight);
                //on prend d'abord les objets non "conteneur" - il semblerait que ce soit le tableau de block
                //qui gagne les clics sinon
                for (int i = pg.Objects.Count - 1; i >= 0; i--)
                {
                    if (pg.Objects[i].Bounds.Contains(ptf))
                    {
                        return pg.Objects[i];
                    }
                }
                // Each list is scanned from last to first, so a later entry wins over an earlier
                // one with overlapping bounds.
                for (int i = pg.Blocks.Count - 1; i >= 0; i--)
                {
                    if (pg.Blocks[i].Bounds.Contains(ptf))
                    {
                        return pg.Blocks[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first pre-order: the item itself, then each child's whole subtree in order.
        /// </summary>
        private static IEnumerable<GridItem> EnumerateAllItems(GridItem item)
        {
            if (item == null)
                yield break;

            yield return item;

            foreach (GridItem child in item.GridItems)
                foreach (GridItem yielder in EnumerateAllItems(child))
                    yield return yielder;
        }

        /// <summary>
        /// Climbs from the selected item to the root so the whole grid tree is visited, not just
        /// the selected branch.
        /// </summary>
        private static IEnumerable<GridItem> EnumerateAllItems(PropertyGrid grid)
        {
            if (grid == null)
                yield break;

            var cur = grid.SelectedGridItem;
            while (cur.Parent != null)
                cur = cur.Parent;

            foreach (GridItem root in EnumerateAllItems(cur))
                yield return root;

        }

        /// <summary>
        /// Rendering fills WorkReportDescription's debug list, while the grid shows
        /// ReportDescription; the code relies on both lists having the same order, so index 3 in
        /// the work list maps to entry 3 of the edited list.
        /// </summary>
        private object FindRealDebugObject(object item)
        {
            if (_CurrentReportPreview != null
                && _CurrentReportPreview.ReportDescription != null
                && _CurrentReportPreview.ReportDescription.DebugItems != null
                && _CurrentReportPreview.WorkReportDescription != null
                && _CurrentReportPreview.WorkReportDescription.DebugItems != null)
            {
                int index = _CurrentReportPreview.WorkReportDescription.DebugItems.IndexOf(item);
                // Null when the item is not in the work list or the edited list is too short for
                // that index.
                if (index >= 0 && _CurrentReportPreview.ReportDescription.DebugItems.Count > index)
                {
                    return _CurrentReportPreview.ReportDescription.DebugItems[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Recursion reaches the root first and expands on the way back down, so each ancestor is
        /// expanded before its child; the item itself is expanded too if it can be.
        /// </summary>
        private void ExpandParent(GridItem item)
        {
            if (item.Parent != null)
                ExpandParent(item.Parent);
            if (item.Expandable)
                item.Expanded = true;
        }

        private void vPreviewControl1_EditMouseMove(object sender, MouseEventArgs e)
        {
            // Cleared on every move so at most the object under the cursor stays outlined.
            vPreviewControl1.ClearHighlights();
            int pageIndex = 0;
            DebugRenderedObject o = LocateObjectAtPixelPosition(e.X, e.Y, out pageIndex);
            if (o != null)
            {
                object o2 = FindRealDebugObject(o.RenderedElements);
                if (o2 != null)
                {
                    DebugRenderedPage pg = _DebugBuffer.Pages[pageIndex];
                    // Bounds are divided by page size to give page fractions: X 105 and width 21
                    // on a 210-wide page give 0.5 to 0.6, which are then converted back to pixels.
                    PointF target1 = new PointF((float)(o.Bounds.X / pg.PageWidth), (float)(o.Bounds.Y / pg.PageHeight));
                    PointF target2 = new PointF((float)((o.Bounds.X + o.Bounds.Width) / pg.PageWidth), (float)((o.Bounds.Y + o.Bounds.Height) / pg.PageHeight));
                    Point pt1 = new Point();
                    Point pt2 = new Point();
                    // Draws the outline only when both corners convert to pixels.
                    if (vPreviewControl1.ConvertPhysicalToPixel(target1, pageIndex, out pt1) && vPreviewControl1.ConvertPhysicalToPixel(target2, pageIndex, out pt2))
                    {
                        Rectangle r = new Rectangle(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
                        vPreviewControl1.AddHighlight(new VegaControl.PrintPreviewControlEx.Highlight(r, Pens.OrangeRed));
                    }
                }
            }
        }

        private void vPreviewControl1_EditMouseClick(object sender, MouseEventArgs e)
        {
            int pageIndex = 0;
            DebugRenderedObject o = LocateObjectAtPixelPosition(e.X, e.Y, out pageIndex);
            if (o != null)
            {
                object o2 = FindRealDebugObject(o.RenderedElements);
                if (o2 != null)
                {
                    foreach (GridItem gi in EnumerateAllItems(propertyGrid1))
                    {
                        // Matched by reference, since both operands are typed object; only the
                        // first match is expanded and selected.
                        if (gi.Value == o2)
                        {
                            ExpandParent(gi);
                            gi.Select();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inputs of the last render started; RenderPreview compares against them to skip
        /// rerenders.
        /// </summary>
        string OldCRD = "";
        string OldExempleSet= "";

        /// <summary>
        /// Exports the newest suitable release of each store report whose title contains "par
        /// défaut", plus the elements each uses, into Rapports and Analyses subfolders of a chosen
        /// folder.
        /// </summary>
        private void vBEDefault_Click(object sender, EventArgs e)
        {
            _InitLicence();
            Dictionary<string, FileDefInfos> cats = new Dictionary<string, FileDefInfos>();
            List<FileDefRelease> fr = new List<FileDefRelease>();
            
            folderBrowserDialog1.SelectedPath = "C:\\Users\\dev\\Polaris\\" + LoadResources.LoadPack.ProductVersion.Major.ToString() + "." + String.Format("{0:00}", LoadResources.LoadPack.ProductVersion.Minor) + "\\sources\\RepDaemon\\RepDaemon\\Utilitaires\\MiseAJour\\Formats\\Definitions";
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                var dossier = folderBrowserDialog1.SelectedPath;

                // The first delegate gets a database context and fills cats and fr; the second
                // delegate reads those shared lists to write the files.
                LienSGBDM.SGBDM.Action(this.FindForm(),
                delegate (LienSGBDM.ContexteFrontEnd c)
                {
                    _Library = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(c);
                    List<string> reqIdList = new List<string>();
                    foreach (var fdi in _MagLicence.GetFileList(DalvaFen.TypeRemoteFile.Report))
                    {
                        // The title test ignores letter case; cats maps each matched id to its
                        // definition info.
                        if (fdi.title.ToLower().IndexOf("par défaut") >= 0)
                        {

                            cats.Add(fdi.id, fdi);
                            reqIdList.Add(fdi.id);
                        }
                    }
                    fr.AddRange(_MagLicence.GetFileInfos(reqIdList).Values);

                    //correction format r0 => r00
                    foreach (var ees in fr)
                    {
                        // Pads a one-digit minor release so decimal comparison orders correctly:
                        // "5.3" becomes "5.03", which then sorts below "5.10".
                        string[] spp = ees.rels.Split('.');
                        if (spp.Length > 1 && spp[1].Length==1)
                        {
                            ees.rels = spp[0] + ".0" + spp[1];
                        }
                    }

                    // Sorts by definition number ascending, then release descending, so each
                    // definition's newest release comes first.
                    fr.Sort((FileDefRelease x, FileDefRelease y) => {if (x.def != y.def) { return Convert.ToInt32(x.def).CompareTo(Convert.ToInt32(y.def)); } return -Convert.ToDecimal(x.rels, System.Globalization.CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y.rels, System.Globalization.CultureInfo.InvariantCulture)); });
                    
                },

                delegate (DesignProgress.Traitment t)
                {
                    string lastCat = "";
                    foreach (var ee in fr)
                    {
                        // Takes the first release per definition that is not newer than the
                        // product version, Major plus Minor/100. With version 5.12 and releases
                        // 5.20, 5.10, 5.03, release 5.20 is skipped, 5.10 is exported, and 5.03 is
                        // skipped because lastCat now matches.
                        if (ee.def != lastCat && Convert.ToDecimal(ee.rels, System.Globalization.CultureInfo.InvariantCulture) <= (decimal)LoadResources.LoadPack.ProductVersion.Major + ((decimal)LoadResources.LoadPack.ProductVersion.Minor) / 100)
                        {
                            lastCat = ee.def;
                            if (cats.ContainsKey(ee.def))
                            {
                                // Spaces and slashes in the title become underscores, so the title
                                // can be used as a file name.
                                string defName = cats[ee.def].title.Replace(" ", "_").Replace("/", "_");

                                CustomReports.Description.CustomReportDesc ccrd = CustomReports.Description.CustomReportDesc.LoadFromXMLWithError(
                                     _MagLicence.GetFileById(ee.id)); 
                                if (ccrd == null)
                                    throw new InvalidOperationException(LoadResources.LoadPack.Translate("Impossible de charger le rapport sélectionné"));
                                ccrd.Id = cats[ee.def].uid;

                                using (StreamWriter sw = new StreamWriter(dossier + "/Rapports/" + defName + ".xml"))
                                {
                                    // Always written in format version 2, unlike the manual
                                    // export.
                                    ccrd.SaveToStream(sw, 2);
                                }


                                var libSel = new Dictionary<string, EMElement>();
                                foreach (string UID in ccrd.CollectEMElementsUID())
                                {
                                    // Unlike the manual export, original elements are included
                                    // too; the library was reloaded just above, so it is not null
                                    // here.
                                    EMElement select = _Library[UID];
                                    if (select != null && !libSel.ContainsKey(select.UID))
                                    {
                                        libSel.Add(select.UID, select);
                                    }
                                }
                                if (libSel.Count > 0)
                                {

                                    foreach (var rs in libSel)
                                    {
                                        try
                                        {
                                            string eltxmlDstrPath = rs.Value.UID + "-custom-elt.xml";
                                            // One UTF-16 file per element named by its UID; a
                                            // failure is logged and the remaining elements still
                                            // export.
                                            using (StreamWriter sw2 = new StreamWriter(dossier + "/Analyses/"+eltxmlDstrPath,false, System.Text.Encoding.Unicode))
                                            {
                                                sw2.Write(rs.Value.ExportToXml());
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.ULog.AppLog.Error(ex);
                                        }
                                    }
                                }



                            }
                        }
                    }
                    // Shown after every qualifying definition has been written.
                    MessageBox.Show(this, "Terminé", "");
                });

            }
        }

    }
}
