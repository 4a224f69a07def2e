using DalvaFen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using TemplateObjet.ParamsControl;
using VReport.Constantes;

namespace ManagedReports.Elements
{
	[Serializable()]
	[XmlInclude(typeof(LoadResources.LocalizableString))]
	public class EMOperationElement: EMElement, IEMExportable
	{
		/// <summary>
		/// Indique que si l'un des éléments est NULL alors le résultat est NULL.
		/// </summary>
		public bool FormulaHandleNull = false;

		/// <summary>
		/// Retourne une version utilisable de la formule : Les éléments ({UID-de-l-elements}/ModeAgregat) y sont remplacés par des textes["Texte1"].ToString() ou des nombre["Nombre1"].ToString() pour pouvoir s'executer dans le bon langage.
		/// </summary>
		public string ExecutableFormula
		{
			get
			{
				return _ExecutableFormula;
			}
		}

		/// <summary>
		/// Retourne les différents éléments depuis lesquelles nous construisons notre formule
		/// </summary>
		/// 
		public EMOperationComposante[] PrimaryData
		{
			get { return _Datas; }
		}

		public override string[] Tables
		{
			get
			{
				List<string> result = new List<string>();

				foreach (EMOperationComposante item in _Datas)
				{
					result.AddRange(item.SqlElement.Tables);
				}

				return result.ToArray();
			}
		}

		public override EMSQLField[] SqlFields
		{
			get
			{
				List<EMSQLField> result = new List<EMSQLField>();

				foreach (EMOperationComposante item in _Datas)
				{
					result.AddRange(item.SqlElement.SqlFields);
				}

				return result.ToArray();
			}
		}

		[NonSerialized]
		EMOperationComposante[] _Datas = new EMOperationComposante[0];

		[NonSerialized]
		string _ExecutableFormula = "";

		/// <summary>
		/// La formule qui contient les éléments nécessaires aux calculs, regroupés par leurs UID + ModeAgregat : {UID-de-l-elements}/ModeAgregat
		/// </summary>
		public string Formula = "";

		public override List<string> CollectDependencyUID()
		{
			List<string> result = new List<string>();

			foreach (EMOperationComposante comp in _Datas)
			{
				result.Add(comp.UID);
			}

			return result;
		}

		public override int GetBaseType()
		{
			return (int)piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.ElementRapportLocal;
		}

		/// <summary>
		/// Retourne la chaine qui convertit l'élément d'index index vers le bon type, parmi les Convert. (ToString, ToDecimal).
		/// </summary>
		/// <param name="index">Index de l'élément que l'on veut convertir</param>
		/// <param name="element">Classe de l'élément concerné par la conversion</param>
		/// <returns></returns>
		string _ConvertNumber(int index, EMSQLElement element)
		{
			string i = index.ToString();

			switch (element.Type)
			{
				case ElementFieldType.Texte:
				case ElementFieldType.ChampCode:
				case ElementFieldType.ChampAssCode:
					{
						// Text-like fields are read from the "texte" array, dates, amounts and ids
						// from "entier" converted to decimal, and everything else from "nombre".
						return "texte[" + i + "]";
					}

				case ElementFieldType.Money:
				case ElementFieldType.Date:
				case ElementFieldType.Reference:
					{
						return "Convert.ToDecimal(entier[" + i + "])";
					}

				default:
					{
						return "nombre[" + i + "]";
					}
			}
		}

		/// <summary>
		/// Prépare la formule pour pouvoir s'executer dans le contexte du RAD
		/// </summary>
		/// <param name="elementsCollection">Librairie d'éléments</param>
		public void LinkWithContext(EMElementLibrary elementsCollection)
		{
			Dictionary<string, int> indexes = new Dictionary<string, int>();
			List<EMOperationComposante> list = new List<EMOperationComposante>();

			// Line breaks are removed because the patterns below do not match across them.
			string exFormula = Formula.Replace("\n", "").Replace("\r", "");

			// Expression régulière de capture {UID/MODE}
			Regex reElements = new Regex(@"^(.*)\{\{(?<uid>[a-fA-F0-9-]+)\}\/(?<mode>[a-zA-Z0-9]+)\}(.*)$");

			// Each pass replaces every occurrence of the matched token, so the loop ends once no
			// token is left.
			while (reElements.Matches(exFormula).Count > 0)
			{
				// On prépare nos variables
				string value = "?";

				string uid = "{" + reElements.Matches(exFormula)[0].Groups["uid"].Value + "}";
				// Enum.Parse throws when the mode text is not a VReportAgregatMode name.
				VReportAgregatMode agregatMode = (VReportAgregatMode)Enum.Parse(typeof(VReportAgregatMode), reElements.Matches(exFormula)[0].Groups["mode"].Value);

				EMElement element = elementsCollection[uid];

				// An unknown UID, or one naming a non-SQL element, becomes "?" in the executable
				// formula.
				if (element != null && element is EMSQLElement)
				{
					EMSQLElement sqlElement = (EMSQLElement)element;

					EMOperationComposante composantes = new EMOperationComposante(sqlElement, agregatMode);

					int index;

					// Indexes are keyed on UID plus mode, so {A}/Sum and {A}/Avg take two slots,
					// while repeated uses of one pair share a slot.
					if (!indexes.ContainsKey(composantes.UID))
					{
						// S'il n'existe pas, l'index est l'index de l'éléments futur, et nous ajoutons l'info à la liste
						index = list.Count;

						indexes.Add(composantes.UID, index);
						list.Add(composantes);
					}
					else
					{
						// Sinon on récupère l'index déja en cache
						index = indexes[composantes.UID];
					}

					value = _ConvertNumber(index, sqlElement);
				}

				// On remplace la notation source {UID/MODE} par la variable handle nombre[x] ou texte[x]
				exFormula = exFormula.Replace("{" + uid + "/" + reElements.Matches(exFormula)[0].Groups["mode"].Value + "}", value);
			}

			// Expression régulière de capture {UID}
			reElements = new Regex(@"^(.*)\{(?<uid>[a-fA-F0-9-]+)\}(.*)$");

			while (reElements.Matches(exFormula).Count > 0)
			{
				// On prépare nos variables
				string value = "?";
				string uid = "{" + reElements.Matches(exFormula)[0].Groups["uid"].Value + "}";

				EMElement element = elementsCollection[uid];

				if (element != null && element is EMSQLElement)
				{
					EMSQLElement sqlElement = (EMSQLElement)element;

					EMOperationComposante composantes = new EMOperationComposante(sqlElement);

					int index;

					if (!indexes.ContainsKey(composantes.UID))
					{
						// S'il n'existe pas, l'index est l'index de l'éléments futur, et nous ajoutons l'info à la liste
						index = list.Count;

						indexes.Add(composantes.UID, index);
						list.Add(composantes);
					}
					else
					{
						// Sinon on récupère l'index déja en cache
						index = indexes[composantes.UID];
					}

					value = _ConvertNumber(index, sqlElement);
				}

				// On remplace la notation source {UID} par la variable handle nombre[x] ou texte[x]
				exFormula = exFormula.Replace(uid, value);
			}

			// On finit
			_Datas = list.ToArray();
			this._ExecutableFormula = exFormula;
		}

		/// <summary>
		/// Retourne la formule avec les UID et Modes d'agrégats remplacés par du texte lisible.
		/// </summary>
		/// <returns></returns>
		public string GetHumanReadableFormule()
		{
			string formule = this.Formula;

			// Full {uid}/mode tokens are replaced first, then bare UIDs, so a bare-UID pass cannot
			// break apart a full token.
			foreach (EMOperationComposante composante in _Datas)
			{
				formule = formule.Replace(composante.UID, composante.ToString());
			}

			foreach (EMOperationComposante composante in _Datas)
			{
				formule = formule.Replace(composante.SqlElement.UID, composante.ToString());
			}

			return formule;
		}

		public override string ToString()
		{
			return this.Formula;
		}

		/// <summary>
		/// Instanciation à partir du format XML
		/// </summary>
		/// <param name="Xml"></param>
		/// <returns></returns>
		public static EMOperationElement FromXml(string Xml)
		{
			// XmlSerializer is built on each call; the reader is closed whether or not
			// deserializing throws.
			StringReader stream = new StringReader(Xml);
			try
			{
				System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(EMOperationElement));
				return x.Deserialize(stream) as EMOperationElement;
			}
			finally
			{
				stream.Close();
			}
		}

		public IEMExportable ImportFromXml(string Xml)
		{
			return EMOperationElement.FromXml(Xml);
		}
	}
}
