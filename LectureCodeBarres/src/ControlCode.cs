using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM.UIs;
using LoadResources;
using ObnoTor;
using piu_GestionStock;
using VegaControl;

namespace LectureCodeBarres
{
	/// <summary>
	/// Zone où un code est tapé ou lu (douchette) : Entrée lance sa recherche (QueVeuxTuTA) ; la réponse
	/// du type cherché est rendue par EvRechercheTerminee, après le choix d'Ambiguite s'il y en a plusieurs.
	/// </summary>
	public class ControlCode : VTextBox
	{
		private FileSchema _FileSchema;
		private string _Champs = "";

		public event EventHandler<EventArgsSelect> EvRechercheTerminee;

		[DefaultValue(TypeRecherche.Tous)]
		public TypeRecherche TypeRecherche { get; set; }

		/// <summary>Le code reste affiché après la recherche ; sinon la zone est vidée pour la lecture suivante.</summary>
		[DefaultValue(false)]
		public bool KeepDisplay { get; set; }

		/// <summary>La table dont la colonne Champs donne la longueur maximale du code.</summary>
		[DefaultValue(null)]
		public FileSchema FileSchema
		{
			get { return _FileSchema; }
			set
			{
				_FileSchema = value;
				if (_FileSchema != null)
					_FileSchema.ChangementDeLaTable += (s, e) => FixeLongueur();
				FixeLongueur();
			}
		}

		[DefaultValue("")]
		public string Champs
		{
			get { return _Champs; }
			set
			{
				_Champs = (value ?? "").ToLower();
				FixeLongueur();
			}
		}

		private void FixeLongueur()
		{
			if (Parametre.Params.DesignMode || _FileSchema == null || _FileSchema.InfoTable == null || _Champs == "")
				return;
			string[] tbl = _Champs.Split('.');
			DalvaFen.DescriptionChamp champ = _FileSchema.InfoTable.Champs.ReturnObject(tbl[tbl.Length - 1]);
			if (champ != null && champ.Taille > 0)
				MaxLength = (int)champ.Taille;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !e.Control && !e.Alt)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				RechercheParCode(Text);
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>Cherche le code en tâche de fond ; la réponse arrive par EvRechercheTerminee.</summary>
		public void RechercheParCode(string Code)
		{
			if (string.IsNullOrWhiteSpace(Code))
				return;
			new QueVeuxTuTA().Rechercher(this, Termine, Code.Trim());
		}

		private void Termine(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error != null)
				return;
			QueVeuxTuTA recherche = (QueVeuxTuTA)Source.ContextReturnData;
			List<QueVeuxTu.RetourRecherche> reponses = recherche.Informations.FindAll(Cherche);
			if (reponses.Count == 0)
			{
				new VCtrlHotSpot(this, LoadPack.Translate("Code inconnu"), LoadPack.StringFormat("Aucune fiche ne correspond au code {0}", recherche.ChampRecherche), AvForm.HotSpot.VCtrlHotSpotMode.PopAndGo);
				SelectAll();
				Focus();
				return;
			}
			if (reponses.Count == 1)
			{
				Rendre(reponses[0]);
				return;
			}
			Ambiguite choix = new Ambiguite(reponses);
			choix.EventSelect += (s, e) => Rendre(e.Parametre);
			choix.ApresParentReactive += (s, e) => Focus();
			Source.CloseProgressWindow();
			choix.ShowOwned(FindForm());
		}

		private void Rendre(QueVeuxTu.RetourRecherche Reponse)
		{
			if (!KeepDisplay)
				Text = "";
			EvRechercheTerminee?.Invoke(this, new EventArgsSelect(Reponse));
		}

		/// <summary>Les réponses que ce contrôle rend, selon TypeRecherche.</summary>
		private bool Cherche(QueVeuxTu.RetourRecherche Reponse)
		{
			switch (TypeRecherche)
			{
				case TypeRecherche.Tous:
					return true;
				case TypeRecherche.Mouvement:
					return Reponse.TypeInformation == QueVeuxTu.TypeInformation.tiMouvement;
				case TypeRecherche.CodePourCategorie:
					return Reponse.TypeInformation == QueVeuxTu.TypeInformation.tiClient;
				default:
					return Reponse.TypeInformation == QueVeuxTu.TypeInformation.tiArticle;
			}
		}
	}
}
