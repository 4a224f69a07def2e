/*
 * Base of each security rule: a check against a request environment, plus an HTML description.
 */
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
    public abstract class PolicySecurity
    {
        public abstract bool Check(PHCAPISecurityEnvironment envSec);

        public abstract void BuildDocumentation(StreamWriter response);
    }
}
