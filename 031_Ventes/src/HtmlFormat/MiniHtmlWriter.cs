/*
 * Accumulates HTML as a list of strings. Each tag method appends one opening or closing tag to the
 * body list, and callers pair Table/TableFin, Tr/TrFin, Th/ThFin and Td/TdFin themselves, since
 * nothing tracks nesting. Text goes in through AddBody and its variants and is trimmed first. A
 * caller then takes either the body lines alone with GenerationBody, or a whole page from
 * StreamHtml or GenerationHtml. The page wraps the body in a head that holds the blink script, the
 * title and the style rules. The style list starts as CSSVente's rules, built from the current
 * user's theme, and can be extended through the CSS property.
 */
using System.Text;
using System.Collections.Generic;

namespace Ventes.HtmlFormat
{
    class MiniHtmlWriter
    {
        #region Blink
        /// <summary>
        /// <script type="text/javascript">
        /// <!--
        /// /*
        /// * Le code suivant va apprendre la balise blink à IE
        /// */
        /// if ( document.all )
        /// {
        ///     function blink_show()
        ///     {
        ///         blink_tags  = document.all.tags('blink');
        ///         blink_count = blink_tags.length;
        ///         for ( i = 0; i &lt; blink_count; i++ )
        ///         {
        ///             blink_tags[i].style.visibility = 'visible';
        ///         }
        /// 
        ///         window.setTimeout( 'blink_hide()', 700 );
        ///     }
        /// 
        ///     function blink_hide()
        ///     {
        ///         blink_tags  = document.all.tags('blink');
        ///         blink_count = blink_tags.length;
        ///         for ( i = 0; i &lt;blink_count; i++ )
        ///         {
        ///             blink_tags[i].style.visibility = 'hidden';
        ///         }
        /// 
        ///         window.setTimeout( 'blink_show()', 250 );
        ///     }
        /// 
        ///     window.onload = blink_show;
        /// }
        /// -->
        /// </script>
        /// </summary>
        private string[] _Blink =
        {
        "<script type=\"text/javascript\">"
        ,"<!--"
        ,"/*"
        ,"* Le code suivant va apprendre la balise blink à IE" 
        ,"*/"
        ,"if ( document.all )"
        ,"{"
        ,"	function blink_show()"
        ,"	{"
        ,"		blink_tags  = document.all.tags('blink');"
        ,"		blink_count = blink_tags.length;"
        ,"		for ( i = 0; i < blink_count; i++ )"
        ,"		{"
        ,"			blink_tags[i].style.visibility = 'visible';"
        ,"		}"
        ,""
        ,"		window.setTimeout( 'blink_hide()', 700 );"
        ,"	}"
        ,""
        ,"	function blink_hide()"
        ,"	{"
        ,"		blink_tags  = document.all.tags('blink');"
        ,"		blink_count = blink_tags.length;"
        ,"		for ( i = 0; i < blink_count; i++ )"
        ,"		{"
        ,"			blink_tags[i].style.visibility = 'hidden';"
        ,"		}"
        ,""
        ,"		window.setTimeout( 'blink_show()', 250 );"
        ,"	}"
        ,""
        ,"	window.onload = blink_show;"
        ,"}"
        ,"-->"
        ,"</script>"
};
        #endregion
        #region Propriétés
        /// <summary>
        /// Returns the live list, so rules added through it appear in StreamHtml's style block.
        /// </summary>
        public List<string> CSS
        {
            get { return _CSS; }
        }

        /// <summary>
        /// Written into &lt;title&gt; as it stands; defaults to the empty string.
        /// </summary>
        public string Titre
        {
            get { return _Titre; }
            set { _Titre = value; }
        }

        /// <summary>
        /// The live list of body lines, which is also what GenerationBody returns.
        /// </summary>
        public List<string> Body
        {
            get { return _Body; }
        }
        #endregion

        #region Fonction
        /// <summary>
        /// Behaves the same as AddBody: it trims and appends. Only the exact empty string is
        /// skipped. Whitespace-only text passes that check and is added as an empty entry after
        /// trimming.
        /// </summary>
        public void AddBalise(string chaine)
        {
            if (chaine != "")
            {
                _Body.Add(chaine.Trim());
            }
        }
        public void AddBody(string chaine)
        {
            if (chaine != "")
            {
                _Body.Add(chaine.Trim());
            }
        }

        /// <summary>
        /// Appends &lt;br/&gt; after the trimmed text. Empty input adds nothing, not even the
        /// break.
        /// </summary>
        public void AddBodyLn(string chaine)
        {
            if (chaine != "")
            {
                _Body.Add(chaine.Trim() + "<br/>");
            }
        }



        /// <summary>
        /// Lays out a full page in a fixed order: html, then head with the blink script lines, the
        /// title and a style block with each CSS entry, then body with each body line. Every entry
        /// goes on its own line through AppendLine.
        /// </summary>
        public StringBuilder StreamHtml()
        {
            StringBuilder HTML = new StringBuilder();

            HTML.AppendLine("<html>");
            HTML.AppendLine("<head>");
            foreach (string Blink in _Blink)
            {
                HTML.AppendLine(Blink);
            }
            HTML.AppendLine(string.Format("<title>{0}</title>", _Titre));

            HTML.AppendLine("<style type =\"text/css\">");
            foreach (string Css in _CSS)
            {
                HTML.AppendLine(Css);
            }
            HTML.AppendLine("</style>");
            HTML.AppendLine("</head>");
            HTML.AppendLine("<body>");
            foreach (string Body in _Body)
            {
                HTML.AppendLine(Body);
            }
            HTML.AppendLine("</body>");
            HTML.AppendLine("</html>");

            return HTML;
        }

        public string GenerationHtml()
        {
            StringBuilder HTML = this.StreamHtml();

            // ToString(0, Length) returns the whole builder, the same as ToString().
            return HTML.ToString(0, HTML.Length);
        }

        /// <summary>
        /// Returns the body list itself, so anything later appended to this writer also shows up in
        /// the returned list.
        /// </summary>
        public List<string> GenerationBody()
        {
            return Body;
        }

        /// <summary>
        /// Static and rebuilt on every call. It reads the th background, th text and border colours
        /// from the current user's theme through CouleurToHtml. Rules are split into one
        /// declaration per string and only form valid CSS once StreamHtml writes them one after
        /// another.
        /// </summary>
        public static List<string> CSSVente()
        {
            return new List<string>
                {

        "th{"
        ,"width: 40%;"
        ,"vertical-align: text-top;"
        ,"text-align: left;"
        ,"font-family: verdana;"
        ,"font-variant: small-caps;font-size: smaller;"
        ,"padding: 1px 1em;"
        ,"font-weight: bold;"
        ,"margin: 0;"
        , string.Format("background-color: {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurFondTitreHtml))
        ,string.Format("color: {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurEcritureTitreHtml))
        ,string.Format("border: 1px solid {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurBordureHtml))
        , " }"

        ,"td{"
        ,"font-family: arial;"
        ,"font-size: smaller;"
        ,"border-style: outset;"
        ,"border-width: thin;"
        ,"padding: 1px 1em;"
        ,"margin: 0;"
        ,"background-color:White;"
        ,string.Format("border: 1px solid {0};",TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurBordureHtml))
        ,"}"

        ,"body"
        ,"{"
        ,"background-color:Transparent;"
        ,"margin: 0;"
        ,"/*background-image: url(VWBwhite.bmp);*/"
        ,"background-repeat:repeat;"
        ,""
        ,"}"
        ,""
        ,"#identifiant"
        ,"{"
        ,"font-variant: small-caps;"
        ,"}"
        ,"#adresse"
        ,"{"
        ,"font-style: italic;"
        ,"}"
        ,"table"
        ,"{"
        ,"width: 100%;"
        ,"border-collapse: collapse;"
        ,"margin:0;"
        ,"margin-bottom: 4px;"
        ,"background-color:Transparent;"
        ,"}"
        ,"a"
        ,"{"
        ,"text-decoration : none;"
        ,"}"
        ,"a:hover"
        ,"{"
        ,"text-decoration : underline;"
        ,"}"};
        }

        /// <summary>
        /// Each tag method appends one fixed tag; no list of open elements is kept.
        /// </summary>
        public void Table()
        {
            _Body.Add("<table>");
        }

        public void TableFin()
        {
            _Body.Add("</table>");
        }

        public void Tr()
        {
            _Body.Add("<tr>");
        }

        public void TrFin()
        {
            _Body.Add("</tr>");
        }

        public void Th()
        {
            _Body.Add("<th>");
        }
        public void ThFin()
        {
            _Body.Add("</th>");
        }

        public void Td()
        {
            _Body.Add("<td>");
        }

        /// <summary>
        /// Writes an id attribute despite the parameter name; TdClass is the variant that writes
        /// class. Both lower-case the name, so Td("Total") gives &lt;td id="total"&gt;.
        /// </summary>
        public void Td(string Class)
        {
            _Body.Add(string.Format("<td id=\"{0}\">", Class.ToLower()));
        }

        public void TdClass(string Class)
        {
            _Body.Add(string.Format("<td class=\"{0}\">", Class.ToLower()));
        }

        /// <summary>
        /// The format places the count first: TdClass("Total", 2) gives &lt;td colspan="2"
        /// class="total"&gt;.
        /// </summary>
        public void TdClass(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<td colspan=\"{1}\" class=\"{0}\">", Class.ToLower(), NBColonne));
        }

        public void Td(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<td colspan=\"{1}\" id=\"{0}\">", Class.ToLower(), NBColonne));
        }

        public void TdFin()
        {
            _Body.Add("</td>");
        }

        /// <summary>
        /// Like Td(string), these internal Th overloads write an id, while the ThClass ones write a
        /// class.
        /// </summary>
        internal void Th(string Class)
        {
            _Body.Add(string.Format("<th id=\"{0}\">", Class.ToLower()));
        }

        internal void ThClass(string Class)
        {
            _Body.Add(string.Format("<th class=\"{0}\">", Class.ToLower()));
        }

        internal void ThClass(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<th colspan=\"{1}\" class=\"{0}\">", Class.ToLower(), NBColonne));
        }
        /// <summary>
        /// Lower-cases both the class and the id: ThClass("Titre", "idCredit", 3) gives &lt;th
        /// colspan="3" class ="titre" id="idcredit"&gt;.
        /// </summary>
        internal void ThClass(string Class, string Id, int NBColonne)
        {
            _Body.Add(string.Format("<th colspan=\"{1}\" class =\"{0}\" id=\"{2}\">", Class.ToLower(), NBColonne, Id.ToLower()));
        }
        internal void Th(string Class, int NBColonne)
        {
            _Body.Add(string.Format("<th colspan=\"{1}\" id=\"{0}\">", Class.ToLower(), NBColonne));
        }

        /// <summary>
        /// Parameter order selects rowspan: Th(2, "Nom") gives &lt;th rowspan="2" id="nom"&gt;,
        /// whereas Th("Nom", 2) gives a colspan.
        /// </summary>
        internal void Th(int NBligne, string Class)
        {
            _Body.Add(string.Format("<th rowspan=\"{1}\" id=\"{0}\">", Class.ToLower(), NBligne));
        }
        #endregion

        #region Champ MiniHtmlWriter
        /// <summary>
        /// Each writer gets a fresh rule list from CSSVente when it is constructed, so the current
        /// user's theme is read once per instance.
        /// </summary>
        private List<string> _CSS = MiniHtmlWriter.CSSVente();
        private string _Titre = "";
        private List<string> _Body = new List<string>();
        #endregion
    }
}
