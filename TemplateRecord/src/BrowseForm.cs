/*
 * Gives a record form do-nothing defaults that a derived form fills in. Reading runs LoadingData
 * in a background Traitment and hands its result to DataLoaded; deleting sends the instructions
 * built by InstructionDelete to the replicator. The form is both template and container, so
 * GetWindow and GetContain return this. The Owner set by CreateRecordWindow is the parent of both
 * traitments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using Listes;
using LoadResources;
using ObnoTor;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;

namespace TemplateRecord
{
    /// <summary>
    /// Fenêtre de saisie d'un enregistrement d'une liste, faite d'une seule fenêtre : LoadData ouvre en
    /// création (EnCreation) ou lit l'enregistrement (LoadingData, puis DataLoaded) et montre la
    /// fenêtre. La fenêtre met _EngOk à vrai quand elle a enregistré.
    /// </summary>
    public class BrowseForm : VForm, IBrowseRecordFormTemplate, IBrowseRecordFormTemplateContainer
    {
        /// <summary>
        /// Reference of the record being shown; null or empty means creation. GetActiveReference
        /// returns it as it is.
        /// </summary>
        protected object _No_Interne;
        /// <summary>
        /// False until the form has saved; every LoadData resets it, and GetIfRecordValidated reads
        /// it.
        /// </summary>
        protected bool _EngOk;
        private readonly List<long> _TagSelect = new List<long>();

        [Browsable(false)]
        public List<long> TagSelect
        {
            get { return _TagSelect; }
        }

        [Browsable(false)]
        public virtual string[] No_Magasins
        {
            // Null by default; this value is what deletion passes to the replicator.
            get { return null; }
        }

        public VForm CreateRecordWindow(Form Parent)
        {
            // A null parent keeps the current Owner, which then parents the reading and deletion
            // traitments.
            if (Parent != null)
                Owner = Parent;
            return this;
        }

        public VForm GetWindow()
        {
            return this;
        }

        public IBrowseRecordFormTemplate GetContain()
        {
            return this;
        }

        public void SetTitle(string Title)
        {
            Text = Title;
        }

        /// <summary>
        /// No-op here, so GetCanGetBack stays false and the form never asks to be recalled unless a
        /// derived form overrides both.
        /// </summary>
        public virtual void SetCanGetBack(bool Value)
        {
        }

        public virtual bool GetCanGetBack()
        {
            return false;
        }

        public virtual void InitGetBack()
        {
        }

        public virtual void SetAgainFlag(bool Value)
        {
            SetCanGetBack(Value);
        }

        public virtual void SetBrowseContext(object Data)
        {
        }

        public bool GetIfRecordValidated()
        {
            return _EngOk;
        }

        public virtual bool GetIfWantToBeRecalled()
        {
            return GetCanGetBack();
        }

        public object GetActiveReference()
        {
            return _No_Interne;
        }

        #region Lecture
        public virtual void EnCreation()
        {
        }

        public virtual void LoadData(object Reference, bool Clone = false, string NamePluginsAddons = "")
        {
            _No_Interne = Reference;
            _EngOk = false;
            // Plug-in tabs are built before the data is read or the creation state is set up.
            if (NamePluginsAddons != "")
                ConstructPluginsAddons(NamePluginsAddons);

            // A null reference, or one whose text is empty, opens the form in creation at once,
            // with no read.
            if (Reference == null || Reference.ToString() == "")
            {
                EnCreation();
                InitGetBack();
                ShowOwned();
            }
            else
            {
                Traitment ThreadLecture = new Traitment(LoadPack.Translate("Lecture des données"));
                // Runs in the traitment's thread; its result reaches the completion handler
                // through ContextReturnData.
                ThreadLecture.TraitmentProc += (Traitment Source, ProgressStats Stats) => { Source.ContextReturnData = LoadingData(Source); };
                ThreadLecture.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    // On a read error the form is disposed and never shown.
                    if (Error != null)
                    {
                        Dispose();
                        return;
                    }
                    // Clone and the plug-in name reach DataLoaded unchanged; the recall box is set
                    // up before the form is shown.
                    DataLoaded(Source.ContextReturnData, Clone, NamePluginsAddons);
                    InitGetBack();
                    ShowOwned();
                };
                ThreadLecture.BeginExecute(Owner);
            }
        }

        /// <summary>
        /// Lit l'enregistrement _No_Interne, dans le thread de lecture.
        /// </summary>
        protected virtual object LoadingData(Traitment ReadingTraitment)
        {
            // Reads nothing by default, so DataLoaded receives null.
            return null;
        }

        protected virtual void DataLoaded(object LoadedData, bool Clone = false, string NamePluginsAddons = "")
        {
        }
        #endregion

        #region Suppression
        /// <summary>
        /// Instruction de suppression d'un enregistrement.
        /// </summary>
        protected virtual Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return null;
        }

        /// <summary>
        /// Envoie au réplicateur les InstructionDelete des enregistrements, en un seul travail.
        /// </summary>
        protected virtual void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instructions = new Instructions();
            // reference and Quarantaine are paired by index, so Quarantaine needs at least as many
            // entries as reference; each pair becomes one instruction.
            for (int i = 0; i < reference.Length; i++)
                instructions.Add(InstructionDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));

            // All instructions go in one message; any answer other than OK is thrown as a
            // RepException, which fails the deletion traitment.
            RepMessage m = SGBDM.SendToReplicateur(DeleteTraitment, instructions, No_Magasins);
            if (m.AnswerCode != RepAnswerCode.OK)
                throw new RepException(m);
        }

        public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            Traitment ThreadSuppression = new Traitment(LoadPack.Translate("Suppression des données"));
            ThreadSuppression.TraitmentProc += (Traitment Source, ProgressStats Stats) => DeletingData(Source, reference, Quarantaine);
            ThreadSuppression.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                // A form used only to delete and never shown is disposed here; a visible one stays
                // open.
                if (!Visible)
                    Dispose();
                // Called after success and after failure alike.
                WhenFinishCall?.Invoke(this, EventArgs.Empty);
            };
            ThreadSuppression.BeginExecute(Owner);
        }
        #endregion
    }
}
