/*
 * Shows a fixed dialog that mirrors a Traitment's progress. A timer polls the Traitment's Stats
 * and refreshes the title, step label and bar. The cancel button forwards to Traitment.Cancel, and
 * closing the window stops and disposes the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LoadResources;
using TemplateObjet;

namespace DesignProgress
{
    /// <summary>
    /// Fenêtre de progression d'un Traitment : titre, étape en cours, avancement et bouton d'annulation.
    /// </summary>
    internal class ProgressWindow : Form
    {
        readonly Traitment _Traitment;
        readonly Label _Etape = new Label();
        readonly ProgressBar _Barre = new ProgressBar();
        readonly Button _Annuler = new Button();
        /// <summary>
        /// Progress is polled every 250 ms rather than pushed by the Traitment.
        /// </summary>
        readonly Timer _Rafraichir = new Timer { Interval = 250 };

        public ProgressWindow(Traitment Traitment)
        {
            _Traitment = Traitment;
            Text = Traitment.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 100);

            _Etape.SetBounds(10, 10, 340, 20);
            _Barre.SetBounds(10, 35, 340, 20);
            _Annuler.SetBounds(270, 65, 80, 25);
            _Annuler.Text = LoadPack.Translate("Annuler");
            // CanUserCancel is read once here; Rafraichir does not update the button.
            _Annuler.Enabled = Traitment.CanUserCancel;
            _Annuler.Click += (s, e) =>
            {
                // Only an LException from Cancel is caught; it is shown to the user and the window
                // stays open.
                try { _Traitment.Cancel(); }
                catch (LException ex) { MessageBox.Show(this, ex.Message); }
            };
            Controls.AddRange(new Control[] { _Etape, _Barre, _Annuler });

            _Rafraichir.Tick += (s, e) => Rafraichir();
            _Rafraichir.Start();
            // The first refresh happens immediately, so the window does not wait a full tick
            // before showing content.
            Rafraichir();
        }

        void Rafraichir()
        {
            ProgressStats stats = _Traitment.Stats;
            Text = _Traitment.Title;
            // A step index at or past NbSteps counts as no step, which gives an empty label and a
            // marquee bar.
            ProgressStep step = stats.CurrentStepIndex < stats.NbSteps ? stats.CurrentStep : null;
            _Etape.Text = step != null ? step.Title : "";
            if (step != null && step.Quantifiable && stats.CurrentNbToDo > 0)
            {
                _Barre.Style = ProgressBarStyle.Continuous;
                // ProgressBar keeps its default 0 to 100 range, so PercentMade is clamped into it:
                // 130 shows as 100 and -5 as 0.
                _Barre.Value = Math.Max(0, Math.Min(100, stats.PercentMade));
            }
            else
                _Barre.Style = ProgressBarStyle.Marquee;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer is stopped before the base close, so no tick refreshes a closed window.
            _Rafraichir.Stop();
            _Rafraichir.Dispose();
            base.OnFormClosed(e);
        }
    }
}
