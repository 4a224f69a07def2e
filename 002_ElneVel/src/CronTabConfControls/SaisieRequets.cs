/*
 * Edits one SQL request block, split into SELECT, FROM, WHERE and a trailing part plus an Ensemble
 * value, inside a shared list of blocks. SetBrowseContext must supply that list before a new block
 * is confirmed, because vOk_Click appends to it. LoadData shows the window either empty for
 * creation or filled from an existing block. On OK each text is stored as Base64 of its UTF-8
 * bytes, and LoadData reverses that encoding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;

using EditionsSpec.Cron;
using VegaControl.Templates;

namespace ElneVel.CronTabConfControls
{
    public partial class SaisieRequets : TemplateRecord.BrowseForm
    {
        /// <summary>
        /// List owned by the caller: new blocks are appended here on OK and deleted blocks are
        /// removed from it.
        /// </summary>
        List<ExportCronArgs.BlockRequet> _ListeRequete;

        public SaisieRequets()
        {
            InitializeComponent();
        }

        public override bool GetCanGetBack()
        {
            return vCheckBox1.Checked;
        }

        public override void SetCanGetBack(bool Value)
        {
            // Only enables or disables the "stay in creation" box; its checked state is set by
            // SetAgainFlag.
            vCheckBox1.Enabled = Value;
        }

        public override bool GetIfWantToBeRecalled()
        {
            return vCheckBox1.Checked;
        }

        public override void SetAgainFlag(bool Value)
        {
            vCheckBox1.Checked = Value;
        }
        private void vOk_Click(object sender, EventArgs e)
        {
            ExportCronArgs.BlockRequet block = null;

            // An existing block passed to LoadData is edited in place; otherwise a fresh block is
            // built.
            if (_No_Interne != null && _No_Interne is ExportCronArgs.BlockRequet)
                block = (ExportCronArgs.BlockRequet)_No_Interne;
            else
            {
                block = new ExportCronArgs.BlockRequet();
            }

            // For example, "a" is stored as "YQ==", and empty text gives an empty string.
            block.b64SqlQueryFields = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(vTextBoxSQLSelect.Text));
            block.b64SqlQueryJoin   = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(vTextBoxSQLFrom.Text));
            block.b64SqlQueryWhere  = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(vTextBoxSQLWhere.Text));
            block.b64SqlQueryNext   = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(vTextBoxSQLNext.Text));
            block.Ensemble          = (Ensemble) avComboBoxEnum1.SelectedItem;

            // An edited block is already in the list, so only a new one is added, which avoids a
            // duplicate entry.
            if (!object.ReferenceEquals(block, _No_Interne))
                _ListeRequete.Add(block);

            this._EngOk = true;
            this.Close();
        }

        public override void LoadData(object Reference, bool Clone = false, string NamePluginsAddons = "")
        {
             _No_Interne = Reference;

            VForm form = GetWindow();
            
            form.ConstructPluginsAddons("");

            // A null or empty-string reference means creation mode.
            if (_No_Interne == null || _No_Interne.ToString() == "")
                EnCreation();
            else
            {
                ExportCronArgs.BlockRequet block = (ExportCronArgs.BlockRequet)Reference;

                // Carriage returns are dropped before splitting on line feeds, so "a\r\nb" gives
                // the two lines "a" and "b".
                vTextBoxSQLSelect.Lines = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryFields)).Replace("\r", "").Split('\n');
                vTextBoxSQLFrom.Lines   = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryJoin)).Replace("\r", "").Split('\n');
                vTextBoxSQLWhere.Lines  = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryWhere)).Replace("\r", "").Split('\n');
                vTextBoxSQLNext.Lines   = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryNext)).Replace("\r", "").Split('\n');

                avComboBoxEnum1.SelectedItem = block.Ensemble;
                this.Text = LoadResources.LoadPack.Translate("Modification d'une requête");
            }

            form.ShowOwned();
        }

        public override void SetBrowseContext(object Data)
        {
            _ListeRequete = (List<ExportCronArgs.BlockRequet>)Data;
        }

        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            // List.Remove ignores blocks that are not in the list.
            foreach (object elt in reference)
            {
                _ListeRequete.Remove((ExportCronArgs.BlockRequet)elt);
            }

            if (WhenFinishCall != null)
                WhenFinishCall(this, EventArgs.Empty );
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
