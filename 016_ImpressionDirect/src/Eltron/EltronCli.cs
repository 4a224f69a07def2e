/*
 * Prints customer card labels for a set of card numbers, in one of two ways: through the
 * CarteFidelite printing class when a user setting asks for it, or as raw label-printer commands
 * written to the port. _Print runs one SQL query to collect a barcode, identity, store and expiry
 * date per card and keeps only the rows that have a real code. It then picks one of the two
 * outputs. On the port path, _PrintInfoClient chooses a layout from EltronTypeCli, and each label
 * ends with a copy count, so one command set yields Qte copies.
 */
using EditionsSpec.RawPrinting;
using ImpressionDirect.Edition;
using logger;
using LoadResources;
using Port;
using Parametre;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data;

namespace ImpressionDirect.Eltron
{
    public class EltronCli : CodePos, IEditPort
    {
        public EltronCli()
        {
            AttentAfficheur = false;
        }

        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            // donnees[0] must be an OptionClients carrying the card list, the quantity and the
            // sort choice.
            _Print(ContexteMetier, (OptionClients)donnees[0]);
        }

        private void _Print(ContexteMetier ContexteMetier, OptionClients OptionClients)
        {
            #region Requete
            StringBuilder _SQL = new StringBuilder();

            // Cards without any linked code get '9999999999999' from COALESCE, so MIN prefers any
            // real code. The reader skips rows that still carry that value.
            _SQL.Append("SELECT MIN(COALESCE(co.code, '9999999999999')), m.ident, m.nom, m.prenom, ma.nom, c.date_validite ");
            _SQL.Append("FROM carte AS c ");
            _SQL.Append("LEFT JOIN codecarte AS cc ON(c.no_carte = cc.no_carte) ");
            _SQL.Append("LEFT JOIN code AS co ON(co.no_code = cc.no_code) ");
            _SQL.Append("LEFT JOIN membre AS m ON(c.no_membre = m.no_membre) ");
            _SQL.Append("LEFT JOIN familleclient AS f ON(f.no_familleclient = m.no_familleclient) ");
            _SQL.Append("LEFT JOIN magasin AS ma ON(f.no_magasin = ma.no_magasin) ");
            _SQL.Append("LEFT JOIN adresses AS ad ON(ad.no_adresses = f.no_adresses) ");

            // IN_No_Carte is inserted verbatim inside IN(...), so it must already be a valid SQL
            // list of card numbers.
            _SQL.AppendFormat("WHERE c.no_carte IN({0}) ", OptionClients.IN_No_Carte);

            // Grouping on member, store and expiry date gives one row per distinct combination,
            // each with its lowest code.
            _SQL.Append("GROUP BY m.ident, m.nom, m.prenom, ma.nom, c.date_validite ");

            if (OptionClients.TrieCodePostal)
            {
                // The postal code is aggregated with MIN because it is not part of the GROUP BY.
                _SQL.Append("order BY MIN(ad.code_postal), m.nom, m.prenom ");
            }
            else
            {
                _SQL.Append("order BY m.nom, m.prenom ");
            }
            #endregion

            List<InfoClient> infoClients = new List<InfoClient>();

            ContexteMetier.SQLReader(_SQL.ToString(), (SQLReaderResult data) =>
            {
                InfoClient infoClient = new InfoClient();
                infoClient.CodeBarres = data.DataReader.GetString(0);
                if (infoClient.CodeBarres == "9999999999999")
                {
                    return;
                }
                // The identity fields are read only when the member exists; otherwise they keep
                // the "" defaults of InfoClient.
                if (!data.DataReader.IsDBNull(1))
                {
                    infoClient.Ident = data.DataReader.GetString(1);
                    infoClient.Nom = data.DataReader.GetString(2);
                    infoClient.Prenom = data.DataReader.GetString(3);
                }
                if (!data.DataReader.IsDBNull(4))
                {
                    infoClient.NomMagasin = data.DataReader.GetString(4);
                }
                if (!data.DataReader.IsDBNull(5))
                {
                    infoClient.DateValidite = data.DataReader.GetDateTime(5);
                }
                infoClients.Add(infoClient);
            });

            // When this setting is on, each client is added Qte times to the CarteFidelite data.
            // The method then returns without checking or opening the port.
            if (Parametre.CurrentUser.Params.GetBool("cf-peeble-use-printer"))
            {
                CarteFidelite edc = new CarteFidelite(Parametre.CurrentUser.Params);
                var n = new List<CarteFidelite.Data>();

                foreach(var client in infoClients)
                {
                    for(int i = 0; i < OptionClients.Qte; i++)
                    {
                        n.Add(new CarteFidelite.Data(client.Ident, client.Nom, client.Prenom, client.CodeBarres, client.DateValidite));
                    }
                }

                edc.SetData(n.ToArray());

                edc.Print();

                return;
            }

            if (!IsPort())
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }

            Open();
            try
            {
                // Each label is sent once with its own copy count. The loop then waits
                // EltronDelayCli milliseconds per copy, checking for cancellation before each
                // wait; with Qte 3 and a delay of 500, that is 1.5 seconds per client.
                foreach (InfoClient infoClient in infoClients)
                {
                    infoClient.Qte = OptionClients.Qte;

                    _PrintInfoClient(infoClient);

                    for (int iQte = 0; iQte < OptionClients.Qte; iQte++)
                    {
                        ContexteMetier.ProgressTraitment.CancelCheck();

                        Thread.Sleep(ParamIDirect.OptionIDirect.EltronDelayCli);
                    }
                }

            }
            finally
            {
                Close();
            }
        }

        private class InfoClient
        {
            public string Ident = "";
            public string Nom = "";
            public string Prenom = "";
            public string CodeBarres = "";
            public DateTime DateValidite = DateTime.MinValue;
            public int Qte = 1;
            public string NomMagasin = "";
        }

        /// <summary>
        /// Only layouts 1 and 2 exist. Any other EltronTypeCli value sends nothing for the client,
        /// though the per-copy wait in _Print still runs.
        /// </summary>
        private void _PrintInfoClient(InfoClient InfoClient)
        {
            switch (ParamIDirect.OptionIDirect.EltronTypeCli)
            {
                case 1:
                    _Type1(InfoClient);
                    break;
                case 2:
                    _Type2(InfoClient);
                    break;
            }
        }

        /// <summary>
        /// Lays out three text lines (store, identity with surname, first name) above a barcode.
        /// Every position is shifted by the EltronXCli and EltronYCli offsets, and the code is
        /// left-padded with zeros to 13 characters.
        /// </summary>
        private void _Type1(InfoClient InfoClient)
        {
            #region Etiquette
            Write("N\nD15\n");
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", 337 + ParamIDirect.OptionIDirect.EltronXCli, 160 + ParamIDirect.OptionIDirect.EltronYCli, TemplateObjet.API.FormatString.Max(TemplateObjet.API.FormatString.StylePrenom(InfoClient.NomMagasin), 20)));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", 337 + ParamIDirect.OptionIDirect.EltronXCli, 135 + ParamIDirect.OptionIDirect.EltronYCli, TemplateObjet.API.FormatString.Max(TemplateObjet.API.FormatString.Style(InfoClient.Ident.Trim()) + " " + InfoClient.Nom.Trim().ToUpper(), 20)));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", 337 + ParamIDirect.OptionIDirect.EltronXCli, 110 + ParamIDirect.OptionIDirect.EltronYCli, TemplateObjet.API.FormatString.Max(TemplateObjet.API.FormatString.StylePrenom(InfoClient.Prenom), 20)));
            Write(string.Format("B{0},{1},2,E30,2,1,70,B,\"{2}\"\n", 290 + ParamIDirect.OptionIDirect.EltronXCli, 80 + ParamIDirect.OptionIDirect.EltronYCli, InfoClient.CodeBarres.PadLeft(13, '0')));
            Write(string.Format("P{0}\n", InfoClient.Qte));
            #endregion
        }

        /// <summary>
        /// Uses the same commands as layout 1 but without the store line, placing the text and
        /// barcode at other heights and using 80 instead of 70 in the barcode command.
        /// </summary>
        private void _Type2(InfoClient InfoClient)
        {
            #region Etiquette
            Write("N\nD15\n");
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", 337 + ParamIDirect.OptionIDirect.EltronXCli, 155 + ParamIDirect.OptionIDirect.EltronYCli, TemplateObjet.API.FormatString.Max(TemplateObjet.API.FormatString.Style(InfoClient.Ident.Trim()) + " " + InfoClient.Nom.Trim().ToUpper(), 20)));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", 337 + ParamIDirect.OptionIDirect.EltronXCli, 130 + ParamIDirect.OptionIDirect.EltronYCli, TemplateObjet.API.FormatString.Max(TemplateObjet.API.FormatString.StylePrenom(InfoClient.Prenom), 20)));
            Write(string.Format("B{0},{1},2,E30,2,1,80,B,\"{2}\"\n", 290 + ParamIDirect.OptionIDirect.EltronXCli, 100 + ParamIDirect.OptionIDirect.EltronYCli, InfoClient.CodeBarres.PadLeft(13, '0')));
            Write(string.Format("P{0}\n", InfoClient.Qte));
            #endregion
        }
    }
}
