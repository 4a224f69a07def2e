/*
 * Dialog listing the answers of an ambiguous search, one line per answer, with the first line
 * selected. Double-click, Enter or the Valider button take the selected answer, close the window
 * and then raise EventSelect with it. Annuler or Escape close it without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using piu_GestionStock;
using VegaControl;

namespace LectureCodeBarres
{
	/// <summary>
	/// Liste des réponses d'une recherche ambiguë : la réponse choisie (double-clic, Entrée ou Valider)
	/// est rendue par EventSelect, puis la fenêtre se ferme.
	/// </summary>
	public class Ambiguite : VForm
	{
		private readonly ListBox _Liste = new ListBox();
		private readonly VButton _Valider = new VButton();
		private readonly VButton _Annuler = new VButton();
		private readonly List<QueVeuxTu.RetourRecherche> _Informations;

		public event EventHandler<EventArgsSelect> EventSelect;

		public Ambiguite(List<QueVeuxTu.RetourRecherche> Informations)
		{
			// The list is copied so that list box row i always matches answer i, even if the
			// caller's list changes later.
			_Informations = new List<QueVeuxTu.RetourRecherche>(Informations);
			Text = LoadPack.Translate("Plusieurs réponses correspondent");
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(420, 260);
			KeyPreview = true;

			_Liste.Dock = DockStyle.Fill;
			_Liste.IntegralHeight = false;
			foreach (QueVeuxTu.RetourRecherche r in _Informations)
				_Liste.Items.Add(Libelle(r));
			if (_Liste.Items.Count > 0)
				_Liste.SelectedIndex = 0;
			_Liste.DoubleClick += (s, e) => Valider();

			VPanel boutons = new VPanel();
			boutons.Dock = DockStyle.Bottom;
			boutons.Height = 36;
			_Valider.Text = LoadPack.Translate("&Valider");
			// Fixed bounds with right anchoring keep both buttons at the bottom right when the
			// window is resized.
			_Valider.SetBounds(226, 6, 90, 26);
			_Valider.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_Valider.Click += (s, e) => Valider();
			_Annuler.Text = LoadPack.Translate("&Annuler");
			_Annuler.SetBounds(322, 6, 90, 26);
			_Annuler.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_Annuler.Click += (s, e) => Close();
			boutons.Controls.Add(_Valider);
			boutons.Controls.Add(_Annuler);
			Controls.Add(_Liste);
			Controls.Add(boutons);
			AcceptButton = _Valider;
			CancelButton = _Annuler;
		}

		private void Valider()
		{
			int i = _Liste.SelectedIndex;
			if (i < 0)
				return;
			QueVeuxTu.RetourRecherche choix = _Informations[i];
			// The form is closed before EventSelect handlers run. With no row selected, nothing
			// happens and the window stays open.
			Close();
			EventSelect?.Invoke(this, new EventArgsSelect(choix));
		}

		private static string Libelle(QueVeuxTu.RetourRecherche Retour)
		{
			// An article shows model code, model label, criterion and size joined by spaces. A
			// client shows the name in upper case followed by Premon. Any other answer shows its
			// information type.
			if (Retour is QueVeuxTu.RetourArticle a)
				return string.Join(" ", new[] { a.Code_Modele, a.LibelleModele, a.LibelleCrit, a.LibelleTaille }).Trim();
			if (Retour is QueVeuxTu.RetourClient c)
				return ((c.Nom ?? "").ToUpper() + " " + c.Premon).Trim();
			return Retour.TypeInformation.ToString();
		}
	}
}
