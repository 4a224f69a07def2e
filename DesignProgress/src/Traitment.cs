using System;
using System.Threading;
using System.Windows.Forms;

using LoadResources;
using TemplateObjet;

namespace DesignProgress
{
    /// <summary>
    /// Traitement long exécuté dans un thread de fond (BeginExecute) ou dans le thread appelant (Execute).
    /// La fin (TraitmentComplete) est rendue dans le thread qui l'a lancé (celui de la fenêtre propriétaire) ; une fenêtre de
    /// progression apparaît si le traitement dure plus de QuietTime ms (-1 : jamais).
    /// </summary>
    public class Traitment : ProgressTraitment
    {
        public enum TraitmentResult
        {
            TraitmentOk,
            TraitmentError,
            TraitmentAbort
        }

        public delegate void TraitmentEventHandler(Traitment Source, ProgressStats Stats);
        public delegate void TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled);

        public event TraitmentEventHandler TraitmentProc;
        public event TraitmentCompleteEventHandler TraitmentComplete;

        string _Title;
        public override string Title { get { return _Title ?? base.Title; } set { _Title = value; } }

        /// <summary>
        /// Délai en ms avant l'affichage de la fenêtre de progression ; -1 : pas de fenêtre.
        /// </summary>
        public int QuietTime { get; set; } = 1000;
        /// <summary>
        /// Cache la fenêtre de progression (elle réapparaît quand on repasse à false).
        /// </summary>
        public bool Cacher
        {
            get { return _Cacher; }
            set
            {
                _Cacher = value;
                InvokeUI(() => { if (_Window != null && !_Window.IsDisposed) _Window.Visible = !value; });
            }
        }
        bool _Cacher;
        /// <summary>
        /// Désactive la fenêtre propriétaire pendant le traitement.
        /// </summary>
        public bool DeactiveLesSaisie { get; set; } = true;
        /// <summary>
        /// Execute relance l'erreur du traitement après TraitmentComplete.
        /// </summary>
        public bool ThrowErrors { get; set; }
        public Control GraphicsInvokeControl { get; private set; }

        public object[] ContextDatas { get { return ContextData as object[]; } }
        public object[] ContextReturnDatas { get { return ContextReturnData as object[]; } }

        Thread _Thread;
        int _Run;
        ProgressWindow _Window;
        System.Windows.Forms.Timer _QuietTimer;
        Form _DisabledForm;
        /// <summary>
        /// Contrôle du thread qui lance les traitements, où leur fin revient même si le propriétaire n'a pas ou plus de handle.
        /// </summary>
        [ThreadStatic] static Control _ThreadUI;
        Control _UI;

        public Traitment() : base() { }
        public Traitment(string Title) : base(LString.From(Title))
        {
            _Title = Title;
        }

        public Traitment OnDo(TraitmentEventHandler Proc)
        {
            TraitmentProc += Proc;
            return this;
        }
        public Traitment OnEnd(TraitmentCompleteEventHandler Complete)
        {
            TraitmentComplete += Complete;
            return this;
        }
        public Traitment OnNoError(Action<Traitment> Succes)
        {
            TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (Error == null)
                    Succes(Source);
            };
            return this;
        }

        /// <summary>
        /// Lance le traitement dans un thread de fond. Des arguments donnés deviennent ContextData (lus par ContextDatas).
        /// </summary>
        public void BeginExecute(Control Owner, params object[] Args)
        {
            if (_Thread != null && _Thread.IsAlive)
                throw new LException("Le traitement «{0}» est déjà en cours", Title);
            if (Args != null && Args.Length > 0)
                ContextData = Args;
            ResetCancel();
            GraphicsInvokeControl = Owner;
            if (Owner != null && _ThreadUI == null && SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                _ThreadUI = new Control();
                _ThreadUI.CreateControl();
            }
            Control ui = _UI = Owner != null ? _ThreadUI : null;
            int run = ++_Run;

            Form form = Owner?.FindForm() ?? Owner as Form;
            if (DeactiveLesSaisie && form != null && form.Enabled)
            {
                _DisabledForm = form;
                form.Enabled = false;
            }
            if (Owner != null && QuietTime >= 0)
            {
                _QuietTimer = new System.Windows.Forms.Timer { Interval = Math.Max(1, QuietTime) };
                _QuietTimer.Tick += (s, e) =>
                {
                    _QuietTimer?.Stop();
                    if (run == _Run && _Thread != null && _Thread.IsAlive)
                        ShowProgressWindow(form);
                };
                _QuietTimer.Start();
            }

            _Thread = new Thread(() =>
            {
                Exception error = Run();
                Control c = ui ?? Owner;
                if (c != null && c.IsHandleCreated && !c.IsDisposed)
                {
                    try
                    {
                        c.BeginInvoke((Action)(() => Complete(run, error, false)));
                        return;
                    }
                    catch (InvalidOperationException) { }
                }
                Complete(run, error, false);
            });
            _Thread.IsBackground = true;
            _Thread.Name = Title;
            _Thread.Start();
        }

        /// <summary>
        /// Exécute le traitement dans le thread appelant, sans fenêtre.
        /// </summary>
        public void Execute()
        {
            ResetCancel();
            int run = ++_Run;
            Complete(run, Run(), true);
        }

        /// <summary>
        /// Attend la fin du thread lancé par BeginExecute.
        /// </summary>
        public void EndExecute()
        {
            Thread t = _Thread;
            if (t != null && t != Thread.CurrentThread)
                t.Join();
        }

        /// <summary>
        /// Annule le traitement en cours, attend sa fin, puis le relance avec les mêmes données.
        /// </summary>
        public void Restart(Control Owner, int QuietTime)
        {
            // Relancé de plusieurs threads à la fois (une liste rechargée deux fois), le dernier relance le traitement.
            lock (_Relance)
            {
                if (_Thread != null && _Thread.IsAlive)
                {
                    SystemCancel();
                    EndExecute();
                }
                _Run++;
                CloseProgressWindow();
                RestoreOwner();
                this.QuietTime = QuietTime;
                BeginExecute(Owner);
            }
        }

        readonly object _Relance = new object();

        public void Cancel()
        {
            UserCancel();
        }

        /// <summary>
        /// Demande l'annulation sans attendre la fin du traitement, même s'il n'est pas annulable par l'utilisateur.
        /// </summary>
        public void BeginCancelUnsafe()
        {
            SystemCancel();
        }

        public void CloseProgressWindow()
        {
            InvokeUI(() =>
            {
                if (_QuietTimer != null)
                {
                    _QuietTimer.Stop();
                    _QuietTimer.Dispose();
                    _QuietTimer = null;
                }
                if (_Window != null)
                {
                    if (!_Window.IsDisposed)
                        _Window.Close();
                    _Window = null;
                }
            });
        }

        Exception Run()
        {
            try
            {
                TraitmentProc?.Invoke(this, Stats);
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        void Complete(int run, Exception error, bool synchrone)
        {
            // Fin d'un traitement remplacé par Restart : rien à rendre.
            if (run != _Run)
                return;
            if (!synchrone)
            {
                CloseProgressWindow();
                RestoreOwner();
            }
            bool handled = error == null || error is CancelException;
            TraitmentComplete?.Invoke(this, error, ref handled);
            if (error == null)
                return;
            if (synchrone && ThrowErrors)
                throw error;
            if (!handled)
            {
                Logs.Error(error);
                if (!synchrone && GraphicsInvokeControl != null)
                    MessageBox.Show(GraphicsInvokeControl.FindForm(), error.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void RestoreOwner()
        {
            if (_DisabledForm != null)
            {
                Form f = _DisabledForm;
                _DisabledForm = null;
                InvokeUI(() => { if (!f.IsDisposed) f.Enabled = true; });
            }
        }

        void ShowProgressWindow(Form owner)
        {
            if (_Window != null)
                return;
            _Window = new ProgressWindow(this);
            _Window.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            if (!Cacher)
            {
                if (owner != null && !owner.IsDisposed)
                    _Window.Show(owner);
                else
                    _Window.Show();
            }
        }

        void InvokeUI(Action a)
        {
            Control c = _UI ?? GraphicsInvokeControl;
            if (c != null && c.InvokeRequired && c.IsHandleCreated && !c.IsDisposed)
            {
                try { c.BeginInvoke(a); } catch (InvalidOperationException) { }
            }
            else
                a();
        }
    }
}
