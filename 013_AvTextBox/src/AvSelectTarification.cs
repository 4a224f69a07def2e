/*
 * Drop-down list of tariff choices whose entries depend on the licence and on the current user's
 * local settings. The constructor fills the combo box once, pairing each Tarification with its
 * display name in a private item. A is always listed; B to F are listed only when the licence
 * enables the extra-tariff option and that tariff has a non-empty name and a U value other than
 * -1. The selection is kept in _Selected, which is updated by the Selected setter and by the
 * SelectedIndexChanged handler; that handler also raises SelectedChange.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace AvTextBox
{
    public class AvSelectTarification : VegaControl.VUserControl
    {
        /// <summary>
        /// ToString returns Name, which is the text the combo box shows for the entry.
        /// </summary>
        private class item
        {
            public string Name;
            public DalvaFen.Tarification Tarification;

            public item(DalvaFen.Tarification tarification, string name)
            {
                this.Name = name;
                this.Tarification = tarification;
            }
            public override string ToString()
            {
                return this.Name;
            }
        };

        private System.Windows.Forms.ComboBox comboBox;

        public event EventHandler SelectedChange;
        DalvaFen.Tarification _Selected;
        public DalvaFen.Tarification Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                // on sélectionne l'item correspondant à la tarification.
                int i = 0;
                // Linear search for the entry holding that tariff; i ends equal to Items.Count
                // when none matches, e.g. asking for C when only A and B were listed.
                foreach (item t in comboBox.Items)
                {
                    if (t.Tarification == value)
                        break;
                    i++;
                }
                // An unlisted tariff leaves both _Selected and the shown entry unchanged.
                if (i < this.comboBox.Items.Count)
                {
                    _Selected = value;
                    this.comboBox.SelectedIndex = i;
                }
            }
        }

        public AvSelectTarification()
            : base()
        {
            InitializeComponent();

            // On doit remplir la combobox en accord avec les tarifications disponibles

            // en premier lieu on récupère les tarifications présentes dans le paramétrage de l'utilisateur
            IOLicence.IOLicence Licence = null;
            // Without a replicator there is no licence, so only tariff A is offered.
            if (LienSGBDM.SGBDM.Replicateur != null)
                Licence = LienSGBDM.SGBDM.Replicateur.CurrentLicence;

            // The current user's settings are read here, so they must be loaded before the control
            // is built.
            TemplateObjet.ParamsControl.LocalComportement LC = Parametre.CurrentUser.Params.LocalComportement;

            // L'objet A est toujours remplit
            this.comboBox.Items.Add(new item(DalvaFen.Tarification.A, LC.TarificationA));

            // Vérifier dans les licences si on peut mettre les autres Items.
            if (Licence != null && Licence.GetOption(IOLicence.IOLicenceOptions.TarificationSup) == "1")
            {
                // Tarification B
                if (LC.TarificationB != "" &&
                    LC.UTarificationB != -1)
                    this.comboBox.Items.Add(new item(DalvaFen.Tarification.B, LC.TarificationB));

                // Tarification C
                if (LC.TarificationC != "" &&
                    LC.UTarificationC != -1)
                    this.comboBox.Items.Add(new item(DalvaFen.Tarification.C, LC.TarificationC));

                // Tarification D
                if (LC.TarificationD != "" &&
                    LC.UTarificationD != -1)
                    this.comboBox.Items.Add(new item(DalvaFen.Tarification.D, LC.TarificationD));

                // Tarification E
                if (LC.TarificationE != "" &&
                    LC.UTarificationE != -1)
                    this.comboBox.Items.Add(new item(DalvaFen.Tarification.E, LC.TarificationE));

                // Tarification F
                if (LC.TarificationF != "" &&
                    LC.UTarificationF != -1)
                    this.comboBox.Items.Add(new item(DalvaFen.Tarification.F, LC.TarificationF));
            }

            // au départ on est sur l'item 0
            this.Selected = DalvaFen.Tarification.A;
        }

        private void InitializeComponent()
        {
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(0, 0);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(150, 21);
            this.comboBox.TabIndex = 0;
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // AvSelectTarification
            // 
            this.Controls.Add(this.comboBox);
            this.Name = "AvSelectTarification";
            this.Size = new System.Drawing.Size(150, 23);
            this.ResumeLayout(false);

        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The bounds check skips index -1, which the combo box reports when nothing is
            // selected; the combo box and its event arguments are passed on to SelectedChange.
            if (this.comboBox.SelectedIndex >= 0 && this.comboBox.SelectedIndex < comboBox.Items.Count )
            {
                _Selected = (this.comboBox.Items[comboBox.SelectedIndex] as item).Tarification;
                if (SelectedChange != null)
                    SelectedChange(sender, e);
            }
        }
    }
}
