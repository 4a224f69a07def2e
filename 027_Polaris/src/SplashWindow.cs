/*
 * Borderless splash form that shows product, version and publisher text, reports extension loading
 * progress, and hides a credits block until Ctrl+D is pressed. The constructor builds the
 * controls, tries to load a background image, sets the startup status, then formats the credits
 * from GetIntervenants into labelDevs. The background is painted from the image, or white if none
 * loaded, with a one-pixel black border drawn on top.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using VegaControl;

namespace Polaris
{
    public class SplashWindow : Form
    {
        private System.ComponentModel.IContainer components;
        private VLabel labelDevs;
        private VLabel labelPlugin;
        private VLabel labelThx;
        private VLabel labelThxList;
        private VLabel labelEditor;
        private VLabel labelVersion;
        private Image _SplashImg;
        public string PluginLoaded
        {
            set
            {
                // An empty name shows the startup message; any other value is quoted in the
                // loading message.
                if (value == "")
                    labelPlugin.Text = LoadPack.Translate("Démarrage du programme en cours...");
                else
                    labelPlugin.Text = LoadPack.StringFormat("Chargement de l'extension : \n«{0}»",value);
                // Pumps pending messages so the label repaints even while the caller keeps the UI
                // thread busy loading.
                Application.DoEvents();
            }
        }

        public static string[] GetIntervenants()
        {
            return new[]
            {
                "DÉVELOPPEMENT :",
                "Marc DUPONT",
                "Luc MOREAU",
                "Hugo LEROY",
                "Paul GIRARD",

                "GRAPHISMES :",
                "Claire FAURE",
                "Louis BLANC",
                "Théo ROUX",

                "QUALITÉ :",
                "Anne PETIT",
                "Marie LAMBERT"
            };
        }
        public SplashWindow()
        {
            InitializeComponent();
            // Setup image
            try
            {
                // Any failure leaves _SplashImg null, and OnPaintBackground then clears to white.
                _SplashImg = LoadPack.GetImage("splash");
            }
            catch { }
            // Needs InitializeComponent to have run first, since it writes to labelPlugin.
            PluginLoaded = "";
            // Setup labels
            labelEditor.Text = LoadPack.StringFormat("{0} est développé, édité par la société {1} et distribué par EXEMPLE DIFFUSION. Tous droits réservés, {2}.", LoadPack.ProductName, LoadPack.PublisherName, DateTime.Now.Year);
            // When Beta is false the "RC" slot is empty.
            labelVersion.Text = LoadPack.StringFormat("Version {0} {1} Certificat {2}{3}", LoadPack.ProductVersionToString(), LoadPack.Beta ? "RC" : "" ,LoadPack.Categorie, LoadPack.Certificat);

            var sb = new System.Text.StringBuilder();
            // Counts names since the last heading; zero means the next name gets no leading comma.
            var app = 0;
            foreach (var s in GetIntervenants())
            {
                // An entry ending in ':' is a heading; entries must be non-empty for Substring to
                // work.
                if (s.Substring(s.Length - 1, 1) == ":")
                {
                    sb.Append("\n");
                    // A heading after earlier names gets an extra blank line, e.g. "...Paul
                    // GIRARD\n\nGRAPHISMES :\n            Claire FAURE, ...".
                    if (app != 0)
                        sb.Append("\n");
                    app = 0;
                    sb.Append(s);
                    sb.Append("\n            ");
                }
                else
                {
                    if (app != 0)
                        sb.Append(", ");
                    app += 1;
                    sb.Append(s);
                }
            }
            sb.Append(".");
            // Credits stay hidden until ProcessCmdKey sees Ctrl+D.
            labelDevs.Visible = false;
            labelDevs.Text = sb.ToString();
        }

        #region Redefined methods
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_SplashImg != null)
                e.Graphics.DrawImage(_SplashImg, new Point(0, 0));
            else
                e.Graphics.Clear(Color.White);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Width - 1 and Height - 1 keep the right and bottom edges inside the client area.
            e.Graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.D))
                labelDevs.Visible = true; 
            // The key is still passed to the base handling after revealing the credits.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            labelDevs = new VLabel();
            labelPlugin = new VLabel();
            labelThxList = new VLabel();
            labelThx = new VLabel();
            labelVersion = new VLabel();
            labelEditor = new VLabel();
            SuspendLayout();
            // 
            // labelDevs
            // 
            labelDevs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelDevs.BackColor = Color.Transparent;
            labelDevs.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelDevs.ForeColor = SystemColors.WindowText;
            labelDevs.Location = new Point(12, 75);
            labelDevs.Name = "labelDevs";
            labelDevs.Size = new Size(407, 204);
            labelDevs.TabIndex = 8;
            labelDevs.UseWaitCursor = true;
            // 
            // labelPlugin
            // 
            labelPlugin.BackColor = Color.Transparent;
            labelPlugin.ColorFix = true;
            labelPlugin.Font = new Font("Microsoft Sans Serif", 6.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelPlugin.ForeColor = SystemColors.WindowText;
            labelPlugin.Location = new Point(240, 279);
            labelPlugin.Name = "labelPlugin";
            labelPlugin.Size = new Size(230, 42);
            labelPlugin.TabIndex = 6;
            labelPlugin.Text = "Chargement plugin.";
            labelPlugin.UseWaitCursor = true;
            // 
            // labelThxList
            // 
            labelThxList.BackColor = Color.Transparent;
            labelThxList.Font = new Font("Microsoft Sans Serif", 6.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelThxList.ForeColor = SystemColors.WindowText;
            labelThxList.Location = new Point(31, 47);
            labelThxList.Name = "labelThxList";
            labelThxList.Size = new Size(240, 28);
            labelThxList.TabIndex = 5;
            labelThxList.Text = "PostgreSQL, NpgSQL, Tao/OpenGL, PDFReport, SharpZipLib, TortoiseSVN, Gimp,  Mono, SSH.NET";
            labelThxList.UseWaitCursor = true;
            // 
            // labelThx
            // 
            labelThx.BackColor = Color.Transparent;
            labelThx.Font = new Font("Microsoft Sans Serif", 6.5F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelThx.ForeColor = SystemColors.WindowText;
            labelThx.Location = new Point(13, 9);
            labelThx.Name = "labelThx";
            labelThx.Size = new Size(258, 29);
            labelThx.TabIndex = 4;
            labelThx.Text = "Nous utilisons les implémentations libres ou assimilées de technologies suivantes :";
            labelThx.UseWaitCursor = true;
            // 
            // labelVersion
            // 
            labelVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelVersion.BackColor = Color.Transparent;
            labelVersion.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelVersion.ForeColor = SystemColors.WindowText;
            labelVersion.Location = new Point(12, 329);
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size(315, 20);
            labelVersion.TabIndex = 3;
            labelVersion.Text = "Version 0.9.000.0000";
            labelVersion.TextAlign = ContentAlignment.MiddleLeft;
            labelVersion.UseWaitCursor = true;
            // 
            // labelEditor
            // 
            labelEditor.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelEditor.BackColor = Color.Transparent;
            labelEditor.ForeColor = SystemColors.WindowText;
            labelEditor.Location = new Point(12, 363);
            labelEditor.Name = "labelEditor";
            labelEditor.Size = new Size(396, 30);
            labelEditor.TabIndex = 1;
            labelEditor.Text = "-";
            labelEditor.UseWaitCursor = true;
            // 
            // SplashWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(640, 400);
            ControlBox = false;
            Controls.Add(labelDevs);
            Controls.Add(labelPlugin);
            Controls.Add(labelThxList);
            Controls.Add(labelThx);
            Controls.Add(labelVersion);
            Controls.Add(labelEditor);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SplashWindow";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            UseWaitCursor = true;
            ResumeLayout(false);

        }
        #endregion
    }
}
