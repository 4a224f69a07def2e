using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DesignProgress;
using RepClient.Reseaux;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using utilitaires;
using Drawsplus = DalvaFen.StringSQL;

namespace LienSGBDM.UIs
{
  /// <summary>
  /// Control used to search a SQL query
  /// </summary>
  public partial class SqlSearcher : VegaControl.VUserControl
  {
    #region Events
    // Event : clicked an url
    /// <summary>
    /// Delegate : l'utilisateur souhaite consulter un résultat de recherche
    /// </summary>
    /// <param name="Source">Contrôle de recherche à l'origine de l'évènement</param>
    /// <param name="Url">Chemin du lien cliqué</param>
    public delegate void WantToSeeNoEventHandler(SqlSearcher Source, string Url);

    /// <summary>
    /// Evenement : déclanché lorsque l'utilisateur à cliquer sur un des liens
    /// </summary>
    [System.ComponentModel.Description("L'utilisateur a cliquer sur un résultat de recherche qu'il aimerait consulter")]
    [System.ComponentModel.Category("Comportement")]
    public event WantToSeeNoEventHandler WantToSeeNo;
    #endregion

    #region Properties
    private string _LastSearch = "";

    private int _maxAnswer = 2000;
    /// <summary>
    /// Définit le nombre maximum de réponse
    /// </summary>
    [System.ComponentModel.Description("Nombre maximum de réponse affichées")]
    [System.ComponentModel.Category("Comportement")]
    public int NbMaxAnswer
    {
      get { return _maxAnswer; }
      set { this._maxAnswer = value; }
    }
    #endregion


    #region Constructors and destructors
    /// <summary>
    /// Crée l'objet
    /// </summary>
    public SqlSearcher()
    {
      InitializeComponent();
    }
    #endregion

    #region Search features
    /// <summary>
    /// Builds one clause where every searched word must match (AND) in at least one field (OR).
    /// Words are escaped by doubling single quotes. With two fields and the words "a" and "b", the
    /// result is (( LOWER(f1) LIKE '%a%' OR LOWER(f2) LIKE '%a%') AND (...)).
    /// </summary>
    private string AddWhere(string[] Fields, Dictionary<string, bool> WordsSearched)
    {
      string S = "";
      foreach (KeyValuePair<string, bool> M in WordsSearched)
      {
        string SWord = "";
        foreach (string F in Fields)
          SWord = SWord + " OR LOWER(" + F + ") LIKE '%" + M.Key.Replace("'", "''") + "%'";
        // Strips the leading " OR " (4 characters). A query with no search fields adds nothing for
        // any word.
        if (SWord.Length > 4)
          S = S + " AND (" + SWord.Substring(4) + ")";
      }
      // Strips the leading " AND " (5 characters). Returns an empty string when there are no words
      // or no fields.
      if (S.Length > 5)
        return "(" + S.Substring(5) + ")";
      else
        return "";
    }

    /// <summary>
    /// Action à effectuer lors de la fin du traitement
    /// </summary>
    /// <param name="Source">Source du traitement</param>
    /// <param name="Error">Erreur levée si la recherche s'est mal passée (sinon null)</param>
    /// <param name="ExceptionHandled">Si vous désirez indiquer que vous avez totalement géré cette exception et que la fenêtre ne doit pas ressortir</param>
    private void Search_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
    {
      if (Error == null)
      {
        // ContextReturnData is the object[] built in DoSearch: slot 0 holds the HTML builder,
        // which is only closed once every batch has been appended.
        StringBuilder A = (StringBuilder)((object[])((ProgressTraitment)Source).ContextReturnData)[0];
        A.AppendLine("</ul>");
        A.AppendLine("</body>");
        A.AppendLine("</html>");
        this.webBrowser1.DocumentText = A.ToString();
      }
    }

    /// <summary>
    /// Donne les résultats
    /// </summary>
    /// <param name="Reader">Lecteur de la requête</param>
    /// <param name="SqlDataResult">Résultats lus</param>
    private void Search_DatasReady(SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
    {
      StringBuilder HTMLOut;
      int IntNbMax;
      Dictionary<string, bool> Searched;
      bool B;

      // Slot 1 holds the remaining answer budget and slot 2 the alternating-row flag. Both are
      // written back at the end so the next batch continues the count and the striping.
      HTMLOut = (StringBuilder)((object[])Reader.ContextReturnData)[0];
      IntNbMax = (int)((object[])Reader.ContextReturnData)[1];
      B = (bool)((object[])Reader.ContextReturnData)[2];
      Searched = (Dictionary<string, bool>)Reader.ContextData;
      // The budget is tested after Read(), so one row is read but not shown when the budget
      // reaches zero. With a budget of 2000, rows stop after 2000 across all batches.
      while (SqlDataResult.DataReader.Read() && IntNbMax > 0)
      {
        IntNbMax = IntNbMax - 1;
        if (B)
          HTMLOut.AppendLine("<li class=\"t\">");
        else
          HTMLOut.AppendLine("<li>");
        // Alternates the "t" class so every second row takes the theme's line colour.
        B = !B;
        FormatAnswer(HTMLOut, Searched, SqlDataResult.DataReader);
        HTMLOut.AppendLine("</li>");
      }
      ((object[])Reader.ContextReturnData)[1] = IntNbMax;
      ((object[])Reader.ContextReturnData)[2] = B;
    }

    /// <summary>
    /// Retourne les requêtes qui doivent être recherchés
    /// </summary>
    protected virtual SQLSelectQuery[] GetSqlQueries()
    {
      return new SQLSelectQuery[0];
    }
    /// <summary>
    /// Retourne les champs qui sont recherché 
    /// </summary>
    protected virtual string[] GetSqlSearchFields(SQLSelectQuery Query)
    {
      return new String[0];
    }
    /// <summary>
    /// Retourne le CSS en interne
    /// </summary>
    protected virtual void GetCSS(StringBuilder HTMLOut)
    {
      HTMLOut.AppendLine("body { font-family: arial; font-size: 8pt; margin: 0; padding: 0;}");
      HTMLOut.AppendLine("td { font-size: 8pt;}");
      HTMLOut.AppendLine(".hl { background: yellow; }");
      HTMLOut.AppendLine("ul { padding: 0; margin: 0; list-style-type: none; }");
      HTMLOut.AppendLine("p { padding: 0.2; margin: 0; }");
      HTMLOut.AppendLine("li { padding: 1ex 0.5em; margin: 0; }");
      HTMLOut.AppendLine(".t { background: " + Drawsplus.getHTMLColorCode(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurLigne1) + "; }");
      HTMLOut.AppendLine(".ipt { font-weight: bold; color: " + Drawsplus.getHTMLColorCode(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant2) + "; }");
      HTMLOut.AppendLine(".vipt { font-weight: bold; color: " + Drawsplus.getHTMLColorCode(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant3) + "; }");
      HTMLOut.AppendLine(".r { text-align: right; }");
      HTMLOut.AppendLine("a { text-decoration: underline; color: royalblue; }");
      HTMLOut.AppendLine("a:hover { text-decoration: none; color: gray; }");
      HTMLOut.AppendLine(".pb { color: darkgray; padding-left: 1em;}");
    }

    /// <summary>
    /// Associe le contenu HTML à un résultat de la recherche
    /// </summary>
    protected virtual void FormatAnswer(StringBuilder HTMLOut, Dictionary<string, bool> SearchedWords, IDataReader Result)
    {
      // Every column is read with GetString, so the queries must return text columns. Columns are
      // joined with " - ", and the leading separator is removed below.
      string S = "";
      for (int I = 0; I < Result.FieldCount; I++)
      {
        S = S + " - " + HighLight(SearchedWords, Result.IsDBNull(I) ? null : Result.GetString(I));
      }
      if (S.Length > 0)
        HTMLOut.AppendLine(S.Substring(3));
    }

    /// <summary>
    /// Retourne le texte avec la mise en évidence des mots
    /// </summary>
    /// <param name="SearchedWords">Mot recherché</param>
    /// <param name="Text">Texte du résultat à traiter</param>
    public string HighLight(Dictionary<string, bool> SearchedWords, string Text)
    {
      // Empty keys are skipped, because an empty alternative would match at every position.
      List<string> Patterns = new List<string>();
      foreach (string L in SearchedWords.Keys)
      {
        if (L.Length > 0)
          Patterns.Add(Regex.Escape(L));
      }
      // Text is HTML-encoded on every path, and matched words are also shown in lower case.
      if (Text == null || Patterns.Count == 0)
        return WebUtility.HtmlEncode(Text);
      StringBuilder Out = new StringBuilder();
      int Pos = 0;
      // Phrases and words are combined into one alternation and found case-insensitively. Matches
      // do not overlap, and earlier patterns win at the same position.
      foreach (Match M in Regex.Matches(Text, string.Join("|", Patterns), RegexOptions.IgnoreCase))
      {
        Out.Append(WebUtility.HtmlEncode(Text.Substring(Pos, M.Index - Pos)));
        Out.Append("<span class=\"hl\">").Append(WebUtility.HtmlEncode(M.Value.ToLower())).Append("</span>");
        Pos = M.Index + M.Length;
      }
      Out.Append(WebUtility.HtmlEncode(Text.Substring(Pos)));
      return Out.ToString();
    }

    /// <summary>
    /// Effectue la recherche 
    /// </summary>
    /// <param name="Text">Tous les mots clefs</param>
    public void DoSearch(string Text)
    {
      Dictionary<string, bool> Searched;
      Regex RegExp;
      StringBuilder S;

      Searched = new Dictionary<string, bool>();
      // Quoted groups are taken first and removed from the text, so their words are not searched a
      // second time one by one. An unclosed quote is left as part of a plain word.
      RegExp = new Regex("\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
      // Mots avec séparateurs
      Text = Text.ToLower();
      foreach (Match Key in RegExp.Matches(Text))
      {
        string Key2 = Key.Value;
        // "\"\"" has length 2 and is kept as is, with its quotes, as a key.
        if (Key2.Length > 2)
          Key2 = Key2.Substring(1, Key2.Length - 2);
        if (!Searched.ContainsKey(Key2))
          Searched.Add(Key2, true);
        Text = Text.Replace(Key.Value, "");
      }
      // Maintenant les mots
      foreach (string MX in Text.Split(' '))
      {
        string MX2 = MX.Trim();
        if (MX2.Length > 0 && !Searched.ContainsKey(MX2))
          Searched.Add(MX2, false);
      }
      // Passage à la recherche
      string QueryFULL = "";
      foreach (SQLSelectQuery Query in GetSqlQueries())
      {
        // This changes the query objects returned by GetSqlQueries. Each SELECT is then joined
        // with UNION, so all of them must return the same columns.
        string WordsWhere = AddWhere(GetSqlSearchFields(Query), Searched);
        if (WordsWhere.Length > 0)
        {
          if (Query.WhereClause.Length > 0) Query.WhereClause = Query.WhereClause + " AND ";
          Query.WhereClause = Query.WhereClause + WordsWhere;
        }
        if (QueryFULL.Length > 0) QueryFULL = QueryFULL + " UNION ";
        QueryFULL = QueryFULL + Query.Query;
      }
      // Lecture des résultats
      SQLReader R = new SQLReader(QueryFULL);
      R.Title = LoadResources.LoadPack.Translate("Recherche en cours...");
      R.ContextData = Searched;
      R.DatasTraitment += new SQLReader.DataTraitmentEventHandler(Search_DatasReady);
      R.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Search_TraitmentComplete);
      S = new StringBuilder();
      S.AppendLine("<html>");
      S.AppendLine("<style>");
      GetCSS(S);
      S.AppendLine("</style>");
      S.AppendLine("<body>");
      S.AppendLine("<ul>");
      // Slot layout: [0] the HTML builder, [1] the remaining answer count, [2] the row-striping
      // flag. Search_DatasReady and Search_TraitmentComplete depend on this order.
      R.ContextReturnData = new object[] { S, this._maxAnswer, false };
      R.BeginExecute(this.FindForm(), new object[0]);
    }
    #endregion

    #region Events
    private void vTextBox1_PressTabKey(object sender, VegaControl.VTextBox.EventArgTab e)
    {
      // Searches only when the text has changed since the last Tab, so repeated Tabs do not run
      // the query again.
      if (this._LastSearch != this.vTextBox1.Text)
      {
        this.DoSearch(this.vTextBox1.Text);
        this._LastSearch = this.vTextBox1.Text;
      }
    }

    private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
    {
      // Setting DocumentText navigates to about:blank and must be allowed through. Any other link
      // is cancelled and its path is handed to the host.
      if (e.Url.ToString() != "about:blank")
      {
        e.Cancel = true;
        if (WantToSeeNo != null)
          WantToSeeNo(this, e.Url.AbsolutePath);
      }
    }
    #endregion
  }

}
