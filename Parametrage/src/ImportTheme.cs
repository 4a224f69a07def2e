/*
 * Loads a theme file, sets the matching settings on the current user, then saves them. The save
 * runs in a background Traitment. Only when it succeeds is the theme applied and the dialog
 * closed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using AvTextBox;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using Parametre;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Parametrage
{
	/// <summary>
	/// Importe un thème graphique exporté par ExportTheme : ses réglages deviennent ceux de
	/// l'utilisateur, sont enregistrés et appliqués ; les réglages hors du thème sont ignorés.
	/// </summary>
	public class ImportTheme : VForm
	{
		public readonly AvFichier avFichier = new AvFichier { Location = new Point(8, 8), Width = 360 };
		public readonly VButton vButtonOK = new VButton { Location = new Point(293, 40), Width = 75 };

		public ImportTheme()
		{
			Text = LoadPack.Translate("Importer un thème graphique");
			ClientSize = new Size(376, 72);
			vButtonOK.Text = LoadPack.Translate("OK");
			vButtonOK.Click += vButtonOK_Click;
			Controls.Add(avFichier);
			Controls.Add(vButtonOK);
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			// A missing or unnamed file highlights the field and stops here.
			if (!File.Exists(avFichier.Fichier))
			{
				new VCtrlHotSpot(avFichier);
				return;
			}
			IParamsValues valeurs = CurrentUser.Params;
			foreach (XElement x in XElement.Load(avFichier.Fichier).Elements("param"))
			{
				Param p = Params.Set[(string)x.Attribute("name")];
				// Unknown names and settings outside the theme are skipped. An imported file
				// therefore only ever changes theme settings.
				if (p != null && ExportTheme.EstDuTheme(p))
					valeurs.SetValue(p.Name, WinParams.Valeur(p, x.Value));
			}
			// The values are already changed in memory, and only their saving is deferred to the
			// Traitment.
			new Traitment(LoadPack.Translate("Enregistrement du thème")).OnDo((t, s) =>
			{
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(t))
					valeurs.Sauvegarde(ctx);
			}).OnNoError(t =>
			{
				Params.AppliquerTheme();
				Close();
			}).BeginExecute(this);
		}
	}
}
