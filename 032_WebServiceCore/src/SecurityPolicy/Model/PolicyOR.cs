/*
 * Any-of composition of child policies. Check returns true at the first child that passes.
 * BuildDocumentation writes a lead sentence, then an HTML list with one item per child, where each
 * child writes its own text recursively. Null children are dropped both by the constructor and by
 * Add.
 */
using System.Collections.Generic;
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
    public class PolicyOR : PolicySecurity
    {
        private List<PolicySecurity> _Composantes = new List<PolicySecurity>();
        
        public PolicyOR(params PolicySecurity[] composantes)
        {
            if (composantes != null)
            {
                foreach (var composante in composantes)
                {
                    Add(composante);
                }
            }
        }

        /// <summary>
        /// With no children the loop never runs, so an empty OR refuses access.
        /// </summary>
        public override bool Check(PHCAPISecurityEnvironment secEnv)
        {
            foreach (var composante in _Composantes)
            {
                if (composante.Check(secEnv))
                {
                    return true;
                }
            }

            return false;
        }

        public override void BuildDocumentation(StreamWriter response)
        {
            response.Write("au moins une des conditions suivantes doit être vérifiée&nbsp;: ");
            response.Write("<ul>");
            foreach (var composante in _Composantes)
            {
                response.Write("<li>");
                composante.BuildDocumentation(response);
                response.Write("</li>");
            }
            response.Write("</ul>");
        }

        /// <summary>
        /// The parser calls this to extend an existing OR in place, so "a|b|c" becomes one flat
        /// list rather than nested nodes.
        /// </summary>
        public void Add(PolicySecurity composante)
        {
            if (composante != null)
            {
                _Composantes.Add(composante);
            }
        }
    }
}
