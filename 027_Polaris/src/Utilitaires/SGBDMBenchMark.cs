/*
 * Runs a load test against the database server from a dialog, with several background threads
 * sending random read queries while the results panel shows live figures. The start button creates
 * one thread per requested user. Each thread loops in VirtualUser, picking a query from Queries
 * and running it through LienSGBDM.SQLReader. The threads and the UI thread share the
 * TestInProgress flag and the NbQueries counter. vTimer1 ends the run when its interval elapses,
 * and vTimer2 refreshes the figures every 250 ms. StopTest clears the flag so each worker leaves
 * its loop after its current query.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Polaris;
using PlugIns;
using ObnoTor;

namespace Polaris.Utilitaires
{
    /// <summary>
    /// Test de charge du serveur de données.
    /// </summary>
    public class SGBDMBenchMark : VForm
    {
        /// <summary>
        /// Set and cleared on the UI thread and polled by every worker loop as its stop signal.
        /// </summary>
        private bool TestInProgress;
        private DateTime StartTestDate;
        /// <summary>
        /// Counts queries started, not completed, because workers increment it before executing;
        /// StartTest resets it to zero.
        /// </summary>
        private int NbQueries;
        /// <summary>
        /// One thread per virtual user; the array length is what the results panel shows as the
        /// server load.
        /// </summary>
        private Thread[] TestThreads;
        private System.ComponentModel.IContainer components;
        private VegaControl.Templates.VButtonTemplate vButtonTemplate1;
        private VegaControl.VButton vButtonTest;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VGroupBox vGroupBoxResults;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VTimer vTimer1;
        private VegaControl.Templates.VExplainations vExplainations5;
        private VegaControl.Templates.VExplainations vExplainations4;
        private VegaControl.Templates.VExplainations vExplainations3;
        private VegaControl.Templates.VExplainations vExplainations2;
        private VegaControl.VNumericUpDown vNbUsers;
        private VegaControl.VLabel vLabelUsers;
        private VegaControl.VLabel vLabelReqS;
        private VegaControl.VLabel vLabelCharge;
        private VegaControl.VLabel vLabelNbQ;
        private VegaControl.VLabel vLabelTime;
        private VegaControl.VProgressBar vProgressBar;
        private VegaControl.VTimer vTimer2;
        /// <summary>
        /// Workers append " LIMIT 1" to each entry, so every query here must still be valid with
        /// that clause added at its end.
        /// </summary>
        private string[] Queries = new string[] {
            "SELECT * FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)", 
            "SELECT * FROM sous_famille AS rfs LEFT JOIN famille AS f ON (f.no_famille = rfs.no_famille) LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon)",
            "SELECT * FROM code_postal", 
            "SELECT * FROM monnaies", 
            "SELECT * FROM niveau1",
            "SELECT * FROM categorie1", 
            "SELECT * FROM saison", 
            "SELECT * FROM magasin",
            "SELECT code_modele,Niveau1,Niveau2,Niveau3,Niveau4,code_rfs,rfs_libelle,categorie1,categorie2,categorie3,categorie4,marque_nom,mod_libelle,crit_libelle,col_libelle,saison,Derniere_Date_Liv,no_critmod,COALESCE(_view_critere.quarantaine,0),no_sequencephoto,no_modele FROM _view_critere WHERE ((COALESCE(_view_critere.quarantaine,'0') = '0'))",
        };
        /// <summary>
        /// Création de la fenêtre.
        /// </summary>
        public SGBDMBenchMark()
        {
            InitializeComponent();
            IOLicence.IOLicence IOLOptions=LienSGBDM.SGBDM.Replicateur.CurrentLicence;
            // The default user count is 1 plus four licence maxima, each read with a default of 0;
            // for example, 3, 2, 0 and 1 give 7.
            vNbUsers.Value = 1 + IOLOptions.GetValueInt32(IOLicence.IOLicenceOptions.MaximumParallelAccess, 0) + IOLOptions.GetValueInt32(IOLicence.IOLicenceOptions.MaximumDiffusionAccess, 0) + IOLOptions.GetValueInt32(IOLicence.IOLicenceOptions.MaximumDiffusionCatalogAccess, 0) + IOLOptions.GetValueInt32(IOLicence.IOLicenceOptions.MaximumPieChartAccess, 0);
        }
        private void VirtualUser()
        {
            try
            {
                // Seeding from the managed thread id gives each worker its own sequence, even when
                // several threads are created in the same instant.
                Random RandomGenerator = new Random(Thread.CurrentThread.ManagedThreadId);
                while (this.TestInProgress)
                {
                    // Only the NbQueries increment is locked, so the virtual users run their
                    // queries in parallel while the count stays consistent with UpdateUI reading it.
                    lock (this)
                    {
                        this.NbQueries++;
                    }
                    // Next's upper bound is exclusive, so the index always falls within the array.
                    DesignProgress.Traitment Obj = new LienSGBDM.SQLReader(this.Queries[RandomGenerator.Next(0, this.Queries.Length)]+" LIMIT 1");
                    // Errors are thrown so that a failed query leaves the loop and reaches the
                    // catch below.
                    Obj.ThrowErrors = true;
                    Obj.Execute();
                }
            }
            catch
            {
                try
                {
                    // StopTest touches controls, so it is posted to the UI thread. If the form's
                    // handle is already gone, the call throws InvalidOperationException, which is
                    // ignored. Several failing workers can each post StopTest.
                    this.BeginInvoke(new ThreadStart(this.StopTest));
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
        private void StopTest()
        {
            vTimer1.Stop();
            vTimer1.Enabled = false;
            vTimer2.Enabled = false;
            vTimer2.Stop();
            // Workers see the cleared flag only on their next loop check, so a query already
            // running finishes first.
            this.TestInProgress = false;
            vButtonTest.Text = LoadResources.LoadPack.Translate("&Démarrer le test");
            this.vToolTip.SetToolTip(this.vButtonTest, LoadResources.LoadPack.Translate("Démarrer le test"));
            this.vNbUsers.Enabled = true;
            this.vLabelUsers.Enabled = true;
            vGroupBoxResults.Enabled = false;
            // UpdateUI draws only while the flag is set, so the figures from the last 250 ms
            // refresh remain on screen.
            UpdateUI();
        }
        private void StartTest()
        {
            this.vNbUsers.Enabled = false;
            this.vLabelUsers.Enabled = false;
            this.TestInProgress = true;
            this.NbQueries = 0;
            this.vButtonTest.Text = LoadResources.LoadPack.Translate("&Arrêter le test");
            this.vToolTip.SetToolTip(this.vButtonTest, LoadResources.LoadPack.Translate("Interrompt le test avant sa fin"));
            vGroupBoxResults.Enabled = true;
            this.StartTestDate = DateTime.Now;
            // With a value of 0, no threads are created and the run still lasts until vTimer1
            // fires, with zero queries.
            this.TestThreads = new Thread[Convert.ToInt32(this.vNbUsers.Value)];
            for (int i = 0; i < this.TestThreads.Length; i++)
            {
                this.TestThreads[i] = new Thread(new ThreadStart(this.VirtualUser));
                // Background threads do not keep the process alive if the form closes while
                // queries are still running.
                this.TestThreads[i].IsBackground = true;
            }
            foreach (Thread thread in this.TestThreads)
            {
                thread.Start();
            }
            vTimer1.Enabled = true;
            vTimer1.Start();
            vTimer2.Enabled = true;
            vTimer2.Start();
            UpdateUI();
        }
        private void UpdateUI()
        {
            try
            {
                SuspendLayout();
                if (this.TestInProgress)
                {
                    TimeSpan CurrentTest = DateTime.Now - this.StartTestDate;
                    // Elapsed time is shown as a percentage of vTimer1's interval. For example,
                    // 15000 ms out of 30000 gives 50, and the value is capped at 100 because a
                    // refresh can land slightly after the interval.
                    int Percent = Convert.ToInt32(CurrentTest.TotalMilliseconds * 100 / this.vTimer1.Interval);
                    if (Percent > 100)
                    {
                        Percent = 100;
                    }
                    vProgressBar.Value = Percent;
                    this.vLabelTime.Text = LoadResources.LoadPack.StringFormat("{0} secondes", Convert.ToInt32(CurrentTest.TotalSeconds));
                    this.vLabelNbQ.Text = this.NbQueries.ToString();
                    if (this.TestThreads != null)
                    {
                        this.vLabelCharge.Text = LoadResources.LoadPack.StringFormat("{0} utilisateurs", this.TestThreads.Length);
                    }
                    else
                    {
                        this.vLabelCharge.Text = "?";
                    }
                    // Average rate over the whole run: for example, 1200 queries in 24 s shows
                    // "50.00".
                    this.vLabelReqS.Text = String.Format("{0:F2}", (this.NbQueries / CurrentTest.TotalSeconds));
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vTimer1_Tick(object sender, EventArgs e)
        {
            // This tick ends the run; StopTest stops the timer so it does not fire again.
            this.StopTest();
        }

        private void vButtonTest_Click(object sender, EventArgs e)
        {
            if (this.TestInProgress)
            {
                this.StopTest();
            }
            else
            {
                this.StartTest();
            }
        }

        private void vTimer2_Tick(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopping here clears the flag so that worker loops end after the form is gone.
            if (this.TestInProgress)
            {
                this.StopTest();
            }
            base.OnFormClosed(e);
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
        /// Builds the controls. vTimer1 is set to 30000 ms to bound the run, and vTimer2 to 250 ms
        /// for refreshes. The results group starts disabled, and the user count starts at 0 until
        /// the constructor sets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTest = new VegaControl.VButton();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vNbUsers = new VegaControl.VNumericUpDown();
            this.vLabelUsers = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vGroupBoxResults = new VegaControl.VGroupBox();
            this.vProgressBar = new VegaControl.VProgressBar();
            this.vLabelReqS = new VegaControl.VLabel();
            this.vLabelCharge = new VegaControl.VLabel();
            this.vLabelNbQ = new VegaControl.VLabel();
            this.vLabelTime = new VegaControl.VLabel();
            this.vExplainations5 = new VegaControl.Templates.VExplainations();
            this.vExplainations4 = new VegaControl.Templates.VExplainations();
            this.vExplainations3 = new VegaControl.Templates.VExplainations();
            this.vExplainations2 = new VegaControl.Templates.VExplainations();
            this.vTimer1 = new VegaControl.VTimer();
            this.vTimer2 = new VegaControl.VTimer();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBoxResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Close;
            this.vButtonTemplate1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplate1.IconSize = 32;
            this.vButtonTemplate1.Image = null;
            this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplate1.ImageFromIconPack = "Fermer";
            this.vButtonTemplate1.Location = new System.Drawing.Point(388, 240);
            this.vButtonTemplate1.MultiLineLabel = true;
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplate1.TabIndex = 5;
            this.vButtonTemplate1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonTest
            // 
            this.vButtonTest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTest.IconSize = 32;
            this.vButtonTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTest.ImageFromIconPack = "sqlpc_play";
            this.vButtonTest.Location = new System.Drawing.Point(71, 127);
            this.vButtonTest.MultiLineLabel = true;
            this.vButtonTest.Name = "vButtonTest";
            this.vButtonTest.Size = new System.Drawing.Size(120, 26);
            this.vButtonTest.TabIndex = 3;
            this.vButtonTest.Text = "&Démarrer le test";
            this.vToolTip.SetToolTip(this.vButtonTest, "Démarre le test");
            this.vButtonTest.UseVisualStyleBackColor = true;
            this.vButtonTest.Click += new System.EventHandler(this.vButtonTest_Click);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(15, 49);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(448, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(12, 230);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(451, 10);
            this.vSeparator2.TabIndex = 4;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(12, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(451, 37);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Le test du serveur de bases de données permet de simuler un grand nombre d'accès en lecture à votre serveur. Ceci permet de tester sa réaction en cas de surcharge du système.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vNbUsers);
            this.vGroupBox1.Controls.Add(this.vLabelUsers);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vButtonTest);
            this.vGroupBox1.Location = new System.Drawing.Point(15, 65);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(197, 159);
            this.vGroupBox1.TabIndex = 2;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Commande";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vNbUsers
            // 
            this.vNbUsers.BackColor = System.Drawing.SystemColors.Window;
            this.vNbUsers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNbUsers.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNbUsers.Location = new System.Drawing.Point(114, 92);
            this.vNbUsers.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.vNbUsers.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNbUsers.Name = "vNbUsers";
            this.vNbUsers.SelectionLength = 0;
            this.vNbUsers.SelectionStart = 0;
            this.vNbUsers.Size = new System.Drawing.Size(53, 21);
            this.vNbUsers.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vNbUsers, "");
            this.vNbUsers.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNbUsers.ValueDouble = 0D;
            this.vNbUsers.ValueInt = 0;
            // 
            // vLabelUsers
            // 
            this.vLabelUsers.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelUsers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelUsers.Location = new System.Drawing.Point(19, 72);
            this.vLabelUsers.Name = "vLabelUsers";
            this.vLabelUsers.Size = new System.Drawing.Size(159, 29);
            this.vLabelUsers.TabIndex = 1;
            this.vLabelUsers.Text = "Nombres d'utilisateurs de votre système :";
            this.vToolTip.SetToolTip(this.vLabelUsers, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(185, 56);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Le serveur va être rudement sollicité, ses capacités seront gravement diminuées pendant le temps du test.";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vGroupBoxResults
            // 
            this.vGroupBoxResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxResults.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxResults.Controls.Add(this.vProgressBar);
            this.vGroupBoxResults.Controls.Add(this.vLabelReqS);
            this.vGroupBoxResults.Controls.Add(this.vLabelCharge);
            this.vGroupBoxResults.Controls.Add(this.vLabelNbQ);
            this.vGroupBoxResults.Controls.Add(this.vLabelTime);
            this.vGroupBoxResults.Controls.Add(this.vExplainations5);
            this.vGroupBoxResults.Controls.Add(this.vExplainations4);
            this.vGroupBoxResults.Controls.Add(this.vExplainations3);
            this.vGroupBoxResults.Controls.Add(this.vExplainations2);
            this.vGroupBoxResults.Enabled = false;
            this.vGroupBoxResults.Location = new System.Drawing.Point(218, 65);
            this.vGroupBoxResults.Name = "vGroupBoxResults";
            this.vGroupBoxResults.Size = new System.Drawing.Size(245, 159);
            this.vGroupBoxResults.TabIndex = 3;
            this.vGroupBoxResults.TabStop = false;
            this.vGroupBoxResults.Text = "Résultats du test";
            this.vToolTip.SetToolTip(this.vGroupBoxResults, "");
            // 
            // vProgressBar
            // 
            this.vProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vProgressBar.Location = new System.Drawing.Point(18, 22);
            this.vProgressBar.Maximum = 100;
            this.vProgressBar.Minimum = 0;
            this.vProgressBar.Name = "vProgressBar";
            this.vProgressBar.Size = new System.Drawing.Size(208, 15);
            this.vProgressBar.Step = 10;
            this.vProgressBar.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vProgressBar, "");
            this.vProgressBar.Value = 0;
            // 
            // vLabelReqS
            // 
            this.vLabelReqS.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelReqS.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelReqS.Location = new System.Drawing.Point(123, 124);
            this.vLabelReqS.Name = "vLabelReqS";
            this.vLabelReqS.Size = new System.Drawing.Size(100, 13);
            this.vLabelReqS.TabIndex = 8;
            this.vLabelReqS.Text = "-";
            this.vLabelReqS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vLabelReqS, "");
            // 
            // vLabelCharge
            // 
            this.vLabelCharge.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCharge.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCharge.Location = new System.Drawing.Point(123, 98);
            this.vLabelCharge.Name = "vLabelCharge";
            this.vLabelCharge.Size = new System.Drawing.Size(100, 13);
            this.vLabelCharge.TabIndex = 7;
            this.vLabelCharge.Text = "-";
            this.vLabelCharge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vLabelCharge, "");
            // 
            // vLabelNbQ
            // 
            this.vLabelNbQ.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNbQ.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNbQ.Location = new System.Drawing.Point(123, 71);
            this.vLabelNbQ.Name = "vLabelNbQ";
            this.vLabelNbQ.Size = new System.Drawing.Size(100, 13);
            this.vLabelNbQ.TabIndex = 6;
            this.vLabelNbQ.Text = "-";
            this.vLabelNbQ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vLabelNbQ, "");
            // 
            // vLabelTime
            // 
            this.vLabelTime.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTime.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTime.Location = new System.Drawing.Point(126, 47);
            this.vLabelTime.Name = "vLabelTime";
            this.vLabelTime.Size = new System.Drawing.Size(97, 13);
            this.vLabelTime.TabIndex = 5;
            this.vLabelTime.Text = "-";
            this.vLabelTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vLabelTime, "");
            // 
            // vExplainations5
            // 
            this.vExplainations5.AutoSize = true;
            this.vExplainations5.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations5.ColorFix = true;
            this.vExplainations5.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations5.Image = null;
            this.vExplainations5.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations5.Location = new System.Drawing.Point(17, 98);
            this.vExplainations5.Name = "vExplainations5";
            this.vExplainations5.Size = new System.Drawing.Size(100, 13);
            this.vExplainations5.TabIndex = 3;
            this.vExplainations5.Text = "Charge du serveur :";
            this.vExplainations5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations5, "");
            // 
            // vExplainations4
            // 
            this.vExplainations4.AutoSize = true;
            this.vExplainations4.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations4.ColorFix = true;
            this.vExplainations4.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations4.Image = null;
            this.vExplainations4.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations4.Location = new System.Drawing.Point(17, 124);
            this.vExplainations4.Name = "vExplainations4";
            this.vExplainations4.Size = new System.Drawing.Size(105, 13);
            this.vExplainations4.TabIndex = 4;
            this.vExplainations4.Text = "Requêtes/seconde :";
            this.vExplainations4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations4, "");
            // 
            // vExplainations3
            // 
            this.vExplainations3.AutoSize = true;
            this.vExplainations3.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations3.ColorFix = true;
            this.vExplainations3.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations3.Image = null;
            this.vExplainations3.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations3.Location = new System.Drawing.Point(17, 71);
            this.vExplainations3.Name = "vExplainations3";
            this.vExplainations3.Size = new System.Drawing.Size(109, 13);
            this.vExplainations3.TabIndex = 2;
            this.vExplainations3.Text = "Nombre de requêtes :";
            this.vExplainations3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations3, "");
            // 
            // vExplainations2
            // 
            this.vExplainations2.AutoSize = true;
            this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations2.ColorFix = true;
            this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations2.Image = null;
            this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations2.Location = new System.Drawing.Point(17, 47);
            this.vExplainations2.Name = "vExplainations2";
            this.vExplainations2.Size = new System.Drawing.Size(77, 13);
            this.vExplainations2.TabIndex = 1;
            this.vExplainations2.Text = "Durée du test :";
            this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations2, "");
            // 
            // vTimer1
            // 
            this.vTimer1.Interval = 30000;
            this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
            // 
            // vTimer2
            // 
            this.vTimer2.Interval = 250;
            this.vTimer2.Tick += new System.EventHandler(this.vTimer2_Tick);
            // 
            // SGBDMBenchMark
            // 
            this.AcceptButton = this.vButtonTest;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplate1;
            this.ClientSize = new System.Drawing.Size(475, 275);
            this.Controls.Add(this.vGroupBoxResults);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vButtonTemplate1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SGBDMBenchMark";
            this.Text = "Test du serveur de bases de données";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBoxResults.ResumeLayout(false);
            this.vGroupBoxResults.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
