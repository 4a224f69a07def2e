/*
 * Builds an editing form for custom report options. InitFor empties the scrolling panel, then adds
 * one editor per visible option description, chosen by its type: filter, checkbox, text, single
 * date or date period. Each editor reads its starting value from the shared CustomReportOptions
 * object and writes edits straight back into that same object under the option's id.
 * OptionsChanged tells the host that a value was stored. Each InitFor call throws away the
 * controls built by the previous call.
 */
using CustomReports;
using CustomReports.Description;
using ExtractionWindow;
using ExtractionWindow.UIFiltresPerso;
using UIFiltresPerso = ExtractionWindow.UIFiltresPerso;
using Filters;
using Filters.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Templates;

namespace MReportDesigner
{
    public class CROptionsControl : UserControl
    {
        /// <summary>
        /// Holds designer components for disposal; InitializeComponent never assigns it, so it
        /// stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Scrolling container for every generated option control; InitFor empties it at the start
        /// of each call.
        /// </summary>
        private VPanel vPanelOptions;

        /// <summary>
        /// Raised after an edit has been written into the options object passed to InitFor; in the
        /// full filter editor only the OK button raises it, while edits made in between are stored
        /// without notice.
        /// </summary>
        public event EventHandler OptionsChanged;
        public CROptionsControl()
        {
            InitializeComponent();
        }



        /// <summary>
        /// optionsValues must not be null when any visible option exists, since every branch reads
        /// from it. FilterComponent, when given, only seeds a lone filter option that has no stored
        /// value yet.
        /// </summary>
        public void InitFor(IEnumerable<CROptionDescription> optionsList, CustomReportOptions optionsValues, FilterComponent FilterComponent = null)
        {
            // Layout is suspended while many docked controls are added, and the finally block
            // resumes it even if a conversion throws, for example Convert.ToBoolean on a stored
            // string such as "abc".
            SuspendLayout();
            try
            {
                vPanelOptions.Controls.Clear();
                if (optionsList != null)
                {
                    // The list is reversed because Top-docked controls take their edge in reverse
                    // order of addition: for options A, B, C the loop adds C, B, A, and A ends up
                    // at the top.
                    List<CROptionDescription> options = new List<CROptionDescription>();
                    foreach (var item in optionsList)
                    {
                        options.Insert(0, item);
                    }
                    foreach (CROptionDescription option in options)
                    {
                        if (option != null)
                        {
                            // Internal options get no control and keep whatever value is already
                            // stored.
                            if (option.Internal == false)
                            {
                                if (option is CROptionFilterDescription optionFilter)
                                {
                                    // Count includes null and internal entries, so a filter next
                                    // to one internal option still gets the compact button row;
                                    // only a list of exactly one entry gets the full editor.
                                    if (options.Count > 1)
                                    {
                                        VPanel panel = new VPanel();
                                        panel.Dock = DockStyle.Top;

                                        VLabel label = new VLabel();
                                        label.Text = option.Title.Translate();
                                        label.Dock = DockStyle.Fill;
                                        label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                                        // Each filter option gets its own component over the
                                        // option's query, starting from the stored XML selection.
                                        FilterComponent filter = new FrontEndFilterComponent(optionFilter.Query);
                                        filter.AddBuiltinCategories();
                                        filter.XMLFilter = Convert.ToString(optionsValues.Get(option.OptionId));

                                        FiltreBouton filterButton = new FiltreBouton();
                                        filterButton.Dock = DockStyle.Right;
                                        filterButton.FilterComponent = filter;
                                        // Each foreach iteration has its own option variable, so
                                        // every handler writes under its own OptionId.
                                        filterButton.SelectedFilter += (s, e) =>
                                        {
                                            optionsValues.Set(option.OptionId, filterButton.FilterComponent.XMLFilter);
                                            if (OptionsChanged != null)
                                                OptionsChanged(this, EventArgs.Empty);
                                        };

                                        // The row takes the button's height, so the Fill label
                                        // centres its text beside the button.
                                        panel.Height = filterButton.Height;
                                        panel.Controls.Add(label);
                                        panel.Controls.Add(filterButton);

                                        vPanelOptions.Controls.Add(panel);
                                    }
                                    else
                                    {
                                        FilterComponent filter = new FrontEndFilterComponent(optionFilter.Query);
                                        filter.AddBuiltinCategories();
                                        // Seeding from the caller's component happens only when
                                        // nothing is stored; the seeded XML is saved at once,
                                        // without raising OptionsChanged.
                                        if (optionsValues.Get(option.OptionId) == null && FilterComponent != null)
                                        {
                                            FilterComponent.FilterQuery(optionFilter.Query);
                                            filter.XMLFilter = FilterComponent.XMLFilter;
                                            optionsValues.Set(option.OptionId, filter.XMLFilter);
                                        }
                                        else
                                            filter.XMLFilter = Convert.ToString(optionsValues.Get(option.OptionId));

                                        VButtonTemplate button = new VButtonTemplate();
                                        button.ButtonTemplate = VButtonTemplateType.Ok;
                                        // The OK button is added after the Fill panel. Docked
                                        // controls added earlier take their edge after those added
                                        // later, and a Fill control must be laid out last to take
                                        // the space that remains.
                                        button.Dock = DockStyle.Bottom;

                                        FiltersControl panel = new FiltersControl();
                                        panel.ExtractComponent = filter;
                                        panel.Dock = DockStyle.Fill;
                                        // These three handlers keep the stored XML current while
                                        // the user edits, but only the OK button below notifies
                                        // listeners.
                                        filter.QueryFilterChanged += (s, e) =>
                                        {
                                            optionsValues.Set(option.OptionId, filter.XMLFilter);
                                        };
                                        filter.SelectionChanged += (s, e) =>
                                        {
                                            optionsValues.Set(option.OptionId, filter.XMLFilter);
                                        };
                                        panel.EvAffichageChanged += (s, e) =>
                                        {
                                            optionsValues.Set(option.OptionId, filter.XMLFilter);
                                        };

                                        button.Click += (object sender, EventArgs e) =>
                                        {
                                            optionsValues.Set(option.OptionId, filter.XMLFilter);
                                            if (OptionsChanged != null)
                                                OptionsChanged(this, EventArgs.Empty);
                                        };

                                        vPanelOptions.Controls.Add(panel);
                                        vPanelOptions.Controls.Add(button);
                                    }
                                }
                                else if (option is CROptionBoolDescription boolOption)
                                {
                                    VCheckBox checkBox = new VCheckBox();
                                    checkBox.Text = option.Title.Translate();
                                    // A stored value wins, and the description's default is used
                                    // only when nothing is stored; Convert.ToBoolean turns a null
                                    // default into false.
                                    var rawValue = optionsValues.Get(option.OptionId);
                                    if (rawValue == null)
                                        rawValue = option.GetDefaultValue();
                                    checkBox.Checked = Convert.ToBoolean(rawValue);
                                    checkBox.Dock = DockStyle.Top;
                                    checkBox.CheckedChanged += (s, e) =>
                                    {
                                        // The boolean itself is stored, not its text.
                                        optionsValues.Set(option.OptionId, checkBox.Checked);
                                        if (OptionsChanged != null)
                                            OptionsChanged(this, EventArgs.Empty);
                                    };

                                    vPanelOptions.Controls.Add(checkBox);
                                }
                                else if (option is CROptionTextDescription textOption)
                                {
                                    VPanel panel = new VPanel();
                                    panel.Dock = DockStyle.Top;

                                    VLabel label = new VLabel();
                                    label.Text = option.Title.Translate();
                                    label.Dock = DockStyle.Fill;
                                    label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                                    VTextBox textBox = new VTextBox();
                                    // Validated fires when focus leaves the box and validation
                                    // passes, so the value is stored once per edit rather than on
                                    // each keystroke; setting Text below does not raise it.
                                    textBox.Validated += (object snd, EventArgs e) =>
                                    {
                                        optionsValues.Set(option.OptionId, textBox.Text);
                                        if (OptionsChanged != null)
                                            OptionsChanged(this, EventArgs.Empty);
                                    };
                                    var rawValue = optionsValues.Get(option.OptionId);
                                    if (rawValue == null)
                                        rawValue = option.GetDefaultValue();
                                    // Convert.ToString maps a null default to an empty string.
                                    textBox.Text = Convert.ToString(rawValue);
                                    textBox.Dock = DockStyle.Right;

                                    panel.Height = textBox.Height;
                                    panel.Controls.Add(label);
                                    panel.Controls.Add(textBox);

                                    vPanelOptions.Controls.Add(panel);
                                }
                                else if (option is CROptionDateDescription dateOption)
                                {
                                    VLabel label = new VLabel();
                                    label.Text = option.Title.Translate();
                                    label.Dock = DockStyle.Top;
                                    label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                                    Control panel = new VGroupBox();
                                    panel.Text = option.Title.Translate();
                                    panel.Dock = DockStyle.Top;

                                    UIFiltresPerso.DateBornage dateCtrl = new UIFiltresPerso.DateBornage();
                                    panel.Height = dateCtrl.Height;
                                    dateCtrl.Dock = DockStyle.Top;
                                    var rawValue = optionsValues.Get(option.OptionId);
                                    if (rawValue == null)
                                        rawValue = option.GetDefaultValue();
                                    // Only a DateComplexe value is applied; any other stored type
                                    // leaves the control on its own starting date.
                                    if (rawValue is DateComplexe val)
                                        dateCtrl.Date = val;

                                    // The date control is added before its label, so with Top
                                    // docking the label appears above it.
                                    vPanelOptions.Controls.Add(dateCtrl);
                                    vPanelOptions.Controls.Add(label);

                                    // The handler is attached after the starting Date is set, so
                                    // loading the value cannot store it again or raise
                                    // OptionsChanged.
                                    dateCtrl.DataChanged += (s, e) =>
                                    {
                                        optionsValues.Set(option.OptionId, dateCtrl.Date);
                                        if (OptionsChanged != null)
                                            OptionsChanged(this, EventArgs.Empty);
                                    };
                                }
                                else if (option is CROptionDatePeriodeDescription dateRangeOption)
                                {
                                    VLabel label = new VLabel();
                                    label.Text = option.Title.Translate();
                                    label.Dock = DockStyle.Top;
                                    label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                                    Control panel = new VGroupBox();
                                    panel.Text = option.Title.Translate();
                                    panel.Dock = DockStyle.Top;

                                    UIFiltresPerso.DatePeriode dateCtrl = new UIFiltresPerso.DatePeriode();
                                    panel.Height = dateCtrl.Height;
                                    dateCtrl.Dock = DockStyle.Top;
                                    var rawValue = optionsValues.Get(option.OptionId);
                                    if (rawValue == null)
                                        rawValue = option.GetDefaultValue();
                                    // This works like the single date case, but only a
                                    // DateComplexePeriode value is applied.
                                    if (rawValue is DateComplexePeriode val)
                                        dateCtrl.Date = val;

                                    vPanelOptions.Controls.Add(dateCtrl);
                                    vPanelOptions.Controls.Add(label);

                                    // The whole period object is stored under the option id.
                                    dateCtrl.DataChanged += (s, e) =>
                                    {
                                        optionsValues.Set(option.OptionId, dateCtrl.Date);
                                        if (OptionsChanged != null)
                                            OptionsChanged(this, EventArgs.Empty);
                                    };
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Releases designer components, then lets the base control dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the one scrolling panel that InitFor fills; AutoScroll lets a long option list
        /// scroll inside the fixed 332 by 145 size.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPanelOptions = new VPanel();
            this.SuspendLayout();
            // 
            // vPanelOptions
            // 
            this.vPanelOptions.AutoScroll = true;
            this.vPanelOptions.Dock = DockStyle.Fill;
            this.vPanelOptions.Location = new System.Drawing.Point(0, 0);
            this.vPanelOptions.Name = "vPanelOptions";
            this.vPanelOptions.Size = new System.Drawing.Size(332, 145);
            this.vPanelOptions.TabIndex = 0;
            // 
            // CROptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vPanelOptions);
            this.Name = "CROptionsControl";
            this.Size = new System.Drawing.Size(332, 145);
            this.ResumeLayout(false);
        }
    }

}
