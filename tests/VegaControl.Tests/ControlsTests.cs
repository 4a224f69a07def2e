/*
 * Builds a form the way designer code builds one, then checks that the VegaControl controls keep
 * the values set on them and lay themselves out as their anchors and docking require. It also
 * checks the events the controls raise and how the enum combo box lists and filters its items.
 * Further tests cover the text box's Tab and Enter keys, the numeric up-down's typed text and
 * arrows, switching button templates, typed menus, and the retractable group. FormeTest is shared
 * by the first three tests, and each test builds and disposes its own instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Templates;
using Xunit;

namespace VegaControl.Tests
{
    /// <summary>
    /// Two members carry a Description and Automne has none, so the combo test can check both the
    /// description text and the fallback to the member name.
    /// </summary>
    public enum Saison
    {
        [Description("Printemps")]
        Printemps,
        [Description("Été")]
        Ete,
        Automne
    }

    /// <summary>A form set up the way the parts' Designer files set theirs.</summary>
    internal class FormeTest : Form
    {
        /// <summary>
        /// Fields are public so the tests can reach each control directly, the way designer fields
        /// are used from the form's own code.
        /// </summary>
        public VGroupBox vGroupBox1 = new VGroupBox();
        public VLabel vLabel1 = new VLabel();
        public VTextBox vTextBox1 = new VTextBox();
        public VCheckBox vCheckBox1 = new VCheckBox();
        public VNumericUpDown vNumericUpDown1 = new VNumericUpDown();
        public AvComboBoxEnum avComboBoxEnum1 = new AvComboBoxEnum();
        public VButtonTemplate vOk = new VButtonTemplate();
        public VButtonTemplate vAnnule = new VButtonTemplate();
        public VSplitContainer vSplitContainer1 = new VSplitContainer();
        public VTooltip vToolTip = new VTooltip();

        public FormeTest()
        {
            // Layout is suspended on the split container, its panel, the group and the form before
            // any property is set, so no control lays out half-configured; each Suspend is matched
            // by a Resume at the end.
            vSplitContainer1.Panel1.SuspendLayout();
            vSplitContainer1.SuspendLayout();
            vGroupBox1.SuspendLayout();
            SuspendLayout();
            // Left and Right anchors make the group keep its margins as the form widens; the
            // layout test relies on this.
            vGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vGroupBox1.Controls.Add(vLabel1);
            vGroupBox1.Controls.Add(vTextBox1);
            vGroupBox1.Location = new Point(12, 12);
            vGroupBox1.Name = "vGroupBox1";
            vGroupBox1.Size = new Size(360, 120);
            vGroupBox1.TabStop = false;
            vGroupBox1.Text = "Client";
            vLabel1.AutoSize = true;
            vLabel1.ColorFix = true;
            vLabel1.ForeColor = Color.Crimson;
            vLabel1.Location = new Point(6, 20);
            vLabel1.Name = "vLabel1";
            vLabel1.Text = "Nom :";
            // The tooltip is stored on the VTooltip component, not on the label, so the test reads
            // it back with GetToolTip(vLabel1).
            vToolTip.SetToolTip(vLabel1, "Nom du client");
            vTextBox1.ForceColor = false;
            vTextBox1.Location = new Point(80, 18);
            vTextBox1.Name = "vTextBox1";
            vTextBox1.Size = new Size(200, 20);
            vTextBox1.SupportTransparency = false;
            vTextBox1.TextInterieur = "Saisir le nom";
            vCheckBox1.ImageFromIconPack = null;
            vCheckBox1.Location = new Point(12, 140);
            vCheckBox1.Text = "Actif";
            vCheckBox1.UseVisualStyleBackColor = true;
            vNumericUpDown1.Location = new Point(12, 170);
            vNumericUpDown1.Maximum = 100;
            vNumericUpDown1.ValueDouble = 0D;
            avComboBoxEnum1.DrawMode = DrawMode.OwnerDrawFixed;
            avComboBoxEnum1.DropDownStyle = ComboBoxStyle.DropDownList;
            // The enumeration is given by its full type name as a string; the combo resolves that
            // name into the three Saison members.
            avComboBoxEnum1.Enumeration = typeof(Saison).FullName;
            avComboBoxEnum1.Location = new Point(12, 200);
            // The designer writes the template as a cast integer; the test asserts that 2 reads
            // back as VButtonTemplateType.Annuler.
            vAnnule.ButtonTemplate = (VButtonTemplateType)2;
            vAnnule.Location = new Point(293, 240);
            vOk.ButtonTemplate = (VButtonTemplateType)0;
            // The template's image is drawn at this size; the test checks that the image is 32
            // pixels wide.
            vOk.IconSize = 32;
            vOk.Location = new Point(212, 240);
            // Docking to the bottom overrides any Location, so the split container's position
            // comes only from the form's client size and its own height of 60.
            vSplitContainer1.Dock = DockStyle.Bottom;
            vSplitContainer1.Size = new Size(384, 60);
            vSplitContainer1.SavOrientation = false;
            vSplitContainer1.SplitterDistance = 100;
            ClientSize = new Size(384, 340);
            Controls.Add(vGroupBox1);
            Controls.Add(vCheckBox1);
            Controls.Add(vNumericUpDown1);
            Controls.Add(avComboBoxEnum1);
            Controls.Add(vOk);
            Controls.Add(vAnnule);
            Controls.Add(vSplitContainer1);
            // Children resume before the form, and only the group and the form get PerformLayout,
            // so the pending anchor and dock layout runs once everything is added.
            vGroupBox1.ResumeLayout(false);
            vGroupBox1.PerformLayout();
            vSplitContainer1.Panel1.ResumeLayout(false);
            vSplitContainer1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Subclass that only exposes the protected ProcessDialogKey, so a test can send Tab or Enter
    /// without a window having focus.
    /// </summary>
    internal class VTextBoxTab : VTextBox
    {
        public bool Touche(Keys k)
        {
            return ProcessDialogKey(k);
        }
    }

    public class ControlsTests
    {
        [Fact]
        public void FormKeepsShowsAndLaysOutWhatTheDesignerSets()
        {
            using (FormeTest f = new FormeTest())
            {
                // Showing the form creates the handles, so the checks below see the values after
                // handle creation and not only the stored ones.
                f.Show();
                Assert.Equal("Nom :", f.vLabel1.Text);
                Assert.True(f.vLabel1.ColorFix);
                Assert.Equal(Color.Crimson, f.vLabel1.ForeColor);
                Assert.Equal("Nom du client", f.vToolTip.GetToolTip(f.vLabel1));
                Assert.Equal("Saisir le nom", f.vTextBox1.TextInterieur);
                Assert.False(f.vSplitContainer1.SavOrientation);
                // the template gives the label and the image (at the button's icon size)
                Assert.Equal("OK", f.vOk.Text);
                Assert.Equal("ok", f.vOk.ImageFromIconPack);
                Assert.Equal(32, f.vOk.Image.Width);
                Assert.Equal("Annuler", f.vAnnule.Text);
                Assert.Equal(VButtonTemplateType.Annuler, f.vAnnule.ButtonTemplate);
                // layout: anchored group widens with the form, docked split stays at the bottom
                f.ClientSize = new Size(484, 340);
                Assert.Equal(460, f.vGroupBox1.Width);
                Assert.Equal(new Rectangle(0, 280, 484, 60), f.vSplitContainer1.Bounds);
                Assert.Equal(new Point(80, 18), f.vTextBox1.Location);
                // values the form writes and reads back
                f.vTextBox1.Text = "Durand";
                f.vCheckBox1.Checked = true;
                // Writing ValueInt must show up in both Value (12m) and ValueDouble (12.0); all
                // three are views of one value.
                f.vNumericUpDown1.ValueInt = 12;
                Assert.Equal("Durand", f.vTextBox1.Text);
                Assert.True(f.vCheckBox1.Checked);
                Assert.Equal(12m, f.vNumericUpDown1.Value);
                Assert.Equal(12.0, f.vNumericUpDown1.ValueDouble);
            }
        }

        [Fact]
        public void ComboBoxEnumListsTheEnumerationByDescriptionAndFilters()
        {
            using (FormeTest f = new FormeTest())
            {
                AvComboBoxEnum c = f.avComboBoxEnum1;
                // Items follow declaration order, so index 1 is Ete (shown by its description) and
                // index 2 is Automne (shown by its name).
                Assert.Equal(3, c.Items.Count);
                c.SelectedItem = Saison.Ete;
                Assert.Equal(Saison.Ete, (Saison)c.SelectedItem);
                Assert.Equal("Été", c.GetItemText(c.Items[1]));
                Assert.Equal("Automne", c.GetItemText(c.Items[2]));
                // Filter keeps only the listed members. Ete stays selected because it is still in
                // the list.
                c.Filter(Saison.Ete, Saison.Automne);
                Assert.Equal(2, c.Items.Count);
                Assert.Equal(Saison.Ete, c.SelectedItem);
                // When the selected member is filtered out and only Printemps remains, the
                // selection moves to that single item.
                c.Filter(new Saison[] { Saison.Printemps });
                Assert.Single(c.Items);
                Assert.Equal(Saison.Printemps, c.SelectedItem);
            }
        }

        [Fact]
        public void ControlsRaiseTheEventsTheFormsHandle()
        {
            using (FormeTest f = new FormeTest())
            {
                f.Show();
                int checkedChanged = 0, dataChanged = 0, numChanged = 0;
                f.vCheckBox1.CheckedChanged += (s, e) => checkedChanged++;
                ((IHotModifiableCtrl)f.vCheckBox1).DataChanged += (s, e) => dataChanged++;
                f.vNumericUpDown1.DataChanged += (s, e) => numChanged++;
                f.vCheckBox1.Checked = true;
                f.vNumericUpDown1.ValueInt = 5;
                Assert.Equal(1, checkedChanged);
                Assert.Equal(1, dataChanged);
                Assert.Equal(1, numChanged);
                int clicks = 0;
                f.vOk.Click += (s, e) => clicks++;
                // PerformClick must raise Click exactly once on the template button.
                f.vOk.PerformClick();
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void TabInTextBoxRaisesPressTabKeyAndCancelKeepsTheKey()
        {
            using (VTextBoxTab t = new VTextBoxTab())
            {
                bool annuler = true;
                int tabs = 0, entrees = 0;
                // The handler reads annuler each time it runs, so the first Tab is cancelled and
                // the second is not. Both still count in tabs.
                t.PressTabKey += (s, e) => { tabs++; e.Cancel = annuler; };
                t.PressTabEnter += (s, e) => entrees++;
                // A cancelled Tab must be reported as handled (true), so the key is consumed by
                // the text box.
                Assert.True(t.Touche(Keys.Tab));
                annuler = false;
                t.Touche(Keys.Tab);
                // Enter raises PressTabEnter and not PressTabKey, which is why tabs ends at 2 and
                // entrees at 1.
                t.Touche(Keys.Enter);
                Assert.Equal(2, tabs);
                Assert.Equal(1, entrees);
            }
        }

        [Fact]
        public void NumericUpDownArrowsAndTypedText()
        {
            using (VNumericUpDown n = new VNumericUpDown())
            {
                n.Maximum = 10;
                // Text that is not a number must leave the control in a non-validating state.
                n.Text = "cinq";
                Assert.False(n.IsValidating());
                n.Text = "7";
                // Typed text is only parsed into the value when the entry is forced; after that,
                // ValueInt reads 7.
                n.ForceSaisie();
                Assert.True(n.IsValidating());
                Assert.Equal(7, n.ValueInt);
                // With ActionFleche off, the up arrow must not change the value; with it on, one
                // step moves 7 to 8, still under the Maximum of 10.
                n.ActionFleche = false;
                n.UpButton();
                Assert.Equal(7m, n.Value);
                n.ActionFleche = true;
                n.UpButton();
                Assert.Equal(8m, n.Value);
            }
        }

        [Fact]
        public void TemplateSwitchAndDisabledTemplate()
        {
            using (VButtonTemplate b = new VButtonTemplate())
            {
                b.ButtonTemplate = VButtonTemplateType.Suppression;
                Assert.Equal("Supprimer", b.Text);
                b.ButtonTemplate = VButtonTemplateType.Restauration;
                Assert.Equal(VButtonTemplateType.Restauration, b.ButtonTemplate);
                Assert.Equal("Restaurer", b.Text);
                // The Disabled template turns the button off. Switching back to Standard
                // re-enables it but keeps the text left by the previous template ("Restaurer").
                b.ButtonTemplate = VButtonTemplateType.Disabled;
                Assert.False(b.Enabled);
                b.ButtonTemplate = VButtonTemplateType.Standard;
                Assert.True(b.Enabled);
                Assert.Equal("Restaurer", b.Text);
            }
        }

        [Fact]
        public void MenusHoldTypedItemsAndActiveCheckedSwitches()
        {
            VContextMenu menu = new VContextMenu();
            VMenuItem a = new VMenuItem("Filtres");
            a.ActiveChecked = true;
            // The "-" item is counted like any other item, giving two entries.
            menu.MenuItems.AddRange(new VMenuItem[] { a, new VMenuItem("-") });
            Assert.Equal(2, menu.MenuItems.Count);
            // The typed MenuItems collection and the base Menu's collection must hold the same
            // instances in the same order.
            Assert.Equal(2, ((Menu)menu).MenuItems.Count);
            Assert.Same(a, ((Menu)menu).MenuItems[0]);
            // With ActiveChecked set, each click toggles Checked: the first click sets it and the
            // second clears it.
            a.PerformClick();
            Assert.True(a.Checked);
            a.PerformClick();
            Assert.False(a.Checked);
        }

        [Fact]
        public void RetractGroupCollapsesAndExpandsFromItsTitle()
        {
            using (Form f = new Form())
            {
                VRetractGroup2 g = new VRetractGroup2();
                g.Title = "Options";
                g.Size = new Size(200, 150);
                g.vPanelContainer.Controls.Add(new VLabel());
                f.Controls.Add(g);
                f.Show();
                int collapsed = 0, expanded = 0;
                g.Collapsed += (s, e) => collapsed++;
                g.Expanded += (s, e) => expanded++;
                Button titre = null;
                // The title button is found among the group's direct children; if several buttons
                // existed, the last one would be kept.
                foreach (Control c in g.Controls)
                    if (c is Button) titre = (Button)c;
                Assert.Equal("Options", titre.Text);
                titre.PerformClick();
                Assert.Equal(1, collapsed);
                // A collapsed group is exactly as tall as its title button. Expanding it restores
                // the 150 set before the form was shown.
                Assert.Equal(titre.Height, g.Height);
                titre.PerformClick();
                Assert.Equal(1, expanded);
                Assert.Equal(150, g.Height);
            }
        }
    }
}
