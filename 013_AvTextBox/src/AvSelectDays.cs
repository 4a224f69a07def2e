/*
 * Seven check boxes in a group box let the user pick days of the week. The selection is exposed in
 * two interchangeable forms, a bit mask (SelectedDays) and a comma string of day numbers
 * (DaysList); both are read from and written straight to the check boxes, with no separate field.
 * vCheckBox0 is Sunday and vCheckBox1 to vCheckBox6 run Monday to Saturday, matching bit n and
 * digit n. The constructor hooks every check box's CheckedChanged to the same handler, so any
 * change, by the user or by a setter, raises DataChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox
{
    public partial class AvSelectDays : VegaControl.VUserControl, VegaControl.IHotModifiableCtrl
    {
        /// <summary>
        /// Bit n matches check box n, so Sunday is bit 0 and Saturday bit 6; days combine with |,
        /// e.g. Monday plus Wednesday is 2 | 8 = 10.
        /// </summary>
        [Flags]
        public enum SelectableDayOfWeek : int
        {
            Dimanche = 1 << 0,
            Lundi = 1 << 1,
            Mardi = 1 << 2,
            Mercredi = 1 << 3,
            Jeudi = 1 << 4,
            Vendredi = 1 << 5,
            Samedi = 1 << 6
        };

        public event EventHandler DataChanged;

        [Category( "Affichage" )]
        [Description( "Obtient ou définit le libellé de cet objet" )]
        [Browsable( true )]
        public string Libelle
        {
            get
            {
                return this.vGroupBox1.Text;
            }
            set
            {
                this.vGroupBox1.Text = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public SelectableDayOfWeek SelectedDays
        {
            // Starts from 0, meaning no day, and ORs in one flag per checked box.
            get
            {
                SelectableDayOfWeek days = 0;

                if ( this.vCheckBox0.Checked ) days = days | SelectableDayOfWeek.Dimanche;
                if ( this.vCheckBox1.Checked ) days = days | SelectableDayOfWeek.Lundi;
                if ( this.vCheckBox2.Checked ) days = days | SelectableDayOfWeek.Mardi;
                if ( this.vCheckBox3.Checked ) days = days | SelectableDayOfWeek.Mercredi;
                if ( this.vCheckBox4.Checked ) days = days | SelectableDayOfWeek.Jeudi;
                if ( this.vCheckBox5.Checked ) days = days | SelectableDayOfWeek.Vendredi;
                if ( this.vCheckBox6.Checked ) days = days | SelectableDayOfWeek.Samedi;

                return days;
            }
            set
            {
                // Clearing first makes the result depend on value alone; each box that is cleared
                // or set may raise DataChanged, so one assignment can fire it several times.
                this.vCheckBox0.Checked = false;
                this.vCheckBox1.Checked = false;
                this.vCheckBox2.Checked = false;
                this.vCheckBox3.Checked = false;
                this.vCheckBox4.Checked = false;
                this.vCheckBox5.Checked = false;
                this.vCheckBox6.Checked = false;

                // Tests the raw bits 1 to 64; bits above 64 are ignored. Example: value 10 checks
                // vCheckBox1 (Monday) and vCheckBox3 (Wednesday).
                if ( ( (int)value & 1 ) > 0 ) this.vCheckBox0.Checked = true;
                if ( ( (int)value & 2 ) > 0 ) this.vCheckBox1.Checked = true;
                if ( ( (int)value & 4 ) > 0 ) this.vCheckBox2.Checked = true;
                if ( ( (int)value & 8 ) > 0 ) this.vCheckBox3.Checked = true;
                if ( ( (int)value & 16 ) > 0 ) this.vCheckBox4.Checked = true;
                if ( ( (int)value & 32 ) > 0 ) this.vCheckBox5.Checked = true;
                if ( ( (int)value & 64 ) > 0 ) this.vCheckBox6.Checked = true;
            }
        }

        [Category("Affichage")]
        [Description("Obtient ou définit la liste des jours sélectionnés sous forme d'une chaine de caractères")]
        [Browsable(true)]
        public string DaysList
        {
            // The string always starts with a comma and every day is followed by one, so nothing
            // checked gives "," and Monday plus Wednesday gives ",1,3,".
            get
            {
                string list = ",";

                if (this.vCheckBox0.Checked) list += "0,";
                if (this.vCheckBox1.Checked) list += "1,";
                if (this.vCheckBox2.Checked) list += "2,";
                if (this.vCheckBox3.Checked) list += "3,";
                if (this.vCheckBox4.Checked) list += "4,";
                if (this.vCheckBox5.Checked) list += "5,";
                if (this.vCheckBox6.Checked) list += "6,";

                return list;
            }
            set
            {
                string list = value;

                this.vCheckBox0.Checked = false;
                this.vCheckBox1.Checked = false;
                this.vCheckBox2.Checked = false;
                this.vCheckBox3.Checked = false;
                this.vCheckBox4.Checked = false;
                this.vCheckBox5.Checked = false;
                this.vCheckBox6.Checked = false;

                // Each digit is found by searching for a comma followed by it, so the input needs
                // a comma before every day number: ",1,3," or ",1,3" checks Monday and Wednesday,
                // while "1,3" checks only Wednesday.
                if (list.IndexOf(",0") > -1) this.vCheckBox0.Checked = true;
                if (list.IndexOf(",1") > -1) this.vCheckBox1.Checked = true;
                if (list.IndexOf(",2") > -1) this.vCheckBox2.Checked = true;
                if (list.IndexOf(",3") > -1) this.vCheckBox3.Checked = true;
                if (list.IndexOf(",4") > -1) this.vCheckBox4.Checked = true;
                if (list.IndexOf(",5") > -1) this.vCheckBox5.Checked = true;
                if (list.IndexOf(",6") > -1) this.vCheckBox6.Checked = true;
            }
        }
        
        /// <summary>
        /// Same group box caption as Libelle, reached under a second name.
        /// </summary>
        public string TitreGroupBox
        {
            get
            {
                return this.vGroupBox1.Text;
            }
            set
            {
                this.vGroupBox1.Text = value;
            }
        }

        public AvSelectDays()
            : base() 
        {
            InitializeComponent();

            // Only VCheckBox children of the group box are subscribed, which here means all seven
            // day boxes.
            foreach (Control Ctrl in this.vGroupBox1.Controls)
            {
                if (Ctrl is VegaControl.VCheckBox)
                    (Ctrl as VegaControl.VCheckBox).CheckedChanged += new EventHandler(AvSelectDays_Click);
            }
        }

        #region IHotModifiableCtrl Membres

        /// <summary>
        /// Shared CheckedChanged handler for the day boxes; it passes the control itself as sender,
        /// not the box that changed.
        /// </summary>
        private void AvSelectDays_Click(object sender, EventArgs e)
        {
            if (this.DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        //--------------------------------------------------------------
        public void SelectToCorrect()
        {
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


        #endregion
    }
}
