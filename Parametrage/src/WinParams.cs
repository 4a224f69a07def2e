/*
 * Grid of the settings stored per profile, site or base, each shown with the current user's value
 * as invariant text. On OK, each edited text is compared with the stored value, and only the ones
 * that differ are converted back and set. The values are then saved in a background Traitment.
 * After a successful save, the plug-in options and the theme are applied and the window closes.
 * Texte and Valeur form the text round trip that ExportTheme and ImportTheme also use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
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
	/// Paramétrages : les réglages que déclarent les plug-ins (Params.Set) avec la valeur de
	/// l'utilisateur connecté ; OK écrit les valeurs changées (à leur niveau) et les applique.
	/// </summary>
	public class WinParams : VForm
	{
		public readonly DataGridView vGrille = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		public readonly VButton vButtonOK = new VButton { Dock = DockStyle.Right, Width = 90 };

		public WinParams()
		{
			Text = LoadPack.Translate("Paramétrages");
			Size = new Size(720, 520);
			vGrille.Columns.Add("categorie", LoadPack.Translate("Catégorie"));
			vGrille.Columns.Add("titre", LoadPack.Translate("Paramètre"));
			vGrille.Columns.Add("valeur", LoadPack.Translate("Valeur"));
			vGrille.Columns[0].ReadOnly = vGrille.Columns[1].ReadOnly = true;
			foreach (Param p in Params.Set)
			{
				// Other save locations are left out, so every row carries a Param in its Tag,
				// which vButtonOK_Click relies on.
				if (p.SaveMethod != ParamLocation.CurrentProfil && p.SaveMethod != ParamLocation.CurrentSite && p.SaveMethod != ParamLocation.CurrentBase)
					continue;
				int i = vGrille.Rows.Add(p.Category, p.Title, Texte(CurrentUser.Params.GetValue(p.Name)));
				vGrille.Rows[i].Tag = p;
			}
			vButtonOK.Text = LoadPack.Translate("OK");
			vButtonOK.Click += vButtonOK_Click;
			Panel bas = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			bas.Controls.Add(vButtonOK);
			Controls.Add(vGrille);
			Controls.Add(bas);
		}

		internal static string Texte(object Valeur)
		{
			// Null shows as empty text. The invariant converter gives culture-free text that
			// Valeur can parse back, for example the double 1.5 gives "1.5".
			return Valeur == null ? "" : TypeDescriptor.GetConverter(Valeur.GetType()).ConvertToInvariantString(Valeur);
		}

		/// <summary>
		/// La valeur écrite en Texte dans le type de la valeur par défaut du réglage.
		/// </summary>
		internal static object Valeur(Param Param, string Texte)
		{
			// With no default value, or a string default, the text is kept as it is.
			if (Param.DefaultValue == null || Param.DefaultValue is string)
				return Texte;
			// For example, with an int default of 3, the text "12" gives 12. Text the converter
			// cannot read throws.
			return TypeDescriptor.GetConverter(Param.DefaultValue.GetType()).ConvertFromInvariantString(Texte);
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			IParamsValues valeurs = CurrentUser.Params;
			foreach (DataGridViewRow r in vGrille.Rows)
			{
				Param p = (Param)r.Tag;
				// An emptied cell gives an empty string.
				string texte = Convert.ToString(r.Cells[2].Value, CultureInfo.InvariantCulture) ?? "";
				// The comparison is on text, so a setting whose text is unchanged is not
				// rewritten.
				if (texte != Texte(valeurs.GetValue(p.Name)))
					valeurs.SetValue(p.Name, Valeur(p, texte));
			}
			new Traitment(LoadPack.Translate("Enregistrement des paramètres")).OnDo((t, s) =>
			{
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(t))
					valeurs.Sauvegarde(ctx);
			}).OnNoError(t =>
			{
				// OnNoError runs only after a save without error. Errors raised while applying are
				// logged rather than shown, and the window closes anyway.
				try
				{
					PlugIns.PluginManager.DefaultManager.ApplyOptions(valeurs);
					Params.AppliquerTheme();
				}
				catch (Exception ex)
				{
					logger.ULog.AppLog.Error(ex, "Application des paramètres");
				}
				Close();
			}).BeginExecute(this);
		}
	}
}
