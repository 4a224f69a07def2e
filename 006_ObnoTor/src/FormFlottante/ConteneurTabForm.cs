using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using VegaControl;
using Parametre;

namespace ObnoTor.FormFlottante
{
	/// <summary>
	/// Tab control whose pages host TabForm items; it forwards context changes to each hosted form
	/// and hands borrowed controls back.
	/// </summary>
	public class ConteneurTabForm : VegaControl.VTabControl
    {
		// Indique si le tabcontrol est entrain de se fermer, dans ce cas on ne procde plus a rien
		internal bool _Fermeture;

        // Image des pages
        public ImageList ImageListTabForm;
		#region composants
        private System.ComponentModel.IContainer components;
		#endregion
		
		// La collection des TabForm
		private TabForms _TabForms;
        private Control _LastUpdatingControl;

		[Browsable(false)]
		public TabForms TabForms
		{
			get { return _TabForms; }
		}

		public ConteneurTabForm()
		{
			// cration
			_TabForms = new TabForms(this);

			// Initialisation des composants
			InitializeComponent();

            // Assigne les images
            ImageListTabForm.Images.Add(LoadResources.LoadPack.Images("Attachment"));
            // Images are indexed in the order they are added, so this order must be kept.
            ImageListTabForm.Images.Add(LoadResources.LoadPack.Images("Annuler"));

            // On Click
            this.MouseClick += new MouseEventHandler(ConteneurTabForm_MouseClick);
		}

        /// <summary>
        /// Closes the first closable tab whose close icon is under the click, then returns at once
        /// because the collection being looped over has just changed.
        /// </summary>
        private void ConteneurTabForm_MouseClick(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.Location;

            foreach (TabForm tabForm in this.TabForms)
            {
                // A failure on one tab is ignored and the loop moves on to the next tab.
                try
                {
                    if (!tabForm.CanCloseTab)
                        continue;

                    // Rcupre l'index
                    int index = this.TabPages.IndexOf(tabForm._TabPageInsert);

                    if (index >= 0)
                    {
                        // dtermine l'emplacement du cross
                        Rectangle tabRectangle = this.GetTabRect(index);
                        // Close icon is 16x16, 8 px right and 2 px down from the tab corner; a tab
                        // at (100,0) gives an icon area of x 108 to 123 and y 2 to 17.
                        tabRectangle.Offset(8, 2);
                        tabRectangle.Width = 16;
                        tabRectangle.Height = 16;

                        // vrifie si la souris est dessus...
                        if (tabRectangle.Contains(mousePosition))
                        {
                            // The page is removed from the control first, then its entry from the
                            // collection.
                            this.TabPages.Remove(tabForm._TabPageInsert);
                            this.TabForms.Remove(tabForm);

                            // Quitte
                            return;
                        }

                    }
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Replays the last published context before the base raises the event, so the newly
        /// selected tab's form is told it is now active.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Informe le dernier control qui a renvoy le context
            if (_LastUpdatingControl != null)
            {
                // Actualise le context
                this.PublishContextChanged(_LastUpdatingControl);
            }

            base.OnSelectedIndexChanged(e);
        }


		// Publie un changement de contexte
		public void PublishContextChanged(Control Control)
		{
			// On test par prcaution si on est en train de s'autodtruire, dans le cas o
			// aucun child de la fentre ne se dtruit, tous doivent se comporter comme s'il ne se passe
			// rien et tous les events netant d'aucune consquence     cause de l'autodtruction du contrainer
			
			// Si la feunetre est dj en train de se fermer ou supprim'e, on ne continue pas
			if (_Fermeture)
				return;
            // Same lock as ReturnControls, so the two loops never run at the same time.
            lock (_TabForms)
            {
                foreach (TabForm tabForm in this._TabForms)
                {
                    // Active flag is true only for a form shown in a floating window or sitting on
                    // the selected page; hidden tabs get false.
                    tabForm.ContextControlChanged(Control, tabForm._DansBaladeuse || tabForm._TabPageInsert == this.SelectedTab);
                }

                // Informe le dernier control qui a renvoy le context
                _LastUpdatingControl = Control;
            }

		}

		// Rendre les controls la fentre d'origine
		public void ReturnControls(Control Control)
		{
            lock (_TabForms)
            {
                foreach (TabForm tabForm in this._TabForms)
                {
                    tabForm.ReturnControl(Control);
                }
            }

		}

		#region Code g?r par le Concepteur de composants

		/// <summary> 
		/// Mthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette mthode     l'aide de l'diteur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ImageListTabForm = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ImageListTabForm
            // 
            this.ImageListTabForm.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ImageListTabForm.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageListTabForm.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ConteneurTabForm
            // 
            this.ImageList = this.ImageListTabForm;
            this.ResumeLayout(false);

		}
		
		#endregion
    }
}
