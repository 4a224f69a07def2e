/*
 * Builds an HTML table describing one customer card, for display, from a MetierCarteClient.
 * Generation opens a MiniHtmlWriter table and writes rows through the two LigneTableClient
 * overloads. Those overloads drop a row when its value is an empty string or zero, or when its
 * named permission setting is off. Generation then returns the writer's body lines. AddCSS adds a
 * colour rule for the #Memo element taken from the current user's theme, and _Actif decides
 * whether the e-mail notice is written as a link with an href.
 */
namespace Ventes.HtmlFormat
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net;
    using LoadResources;
    using Parametre;
    using torbeZo;
    using DalvaFen;
    using TemplateObjet;
    using TemplateObjet.API;

    class HTMLClient
    {
        /// <summary>
        /// Each member's name is used in the "th_" id of its header cell and as the argument to Td
        /// for its data cell. Its Description is the header label, except for date1 and date2,
        /// whose labels come from the user's settings.
        /// </summary>
        enum Infoclient
        {
            [Description("Identifiant")]                      identifiant,
            [Description("Adresse")]                          adresse,
            [Description("Téléphone domicile")]               teld,
            [Description("Téléphone portable")]               telp,
            [Description("Téléphone bureau")]                 telb,
            [Description("Télécopie")]                        fax,
            [Description("Adresse électronique")]             mail,
            [Description("Né(e)")]                            date0,
            [Description("Événement 1")]                      date1,
            [Description("Événement 2")]                      date2,
            [Description("Sexe")]                             sexe,
            [Description("Critère 1")]                        crit1,
            [Description("Critère 2")]                        crit2,
            [Description("Critère 3")]                        crit3,
            [Description("Date de création")]                 datecreate,
            [Description("Mémo")]                             memo,
            [Description("Age")]                              age,
            [Description("Raison Sociale")]                   RaisonSocial,
            [Description("Référence internet du client")]     cleExterne,
        };
        /// <summary>
        /// Set by the constructor and defaults to true. It only affects whether the e-mail notice
        /// row carries the "MailActive:" href.
        /// </summary>
        private bool _Actif = true;

        public HTMLClient(bool Actif = true)
        {
            _Actif = Actif;
        }

        #region Css

        public void AddCSS(List<string> CSS)
        {
            // The braces are doubled so string.Format writes literal CSS braces around the colour
            // value.
            CSS.Add(string.Format("#Memo {{color: {0};}}", HTML.CouleurToHtml(CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert1Html)));
        }

        #endregion

        #region Donnee

        public List<string> Generation(MetierCarteClient metiercarteclient)
        {
            MiniHtmlWriter html = new MiniHtmlWriter();

            html.Table();
            // The identifier is upper-cased and followed by one space and the formatted name.
            string ident = metiercarteclient.GetMembreIdent().ToUpper() + " " + ProcedureFormatage.PMembre(CurrentUser.Params, null, metiercarteclient.GetMembreNom(), metiercarteclient.GetMembrePrenom());
            // Trim removes the separating space when one side is empty, for example when the
            // formatted name is empty. An empty Option means this row is never hidden by a
            // permission setting.
            LigneTableClient(html, "", Infoclient.identifiant, WebUtility.HtmlEncode(ident.Trim()));
            // Both empty and null are checked, so a company-name row appears only when the value
            // has text.
            if (metiercarteclient.GetMembreRaisonSocial() != "" && metiercarteclient.GetMembreRaisonSocial() != null)
            {
                LigneTableClient(html, "AutorisationRGPDRaisonSociale", Infoclient.RaisonSocial, WebUtility.HtmlEncode(metiercarteclient.GetMembreRaisonSocial()));
            }
            // The row opened here is closed only by the TrFin just before the table ends. The
            // address header and cell written below have no Tr of their own.
            html.Tr();
            // The e-mail ticket notice is shown only when the ticket port is virtual and the
            // customer has IsPostEMail set.
            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsVirtuel && metiercarteclient.IsPostEMail)
            {
                html.Tr();
                html.Th("th_" + Infoclient.adresse.ToString());
                // The anchor id repeats the header cell's "th_adresse" id.
                html.AddBody("<a id=\"th_" + Infoclient.adresse.ToString() + "\">");
                html.AddBody(LoadPack.Translate("Email Post"));
                html.AddBody("</a>");
                html.ThFin();

                html.Td();
                if (_Actif)
                {
                    // Only in active mode does the notice link to "MailActive:". Otherwise the
                    // same text is written in an anchor with no href.
                    html.AddBody("<a href=\"MailActive:\" id=\"OkMail\">");
                    html.AddBody(LoadPack.Translate("Le client reçoit son ticket par e-mail"));
                    html.AddBody("</a>");
                }
                else
                {
                    html.AddBody("<a  id=\"OkMail\">");
                    html.AddBody(LoadPack.Translate("Le client reçoit son ticket par e-mail"));
                    html.AddBody("</a>");
                }

                html.TdFin();
                html.TrFin();
            }

            // The address cell appears if at least one of the three address permissions is on.
            // Each part inside it is then checked against its own setting.
            if (CurrentUser.Params.GetBool("AutorisationRGPDAdresse") || CurrentUser.Params.GetBool("AutorisationRGPDCPVille") || CurrentUser.Params.GetBool("AutorisationRGPDPays"))
            {
                html.Th("th_" + Infoclient.adresse.ToString());
                html.AddBody(EnumDescription.ReturnDescription(Infoclient.adresse));
                html.ThFin();

                html.Td(Infoclient.adresse.ToString());
                if (CurrentUser.Params.GetBool("AutorisationRGPDAdresse"))
                {
                    html.AddBodyLn(WebUtility.HtmlEncode(metiercarteclient.GetMembreAdresse1()));
                    html.AddBodyLn(WebUtility.HtmlEncode(metiercarteclient.GetMembreAdresse2()));
                    html.AddBodyLn(WebUtility.HtmlEncode(metiercarteclient.GetMembreAdresse3()));
                }
                if (CurrentUser.Params.GetBool("AutorisationRGPDCPVille"))
                {
                    // The postal code and the styled town share one line, separated by a space.
                    html.AddBodyLn(WebUtility.HtmlEncode(string.Format("{0} {1}", metiercarteclient.GetMembreCodePostal(), FormatString.Style(metiercarteclient.GetMembreVille()))));
                }
                if (CurrentUser.Params.GetBool("AutorisationRGPDPays"))
                {
                    // The country comes before the province on the same line.
                    html.AddBodyLn(WebUtility.HtmlEncode(string.Format("{0} {1}", FormatString.Style(metiercarteclient.GetMembrePays()), FormatString.Style(metiercarteclient.GetMembreProvince()))));
                }
                html.TdFin();
            }

            LigneTableClient(html, "AutorisationRGPDEmail", Infoclient.mail, WebUtility.HtmlEncode(FormatString.Style(metiercarteclient.GetMembreMail1())));

            LigneTableClient(html, "AutorisationRGPDTelPortable", Infoclient.telp, WebUtility.HtmlEncode(metiercarteclient.GetMembreTel1()));
            LigneTableClient(html, "AutorisationRGPDTelfixe", Infoclient.telb, WebUtility.HtmlEncode(metiercarteclient.GetMembreTel2()));
            LigneTableClient(html, "AutorisationRGPDTelautre", Infoclient.teld, WebUtility.HtmlEncode(metiercarteclient.GetAdresseTel1()));

            LigneTableClient(html, "AutorisationRGPDfax", Infoclient.fax, WebUtility.HtmlEncode(metiercarteclient.GetAdresseFax()));

            // Each cached external key gets its own row, written as "Prefix : Cle". No permission
            // setting is checked for these rows.
            foreach (var docExt in metiercarteclient.GetCacheMembre())
            {
                LigneTableClient(html, "", Infoclient.cleExterne, WebUtility.HtmlEncode(string.Format("{0} : {1}", docExt.Prefix, docExt.Cle)));
            }

            int aniv1 = metiercarteclient.GetMembreJJ1();
            int aniv2 = metiercarteclient.GetMembreMM1();
            int aniv3 = metiercarteclient.GetMembreAA1();
            // The birth-date row is skipped only when all three parts are zero. The parts are
            // shown in the order of the JJ1, MM1 and AA1 getters, separated by slashes.
            if (aniv1 != 0 || aniv2 != 0 || aniv3 != 0)
            LigneTableClient(html, "AutorisationRGPDAnniversaire", Infoclient.date0, LoadPack.StringFormat("{0}/{1}/{2}", aniv1, aniv2, aniv3));
            // The age is computed even when no date was set. The int overload then drops the row
            // when the age is 0, and the age uses the same birthday permission.
            int age = FormatDate.CalculAge(aniv1, aniv2, aniv3);
            LigneTableClient(html, "AutorisationRGPDAnniversaire", Infoclient.age, age);

            int evec1 = metiercarteclient.GetMembreJJ2();
            int evec2 = metiercarteclient.GetMembreMM2();
            int evec3 = metiercarteclient.GetMembreAA2();
            // Works like the birth date. The row label comes from EvtClient1 in LigneTableClient,
            // not from the Description.
            if (evec1 != 0 || evec2 != 0 || evec3 != 0)
                LigneTableClient(html, "AutorisationRGPDEvènement1", Infoclient.date1, LoadPack.StringFormat("{0}/{1}/{2}", evec1, evec2, evec3));

            int evet1 = metiercarteclient.GetMembreJJ3();
            int evet2 = metiercarteclient.GetMembreMM3();
            int evet3 = metiercarteclient.GetMembreAA3();
            // Same rule for the second event, whose label comes from EvtClient2.
            if (evet1 != 0 || evet2 != 0 || evet3 != 0)
                LigneTableClient(html, "AutorisationRGPDEvènement2", Infoclient.date2, LoadPack.StringFormat("{0}/{1}/{2}", evet1, evet2, evet3));

            LigneTableClient(html, "AutorisationRGPDSex", Infoclient.sexe, EnumDescription.ReturnDescription(metiercarteclient.GetMembreSexe()));
            // Criteria are cast to int, so a criterion whose value is 0 gets no row.
            LigneTableClient(html, "AutorisationRGPDCritere1", Infoclient.crit1, (int)metiercarteclient.GetMembreCrit1());
            LigneTableClient(html, "AutorisationRGPDCritere2", Infoclient.crit2, (int)metiercarteclient.GetMembreCrit2());
            LigneTableClient(html, "AutorisationRGPDCritere3", Infoclient.crit3, (int)metiercarteclient.GetMembreCrit3());
            // Formatted with the "D" specifier, and never hidden by a permission setting.
            LigneTableClient(html, "", Infoclient.datecreate, string.Format("{0:D}", metiercarteclient.GetMembreDateCreation()));
            // The memo is HTML-encoded before newlines become <br>. This order keeps the inserted
            // tags from being escaped, while any markup typed in the memo stays encoded.
            LigneTableClient(html, "AutorisationRGPDMemo", Infoclient.memo, WebUtility.HtmlEncode(metiercarteclient.GetMembreMemo()).Replace("\n", "<br>"));
            html.TrFin();
            html.TableFin();

            // Returns the body the writer built, as a list of strings.
            return html.GenerationBody();
        }

        /// <summary>
        /// String overload: an empty value writes nothing. A non-empty Option names a user setting
        /// that must be true for the row to appear.
        /// </summary>
        private void LigneTableClient(MiniHtmlWriter html, string Option, Infoclient Titre, string donnee)
        {
            if (donnee != "")
            {
                if (Option == "" || CurrentUser.Params.GetBool(Option))
                {
                    html.Tr();
                    html.Th("th_" + Titre.ToString());
                    // The two event rows take their header text from the user's own event names
                    // instead of the enum Description.
                    if (Titre == Infoclient.date1)
                        html.AddBody(FormatString.Style(CurrentUser.Params.LocalComportement.EvtClient1));
                    else if (Titre == Infoclient.date2)
                        html.AddBody(FormatString.Style(CurrentUser.Params.LocalComportement.EvtClient2));
                    else
                        html.AddBody(EnumDescription.ReturnDescription(Titre));
                    html.ThFin();

                    // The data cell is passed the enum member name, for example "memo" for the
                    // memo row.
                    html.Td(Titre.ToString());
                    html.AddBody(donnee);
                    html.TdFin();
                    html.TrFin();
                }
            }
        }

        /// <summary>
        /// Int overload: a value of 0 writes nothing. This hides an age of 0 and a criterion of 0
        /// as well as unset values. The header label always comes from the Description.
        /// </summary>
        private void LigneTableClient(MiniHtmlWriter html, string Option, Infoclient Titre, int donnee)
        {
            if (donnee != 0)
            {
                if (Option == "" || CurrentUser.Params.GetBool(Option))
                {
                    html.Tr();
                    html.Th("th_" + Titre.ToString());
                    html.AddBody(EnumDescription.ReturnDescription(Titre));
                    html.ThFin();

                    html.Td(Titre.ToString());
                    html.AddBody(donnee.ToString());
                    html.TdFin();
                    html.TrFin();
                }
            }
        }
        #endregion
    }

}
