using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignProgress;
using Listes;
using LoadResources;
using logger;
using ObnoTor;
using TemplateObjet;
using VegaControl;

namespace TemplateRecord
{
    /// <summary>
    /// Fiche de saisie d'un enregistrement, ouverte par une liste (TypeFormSaisie) dans sa fenêtre
    /// RecordObjectContainer : LoadData lit l'enregistrement dans un traitement de fond puis montre
    /// la fenêtre ; SaveData prépare, contrôle puis écrit, et ferme la fenêtre.
    /// Une référence vide ouvre la fiche en création.
    /// </summary>
    public partial class RecordObjectControl : VUserControl, IBrowseRecordFormTemplate, IUpdateIU
    {
        public class DataWritedEventArgs : EventArgs
        {
            /// <summary>
            /// Ferme la fenêtre après l'écriture.
            /// </summary>
            public bool CloseWindow = true;
            /// <summary>
            /// La fiche reste en création : une nouvelle validation crée un autre enregistrement.
            /// </summary>
            public bool KeepInCreation;
        }
        public delegate void DataWritedEventHandler(RecordObjectControl Source, DataWritedEventArgs Args);

        /// <summary>
        /// Après l'écriture de l'enregistrement (_Reference porte sa clé).
        /// </summary>
        public event DataWritedEventHandler DataWrited;
        /// <summary>
        /// Après l'affichage de la fenêtre qui contient la fiche.
        /// </summary>
        public event EventHandler ContainerShown;
        [Browsable(true)]
        public event EventHandler ApresLectureXml;
        [Browsable(true)]
        public event EventHandler AvantSauvegardXml;

        public VTooltip vToolTip = new VTooltip();

        protected object _Reference = "";
        protected bool _ValidatedRecord;
        protected bool _CreationMode = true;
        protected bool _Clone;
        protected object _LoadedData;
        private RecordObjectContainer _Window;
        private readonly List<long> _TagSelect = new List<long>();

        public RecordObjectControl()
        {
            InitTableSchema();
        }

        partial void InitTableSchema();
        partial void SetTableSchema(string Table);

        #region Propriétés
        /// <summary>
        /// La fenêtre qui contient la fiche peut être redimensionnée.
        /// </summary>
        [DefaultValue(true)]
        public bool ParentResizable { get; set; } = true;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsInCreation
        {
            get { return _CreationMode; }
        }

        [Browsable(false)]
        public List<long> TagSelect
        {
            get { return _TagSelect; }
        }

        /// <summary>
        /// Magasins destinataires des écritures ; null : ceux du réplicateur.
        /// </summary>
        [Browsable(false)]
        public virtual string[] No_Magasins
        {
            get { return null; }
        }
        #endregion

        #region Fenêtre
        public virtual RecordObjectContainer GetNewRecordWindow()
        {
            return new RecordObjectContainer(this);
        }

        public VForm CreateRecordWindow(Form Parent)
        {
            _Window = GetNewRecordWindow();
            if (Parent != null)
                _Window.Owner = Parent;
            return _Window;
        }

        /// <summary>
        /// La fenêtre de la fiche : celle créée par CreateRecordWindow, sinon celle qui la contient.
        /// </summary>
        public VForm GetWindow()
        {
            if (_Window != null && !_Window.IsDisposed)
                return _Window;
            return FindForm() as VForm;
        }

        protected virtual string GetTitleOnCreate()
        {
            return "";
        }
        protected virtual string GetTitleOnUpdate()
        {
            return "";
        }
        /// <summary>
        /// Table de la fiche, qui donne son schéma à TableSchema.
        /// </summary>
        protected virtual string GetSQLTableName()
        {
            return "";
        }

        /// <summary>
        /// Montre la fenêtre de la fiche une fois ses données prêtes.
        /// </summary>
        protected void ShowWindow()
        {
            if (_Window == null || _Window.IsDisposed)
                return;
            _Window.SetTitle(_CreationMode ? GetTitleOnCreate() : GetTitleOnUpdate());
            _Window.InitGetBack();
            if (!_Window.Visible)
                _Window.ShowOwned();
        }

        protected void CloseWindow()
        {
            VForm f = GetWindow();
            if (f != null && !f.IsDisposed)
            {
                f.ForceClose = true;
                // Une fiche fermée après son enregistrement rend OK à qui l'a ouverte (ApresParentReactive).
                if (_ValidatedRecord)
                    f.DialogResult = DialogResult.OK;
                f.Close();
            }
        }

        internal void OnContainerShown()
        {
            ContainerShown?.Invoke(this, EventArgs.Empty);
        }
        internal void OnApresLectureXml()
        {
            ApresLectureXml?.Invoke(this, EventArgs.Empty);
        }
        internal void OnAvantSauvegardXml()
        {
            AvantSauvegardXml?.Invoke(this, EventArgs.Empty);
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
        }
        #endregion

        #region Contexte de la liste
        public virtual void SetBrowseContext(object Data)
        {
        }

        /// <summary>
        /// La liste rappellera la fiche (création suivante ou ligne suivante).
        /// </summary>
        public virtual void SetAgainFlag(bool Value)
        {
            if (_Window != null)
                _Window.SetCanGetBack(Value);
        }

        public bool GetIfRecordValidated()
        {
            return _ValidatedRecord;
        }

        public virtual bool GetIfWantToBeRecalled()
        {
            return _Window != null && _Window.GetCanGetBack();
        }

        public object GetActiveReference()
        {
            return _Reference;
        }

        public virtual bool ContainHasBeenModified()
        {
            return false;
        }
        #endregion

        #region Lecture
        /// <summary>
        /// Ouvre la fiche sur l'enregistrement Ref ("" : création). Clone lit l'enregistrement
        /// pour en créer un autre.
        /// </summary>
        public virtual void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            _Reference = Ref ?? "";
            _Clone = Clone;
            _ValidatedRecord = false;
            _CreationMode = Convert.ToString(_Reference) == "" || Clone;
            SetTableSchema(GetSQLTableName());

            if (NamePluginsAddons != "" && GetWindow() != null)
                GetWindow().ConstructPluginsAddons(NamePluginsAddons);

            if (Convert.ToString(_Reference) == "")
            {
                OnOpeningCreation();
                ShowWindow();
            }
            else
            {
                OnOpeningUpdate();
                Traitment ThreadLecture = new Traitment(LoadPack.Translate("Lecture des données"));
                ThreadLecture.TraitmentProc += (Traitment Source, ProgressStats Stats) => { _LoadedData = LoadingData(Source); };
                ThreadLecture.TraitmentComplete += ThreadLecture_TraitmentComplete;
                ThreadLecture.BeginExecute(GetWindow()?.Owner ?? (Control)this);
            }
        }

        protected virtual void OnOpeningCreation()
        {
        }
        protected virtual void OnOpeningUpdate()
        {
        }

        /// <summary>
        /// Lit l'enregistrement _Reference, dans le thread de lecture.
        /// </summary>
        protected virtual object LoadingData(Traitment ReadingTraitment)
        {
            return null;
        }

        /// <summary>
        /// Affiche les données lues, dans le thread de la fenêtre.
        /// </summary>
        protected virtual void DataLoaded(object LoadedData)
        {
        }

        /// <summary>
        /// Fin de la lecture : affiche les données et montre la fenêtre ; sur une erreur la fenêtre
        /// n'est pas montrée (celle de l'affichage est montrée ici, celle de la lecture par le traitement).
        /// </summary>
        protected virtual void ThreadLecture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                try
                {
                    DataLoaded(_LoadedData);
                    ShowWindow();
                    return;
                }
                catch (Exception e)
                {
                    Source.Logs.Error(e);
                    MessageBox.Show(GetWindow()?.Owner, e.Message, Source.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (_Window != null && !_Window.Visible)
                _Window.Dispose();
        }
        #endregion

        #region Écriture
        /// <summary>
        /// Copie la saisie dans les données à écrire.
        /// </summary>
        protected virtual void PrepareData()
        {
        }

        /// <summary>
        /// Contrôle la saisie ; faux bloque l'écriture.
        /// </summary>
        protected virtual bool CheckData()
        {
            return true;
        }

        /// <summary>
        /// Écrit les données, dans le thread d'écriture.
        /// </summary>
        protected virtual void WritingData(Traitment WritingTraitment, object Data)
        {
        }

        public virtual void SaveData()
        {
            PrepareData();
            if (!CheckData())
                return;

            Traitment ThreadEcriture = new Traitment(LoadPack.Translate("Enregistrement des données"));
            ThreadEcriture.TraitmentProc += (Traitment Source, ProgressStats Stats) => WritingData(Source, _LoadedData);
            ThreadEcriture.TraitmentComplete += ThreadEcriture_TraitmentComplete;
            ThreadEcriture.BeginExecute(GetWindow() ?? (Control)this);
        }

        private void ThreadEcriture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Sur une erreur, Traitment l'affiche et la fiche reste ouverte.
            if (Error != null)
                return;
            DataWritten();
        }

        /// <summary>
        /// Après l'écriture : la fiche est validée, DataWrited décide de la suite.
        /// </summary>
        protected void DataWritten()
        {
            _ValidatedRecord = true;
            DataWritedEventArgs Args = new DataWritedEventArgs { KeepInCreation = _CreationMode };
            DataWrited?.Invoke(this, Args);
            _CreationMode = Args.KeepInCreation;
            if (Args.CloseWindow)
                CloseWindow();
        }
        #endregion

        #region Suppression
        /// <summary>
        /// Supprime les enregistrements (Quarantaine : leur état, à la même position), dans le
        /// thread de suppression.
        /// </summary>
        protected virtual void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
        }

        public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            Traitment ThreadSuppression = new Traitment(LoadPack.Translate("Suppression des données"));
            ThreadSuppression.TraitmentProc += (Traitment Source, ProgressStats Stats) => DeletingData(Source, reference, Quarantaine);
            ThreadSuppression.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (_Window != null && !_Window.Visible)
                    _Window.Dispose();
                WhenFinishCall?.Invoke(this, EventArgs.Empty);
            };
            ThreadSuppression.BeginExecute(GetWindow()?.Owner ?? (Control)this);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                vToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
