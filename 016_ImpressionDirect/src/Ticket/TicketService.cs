/*
 * Prints a service ticket for a sale with the title, sale reference lines, service text, member
 * card, planned delivery date and test banner. It then prints the internal reference and free
 * message lines, followed by the shared footer and the cut. Print unpacks five values; _Print
 * checks and opens the port, takes the store number and number format from the sale's day, and
 * closes the port in finally. The delivery, reference and message blocks each re-send the reset,
 * code page and ticket selection before their text.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.API;
using static ImpressionDirect.ParamIDirect;
using evroBex;
using piu_GestionStock.MetierService.Vente;
using LoadResources;
using Parametre;
using logger;
using RepGestionBase;
using RepGestionSQL;
using InfosReaders;
using DalvaFen;
using torbeZo;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;

namespace ImpressionDirect.Ticket
{
  public class TicketService : TEpson, Port.IEditPort
  {

    const String NameFile = "Buffer Ticket.INT";


    public TicketService()
    {
    }

    

    /// <summary>
    /// donnees must hold, in order, the service ticket, the sale, the message lines, an optional
    /// delivery date and an optional reference; the last two may be null, but the sale and the
    /// message array are dereferenced and must not be.
    /// </summary>
    public void Print(RepGestionBase.ContexteMetier ContexteMetier, params Object[] donnees)
    {
      _Print(ContexteMetier, (MetierTicketService)donnees[0], (MetierDebit)donnees[1], (String[])donnees[2], (DateTime?)donnees[3], (long?)donnees[4]);
    }



    void _Print(ContexteMetier ContexteMetier, MetierTicketService MetierTicketService, MetierDebit MetierDebit, string[] Message, DateTime? DatePrevisionnel,long? code)
    {
      if (!IsPort())
      {
        throw new FENBEZO_Exception((int)EnumGenerauxIDirect.ID.ErreurSurPortTicket, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
      }
      try
      {
        Open();

        MetierJourneeVente MJournee = MetierDebit.MetierJourneeVente;
        // The store number for DebutTicket and the number format both come from the day of the
        // sale.
        _NumberFormatInfo = MJournee.GetNumberFormatInfo();

        TicketEpson.DebutTicket(ContexteMetier, this, MJournee.GetEntVteNoMagasin().ToString());

        Command(InitPrint);
        CommandCodePage();
        Command(SelectTicket);

        Command(FontBNormal);

        Command(SautLigne);

        Command(FontAGrasX2Y2);


        //LabelTitre
        Command(Centrer);

        // A blank title writes no line, but the font changes and line feed around it are still
        // sent.
        if (MetierTicketService.InfoService.Titre.Trim() != "")
        {
          WriteLn(MetierTicketService.InfoService.Titre.Trim());
        }

        Command(FontBNormal);

        Command(SautLigne);



        Command(Centrer);



        WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", RepGestionBase.Signature.FormatNF525DocumentTicket((long)MetierDebit.GetLigVteNoLigVte())));
        WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", MetierDebit.GetCaissier().Code_Vendeur, DateTime.Now, MetierDebit.GetLigVteExterieur() ? "O":"N"));

        if (MetierTicketService.InfoService.TextTicket.Length != 0)
        { _printMessageB(MetierTicketService.InfoService.TextTicket); }

        Command(SautLigne);

        // The name is formatted with the current user's parameters, and only the first card code
        // is printed.
        if (MetierDebit.IsMembre() == true)
        {
          MetierCarteClient MembreVente = MetierDebit.MetierCarteClient;
          String Carte = MembreVente.GetMembreIdent().ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, null, MembreVente.GetMembreNom(), MembreVente.GetMembrePrenom());
          Command(Centrer);
          Command(FontAGras);
          WriteLn(Carte.Trim());
          Command(FontBNormal);
          System.Collections.Generic.List<torbeZo.MetierCarteClient.CodeCarte> lst = MembreVente.GetCodes();
          if (lst.Count > 0)
          {
            Command(Centrer);
            WriteLn(LoadPack.StringFormat("Code Client : {0}", FormatString.FormatageCodeBarre(lst[0].Code)));
          }
          Command(SautLigne);
        }

        if (DatePrevisionnel != null)
        {
          Command(InitPrint);
          CommandCodePage();
          Command(SelectTicket);
          WriteLn(String.Format("Livraison prévisionnelle au {0:d}", DatePrevisionnel.Value));
          Command(SautLigne);
        }


        if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
        {
          EtoileTiketB();
          WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          EtoileTiketB();
        }


        // The reference line is printed only when a code is given, formatted by
        // FormatNF525DocumentNoInterne.
        if (code.HasValue == true)
        {
          Command(InitPrint);
          CommandCodePage();
          Command(SelectTicket);
          WriteLn(String.Format("Référence {0}",RepGestionBase.Signature.FormatNF525DocumentNoInterne((long)code)));
          Command(SautLigne);
        }

        // An empty array prints nothing, and the extra line feed is skipped as well.
        if (Message.Length != 0)
        {
          Command(InitPrint);
          CommandCodePage();
          Command(SelectTicket);
          _printMessageB(Message);
          Command(SautLigne);
        }
        TicketEpson.FinTicket(ContexteMetier, this);

        CutTicket();
      }
      finally
      {
        Close();
      }
      
    }

    /// <summary>
    /// Each array element is centred on its own line without further splitting.
    /// </summary>
    void _printMessageB(string[] msgs)
    {
      foreach (string Ligne in msgs)
      {
        Command(Centrer);
        WriteLn(Ligne);
      }
    }
  }
}
