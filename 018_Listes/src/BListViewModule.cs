/*
 * Holds one list cell's raw value (donnee), an appearance number and a Tag that may hold a
 * CheckState, and turns values into display text. The static formatText picks a rendering from a
 * ColumnCasing: case changes for strings, culture-based date and time formats, BListView numeric,
 * money and percent helpers, a column's procStyle delegate, or translated Oui/Non. The two
 * instance overloads wrap a column in a ColonneTri and pass the column's FormatChamp and the
 * stored donnee to the static method. Every typed property writes the same donnee field, so the
 * last setter used wins, and each getter returns a default when the stored type does not match.
 */
using System;
using System.Windows.Forms;
using logger;
using LoadResources;
using TemplateObjet.API;
using DalvaFen;

namespace Listes
{
	public struct BListViewModule
	{
		/// <summary>
		/// Raw cell value shared by all typed properties; it may be null, DBNull or, for procedure
		/// columns, an object array.
		/// </summary>
		public object donnee;
		public int Apparence;
		/// <summary>
		/// Cette propriété peut contenir la valeur de 
		/// BCheckBox.Check
		/// </summary>
		public Object Tag;

		/// <summary>
		/// Wraps the header so the static formatter can read its FormatChamp, procStyle and
		/// CheckBox flag.
		/// </summary>
		public string formatText(Listes.BColumnHeader Column)
		{
			return this.formatText(new Listes.BListView.myReverserClass.ColonneTri(Column));
		}
		public string formatText(Listes.BListView.myReverserClass.ColonneTri Column)
		{
			return formatText(Column.FormatChamp, this.donnee, Column);
		}
		/// <summary>
		/// A null or DBNull value gives "". Column defaults to null, but the procedure and checkbox
		/// cases read it, so callers using those casings must pass one. Any exception raised inside
		/// the switch is logged as a warning and shown as the translated "Err." instead of
		/// propagating.
		/// </summary>
		public static string formatText(DalvaFen.ColumnCasing ColumnCasing, Object champ, Listes.BListView.myReverserClass.ColonneTri Column = null)
		{
			String value = "";
			if ((champ != null) && (champ != DBNull.Value))
			{
				try
				{
					switch (ColumnCasing)
					{
						case DalvaFen.ColumnCasing.Minuscule:
							// Text casings format only strings; any other value, such as an int
							// under Majuscule, leaves the cell empty.
							if (champ is string)
								value = ((string)(champ)).ToLower();
							break;
						case DalvaFen.ColumnCasing.Majuscule:
							if (champ is string)
								value = ((string)(champ)).ToUpper();
							break;
						case DalvaFen.ColumnCasing.Casse:
							if (champ is string)
								value = TemplateObjet.API.FormatString.Style((string)champ);
							break;
						case DalvaFen.ColumnCasing.CaseEtPrenom:
							if (champ is string)
								value = TemplateObjet.API.FormatString.StylePrenom((string)champ);
							break;

						case DalvaFen.ColumnCasing.Secondes:
							// The value is read as whole seconds, so 90 becomes a 90-second
							// TimeSpan; a value that cannot be converted to an int throws and is
							// caught below as "Err.".
							value = LoadPack.FormatDuration(TimeSpan.FromSeconds(Convert.ToInt32(champ)));
							break;

						case DalvaFen.ColumnCasing.DateTime:
							if (champ is DateTime)
							{
								// An unset date (DateTime.MinValue) is shown empty; any other
								// date is displayed.
								if ((DateTime)champ == DateTime.MinValue)
								{
									value = "";
								}
								else
								{
									// "{0:d}" is the culture's short date pattern.
									value = String.Format(LoadPack.CurrentCulture, "{0:d}", (DateTime)champ).Trim();
								}
							}
							else
								value = "";
							break;

						case DalvaFen.ColumnCasing.Date:
							value = BListView.ReturnDate(champ);
							break;

						case DalvaFen.ColumnCasing.DateHeure:
							// The direct cast throws for a value that is not a DateTime, which the
							// outer handler shows as "Err."; unlike the DateTime case, MinValue is
							// printed rather than blanked.
							value = String.Format(LoadPack.CurrentCulture, "{0:d} {0:T}", (DateTime)champ);
							break;

						case DalvaFen.ColumnCasing.DateTimeLocal:
							// ToLocalTime treats a value of Unspecified kind as UTC before
							// converting it.
							value = String.Format(LoadPack.CurrentCulture, "{0:d} {0:T}", ((DateTime)champ).ToLocalTime());
							break;

						case DalvaFen.ColumnCasing.Heure:
							value = String.Format(LoadPack.CurrentCulture, "{0:T}", (DateTime)champ);
							break;


						case DalvaFen.ColumnCasing.Entier:
							value = BListView.ReturnEntier(champ);
							break;

						case DalvaFen.ColumnCasing.Double:
							value = BListView.ReturnDouble(champ);
							break;

						case DalvaFen.ColumnCasing.EntierSI0:
							value = BListView.ReturnEntier0(champ);
							break;

						case DalvaFen.ColumnCasing.DoubleSI0:
							value = BListView.ReturnDouble0(champ);
							break;

						case DalvaFen.ColumnCasing.MonetaireFrancFrancais:
							value = BListView.ReturnMonetaire(champ);
							break;

						case DalvaFen.ColumnCasing.Pourcentage:
							value = BListView.ReturnPourcentage(champ);
							break;

						// All five procedure casings go through the column's delegate, and the
						// cell stays "" when procStyle is null. A single value is wrapped in a
						// one-element array (5 becomes { 5 }), and the delegate's own errors are
						// caught here so that one failing cell shows "Err.".
						case DalvaFen.ColumnCasing.Procedure:
						case DalvaFen.ColumnCasing.DerramageProcedure:
						case DalvaFen.ColumnCasing.ProcedureDonnee:
						case DalvaFen.ColumnCasing.ProcedureObject:
						case DalvaFen.ColumnCasing.ProcedureMemo:
							{
								if (Column.procStyle != null)
								{
									if (champ is object[])
									{
										try
										{
											value = Column.procStyle(Parametre.CurrentUser.Params, Column, champ as object[]);
										}
										catch (Exception e)
										{
											value = LoadPack.Translate("Err.");
											ULog.AppLog.Warning(new FENBEZO_Exception(e, 33554574));
										}
									}
									else
									{
										try
										{
											value = Column.procStyle(Parametre.CurrentUser.Params, Column, new object[] { champ });
										}
										catch (Exception e)
										{
											value = LoadPack.Translate("Err.");
											ULog.AppLog.Warning(new FENBEZO_Exception(e, 33554574));
										}
									}
								}
							}
							break;

						case DalvaFen.ColumnCasing.MonetaireFrancOrigine:
						case DalvaFen.ColumnCasing.MonetaireAffiche:
							value = BListView.ReturnFormat(champ);
							break;
						case DalvaFen.ColumnCasing.CheckBox:
							{
								// A column that draws a checkbox shows no text; otherwise
								// Convert.ToBoolean picks the text, so "true" gives Oui and 0
								// gives Non.
								if (Column.CheckBox)
									value = "";
								else
								{
									if (Convert.ToBoolean(champ))
										value = LoadPack.Translate("Oui");
									else
										value = LoadPack.Translate("Non");
								}
							}
							break;

						// Any other casing falls back to the value's ToString.
						default:
							try
							{
								value = champ.ToString();
							}
							catch (Exception e)
							{
								value = LoadPack.Translate("Err.");
								ULog.AppLog.Warning(new FENBEZO_Exception(e, 33554574));
							}
							break;
					}
				}
				catch (Exception e)
				{
					value = LoadPack.Translate("Err.");
					ULog.AppLog.Warning(new FENBEZO_Exception(e, 16777226));
				}
			}
			return value;
		}

		/// <summary>
		/// Texte à afficher si le Donnee est textuel ou à convertir en ToString()
		/// </summary>
		public String Text
		{
			// Null reads back as ""; the setter stores the string itself, replacing any typed
			// value held before.
			get { if (this.donnee != null) return this.donnee.ToString(); return ""; }
			set { this.donnee = value; }
		}
		/// <summary>
		/// Retourne le donnee convertir en type date ou DateTime.MinValue si Donnee n'est pas la bonne valeur.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				// Returns DateTime.MinValue for anything that is not a DateTime, which the
				// DateTime casing then displays as empty.
				if (this.donnee is DateTime)
					return (DateTime)Donnee;
				return DateTime.MinValue;
			}
			set { this.donnee = value; }
		}
		/// <summary>
		/// Retourne le donnee convertir en type Int64 ou 0 si Donnee n'est pas la bonne valeur.
		/// </summary>
		public Int64 Int64
		{
			get
			{
				// Only int, long and short are widened; byte, decimal, double and any other type
				// read as 0.
				if (donnee is int || donnee is Int64 || donnee is short)
					return Convert.ToInt64(Donnee);
				return 0;
			}
			set { this.donnee = value; }
		}
		/// <summary>
		/// Retourne le donnee convertir en type double ou 0 si Donnee n'est pas la bonne valeur.
		/// </summary>
		public double Double
		{
			get
			{
				// Only a boxed double is returned; a float or an int reads as 0.
				if (this.donnee is double)
					return (double)donnee;
				return 0;
			}
			set { this.donnee = value; }
		}
		/// <summary>
		/// Retourne le donnee convertir en type decimal ou 0 si Donnee n'est pas la bonne valeur.
		/// </summary>
		public decimal Decimal
		{
			get
			{
				if (this.donnee is decimal)
					return (decimal)donnee;
				// Other types go through Convert.ToDecimal, so a null reads as 0 and a numeric
				// string is parsed with the current culture; any conversion failure yields 0.
				try
				{
					return Convert.ToDecimal(donnee);
				}
				catch
				{
					return 0;
				}
			}
			set { this.donnee = value; }
		}
		/// <summary>
		/// Affecte et renvoi une donnée
		/// </summary>
		public object Donnee
		{
			get
			{
				// Callers never get null from this property; an empty donnee reads as "".
				if (this.donnee != null)
					return this.donnee;
				return "";
			}
			set { this.donnee = value; }
		}
		public Object[] Donnees
		{
			// Null when the stored value is not an object array.
			get { return this.donnee as Object[]; }
			set { this.donnee = value; }
		}
		public System.Windows.Forms.CheckState Check
		{
			get
			{
				// Any Tag that is not a CheckState, including null, reads as Unchecked.
				if (Tag is System.Windows.Forms.CheckState)
					return (System.Windows.Forms.CheckState)this.Tag;
				return System.Windows.Forms.CheckState.Unchecked;
			}
			set { this.Tag = value; }
		}
		public BListViewModule(object donnee)
		{
			this.donnee = donnee;
			this.Apparence = 0;
			this.Tag = null;
		}
		public BListViewModule(object donnee, Int32 apparance)
		{
			this.Apparence = apparance;
			this.donnee = donnee;
			this.Tag = null;
		}
	}
}
