/*
 * Builds the alert panel shown for a sale that is still being created, as HTML strings, along with
 * the CSS rules that colour each alert kind. Generation writes a table through a MiniHtmlWriter: a
 * blinking title header first, then one row per alert that applies (payment errors, exterior sale,
 * e-mail ticket, loyalty card state, client date events, gifts, credit and deferred cheques). Each
 * row bumps a counter, and at the end the title header is rewritten with a rowspan covering every
 * counted row. EventDate is the helper that writes the rows for a client's recurring dates. The
 * anchor ids are lowercased eAlerte names, which AddCSS targets with theme colours.
 */
using AvControl;
using LienSGBDM;
using LoadResources;
using torbeZo;
using evroBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using RepClient;
using RepMetier;
using ImpressionDirect;
using RepGestionBase;
using Clients;
using System.Web;

namespace Ventes.HtmlFormat
{
  class HTMLAlerte
  {
    /// <summary>
    /// Member names are lowercased and used as HTML element ids in the generated rows. The
    /// Description text of Titre is read through EnumDescription to label the title cell.
    /// </summary>
    enum eAlerte
    {
      [Description("Alerte")]
      Titre,
      DateEventMois,
      DateEventSemaine,
      DateEventJour,
      Credit,
      Avoir,
      ChDiff,
      Acompte,
      Arrhes,
      InvalideA,
      PerimeA,
      FidelisationActive,
      [Description("Cadeaux")]
      bCadeaux,
      bMailOK,
      bMailErr,
    };

    /// <summary>
    /// Appends one CSS rule per alert id to the caller's list, colouring it from the current user's
    /// theme. Alert1 is used for same-day events, credit, expired and invalid cards. Alert2 is used
    /// for events within a week, and Alert3 for month-range events and the remaining kinds. The
    /// title header gets a fixed red background instead of a theme colour.
    /// </summary>
    public void AddCSS(List<string> CSS)
    {
      CSS.Add(string.Format("#dateeventmois {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#dateeventsemaine {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert2Html)));
      CSS.Add(string.Format("#dateeventjour {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert1Html)));
      CSS.Add("#tha_titre {background-color: #ff0000;}");
      CSS.Add(string.Format("#credit {{color: {0};}}", HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert1Html)));
      CSS.Add(string.Format("#avoir {{color: {0};}}", HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#chdiff {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#acompte {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#arrhes {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#perimea {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert1Html)));
      CSS.Add(string.Format("#invalidea {{color: {0};}}", HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert1Html)));
      CSS.Add(string.Format("#fidelisation {{color: {0};}}", HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
      CSS.Add(string.Format("#bMailErr {{color: {0};}}",  HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurAlert3Html)));
    }

    /// <summary>
    /// Returns the HTML lines of the alert table, or an empty list when there is no debit, the
    /// debit is not in creation, or no alert row was produced.
    /// </summary>
    public List<string> Generation(MetierDebit MetierDebit)
    {
      if (MetierDebit == null || !MetierDebit.IsCreation())
      {
        return new List<string>();
      }

      MetierJourneeVente MetJourneeVente = MetierDebit.MetierJourneeVente;
      MetierCarteClient MetCarteClient = MetierDebit.MetierCarteClient;

      // idx_titre remembers where the title header tag sits in html.Body so it can be replaced
      // once the final row count is known. cpt counts the alert rows added after the title row.
      int idx_titre = 0;
      int cpt = 0;
      MiniHtmlWriter html = new MiniHtmlWriter();
      html.Table();
      html.Tr();
      // Captured before Th writes its tag, so Body[idx_titre] is that header tag when it is
      // patched at the end.
      idx_titre = html.Body.Count;
      html.Th("tha_" + eAlerte.Titre);
      html.AddBody("<blink>" + EnumDescription.ReturnDescription(eAlerte.Titre) + "</blink>");
      html.ThFin();
      html.TrFin();

      // Every payment mode with a non-empty error text gets its own row, shown with the perimea id
      // colour.
      foreach (MetierDebit.ModReg modeBrut in MetierDebit.GetModRegs(false,null))
      {
        if (modeBrut.TextErreurReglement() != "")
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
          html.AddBody(modeBrut.TextErreurReglement());
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
      }

      if(MetierDebit.MetierJourneeVente.ModeEcole.Value)
      {
        cpt++;
        html.Tr();
        html.Td();
        html.AddBody("<a id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
        html.AddBody(LoadPack.Translate("Mode Ecole activé"));
        html.AddBody("</a>");
        html.TdFin();
        html.TrFin();
      }

      // Shown when GetLigVteExterieur reports an exterior shop or a deferred sale date, as the
      // message text states.
      if (MetierDebit.GetLigVteExterieur())
      {
        cpt++;
        html.Tr();
        html.Td();
        html.AddBody("<a id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
        html.AddBody(LoadPack.Translate("Magasin défini comme magasin extérieur ou date de vente différée. L'encaissement d'un client présent physiquement n'est pas autorisé. \r\nLes fonctions suivantes sont désactivées: ticket de caisse, facture, afficheur, tiroir ... "));
        html.AddBody("</a>");
        html.TdFin();
        html.TrFin();
      }
      // Warns when a member's card index changes on the sale date. This row passes the PerimeA
      // name to Td directly instead of wrapping the text in an anchor.
      if (MetierDebit.IsMembre() && MetCarteClient.GetIsIndexChange(MetJourneeVente.GetEntVteDateVte()))
      {
        cpt++;
        html.Tr();
        html.Td(eAlerte.PerimeA.ToString());
        html.AddBody("<blink>" + LoadPack.Translate("Attention : le client a toujours une carte active d'un type différent.") + "</blink>");
        html.TdFin();
        html.TrFin();
      }

      // Every check from here to the gift table applies only to members; the credit and
      // deferred-cheque checks below run for any client.
      if (MetierDebit.IsMembre())
      {
        // The context is built with no progress object, only to read OptionsTicketMail.
        ContexteFrontEnd ctx = new ContexteFrontEnd((TemplateObjet.ProgressTraitment)null);
        if (ParamIDirect.OptionIDirect.PortTicket.IsVirtuel || ctx.OptionsTicketMail)
        {
          // The e-mail warning needs a virtual ticket port or the mail-ticket option, and also
          // requires the sale not to be exterior and IsPostEMail to be false. Its link uses a
          // MailActive: target rather than a page anchor.
          if (!MetierDebit.GetLigVteExterieur() && !MetierDebit.IsPostEMail)
          {

            cpt++;
            html.Tr();
            html.Td();
            html.AddBody("<a href=\"MailActive:\" id=\"" + eAlerte.bMailErr.ToString().ToLower() + "\">");
            html.AddBody(LoadPack.Translate("Le client ne peut pas recevoir son ticket par e-mail<br/>(Cliquer ici pour modifier)"));
            html.AddBody("</a>");
            html.TdFin();
            html.TrFin();
          }
        }
        if (MetierDebit.IsErreurFid())
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
          html.AddBody("<blink>" + LoadPack.Translate("Erreur sur la fidélisation") + "</blink>");
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }

        // A "?!" sequence anywhere in either stored phone number raises this row.
        if (MetCarteClient.GetMembreTel1().IndexOf("?!") >= 0 || MetCarteClient.GetMembreTel2().IndexOf("?!") >= 0)
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#carte\" id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
          html.AddBody(LoadPack.Translate("Erreur sur le numéro de téléphone portable"));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }

        // The expiry row needs a validity date to be present, and that date must fall strictly
        // before the sale date.
        if (MetCarteClient.GetMetaCarteDateValidite() != null)
        {
          if (MetCarteClient.GetMetaCarteDateValidite() < MetJourneeVente.GetEntVteDateVte())
          {
            cpt++;
            html.Tr();
            html.Td();
            html.AddBody("<a href=\"#carte\" id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
            html.AddBody(LoadPack.Translate("La carte fidélisation est périmée"));
            html.AddBody("</a>");
            html.TdFin();
            html.TrFin();
          }
        }

        // Compares the card type against the sale's shop number.
        if (!MetCarteClient.MetierTypeCarteClient.IsMagasin(MetJourneeVente.GetEntVteNoMagasin()))
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#carte\" id=\"" + eAlerte.InvalideA.ToString().ToLower() + "\">");
          html.AddBody(LoadPack.Translate("La carte de fidélisation n'est pas valide dans ce magasin"));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }

        // Each EventDate call adds at most one row and returns true only when it did, so cpt
        // follows the rows written. The first date is labelled with the translated birthday text.
        // The other two take their labels from the user's configured event names, and their links
        // target date0 to date2.
        if (EventDate(MetCarteClient.GetMembreJJ1(), MetCarteClient.GetMembreMM1(), MetJourneeVente.GetEntVteDateVte(), LoadPack.Translate("Anniversaire"), html, "date0"))
        {
          cpt++;
        }

        if (EventDate(MetCarteClient.GetMembreJJ2(), MetCarteClient.GetMembreMM2(), MetJourneeVente.GetEntVteDateVte(), Parametre.CurrentUser.Params.LocalComportement.EvtClient1, html, "date1"))
        {
          cpt++;
        }

        if (EventDate(MetCarteClient.GetMembreJJ3(), MetCarteClient.GetMembreMM3(), MetJourneeVente.GetEntVteDateVte(), Parametre.CurrentUser.Params.LocalComportement.EvtClient2, html, "date2"))
        {
          cpt++;
        }

        // The point total is read once here and reused both by the loyalty checks and by the gift
        // filtering below.
        int point = MetierDebit.GetTotalPoint();

        // montant is filled through ref by IsFidActive or IsFidDesActive and then shown as
        // currency in that row.
        decimal montant = 0;
        // These four branches are exclusive, so at most one loyalty row is added and the first
        // matching case wins. Active comes first, then deactivated, then point benefits, then a
        // gift choice. The last two both require at least MinPoint points.
        if (MetierDebit.IsFidActive(ref montant))
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
          html.AddBody(LoadPack.StringFormat(MetJourneeVente.GetNumberFormatInfo(), "La fidélisation est activée : {0:c}", montant));
          html.AddBody("</a>");
          // The rfdesactive: link and, below, the rfactive: link let the user toggle loyalty from
          // the alert row.
          html.AddBody(string.Format("<a href=\"rfdesactive:\" id=\"codebarre\">",0));
          html.AddBody(LoadPack.Translate("(Désactiver la fidélisation)"));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
        else if (MetierDebit.IsFidDesActive(ref montant))
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
          html.AddBody(LoadPack.Translate("La fidélisation est désactivée "));
          html.AddBody("</a>");
          html.AddBody(string.Format("<a href=\"rfactive:\" id=\"codebarre\">", 0));
          html.AddBody(LoadPack.StringFormat(MetJourneeVente.GetNumberFormatInfo(), "(Activer la fidélisation de {0:c})", montant));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
        else if (MetCarteClient.MetierTypeCarteClient.GetOptionPoint() != null &&  point >= MetierDebit.MinPoint)
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
          html.AddBody("<blink>" + LoadPack.Translate("Le client peut disposer d'avantages") + "</blink>");
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
        else if(MetCarteClient.MetierTypeCarteClient.GetOptionFidelite() != null &&point >=MetierDebit.MinPoint && MetCarteClient.MetierTypeCarteClient.GetOptionFidelite().Cadeau)
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
          html.AddBody("<blink>" + LoadPack.Translate("Le client peut choisir un cadeaux") + "</blink>");
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }

        // Gifts are listed only for a valid card. nb counts the gifts whose Point cost is within
        // the client's total. For example, with 120 points and gifts costing 100, 150 and -1, nb
        // is 2, because the negative-cost gift always passes.
        if (MetierDebit.IsCarteValide())
        {
          System.Collections.Generic.List<MetierCarteClient.InfoCadeaux> lcadeaux = MetierDebit.GetCadeaux();
          if(lcadeaux.Count >0)
          {
            int nb=0;
            foreach (MetierCarteClient.InfoCadeaux InfCadeau in lcadeaux)
            {
              if (InfCadeau.Point <= point)
              {
                nb++;
              }
            }
            // The gift table appears when a discount voucher already exists or at least one gift
            // is affordable. The whole table counts as a single alert for the title rowspan.
            if (MetierDebit.IsBonCadeaux() || nb>0)
            {
              cpt++;
              // Opens a second table in the writer body. It is closed by the TableFin at the end
              // of this block, before the outer table is closed.
              html.Table();
              html.Tr();
              html.ThClass("tr_" + eAlerte.bCadeaux);
              html.AddBody(LoadPack.Translate("Cadeau(x)"));
              html.ThFin();
              html.ThClass("tr_" + eAlerte.bCadeaux);
              html.AddBody(LoadPack.Translate("Point(s)"));
              html.ThFin();
              html.TrFin();
              // The cancel row is offered only for an existing voucher whose card action is not
              // PointCredit. Its link carries a default InfoCadeaux serialized as JSON and
              // URL-encoded.
              if (MetierDebit.IsBonCadeaux() && MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte != torbeZo.TypeCarte.PointCredit)
              {  
                html.Tr();
                html.TdClass(eAlerte.bCadeaux.ToString());
                html.AddBody(string.Format("<a href=\"codecadeaux:{0}\" id=\"codebarre\">", HttpUtility.UrlEncode( new MetierCarteClient.InfoCadeaux().ToJSON())));
                html.AddBody("Annuler le bon de remise");
                html.TdFin();
                html.TrFin();
              }
              // Repeats the same affordability test used to compute nb, so exactly the nb gifts
              // counted above are listed.
              foreach (MetierCarteClient.InfoCadeaux InfCadeau in lcadeaux)
              {
                if (InfCadeau.Point <= point)
                {
                  html.Tr();
                  html.TdClass(eAlerte.bCadeaux.ToString());
                  // The link target carries this gift as URL-encoded JSON, so the clicked link
                  // identifies the gift in full.
                  html.AddBody(string.Format("<a href=\"codecadeaux:{0}\" id=\"codebarre\">",HttpUtility.UrlEncode( InfCadeau.ToJSON())));
                  // Label priority is a fixed amount, then a percentage, then the free-text
                  // Libelle. For the first two, the cheque flag decides between an immediate
                  // discount and creating a voucher.
                  if (InfCadeau.Montant != null)
                  {
                    if(!InfCadeau.cheque)
                    {
                        html.AddBody(string.Format(MetJourneeVente.GetNumberFormatInfo(), "{0:c} de remise immédiate", InfCadeau.Montant));
                    }
                    else
                    {
                        html.AddBody(string.Format(MetJourneeVente.GetNumberFormatInfo(), "Créer un bon de remise de {0:c}", InfCadeau.Montant));
                    }
                  }
                  else if (InfCadeau.Pourcentage != null)
                  {
                    // The percentage uses the standard p format, which multiplies by 100, so 0.1
                    // is shown as about 10 %. Here the current culture applies, not the sale's
                    // number format.
                    if(!InfCadeau.cheque)
                      html.AddBody(string.Format("{0:p} de remise immédiate", InfCadeau.Pourcentage));
                    else
                      html.AddBody(string.Format("Créer un bon de remise de {0:p}", InfCadeau.Pourcentage));
                  }
                  else
                  {
                    html.AddBody(InfCadeau.Libelle);
                  }
                  html.AddBody("</a>");
                  html.TdFin();
                  html.TdClass(eAlerte.bCadeaux.ToString());
                  // A negative point cost is shown as the translated Auto text instead of a
                  // number.
                  if (InfCadeau.Point >= 0)
                  {
                    html.AddBody(InfCadeau.Point.ToString());
                  }
                  else
                  {
                    html.AddBody(LoadPack.Translate("Auto"));
                  }
                  html.TdFin();
                  html.TrFin();
                }
              }
              html.TableFin();
            }
          }
        }
      }

      // Account alerts are skipped when there are no accounts. Both rows use the sale's number
      // format for currency.
      if (MetierDebit.Comptes != null && MetierDebit.Comptes.Count > 0)
      {
        System.Globalization.NumberFormatInfo nbFmt = MetJourneeVente.GetNumberFormatInfo();

        if (MetierDebit.Comptes.TotalCredit > 0 )
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#idcredit\" id=\"" + eAlerte.Credit.ToString().ToLower() + "\">");
          html.AddBody(string.Format(nbFmt, LoadPack.Translate("Le client a un crédit de {0:c}"), MetierDebit.Comptes.TotalCredit));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }

        if (MetierDebit.Comptes.TotalCheDifRestant > 0)
        {
          cpt++;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#idchdif\" id=\"" + eAlerte.ChDiff.ToString().ToLower() + "\">");
          // Plural wording is used when there is more than one deferred cheque. Otherwise the
          // singular sentence shows the same remaining total.
          if (MetierDebit.Comptes.NBChequeDif > 1)
          {
            html.AddBody(string.Format(nbFmt,LoadPack.Translate("Des chèques différés sont en cours pour un montant de {0:c}"), MetierDebit.Comptes.TotalCheDifRestant));
          }
          else
          {
            html.AddBody(string.Format(nbFmt, LoadPack.Translate("Un chèque différé est en cours pour un montant de {0:c}") , MetierDebit.Comptes.TotalCheDifRestant));
          }
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
      }

      html.TableFin();
      // Replaces the placeholder header with one whose id is lowercased to match the #tha_titre
      // rule, spanning the title row plus every alert. For example, 3 alerts give rowspan 4.
      if (cpt > 0)
        html.Body[idx_titre] = string.Format("<th rowspan=\"{1}\" id =\"{0}\">", "tha_" + eAlerte.Titre.ToString().ToLower(), cpt + 1);

      // A table holding only the title row is dropped, so callers get an empty list rather than a
      // bare header.
      if (cpt > 0)
        return html.GenerationBody();
      else
        return new List<string>();
    }

    /// <summary>
    /// Writes at most one row for a recurring client date given as day and month, relative to the
    /// sale date, and returns whether it wrote one. A zero month writes nothing. A zero day with a
    /// month shows a "proche" row for the whole sale month. Otherwise the exact day gets the
    /// day-level id, and other dates are classed by their signed distance in days.
    /// </summary>
    private bool EventDate(int Jour, int Mois, DateTime date_vte, string Nom, MiniHtmlWriter html, string lien)
    {
      bool ret = false;
      if (Jour != 0 && Mois != 0)
      {
        if (Mois == date_vte.Month && Jour == date_vte.Day)
        {
          ret = true;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventJour.ToString().ToLower() + "\">");
          html.AddBody(FormatString.Style(Nom));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
        else
        {
          // Feb 29 is mapped to Feb 28 so the date can be built in any year. In a leap year the
          // event is therefore reported one day early, and on Feb 28 it shows as "dans 0 jour(s)".
          if (Mois == 2 && Jour == 29) Jour = 28;
          TimeSpan t;
          try
          {
            // Both dates are placed in the sale's year, so the distance never crosses a year
            // boundary. With a sale on Dec 28 and an event on Jan 2, t is -360 days and no row is
            // written.
            t = new DateTime(date_vte.Year, Mois, Jour, 0, 0, 0) - new DateTime(date_vte.Year, date_vte.Month, date_vte.Day, 0, 0, 0);
          }
          catch
          {
            // A day that does not exist in the month, such as April 31, throws on the first
            // attempt and is retried as day 30.
            if (Jour == 31) Jour = 30;
            try
            {
              t = new DateTime(date_vte.Year, Mois, Jour, 0, 0, 0) - new DateTime(date_vte.Year, date_vte.Month, date_vte.Day, 0, 0, 0);
            }
            catch
            {
              // TimeSpan.MinValue marks that neither attempt gave a valid date, and the check
              // below then writes nothing.
              t = TimeSpan.MinValue;
            }
          }

          if (t != TimeSpan.MinValue)
          {
            // The week ranges are tested before the month ranges, so closer dates get the week
            // colour. For a sale on June 10, an event on June 15 gives 5 days and "dans 5 jour(s)"
            // with the week id. An event on June 30 gives 20 days and the month id. An event on
            // May 31 gives -10 days and "il y a 10 jour(s)". An event on June 3 gives -7 days and
            // still falls in the week range.
            if (t.Days <= 7 && t.Days >= 0)
            {
              ret = true;
              html.Tr();
              html.Td();
              html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventSemaine.ToString().ToLower() + "\">");
              html.AddBody(LoadPack.StringFormat("{0} dans {1} jour(s)", FormatString.Style(Nom), t.Days));
              html.AddBody("</a>");
              html.TdFin();
              html.TrFin();
            }
            else if (t.Days >= -7 && t.Days <= 0)
            {
              ret = true;
              html.Tr();
              html.Td();
              html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventSemaine.ToString().ToLower() + "\">");
              html.AddBody(LoadPack.StringFormat("{0} est passé, il y a {1} jour(s)",FormatString.Style(Nom), Math.Abs(t.Days)));
              html.AddBody("</a>");
              html.TdFin();
              html.TrFin();
            }
            else if (t.Days <= 30 && t.Days >= 0)
            {
              ret = true;
              html.Tr();
              html.Td();
              html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
              html.AddBody(LoadPack.StringFormat("{0} dans {1} jour(s)", FormatString.Style(Nom),t.Days));
              html.AddBody("</a>");
              html.TdFin();
              html.TrFin();
            }
            else if (t.Days >= -30 && t.Days <= 0)
            {
              ret = true;
              html.Tr();
              html.Td();
              html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
              html.AddBody(LoadPack.StringFormat("{0} est passé, il y a {1} jour(s)", FormatString.Style(Nom),Math.Abs(t.Days)));
              html.AddBody("</a>");
              html.TdFin();
              html.TrFin();
            }
          }
        }
      }
      else if (Mois != 0)
      {
        if (Mois == date_vte.Month)
        {
          ret = true;
          html.Tr();
          html.Td();
          html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
          html.AddBody(LoadPack.StringFormat("{0} proche",FormatString.Style(Nom)));
          html.AddBody("</a>");
          html.TdFin();
          html.TrFin();
        }
      }
      return ret;
    }
  }
}
