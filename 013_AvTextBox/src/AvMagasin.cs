namespace AvTextBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;
    using VegaControl;

    using Parametre;
    using Browse;
    using InfosReaders;
    using LoadResources;
    using LienSGBDM;
    using Listes;
    using DalvaFen;
    using TemplateObjet.API;

    /// <summary>
    ///  Saisie des magasins avec vérification du codes
    /// </summary>
    public class AvMagasin : VUserControl, IHotModifiableCtrl
    {
        /// <summary>
        /// Type de creation de l'objet
        /// </summary>
        public enum TypeAvMagasin
        {
            /// <summary>
            ///  Sans suffix = tous les magasins pour un login (vente)
            /// </summary>
            Magasin,
            /// <summary>
            /// Suffixe c = les magasins pour qui traiter (envoyer ou recevoir)
            /// </summary>
            Magasinc,
            /// <summary>
            /// Suffixe d = les magasins ou se trouvent les documents (emetteur)
            /// </summary>
            Magasind,
            // Names of the transfer screen (010): receiving and sending stores.
            Recepteur = Magasinc,
            Emetteur = Magasind
        }

        private System.ComponentModel.Container components;
        private VCheckBox vCheckBox1;
        private VButton vPrecedent;
        private VButton vSuivant;
        private AvRechFile avSimpleMag1;

        private InfosMagasins _MagasinsDispo;
        private InfosMagasin _SelectedMag;
        private bool _Inited;

        private TypeAvMagasin _TMagasin;

        private System.Collections.Generic.Dictionary<string, bool> _MagasinsActif = new System.Collections.Generic.Dictionary<string, bool>();

        /// <summary>
        /// Indique le type de magasins proposés par le contrôle.
        /// </summary>
        public TypeAvMagasin TMagasin
        {
            get
            {
                return _TMagasin;
            }
            set
            {
                _TMagasin = value;
                if (!Params.DesignMode)
                {
                    switch (_TMagasin)
                    {
                        case TypeAvMagasin.Magasin:
                            avSimpleMag1.TableToUse = AvRechFile.table.Magasin;
                            // Each store type sets both the search table and the list of stores
                            // offered, so that the two stay matched.
                            _MagasinsDispo = InfosMagasins.CreateFromProfilVisibleOnly(SGBDM.Magasins);
                            break;
                        case TypeAvMagasin.Magasinc:
                            avSimpleMag1.TableToUse = AvRechFile.table.MagasinTrac;
                            _MagasinsDispo = InfosMagasins.CreateFromProfilRecepteurOnly(SGBDM.Magasins);
                            break;
                        case TypeAvMagasin.Magasind:
                            avSimpleMag1.TableToUse = AvRechFile.table.MagasinTrad;
                            _MagasinsDispo = InfosMagasins.CreateFromProfilEmetteurOnly(SGBDM.Magasins);
                            break;
                    }

                    // InitialisationDemarrage runs only once, guarded by _Inited. The constructor
                    // has already called it, so changing TMagasin later swaps the list but does
                    // not pick a new starting store.
                    InitialisationDemarrage();
                }
            }
        }

        private string _DefaultValue = LoadPack.Translate("T&ous les magasins");

        private bool _Enabled = true;

        /// <summary>
        /// Retourne la liste des magasins disponibles
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public InfosMagasins MagasinsDispo
        {
            get
            {
                return _MagasinsDispo;
            }
        }

        /// <summary>
        /// Evénement lancé lors d'un changement de données
        /// </summary>
        [Description("Evénement produit lors du changement de la sélection")]
        [Category("Polaris Event")]
        [Browsable(true)]
        public event EventHandler DataChanged;

        /// <summary>
        /// Evénement lancé juste avant un changement de données
        /// </summary>
        [Description("Evénement produit avant le changement de la sélection")]
        [Category("Polaris Event")]
        [Browsable(true)]
        public event EventHandler AvantDataChanged;

        /// <summary>
        /// Permet de récupérer ou positionner un checkbox multi-sélection
        /// </summary>
        [Description("Retourne ou définit si tous les magasins sont sélectionnés")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return vCheckBox1.Checked;
            }
            set
            {
                if (vCheckBox1.Checked != value)
                {
                    vCheckBox1.CheckedChanged -= vCheckBox1_CheckedChanged;
                    vCheckBox1.Checked = value;
                    vCheckBox1.CheckedChanged += vCheckBox1_CheckedChanged;
                    vCheckBox1_CheckedChanged(vCheckBox1, EventArgs.Empty);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
                _UpdateUI();
            }
        }

        /// <summary>
        /// Permet de cacher le checkbox "tous les magasins"
        /// </summary>
        [Description("Retourne ou définit si le checkbox de sélection de tous les magasins doit être caché")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool HideCheckBox
        {
            get
            {
                return _bHideCheckBox;
            }
            set
            {
                _bHideCheckBox = value;
                if (_bHideCheckBox)
                {
                    vCheckBox1.Visible = false;
                    vCheckBox1.TabStop = false;
                    ResizeFromCheckBox(0);
                }
                else
                {
                    vCheckBox1.Visible = true;
                    vCheckBox1.TabStop = true;
                    ResizeFromCheckBox(vCheckBox1.Width);
                }
                _UpdateUI();
                Invalidate();
            }
        }

        /// <summary>
        /// Permet de définir l'intitulé du checkbox "tous les magasins"
        /// </summary>
        [Description("Retourne ou définit l'intitulé du checkbox")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue("Tous les magasins")]
        public string Intitule
        {
            get
            {
                return vCheckBox1.Text;
            }
            set
            {
                if (value == "")
                {
                    _DefaultValue = LoadPack.Translate("T&ous les magasins");
                }
                else
                {
                    _DefaultValue = value;
                }
                vCheckBox1.Text = _DefaultValue;

                if (vCheckBox1.Checked)
                {
                    avSimpleMag1.Text = FormatString.FiltreEtCommercial(_DefaultValue);
                }
            }
        }

        /// <summary>
        /// Permet de définir la longeur de l'intitulé du checkbox "tous les magasins"
        /// </summary>
        [Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(124)]
        public int LongueurIntitule
        {
            get
            {
                return vCheckBox1.Width;
            }
            set
            {
                vCheckBox1.Width = value;
                ResizeFromCheckBox(value);
            }
        }

        /// <summary>
        /// Retourne une référence magasin
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Choix
        {
            get
            {
                // When nothing is selected, "0" is returned. This is the same number
                // SetMagasinSelectedWithoutEvenement writes into the search box for "no store".
                if (!(SelectedMagasin is null))
                {
                    return SelectedMagasin.NoMagasin;
                }
                else
                {
                    return "0";
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public InfosMagasin SelectedMagasin 
        { 
            get 
            {
                return _SelectedMag;
            }
            set
            {
                // Setting the same instance again does nothing and raises no event.
                if (!ReferenceEquals(_SelectedMag, value))
                {
                    // Null clears the selection and resets the search box. It returns before AvantDataChanged and
                    // DataChanged, so listeners are not told.
                    if (value is null)
                    {
                        _SelectedMag = null;
                        ResetObject();
                        return;
                    }
                    // A different instance of the same store is treated as no change, so no event
                    // is raised for it.
                    if (!(value is null) && value.IsSameEntity(_SelectedMag))
                    {
                        return;
                    }
                    // AvantDataChanged is raised while _SelectedMag still holds the old store.
                    // DataChanged follows once the new one is in place.
                    if (AvantDataChanged != null)
                    {
                        AvantDataChanged(this, EventArgs.Empty);
                    }
                    SetMagasinSelectedWithoutEvenement(value);
                    if (DataChanged != null)
                    {
                        DataChanged(this, EventArgs.Empty);
                    }
                }
            } 
        }

        /// <summary>
        /// Retourne le libellé sélectionné
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Libelle
        {
            get
            {
                return avSimpleMag1.Text;
            }
        }

        #region Gestion du case à cocher
        private bool _bHideCheckBox;

        /// <summary>
        /// Constructeur sans initialisation
        /// </summary>
        public AvMagasin()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Layout and data loading are skipped in design mode, because the store lists come
            // from SGBDM at run time.
            if (!Params.DesignMode)
            {
                //Permet d'empêcher le redimensionnement du contrôle 
                this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
                this.SetStyle(ControlStyles.ContainerControl, true);

                BrowseColumnHeader EnTete = new BrowseColumnHeader();
                AutoFormat.ForceFormat(EnTete, FormatHeaderType.CodeMagasin, new string[] { "mag" });
                avSimpleMag1.Filtre = this;
                // The default constructor always starts from the visible-only store list, the same
                // list as TypeAvMagasin.Magasin.
                _MagasinsDispo = InfosMagasins.CreateFromProfilVisibleOnly(SGBDM.Magasins);
                avSimpleMag1.SetChamp(EnTete.ChampSQL);
                avSimpleMag1.ProStyle = EnTete.procStyle;

                InitialisationDemarrage();
            }
        }

        /// <summary>
        /// Constructeur avec initialisation
        /// </summary>
        public AvMagasin(TypeAvMagasin TypeMag)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            if (!Params.DesignMode)
            {
                //Permet d'empêcher le redimensionnement du contrôle 
                this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
                this.SetStyle(ControlStyles.ContainerControl, true);

                BrowseColumnHeader EnTete = new BrowseColumnHeader();
                AutoFormat.ForceFormat(EnTete, FormatHeaderType.CodeMagasin, new string[] { "mag" });
                avSimpleMag1.Filtre = this;
                switch (TypeMag)
                {
                    case TypeAvMagasin.Magasin: _MagasinsDispo = InfosMagasins.CreateFromProfilVisibleOnly(SGBDM.Magasins); break;
                    case TypeAvMagasin.Magasinc: _MagasinsDispo = InfosMagasins.CreateFromProfilRecepteurOnly(SGBDM.Magasins); break;
                    case TypeAvMagasin.Magasind: _MagasinsDispo = InfosMagasins.CreateFromProfilEmetteurOnly(SGBDM.Magasins); break;
                }
                avSimpleMag1.SetChamp(EnTete.ChampSQL);
                avSimpleMag1.ProStyle = EnTete.procStyle;

                InitialisationDemarrage();
            }
        }

        /// <summary>
        /// A width of 0 means the checkbox is hidden. The search box then starts at x = 0 and fills
        /// the space up to the two buttons.
        /// </summary>
        private void ResizeFromCheckBox(int larg)
        {
            int x;
            if (larg == 0)
            {
                // With Width 273 and 21 px buttons: vSuivant is placed at 252, vPrecedent at 231,
                // and the box width is 231 - 2 = 229.
                x = Width;
                x -= vSuivant.Width;
                vSuivant.Location = new Point(x, vSuivant.Location.Y);
                x -= vPrecedent.Width;
                vPrecedent.Location = new Point(x, vPrecedent.Location.Y);
                x -= 2;
                avSimpleMag1.Location = new Point(0, avSimpleMag1.Location.Y);
                avSimpleMag1.Width = x;
            }
            else
            {
                // The minimum width is checkbox width plus both buttons plus 12 px of margin. With
                // larg 124 and 21 px buttons, w = 10 + 124 + 21 + 21 + 2 = 178.
                int w = 10 + larg + vPrecedent.Width + vSuivant.Width + 2;
                int aw = Width - w;
                this.MinimumSize = new Size(w, this.MinimumSize.Height);
                vCheckBox1.Width = larg;
                x = Width;
                x -= vSuivant.Width;
                vSuivant.Location = new Point(x, vSuivant.Location.Y);
                x -= vPrecedent.Width;
                vPrecedent.Location = new Point(x, vPrecedent.Location.Y);
                x -= 2;
                avSimpleMag1.Location = new Point(larg, avSimpleMag1.Location.Y);
                // With Width 273, aw = 273 - 178 = 95, so the search box is 105 px wide, starting
                // at x = 124.
                avSimpleMag1.Width = aw + 10;
            }
        }
        #endregion

        private void _UpdateUI()
        {
            try
            {
                SuspendLayout();
                // When the checkbox is hidden, "all stores" cannot be shown, so the field and
                // buttons stay usable whatever the check state.
                var bEnabled = _bHideCheckBox || !vCheckBox1.Checked;
                // Disabling also locks the search box, on top of greying the field and buttons.
                if (!_Enabled)
                {
                    bEnabled = false;
                    avSimpleMag1.Locked = true;
                }
                else
                {
                    avSimpleMag1.Locked = false;
                }
                avSimpleMag1.Enabled = bEnabled;
                vPrecedent.Enabled = bEnabled;
                vSuivant.Enabled = bEnabled;
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Libère les ressources utilisées
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vCheckBox1 = new VCheckBox();
            this.vPrecedent = new VButton();
            this.vSuivant = new VButton();
            this.avSimpleMag1 = new AvRechFile();
            this.SuspendLayout();
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.BackColor = SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new Point(0, 0);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new Size(124, 21);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Tous les magasins";
            this.vCheckBox1.UseVisualStyleBackColor = false;
            this.vCheckBox1.CheckedChanged += new EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // vPrecedent
            // 
            this.vPrecedent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vPrecedent.IconSize = 32;
            this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
            this.vPrecedent.Location = new Point(231, 0);
            this.vPrecedent.MultiLineLabel = true;
            this.vPrecedent.Name = "vPrecedent";
            this.vPrecedent.Size = new Size(21, 21);
            this.vPrecedent.TabIndex = 2;
            this.vPrecedent.TabStop = false;
            this.vPrecedent.Click += new EventHandler(this.vPrecedent_Click);
            // 
            // vSuivant
            // 
            this.vSuivant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vSuivant.IconSize = 32;
            this.vSuivant.ImageFromIconPack = "sqlpc_fast";
            this.vSuivant.Location = new Point(252, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.Size = new Size(21, 21);
            this.vSuivant.TabIndex = 3;
            this.vSuivant.TabStop = false;
            this.vSuivant.Click += new EventHandler(this.vSuivant_Click);
            // 
            // avSimpleMag1
            // 
            this.avSimpleMag1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.avSimpleMag1.BackColor = SystemColors.Control;
            this.avSimpleMag1.FormSize = new Size(0, 0);
            this.avSimpleMag1.IgnoreRef = "";
            this.avSimpleMag1.Location = new Point(124, 0);
            this.avSimpleMag1.Name = "avSimpleMag1";
            this.avSimpleMag1.Size = new Size(105, 21);
            this.avSimpleMag1.TabIndex = 1;
            this.avSimpleMag1.TableToUse = AvRechFile.table.Magasin;
            this.avSimpleMag1.DataValidated += new EventHandler(this.avSimpleMag1_ValideSelection);
            // 
            // AvMagasin
            // 
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.avSimpleMag1);
            this.Controls.Add(this.vSuivant);
            this.Controls.Add(this.vPrecedent);
            this.Controls.Add(this.vCheckBox1);
            this.Name = "AvMagasin";
            this.Size = new Size(273, 21);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Indique si un magasin est dans la liste des magasin actifs
        /// </summary>
        /// <param name="magasin">Le mangasin a verifier</param>
        /// <returns>true si dans la liste des magasins actifs</returns>
        public bool IsActif(InfosMagasin magasin)
        {
            if (magasin is null)
                return false;
            // An empty set of active stores means every store is active. Adding the first number
            // narrows the choice to that store alone.
            lock (_MagasinsActif)
            {
                // Because empty means "all", removing the last active store widens the choice back
                // to every store instead of leaving none.
                if (_MagasinsActif.Count == 0)
                    return true;
                return _MagasinsActif.ContainsKey(magasin.NoMagasin);
            }
        }

        /// <summary>
        /// Indique que tous les magasin sont actif
        /// </summary>
        public void SetAllMagasinActive()
        {
            lock (_MagasinsActif)
            {
                _MagasinsActif.Clear();
                // Clearing the extra SQL filter keeps the search list in line with the now empty
                // active set.
                avSimpleMag1.SetSqlAddWhere("");
            }
        }

        /// <summary>
        /// Modifie l'activité d'un magasin depuis un objet <see cref="InfosReaders.InfosMagasin"/>
        /// </summary>
        /// <param name="magasin">Magasin a gerer</param>
        /// <param name="Actif">Si le <paramref name="magasin"/> doit etre actif dans la liste des magasins actif</param>
        public void SetActivity(InfosMagasin magasin, bool Actif)
        {
            // Passing a null magasin throws here, since NoMagasin is read directly.
            SetActivity(magasin.NoMagasin, Actif);
        }


        /// <summary>
        /// Permet de marquer un magasin comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="NoMagasin">Numéro du magasin</param>
        /// <param name="Actif">True si il doit etre present, sinon non</param>
        public void SetActivity(string NoMagasin, bool Actif)
        {
            // Monitor locks are re-entrant. The list overloads can therefore call this method
            // while already holding the same lock.
            lock (_MagasinsActif)
            {
                // Adding an existing number or removing a missing one is a no-op, so repeated
                // calls are harmless.
                if (Actif == true)
                {
                    if (!_MagasinsActif.ContainsKey(NoMagasin))
                        _MagasinsActif.Add(NoMagasin, Actif);
                }
                else
                {
                    if (_MagasinsActif.ContainsKey(NoMagasin))
                        _MagasinsActif.Remove(NoMagasin);
                }
                if (_MagasinsActif.Count == 0)
                {
                    avSimpleMag1.SetSqlAddWhere("");
                }
                else
                {
                    // The search box filter is rebuilt from the whole active set after every
                    // change, so it always lists exactly the active stores.
                    avSimpleMag1.SetSqlAddWhere(string.Format("mag.no_magasin IN({0})",
                        StringSQL.GenerationIN(_MagasinsActif.Keys)));
                }
            }
        }

        /// <summary>
        /// Permet de marquer un magasin comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="NoMagasin">Numéro du magasin</param>
        /// <param name="Actif">True si il doit etre present, sinon non</param>
        public void SetActivity(long NoMagasin, bool Actif)
        {
            SetActivity(NoMagasin.ToString(), Actif);
        }

        /// <summary>
        /// Permet de marquer plusieurs magasins comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="nos_magasin_actifs">Numéro des magasins désigné par String</param>
        public void SetActivity(List<string> nos_magasin_actifs, bool Force = false)
        {
            lock (_MagasinsActif)
            {
                // The list overloads replace the active set instead of adding to it. Anything not
                // named in the list ends up inactive.
                SetAllMagasinActive();
                // Force marks every given number active, even stores absent from MagasinsDispo.
                // Without Force, only stores in MagasinsDispo can become active, and unknown
                // numbers are ignored.
                if (Force)
                {
                    foreach (var magasin in nos_magasin_actifs)
                    {
                        SetActivity(magasin, true);
                    }
                }
                else
                {
                    // If no listed number matches a store in MagasinsDispo, the set stays empty,
                    // and that means every store is active.
                    foreach (var magasin in MagasinsDispo)
                    {
                        SetActivity(magasin, nos_magasin_actifs.Contains(magasin.NoMagasin));
                    }
                }

                avSimpleMag1.Filtre = this;
                // With zero or one store in the list, there is nothing to choose, so the whole
                // control is disabled. This uses base.Enabled, not the Enabled property, so
                // _Enabled and the lock on the search box are left untouched.
                if (nos_magasin_actifs.Count <= 1)
                {
                    base.Enabled = false;
                }
                else
                {
                    base.Enabled = true;
                }
            }

            // A fresh starting store is chosen after the change, because the previous one may no
            // longer be active.
            SetHome();
        }
        
        /// <summary>
        /// Permet de marquer plusieurs magasins comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="nos_magasin_actifs">Numéro des magasins désigné par mapCode</param>
        public void SetActivity(List<long> nos_magasin_actifs, bool Force = false)
        {
            // Numbers are converted to strings because the active set is keyed by the text form of
            // NoMagasin.
            var temp = new List<string>();

            foreach (long magasin in nos_magasin_actifs)
            {
                temp.Add(magasin.ToString());
            }

            SetActivity(temp, Force);
        }

        /// <summary>
        /// Permet de marquer plusieurs magasins comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="nos_magasin_actifs">Numéro des magasins désigné par mapCode</param>
        public void SetActivity(long[] nos_magasin_actifs, bool Force = false)
        {
            var temp = new List<string>();

            foreach (long magasin in nos_magasin_actifs)
            {
                temp.Add(magasin.ToString());
            }

            SetActivity(temp, Force);
        }

        /// <summary>
        /// Permet de marquer plusieurs magasins comme actif ou non, si vide ce sont tous les magasins qui le sont, sinon seuls ceux désignés le sont
        /// </summary>
        /// <param name="nos_magasin_actifs">Numéro des magasins désigné par mapCode</param>
        public void SetActivity(string[] nos_magasin_actifs, bool Force = false)
        {
            var temp = new List<string>();

            temp.AddRange(nos_magasin_actifs);

            SetActivity(temp, Force);
        }

        private void SetMagasinSelectedWithoutEvenement(InfosMagasin magasin)
        {
            // The selection is stored and shown without raising any event. Callers that need
            // events go through SelectedMagasin.
            if (!(magasin is null))
            {
                _SelectedMag = magasin;
                avSimpleMag1.FixeValeur(magasin.NoMagasin, magasin.ToString(Parametre.CurrentUser.Params));
            }
            else
            {
                _SelectedMag = null;
                avSimpleMag1.FixeValeur("0", LoadPack.Translate("Aucun magasin"));
            }
        }

        #region Gestion de la liste des choix
        /// <summary>
        /// Unchecking "all stores" goes back to a single store. If the current store is no longer
        /// active, the next active one is chosen, wrapping to the start of the list.
        /// </summary>
        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The enabled state is written directly from the check state here, without going
            // through _UpdateUI or _Enabled.
            vPrecedent.Enabled = !vCheckBox1.Checked;
            vSuivant.Enabled = !vCheckBox1.Checked;
            avSimpleMag1.Enabled = !vCheckBox1.Checked;

            if (AvantDataChanged != null)
            {
                AvantDataChanged(this, EventArgs.Empty);
            }

            if (!vCheckBox1.Checked)
            {
                // With the checkbox hidden, unchecking returns early, so no store is reselected
                // and DataChanged is not raised.
                if (HideCheckBox)
                    return;

                if (!Params.DesignMode)
                {
                    var temp = _MagasinsDispo;
                    var m = _SelectedMag;
                    // With no current store there is nothing to restore, so the method returns
                    // without raising DataChanged.
                    if (m is null)
                        return;

                    var i = 0;
                    // on n'utilise pas l'index du magasin fournie, on recherche le magasin pour avoir le bon index
                    for (i = 0; i < temp.Count; i++)
                    {
                        if (m.NoMagasin == temp[i].NoMagasin)
                        {
                            break;
                        }
                    }
                    // A store missing from the list leaves i equal to Count. The method returns
                    // without changing the selection.
                    if (temp.Count <= i)
                        return;
                    if (!IsActif(temp[i]))
                    {
                        while (!IsActif(temp[i]))
                        {
                            i++;
                            if (i >= temp.Count)
                                break;
                        }
                        // No active store after the current one: the scan starts again from index
                        // 0.
                        if (i >= temp.Count)
                        {
                            i = 0;
                            while (!IsActif(temp[i]))
                            {
                                i++;
                                if (i >= temp.Count)
                                    break;
                            }

                            // No store is active at all, so the selection is cleared and the
                            // method returns before DataChanged.
                            if (i >= temp.Count)
                            {
                                // Si pas d'actif, on remet a zero
                                SetMagasinSelectedWithoutEvenement(null);
                                avSimpleMag1.Text = LoadPack.Translate("Aucun magasin");
                                avSimpleMag1.SelectAll();
                                return;
                            }
                        }
                        m = temp[i];
                    }
                    SetMagasinSelectedWithoutEvenement(m);
                }
                avSimpleMag1.SelectAll();
            }
            else
            {
                // While "all stores" is checked, the search box shows the checkbox caption in
                // place of a store, filtered by FiltreEtCommercial.
                avSimpleMag1.Text = FormatString.FiltreEtCommercial(_DefaultValue);
            }

            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Gestion de la grille
        private void avSimpleMag1_ValideSelection(object sender, EventArgs e)
        {
            // A number entered in the search box that is not in MagasinsDispo gives null here, and
            // SelectedMagasin treats null as a reset.
            SelectedMagasin = _MagasinsDispo.GetByNo(avSimpleMag1.Choix);
        }
        #endregion

        #region Boutons de def du magasin 
        /// <summary>
        /// Passe au magasin actif précédent
        /// </summary>
        private void vPrecedent_Click(object sender, EventArgs e)
        {
            var temp = _MagasinsDispo;
            var i = 0;
            bool retour = false;
            bool sortie = false;
            // on n'utilise pas l'index du magasin fournie, on recherche le magasin pour avoir le bon index
            for (i = 0; i < temp.Count; i++)
            {
                if (temp[i].IsSameEntity(_SelectedMag))
                {
                    break;
                }
            }

            // An empty list leaves the selection unchanged.
            if (temp.Count > 0)
            {
                // On recherche le magasin - 1
                do
                {
                    // The list is walked backwards and wraps only once. retour records that the
                    // wrap has happened; on the second pass below 0, sortie marks that no active
                    // store exists.
                    i--;
                    if (i < 0)
                    {
                        if (retour)
                        {
                            sortie = true;
                            break;
                        }
                        else
                        {
                            i = temp.Count - 1;
                            retour = true;
                        }
                    }
                    if (temp.Count <= i)
                        return;
                }
                while (!IsActif(temp[i]));
                // When no store is active, the selection is left as it was.
                if (!sortie)
                {
                    SelectedMagasin = temp[i];
                    avSimpleMag1.SelectAll();
                }
            }
        }

        /// <summary>
        /// Passe au magasin actif suivant
        /// </summary>
        private void vSuivant_Click(object sender, EventArgs e)
        {
            var temp = _MagasinsDispo;
            var i = 0;
            bool retour = false;
            bool sortie = false;
            // on n'utilise pas l'index du magasin fournie, on recherche le magasin pour avoir le bon index
            for (i = 0; i < temp.Count; i++)
            {
                if (temp[i].IsSameEntity(_SelectedMag))
                {
                    break;
                }
            }

            if (temp.Count > 0)
            {
                // On recherche le magasin + 1
                do
                {
                    // The list is walked forwards and wraps only once. With stores A, B, C where
                    // only A is active and B selected: C is skipped, the walk wraps to 0 and
                    // selects A.
                    i++;
                    if (i >= temp.Count)
                    {
                        if (retour)
                        {
                            sortie = true;
                            break;
                        }
                        else
                        {
                            i = 0;
                            retour = true;
                        }
                    }
                    if (temp.Count <= i)
                        return;
                }
                while (!IsActif(temp[i]));
                // When no store is active, the selection is left as it was.
                if (!sortie)
                {
                    SelectedMagasin = temp[i];
                    avSimpleMag1.SelectAll();
                }
            }
        }
        #endregion

        #region Inits après démarrage
        private void InitialisationDemarrage()
        {
            if (_Inited)
            {
                return;
            }
            // The flag is set before any work, so later calls, including those from the TMagasin
            // setter, return at once.
            _Inited = true;

            vPrecedent.Enabled = !vCheckBox1.Checked;
            vSuivant.Enabled = !vCheckBox1.Checked;
            avSimpleMag1.Enabled = !vCheckBox1.Checked;

            // The store of the current login token is preferred when it is offered and active.
            // Otherwise the first active store is used.
            var magasin = _MagasinsDispo.GetByNo(SGBDM.Replicateur.CurrentToken.NoMagasin);
            if (!(magasin is null) && IsActif(magasin))
            {
                // Init = true keeps the checkbox state, unless the checkbox is hidden.
                SetNoMagasin(SGBDM.Replicateur.CurrentToken.NoMagasin, true);
            }
            else
            {
                SetHome();
            }

            if (!vCheckBox1.Checked)
            {
                avSimpleMag1.SelectAll();
            }
            else
            {
                avSimpleMag1.Text = FormatString.FiltreEtCommercial(_DefaultValue);
            }
        }

        /// <summary>
        /// Gère les raccourcis clavier de navigation entre les magasins
        /// </summary>
        /// <remarks>
        /// Début et Fin sélectionnent le premier et le dernier magasin actif, Page haut et Page bas le suivant et le précédent
        /// </remarks>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var temp = _MagasinsDispo;
            switch (keyData)
            {
                case Keys.Home:
                    {
                        // Starting at -1 makes the first step land on index 0. The wrap logic
                        // matches SetHome and only triggers when no store is active.
                        var i = -1;
                        bool retour = false;
                        bool sortie = false;
                        // On recherche le 1er magasin
                        if (temp.Count > 0)
                        {
                            do
                            {
                                i++;
                                if (i >= temp.Count)
                                {
                                    if (retour)
                                    {
                                        sortie = true;
                                        break;
                                    }
                                    else
                                    {
                                        i = 0;
                                        retour = true;
                                    }
                                }
                                if (temp.Count <= i)
                                    return true;
                            }
                            while (!IsActif(temp[i]));
                            if (!sortie)
                            {
                                SelectedMagasin = temp[i];
                                avSimpleMag1.SelectAll();
                            }
                        }
                        // Navigation keys are always consumed, even when the list is empty or
                        // nothing is active, so the parent form never receives them.
                        return true;
                    }
                case Keys.End:
                    {
                        // Starting at Count makes the first step land on the last index.
                        var i = temp.Count;
                        bool retour = false;
                        bool sortie = false;
                        if (temp.Count > 0)
                        {
                            // On recherche le dernier magasin
                            do
                            {
                                i--;
                                if (i < 0)
                                {
                                    if (retour)
                                    {
                                        sortie = true;
                                        break;
                                    }
                                    else
                                    {
                                        i = temp.Count - 1;
                                        retour = true;
                                    }
                                }
                                if (temp.Count <= i)
                                    return true;
                            }
                            while (!IsActif(temp[i]));
                            if (!sortie)
                            {
                                SelectedMagasin = temp[i];
                                avSimpleMag1.SelectAll();
                            }
                        }
                        return true;
                    }
                // Page Up moves to the next store and Page Down to the previous one, the reverse
                // of their usual direction in a list.
                case Keys.PageUp:
                    vSuivant.PerformClick();
                    return true;
                case Keys.PageDown:
                    vPrecedent.PerformClick();
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Initialise les données sur le 1er magasin actif disponible
        /// </summary>
        public void SetHome()
        {
            // The selection goes through SelectedMagasin, so both data-change events are raised if
            // the store changes.
            var temp = _MagasinsDispo;
            var i = -1;
            bool retour = false;
            bool sortie = false;
            // On recherche le 1er magasin
            if (temp.Count > 0)
            {
                do
                {
                    i++;
                    if (i >= temp.Count)
                    {
                        if (retour)
                        {
                            sortie = true;
                            break;
                        }
                        else
                        {
                            i = 0;
                            retour = true;
                        }
                    }
                    if (temp.Count <= i)
                        return;
                }
                while (!IsActif(temp[i]));
                // With every store inactive, the selection is left as it was.
                if (!sortie)
                {
                    SelectedMagasin = temp[i];
                    avSimpleMag1.SelectAll();
                }
            }
        }
        #endregion

        /// <summary>
        /// Selectionne le magasin sélectionné
        /// </summary>
        public void SelectToCorrect()
        {
            avSimpleMag1.SelectToCorrect();
        }

        /// <summary>
        /// Lance l'évènement
        /// </summary>
        public void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Vérifie que le numéro de magasin saisi existe bien
        /// </summary>
        public bool CheckMustExist(bool bAlert)
        {
            return avSimpleMag1.CheckMustExist(bAlert);
        }

        /// <summary>
        /// Vide l'objet
        /// </summary>
        public void ResetObject()
        {
            avSimpleMag1.ResetObject();
        }

        /// <summary>
        /// Initialise les données depuis un numéro de magasin
        /// </summary>
        /// <param name="numeroMagasin">Numéro de magasin</param>
        /// <param name="Init">Est ce qu'on va mettre le composant avec l'auth</param>
        public void SetNoMagasin(string numeroMagasin, bool Init = false)
        {
            // An explicit call (Init = false) always switches to single-store mode. The start-up
            // call keeps "all stores" unless the checkbox is hidden.
            if (HideCheckBox || !Init)
            {
                Checked = false;
            }
            var magasin = _MagasinsDispo.GetByNo(numeroMagasin);
            // A null store counts as inactive, so an unknown number falls through to the else
            // branch.
            if (IsActif(magasin))
            {
                SelectedMagasin = magasin;
            }
            else
            {
                // The inactive store is selected first so that vSuivant_Click starts from its
                // position and moves to the next active store after it.
                SelectedMagasin = magasin;
                vSuivant_Click(this, EventArgs.Empty);
                // If the step found no active store, the selection is reset through the null path,
                // which raises no event.
                if (!IsActif(SelectedMagasin))
                {
                    SelectedMagasin = null;
                }
            }
        }

        /// <summary>
        /// Initialise les données depuis un numéro de magasin avec un forçage potentiel de l'activité du magasin
        /// </summary>
        /// <param name="numeroMagasin">Numéro de magasin</param>
        /// <param name="Init">Est ce qu'on va mettre le composant avec l'auth</param>
        public void SetNoMagasinForceActif(string numeroMagasin, bool Init = false)
        {
            // A store outside the offered list is appended from the full SGBDM list, so GetByNo
            // can find it afterwards.
            if (_MagasinsDispo.GetByNo(numeroMagasin) is null)
            {
                var magasins = new List<InfosMagasin>();
                magasins.AddRange(_MagasinsDispo);
                magasins.Add(SGBDM.Magasins.GetByNo(numeroMagasin));

                _MagasinsDispo = InfosMagasins.CreateFrom(magasins);
            }
            // Marking the store active narrows the active set to it plus any stores already
            // active. An empty set would otherwise have meant all stores.
            SetActivity(numeroMagasin, true);
            SetNoMagasin(numeroMagasin, Init);
            // The control is locked after forcing, so the user cannot leave the forced store.
            Enabled = false;
        }
     }
}
