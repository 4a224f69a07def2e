/*
 * Combines a text box and a folder dialog into a folder-path field that reports edits to its host.
 * The path is kept only in vTextBoxRep.Text, which Repertoire reads and writes directly. Typing,
 * picking a folder through the button, or calling OnDataChanged all raise DataChanged. The
 * control's own Validated event is relayed as DataValidated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox
{
    [ToolboxItem(false)]
    public partial class AvRepertoire : VegaControl.VUserControl, VegaControl.IHotModifiableCtrl
    {
        #region IHotModifiableCtrl Membres

        public event EventHandler DataValidated;

        public string Repertoire
        {
            get
            {
                return this.vTextBoxRep.Text;
            }
            set
            {
                this.vTextBoxRep.Text = value;
            }
        }

        public AvRepertoire()
        {
            InitializeComponent();
        }

        //--------------------------------------------------------------
        // on déclenche l'evenement DataChanged
        //--------------------------------------------------------------
        private void vButtonSelect_Click( object sender, EventArgs e )
        {
            // Cancelling the dialog leaves the box as it was.
            if ( this.folderBrowserDialog1.ShowDialog() != DialogResult.OK )
                return;
            // Assigning the text can already raise DataChanged through vTextBoxRep_TextChanged, so
            // after a pick subscribers may receive it twice.
            this.vTextBoxRep.Text = this.folderBrowserDialog1.SelectedPath;

            if ( this.DataChanged != null )
                DataChanged( this, EventArgs.Empty );
        }

        //--------------------------------------------------------------
        private void vTextBoxRep_Validated( object sender, EventArgs e )
        {
            if ( this.DataValidated != null )
                DataValidated( this, EventArgs.Empty );
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// Lets a caller point the user at a rejected value: focus moves to the text box and its
        /// whole content is selected, ready to be overwritten.
        /// </summary>
        public void SelectToCorrect()
        {
            this.vTextBoxRep.Focus();
            this.vTextBoxRep.SelectAll();
        }

        #endregion
        //--------------------------------------------------------------
        private void vTextBoxRep_TextChanged( object sender, EventArgs e )
        {
            if ( this.DataChanged != null )
                DataChanged( this, EventArgs.Empty );
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Déclenche l'evenement DataChanged
        /// </summary>
        public void OnDataChanged()
        {
            if ( this.DataChanged != null )
                DataChanged( this, EventArgs.Empty );
        }

    }
}
