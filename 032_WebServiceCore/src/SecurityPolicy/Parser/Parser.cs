/*
 * Compiles a text access rule such as "id & (admin | right:R_POSSIBILITE_D_IDENTIFICATION)" into a
 * tree of PolicySecurity objects. The public Parse rewrites spaced and/or words into & and |,
 * strips spaces, and passes a StringReader to the private Parse. That method reads one character
 * at a time: plain characters collect into a keyword, & and | fold the pending keyword into an
 * accumulator, and parentheses recurse. ResolveKeyWord turns keywords into grant leaves, and
 * AggrSecurity builds or extends AND/OR nodes.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using WebServiceCore.SecurityPolicy.Model;
using EmbeddedHttpServer;
using IOLicence;

namespace WebServiceCore.SecurityPolicy.Parser
{
    public class Parser
    {
        public Parser()
        {
        }
        
        /// <summary>
        /// Turns one keyword into a grant leaf and clears the builder so the next keyword starts
        /// empty. Prefixes are matched on a lower-cased copy: id, repservice, admin, droit: or
        /// right:, licence: or option:, specifique:, lien:. Anything else throws, including the
        /// empty keyword produced by input such as "a&amp;&amp;b".
        /// </summary>
        private WebServiceCore.SecurityPolicy.Model.PolicySecurity ResolveKeyWord(StringBuilder keyword)
        {
            string txt = keyword.ToString();
            string txt2 = txt.ToLower();
            
            keyword.Clear();

            if (txt2 == "id")
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnInterfaceDialogue();
            }
            else if (txt2 == "repservice")
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnRepService();
            }
            else if (txt2 == "admin")
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnAdmin();
            }
            else if (txt2.StartsWith("droit:") || txt2.StartsWith("right:"))
            {
                // The text after the first colon keeps its case; Enum.Parse matches names
                // case-sensitively and throws ArgumentException for an unknown one. Example:
                // "right:R_POSSIBILITE_D_IDENTIFICATION" gives a GrantOnRight on that right.
                return new WebServiceCore.SecurityPolicy.Model.GrantOnRight((CSTRights)Enum.Parse(typeof(CSTRights), txt.Substring(txt.IndexOf(':') + 1)));
            }
            else if (txt2.StartsWith("licence:") || txt2.StartsWith("option:"))
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnLicenceOption((IOLicenceOptions)Enum.Parse(typeof(IOLicenceOptions), txt.Substring(txt.IndexOf(':') + 1)));
            }
            else if (txt2.StartsWith("specifique:"))
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnLicenceSpecific(txt.Substring(txt.IndexOf(':') + 1));
            }
            else if (txt2.StartsWith("lien:"))
            {
                return new WebServiceCore.SecurityPolicy.Model.GrantOnLinkType((LinkType)Enum.Parse(typeof(LinkType), txt.Substring(txt.IndexOf(':') + 1)));
            }
            else
            {
                throw new Exception(string.Format("mot clé {0} non reconnu", txt));
            }
        }

        /// <summary>
        /// Operation 1 means AND and 2 means OR, and a null side yields the other side. A node of
        /// the same kind is extended in place through Add and returned; otherwise a new two-child
        /// node wraps both. So "a&amp;b&amp;c" ends as one AND with three children, while
        /// "a&amp;b|c" ends as OR(AND(a, b), c).
        /// </summary>
        private WebServiceCore.SecurityPolicy.Model.PolicySecurity AggrSecurity(WebServiceCore.SecurityPolicy.Model.PolicySecurity currentSecurity, WebServiceCore.SecurityPolicy.Model.PolicySecurity newSecurity, int operation)
        {
            if (newSecurity == null)
            {
                return currentSecurity;
            }
            else if (currentSecurity == null)
            {
                return newSecurity;
            }
            else if (operation == 1)
            {
                WebServiceCore.SecurityPolicy.Model.PolicyAND andpolicy = currentSecurity as WebServiceCore.SecurityPolicy.Model.PolicyAND;


                if (andpolicy != null)
                {
                    andpolicy.Add(newSecurity);
                }
                else
                {
                    return new WebServiceCore.SecurityPolicy.Model.PolicyAND(new WebServiceCore.SecurityPolicy.Model.PolicySecurity[] { currentSecurity, newSecurity });
                }
            }
            else if (operation == 2)
            {
                WebServiceCore.SecurityPolicy.Model.PolicyOR orpolicy = currentSecurity as WebServiceCore.SecurityPolicy.Model.PolicyOR;

                if (orpolicy != null)
                {
                    orpolicy.Add(newSecurity);
                }
                else
                {
                    return new WebServiceCore.SecurityPolicy.Model.PolicyOR(new WebServiceCore.SecurityPolicy.Model.PolicySecurity[] { currentSecurity, newSecurity });
                }
            }

            return currentSecurity;
        }

        /// <summary>
        /// Analyse une chaine de caractère pour en extraire des autorisations pour accéder à une fonctionnalité de l'API
        /// </summary>
        private WebServiceCore.SecurityPolicy.Model.PolicySecurity Parse(StringReader reader)
        {
            // accumulator is the tree built so far at this nesting level; lastOperation is 0 with
            // no pending operator, 1 after & and 2 after |.
            WebServiceCore.SecurityPolicy.Model.PolicySecurity accumulator = null;
            int lastOperation = 0;
            StringBuilder keyword = new StringBuilder();
            char[] readBuffer = new char[1];
            bool stop = false;

            while (!stop && reader.Read(readBuffer, 0, 1) > 0)
            {
                switch (readBuffer[0])
                {
                    // Text right before a group throws, so a group must start the expression or
                    // follow an operator. The nested call reads up to the matching ')', and its
                    // result joins the accumulator with the pending operator, after which no
                    // operator is pending.
                    case '(':
                        /* On a commencé un sous filtre */
                        if (keyword.Length > 0)
                        {
                            throw new Exception("il manque l'opérateur avant le bloc (");
                        }

                        accumulator = AggrSecurity(accumulator, Parse(reader), lastOperation);
                        lastOperation = 0;
                        break;
                    // Ends this nesting level and returns the accumulator to the enclosing call.
                    case ')':
                        /* On a terminé un sous filtre */
                        stop = true;
                        break;
                    case '&':
                    // The pending keyword is folded in with the previous operator before the new
                    // one is recorded, so operators apply strictly left to right: "a|b&c" builds
                    // OR(a, b) at '&' and ends as AND(OR(a, b), c).
                    case '|':
                        /* On vient de recevoir une opérande */
                        if (accumulator == null && keyword.Length == 0)
                        {
                            throw new Exception("il manque une opérande pour l'opération");
                        }

                        if (lastOperation > 0)
                        {
                            accumulator = AggrSecurity(accumulator, ResolveKeyWord(keyword), lastOperation);
                        }
                        else if (keyword.Length > 0 && accumulator == null)
                        {
                            accumulator = ResolveKeyWord(keyword);
                        }
                        else if (keyword.Length == 0)
                        {
                            /* Le bloc précédent est déjà dans l'accumulateur */
                        }
                        else
                        {
                            // Reached for a keyword that follows a group with no operator between
                            // them, as in "(a)b&c".
                            throw new Exception("il manque l'opération");
                        }

                        /* On prépare la prochaine opération */
                        lastOperation = readBuffer[0] == '&' ? 1 : 2;
                        break;
                    default:
                        /* Ce sont des caractères de la clé */
                        keyword.Append(readBuffer[0]);
                        break;
                }
            }

            // A keyword still pending when input ends or ')' is read is folded in the same way as
            // at an operator.
            if (keyword.Length > 0)
            {
                if (lastOperation > 0)
                {
                    accumulator = AggrSecurity(accumulator, ResolveKeyWord(keyword), lastOperation);
                }
                else if (keyword.Length > 0 && accumulator == null)
                {
                    accumulator = ResolveKeyWord(keyword);
                }
                else
                {
                    throw new Exception("il manque l'opération");
                }
            }

            return accumulator;
        }

        /// <summary>
        /// Null or empty text returns null, meaning no rule. Only the all-lower and all-upper
        /// spaced words are rewritten, and then every space is removed, so "id and admin" becomes
        /// "id&amp;admin". A form such as " And " is left as it is and merges into the neighbouring
        /// keywords.
        /// </summary>
        public WebServiceCore.SecurityPolicy.Model.PolicySecurity Parse(string txtToParse)
        {
            if (txtToParse == null || txtToParse == "")
            {
                return null;
            }

            txtToParse = txtToParse
                .Replace(" or ", "|")
                .Replace(" OR ", "|")
                .Replace(" and ", "&")
                .Replace(" AND ", "&")
                .Replace(" ", "");

            return Parse(new StringReader(txtToParse));
        }
    }
}
