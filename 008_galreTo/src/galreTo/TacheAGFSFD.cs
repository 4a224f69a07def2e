/*
 * Exports data from a retail database to a partner data exchange as zipped semicolon-separated
 * files, one archive per enabled store. Run logs in to the partner API with login_check, then
 * fetches the member and its stores with PostStores. For each store that matches a configured
 * MagasinAGFSFD, it writes twelve CSV entries into a temporary zip and passes that zip to
 * SendFiles. Run sets the shared fields dateExport, RefDateMin and RefDateFull before the export
 * methods read them, so those methods only make sense when called from inside Run's store loop.
 * Each export method runs one SQL query through ctx.SQLReader and writes one line per record,
 * reading columns in the exact order of its SELECT list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using LoadResources;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using torbeZo;
using ralrifen_GestionStock;
using norroZo;
using norroZo.ParamsControl;
using norroZo.Utilitaire;
using DalvaFen;
using EmbeddedHttpServer.Utils;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.SystemCaches;

namespace galreTo
{
  /// <summary>
  /// Scheduled task whose settings come through _Configuration. Run handles a whole export, and it
  /// builds a second instance of this class only to carry out the two HTTP calls.
  /// </summary>
  public class TacheAGFSFD : CronTacheWithArgs<CronArgsAGFSFD>
  {
    /// <summary>
    /// Test base URL; Run replaces it with the ParamsGarantAdresseServeurTest user parameter on the
    /// instance that makes the HTTP calls.
    /// </summary>
    string _URLTEST = "https://test.api.dataexchange.example/api/";
    /// <summary>
    /// Production base URL; Run replaces it with the ParamsGarantAdresseServeur user parameter on
    /// the instance that makes the HTTP calls.
    /// </summary>
    string _URLPROD = "https://api.dataexchange.example/api/";
    /// <summary>
    /// Base URL that PostStores reads. login_check overwrites it with the test or production value,
    /// so login_check must run first on the same instance.
    /// </summary>
    string _URL = "https://api.dataexchange.example/api/";

    /// <summary>
    /// Timestamp put into every file name by GetNameFile. Run sets it once, so all entries and
    /// archives of one run share the same stamp.
    /// </summary>
    DateTime dateExport;

    /// <summary>
    /// Lower date bound for the store-filtered exports, taken from the store's from_date.
    /// </summary>
    DateTime RefDateMin = DateTime.MinValue;
    /// <summary>
    /// Lower date bound for Fournisseur, Client and CarteFid. It equals from_date except in "full"
    /// mode, where DateTime.MinValue makes those queries return every row.
    /// </summary>
    DateTime RefDateFull = DateTime.MinValue;

    /// <summary>
    /// Member and store list returned by PostStores; Run checks its status and walks its stores.
    /// </summary>
    storesMembre r;
    /* *********************************************************************** *\
    Fonction : Run
    Description : Traitement
    Paramètres d'entrée :
    Paramètres de sortie : N/A
    Retour : N/A
    \* *********************************************************************** */
    protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
    {
      // Any failure in the login, the store fetch or the assertion below is logged as a warning,
      // and the run ends without exporting anything.
      try
      {
        // This fresh instance holds the URLs and the _URL chosen by login_check. PostStores is
        // called on the same instance because it reads that _URL.
        TacheAGFSFD obj = new TacheAGFSFD();
        obj._URLPROD = ctx.UserParams.GetString("ParamsGarantAdresseServeur");
        obj._URLTEST = ctx.UserParams.GetString("ParamsGarantAdresseServeurTest");

        // login_check uses the test URL when IsTest is set and the production URL otherwise.
        string t = obj.login_check(_Configuration.User, _Configuration.MotDePasse, _Configuration.IsTest);
        r = obj.PostStores(t);

        // A null response throws here and is caught below, so r is non-null after this line.
        Assert.IsTrue((r != null));

        // If the member is not "enabled" or has no store list, the run stops before any export.
        // The warning is skipped only when at least one store is itself "enabled". Past this block
        // the member is enabled and r.stores is non-null, though it may be empty.
        if (r.status != "enabled" || r.stores == null)
        {
          if (r.stores == null || r.stores.Length == 0)
          {
            ctx.AddLogWarning("Adhérent désactivé");
            return;
          }

          foreach (store item in r.stores)
          {
            if (item.status == "enabled")
            {
              return;
            }
          }
          ctx.AddLogWarning("Adhérent désactivé");
          return;
        }
      }
      catch (Exception exception)
      {
        ctx.AddLogWarning(exception.ToString());
        return;
      }      
      

      // Set only once the member check has passed, so every file name of this run carries the same
      // time.
      dateExport = DateTime.Now;

      OutArgs.IsError = false;

      // Couleur, Matiere and TailleBis pick a niveau table suffix in the SQL. A value outside 0..4
      // falls back to 0; Produit and Article then join a default table but leave that CSV column
      // empty.
      if (_Configuration.Couleur < 0 || _Configuration.Couleur > 4)
      {
        _Configuration.Couleur = 0;
      }

      if (_Configuration.Matiere < 0 || _Configuration.Matiere > 4)
      {
        _Configuration.Matiere = 0;
      }

      if (_Configuration.TailleBis < 0 || _Configuration.TailleBis > 4)
      {
        _Configuration.TailleBis = 0;
      }

      string path = _Configuration.URL.Path;

      // Trailing separators are removed once, before the loop. URL.Path is overwritten for each
      // store, so each per-store path must be built from this saved base; rereading URL.Path would
      // stack store codes. For example, "exports/" becomes "exports".
      path = path.TrimEnd('/').TrimEnd('\\');

      foreach (store store in r.stores)
      {

        // getMagasin logs its own warning and returns null when the store code is not configured;
        // such a store is skipped here.
        MagasinAGFSFD md = this.getMagasin(ctx, store?.store_code);
        if (md != null)
          {
          // This lookup only feeds the log line. A store number missing from the cache still goes
          // on to the export.
          Magasin a = ctx.UserParams.SystemCache.Magasins.GetByNo(md.no_magasin);
          if (a is object)
          {
            ctx.Logs.Info("Exportation magasin : {0}", ProcedureFormatage.PMagasin(ctx.UserParams, (IDonneeTransform)null, a.MagasinFormat));
          }
          else
          {
            ctx.Logs.Warning("Exportation d'une magasin inconnu", Array.Empty<object>());
          }

          // Logs the store parameters as JSON, with any single quotes turned into double quotes in
          // the text.
          ctx.Logs.Info("Paramètres utilisés : " + new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(store).Replace('\'', '"'));

          // Only stores whose own status is "enabled" are exported. Any other store gets a warning
          // that calls it unknown.
          if (store?.status == "enabled")
          {

            // A missing from_date, or one without exactly three parts, gives DateTime.MinValue, so
            // every date filter then includes all rows.
            DateTime fromDate = this.GetDate(store?.from_date);
            this.RefDateFull = fromDate;
            this.RefDateMin = fromDate;
            // This is an exact, case-sensitive match on "full". The Vte, DetVte, Payement, Stock
            // and Commande methods lower-case export_mode first, so a value such as "FULL" changes
            // their date column without resetting RefDateFull.
            if (store?.export_mode?.ToString() == "full")
            {
              this.RefDateFull = DateTime.MinValue;
            }

            // The archive is written to a temporary file from the daemon. The file is fully
            // written and closed when these using blocks end, before SendFiles is called.
            string path2 = ((VNWDaemon)ctx.Daemon).GetNewTmpFilename();
            using (FileStream fileStream = new FileStream(path2, FileMode.Create))
            {
              using (ZipOutputStream zip = new ZipOutputStream(fileStream))
              {
                // The entry order inside the archive follows these calls. Each method opens its
                // entry and finishes writing it before the next one calls PutNextEntry.
                Fournisseur(ctx, zip, store, md);
                Produit(ctx, zip, store, md);
                Article(ctx, zip, store, md);
                Vte(ctx, zip, store, md);
                DetVte(ctx, zip, store, md);
                CarteFid(ctx, zip, store, md);
                Payement(ctx, zip, store, md);
                Stock(ctx, zip, store, md);
                Commande(ctx, zip, store, md);
                Reception(ctx, zip, store, md);
                Client(ctx, zip, store, md);
                Frequentation(ctx, zip, store, md);
              }
            }
            // HTML body of the notification mail, built from translated paragraphs.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<p class=\"hello\">");
            stringBuilder.AppendLine(LoadPack.Translate("Bonjour,"));
            stringBuilder.AppendLine("</p>");
            stringBuilder.AppendLine("<p>");
            stringBuilder.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
            stringBuilder.AppendLine("</p>");
            stringBuilder.AppendLine("<p>");
            stringBuilder.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
            stringBuilder.AppendLine("</p>");
            stringBuilder.AppendLine("<p class=\"sign\">");
            stringBuilder.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
            stringBuilder.AppendLine("</p>");
            // An empty configured subject is replaced by a translated default. Only an exactly
            // empty string triggers this; a null subject is passed on unchanged.
            string text = this._Configuration.EmailSubject;
            if (text == string.Empty)
            {
              text = LoadPack.Translate("Exportation de données Polaris terminée");
            }

            // ServicePointManager settings apply to the whole process, so the previous callback is
            // saved here and restored in finally whatever SendFiles does.
            System.Net.Security.RemoteCertificateValidationCallback serverCertificateValidationCallback = System.Net.ServicePointManager.ServerCertificateValidationCallback;

            try
            {
              // While sending, a certificate is accepted only when there are no SSL policy errors.
              // Expect100Continue remains set after this call.
              System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.OnValidateCertificate);
              System.Net.ServicePointManager.Expect100Continue = true;
              // Each store gets its own subfolder under the trimmed base; base "exports" and store
              // "S1" give "exports\S1\".
              this._Configuration.URL.Path = path + "\\" + store.store_code + "\\";
              // The temporary file is sent under the name from GetNameFile with zip set to true,
              // e.g. VEGA-S1-EXP-<dateExport>.zip, not under its temporary name.
              SendFiles(ctx, _Configuration.URL, _Configuration.EmailAddress, base.NoProfil, "", text, stringBuilder.ToString(), new string[1] { path2 }, new string[1] { GetNameFile(store?.store_code, "EXP", zip: true) });
            }
            catch (Exception ex2)
            {
              // A sending failure is logged, and the loop moves on to the next store.
              ctx.AddLogWarning(ex2.ToString());
            }
            finally
            {
              System.Net.ServicePointManager.ServerCertificateValidationCallback = serverCertificateValidationCallback;
            }
          }
          else
          {
            ctx.AddLogWarning($"Magasin adhérent {store?.store_code} est inconnu");
            ctx.Logs.Warning("Paramètres utilisés : " + new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(store).Replace('\'', '"'));
          }
          }
      }     
    }

    /// <summary>
    /// Returns true only when sslPolicyErrors is None. A name mismatch, a missing certificate or a
    /// chain error rejects the connection.
    /// </summary>
    private bool OnValidateCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
      return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; // RemoteCertificateValidationCallback est un delegate qui attend toujours : un bool, un X509certificate, un X509Chain et une SslPolicyErrors
    }
    private string GetNameFile(string adherent, string type, bool zip = false)
    {
      // Builds names of the form VEGA-CODE-TYPE-yyyyMMddHHmmss.ext. For example, code "ab1" and
      // type "fou" give VEGA-AB1-FOU-<dateExport>.csv, or .zip when zip is true. ToUpper is called
      // on the code, so the code must not be null.
      return String.Format("VEGA-{0}-{1}-{2:yyyyMMddHHmmss}.{3}", adherent.ToUpper(), type.ToUpper(), this.dateExport, zip ? "zip" : "csv"); ;
    }

    private string GetChaine(string chaine)
    {
      if (chaine == null) chaine = "";
      // Trims the text, puts a backslash before each double quote and wraps the result in double
      // quotes; null becomes an empty quoted string. For example, the text a"b is written as
      // "a\"b".
      return "\"" + chaine.Trim().Replace("\"", "\\\"") + "\"";
    }

    private string GetDate(DateTime date)
    {
      // Day comes first and the year has four digits. In a custom format, '/' is replaced by the
      // current culture's date separator, and ':' in the time helpers by its time separator.
      return String.Format("{0:dd/MM/yyyy}", date);
    }

    private string GetHeure(DateTime date)
    {
      return String.Format("{0:HH:mm:ss}", date);
    }

    private string GetDateHeure(DateTime date)
    {
      return String.Format("{0:dd/MM/yyyy HH:mm:ss}", date);
    }

    private string GetMontant(decimal montant)
    {
      // The en-GB culture with its group separator removed gives a dot as decimal mark, no
      // thousands grouping and two decimals: 1234.5 becomes "1234.50".
      return string.Format(new System.Globalization.CultureInfo("en-GB") { NumberFormat = { NumberGroupSeparator = "" } }, "{0:n2}", montant);
    }
   
    private string GetMontantTVA(decimal montant)
    {
      // Same culture with four decimals, used for tax rates: 0.2 becomes "0.2000".
      return string.Format(new System.Globalization.CultureInfo("en-GB") { NumberFormat = { NumberGroupSeparator = "" } }, "{0:n4}", montant);
    }

    private string GetBoolean(bool? b)
    {
      // Null and false both give "false"; true gives "true", lower-cased from Boolean.ToString.
      if (b == null)
        return "false";
      return b.ToString().ToLower();
    }
    private string GetClassification(ContexteMetier ContexteMetier, int niveau)
    {

      // Loads the classification settings again on every call. niveau is used as an index into
      // that list, so it must not be negative. An index past the end gives "": niveau 5 with three
      // configured levels writes an empty name.
      PClassifications pc = PClassifications.GetParametreClassification(ContexteMetier.UserParams);
      if (pc.ParametreClassification.Length > niveau)
      {
        return pc.ParametreClassification[niveau].Nom;
      }
      return "";
    }

    /// <summary>
    /// Retourne la liste des codes magasins
    /// </summary>
    /// <returns></returns>
    internal List<long> Magasins()
    {
      return new List<long>();
    }

    private void Fournisseur(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Suppliers are not filtered by store and are bounded by RefDateFull, so "full" mode exports
      // every supplier.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "FOU")));

      // The writer reaches the zip through NonClosingStream. Disposing the writer at the end of
      // the block flushes its text into the current entry, and the next export method then keeps
      // writing to the same zip.
      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;fournisseur;gln;code");

        string sql1 =
        "SELECT no_fournisseur, t_lastmodif, nom,  gln, siret FROM fournisseur"
                + " WHERE t_lastmodif >= '{0}'";

        // SQLReader calls the lambda once per result row; cpt must step through the columns in
        // SELECT order.
        ctx.SQLReader(
        string.Format(sql1, DalvaFen.StringSQL.FormatSQLDateTime(RefDateFull))
        , data =>
        {
          int cpt = 0;
          File.Write(data.DataReader.GetString(cpt++));
          File.Write(";");
          File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
          File.Write(";");
          File.Write(GetChaine(data.DataReader.GetString(cpt++))); // nom
          File.Write(";");
          File.Write(GetChaine(data.DataReader.GetString(cpt++))); // gln
          File.Write(";");
          File.WriteLine(GetChaine(data.DataReader.GetString(cpt++))); // siret
        });
      }
    }

    private void Produit(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      DateTime dt = this.RefDateMin;
      DateTime dt2 = this.GetDate(s?.from_date);
      // One line per critmod row, joined to its model, brand, collection, tax rate and
      // classification chain.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "MOD")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;produit;id_fournisseur;marque;collection;code_produit_fournisseur;tva;couleur;matiere;classification_1_nom;classification_1_valeur;classification_2_nom;classification_2_valeur;classification_3_nom;classification_3_valeur;classification_4_nom;classification_4_valeur;classification_5_nom;classification_5_valeur;classification_6_nom;classification_6_valeur;classification_7_nom;classification_7_valeur;classification_8_nom;classification_8_valeur;classification_9_nom;classification_9_valeur;classification_10_nom;classification_10_valeur;description_1;description_2");
        // {0} and {1} pick the niveau tables for colour and material, {2} is the date bound and
        // {3} is a literal true or false. The classification subquery follows chains of up to ten
        // levels down from each level-0 classification; a model joins a chain when any of its ten
        // levels matches the model's classification. A row is exported when its model or critmod
        // changed since the bound, or, only when {3} is true, when one of its articles changed.
        // The supplier is the smallest one linked to the brand, and the tax rate is the one valid
        // at now().
        string sql1 = "select c.no_critmod, GREATEST(m.t_lastmaj, c.t_lastmaj), m.libelle, (SELECT min(no_fournisseur) FROM lienfourmarque as lfm WHERE lfm.no_marque = m.no_marque), ma.nom,\r\n"
                + "co.libelle, m.code_modele, (SELECT taux FROM taxe as t LEFT JOIN tauxtaxe USING(no_taxe) WHERE t.no_groupe_taxe = m.no_groupe_taxe and t.no_pays = 1949696 and date_debut <= now() and date_fin >= now()),\r\n"
                + "nc.libelle, nm.libelle, cc1, cl1, cc2, cl2, cc3, cl3, cc4, cl4, cc5, cl5, cc6, cl6, cc7, cl7, cc8, cl8, cc9, cl9, cc10, cl10, c.libelle\r\n"
                + "FROM critmod as c\r\n"
                        + "LEFT JOIN modele as m USING(no_modele)\r\n"
                        + "LEFT JOIN marque as ma USING(no_marque)\r\n"
                        + "LEFT JOIN collection as co USING(no_collection)\r\n"
                        + "LEFT JOIN niveau{0} as nc USING(no_niveau{0})\r\n"
                        + "LEFT JOIN niveau{1} as nm USING(no_niveau{1})\r\n"
                        + "LEFT JOIN (SELECT c1.libelle as cl1, c1.t_niveau as cc1, \r\n"
                        + "c2.libelle as cl2, c2.t_niveau as cc2,\r\n"
                        + "c3.libelle as cl3, c3.t_niveau as cc3,\r\n"
                        + "c4.libelle as cl4, c4.t_niveau as cc4,\r\n"
                        + "c5.libelle as cl5, c5.t_niveau as cc5,\r\n"
                        + "c6.libelle as cl6, c6.t_niveau as cc6,\r\n"
                        + "c7.libelle as cl7, c7.t_niveau as cc7,\r\n"
                        + "c8.libelle as cl8, c8.t_niveau as cc8,\r\n"
                        + "c9.libelle as cl9, c9.t_niveau as cc9,\r\n"
                        + "c10.libelle as cl10, c10.t_niveau as cc10,\r\n"
                + "c1.no_classification as cn1,\t\r\n"
                + "c2.no_classification as cn2,\r\n"
                + "c3.no_classification as cn3,\r\n"
                + "c4.no_classification as cn4,\r\n"
                + "c5.no_classification as cn5,\t\t   \r\n"
                + "c6.no_classification as cn6,\t\t   \r\n"
                + "c7.no_classification as cn7,\t\t   \r\n"
                + "c8.no_classification as cn8,\t\t   \r\n"
                + "c9.no_classification as cn9,\t\r\n"
                + "c10.no_classification as cn10\r\n"
                + "FROM classification as c1 \r\n"
                                + "LEFT JOIN classification as c2 ON(c1.no_classification = c2.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c3 ON(c2.no_classification = c3.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c4 ON(c3.no_classification = c4.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c5 ON(c4.no_classification = c5.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c6 ON(c5.no_classification = c6.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c7 ON(c6.no_classification = c7.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c8 ON(c7.no_classification = c8.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c9 ON(c8.no_classification = c9.no_classificationlien)\r\n"
                                + "LEFT JOIN classification as c10 ON(c9.no_classification = c10.no_classificationlien)\r\n"
                                + "WHERE c1.t_niveau = 0) as cl \r\n"
                                + "ON(cn1 = m.no_classification or \r\n"
                                + "cn2 = m.no_classification or\r\n"
                                + "cn3 = m.no_classification or\r\n"
                                + "cn4 = m.no_classification or  \r\n"
                                + "cn5 = m.no_classification or  \r\n"
                                + "cn6 = m.no_classification or  \r\n"
                                + "cn7 = m.no_classification or\r\n"
                                + "cn8 = m.no_classification or  \r\n"
                                + "cn9 = m.no_classification or  \r\n"
                                + "cn10 = m.no_classification) WHERE GREATEST(m.t_lastmaj, c.t_lastmaj) >= '{2}' or (c.no_critmod IN(select distinct a.no_critmod\r\n"
                                + "FROM article as a\r\n"
                                + "LEFT JOIN critmod as c USING(no_critmod)\r\n"
                                + "LEFT JOIN modele as m USING(no_modele)\r\n"
                                + " WHERE a.t_lastmodif >= '{2}') and {3})";

        // With Couleur 0 the query still joins niveau2, and with Matiere 0 it joins niveau1, so
        // the SQL stays valid; the reader below then skips those columns. For example, Couleur 3
        // joins niveau3 and writes its libelle.
        ctx.SQLReader(
        string.Format(sql1
                    , _Configuration.Couleur == 0 ? "2" : _Configuration.Couleur.ToString()
                    , _Configuration.Matiere == 0 ? "1" : _Configuration.Matiere.ToString()
                    , StringSQL.FormatSQLDateTime(dt)
                    ,((s?.export_mode?.ToString() == "full") ? "true" : "false")), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // libelle
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // mini fournisseur
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Nom marque
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Collection
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Code modele
                      File.Write(";");
                      File.Write(GetMontantTVA(data.DataReader.GetDecimal(cpt++))); // TVA
                      File.Write(";");
                      // When the option is 0, cpt still moves past the column but the CSV field
                      // stays empty, so every line keeps the header's field count.
                      if (_Configuration.Couleur > 0)
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // couleur
                      else
                        cpt++;
                      File.Write(";");
                      if (_Configuration.Matiere > 0)
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Matière
                      else
                        cpt++;
                      File.Write(";");

                      // Ten pairs of level number and label follow. Each call advances cpt by two,
                      // so after the loop cpt points at c.libelle.
                      for (int i = 0; i < 10; i++)
                      {
                        writerClassification(ctx, File, data.DataReader, ref cpt);
                      }

                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // libelle critere

                      // description_2 is always written as an empty quoted string.
                      File.Write(";" + GetChaine(""));// description 2


                      File.WriteLine();
                    });
      }
    }
    /// <summary>
    /// Reads one level/label pair. The level number becomes the configured classification name
    /// through GetClassification, and the label is written quoted; a NULL in either leaves that
    /// field empty. cpt is passed by ref and increased before each read, which is why the value is
    /// read at cpt - 1.
    /// </summary>
    private void writerClassification(ContexteReplicateur ctx, StreamWriter File, IDataReader dr, ref int cpt)
    {
      if (!dr.IsDBNull(cpt++))
      {
        File.Write(GetClassification(ctx, dr.GetInt32(cpt - 1))); // classification nom
      }
      File.Write(";");
      if (!dr.IsDBNull(cpt++))
      {
        File.Write(GetChaine(dr.GetString(cpt - 1))); // classification valeur
      }
      File.Write(";");
    }

    private MagasinAGFSFD getMagasin(ContexteReplicateur ctx, string code)
    {
      // The first configured entry whose codemagasin equals the code wins. The comparison is exact
      // and case-sensitive.
      foreach (MagasinAGFSFD item in _Configuration.Magasins)
      {
        if (item.codemagasin == code)
        {
          return item;
        }        
      }      
      ctx.AddLogWarning("Le code adhérent est inconnu : " + code);
      return null;
    }
    private void Article(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Articles of this store only, changed since RefDateMin. Unlike the sales exports, this date
      // filter does not change with export mode.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "ART")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;id_produit;sku;ean;gtin;article;quantite;reapro_auto;prix_achat_ht;prix_achat_moyen_pondere_ht;prix_vente_ht;prix_vente_ttc;taille;taille_2;description_1;description_2");

        // sku joins the store code and the smallest type 0 code with a dash; ean is that same
        // smallest type 0 code, and gtin is the smallest type 1 code. reapro_auto is true when qsm
        // is non-zero. {0} picks the niveau table for the second size label.
        string sql1 = "select a.no_article, a.t_lastmodif, a.no_critmod, \r\n"
                    + "code_magasin || '-' || (SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 0),\r\n"
                    + "(SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 0),\r\n"
                    + "(SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 1), m.code_modele, a.stock, a.qsm != 0, a.pa, a.pamp, a.pvaht, a.pva, lt.libelle, n.libelle, c.libelle\r\n"
                    + "FROM article as a\r\n"
                    + "LEFT JOIN magasin USING(no_magasin)\r\n"
                    + "LEFT JOIN libtaille as lt USING(no_libtaille)\r\n"
                    + "LEFT JOIN critmod as c USING(no_critmod)\r\n"
                    + "LEFT JOIN modele as m USING(no_modele)\r\n"
                    + "LEFT JOIN niveau{0} as n USING(no_niveau{0}) WHERE a.t_lastmodif >= '{1}' and a.no_magasin IN({2})";

        ctx.SQLReader(
        string.Format(sql1
                    , _Configuration.TailleBis == 0 ? "4" : _Configuration.TailleBis.ToString()
                    , StringSQL.FormatSQLDateTime(this.RefDateMin)
                    , m.no_magasin), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // No_modele
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // code magasin
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Code-barre ean
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // code-barre gtin
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // code modele
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // stock
                      File.Write(";");
                      File.Write(GetBoolean(data.DataReader.GetBoolean(cpt++))); // Qsm
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // prix achat
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // prix achat moyen
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // pv ht
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // pv ttc
                      File.Write(";");

                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // libelle taille
                      File.Write(";");
                      if (_Configuration.TailleBis > 0)
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // libelle taille bis
                      else
                        cpt++;
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // libelle critere

                      File.Write(";" + GetChaine(""));// description 2

                      File.WriteLine();
                    });
      }
    }

    private void Vte(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Sale lines get status COMP when no_ligvteann is set, ANN when annulation is true, and VEN
      // otherwise.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "VEN")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;statut;id_client;code_postal;numero;date_vente;quantité;prix_vente_ht;prix_vente_ttc;prix_revient;montant_tva;montant_remise;marge;depuis_commande");

        // Quantity is the sum of detail quantities, or 0 when there are none. Cost is the sum of
        // quantity times pamp, VAT is ttc minus ht, and margin is ttc minus cost. depuis_commande
        // is true when at least one ligvtecdecli row exists. Example: ht 100, ttc 120 and one
        // detail of 2 at pamp 30 give VAT 20, cost 60 and margin 60.
        string sql1 = "SELECT l.no_ligvte, l.t_lastmodif, CASE WHEN l.no_ligvteann IS NOT NULL THEN 'COMP' ELSE CASE WHEN l.annulation  THEN 'ANN' ELSE 'VEN' END END,  c.no_membre, COALESCE(NULLIF(l.code_postal, ''), a.code_postal), n_debit >> 14, l.heure, COALESCE((SELECT SUM(qt_vte) FROM detvte where no_ligvte = l.no_ligvte), 0), l.pvtht, l.pvtttc, (SELECT SUM(qt_vte * pamp) FROM detvte where no_ligvte = l.no_ligvte), l.pvtttc - l.pvtht, COALESCE(l.remisettc, 0)  \r\n"
                    + ", l.pvtttc - (SELECT SUM(qt_vte * pamp) FROM detvte where no_ligvte = l.no_ligvte), (SELECT count(*) FROM ligvtecdecli WHERE no_ligvte = l.no_ligvte) > 0\r\n"
                    + "FROM ligvte as l\r\n"
                    + "LEFT JOIN entvte as e USING(no_entvte)\r\n"
                    + "LEFT JOIN carte as c USING(no_carte)\r\n"
                    + "LEFT JOIN membre as m USING(no_membre)\r\n"
                    + "LEFT JOIN familleclient USING(no_familleclient)\r\n"
                    + "LEFT JOIN adresses as a USING(no_adresses) WHERE {0}' and e.no_magasin IN({1}) ";

        // The date condition carries the opening quote, and the template closes it right after
        // {0}. In "full" mode rows are chosen by sale date e.date_vte, otherwise by l.t_lastmodif;
        // both use RefDateMin.
        ctx.SQLReader(
          string.Format(sql1
                      , s?.export_mode?.ToLower() == "full" ? "e.date_vte >= '" + DalvaFen.StringSQL.FormatSQLDateTime(this.RefDateMin) : "l.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                      , m.no_magasin), data =>
                      {
                        int cpt = 0;
                        File.Write(data.DataReader.GetString(cpt++));
                        File.Write(";");
                        File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                        File.Write(";");
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Statut
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // No carte
                        File.Write(";");
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // code postal
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // No vte
                        File.Write(";");
                        File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // Date vente
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // Qte vte
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pv ht
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pv ttc
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // pa
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); //tva
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // remise
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // marge
                        File.Write(";");
                        File.WriteLine(GetBoolean(data.DataReader.GetBoolean(cpt++))); // Depuis Commande
                      });
      }
    }

    private void DetVte(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Sale detail lines of this store; the status comes from the parent line with the same rule
      // as in Vte.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "LIG")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;statut;id_vente;id_article;numero;quantite;prix_vente_ttc;prix_vente_ht;prix_achat_ht;prix_achat_moyen_pondere_ht;taux_tva;montant_tva;montant_remise;marge;defectueux;retour");

        // remise adds remise and remiseartttc. marge is pvtttc minus quantity times pamp. retour
        // is true for a negative quantity.
        string sql1 = "SELECT d.no_detvte, d.t_lastmodif, CASE WHEN l.no_ligvteann IS NOT NULL THEN 'COMP' ELSE CASE WHEN l.annulation  THEN 'ANN' ELSE 'VEN' END END, d.no_ligvte, d.no_article, d.code_ligne, \r\n"
                    + "d.qt_vte, d.pvtttc, d.pvtht, a.pa, d.pamp, d.taxe1, d.tva, d.remise + d.remiseartttc, d.pvtttc - (d.qt_vte * d.pamp), d.defectueux, d.qt_vte < 0\r\n"
                    + "FROM detvte as d\r\n"
                    + "LEFT JOIN ligvte as l USING(no_ligvte)\r\n"
                    + "LEFT JOIN entvte as e USING(no_entvte)\r\n"
                    + "LEFT JOIN article as a USING(no_article) WHERE {0}' and e.no_magasin IN({1})";

        // Same quote-splitting as in Vte; in "full" mode the filter uses the sale date, otherwise
        // the detail line's own modification time.
        ctx.SQLReader(
          string.Format(sql1
                      , s?.export_mode?.ToLower() == "full" ? "e.date_vte >= '" + DalvaFen.StringSQL.FormatSQLDateTime(this.RefDateMin) : "d.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                      , m.no_magasin), data =>
                      {
                        int cpt = 0;
                        File.Write(data.DataReader.GetString(cpt++));
                        File.Write(";");
                        File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                        File.Write(";");
                        File.Write(GetChaine(data.DataReader.GetString(cpt++))); // Statut
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // No vente
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // Code article
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // no ligne
                        File.Write(";");
                        File.Write(data.DataReader.GetString(cpt++)); // Qte vte
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pvt ttx
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pvt
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pa
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pamp
                        File.Write(";");
                        // taxe1 is written minus one, so 1.2 becomes "0.2000".
                        File.Write(GetMontantTVA(data.DataReader.GetDecimal(cpt++) - 1)); // taux tva
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // montant tva
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // remise
                        File.Write(";");
                        File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // marge
                        File.Write(";");
                        File.Write(GetBoolean(data.DataReader.GetBoolean(cpt++))); // defectueux
                        File.Write(";");
                        File.WriteLine(GetBoolean(data.DataReader.GetBoolean(cpt++))); // retour

                      });
      }
    }

    private void Client(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Customers: every member changed since RefDateFull, with no store filter. The modification
      // date is the greatest of the member, address and country timestamps.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "CLI")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;code_postal;ville;pays");

        string sql1 = "SELECT m.no_membre, GREATEST(m.t_lastmaj, a.t_lastmaj, p.t_lastmodif), a.code_postal, a.ville, p.iso_3166a3 FROM membre as m"
                        + " LEFT JOIN familleclient USING(no_familleclient)"
                        + " LEFT JOIN adresses as a USING(no_adresses)"
                        + " LEFT JOIN pays as p USING(no_pays)"
                        + " WHERE GREATEST(m.t_lastmaj, a.t_lastmaj, p.t_lastmodif) >= '{0}'";

        ctx.SQLReader(
        string.Format(sql1,
        DalvaFen.StringSQL.FormatSQLDateTime(RefDateFull))
        , data =>
        {
          int cpt = 0;
          File.Write(data.DataReader.GetString(cpt++));
          File.Write(";");
          File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
          File.Write(";");
          File.Write(GetChaine(data.DataReader.GetString(cpt++))); // code postal
          File.Write(";"); 
          File.Write(GetChaine(data.DataReader.GetString(cpt++))); //Ville
          File.Write(";");
          File.WriteLine(GetChaine(data.DataReader.GetString(cpt++))); //iso_3166a3
        });
      }
    }

    private void CarteFid(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Loyalty cards are not filtered by store and are bounded by RefDateFull.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "CCL")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;id_client;type_carte;date_emission;date_fin_validite;date_dernière_utilisation;nb_utilisations;active;nb_points");

        // active is true when the card and card-type quarantine values add up to 0 and the
        // validity date is empty or not yet past.
        string sql1 = "SELECT c.no_carte, c.t_lastmodif, c.no_membre, tc.libelle, c.date_emit, c.date_validite, c.date_passage,"
                        + " c.total_passage, (c.quarantaine + tc.quarantaine) = 0 and (c.date_validite is null or c.date_validite >= now()), c.n_point "
                        + " FROM carte as c LEFT JOIN typecarte as tc USING(no_typecarte)"
                        + " WHERE c.t_lastmodif >= '{0}'";

        ctx.SQLReader(
        string.Format(sql1,
        DalvaFen.StringSQL.FormatSQLDateTime(RefDateFull))
        , data =>
        {
          int cpt = 0;
          File.Write(data.DataReader.GetString(cpt++));
          File.Write(";");
          File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
          File.Write(";");
          File.Write(data.DataReader.GetString(cpt++)); // No membre
          File.Write(";");
          File.Write(GetChaine(data.DataReader.GetString(cpt++))); // type carte
          File.Write(";");
          File.Write(GetDate(data.DataReader.GetDateTime(cpt++))); // date emission
          File.Write(";");
          // A NULL date leaves the field empty. cpt is advanced before the test, so cpt - 1 is the
          // column that was just checked.
          if (!data.DataReader.IsDBNull(cpt++)) // date validite
            File.Write(GetDate(data.DataReader.GetDateTime(cpt - 1)));
          File.Write(";");
          if (!data.DataReader.IsDBNull(cpt++)) // date dernier passage
            File.Write(GetDate(data.DataReader.GetDateTime(cpt - 1)));
          File.Write(";");
          File.Write(data.DataReader.GetString(cpt++)); // total passage
          File.Write(";");
          File.Write(GetBoolean(data.DataReader.GetBoolean(cpt++))); // active
          File.Write(";");
          // nb_points is written quoted through GetChaine.
          File.WriteLine(GetChaine(data.DataReader.GetString(cpt++))); // point
        });
      }
    }

    private void Payement(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      DateTime dt = this.RefDateMin;
      DateTime dt2 = this.GetDate(s?.from_date);
      // Payments linked to this store's sales.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "PAI")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;id_vente;devise;montantdevise,;montant_euro;mode_reglement");

        // The currency code comes from the payment's own currency and falls back to the store's
        // currency. In "full" mode rows are chosen by sale date, otherwise by the payment's
        // modification time.
        string sql1 = "SELECT mr.no_modreg, mr.t_lastmodif, mr.no_ligvte, COALESCE(mm.code_int_a, mma.code_int_a) , mr.valeurdevise, mr.rg, r.libelle\r\n"
                        + "FROM modreg as mr\r\n"
                        + "LEFT JOIN ligvte as l USING(no_ligvte)\r\n"
                        + "LEFT JOIN entvte as e USING(no_entvte)\r\n"
                        + "LEFT JOIN monnaies As mm USING(no_monnaies)\r\n"
                        + "LEFT JOIN magasin as ma USING(no_magasin)\r\n"
                        + "LEFT JOIN monnaies As mma on(ma.no_monnaies = mma.no_monnaies)\r\n"
                        + "LEFT JOIN reglement as r USING(no_reglement) WHERE {0}' and no_magasin IN({1})";

        ctx.SQLReader(
        string.Format(sql1
                    , s?.export_mode?.ToLower() == "full" ? "e.date_vte >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin) : "mr.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                    , m.no_magasin), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); //No ligne de vte
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // devise
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Valeur vente
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); //Valeur euro
                      File.Write(";");
                      File.WriteLine(GetChaine(data.DataReader.GetString(cpt++))); // libellé mod reg

                    });
      }
    }

    private void Stock(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // All stock movements go into one entry.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "FLX")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;type;date_mouvement;id_article;id_livraison;quantité;montant_ht;montant_ttc");

        // Four SELECTs are combined by UNION. The first three read detmvt rows and label them RTF,
        // RCF or COS by ranges of e.flag_type; the fourth reads mvtdet rows as DEP. Ids are built
        // as text, and DEP ids get a "T" prefix so they cannot equal the unprefixed detmvt ids in
        // the same column; UNION also drops duplicate rows. ht is quantity times unit price and
        // ttc is ht times t_taxe1. DEP values are multiplied by t_sens: 3 units at 10 with t_sens
        // -1 give -3 and -30.
        string sql1 = "SELECT '' || d.no_detmvt, d.t_lastmodif, 'RTF', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa, d.qt_liv*d.pa*d.t_taxe1\r\n"
                        + "FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE (e.flag_type = 133 or e.flag_type = 134) and maj = 2 and {0}' and e.no_magasin IN({1}) \r\n"

                        + "UNION  \r\n"

                        + "SELECT '' || d.no_detmvt, d.t_lastmodif, 'RCF', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa, d.qt_liv*d.pa*d.t_taxe1\r\n"
                        + "FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE e.flag_type <= 63 and maj = 2 and {0}' and e.no_magasin IN({1}) \r\n"

                        + "UNION  \r\n"

                        + "SELECT '' || d.no_detmvt, d.t_lastmodif, 'COS', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa, d.qt_liv*d.pa*d.t_taxe1 \r\n"
                        + "FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE e.flag_type >= 64 and e.flag_type < 256 and e.flag_type != 133 and e.flag_type != 134  and maj = 2 and {0}' and e.no_magasin IN({1}) \r\n"

                        + "UNION \r\n"

                        + "SELECT 'T' || d.no_mvtdet, d.t_lastmodif, 'DEP', e.datevaleur, d.no_article, 'T' || e.no_mvtmagasin, d.qt_mvt * d.t_sens, d.qt_mvt*d.paht*d.t_sens, d.qt_mvt*d.paht*d.t_taxe1*d.t_sens \r\n"
                        + "FROM mvtdet as d LEFT JOIN mvtlig USING(no_mvtlig) LEFT JOIN mvtmagasin as e USING(no_mvtmagasin) WHERE (typeent = 64 or typeent = 128) and e.maj = 2 and {0}' and e.no_magasin IN({1})";

        ctx.SQLReader(
        string.Format(sql1
                    , s?.export_mode?.ToLower() == "full" ? "e.datevaleur >= '" + DalvaFen.StringSQL.FormatSQLDateTime(this.RefDateMin) : "d.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                    , m.no_magasin), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); //Type
                      File.Write(";");
                      File.Write(GetDate(data.DataReader.GetDateTime(cpt++))); // date de mouvement
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // no_article
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // Id ligmvt
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // qt_liv
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // montants ht
                      File.Write(";");
                      File.WriteLine(GetMontant(data.DataReader.GetDecimal(cpt++))); // montants ttc
                    });
      }
    }

    private void Commande(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Supplier orders of this store.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "COM")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;statut;id_fournisseur;date_commande;bon_commande;quantite;montant_achat_ht;montant_achat_ttc");

        // AND binds tighter than OR, so the filter reads (maj = 2 and date and store) or (the
        // order is referenced by a matching receipt). Inside the subquery the alias e names
        // entmvt, so {0} there applies to the receipt's own columns. Quantity is ordered minus
        // cancelled, ht is pa minus patheo_ann, and ttc sums the detail lines times t_taxe1.
        string sql1 = "SELECT e.no_entcde, e.t_lastmodif, e.annulation, no_fournisseur, e.date_ent, e.tag, e.qt_cde - e.qt_ann, e.pa - e.patheo_ann, (SELECT sum(d.pa * (d.qt_cde - d.qt_ann) * d.t_taxe1) FROM detcde as d LEFT JOIN ligcde as l using(no_ligcde) where l.no_entcde = e.no_entcde)  FROM entcde as e where maj = 2 and {0}' and e.no_magasin IN({1}) or e.no_entcde IN(SELECT e.no_entcde FROM entmvt as e WHERE flag_type <= 63 and maj = 2 and {0}' and e.no_magasin IN({1})  and e.no_entcde is not null)";

        ctx.SQLReader(
        string.Format(sql1
                    , s?.export_mode?.ToLower() == "full" ? "e.date_ent >= '" + DalvaFen.StringSQL.FormatSQLDateTime(this.RefDateMin) : "e.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                    , m.no_magasin), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      // annulation false writes ENV, true writes ANN.
                      if (!data.DataReader.GetBoolean(cpt++))
                        File.Write(GetChaine("ENV")); // Statut
                      else
                        File.Write(GetChaine("ANN"));
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // id fournisseur
                      File.Write(";");
                      File.Write(GetDate(data.DataReader.GetDateTime(cpt++))); // date commande
                      File.Write(";");
                      File.Write(GetChaine(data.DataReader.GetString(cpt++))); // tag  => bon de commande
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // quantite commandee
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // pa ht
                      File.Write(";");
                      File.WriteLine(GetMontant(data.DataReader.GetDecimal(cpt++))); // pa ttc
                    });
      }
    }

    private void Reception(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Goods receipts of this store. The status is REC, or ANN when annulation is true.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "LIV")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("id;date_modification;statut;id_commande;id_fournisseur;date_livraison;quantite;montant_achat_ht;montant_achat_ttc");

        // Same date switch as Commande: date_ent in "full" mode, otherwise t_lastmodif. ttc sums
        // detail price times delivered quantity times t_taxe1.
        string sql1 = "SELECT e.no_entmvt, e.t_lastmodif, e.annulation, e.no_entcde, no_fournisseur, e.date_ent, e.qt_liv, e.pa, (SELECT sum(d.pa * (d.qt_liv) * d.t_taxe1) FROM detmvt as d LEFT JOIN ligmvt as l using(no_ligmvt) where l.no_entmvt = e.no_entmvt)  \r\n"
                        + "FROM entmvt as e WHERE flag_type <= 63 and maj = 2 and {0}' and e.no_magasin IN({1}) ";


        ctx.SQLReader(
        string.Format(sql1
                    , s?.export_mode?.ToLower() == "full" ? "e.date_ent >= '" + DalvaFen.StringSQL.FormatSQLDateTime(this.RefDateMin) : "e.t_lastmodif >= '" + DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
                    , m.no_magasin), data =>
                    {
                      int cpt = 0;
                      File.Write(data.DataReader.GetString(cpt++));
                      File.Write(";");
                      File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++))); // t_lastmodif
                      File.Write(";");
                      if (!data.DataReader.GetBoolean(cpt++))
                        File.Write(GetChaine("REC")); // Statut
                      else
                        File.Write(GetChaine("ANN"));
                      File.Write(";");
                      // no_entcde may be NULL for a receipt without an order; the field is then
                      // left empty.
                      if (!data.DataReader.IsDBNull(cpt++))
                      {
                        File.Write(data.DataReader.GetString(cpt - 1)); // id commande
                      }
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // id fournisseur
                      File.Write(";");
                      File.Write(GetDate(data.DataReader.GetDateTime(cpt++))); // date livraison
                      File.Write(";");
                      File.Write(data.DataReader.GetString(cpt++)); // quantite livrée
                      File.Write(";");
                      File.Write(GetMontant(data.DataReader.GetDecimal(cpt++))); // Pa ht
                      File.Write(";");
                      File.WriteLine(GetMontant(data.DataReader.GetDecimal(cpt++))); // pa ttc
                    });
      }
    }

    private void Frequentation(ContexteReplicateur ctx, ZipOutputStream zip, store s, MagasinAGFSFD m)
    {
      // Footfall counts, one line per time slot.
      zip.PutNextEntry(new ZipEntry(GetNameFile(s?.store_code, "FRE")));

      using (StreamWriter File = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 512))
      {
        File.WriteLine("date_passage;fréquentation");

        // Sums passage for each heure value where sens is at most 1, from RefDateMin whatever the
        // export mode, sorted by time.
        string sql1 = "SELECT heure, SUM(passage) FROM compterpassage WHERE"
                        + " sens <= 1 and heure >= '{0}'"
                + " AND no_magasin IN({1}) GROUP BY heure order by heure";

        ctx.SQLReader(
        string.Format(sql1,
        DalvaFen.StringSQL.FormatSQLDateTime(RefDateMin)
        , m.no_magasin), data =>
        {
          int cpt = 0;
          File.Write(GetDateHeure(data.DataReader.GetDateTime(cpt++)));
          File.Write(";");
          // The sum is read as Int32 and written as a plain number with no quotes.
          File.Write(data.DataReader.GetInt32(cpt++));
          File.WriteLine();
        });
      }
    }

    /// <summary>
    /// Helper qui transforme avec tous les contrôles possibles une date
    /// </summary>
    /// <param name="date">Date à formatée sous le format YYYY-MM-DD</param>
    /// <returns>Date ou MinValue si la date est incorrecte</returns>
    private DateTime GetDate(string date)
    {
      // Expects three hyphen-separated numeric parts: year, month, day. Null, or any other number
      // of parts, gives MinValue. Non-numeric parts throw FormatException, and an impossible date
      // throws ArgumentOutOfRangeException.
      if (date == null)
        return DateTime.MinValue;
      var date2 = date.Split('-');
      if (date2.Length != 3)
        return DateTime.MinValue;
      return new DateTime(Convert.ToInt32(date2[0]), Convert.ToInt32(date2[1]), Convert.ToInt32(date2[2]));
    }

    #region class forJSON
    /// <summary>
    /// Request body for PostStores; erp_version carries the product version.
    /// </summary>
    [DataContract]

    internal class versionApi
    {
       [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string erp_version = "";
    }
    /// <summary>
    /// Response of PostStores. Because IsRequired is false, a member missing from the JSON stays
    /// null instead of failing the read.
    /// </summary>
    [DataContract]

    internal class storesMembre
    {
      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string member_code;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string business_name;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string status;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public store[] stores;
    }
    /// <summary>
    /// One store entry. from_date is parsed by GetDate(string), and export_mode is compared with
    /// "full".
    /// </summary>
    [DataContract]
    internal class store
    {
      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string store_code;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string name;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string status;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string from_date;

      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string export_mode;
    }

    /// <summary>
    /// Login body; with EmitDefaultValue false, a null field is left out of the JSON.
    /// </summary>
    [DataContract]
    internal class credentials
    {
      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string username;
      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string password;
    }

    /// <summary>
    /// login_check reads only the token member of the response.
    /// </summary>
    [DataContract]
    internal class returnToken
    {
      [DataMember(EmitDefaultValue = false, IsRequired = false)]
      public string token;
    }
    #endregion
    /* *********************************************************************** *\
    Fonction : login_check
    Description : Fonction gérant le login_check vers le back-office partenaire pour la récupération du Token
    Paramètres d'entrée :
    Paramètres de sortie : N/A
    Retour : String
    \* *********************************************************************** */

    internal string login_check(string username, string password, bool test = false)
    {
      // The chosen base URL is stored in _URL, where PostStores reads it afterwards.
      if (test)
      {
        this._URL = _URLTEST;
      }
      else
      {
        this._URL = _URLPROD;
      }

        credentials credss = new credentials();

      credss.password = password; //Nécessaire pour token
      credss.username = username; //Nécessaire pour token

      HttpWebRequest reqResearch;
      // The endpoint is appended directly to the base, so the configured URL must end with a
      // slash.
      reqResearch = (HttpWebRequest)WebRequest.Create(_URL + "login_check");

      reqResearch.Method = "POST";
      reqResearch.ContentType = "application/json; charset=utf-8";
     
      // Création du JSON contenant tous les paramètres cités au-dessus
      DataContractJsonSerializer ser = new DataContractJsonSerializer(credss.GetType());
      // The credentials are serialized to JSON in memory first, then written to the request as
      // text.
      MemoryStream ms = new MemoryStream();
      ser.WriteObject(ms, credss);
      string datas = Encoding.UTF8.GetString(ms.ToArray());
      // Closing the writer closes the request stream, so the body is complete before GetResponse
      // is called.
      System.IO.StreamWriter sw = new System.IO.StreamWriter(reqResearch.GetRequestStream());
      sw.Write(datas);
      sw.Close();

      try
      {       
        // Création de l'objet réponse
        using (HttpWebResponse resReasearch = (HttpWebResponse)reqResearch.GetResponse())
        {
          // Returns the token, or null when the body does not read as a returnToken. A non-success
          // HTTP status arrives as a WebException from GetResponse.
          return (new DataContractJsonSerializer(typeof(returnToken)).ReadObject(resReasearch.GetResponseStream()) as returnToken)?.token;
        }
      }
      catch (WebException exc)
      {
        throw exc;
      }
    }

    internal storesMembre PostStores(string tocken)
    {
      versionApi erpVersion = new versionApi();
      // The request body carries the product version as text.
      erpVersion.erp_version =  LoadPack.ProductVersion.ToString();

      HttpWebRequest reqResearch;
      // Like login_check, this depends on _URL ending with a slash.
      reqResearch = (HttpWebRequest)WebRequest.Create(_URL + "member/stores");

      reqResearch.Method = "POST";
      reqResearch.ContentType = "application/json; charset=utf-8";
      reqResearch.Accept = "application/json";


      // Ajout du tocken dans le header de la requête
      reqResearch.Headers.Set("Authorization", "bearer " + tocken);

      // Création du JSON contenant tous les paramètres cités au-dessus
      DataContractJsonSerializer ser = new DataContractJsonSerializer(erpVersion.GetType());
      MemoryStream ms = new MemoryStream();
      ser.WriteObject(ms, erpVersion);
      string datas = Encoding.UTF8.GetString(ms.ToArray());
      System.IO.StreamWriter sw = new System.IO.StreamWriter(reqResearch.GetRequestStream());
      sw.Write(datas);
      sw.Close();

      try
      {
        // Création de l'objet réponse
        using (HttpWebResponse resReasearch = (HttpWebResponse)reqResearch.GetResponse())
        {
          // Returns null when the body does not read as a storesMembre; Run's assertion then ends
          // the run.
          return new DataContractJsonSerializer(typeof(storesMembre)).ReadObject(resReasearch.GetResponseStream()) as storesMembre;
        }
      }
      catch (WebException exc)
      {
        throw exc;
      }
    }
  }// Fin where Tache
}
