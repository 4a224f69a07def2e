/*
 * Prints loyalty cards through PrintDocument, one card per page. The constructor reads the user
 * parameters once: page setup, the unit flag, the printer name, and the visibility, font and
 * rectangle of four text blocks (name, validity, warning and card code). SetData supplies the
 * cards. OnBeginPrint rewinds the index, and each OnPrintPage call draws the current card's blocks
 * in the chosen page unit and then advances. The unit flag is read here and again inside each
 * block, so block coordinates are scaled for the same PageUnit that is set when drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using TemplateObjet;
using TemplateObjet.API;
using LoadResources;
using System.Text;
using TemplateObjet.ParamsControl;

namespace EditionsSpec.RawPrinting
{
    /// <summary>
    /// Impression de carte de fidélité
    /// </summary>
    public class CarteFidelite : PrintDocument
    {
        /// <summary>
        /// Impression de Carte de fidélité
        /// </summary>
        /// <param name="UserParams">Parametres utilisateur</param>
        public CarteFidelite(IParamsValues UserParams)
        {
            DocumentName = LoadPack.Translate("Carte de fidélité");

            //Par défaut, la taille des cartes de fidélité présente des marges.
            DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            // With zero margins and OriginAtMargins false, block rectangles are measured from the
            // top-left of the printable area, not from a margin offset.
            OriginAtMargins = false;
            DefaultPageSettings.Landscape = true;

            //Les millimetres sont plus precis que les pouces.
            UseMM = UserParams.GetBool("cf-peeble-use-mm");

            // Each block reads keys made of its prefix plus show, font and pos, for example
            // cf-peeble-nom-pos.
            Nom.ReadFromParams(UserParams, "cf-peeble-nom-");
            Validite.ReadFromParams(UserParams, "cf-peeble-valid-");
            Avertissement.ReadFromParams(UserParams, "cf-peeble-avert-");
            CodeCarte.ReadFromParams(UserParams, "cf-peeble-codecarte-");

            //On prepare l'impression
            string printName = UserParams.GetString("cf-peeble-printer");
            // A null or empty printer name keeps the default printer from PrinterSettings.
            if (printName != null && printName != "")
                PrinterSettings.PrinterName = printName;
        }

        /// <summary>
        /// One positioned text block of the card. Nothing is drawn unless Show is set, and the text
        /// is centred horizontally and vertically inside Position with a black brush.
        /// </summary>
        class ParamsBloc
        {
            public bool Show;
            public Brush Couleur = Brushes.Black;
            public Font Police;
            public RectangleF Position;
            StringFormat _SF = new StringFormat();

            public ParamsBloc()
            {
                _SF.Alignment = StringAlignment.Center;
                _SF.LineAlignment = StringAlignment.Center;
            }

            public void ReadFromParams(IParamsValues UserParams, string paramName)
            {
                Show = UserParams.GetBool(paramName + "show");

                // Divisor applied to the stored coordinates: 1 keeps millimetres as entered, and
                // 1000 turns thousandths of an inch into inches, matching the Millimeter or Inch
                // PageUnit set in OnPrintPage. Example: pos 2000,500,3000,400 without mm gives a
                // rectangle at 2 by 0.5 inches, 3 inches wide and 0.4 high.
                float MillimetreToInch = 1f;
                bool useMM = UserParams.GetBool("cf-peeble-use-mm");
                if (!useMM)
                    MillimetreToInch = 1000f;

                Police = UserParams.GetFont(paramName + "font");
                try
                {
                    // pos holds x,y,width,height separated by commas. With fewer than four parts,
                    // Position keeps its previous value, and any exception while reading or
                    // converting is swallowed with the same result.
                    string[] pos = UserParams.GetString(paramName + "pos").Split(new char[] { ',' });
                    if (pos.Length > 3)
                        Position = new RectangleF(
                            Convert.ToSingle(pos[0]) / MillimetreToInch,
                            Convert.ToSingle(pos[1]) / MillimetreToInch,
                            Convert.ToSingle(pos[2]) / MillimetreToInch,
                            Convert.ToSingle(pos[3]) / MillimetreToInch);
                }
                catch {}
            }

            public void Draw(Graphics g, string value)
            {
                if (Show)
                {
                    g.DrawString(value, Police, Couleur, Position, _SF);
                }
            }
        }

        /// <summary>
        /// Les données de la carte à imprimer
        /// </summary>
        public class Data
        {
            /// <summary>
            /// Titre de Mr, Mme, Mlle etc
            /// </summary>
            public string Titre;
            /// <summary>
            /// Nom de famille
            /// </summary>
            public string Nom;
            /// <summary>
            /// Prenom du client
            /// </summary>
            public string Prenom;
            /// <summary>
            /// Code de la carte
            /// </summary>
            public string CodeCarte;

            /// <summary>
            /// Nom pour l'affichage sur la carte
            /// </summary>
            public string Fullname
            {
                // Trim is called on Titre, Prenom and Nom, so each must be non-null. Title and
                // surname are upper-cased, the first name goes through FormatString.StylePrenom,
                // and the three are joined by single spaces, so an empty part leaves a double
                // space.
                get
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Titre.Trim().ToUpper());
                    sb.Append(" ");
                    sb.Append(FormatString.StylePrenom(Prenom.Trim()));
                    sb.Append(" ");
                    sb.Append(Nom.Trim().ToUpper());
                    return sb.ToString();
                }
            }

            /// <summary>
            /// Date de validité de la carte
            /// </summary>
            public DateTime Validite = DateTime.MinValue;

            /// <summary>
            /// Constructeur
            /// </summary>
            public Data(string Titre, string Nom, string Prenom, string CodeCarte)
            {
                this.Titre = Titre;
                this.Nom = Nom;
                this.Prenom = Prenom;
                this.CodeCarte = CodeCarte;
            }

            /// <summary>
            /// The shorter constructor leaves Validite at DateTime.MinValue, which means no date,
            /// and OnPrintPage then skips the validity block.
            /// </summary>
            public Data(string Titre, string Nom, string Prenom, string CodeCarte, DateTime Validite)
                : this(Titre, Nom, Prenom, CodeCarte)
            {
                this.Validite = Validite;
            }
        }

        bool UseMM = true;
        readonly ParamsBloc Nom = new ParamsBloc();
        readonly ParamsBloc Validite = new ParamsBloc();
        readonly ParamsBloc Avertissement = new ParamsBloc();
        readonly ParamsBloc CodeCarte = new ParamsBloc();

        /// <summary>
        /// Les données à imprimer
        /// </summary>
        Data[] _Datas = new Data[0];

        /// <summary>
        /// Ajout des datas a imprimer
        /// </summary>
        public void SetData(params Data[] cartes)
        {
            // The array is kept as given, not copied. Calling with no arguments gives an empty
            // array, so the next print draws no card.
            _Datas = cartes;
        }

        /// <summary>
        /// Index de la carte courante
        /// </summary>
        int _CurrentIndex = 0;

        /// <summary>
        /// Overrides
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // Reset so that printing the same document again starts from the first card.
            _CurrentIndex = 0;
            base.OnBeginPrint(e);
        }

        /// <summary>
        /// On print
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // No card left to print: nothing is drawn and printing stops with this page.
            if (_CurrentIndex >= _Datas.Length)
            {
                e.HasMorePages = false;
                return;
            }

            Graphics g = e.Graphics;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The unit must match the divisor chosen in ParamsBloc.ReadFromParams from the same
            // cf-peeble-use-mm key.
            if (UseMM)
                g.PageUnit = GraphicsUnit.Millimeter;
            else
                g.PageUnit = GraphicsUnit.Inch;

            Data d = _Datas[_CurrentIndex];
            Nom.Draw(g, d.Fullname);
            Avertissement.Draw(g, LoadPack.Translate("Cette carte est réservée à :"));
            CodeCarte.Draw(g, Ean13.FormatEan(d.CodeCarte));
            // Only a date later than DateTime.MinValue is printed, using the short date pattern of
            // LoadPack.CurrentCulture.
            if (d.Validite > DateTime.MinValue)
                Validite.Draw(g, LoadPack.Translate("Carte valable jusqu'au : ") + d.Validite.ToString("d", LoadPack.CurrentCulture));

            _CurrentIndex++;

            // One card per page: with 3 cards, calls 1 and 2 request another page, and call 3
            // leaves _CurrentIndex at 3 and ends the job.
            if (_CurrentIndex < _Datas.Length)
            {
                e.HasMorePages = true;
                return;
            }

            e.HasMorePages = false;
        }

    }
}
