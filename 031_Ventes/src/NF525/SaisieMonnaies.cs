/*
 * A WinForms control for entering cash counts by denomination (notes, coins and cent coins) and a
 * total, tied to a GestionCaisse record obtained from a MetierJourneeVente. SetGestionCaisse loads
 * the record, and the _FondCaisse flag picks whether the spinners edit its MonnaiesFondCaisse set
 * or its MonnaiesRemiseBanque set. Editing any spinner copies every count into that set and
 * recomputes the total. Ticking vCheckTotal switches to typing the total directly and locks the
 * spinners. The _Init flag is raised during programmatic loads so the change handlers neither
 * write back nor raise EvValeurs or DataValidated.
 */
using evroBex;
using static evroBex.MetierJourneeVente;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using Parametre;
using IOLicence;
using LienSGBDM;
using ObnoTor;
using Templates;
using LienSGBDM.UIs;

namespace Ventes.NF525
{
    public class SaisieMonnaies : VegaControl.VUserControl
    {
        /// <summary>
        /// True means the spinners and total edit MonnaiesFondCaisse and FondCaisse. False means
        /// MonnaiesRemiseBanque and RemiseBanque.
        /// </summary>
        bool _FondCaisse = true;

        GestionCaisse _GestionCaisse;
        /// <summary>
        /// The denomination set chosen by AFFMonnaie. vB500_DataChanged writes the spinner counts
        /// into it and reads Total() from it.
        /// </summary>
        DetailMonnaies _DetailMonnaies;
        /// <summary>
        /// Held true while AFFMonnaie fills the controls, so every change handler returns at once
        /// instead of writing half-loaded values back.
        /// </summary>
        bool _Init;
        /// <summary>
        /// When true, ticking vCheckTotal leaves the total as it is rather than filling it with the
        /// computed TotalCalCul value.
        /// </summary>
        public bool Aveugle;
        evroBex.MetierJourneeVente _MetierJourneeVente;

        public event EventHandler DataValidated;
        public event EventHandler EvValeurs;

        private System.ComponentModel.IContainer components;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VNumericUpDown vB500;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VSeparator vSeparator3;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VNumericUpDown vP10;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VNumericUpDown vB200;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VNumericUpDown vP5;
        private VegaControl.VLabel vLabel7;
        private VegaControl.VNumericUpDown vB100;
        private VegaControl.VLabel vLabel8;
        private VegaControl.VNumericUpDown vB50;
        private VegaControl.VLabel vLabel9;
        private VegaControl.VNumericUpDown vB20;
        private VegaControl.VLabel vLabel10;
        private VegaControl.VNumericUpDown vB10;
        private VegaControl.VLabel vLabel11;
        private VegaControl.VNumericUpDown vB5;
        private VegaControl.VLabel vLabel12;
        private VegaControl.VNumericUpDown vP2;
        private VegaControl.VLabel vLabel13;
        private VegaControl.VNumericUpDown vP1;
        private VegaControl.VSeparator vSeparator4;
        private VegaControl.VLabel vLabel16;
        private VegaControl.VNumericUpDown vPC10;
        private VegaControl.VLabel vLabel15;
        private VegaControl.VNumericUpDown vPC20;
        private VegaControl.VLabel vLabel14;
        private VegaControl.VNumericUpDown vPC50;
        private VegaControl.VSeparator vSeparator5;
        private VegaControl.VLabel vLabel17;
        private VegaControl.VLabel vLabel18;
        private VegaControl.VNumericUpDown vPC1;
        private VegaControl.VLabel vLabel19;
        private VegaControl.VNumericUpDown vPC2;
        private VegaControl.VLabel vLabel20;
        private VegaControl.VNumericUpDown vPC5;
        private LienSGBDM.UIs.SchemaNumericUpDown vTotal;
        private LienSGBDM.UIs.FileSchema fileGestionCaisse;
        private VegaControl.VSeparator vSeparator6;
        private VegaControl.VLabel vLabel28;
        private AvTextBox.AvRechFile avMonnaies;
        private VegaControl.VCheckBox vCheckTotal;

        /// <summary>
        /// Returns the id selected in avMonnaies, which is null when nothing is chosen.
        /// </summary>
        public long? GetMonnaies()
        {
            return avMonnaies.NextGenChoix;
        }
        public GestionCaisse GetGestionCaisse()
        {
            return _GestionCaisse;
        }
        /// <summary>
        /// Must run before any user edit, since the handlers dereference _GestionCaisse and
        /// _DetailMonnaies. EtatDesCase runs after _Init is cleared so the enabled state matches
        /// the checkbox as it was loaded.
        /// </summary>
        public void SetGestionCaisse(MetierJourneeVente MetierJourneeVente, bool FondCaisse)
        {
            _MetierJourneeVente = MetierJourneeVente;
            _GestionCaisse = MetierJourneeVente.GetGestionCaisse(null);
            _Init = true;

            _FondCaisse = FondCaisse;

            AFFMonnaie();
            _Init = false;

            EtatDesCase();
        }
        /// <summary>
        /// Callers set _Init around this method. It changes vCheckTotal and avMonnaies, whose
        /// handlers must not react to the load.
        /// </summary>
        void AFFMonnaie()
        {
            if (_FondCaisse)
            {
                _DetailMonnaies = _GestionCaisse.MonnaiesFondCaisse;
            }
            else
            {
                _DetailMonnaies = _GestionCaisse.MonnaiesRemiseBanque;
            }

            vB500.ValueInt = _DetailMonnaies.B500;
            vB200.ValueInt = _DetailMonnaies.B200;
            vB100.ValueInt = _DetailMonnaies.B100;
            vB50.ValueInt = _DetailMonnaies.B050;
            vB20.ValueInt = _DetailMonnaies.B020;
            vB10.ValueInt = _DetailMonnaies.B010;

            // On rajoute les billets de 5€
            vB5.ValueInt = _DetailMonnaies.B005;

            vP10.ValueInt = _DetailMonnaies.P010;
            vP5.ValueInt = _DetailMonnaies.P005;
            vP2.ValueInt = _DetailMonnaies.P002;
            vP1.ValueInt = _DetailMonnaies.P001;
            vPC50.ValueInt = _DetailMonnaies.PC50;
            vPC20.ValueInt = _DetailMonnaies.PC20;
            vPC10.ValueInt = _DetailMonnaies.PC10;
            vPC5.ValueInt = _DetailMonnaies.PC05;
            vPC2.ValueInt = _DetailMonnaies.PC02;
            vPC1.ValueInt = _DetailMonnaies.PC01;

            // The stored total is shown first and may be replaced just below.
            if (_FondCaisse)
            {
                vTotal.Value = _GestionCaisse.FondCaisse;
            }
            else
            {
                vTotal.Value = _GestionCaisse.RemiseBanque;
            }

            // Without the manual-amount right, the total is always recomputed from the counts.
            // With the right, a stored total that differs from the counts ticks the checkbox so
            // the typed amount is kept. For example, counts summing to 120 with a stored total of
            // 150 tick it.
            if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.OPTION_SAISIE_MONTANT_ESPECES_MANUELLE }))
            {
                vTotal.Value = _DetailMonnaies.Total();

            }
            else
            {
                if (vTotal.Value != _DetailMonnaies.Total())
                {
                    vCheckTotal.Checked = true;
                }
            }
            // This runs under _Init, so avMonnaies_DataValidated returns early if setting the
            // selection triggers it.
            avMonnaies.NextGenChoix = _GestionCaisse.No_Monnaies;
        }

        /// <summary>
        /// Outside design mode, users without the manual-amount right get a checkbox forced off and
        /// disabled, so the total can only come from the counts.
        /// </summary>
        public SaisieMonnaies()
        {
            InitializeComponent();

            if (!Params.DesignMode && !SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.OPTION_SAISIE_MONTANT_ESPECES_MANUELLE }))
            {
                vCheckTotal.Checked = false;
                vCheckTotal.Enabled = false;
            }

        }

        /// <summary>
        /// The shared DataChanged handler of all seventeen spinners. It copies every count rather
        /// than only the sender's, so the set always matches the screen.
        /// </summary>
        private void vB500_DataChanged(object sender, EventArgs e)
        {
            if (_Init) return;

            _DetailMonnaies.B500 = vB500.ValueInt;
            _DetailMonnaies.B200 = vB200.ValueInt;
            _DetailMonnaies.B100 = vB100.ValueInt;
            _DetailMonnaies.B050 = vB50.ValueInt;
            _DetailMonnaies.B020 = vB20.ValueInt;
            _DetailMonnaies.B010 = vB10.ValueInt;

            // On rajoute les billets de 5€
            _DetailMonnaies.B005 = vB5.ValueInt;

            _DetailMonnaies.P010 = vP10.ValueInt;
            _DetailMonnaies.P005 = vP5.ValueInt;
            _DetailMonnaies.P002 = vP2.ValueInt;
            _DetailMonnaies.P001 = vP1.ValueInt;
            _DetailMonnaies.PC50 = vPC50.ValueInt;
            _DetailMonnaies.PC20 = vPC20.ValueInt;
            _DetailMonnaies.PC10 = vPC10.ValueInt;
            _DetailMonnaies.PC05 = vPC5.ValueInt;
            _DetailMonnaies.PC02 = vPC2.ValueInt;
            _DetailMonnaies.PC01 = vPC1.ValueInt;
            vTotal.Value = _DetailMonnaies.Total();

            EvValeurs?.Invoke(this, EventArgs.Empty);


        }

        /// <summary>
        /// Reloads the record for the newly chosen id, refills the controls under _Init, then
        /// forwards the event with the original sender.
        /// </summary>
        private void avMonnaies_DataValidated(object sender, EventArgs e)
        {
            if (_Init) return;
            _GestionCaisse = _MetierJourneeVente.GetGestionCaisse(avMonnaies.NextGenChoix);

            _Init = true;
            AFFMonnaie();
            _Init = false;
            EtatDesCase();

            if (DataValidated != null) DataValidated(sender, e);
        }

        /// <summary>
        /// EtatDesCase runs first so the spinners and total swap their enabled state before the
        /// value changes. Unticking restores the total to the sum of the counts.
        /// </summary>
        private void vCheckTotal_CheckedChanged(object sender, EventArgs e)
        {
            if (_Init) return;
            EtatDesCase();

            if (!vCheckTotal.Checked)
            {
                vTotal.Value = _DetailMonnaies.Total();
            }
            else
            {
                // In float mode with a null TotalCalCulFondCaisse, control reaches the else
                // branch. That branch only acts when not in float mode, so the total is left
                // unchanged.
                if ((_GestionCaisse.TotalCalCulFondCaisse != null) && (_FondCaisse))
                {
                    if (!Aveugle)
                    {
                        vTotal.Value = _GestionCaisse.TotalCalCulFondCaisse.Value;
                    }
                }
                else
                {
                    if (_GestionCaisse != null && _GestionCaisse.TotalCalCulRemiseBanque != null)
                        if (!_FondCaisse)
                        {
                            if (!Aveugle)
                            {
                                vTotal.Value = _GestionCaisse.TotalCalCulRemiseBanque.Value;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// The total and the spinners are mutually exclusive: a ticked checkbox enables only the
        /// total, and an unticked one enables only the spinners.
        /// </summary>
        void EtatDesCase()
        {
            vTotal.Enabled = vCheckTotal.Checked;

            vB500.Enabled =
            vB200.Enabled =
            vB100.Enabled =
            vB50.Enabled =
            vB20.Enabled =
            vB10.Enabled =

            // On rajoute les billets de 5€
            vB5.Enabled =

                    vP10.Enabled =
            vP5.Enabled =
            vP2.Enabled =
            vP1.Enabled =
            vPC50.Enabled =
            vPC20.Enabled =
            vPC10.Enabled =
            vPC5.Enabled =
            vPC2.Enabled =
            vPC1.Enabled = !vCheckTotal.Checked;

        }

        /// <summary>
        /// Stores the shown total in FondCaisse or RemiseBanque, according to the mode, then raises
        /// EvValeurs.
        /// </summary>
        private void vTotal_DataChanged(object sender, EventArgs e)
        {
            if (_Init) return;


            if (_FondCaisse)
            {
                _GestionCaisse.FondCaisse = vTotal.Value;
            }
            else
            {
                _GestionCaisse.RemiseBanque = vTotal.Value;
            }

            EvValeurs?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every spinner is wired to vB500_DataChanged with a maximum of 1000000. vTotal has two
        /// decimals, starts disabled and is bound to the fondcaisse field of the gestioncaisse
        /// table through fileGestionCaisse. The control's size is fixed at 410×313.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vLabel1 = new VegaControl.VLabel();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vB500 = new VegaControl.VNumericUpDown();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vLabel2 = new VegaControl.VLabel();
            this.vSeparator3 = new VegaControl.VSeparator();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.vP10 = new VegaControl.VNumericUpDown();
            this.vLabel5 = new VegaControl.VLabel();
            this.vB200 = new VegaControl.VNumericUpDown();
            this.vLabel6 = new VegaControl.VLabel();
            this.vP5 = new VegaControl.VNumericUpDown();
            this.vLabel7 = new VegaControl.VLabel();
            this.vB100 = new VegaControl.VNumericUpDown();
            this.vLabel8 = new VegaControl.VLabel();
            this.vB50 = new VegaControl.VNumericUpDown();
            this.vLabel9 = new VegaControl.VLabel();
            this.vB20 = new VegaControl.VNumericUpDown();
            this.vLabel10 = new VegaControl.VLabel();
            this.vB10 = new VegaControl.VNumericUpDown();
            this.vLabel11 = new VegaControl.VLabel();
            this.vB5 = new VegaControl.VNumericUpDown();
            this.vLabel12 = new VegaControl.VLabel();
            this.vP2 = new VegaControl.VNumericUpDown();
            this.vLabel13 = new VegaControl.VLabel();
            this.vP1 = new VegaControl.VNumericUpDown();
            this.vSeparator4 = new VegaControl.VSeparator();
            this.vLabel16 = new VegaControl.VLabel();
            this.vPC10 = new VegaControl.VNumericUpDown();
            this.vLabel15 = new VegaControl.VLabel();
            this.vPC20 = new VegaControl.VNumericUpDown();
            this.vLabel14 = new VegaControl.VLabel();
            this.vPC50 = new VegaControl.VNumericUpDown();
            this.vSeparator5 = new VegaControl.VSeparator();
            this.vLabel17 = new VegaControl.VLabel();
            this.vLabel18 = new VegaControl.VLabel();
            this.vPC1 = new VegaControl.VNumericUpDown();
            this.vLabel19 = new VegaControl.VLabel();
            this.vPC2 = new VegaControl.VNumericUpDown();
            this.vLabel20 = new VegaControl.VLabel();
            this.vPC5 = new VegaControl.VNumericUpDown();
            this.vTotal = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileGestionCaisse = new LienSGBDM.UIs.FileSchema(this.components);
            this.vSeparator6 = new VegaControl.VSeparator();
            this.vLabel28 = new VegaControl.VLabel();
            this.avMonnaies = new AvTextBox.AvRechFile();
            this.vCheckTotal = new VegaControl.VCheckBox();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(3, 46);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(117, 15);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Billets";
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(126, 45);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(11, 216);
            this.vSeparator1.TabIndex = 16;
            this.vSeparator1.TabStop = false;
            this.vSeparator1.VerticalSeparator = true;
            // 
            // vB500
            // 
            this.vB500.BackColor = System.Drawing.SystemColors.Window;
            this.vB500.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB500.Location = new System.Drawing.Point(62, 78);
            this.vB500.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB500.Name = "vB500";
            this.vB500.Size = new System.Drawing.Size(58, 21);
            this.vB500.TabIndex = 3;
            this.vB500.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vSeparator2
            // 
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(0, 64);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(122, 10);
            this.vSeparator2.TabIndex = 1;
            this.vSeparator2.TabStop = false;
            // 
            // vLabel2
            // 
            this.vLabel2.Location = new System.Drawing.Point(3, 78);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(46, 21);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "500";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vSeparator3
            // 
            this.vSeparator3.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator3.InverseColor = true;
            this.vSeparator3.Location = new System.Drawing.Point(135, 64);
            this.vSeparator3.Name = "vSeparator3";
            this.vSeparator3.Size = new System.Drawing.Size(120, 8);
            this.vSeparator3.TabIndex = 18;
            this.vSeparator3.TabStop = false;
            // 
            // vLabel3
            // 
            this.vLabel3.Location = new System.Drawing.Point(142, 46);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(123, 16);
            this.vLabel3.TabIndex = 17;
            this.vLabel3.Text = "Pièces";
            // 
            // vLabel4
            // 
            this.vLabel4.Location = new System.Drawing.Point(142, 80);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(46, 19);
            this.vLabel4.TabIndex = 19;
            this.vLabel4.Text = "10";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vP10
            // 
            this.vP10.BackColor = System.Drawing.SystemColors.Window;
            this.vP10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vP10.Location = new System.Drawing.Point(205, 78);
            this.vP10.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vP10.Name = "vP10";
            this.vP10.Size = new System.Drawing.Size(58, 21);
            this.vP10.TabIndex = 20;
            this.vP10.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel5
            // 
            this.vLabel5.Location = new System.Drawing.Point(3, 107);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(46, 19);
            this.vLabel5.TabIndex = 4;
            this.vLabel5.Text = "200";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB200
            // 
            this.vB200.BackColor = System.Drawing.SystemColors.Window;
            this.vB200.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB200.Location = new System.Drawing.Point(62, 105);
            this.vB200.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB200.Name = "vB200";
            this.vB200.Size = new System.Drawing.Size(58, 21);
            this.vB200.TabIndex = 5;
            this.vB200.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.Location = new System.Drawing.Point(142, 107);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(46, 19);
            this.vLabel6.TabIndex = 21;
            this.vLabel6.Text = "5";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vP5
            // 
            this.vP5.BackColor = System.Drawing.SystemColors.Window;
            this.vP5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vP5.Location = new System.Drawing.Point(205, 105);
            this.vP5.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vP5.Name = "vP5";
            this.vP5.Size = new System.Drawing.Size(58, 21);
            this.vP5.TabIndex = 22;
            this.vP5.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel7
            // 
            this.vLabel7.Location = new System.Drawing.Point(3, 134);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(46, 19);
            this.vLabel7.TabIndex = 6;
            this.vLabel7.Text = "100";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB100
            // 
            this.vB100.BackColor = System.Drawing.SystemColors.Window;
            this.vB100.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB100.Location = new System.Drawing.Point(62, 132);
            this.vB100.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB100.Name = "vB100";
            this.vB100.Size = new System.Drawing.Size(58, 21);
            this.vB100.TabIndex = 7;
            this.vB100.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel8
            // 
            this.vLabel8.Location = new System.Drawing.Point(3, 161);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(46, 19);
            this.vLabel8.TabIndex = 8;
            this.vLabel8.Text = "50";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB50
            // 
            this.vB50.BackColor = System.Drawing.SystemColors.Window;
            this.vB50.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB50.Location = new System.Drawing.Point(62, 159);
            this.vB50.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB50.Name = "vB50";
            this.vB50.Size = new System.Drawing.Size(58, 21);
            this.vB50.TabIndex = 9;
            this.vB50.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel9
            // 
            this.vLabel9.Location = new System.Drawing.Point(3, 188);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(46, 19);
            this.vLabel9.TabIndex = 10;
            this.vLabel9.Text = "20";
            this.vLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB20
            // 
            this.vB20.BackColor = System.Drawing.SystemColors.Window;
            this.vB20.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB20.Location = new System.Drawing.Point(62, 186);
            this.vB20.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB20.Name = "vB20";
            this.vB20.Size = new System.Drawing.Size(58, 21);
            this.vB20.TabIndex = 11;
            this.vB20.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel10
            // 
            this.vLabel10.Location = new System.Drawing.Point(3, 215);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(46, 19);
            this.vLabel10.TabIndex = 12;
            this.vLabel10.Text = "10";
            this.vLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB10
            // 
            this.vB10.BackColor = System.Drawing.SystemColors.Window;
            this.vB10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB10.Location = new System.Drawing.Point(62, 213);
            this.vB10.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB10.Name = "vB10";
            this.vB10.Size = new System.Drawing.Size(58, 21);
            this.vB10.TabIndex = 13;
            this.vB10.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel11
            // 
            this.vLabel11.Location = new System.Drawing.Point(3, 242);
            this.vLabel11.Name = "vLabel11";
            this.vLabel11.Size = new System.Drawing.Size(46, 19);
            this.vLabel11.TabIndex = 14;
            this.vLabel11.Text = "5";
            this.vLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vB5
            // 
            this.vB5.BackColor = System.Drawing.SystemColors.Window;
            this.vB5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vB5.Location = new System.Drawing.Point(62, 240);
            this.vB5.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vB5.Name = "vB5";
            this.vB5.Size = new System.Drawing.Size(58, 21);
            this.vB5.TabIndex = 15;
            this.vB5.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel12
            // 
            this.vLabel12.Location = new System.Drawing.Point(142, 134);
            this.vLabel12.Name = "vLabel12";
            this.vLabel12.Size = new System.Drawing.Size(46, 19);
            this.vLabel12.TabIndex = 23;
            this.vLabel12.Text = "2";
            this.vLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vP2
            // 
            this.vP2.BackColor = System.Drawing.SystemColors.Window;
            this.vP2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vP2.Location = new System.Drawing.Point(205, 132);
            this.vP2.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vP2.Name = "vP2";
            this.vP2.Size = new System.Drawing.Size(58, 21);
            this.vP2.TabIndex = 24;
            this.vP2.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel13
            // 
            this.vLabel13.Location = new System.Drawing.Point(142, 161);
            this.vLabel13.Name = "vLabel13";
            this.vLabel13.Size = new System.Drawing.Size(46, 19);
            this.vLabel13.TabIndex = 25;
            this.vLabel13.Text = "1";
            this.vLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vP1
            // 
            this.vP1.BackColor = System.Drawing.SystemColors.Window;
            this.vP1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vP1.Location = new System.Drawing.Point(205, 159);
            this.vP1.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vP1.Name = "vP1";
            this.vP1.Size = new System.Drawing.Size(58, 21);
            this.vP1.TabIndex = 26;
            this.vP1.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vSeparator4
            // 
            this.vSeparator4.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator4.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator4.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator4.InverseColor = true;
            this.vSeparator4.Location = new System.Drawing.Point(269, 46);
            this.vSeparator4.Name = "vSeparator4";
            this.vSeparator4.Size = new System.Drawing.Size(10, 217);
            this.vSeparator4.TabIndex = 27;
            this.vSeparator4.TabStop = false;
            this.vSeparator4.VerticalSeparator = true;
            // 
            // vLabel16
            // 
            this.vLabel16.Location = new System.Drawing.Point(283, 134);
            this.vLabel16.Name = "vLabel16";
            this.vLabel16.Size = new System.Drawing.Size(46, 19);
            this.vLabel16.TabIndex = 34;
            this.vLabel16.Text = "10";
            this.vLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC10
            // 
            this.vPC10.BackColor = System.Drawing.SystemColors.Window;
            this.vPC10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC10.Location = new System.Drawing.Point(346, 132);
            this.vPC10.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC10.Name = "vPC10";
            this.vPC10.Size = new System.Drawing.Size(58, 21);
            this.vPC10.TabIndex = 35;
            this.vPC10.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel15
            // 
            this.vLabel15.Location = new System.Drawing.Point(283, 107);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(46, 19);
            this.vLabel15.TabIndex = 32;
            this.vLabel15.Text = "20";
            this.vLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC20
            // 
            this.vPC20.BackColor = System.Drawing.SystemColors.Window;
            this.vPC20.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC20.Location = new System.Drawing.Point(346, 105);
            this.vPC20.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC20.Name = "vPC20";
            this.vPC20.Size = new System.Drawing.Size(58, 21);
            this.vPC20.TabIndex = 33;
            this.vPC20.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel14
            // 
            this.vLabel14.Location = new System.Drawing.Point(283, 80);
            this.vLabel14.Name = "vLabel14";
            this.vLabel14.Size = new System.Drawing.Size(46, 19);
            this.vLabel14.TabIndex = 30;
            this.vLabel14.Text = "50";
            this.vLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC50
            // 
            this.vPC50.BackColor = System.Drawing.SystemColors.Window;
            this.vPC50.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC50.Location = new System.Drawing.Point(346, 78);
            this.vPC50.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC50.Name = "vPC50";
            this.vPC50.Size = new System.Drawing.Size(58, 21);
            this.vPC50.TabIndex = 31;
            this.vPC50.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vSeparator5
            // 
            this.vSeparator5.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator5.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator5.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator5.InverseColor = true;
            this.vSeparator5.Location = new System.Drawing.Point(279, 64);
            this.vSeparator5.Name = "vSeparator5";
            this.vSeparator5.Size = new System.Drawing.Size(125, 10);
            this.vSeparator5.TabIndex = 29;
            this.vSeparator5.TabStop = false;
            // 
            // vLabel17
            // 
            this.vLabel17.Location = new System.Drawing.Point(283, 46);
            this.vLabel17.Name = "vLabel17";
            this.vLabel17.Size = new System.Drawing.Size(123, 16);
            this.vLabel17.TabIndex = 28;
            this.vLabel17.Text = "Pièces (en centimes)";
            // 
            // vLabel18
            // 
            this.vLabel18.Location = new System.Drawing.Point(283, 215);
            this.vLabel18.Name = "vLabel18";
            this.vLabel18.Size = new System.Drawing.Size(46, 19);
            this.vLabel18.TabIndex = 40;
            this.vLabel18.Text = "1";
            this.vLabel18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC1
            // 
            this.vPC1.BackColor = System.Drawing.SystemColors.Window;
            this.vPC1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC1.Location = new System.Drawing.Point(346, 213);
            this.vPC1.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC1.Name = "vPC1";
            this.vPC1.Size = new System.Drawing.Size(58, 21);
            this.vPC1.TabIndex = 41;
            this.vPC1.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel19
            // 
            this.vLabel19.Location = new System.Drawing.Point(283, 188);
            this.vLabel19.Name = "vLabel19";
            this.vLabel19.Size = new System.Drawing.Size(46, 19);
            this.vLabel19.TabIndex = 38;
            this.vLabel19.Text = "2";
            this.vLabel19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC2
            // 
            this.vPC2.BackColor = System.Drawing.SystemColors.Window;
            this.vPC2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC2.Location = new System.Drawing.Point(346, 186);
            this.vPC2.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC2.Name = "vPC2";
            this.vPC2.Size = new System.Drawing.Size(58, 21);
            this.vPC2.TabIndex = 39;
            this.vPC2.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vLabel20
            // 
            this.vLabel20.Location = new System.Drawing.Point(283, 161);
            this.vLabel20.Name = "vLabel20";
            this.vLabel20.Size = new System.Drawing.Size(46, 19);
            this.vLabel20.TabIndex = 36;
            this.vLabel20.Text = "5";
            this.vLabel20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPC5
            // 
            this.vPC5.BackColor = System.Drawing.SystemColors.Window;
            this.vPC5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPC5.Location = new System.Drawing.Point(346, 159);
            this.vPC5.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.vPC5.Name = "vPC5";
            this.vPC5.Size = new System.Drawing.Size(58, 21);
            this.vPC5.TabIndex = 37;
            this.vPC5.DataChanged += new System.EventHandler(this.vB500_DataChanged);
            // 
            // vTotal
            // 
            this.vTotal.BackColor = System.Drawing.SystemColors.Window;
            this.vTotal.Champs = "fondcaisse";
            this.vTotal.DecimalPlaces = 2;
            this.vTotal.Enabled = false;
            this.vTotal.FileSchema = this.fileGestionCaisse;
            this.vTotal.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vTotal.Location = new System.Drawing.Point(284, 286);
            this.vTotal.Name = "vTotal";
            this.vTotal.Size = new System.Drawing.Size(120, 22);
            this.vTotal.TabIndex = 44;
            this.vTotal.DataChanged += new System.EventHandler(this.vTotal_DataChanged);
            // 
            // fileGestionCaisse
            // 
            this.fileGestionCaisse.Table = "gestioncaisse";
            // 
            // vSeparator6
            // 
            this.vSeparator6.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator6.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator6.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator6.InverseColor = true;
            this.vSeparator6.Location = new System.Drawing.Point(0, 267);
            this.vSeparator6.Name = "vSeparator6";
            this.vSeparator6.Size = new System.Drawing.Size(404, 13);
            this.vSeparator6.TabIndex = 42;
            this.vSeparator6.TabStop = false;
            // 
            // vLabel28
            // 
            this.vLabel28.Location = new System.Drawing.Point(3, 3);
            this.vLabel28.Name = "vLabel28";
            this.vLabel28.Size = new System.Drawing.Size(86, 21);
            this.vLabel28.TabIndex = 45;
            this.vLabel28.Text = "Monnaie";
            this.vLabel28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avMonnaies
            // 
            this.avMonnaies.BackColor = System.Drawing.SystemColors.Control;
            this.avMonnaies.FormSize = new System.Drawing.Size(0, 0);
            this.avMonnaies.IgnoreRef = "";
            this.avMonnaies.Location = new System.Drawing.Point(126, 3);
            this.avMonnaies.Name = "avMonnaies";
            this.avMonnaies.Size = new System.Drawing.Size(278, 21);
            this.avMonnaies.TabIndex = 46;
            this.avMonnaies.TableToUse = AvTextBox.AvRechFile.table.monnaies;
            this.avMonnaies.DataValidated += new System.EventHandler(this.avMonnaies_DataValidated);
            // 
            // vCheckTotal
            // 
            this.vCheckTotal.ImageFromIconPack = null;
            this.vCheckTotal.Location = new System.Drawing.Point(164, 286);
            this.vCheckTotal.Name = "vCheckTotal";
            this.vCheckTotal.Size = new System.Drawing.Size(115, 22);
            this.vCheckTotal.TabIndex = 43;
            this.vCheckTotal.Text = "Montant total";
            this.vCheckTotal.UseVisualStyleBackColor = false;
            this.vCheckTotal.CheckedChanged += new System.EventHandler(this.vCheckTotal_CheckedChanged);
            // 
            // SaisieMonnaies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTotal);
            this.Controls.Add(this.vCheckTotal);
            this.Controls.Add(this.avMonnaies);
            this.Controls.Add(this.vLabel28);
            this.Controls.Add(this.vSeparator6);
            this.Controls.Add(this.vLabel18);
            this.Controls.Add(this.vPC1);
            this.Controls.Add(this.vLabel19);
            this.Controls.Add(this.vPC2);
            this.Controls.Add(this.vLabel20);
            this.Controls.Add(this.vPC5);
            this.Controls.Add(this.vSeparator5);
            this.Controls.Add(this.vLabel17);
            this.Controls.Add(this.vLabel16);
            this.Controls.Add(this.vPC10);
            this.Controls.Add(this.vLabel15);
            this.Controls.Add(this.vPC20);
            this.Controls.Add(this.vLabel14);
            this.Controls.Add(this.vPC50);
            this.Controls.Add(this.vSeparator4);
            this.Controls.Add(this.vLabel13);
            this.Controls.Add(this.vP1);
            this.Controls.Add(this.vLabel12);
            this.Controls.Add(this.vP2);
            this.Controls.Add(this.vLabel11);
            this.Controls.Add(this.vB5);
            this.Controls.Add(this.vLabel10);
            this.Controls.Add(this.vB10);
            this.Controls.Add(this.vLabel9);
            this.Controls.Add(this.vB20);
            this.Controls.Add(this.vLabel8);
            this.Controls.Add(this.vB50);
            this.Controls.Add(this.vLabel7);
            this.Controls.Add(this.vB100);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.vP5);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vB200);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vP10);
            this.Controls.Add(this.vSeparator3);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vB500);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel1);
            this.MaximumSize = new System.Drawing.Size(410, 313);
            this.MinimumSize = new System.Drawing.Size(410, 313);
            this.Name = "SaisieMonnaies";
            this.Size = new System.Drawing.Size(410, 313);
            this.ResumeLayout(false);

        }

    }
}
