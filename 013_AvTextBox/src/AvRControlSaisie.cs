/*
 * Grid cell editor that hosts a search control, by default an AvRecherche, sized to fill the cell.
 * Its text box, vSaisieText, supplies the font, selection, text length and the first item of
 * Donnee, and Choix supplies the second item. Choix, ChoixNo, ResetObject and FixeValeur pass
 * straight through. Setting Donnee opens the search drop-down, refreshes the parent and focuses
 * the search control before applying the value and label. Text changes only call
 * EnsureVisibleColumn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using DalvaFen;
using TemplateObjet;

namespace AvTextBox
{
    public class AvRControlSaisie : ControlSaisie
    {
        /// <summary>
        /// Protected so that derived editors can reach the search control. Every member below
        /// dereferences it, and both constructors set it before anything else.
        /// </summary>
        protected AvAbstractRecherche _AvRecherche;

        public virtual string Choix
        {
            get { return _AvRecherche.Choix; }
            set { _AvRecherche.Choix = value; }
        }

        public virtual long ChoixNo
        {
            get { return _AvRecherche.ChoixNo; }
            set { _AvRecherche.ChoixNo = value; }
        }

        public override Font Font
        {
            get { return _AvRecherche.vSaisieText.Font; }
            set { _AvRecherche.vSaisieText.Font = value; }
        }
        public override Color BackColor { get { return _AvRecherche.BackColor; } set { _AvRecherche.BackColor = value; } }
        public object[] Donnees { get { return _AvRecherche.Donnees; } }
        public override object Donnee
        {
            get
            {
                // If reading the text box throws, the catch still returns a two-item array with
                // empty text and the current Choix.
                try
                {
                    return new object[] { _AvRecherche.vSaisieText.Text, _AvRecherche.Choix };
                }
                catch
                {
                    return new object[] { "", _AvRecherche.Choix };
                }
            }
            set
            {
                // A value that is not an object array falls back to two empty strings, so
                // FixeValeur then receives an empty choice and an empty label.
                object[] c = new object[] { "", "" };
                if (value is object[])
                    c = (object[])value;

                _AvRecherche.DroppedDown();
                // Needs a parent: with none, Parent.Update throws before any value is applied.
                Parent.Update();
                _AvRecherche.Focus();
				// Array order matches the getter, with item 0 as the label text and item 1 as the
				// choice, so FixeValeur receives them swapped as (Choix, Libelle). An array with
				// fewer than two items throws here.
				_AvRecherche.FixeValeur(Convert.ToString(c[1]), Convert.ToString(c[0]));
            }
        }
        public override string Text
        {
            get
            {
                // Text is item 0 of Donnee, the text box contents; here Donnee always builds two
                // items, so the empty-string branch only matters for overrides.
                if (((object[])(Donnee)).Length > 0)
                    return ((object[])(Donnee))[0].ToString();
                else
                    return "";
            }
        }
        public override int SelectionStart
        {
            get { return _AvRecherche.vSaisieText.SelectionStart; }
            set { _AvRecherche.vSaisieText.SelectionStart = value; }
        }
        public override int SelectionLength
        {
            get { return _AvRecherche.vSaisieText.SelectionLength; }
            set { _AvRecherche.vSaisieText.SelectionLength = value; }
        }
        public override int TextLength
        {
            get { return _AvRecherche.vSaisieText.Text.Length; }
        }

        public AvRControlSaisie()
        {
            _AvRecherche = new AvRecherche();
            this.InitializeComponent();
            this.Controls.Add(_AvRecherche);
            _AvRecherche.BringToFront();
            ISize();
            TailleMin = 23;
            _AvRecherche.vSaisieText.TextChanged += new EventHandler(vSaisieText_TextChanged);
        }

        /// <summary>
        /// Accepts any AvAbstractRecherche, so callers can supply their own search control; it
        /// becomes a child of this editor and is resized to fill it.
        /// </summary>
        public AvRControlSaisie(AvAbstractRecherche AvRecherche)
        {
            _AvRecherche = AvRecherche;
            this.InitializeComponent();
            this.Controls.Add(_AvRecherche);
            _AvRecherche.BringToFront();
            ISize();
            TailleMin = 23;
            _AvRecherche.vSaisieText.TextChanged += new EventHandler(vSaisieText_TextChanged);
        }

        private void vSaisieText_TextChanged(object sender, EventArgs e)
        {
            EnsureVisibleColumn();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "EditBoxSaisie";
            this.Resize += new System.EventHandler(this.AvRControlSaisie_Resize);
            this.ResumeLayout(false);
        }

        private void AvRControlSaisie_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
            _AvRecherche.vSaisieText.SelectAll();
        }

        private void ISize()
        {
            _AvRecherche.SetBounds(0, 0, Width, Height);
        }

        /// <summary>
        /// Moves the top in 1 pixel, removes 2 pixels of height and widens by 2 pixels on each
        /// side. For example, (5,5,80,22) becomes (3,6,84,20).
        /// </summary>
        public override Rectangle DefBounds(Rectangle rectangle)
        {
            rectangle.Height -= 2;
            rectangle.Y += 1;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        #region AvRControlSaisie Membres
        public void ResetObject()
        {
            _AvRecherche.ResetObject();
        }
        /// <summary>
        /// Sets the choice and label directly, without the drop-down, parent refresh and focus that
        /// the Donnee setter performs.
        /// </summary>
        public void FixeValeur(string Choix, string Libelle)
        {
            _AvRecherche.FixeValeur(Choix, Libelle);
        }

        #endregion


    }
}
