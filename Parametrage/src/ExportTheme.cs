/*
 * Writes the current user's theme settings to an XML file. The file has a root "theme" element
 * with one "param" element per setting whose top root category is named "theme". Each element
 * holds the setting's name as an attribute and its value as invariant text from WinParams.Texte.
 * ImportTheme reads this format back and filters with EstDuTheme.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using AvTextBox;
using LoadResources;
using ObnoTor;
using Parametre;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Parametrage
{
	/// <summary>
	/// Exporte le thème graphique de l'utilisateur (les réglages de la catégorie «Theme» et de ses
	/// sous-catégories) dans un fichier XML.
	/// </summary>
	public class ExportTheme : VForm
	{
		public readonly AvFichier avFichier = new AvFichier { Location = new Point(8, 8), Width = 360 };
		public readonly VButton vButtonOK = new VButton { Location = new Point(293, 40), Width = 75 };

		public ExportTheme()
		{
			Text = LoadPack.Translate("Exporter mon thème graphique");
			ClientSize = new Size(376, 72);
			vButtonOK.Text = LoadPack.Translate("OK");
			vButtonOK.Click += (s, e) =>
			{
				// With no file chosen, the field is highlighted and the dialog stays open.
				if (avFichier.Fichier == "")
				{
					new VCtrlHotSpot(avFichier);
					return;
				}
				Exporter(avFichier.Fichier);
				Close();
			};
			Controls.Add(avFichier);
			Controls.Add(vButtonOK);
		}

		internal static bool EstDuTheme(Param Param)
		{
			ParamCategory c = Params.Set.GetTopRootCategory(Param);
			// The match is exact, on the lower-case name "theme".
			return c != null && c.Name == "theme";
		}

		public static void Exporter(string Fichier)
		{
			XElement theme = new XElement("theme");
			foreach (Param p in Params.Set)
				if (EstDuTheme(p))
					theme.Add(new XElement("param", new XAttribute("name", p.Name), WinParams.Texte(CurrentUser.Params.GetValue(p.Name))));
			// An existing file is overwritten.
			theme.Save(Fichier);
		}
	}
}
