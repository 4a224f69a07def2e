using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DesignProgress
{
    /// <summary>
    /// Attente dessinée sur un contrôle pendant un chargement (StartWait … StopWait) : le contrôle
    /// peint alors l'attente (un texte et un tour qui tourne) à la place de son contenu, ou le
    /// message d'erreur donné à DisplayError jusqu'au prochain chargement.
    /// StartWait et StopWait peuvent être appelés depuis le thread du chargement.
    /// </summary>
    public class GraphicWaiter
    {
        readonly Control _Control;
        readonly object _Mutex = new object();
        System.Threading.Timer _Timer;
        int _Etape;
        string _Erreur;

        /// <summary>
        /// Se produit quand l'attente s'affiche (à chaque StartWait).
        /// </summary>
        public event EventHandler EvAffichageProgress;

        public GraphicWaiter(Control Control)
        {
            _Control = Control;
        }

        /// <summary>
        /// Texte affiché pendant l'attente ; vide : « Chargement... ».
        /// </summary>
        public string Text { get; set; } = "";

        public bool Waiting { get; private set; }

        public void StartWait()
        {
            lock (_Mutex)
            {
                _Erreur = null;
                if (!Waiting)
                {
                    Waiting = true;
                    _Etape = 0;
                    _Timer = new System.Threading.Timer(Tick, null, 100, 100);
                }
            }
            Rafraichir();
            EvAffichageProgress?.Invoke(this, EventArgs.Empty);
        }

        public void StopWait()
        {
            lock (_Mutex)
            {
                Waiting = false;
                Text = "";
                if (_Timer != null)
                {
                    _Timer.Dispose();
                    _Timer = null;
                }
            }
            Rafraichir();
        }

        /// <summary>
        /// Arrête l'attente et affiche le message à sa place.
        /// </summary>
        public void DisplayError(string Message)
        {
            StopWait();
            _Erreur = Message;
            Rafraichir();
        }

        void Tick(object State)
        {
            Interlocked.Increment(ref _Etape);
            Rafraichir();
        }

        void Rafraichir()
        {
            try
            {
                if (_Control.IsHandleCreated && !_Control.IsDisposed)
                    _Control.BeginInvoke((MethodInvoker)_Control.Invalidate);
            }
            catch (InvalidOperationException)
            {
                // Contrôle fermé entre le test et l'appel.
            }
        }

        /// <summary>
        /// Peint l'attente ou l'erreur sur toute la surface du contrôle ; faux (rien de peint) hors attente et sans erreur.
        /// </summary>
        public bool Paint(Graphics Graphics, Color BackColor)
        {
            string Erreur = _Erreur;
            if (!Waiting && Erreur == null)
                return false;
            Rectangle Zone = _Control.ClientRectangle;
            using (SolidBrush Fond = new SolidBrush(BackColor))
                Graphics.FillRectangle(Fond, Zone);
            Font Police = _Control.Font;
            if (Erreur != null)
            {
                TextRenderer.DrawText(Graphics, Erreur, Police, Zone, Color.Firebrick,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                return true;
            }
            int Taille = 24;
            Rectangle Tour = new Rectangle(Zone.X + (Zone.Width - Taille) / 2, Zone.Y + Zone.Height / 2 - Taille - 4, Taille, Taille);
            using (Pen Trait = new Pen(SystemColors.Highlight, 3))
                Graphics.DrawArc(Trait, Tour, (_Etape * 30) % 360, 270);
            string Texte = string.IsNullOrEmpty(Text) ? LoadResources.LoadPack.Translate("Chargement...") : Text;
            TextRenderer.DrawText(Graphics, Texte, Police, new Rectangle(Zone.X, Zone.Y + Zone.Height / 2, Zone.Width, Police.Height * 2),
                SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top);
            return true;
        }
    }
}
