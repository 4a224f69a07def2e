/*
 * Prints the receipt for a prepaid card on the ticket printer, showing its value, its validity
 * dates and a barcode of its return code. Print unpacks the card and an optional sale. _Print
 * checks and opens the port and takes the store number and currency formatting from the sale, or,
 * without one, from the current service's store. It then writes the header, the sale reference or
 * a plain date, the test banner, title, amount, validity, code and end message, followed by the
 * shared footer and the cut; the port is closed in finally. PrintInfoArt, TronqueLibelles, tronque
 * and tronqueLib shorten a row of labels to fit the ticket width.
 */
using System;
using System.Collections.Generic;
using ImpressionDirect.Formatage;
using LoadResources;
using LienSGBDM;
using InfosReaders;
using RepGestionBase;
using Parametre;
using evroBex;
using piu_GestionStock.MetierService.Vente;
using logger;
using TemplateObjet;
using TemplateObjet.API;
using static ImpressionDirect.ParamIDirect;

namespace ImpressionDirect.Ticket
{
  /// <summary>
  /// Edition d'un ticket au format CodePos NF525
  /// </summary>
  public class TicketCartePrePayerNF525 : TEpson, Port.IEditPort
  {

    public TicketCartePrePayerNF525()
    {
    }

    #region IEditPort

    /// <param name="donnees">
    /// donnees = MetierCPCarte,
    /// donnees = MetierDebit
    /// </param>
    public void Print(ContexteMetier ContexteMetier, params Object[] donnees)
    {
      // donnees[1] may be null; the cast then gives a null MetierDebit and _Print uses the current
      // service's store.
      _Print(ContexteMetier, (MetierCPCarte)donnees[0], (MetierDebit)donnees[1]);
    }

    void _Print(ContexteMetier ContexteMetier, MetierCPCarte MetierCPCarte, MetierDebit MetierDebit)
    {
      if (!IsPort())
      {
        throw new FENBEZO_Exception((int)EnumGenerauxIDirect.ID.ErreurSurPortTicket, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
      }

      try
      {
        Open();
        String no_magasin = "";
        // Without a sale, the number format uses the store's currency symbol, no group separator
        // and the user's decimal count; with two decimals, 1234.5 prints as 1234 followed by the
        // separator, 50 and the symbol, with no thousands grouping.
        if (MetierDebit == null)
        {
          no_magasin = LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin;

          //Recherche du Symbole
          _Symbole = ((InfosReaderCollection<InfosMagasin>)LienSGBDM.SGBDM.Magasins).GetByNo(no_magasin).Monnaie.Symbole;
          // Clone gives a writable copy, because the culture's own NumberFormat can be read-only.
          _NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();

          _NumberFormatInfo.CurrencySymbol = _Symbole.Trim();
          _NumberFormatInfo.CurrencyGroupSeparator = "";
          _NumberFormatInfo.CurrencyDecimalDigits = ContexteMetier.UserParams.LocalComportement.TailleDecimal;
        }
        else
        {
          no_magasin = MetierDebit.MetierJourneeVente.GetEntVteNoMagasin().ToString();
          //Recherche du Symbole
          _Symbole = ((InfosReaderCollection<InfosMagasin>)LienSGBDM.SGBDM.Magasins).GetByNo(no_magasin).Monnaie.Symbole;

          // With a sale, the sale day supplies the whole number format.
          _NumberFormatInfo = MetierDebit.MetierJourneeVente.GetNumberFormatInfo();
        }
        TicketEpson.DebutTicket(ContexteMetier, this, no_magasin);

        //Debut du code

        Command(FontBNormal);
        SeparateurTiketB();

        DateTime date = DateTime.Now;

        // With a sale, the D and V reference lines are printed; without one, only the current date
        // and time.
        if (MetierDebit != null)
        {
          System.Collections.Generic.List<MetierDebit.DetVte> LstDetVte = MetierDebit.GetDetVtes();
          if (LstDetVte.Count > 0)
          {
            TimeSpan heure = LstDetVte[0].Heure.TimeOfDay;
          }
          Command(Centrer);
          WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", RepGestionBase.Signature.FormatNF525DocumentTicket((long)MetierDebit.GetLigVteNoLigVte())));
          WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", MetierDebit.GetCaissier().Code_Vendeur, DateTime.Now, MetierDebit.GetLigVteExterieur() ? "O":"N"));
        }
        else
        {
          Command(Centrer);
          WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "{0:d} {0:t}", DateTime.Now));
        }
        // The test banner is added here without removing the amount and code lines that follow.
        if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
        {
          EtoileTiketB();
          WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
          EtoileTiketB();
        }
        Command(SautLigne);

        Command(FontAGrasX2Y2);
        Command(Centrer);
        WriteLn(OptionIDirect.TitreCP_Carte);


        Command(FontBNormal);
        Command(SautLigne);

        Command(FontAGrasX2Y2);
        Command(Centrer);
        WriteLn(String.Format(_NumberFormatInfo, "{0:c}", MetierCPCarte.GetCPCarteValeur()));


        Command(FontBNormal);
        Command(SautLigne);
        // The validity line is printed only when an end date exists.
        if (MetierCPCarte.GetCPCarteDateValidite() != null)
        {
          Command(Centrer);
          WriteLn(LoadPack.StringFormat("Valable du {0:d} au {1:d}", MetierCPCarte.GetCPCarteDateDepart(), MetierCPCarte.GetCPCarteDateValidite()));
        }


        Command(Centrer);
        WriteLn(LoadPack.StringFormat("Code de retour : {0}", FormatString.FormatageCodeBarre(MetierCPCarte.GetCodeCode())));
        PrintCodeBarre(MetierCPCarte.GetCodeCode());
        SeparateurTiketB();

        // The end message comes from the global options and is centred line by line when not
        // empty.
        if (OptionIDirect.MessageDeFinDeTicketCP_Carte != "")
        { _printMessageB(OptionIDirect.MessageDeFinDeTicketCP_Carte); }

        Command(SautLigne);
        TicketEpson.FinTicket(ContexteMetier, this);

        CutTicket();
      }
      finally
      {
        Close();
      }

    }

    /// <summary>
    /// Builds one indented line from a brand label and four category labels. Concat1 counts the
    /// five labels, the indent and the four separating spaces. When it exceeds the ticket width
    /// less the right margin, one more than the overflow is trimmed: width 42, margin 2, indent 2
    /// and labels totalling 40 give 46 and a trim of 7. StylePrenom is then applied to each label.
    /// </summary>
    private void PrintInfoArt(int decalage, int MargeDroite, String libMarqueRFS, String cat1, String cat2, String cat3, String cat4)
    {
      Int32 Concat1 = libMarqueRFS.Length + cat1.Length + cat2.Length + cat3.Length + cat4.Length + decalage + 4;
      if (Concat1 > OptionIDirect.InformationEpson.LargeurTicket.PoliceB - MargeDroite)
      {
        int depasse = (Concat1 - OptionIDirect.InformationEpson.LargeurTicket.PoliceB + MargeDroite + 1);
        TronqueLibelles(depasse, ref libMarqueRFS, ref cat1, ref cat2, ref cat3, ref cat4);
      }

      libMarqueRFS = TemplateObjet.API.FormatString.StylePrenom(libMarqueRFS);
      cat1 = TemplateObjet.API.FormatString.StylePrenom(cat1);
      cat2 = TemplateObjet.API.FormatString.StylePrenom(cat2);
      cat3 = TemplateObjet.API.FormatString.StylePrenom(cat3);
      cat4 = TemplateObjet.API.FormatString.StylePrenom(cat4);
      WriteLn("".PadRight(decalage) + libMarqueRFS + " " + cat1 + " " + cat2 + " " + cat3 + " " + cat4);
    }


    /// <summary>
    /// Each pass shortens up to five labels by one character each, longer categories first. It
    /// takes the winner of the cat1, cat2 and cat3 comparisons and cat4 in length order, then the
    /// other two categories, and the brand label last. It repeats while restant stays above zero,
    /// subtracting what each trim reports.
    /// </summary>
    private void TronqueLibelles(int nb, ref String libMarqueRFS, ref String cat1, ref String cat2, ref String cat3, ref String cat4)
    {
      int restant = nb;

      while (restant > 0)
      {
        if (cat1.Length > cat2.Length)
        {
          if (cat1.Length > cat3.Length)
          {
            if (cat1.Length > cat4.Length)
            {
              restant -= tronque(ref cat1, restant);
              restant -= tronque(ref cat4, restant);
            }
            else
            {
              restant -= tronque(ref cat4, restant);
              restant -= tronque(ref cat1, restant);
            }
            restant -= tronque(ref cat2, restant);
            restant -= tronque(ref cat3, restant);
          }
          else
          {
            if (cat3.Length > cat4.Length)
            {
              restant -= tronque(ref cat3, restant);
              restant -= tronque(ref cat4, restant);
            }
            else
            {
              restant -= tronque(ref cat4, restant);
              restant -= tronque(ref cat3, restant);
            }
            restant -= tronque(ref cat1, restant);
            restant -= tronque(ref cat2, restant);
          }
        }
        else
        {
          if (cat2.Length > cat3.Length)
          {
            if (cat2.Length > cat4.Length)
            {
              restant -= tronque(ref cat2, restant);
              restant -= tronque(ref cat4, restant);
            }
            else
            {
              restant -= tronque(ref cat4, restant);
              restant -= tronque(ref cat2, restant);
            }
            restant -= tronque(ref cat1, restant);
            restant -= tronque(ref cat3, restant);
          }
          else
          {
            if (cat3.Length > cat4.Length)
            {
              restant -= tronque(ref cat3, restant);
              restant -= tronque(ref cat4, restant);
            }
            else
            {
              restant -= tronque(ref cat4, restant);
              restant -= tronque(ref cat3, restant);
            }
            restant -= tronque(ref cat1, restant);
            restant -= tronque(ref cat2, restant);
          }
        }
        restant -= tronque(ref libMarqueRFS, restant);
      }
    }


    /// <summary>
    /// Trims one character at most, and only while restant is still positive.
    /// </summary>
    private int tronque(ref string chaine, int restant)
    {
      if (restant > 0) { return tronqueLib(ref chaine, 1); }
      return 0;
    }


    /// <summary>
    /// A label longer than longueur+2 loses longueur+1 characters and gains a '.', a net loss of
    /// longueur; for example, 'Chemises' with 1 becomes 'Chemis.' and returns 1. A label of two or
    /// more characters that is not that long becomes its first two characters plus '.', and the
    /// return is its old length minus 3. A shorter label is unchanged and returns 0.
    /// </summary>
    private int tronqueLib(ref string lib, int longueur)
    {
      if (longueur > 0)
      {
        if (longueur + 2 < lib.Length)
        {
          lib = lib.Substring(0, lib.Length - longueur - 1);
          lib += ".";
          return longueur;
        }
        else if (lib.Length > 1)
        {
          int tronque = lib.Length;
          lib = lib.Substring(0, 2);
          lib += ".";
          return tronque - 3;
        }
        return 0;
      }
      return 0;
    }

    /// <summary>
    /// Splits the end message on '\n' and centres each piece.
    /// </summary>
    void _printMessageB(string message)
    {
      foreach (String Ligne in message.Split('\n'))
      {
        Command(Centrer);
        WriteLn(Ligne);
      }
    }






    #endregion //IEditPort
  }
}
