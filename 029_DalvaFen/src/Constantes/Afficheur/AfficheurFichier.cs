using System;
using System.Collections.Generic;
using LoadResources;
using DalvaFen.Utilitaires;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;

namespace DalvaFen.Constantes.Afficheur
{
	/// <summary>
	/// Représentation d'un affichage
	/// </summary>
	public class CommandeAffichage
	{
		/// <summary>
		/// Texte a afficher, Directive#param#Directive#param...
		/// </summary>
		public string Text = "";

		/// <summary>
		/// Affichage ligne 1
		/// </summary>
		public TypeAffichage TypeAffichage1 = 0;

		/// <summary>
		/// Vitesse de déplacement du texte sur la ligne 1
		/// </summary>
		public int Defilement1 = 1000;

		/// <summary>
		/// Durée en ON lors du clignotement du texte sur la ligne 1
		/// </summary>
		public int CliOn1 = 1000;
		/// <summary>
		/// Durée en OFF lors du clignotement du texte sur la ligne 1
		/// </summary>
		public int CliOff1 = 1000;
		/// <summary>
		/// Indique s'il y a clignotement à l'affichage ou pas.
		/// </summary>
		public bool Clignotement1 = false;

		/// <summary>
		/// Affichage ligne 2.
		/// </summary>
		public TypeAffichage TypeAffichage2 = 0;

		/// <summary>
		/// Vitesse de déplacement du texte sur la ligne 2
		/// </summary>
		public int Defilement2 = 1000;

		/// <summary>
		/// Durée en ON lors du clignotement du texte sur la ligne 2
		/// </summary>
		public int CliOn2 = 1000;

		/// <summary>
		/// Durée en OFF lors du clignotement du texte sur la ligne 2
		/// </summary>
		public int CliOff2 = 1000;

		/// <summary>
		/// Indique s'il y a clignotement à l'affichage ou pas.
		/// </summary>
		public bool Clignotement2 = false;

		/// <summary>
		/// Délai de l'affichage
		/// </summary>
		public int Delay = 10000;

		/// <summary>
		/// Indique si on doit utiliser le troisième paramètre dans le cadre de la gestion des lignes.
		/// </summary>
		public bool Temps;

		/// <summary>
		/// Type de gestion de lignes pour le distributeur
		/// </summary>
		public TypeGestionLigne TypeGestionLigne;

		/// <summary>
		/// Vitesse du défilement lors de la gestion des lignes.
		/// </summary>
		public int DefilementGestion = 1000;

		/// <summary>
		/// Constructor
		/// </summary>
		public CommandeAffichage()
		{
			
		}
	}

	/// <summary>
	/// Représentation d'un fichier d'affichage
	/// </summary>
	[Serializable]
	[System.ComponentModel.TypeConverter(typeof(TypeConverterXml<Commandes>))]
	public class Commandes : SerializableXml<Commandes>
	{
		/// <summary>
		/// Les valeurs par défaut
		/// </summary>
		public static Commandes Default()
		{
			// The default file holds a single display entry with the translated test text.
			Commandes Rt = new Commandes();
			Rt.CommandeAffichages.Add(new CommandeAffichage());
			Rt.CommandeAffichages[0].Text = LoadPack.Translate("Test Afficheur");

			return Rt;
		}

		/// <summary>
		/// Les valeurs par défaut de fin de transaction.
		/// </summary>
		/// <returns>Les valeurs par défaut de fin de transaction.</returns>
		public static Commandes DefaultFin()
		{
			// The end-of-transaction default scrolls at 250 and stays 3000 instead of the usual
			// 10000, with Temps set so the third parameter is used.
			Commandes Rt = new Commandes();
			Rt.CommandeAffichages.Add(new CommandeAffichage());
			Rt.CommandeAffichages[0].Text = LoadPack.Translate("Merci de votre visite");
			Rt.CommandeAffichages[0].TypeAffichage1 = TypeAffichage.DDroit;
			Rt.CommandeAffichages[0].Defilement1 = 250;
			Rt.CommandeAffichages[0].Temps = true;
			Rt.CommandeAffichages[0].Delay = 3000;

			return Rt;
		}

		/// <summary>
		/// Les affichages du fichier
		/// </summary>
		public List<CommandeAffichage> CommandeAffichages = new List<CommandeAffichage>();
	}
}
