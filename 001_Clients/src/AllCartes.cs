/*
 * Lists every loyalty card that is not in quarantine, joined with its holder, its card type and
 * its codes, in a managing window whose rows open ModifCarte. The constructor builds the eight
 * columns through _Colonne, then gives the browse its tables, filter, reference field and entry
 * form. The window is set up once, in the constructor.
 */
using System.Drawing;
using Browse;
using DalvaFen;

namespace Clients
{
	/// <summary>
	/// All loyalty cards, whatever their customer: code, type, holder, dates and counters; a card opens ModifCarte.
	/// </summary>
	public class AllCartes : Templates.ManagingWindow
	{
		public AllCartes()
		{
			// The joins through codecarte can give one row per code of a card, so the code column
			// is an aggregate: with ActiveGroupeBy on, MAX picks a single code for each grouped
			// row.
			BrowseColumnHeader bCode = _Colonne("MAX(cod.code)", "Code", 110, ColumnCasing.Upper);
			BrowseColumnHeader bType = _Colonne("tc.libelle", "Type de carte", 130, ColumnCasing.Normal);
			BrowseColumnHeader bNom = _Colonne("m.nom", "Nom", 130, ColumnCasing.Style);
			BrowseColumnHeader bPrenom = _Colonne("m.prenom", "Prénom", 110, ColumnCasing.StylePrenom);
			BrowseColumnHeader bEmission = _Colonne("c.date_emit", "Emission", 80, ColumnCasing.Date);
			BrowseColumnHeader bValidite = _Colonne("c.date_validite", "Validité", 80, ColumnCasing.Date);
			BrowseColumnHeader bPassage = _Colonne("c.date_passage", "Dernier passage", 80, ColumnCasing.Date);
			BrowseColumnHeader bPoints = _Colonne("c.n_point", "Points", 60, ColumnCasing.Numeric);
			browse.Columns.AddRange(new Listes.BColumnHeader[] { bCode, bType, bNom, bPrenom, bEmission, bValidite, bPassage, bPoints });
			browse.ActiveGroupeBy = true;
			browse.SqlAddTable = "carte AS c LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) LEFT JOIN typecarte AS tc ON (tc.no_typecarte = c.no_typecarte) LEFT JOIN codecarte AS cc ON (cc.no_carte = c.no_carte) LEFT JOIN code AS cod ON (cod.no_code = cc.no_code)";
			browse.SqlAddWhere = "c.quarantaine = 0";
			// c.no_carte is the value handed to the entry form when a row is opened.
			browse.SqlChampDeReference = "c.no_carte";
			browse.GuidBrowse = "{6B0E4C8D-2F1A-4C55-9E37-0A8C1D3F5B21}";
			// The entry form is named as "Namespace.Type,Assembly" text, so renaming or moving
			// ModifCarte means updating this string as well.
			browse.TypeFormSaisie = "Clients.ModifCarte,Clients";
			Intro = "Toutes les cartes de fidélité de vos clients.";
			Picture = "paramCarteFidel";
			Text = "Liste des cartes";
			ClientSize = new Size(800, 400);
			Rights = IOLicence.CSTRights.Consultation | IOLicence.CSTRights.Création | IOLicence.CSTRights.Modification
				| IOLicence.CSTRights.Impression | IOLicence.CSTRights.Visualisation;
		}

		/// <summary>
		/// Each column is tied to the window's browse; it must exist before the constructor calls
		/// this.
		/// </summary>
		BrowseColumnHeader _Colonne(string Champ, string Titre, int Largeur, ColumnCasing Format)
		{
			return new BrowseColumnHeader { ChampSQL = Champ, Text = Titre, Width = Largeur, FormatChamp = Format, ListView = browse };
		}
	}
}
