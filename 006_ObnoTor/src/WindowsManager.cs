/*
 * Keeps a shared list of the forms opened through it, and lets callers find them by exact type, by
 * type name or by caption. To open a form, it first reuses an existing match unless duplicates are
 * allowed. It then creates the form, on the main window's thread if the caller is on another one,
 * hooks its Load, Closing and Closed events, adds it to the list, sets its owner and shows it.
 * Those hooks raise WindowOpened and WindowClosed, which may cancel, and remove the form from the
 * list once it has closed. SuspendAllWindows and ResumeAllWindows hide and re-show the forms owned
 * by the main window under a key, and a resume with another key closes the hidden forms instead.
 * SetMainWindow must run before any Open or suspend call, because those paths use the main window.
 */
using AvFormInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObnoTor
{
    public class WindowsManager : IEnumerable<Form>
    {
        /// <summary>
        /// Shared instance, exposed as a static field so other code can reach the manager.
        /// </summary>
        public static WindowsManager Manager = new WindowsManager();
        /// <summary>
        /// Key stored by SuspendAllWindows; an empty value means no suspension is pending, and
        /// ResumeAllWindows resets it to empty.
        /// </summary>
        private string ActivationKey = "";
        /// <summary>
        /// Separator used by CreateFormAssembly to take the assembly name from the text before the
        /// first dot.
        /// </summary>
        private static readonly char[] CharSpliter = new[] { '.' };
        /// <summary>
        /// Forms currently open through Open; the same list also serves as the lock object for
        /// lookups, registration, removal and suspend/resume.
        /// </summary>
        private List<Form> _windows = new List<Form>();
        /// <summary>
        /// Default owner for forms opened without a parent, thread target for Invoke, and root
        /// whose owned forms are suspended and resumed.
        /// </summary>
        private Form _main_window;

        public Form MainWindow
        {
            get
            {
                return _main_window;
            }
        }

        /// <summary>
        /// Same as Search(Type): returns the open forms whose runtime type is exactly this type.
        /// </summary>
        public Form[] this[Type SearchedType]
        {
            get
            {
                return Search(SearchedType);
            }
        }

        public void SetMainWindow(Form Window)
        {
            lock (_windows)
            {
                _main_window = Window;
            }
        }
        /// <summary>
        /// Accepts either form of type name, so both "NS.MyForm" and its assembly-qualified name
        /// find open NS.MyForm instances; returns an empty array, never null, when none match.
        /// </summary>
        public Form[] Search(string QualifiedName)
        {
            lock (_windows)
            {
                ArrayList Liste = new ArrayList();
                foreach (Form f in _windows)
                {
                    if (f.GetType().AssemblyQualifiedName == QualifiedName || f.GetType().FullName == QualifiedName)
                        Liste.Add(f);
                }
                if (Liste.Count > 0)
                    return Liste.ToArray(typeof(Form)) as Form[];
                return new Form[] { };
            }
        }

        /// <summary>
        /// Compares runtime types exactly, so forms of derived types are not returned.
        /// </summary>
        public Form[] Search(Type TypeWindow)
        {
            lock (_windows)
            {
                ArrayList Liste = new ArrayList();
                foreach (Form F in _windows)
                {
                    if (F.GetType() == TypeWindow)
                        Liste.Add(F);
                }
                if (Liste.Count > 0)
                    return Liste.ToArray(typeof(Form)) as Form[];
                return new Form[] { };
            }
        }

        /// <summary>
        /// Matches the caption (Form.Text) by exact, case-sensitive comparison.
        /// </summary>
        public Form[] SearchByName(string WindowsName)
        {
            lock (_windows)
            {
                ArrayList Liste = new ArrayList();
                foreach (Form F in _windows)
                {
                    if (F.Text == WindowsName)
                        Liste.Add(F);
                }
                if (Liste.Count > 0)
                    return Liste.ToArray(typeof(Form)) as Form[];
                return new Form[] { };
            }
        }

        /// <summary>
        /// Only ThemeForm instances are asked to reload their position; other forms are skipped.
        /// </summary>
        public void ReloadPosForm()
        {
            foreach (Form Tmp in _windows)
            {
                if (Tmp is ThemeForm)
                    (Tmp as ThemeForm).LoadPosForm();
            }
        }

        /// <summary>
        /// Delegate types passed to Control.Invoke so that form creation runs on the main window's
        /// thread.
        /// </summary>
        private delegate Form CreateFormAssemblyDelegate(string TypeOfForm);
        private delegate Form CreateFormAssemblyOpenDelegate(string TypeOfForm, Form Parent);
        private delegate Form CreateFormTypeDelegate(Type TypeOfForm);
        private delegate Form CreateFormTypeOpenDelegate(Type TypeOfForm, Form Parent);

        /// <summary>
        /// Needs a public parameterless constructor; a type that is not a Form gives null through
        /// the as cast.
        /// </summary>
        private Form CreateFormType(Type TypeOfForm)
        {
            return Activator.CreateInstance(TypeOfForm) as Form;
        }

        /// <summary>
        /// Split returns at least one element, so the assembly name is the lowercased text before
        /// the first dot: "Billing.Forms.Invoice" is loaded from assembly "billing" as type
        /// "Billing.Forms.Invoice".
        /// </summary>
        private Form CreateFormAssembly(string TypeOfForm)
        {
            string Assembly = "";
            var Liste = TypeOfForm.Split(CharSpliter);
            if (Liste.Length == 0)
                Assembly = TypeOfForm;
            else
                Assembly = Liste[0].ToLower();
            return AppDomain.CurrentDomain.CreateInstanceAndUnwrap(Assembly, TypeOfForm) as Form;
        }

        public Form Open(string QualifiedName, bool bAuthorizeDoublon)
        {
            return Open(null, QualifiedName, bAuthorizeDoublon);
        }

        /// <summary>
        /// Unless duplicates are allowed, the first form matched by name is brought to the front,
        /// made visible and returned instead of creating a new one.
        /// </summary>
        public Form Open(Form Parent, string QualifiedName, bool bAuthorizeDoublon)
        {
            if (!bAuthorizeDoublon)
            {
                var WindowsOpen = Search(QualifiedName);
                if (WindowsOpen.Length > 0)
                {
                    WindowsOpen[0].BringToFront();
                    WindowsOpen[0].Visible = true;
                    return WindowsOpen[0];
                }
            }

            // Off the UI thread, creation and registration run through Invoke on the main window's
            // thread, which blocks until the form comes back; the delegate's signature selects the
            // string overload of CreateFormTypeOpen.
            if (_main_window.InvokeRequired)
                return (_main_window.Invoke(new CreateFormAssemblyOpenDelegate(CreateFormTypeOpen), new object[] { QualifiedName, Parent }) as Form);
            else
            {
                Form F = CreateFormAssembly(QualifiedName);
                return Open(Parent, F);
            }
        }

        /// <summary>
        /// Same flow as the name-based Open, but the duplicate check uses an exact type match and
        /// the form is built with Activator.
        /// </summary>
        public Form Open(Form Parent, Type WindowType, bool bAuthorizeDoublon)
        {
            if (!bAuthorizeDoublon)
            {
                var WindowsOpen = Search(WindowType);
                if (WindowsOpen.Length > 0)
                {
                    WindowsOpen[0].BringToFront();
                    WindowsOpen[0].Visible = true;
                    return WindowsOpen[0];
                }
            }
            if (_main_window.InvokeRequired)
                return _main_window.Invoke(new CreateFormTypeOpenDelegate(CreateFormTypeOpen), new object[] { WindowType, Parent }) as Form;
            else
            {
                Form F = CreateFormType(WindowType);
                return Open(Parent, F);
            }
        }

        /// <summary>
        /// Handlers are attached before Show so that the Load event reaches Window_Load; a VForm is
        /// shown through calls made on the VForm type.
        /// </summary>
        public Form Open(Form Parent, Form Window)
        {
            lock (_windows)
            {
                Window.Load += Window_Load;
                Window.Closing += Window_Closing;
                Window.Closed += Window_Closed;
                _windows.Add(Window);
                if (Parent == null)
                {
                    // Owning by the main window puts the form in its OwnedForms, so suspend,
                    // resume and CloseAllDesactivatedWindows reach it.
                    Window.Owner = _main_window;
                    if (Window is VForm)
                        (Window as VForm).Show();
                    else
                        Window.Show();
                } 
                else
                {
                    Window.Owner = Parent;
                    if (Window is VForm)
                        (Window as VForm).ShowOwned();
                    else
                        Window.Show();
                }
                return Window;
            }
        }

        /// <summary>
        /// Targets of the Invoke delegates; they do the same work as the branches that need no
        /// marshalling.
        /// </summary>
        private Form CreateFormTypeOpen(Type TypeOfForm, Form Parent)
        {
            Form F = CreateFormType(TypeOfForm);
            return Open(Parent, F);
        }

        private Form CreateFormTypeOpen(string TypeOfForm, Form Parent)
        {
            Form F = CreateFormAssembly(TypeOfForm);
            return Open(Parent, F);
        }

        /// <summary>
        /// These overloads always allow duplicates, so each call creates a new form.
        /// </summary>
        public Form Open(Form Parent, Type WindowType)
        {
            return Open(Parent, WindowType, bAuthorizeDoublon: true);
        }

        public Form Open(Form Parent, string QualifiedName)
        {
            return Open(Parent, QualifiedName, bAuthorizeDoublon: true);
        }

        public Form Open(string QualifiedName)
        {
            return Open(null, QualifiedName, bAuthorizeDoublon: true);
        }

        private void Window_Load(object sender, EventArgs e)
        {
            // A handler that sets the out flag to true makes the form close right after it loads.
            if (WindowOpened != null)
            {
                bool Cancel = false;
                WindowOpened(sender as Form, out Cancel);
                if (Cancel)
                    (sender as Form).Close();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (WindowClosed != null)
            {
                // The handler must assign the out flag, and its value replaces e.Cancel, so a
                // handler can either veto the close or allow it.
                bool Cancel = e.Cancel;
                WindowClosed(sender as Form, out Cancel);
                e.Cancel = Cancel;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clearing the owner and removing the form keeps closed forms out of lookups,
            // duplicate checks and suspend/resume, and focus then returns to the main window.
            lock (_windows)
            {
                (sender as Form).Owner = null;
                _windows.Remove(sender as Form);
                _main_window.Focus();
            }
        }

        public event WindowsManagerStdEventHandler WindowOpened;
        public event WindowsManagerStdEventHandler WindowClosed;

        // Permet d'activer ou de désactiver l'affichage de tous les formulaires
        // SuspendAllWindows active la désactivation, ResumeAllWindows active l'activation.

        private void ChangeActivation(Form Window, bool bActive)
        {
            // Owned forms are handled first, so even a VForm that returns early below has its
            // children hidden or shown.
            foreach (Form Ft in Window.OwnedForms)
            {
                ChangeActivation(Ft, bActive);
            }
            // A VForm without _MustBeHiddenWhenDisconnect keeps its visibility; flagged ones get
            // ForceClose true while suspended and false on resume.
            if (Window is VForm)
            {
                if (!(Window as VForm)._MustBeHiddenWhenDisconnect)
                {
                    return;
                }
                else
                {
                    (Window as VForm).ForceClose = !bActive;
                }
            }
            // si on reaffiche la fenêtre TabForm, on ne reaffiche pas les TabForm des feuilles disparues
            // eg. si on se reconnecte dans le bloc, et que le dossier est sorti
            if (Window is FormFlottante.VFormFlottante)
            {
                // A floating form changes visibility only when its tab form's _DansBaladeuse is
                // set; either way, the general Visible assignment is skipped.
                if ((Window as FormFlottante.VFormFlottante)._TabForm._DansBaladeuse)
                {
                    Window.Visible = bActive;
                }
                return;
            }
            Window.Visible = bActive;
        }

        /// <summary>
        /// Calling this again before a resume overwrites the stored key.
        /// </summary>
        public void SuspendAllWindows(string ActivationKey)
        {
            lock (_windows)
            {
                this.ActivationKey = ActivationKey;
                foreach (Form f in _main_window.OwnedForms)
                {
                    ChangeActivation(f, false);
                }
            }
        }

        public void ResumeAllWindows(string ActivationKey)
        {
            lock (_windows)
            {
                // With no pending suspension, resume does nothing.
                if (this.ActivationKey == "")
                    return;
                // Example: after Suspend("A"), Resume("B") closes the hidden forms and clears the
                // key, so a later Resume("A") returns at once.
                if (this.ActivationKey == ActivationKey)
                {
                    foreach (Form f in _main_window.OwnedForms)
                    {
                        ChangeActivation(f, true);
                    }
                }
                else // destruction à la volée des fenetres désactivdées pour éviter le zombie.
                {
                    CloseAllDesactivatedWindows();
                }
                this.ActivationKey = "";
            }
        }

        /// <summary>
        /// Examines only forms owned directly by the main window; a hidden VForm gets ForceClose
        /// before Close, an unflagged VForm is skipped, and each Close still passes through
        /// Window_Closing, where WindowClosed handlers may cancel.
        /// </summary>
        public void CloseAllDesactivatedWindows()
        {
            lock (_windows)
            {
                foreach (Form f in _main_window.OwnedForms)
                {
                    if (f is VForm)
                    {
                        if (!(f as VForm)._MustBeHiddenWhenDisconnect)
                        {
                            continue;
                        }
                        else
                        {
                            if (!f.Visible)
                            {
                                (f as VForm).ForceClose = true;
                            }
                        }
                    }
                    if (!f.Visible)
                    {
                        f.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Yields the open forms in the order they were opened, since Open appends and Remove keeps
        /// the order of the rest.
        /// </summary>
        public IEnumerator<Form> GetEnumerator()
        {
            return _windows.GetEnumerator();
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _windows.GetEnumerator();
        }
    }
}
