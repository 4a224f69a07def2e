/*
 * Prints a voucher either as a receipt on the ticket printer or into fixed positions on a
 * cheque-format slip. The choice depends on the voucher type's print options and on whether a
 * cheque port is configured. Print unpacks the voucher and the store number. _Print sets the
 * number format and the card member, then calls one layout while holding the shared port lock.
 * Each layout checks the port, opens it, sends printer commands and text, and closes it in a
 * finally block. The ticket layout can take the store number from the related sale and records the
 * print count at the end. The cheque layout places fields through Write overloads that skip
 * unplaced positions and empty text.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using ImpressionDirect.Formatage;
using LoadResources;
using LienSGBDM;
using InfosReaders;
using RepGestionBase;
using Parametre;
using evroBex;
using piu_GestionStock.MetierService.Vente;
using ralrifen_GestionStock.Metier.Vente;
using logger;
using torbeZo;
using TemplateObjet;
using System.Windows.Forms;
using System.Drawing;
using static ImpressionDirect.ParamIDirect;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet.ParamsControl.TypeParametre;
using evroBex.CdeClient;
using TemplateObjet.API;
using Port;

namespace ImpressionDirect.Ticket
{
  /// <summary>
  /// Edition d'un ticket sur Port EPSON
  /// </summary>
  public class PBon : CodePos, Port.IEditPort
  {
    /// <summary>
    /// Set by _Print from the voucher before either layout runs; the ticket layout uses it for the
    /// percentage or currency amount, and the cheque layout uses it for the two starred amounts.
    /// </summary>
    NumberFormatInfo _NumberFormatInfo;

    public PBon()
    {

    }



    /// <summary>
    /// donnees[0] must be the MetierBon and donnees[1] the store number as a String; the casts
    /// throw on other types, and fewer than two values raise an index exception.
    /// </summary>
    public void Print(ContexteMetier ContexteMetier, params Object[] donnees)
    {
      _Print(ContexteMetier, (MetierBon)donnees[0], (String)donnees[1]);
    }



    void _Print(ContexteMetier ContexteMetier, MetierBon Bon, String no_magasin)
    {
      _NumberFormatInfo = Bon.GetNumberFormatInfo(ContexteMetier);

      MetierCarteClient Membre = Bon.GetMetierCarteClient(ContexteMetier);


      // Options are chosen per voucher type, so the title, header and footer texts and the ticket
      // or cheque support can differ between types.
      TypeParametre.OptionsBon OptionsBon = ContexteMetier.UserParams.LocalComportement.OptionVente.SelectParamBon(Bon.GetBonTypeBon());

      // The lock is taken before the layout opens the port and released only after its finally
      // block has closed it, so print jobs that lock on the same object do not interleave their
      // output.
      lock (TOptionPort.LockObject)
      {
        // Without a configured cheque port the ticket layout is used, even when the options ask
        // for the cheque support.
        if (OptionsBon.Support == TypeParametre.OptionsBon.TSupport.Ticket || OptionIDirect.PortCheque == null)
        {
          _Bon_Ticket(ContexteMetier,Bon, Membre, OptionsBon,no_magasin);
        }
        else
        {
          _Bon_Cheque(ContexteMetier,Bon, Membre, OptionsBon, no_magasin, OptionIDirect.ChVertical);
        }
      }
    }



    void _Bon_Ticket(ContexteMetier ContexteMetier,MetierBon Bon, MetierCarteClient Membre, TypeParametre.OptionsBon OptionsBon, String no_magasin)
    {
      int ci = 100;
      // The check runs before the try, so an unavailable port raises the exception without Open or
      // Close being called.
      if (!IsPort())
      {
        throw new FENBEZO_Exception((int)EnumGenerauxIDirect.ID.ErreurSurPortTicket, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
      }
      try
      {
        Open();

        MetierDebit MetierDebit = null;
        // The related sale is loaded from the sale line number when present, otherwise from the
        // payment number; with neither, MetierDebit stays null and the reference lines further
        // down are skipped.
        if (Bon.GetBonNoLigVte() != null) { MetierDebit = MetierDebit.LoadLigVte(ContexteMetier, (long)Bon.GetBonNoLigVte(), true, true); }
        else if (Bon.GetBonNoModReg() != null) { MetierDebit = MetierDebit.LoadModReg(ContexteMetier, (long)Bon.GetBonNoModReg(), true, true); }
        if (MetierDebit != null)
        {
          // When a sale is found, its store number replaces the one passed by the caller, so the
          // header written by DebutTicket matches the store of the sale.
          no_magasin = MetierDebit.MetierJourneeVente.GetEntVteNoMagasin().ToString();
        }

        TicketEpson.DebutTicket(ContexteMetier,this, no_magasin);


        // The reset, the code page and the ticket station are sent before any text; the same three
        // are sent again after the barcode.
        Command(InitPrint);
        CommandCodePage();

        Command(SelectTicket);

        Command(FontBNormal);

        Command(SautLigne);

        Command(FontAGrasX2Y2);



        Command(Centrer);
        // Year-end vouchers take their title and texts from the user parameters instead of the
        // per-type options; a blank title falls back to the description of the voucher type.
        if ((Bon.GetBonFlag() & (int)TypeFlagBon.FlagBonDeFinAnnee) != 0)
        {
          /*No8150
          | Getion fin d'année
          */
          if (ContexteMetier.UserParams.GetString("ParamsBonscadeauxTitrefin").Trim() == "")
          {
            WriteLn(TemplateObjet.EnumDescription.ReturnDescription(Bon.GetBonTypeBon()));

          }
          else
          {
            WriteLn(ContexteMetier.UserParams.GetString("ParamsBonscadeauxTitrefin").Trim());
          }
        }
        else
        {
          if (OptionsBon.Titre.Trim() == "") { WriteLn(TemplateObjet.EnumDescription.ReturnDescription(Bon.GetBonTypeBon())); }
          else { WriteLn(OptionsBon.Titre.Trim()); }
        }



        Command(FontBNormal);
        Command(SautLigne);



        Command(Centrer);



        WriteLn(Bon.GetLibelleEnteteVente(ContexteMetier));



        if ((Bon.GetBonFlag() & (int)TypeFlagBon.FlagBonDeFinAnnee) != 0)
        {
          /*No8150
          | Gestion fin d'année
          */
          if (ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextdebutfin").Length > 0)
          { _printMessageB(ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextdebutfin")); }
        }
        else
        {
          if (OptionsBon.TextDebutTicket.Length > 0) { _printMessageB(OptionsBon.TextDebutTicket); }
        }

        Command(SautLigne);

        if (MetierDebit != null)
        {
          // The first line is the formatted sale line number after a D; the second holds the
          // cashier code, the current date and time, and O or E from the exterior flag.
          WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", RepGestionBase.Signature.FormatNF525DocumentTicket((long)MetierDebit.GetLigVteNoLigVte())));
          WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", MetierDebit.GetCaissier().Code_Vendeur, DateTime.Now, MetierDebit.GetLigVteExterieur() ? "O" : "E"));
          Command(SautLigne);
        }
        if (Membre != null)
        {
          // The member ident is upper-cased and followed by the formatted name; Trim drops the
          // trailing space when the formatted name is empty.
          String Carte = Membre.GetMembreIdent().ToUpper() + " " + ProcedureFormatage.PMembre(ContexteMetier.UserParams, null, Membre.GetMembreNom(), Membre.GetMembrePrenom());
          Command(Centrer);
          Command(FontAGras);
          WriteLn(Carte.Trim());
          Command(FontBNormal);
          System.Collections.Generic.List<torbeZo.MetierCarteClient.CodeCarte> lst = Membre.GetCodes();
          if (lst.Count > 0)
          {
            Command(Centrer);
            // Only the first card code is printed.
            WriteLn(LoadPack.StringFormat("Code Client : {0}", FormatString.FormatageCodeBarre(lst[0].Code)));
          }
          Command(SautLigne);
        }

        // In isolated or training mode the test banner replaces the amount and validity lines,
        // while the return code and barcode below are still printed.
        if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
        {
          EtoileTiketB();
          WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          EtoileTiketB();
        }
        else
        {
          Command(FontAGrasX2Y2);
          Command(Centrer);
          if (Bon.IsPourcentage())
          {
            // The p format multiplies its argument by 100, so the stored percentage is first
            // divided by ci (100); the currency symbol argument is not referenced by the format
            // string.
            WriteLn(String.Format(_NumberFormatInfo, "{0:p}", Bon.GetBonP100() / ci, _NumberFormatInfo.CurrencySymbol));
          }
          else
          {
            WriteLn(String.Format(_NumberFormatInfo, "{0:c}", Bon.GetBonMontant()));
          }
          Command(FontBNormal);
          Command(SautLigne);

          // Without a validity end date, only the start date is printed.
          if (Bon.GetBonDateValidite() != null)
          {
            Command(Centrer);
            WriteLn(LoadPack.StringFormat("Valable du {0:d} au {1:d}", Bon.GetBonDateEmis(), Bon.GetBonDateValidite()));
          }
          else
          {
            Command(Centrer);
            WriteLn(LoadPack.StringFormat("Valable a partir {0:d}", Bon.GetBonDateEmis()));
          }
        }


        Command(Centrer);

        // The code is printed both as formatted text and as a barcode.
        WriteLn(LoadPack.StringFormat("Code de retour : {0}", FormatString.FormatageCodeBarre(Bon.GetBonCode())));
        PrintCodeBarre(Bon.GetBonCode());

        // Re-sent after the barcode so the lines that follow use the code page and station
        // selected at the start.
        Command(InitPrint);
        CommandCodePage();
        Command(SelectTicket);
        if (Bon.GetBonNoSiEntCdeCli().HasValue == true)
        {
          MetierCdeClient MCdeClient = MetierCdeClient.LoadFromCdeClient(ContexteMetier, Bon.GetBonNoSiEntCdeCli().Value);

          String text = "";
          // Other order types leave text empty, so String.Format returns an empty string and that
          // is what WriteLn receives.
          switch (MCdeClient.TypeCommande)
          {
            case MetierCdeClient.TypeCdeClient.EnDevis:
              text = LoadPack.Translate("Code de devis : {0}");
              break;
            case MetierCdeClient.TypeCdeClient.EnReservation:
              text = LoadPack.Translate("Code de réservation : {0}");
              break;
            case MetierCdeClient.TypeCdeClient.EnCommande:
            case MetierCdeClient.TypeCdeClient.EnInternetAttente:
              text = LoadPack.Translate("Code de commande : {0}");
              break;
          }

          WriteLn(String.Format(text, MCdeClient.CodeCdeFormated));
        }

        if ((Bon.GetBonFlag() & (int)TypeFlagBon.FlagBonDeFinAnnee) != 0)
        {
          /*No8150
          | Gestion fin d'année
          */
          if (ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextFinfin").Length > 0)
          { _printMessageB(ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextFinfin")); }
        }
        else
        {

          if (OptionsBon.TextFinTicket.Length > 0) { _printMessageB(OptionsBon.TextFinTicket); }
        }
        Command(SautLigne);
        // FinTicket writes the shared ticket footer before the paper is cut.
        TicketEpson.FinTicket(ContexteMetier, this);
        CutTicket();
          // The print count is recorded only after the cut; an exception in any earlier step skips
          // it, while the finally block still closes the port.
          Bon.CompteImpression(ContexteMetier);
      }
      finally
      {
        Close();
      }

    }


    /// <summary>
    /// Splits on '\n' and centres each piece; a '\r' before a newline stays at the end of its line.
    /// </summary>
    void _printMessageB(string message)
    {
      foreach (String Ligne in message.Split('\n'))
      {
        Command(Centrer);
        WriteLn(Ligne);
      }
    }


    void _Bon_Cheque(ContexteMetier ContexteMetier,MetierBon Bon, MetierCarteClient Membre, TypeParametre.OptionsBon OptionsBon, String no_magasin, Boolean Vertical)
    {
      if (!IsPort())
      {
        throw new FENBEZO_Exception((int)EnumGenerauxIDirect.ID.ErreurSurPortTicket, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
      }

      try
      {
        Open();

        Command(InitPrint);
        CommandCodePage();
        // Selects the slip station and page mode, so the fields below are placed by coordinates
        // instead of flowing line by line.
        Command(SelectFacturette);
        Command(CommandFacturette);
        Command(ModePage);
        // Vertical and horizontal slips send different print area values and direction 1 or 0.
        if (Vertical)
        {
          Command(PrintEreaWidth, 100, 0, 0, 0, 177, 1, 0, 3);
          Command(Direction, 1);
        }
        else
        {
          Command(PrintEreaWidth, 0, 0, 100, 0, 0, 3, 177, 1);
          Command(Direction, 0);
        }

        // EAN-13 takes 13 digits, so the code is left-padded with zeros (12345 becomes
        // 0000000012345), while a longer code is left as it is; the first FinChaine character ends
        // the barcode data.
        Write(OptionIDirect.BCCodeBarreCheque, Bon.GetBonCode().PadLeft(13, '0') + CodePos.FinChaine[0], CodePos.CodeBarresEan13);
        Write(OptionIDirect.BCCodeCheque, Bon.GetBonCode());

        // Client fields appear only for a member with at least one card code, and they use the
        // first code.
        if (Membre != null)
        {
          List<MetierCarteClient.CodeCarte> LstCarte = Membre.GetCodes();
          if (LstCarte.Count > 0)
          {
            String Carte = Membre.GetMembreIdent().ToUpper() + " " + ProcedureFormatage.PMembre(ContexteMetier.UserParams, null, Membre.GetMembreNom(), Membre.GetMembrePrenom());
            Write(OptionIDirect.BCClient, Carte.Trim());
            Write(OptionIDirect.BCCodeClient, LstCarte[0].Code);
            Write(OptionIDirect.BCCodeBarreClient, LstCarte[0].Code.Trim().PadLeft(13, '0') + CodePos.FinChaine[0], CodePos.CodeBarresEan13);
          }
        }

        Write(OptionIDirect.BCDateCreation, String.Format("{0:d}", Bon.GetBonDateEmis()));
        if (Bon.GetBonDateValidite() != null)
        {
          Write(OptionIDirect.BCDateValidite, String.Format("{0:d}", Bon.GetBonDateValidite()));
        }

        Write(OptionIDirect.BCMontantB, String.Format(_NumberFormatInfo, "*{0:c} *", Bon.GetBonMontant()));
        long noMagasin;
        // The store name and city are read only when no_magasin parses as an integer; only the
        // parsed long is formatted into the query text.
        if (long.TryParse(no_magasin, NumberStyles.Integer, CultureInfo.InvariantCulture, out noMagasin))
        {
          ContexteMetier.SQLReader(String.Format(CultureInfo.InvariantCulture, "SELECT nom, ville FROM magasin WHERE no_magasin = {0}", noMagasin), (SQLReaderResult data) =>
         {
           Write(OptionIDirect.BCMagasin, data.DataReader.GetString(0));
           Write(OptionIDirect.BCVille1, FormatString.StylePrenom(data.DataReader.GetString(1)));
           Write(OptionIDirect.BCVille2, FormatString.StylePrenom(data.DataReader.GetString(1)));
         }
          );
        }

        // In isolated or training mode the test banner replaces the large BCMontantA amount; the
        // BCMontantB amount above is still written.
        if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
        {
          EtoileTiketB();
          WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          EtoileTiketB();
        }
        else
        {
          Command(FontAGrasX2Y2);
          Write(OptionIDirect.BCMontantA, String.Format(_NumberFormatInfo, "*{0:c} *", Bon.GetBonMontant()));
        }
        Command(FontBNormal);
        Command(EjectPaper);
        Command(ModeStandard);
        Command(EjectPaper);
      }
      finally
      {
        Close();
      }
    }



    /// <summary>
    /// A point at (0,0) marks a field with no configured position and is skipped, as is empty text,
    /// so a field is left off the slip by setting its position to zero.
    /// </summary>
    public override void Write(Point p, String donnee)
    {

      if (p.X != 0 || p.Y != 0)
      {
        if (donnee != "")
          base.Write(p, donnee);
      }
    }





    /// <summary>
    /// Applies the same filter as the override, but first sends the given commands, such as the
    /// barcode type; they are sent only when the text will be written, so an unplaced barcode field
    /// sends nothing.
    /// </summary>
    void Write(Point p, String donnee, params Object[] Commands)
    {

      if (p.X != 0 || p.Y != 0)
      {
        if (donnee != "")
        {
          foreach (Object cde in Commands)
          { Command(cde); }
          base.Write(p, donnee);
        }
      }

    }
  }


}
