/*
 * Per-request context that security policies read: the legacy API manager, the HTTP response, a
 * progress handle, and the user's rights plus a replication-service flag. Rights and flag load
 * lazily: the first read of UserRights or IsService calls OnDrain. OnDrain hands the environment
 * to the manager's UserSessionEnvironmentDrain, which can fill them through DefineRights and
 * DefineIsService.
 */
using IOLicence;
using EmbeddedHttpServer.Core;

namespace WebServiceCore.SecurityPolicy
{
    public class PHCAPISecurityEnvironment
    {
        private Rights _UserRights = new Rights(false);

        private readonly TemplateObjet.ProgressTraitment _CheckTraitment;
        private readonly WebServiceCore.API.LegacyAPIManager _Manager;
        private readonly HttpResponse _Response;
        private bool _Drained = false;
        private bool _IsService = false;

        public WebServiceCore.API.LegacyAPIManager APIManager { get => _Manager; }
        public HttpResponse HttpResponse { get => _Response; }
        public TemplateObjet.ProgressTraitment Traitment { get => _CheckTraitment; }
        public bool IsService { get { if (!_Drained) OnDrain(); return _IsService; } }
        public Rights UserRights { get { if (!_Drained) OnDrain(); return _UserRights; } }
        
        public void OnDrain()
        {
            // Rights are reset before the manager runs, so a manager that defines none leaves a
            // new Rights(false) rather than values set earlier.
            _UserRights = new Rights(false);
            _Manager.UserSessionEnvironmentDrain(this);
            _Drained = true;
        }

        public void DefineRights(Rights rights)
        {
            _UserRights = rights;
        }

        public void DefineIsService(bool isService)
        {
            _IsService = isService;
        }

        public PHCAPISecurityEnvironment(TemplateObjet.ProgressTraitment checkTraitment, WebServiceCore.API.LegacyAPIManager manager, HttpResponse response)
        {
            _CheckTraitment = checkTraitment;
            _Manager = manager;
            _Response = response;
        }
    }
}
