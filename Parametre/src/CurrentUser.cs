using System;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Parametre
{
    /// <summary>
    /// Settings of the logged-in user: the profile settings read from the base (Params) and the
    /// comfort settings kept on the machine (ConfortParams: window modes, sizes, ...).
    /// </summary>
    public static class CurrentUser
    {
        private static UtilisateurParam _ConfortParams;

        public static IParamsValues Params { get; set; }

        /// <summary>
        /// Replacing the comfort settings first raises EventSauv, so the open windows write their
        /// state into the outgoing settings, then EventLoad, so they apply the incoming ones. Before
        /// any login they are those of the machine with no user ("localuser-none").
        /// </summary>
        public static UtilisateurParam ConfortParams
        {
            get { return _ConfortParams ?? (_ConfortParams = new UtilisateurParam("localuser-none")); }
            set
            {
                if (_ConfortParams != null)
                    EventSauv?.Invoke(_ConfortParams, EventArgs.Empty);
                _ConfortParams = value;
                if (_ConfortParams != null)
                    EventLoad?.Invoke(_ConfortParams, EventArgs.Empty);
            }
        }

        public static event EventHandler EventLoad;
        public static event EventHandler EventSauv;
    }
}
