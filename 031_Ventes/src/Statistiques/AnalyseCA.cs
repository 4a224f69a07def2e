/*
 * Shows today's sales for the current user's store in a small tool window: a store label, the
 * turnover and the quantity sold. On each timer tick, while the form is enabled and visible, it
 * asks for the last modification date of the "detvte" table. Only a date newer than the last one
 * seen starts a background query, and that query's row fills the three labels. The static display
 * settings are shared by all instances. The static Config method pushes them to every open window
 * through EvConfig, which each window joins in its constructor and leaves when it closes.
 */
#pragma warning disable CS1591

using System;

namespace Ventes.Statistiques
{
    public class AnalyseCA : ObnoTor.VForm
    {

        #region Variables
        private System.ComponentModel.IContainer components;
        private VegaControl.VTimer vTimer1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;
        #endregion

        #region Variables statiques

        /// <summary>
        /// Shared settings: TopMost flag, opacity in percent and tick interval in milliseconds.
        /// _Config clamps them in place, so a clamped value is seen by every instance.
        /// </summary>
        public static bool TjsVisible=true;
        public static int P100Visible=80;
        public static int Delay=2000;
        public static event EventHandler EvConfig=null;
        #endregion

        #region Création / Destruction
        /// <summary>
        /// InitializeComponent must run before _Config, because _Config writes to vTimer1. The
        /// direct tick call only starts a check if the form is already enabled and visible at that
        /// moment.
        /// </summary>
        public AnalyseCA()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
            _Config();
            EvConfig += _EvConfig;
            vTimer1_Tick(this, EventArgs.Empty);
        }
        #endregion

        private void _EvConfig(object sender, EventArgs e)
        {
            _Config();
        }

        /// <summary>
        /// Starts at MinValue, so the first non-null modification date always triggers a query.
        /// </summary>
        private DateTime _DateDernierModif = DateTime.MinValue;

        #region Gestion Timer
        private void vTimer1_Tick(object sender, System.EventArgs e)
        {
            if (Enabled && Visible)
            {
                // The modification date is returned asynchronously in element 0 of
                // ContextReturnDatas, read by traiment_TraitmentComplete.
                LienSGBDM.SGBDM.ModificationFichier(FindForm(), "detvte", traiment_TraitmentComplete);
            }
        }
        #endregion

        #region Retour des informations du timer
        private void traiment_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (((object[])Source.ContextReturnDatas)[0] != null)
            {
                DateTime dt = (DateTime)((object[])Source.ContextReturnDatas)[0];
                // The date is stored before the query runs, so the same modification date never
                // starts a second query, even if this one fails.
                if (_DateDernierModif < dt)
                {
                    _DateDernierModif = dt;
                    DesignProgress.Traitment t = new DesignProgress.Traitment();
                    t.TraitmentProc += traitement_TraitmentProc;
                    t.TraitmentComplete += traitement_TraitmentComplete;
                    t.BeginExecute(this);
                }
            }
        }
        #endregion
        #region Gestion globale du traitement de mise à jour de l'affichage des infos
        private void traitement_TraitmentComplete(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Null when the query returned no row; the labels then keep their previous text.
                if (((TemplateObjet.ProgressTraitment)Source).ContextReturnData != null)
                {
                    // The indexes follow the SELECT column order: 2 to 5 are code, name, city and
                    // company for the store label, 1 is the turnover and 6 its symbol, and 0 is
                    // the quantity. The date shown is the current date at display time.
                    vLabel1.Text = LoadResources.LoadPack.StringFormat(@"Ventes du magasin {0} du {1:d}", DalvaFen.ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, new object[] { ((object[])Source.ContextReturnDatas)[2], ((object[])Source.ContextReturnDatas)[3], ((object[])Source.ContextReturnDatas)[4], ((object[])Source.ContextReturnDatas)[5] }), DateTime.Now);
                    vLabel2.Text = LoadResources.LoadPack.StringFormat(@"C.A. : {0}", DalvaFen.ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, null, new object[] { ((object[])Source.ContextReturnDatas)[1], ((object[])Source.ContextReturnDatas)[6] }));
                    vLabel3.Text = LoadResources.LoadPack.StringFormat(@"Quantités vendues : {0}", ((object[])Source.ContextReturnDatas)[0]);
                }
            }
            else
            {
                ((System.Windows.Forms.Timer)vTimer1).Enabled= false;
            }
        }
        #endregion

        #region Lancement du traitement de mise à jour de l'affichage des infos
        private void traitement_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // The store comes first with LEFT JOINs, so its row can exist even with no sale today.
            // Today's date is applied in the join on e.date_vte, and COALESCE turns missing
            // amounts into zero in the sums.
            RepGestionSQL.SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, 
                $"SELECT" + Environment.NewLine +
                $"SUM(COALESCE(d.qt_vte,0)), " + Environment.NewLine +
                $"SUM(COALESCE(d.pvt, 0) - COALESCE(d.remise,0)), " + Environment.NewLine +
                $"m.code_magasin, " + Environment.NewLine +
                $"m.nom, " + Environment.NewLine +
                $"m.ville, " + Environment.NewLine +
                $"m.t_nomsociete, " + Environment.NewLine +
                $"m.t_symbole" + Environment.NewLine +
                $"FROM magasin AS m" + Environment.NewLine +
                $"LEFT JOIN entvte AS e ON (e.no_magasin = m.no_magasin) " + Environment.NewLine +
                $"LEFT JOIN ligvte AS l ON (l.no_entvte = e.no_entvte AND e.date_vte = '{DalvaFen.StringSQL.FormatSQLDate(DateTime.Now)}') " + Environment.NewLine +
                $"LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) " + Environment.NewLine +
                $"WHERE m.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil}) "+
                $"and COALESCE(l.annulation, false) = false and l.no_ligvteann is null" + Environment.NewLine +
                $"GROUP BY m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.t_symbole");
            reader.DatasTraitment += reader_DatasTraitment;
            // Runs inside the background treatment, then copies the reader's row to Source so the
            // completion handler can read it.
            reader.Execute(Source);
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void reader_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // Reset first, so zero rows leave null. With several rows, only the last one is kept.
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Seven slots, matching the seven selected columns.
                object[] res = new object[7];
                SqlDataResult.DataReader.GetValues(res);
                Reader.ContextReturnData = res;
            }
        }
        #endregion

        #region Configuration de la fenêtre de statistique
        private void _Config()
        {
            if (!IsDisposed)
            {
                TopMost = TjsVisible;
                // Example: Delay 200 becomes 500. P100Visible 150 becomes 100, giving opacity 1.0.
                // P100Visible 5 becomes 10, giving 0.1.
                if (Delay < 500) Delay = 500;
                if (P100Visible < 10) P100Visible = 10;
                if (P100Visible > 100) P100Visible = 100;
                vTimer1.Interval = Delay;
                Opacity = P100Visible / 100.0;
            }
        }
        #endregion

        #region Changement de la configuration d'affichage
        /// <summary>
        /// Callers set the static fields and then call this, so that every subscribed window
        /// reapplies them.
        /// </summary>
        public static void Config()
        {
            if (EvConfig != null)
                EvConfig(null, EventArgs.Empty);
        }
        #endregion

        #region Fermeture de l'objet
        private void AnalyseCA_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Leaving the static event stops Config from reaching this closed form.
            EvConfig -= _EvConfig;
            ((System.Windows.Forms.Timer)vTimer1).Stop();
        }
        #endregion

        #region Code généré par le Concepteur Windows Form
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            vTimer1 = new VegaControl.VTimer();
            vLabel1 = new VegaControl.VLabel();
            vLabel2 = new VegaControl.VLabel();
            vLabel3 = new VegaControl.VLabel();
            SuspendLayout();
            // 
            // vTimer1
            // 
            vTimer1.Enabled = true;
            vTimer1.Interval = 2000;
            vTimer1.Tick += vTimer1_Tick;
            // 
            // vLabel1
            // 
            vLabel1.AutoEllipsis = true;
            vLabel1.BackColor = System.Drawing.SystemColors.Control;
            vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel1.Location = new System.Drawing.Point(12, 9);
            vLabel1.Name = "vLabel1";
            vLabel1.Size = new System.Drawing.Size(302, 13);
            vLabel1.TabIndex = 0;
            vLabel1.Text = "....";
            vToolTip.SetToolTip(vLabel1, "");
            // 
            // vLabel2
            // 
            vLabel2.AutoEllipsis = true;
            vLabel2.BackColor = System.Drawing.SystemColors.Control;
            vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel2.Location = new System.Drawing.Point(12, 33);
            vLabel2.Name = "vLabel2";
            vLabel2.Size = new System.Drawing.Size(149, 13);
            vLabel2.TabIndex = 1;
            vLabel2.Text = "....";
            vToolTip.SetToolTip(vLabel2, "");
            // 
            // vLabel3
            // 
            vLabel3.AutoEllipsis = true;
            vLabel3.BackColor = System.Drawing.SystemColors.Control;
            vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            vLabel3.Location = new System.Drawing.Point(167, 33);
            vLabel3.Name = "vLabel3";
            vLabel3.Size = new System.Drawing.Size(147, 13);
            vLabel3.TabIndex = 2;
            vLabel3.Text = "....";
            vToolTip.SetToolTip(vLabel3, "");
            // 
            // AnalyseCA
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(326, 55);
            Controls.Add(vLabel3);
            Controls.Add(vLabel2);
            Controls.Add(vLabel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "AnalyseCA";
            Opacity = 0.8D;
            Text = "C.A. du jour";
            vToolTip.SetToolTip(this, "");
            TopMost = true;
            FormClosed += AnalyseCA_FormClosed;
            ResumeLayout(false);
        }
        #endregion
        #endregion

    }
}
#pragma warning restore CS1591
