/*
 * A numeric up-down that takes its decimal places and its allowed range from a column described by
 * a FileSchema. Each property setter (Negatif, AutoIntervale, FileSchema, Champs) calls
 * FixRestriction again, and so does the schema's ChangementDeLaTable event. FixRestriction looks
 * up the column's DescriptionChamp from the schema's table info and maps its TypeChamp and Taille
 * to DecimalPlaces, Minimum and Maximum. Column types that are not numeric raise an exception.
 * With no schema or no column name, the control falls back to the full decimal range.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Parametre;
using LoadResources;
using VegaControl;
using DalvaFen;
using RepMetier;

namespace LienSGBDM.UIs
{
    public class SchemaNumericUpDown : VegaControl.VNumericUpDown
    {

        /// <summary>
        /// When false, an automatic range starts at zero; when true, it extends to the negative
        /// bound that mirrors the type's maximum.
        /// </summary>
        private bool _Negatif;

        [Description("Retourne ou definit si les négatifs font partie de l'interval de saisie des nombres")]
        [Category("Comportement")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool Negatif
        {
            get { return _Negatif; }
            set
            {
                _Negatif = value;
                FixRestriction();
            }
        }

        /// <summary>
        /// While true, FixRestriction owns the range and the public Minimum and Maximum setters do
        /// nothing.
        /// </summary>
        private bool _AutoIntervale = true;

        [Description("Retourne ou définit si l'interval de saisie des nombres est calculé automatiquement")]
        [Category("Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AutoIntervale
        {
            get { return _AutoIntervale; }
            set
            {
                _AutoIntervale = value;
                FixRestriction();
            }
        }

        [Description("Maximum")]
        [Category("Données")]
        [Browsable(true)]
        [DefaultValue(typeof(decimal), "100")]
        public override decimal Maximum
        {
            get
            {
                return base.Maximum;
            }
            set
            {
                if (!_AutoIntervale) base.Maximum = value;
            }
        }

        [Description("Minimum")]
        [Category("Données")]
        [Browsable(true)]
        [DefaultValue(typeof(decimal), "0")]
        public override decimal Minimum
        {
            get
            {
                return base.Minimum;
            }
            set
            {
                if (!_AutoIntervale) base.Minimum = value;
            }
        }

        /// <summary>
        /// The schema that supplies InfoTable; its table-change event makes the control recompute
        /// its limits.
        /// </summary>
        private FileSchema _FileSchema;

        [Description("Retourne ou définit le FileSchema associé à SchemaTextBox")]
        [Category("Table")]
        [Browsable(true)]
        [DefaultValue(null)]
        public FileSchema FileSchema
        {
            get { return _FileSchema; }
            set
            {
                _FileSchema = value;
                // A null schema is stored without subscribing, and FixRestriction then applies the
                // unrestricted fallback.
                if (_FileSchema != null)
                    _FileSchema.ChangementDeLaTable += new EventHandler(_FileSchema_ChangementDeLaTable);
                FixRestriction();
            }
        }

        /// <summary>
        /// Stored in lower case; only the part after the last dot is used for the column lookup.
        /// </summary>
        private string _Champs = "";

        [Description("Retourne ou définit le champ de la table SQL utilisé")]
        [Category("Table")]
        [Browsable(true)]
        [DefaultValue("")]
        public string Champs
        {
            get { return _Champs; }
            set
            {
                _Champs = value.ToLower();
                FixRestriction();
            }
        }

        /// <summary>
        /// Filled in by FixRestriction from the schema; stays null until a schema and a column name
        /// have both been resolved.
        /// </summary>
        private DescriptionChamp _DescriptionChamp;

        public DescriptionChamp DescriptionChamp
        {
            get { return _DescriptionChamp; }
        }

        public SchemaNumericUpDown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing is recomputed while Params.DesignMode is set, so limits set at design time stay
        /// as they are until run time.
        /// </summary>
        private void FixRestriction()
        {
            if (!Parametre.Params.DesignMode)
            {
                if ((_FileSchema != null) && (_Champs != ""))
                {
                    // A schema whose table info is not loaded yet leaves the current limits
                    // unchanged; the table-change event triggers a later recompute.
                    if (_FileSchema.InfoTable == null) return;

                    // For example, Champs "Client.Montant" is stored as "client.montant", and the
                    // lookup uses "montant".
                    String[] tbl = _Champs.Split(new Char[] { '.' });
                    _DescriptionChamp = ((TChamps<DescriptionChamp>)_FileSchema.InfoTable.Champs).ReturnObject(tbl[tbl.Length - 1]);

                    if (_DescriptionChamp == null)
                        throw new logger.FENBEZO_Exception(16777219, new object[] { LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}", _FileSchema.InfoTable.Table, _Champs) });

                    // A Taille of -1 is rejected by the else branch below as an unsupported type.
                    if (_DescriptionChamp.Taille != -1)
                    {
                        switch (_DescriptionChamp.TypeChamp.ToLower())
                        {
                            case "bpchar":
                            case "varchar":
                            case "char":
                                throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaNumericUpDown, utilisez SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
                            case "date":
                                throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
                            case "int2":
                            case "int4":
                            case "int8":
                                // Integer columns never show decimals; Taille gives the byte
                                // width, and the bounds are those of the signed 16-, 32- or 64-bit
                                // integer.
                                DecimalPlaces = 0;

                                // With AutoIntervale false, only DecimalPlaces changes and the
                                // range set by the caller is kept.
                                if (_AutoIntervale)
                                {
                                    switch ((int)_DescriptionChamp.Taille)
                                    {
                                        case 2: base.Maximum = 32767; break;
                                        case 4: base.Maximum = 2147483647; break;
                                        case 8: base.Maximum = 9223372036854775807; break;
                                        default: throw new Exception(String.Format("Les valeurs entières de taille {0} ne sont pas prises en compte", _DescriptionChamp.Taille));
                                    }

                                    if (!_Negatif) base.Minimum = 0;
                                    else
                                    {
                                        switch ((int)_DescriptionChamp.Taille)
                                        {
                                            case 2: base.Minimum = -32768; break;
                                            case 4: base.Minimum = -2147483648; break;
                                            case 8: base.Minimum = -9223372036854775808; break;
                                            default: throw new Exception(String.Format("Les valeurs entière de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                        }

                                    }
                                }
                                break;
                            case "numeric":
                                // The scale is taken from the fractional part of Taille times 100.
                                // For example, Taille 10.02 gives a fraction of 0.02, which yields
                                // 2 decimal places.
                                DecimalPlaces = (int)(((_DescriptionChamp.Taille - Math.Truncate(_DescriptionChamp.Taille)) * 100M));

                                Decimal dec = _DescriptionChamp.Taille - DecimalPlaces;

                                // A computed scale of exactly 4 is replaced by the current user's
                                // configured decimal count.
                                if (DecimalPlaces == 4) DecimalPlaces = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;

                                if (_AutoIntervale)
                                {
                                    // The bound is built as a string of nines with the computed
                                    // number of integer and decimal digits. The negative bound,
                                    // when allowed, is the exact mirror of it.
                                    base.Maximum = GenerationMaxDecimal((int)dec, DecimalPlaces);

                                    if (!_Negatif) base.Minimum = 0M;
                                    else base.Minimum = -1 * GenerationMaxDecimal((int)dec, DecimalPlaces);
                                }

                                break;
                            case "float8":
                            case "float4":
                            case "float16":
                                // Float columns use the user's decimal setting and the full
                                // decimal range; Taille only decides which sizes are accepted (4,
                                // 6 or 8), and any other size throws.
                                DecimalPlaces = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;

                                if (_AutoIntervale)
                                {
                                    switch ((int)_DescriptionChamp.Taille)
                                    {
                                        case 4: base.Maximum = decimal.MaxValue; break;
                                        case 6:
                                        case 8: base.Maximum = decimal.MaxValue; break;
                                        default: throw new Exception(String.Format("Les flottante entière de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                    }

                                    if (!_Negatif) base.Minimum = 0.0M;
                                    else
                                    {
                                        switch ((int)_DescriptionChamp.Taille)
                                        {
                                            case 4: base.Minimum = decimal.MinValue; break;
                                            case 6:
                                            case 8: base.Minimum = decimal.MinValue; break;
                                            default: throw new Exception(String.Format("Les valeurs flottante de taille {0} ne sont pas prise en compte", _DescriptionChamp.Taille));
                                        }
                                    }
                                }
                                break;
                            default:
                                throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));

                        }
                    }
                    else
                        throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
                }
                else
                {
                    // Fallback with no schema or no column: the user's decimal places and no range
                    // restriction.
                    DecimalPlaces = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
                    base.Minimum = decimal.MinValue;
                    base.Maximum = decimal.MaxValue;
                }
            }
        }

        /// <summary>
        /// Builds the largest value with PEntier integer digits and PDecimal decimal digits. For
        /// example, (3, 2) gives "999" plus the culture's currency decimal separator plus "99",
        /// which is 999.99. Any conversion failure returns decimal.MaxValue, so the control still
        /// gets an upper bound.
        /// </summary>
        private decimal GenerationMaxDecimal(int PEntier, int PDecimal)
        {
            string vresultat = "";
            for (int i = 0; i < PEntier; i++) vresultat += "9";
            // The separator comes from LoadPack.CurrentCulture, so the string matches that
            // culture's number format.
            vresultat += LoadPack.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            for (int i = 0; i < PDecimal; i++) vresultat += "9";
            try
            {
                return Convert.ToDecimal(vresultat);
            }
            catch
            {
                return decimal.MaxValue;
            }
        }

        /// <summary>
        /// Recomputes the limits whenever the linked schema reports a table change, so the range
        /// follows the new column description.
        /// </summary>
        private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
        {
            FixRestriction();
        }

        #region Designer
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
