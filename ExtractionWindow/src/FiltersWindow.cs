/*
 * Shows the filter editor for one FrontEndFilterComponent in its own window, with an OK button at
 * the bottom. The component reaches the FiltersControl only in OnLoad. ShowOwned disables the
 * owner while the window is open. When the window closes, it re-enables and activates the owner,
 * and raises ApresParentReactive only if the window closed with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using Filters;
using LoadResources;

namespace ExtractionWindow
{
    /// <summary>
    /// Fenêtre des filtres d'un composant ; ApresParentReactive est levé quand elle se ferme par OK.
    /// </summary>
    public class FiltersWindow : Form
    {
        public readonly FrontEndFilterComponent _ExtractComponent;
        readonly FiltersControl _Control = new FiltersControl();
        readonly Button _Ok = new Button();

        public event EventHandler ApresParentReactive;

        public FiltersWindow() : this(new FrontEndFilterComponent()) { }

        public FiltersWindow(FrontEndFilterComponent ExtractComponent)
        {
            _ExtractComponent = ExtractComponent;
            Text = LoadPack.Translate("Filtres");
            Width = 640;
            Height = 480;
            _Ok.Text = LoadPack.Translate("OK");
            _Ok.Dock = DockStyle.Bottom;
            // Setting DialogResult before Close lets ShowDialog callers and the ShowOwned closing
            // handler tell the OK button apart from any other way of closing.
            _Ok.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            // The Fill control is added before the bottom-docked button, so it takes only the room
            // the button leaves.
            _Control.Dock = DockStyle.Fill;
            Controls.Add(_Control);
            Controls.Add(_Ok);
            AcceptButton = _Ok;
        }

        internal FiltersControl FiltersControl { get { return _Control; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _Control.QuarantaineDisabled = !_ExtractComponent.RestrictQuarantines;
            _Control.ExtractComponent = _ExtractComponent;
        }

        public void ShowOwned(Form Owner)
        {
            Owner.Enabled = false;
            FormClosed += (s, e) =>
            {
                Owner.Enabled = true;
                Owner.Activate();
                if (DialogResult == DialogResult.OK)
                    ApresParentReactive?.Invoke(this, EventArgs.Empty);
            };
            Show(Owner);
        }
    }
}
