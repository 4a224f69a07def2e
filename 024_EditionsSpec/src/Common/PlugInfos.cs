/*
 * Registers a plug-in by overriding three hooks of Plugin: a fixed plug-in name, a list of five
 * scheduled jobs, and the settings the plug-in contributes. GetEntries pairs each job type from
 * EditionsSpec.Cron with a translated label, a configuration control given by its full type name
 * as a string, a menu group and, for three of the five, a licence right. SetParamsList lets the
 * base class fill the ParamsSet first. It then adds categories and parameters for label sheets,
 * stock-movement documents and loyalty cards, followed by a long catalogue of custom report slots.
 * The class holds no fields, so every call builds fresh objects, and inside SetParamsList each
 * category declared here is added before the parameters placed in it.
 */
using System;
using System.Drawing.Printing;
using Import = LoadResources.LoadPack;
using PlugIns;
using CustomReports;
using ralrifen_GestionStock;
using TemplateObjet.ParamsControl;
using TemplateObjet;

namespace EditionsSpec.Common
{
	/// <summary>
	/// Holds no fields; each override below rebuilds its result from literals on every call, so two
	/// calls give the same content in new objects rather than a shared instance.
	/// </summary>
	public class PlugInfos : Plugin
	{
		/// <summary>
		/// Supplies the plug-in's identifier to the Plugin base. The value is a literal, not
		/// derived from the assembly or namespace, so renaming the EditionsSpec namespace leaves it
		/// unchanged, and the reverse also holds.
		/// </summary>
		protected override String GetName()
		{
			return "EditionsSpec";
		}

		/// <summary>
		/// Builds the list of scheduled tasks the plug-in offers. Each PluginCronTache ties a
		/// translated title to a job class given by typeof, which the compiler checks. It ties the
		/// job to its settings control by a full type name held in a string, which the compiler
		/// does not check, so renaming or moving one of those control classes is not caught when
		/// building.
		/// </summary>
		protected override PluginEntry[] GetEntries()
		{
			// A new array is allocated on each call, in the order EditBrouillard, EditBon,
			// EditBalanceClients, ExportPhotosModele, EditFactures. The first two entries pass
			// four arguments and no licence right, and the last three add an IOLicence.CSTRights
			// value as a fifth argument.
			return new PluginEntry[]{
				new PluginCronTache(Import.Translate("pi-ced1,Brouillard/Feuille de journée"), typeof(EditionsSpec.Cron.EditBrouillard), "ElneVel.CronTabConfControls.ArgsBrouillardConf", Import.Translate("Editions")),
				new PluginCronTache(Import.Translate("pi-ced2,Générer des bons de mouvements de stock"), typeof(EditionsSpec.Cron.EditBon), "ElneVel.CronTabConfControls.ArgsBonsConf", Import.Translate("Editions")),
				new PluginCronTache(Import.Translate("pi-ced3,Générer la balance clients"), typeof(EditionsSpec.Cron.EditBalanceClients), "ElneVel.CronTabConfControls.ArgsBalanceClientsConf", Import.Translate("Editions"), IOLicence.CSTRights.Util_BalanceClients),
				new PluginCronTache(Import.Translate("pi-ced4,Exportation des photos des modeles"), typeof(EditionsSpec.Cron.ExportPhotosModele), "ElneVel.CronTabConfControls.ArgsExportPhotosModeleConf", Import.Translate("Import - Export"), IOLicence.CSTRights.Util_ExportPhotos),
				new PluginCronTache(Import.Translate("pi-ced5,Edition de factures"), typeof(EditionsSpec.Cron.EditFactures), "Factures.Facturation.ArgsPrintFacturesConf", Import.Translate("Editions"), IOLicence.CSTRights.Facture_Print)
			};
		}

		/// <summary>
		/// Declares every setting this plug-in adds to the shared ParamsSet. Categories are named
		/// by Name and attached to a parent through CategoryName, and parameters are attached to a
		/// category through Category and identified by their own Name string. Apart from the
		/// movement-type loop, the method has no branches: it runs straight through and adds the
		/// same entries on every call.
		/// </summary>
		public override void SetParamsList(ParamsSet Params)
		{
			// Runs the base implementation before anything else, so whatever Plugin contributes is
			// already in Params when the calls below add to it. OptionsGenerales and Client are
			// referenced below as a parent and as a category without being added by this method.
			base.SetParamsList(Params);
			// Opens the label-printing block: ETQ_CONF hangs under OptionsGenerales, and the
			// twelve parameters that follow all carry Category ETQ_CONF and names starting with
			// etq_conf_.
			Params.AddCategory(new ParamCategory(CategoryName: "OptionsGenerales", Name: "ETQ_CONF", Description: Import.Translate("pi-pp1,Paramètres d'édition par défaut des étiquettes")));
			// Boolean options are declared with a bool DefaultValue and no Type argument, unlike
			// the list and integer options further down that pass ParamType explicitly. Only some
			// options carry a Help text as a second, longer translated string; this one explains
			// that the break happens at each new primary sort element.
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_sp", Description: Import.Translate("pi-pp2,Saut de page"), DefaultValue: false, Help: Import.Translate("pi-pp3,Saute une page à chaque nouvel élément de tri principal")));
			// The two cut options split sheets per brand and per store respectively; they are
			// separate switches, both off by default, and nothing in this declaration stops both
			// being enabled at once.
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_cutmarque", Description: Import.Translate("pi-pp4,Générer une planche différente pour chaque marque"), DefaultValue: false));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_cutmagasin", Description: Import.Translate("pi-pp5,Générer une planche différente pour chaque magasin"), DefaultValue: false));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_intercalaire", Description: Import.Translate("pi-pp6,Générer une étiquette intercalaire"), DefaultValue: false, Help: Import.Translate("pi-pp7,Imprime une étiquette contenant les informations basiques du bons à chaque changement de modèle")));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_ordre_bl", Description: Import.Translate("pi-pp8,Editer dans l'ordre des bons, si applicable"), DefaultValue: false, Help: Import.Translate("pi-pp9,Imprime les étiquettes dans l'ordre de sortie des bons duquel elles sont générées")));
			// This switch and the next two, no second price, swapped currencies and no barcodes,
			// each change what is printed on a label, and all three start off.
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_no2ndprice", Description: Import.Translate("pi-pp10,Pas de second prix sur l'étiquette"), DefaultValue: false));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_imoney", Description: Import.Translate("pi-pp11,Intervertir les monnaies"), DefaultValue: false));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_nocb", Description: Import.Translate("pi-pp12,Ne pas éditer les codes barres"), DefaultValue: false));
			// etq_conf_autosolde is the only label option in this block whose default is true; the
			// other nine booleans start false.
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_autosolde", Description: Import.Translate("pi-pp13,Editer les étiquettes de solde/promo lorsque le modèle est en solde/promo"), DefaultValue: true));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_nopage", Description: Import.Translate("pi-pp14,Faire figurer la pagination sur les planches"), DefaultValue: false));
            // The two list-typed label settings, sort order and separator labels, share the same
            // default text "0*4*1"; the string is passed as given, and nothing in this method
            // parses it or checks it against a set of choices.
            Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_sort", Description: Import.Translate("pi-plbl1,Tri des étiquettes"), DefaultValue: "0*4*1", Type: ParamType.List));
			Params.AddParam(new Param(Category: "ETQ_CONF", Name: "etq_conf_etqint", Description: Import.Translate("pi-pp15,Etiquettes intercalaires"), DefaultValue: "0*4*1", Type: ParamType.List));

			// Builds a three-level branch for bon printing: Bons under OptionsGenerales, then
			// BonsInfos and BonsTInfos under Bons. The BonsTInfos description is plain text passed
			// to Translate with no identifier before a comma, unlike its siblings.
			Params.AddCategory(new ParamCategory(CategoryName: "OptionsGenerales", Name: "Bons", Description: Import.Translate("pi-po1,Edition des bons")));
			Params.AddCategory(new ParamCategory(CategoryName: "Bons", Name: "BonsInfos", Description: Import.Translate("pi-po2,Informations présentées")));
			Params.AddCategory(new ParamCategory(CategoryName: "Bons", Name: "BonsTInfos", Description: Import.Translate("Informations des bons de transfert")));
			// This and the following fifteen BI_ switches are booleans in BonsInfos. Eight default
			// to true: unit purchase price, unit sale price, purchase total, multiplier, model
			// label, criterion label, supplier information and full sub-family label.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PAUHT", Description: Import.Translate("pi-po3,Afficher le prix d'achat unitaire"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PVUHT", Description: Import.Translate("pi-po4,Afficher le prix de vente unitaire"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PAHT", Description: Import.Translate("pi-po5,Présenter le total d'achat"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PVTTC", Description: Import.Translate("pi-po6,Présenter le total vente théorique"), DefaultValue: false));
			// Unlike its neighbours, BI_PAMP does not show or hide an item: its label describes
			// using the weighted average purchase price in place of the purchase price.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PAMP", Description: Import.Translate("pi-po7,Utiliser le prix d'achat moyen pondéré au lieu du prix d'achat"), DefaultValue: false));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_DateLiv", Description: Import.Translate("pi-po8,Afficher les dates de livraisons"), DefaultValue: false));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_Mult", Description: Import.Translate("pi-po9,Présenter le coefficient multiplicateur"), DefaultValue: true));
			// Among the label inclusion switches, model and criterion labels default on, while
			// BI_LibCats defaults off, and its label adds that category labels are used only where
			// they exist.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_LibMod", Description: Import.Translate("pi-po10,Inclure le libellé modèle dans la présentation"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_LibCrit", Description: Import.Translate("pi-po11,Inclure le libellé critère dans la présentation"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_LibCats", Description: Import.Translate("pi-cp4,Inclure les libellés des catégories si existants"), DefaultValue: false));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_Marque", Description: Import.Translate("pi-po12,Inclure les informations fournisseur"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_FullRFS", Description: Import.Translate("pi-po13,Utiliser le libellé complet des sous-familles"), DefaultValue: true));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_MonnaieSec", Description: Import.Translate("pi-po14,Faire figurer le prix en seconde monnaie si possible"), DefaultValue: false));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_PrixPromo", Description: Import.Translate("pi-po15,Faire figurer les prix promos"), DefaultValue: false));
			// BI_TraPrixRec and BI_TraHT sit in BonsInfos even though their labels concern
			// transfer bons, while the two options just below go into BonsTInfos; the Category
			// argument, not the name prefix, decides the grouping.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_TraPrixRec", Description: Import.Translate("pi-po16,Faire figurer les prix de réceptions sur les transferts"), DefaultValue: false));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_TraHT", Description: Import.Translate("pi-po17,Prix HT sur les bons de transferts"), DefaultValue: false));
			// The two BTI_ options are the only parameters placed in BonsTInfos. Both carry Help
			// text, and BTI_MPPV starts false, so its label's tax-exclusive sale prices are off
			// until enabled.
			Params.AddParam(new Param(Category: "BonsTInfos", Name: "BTI_MPPV", Description: Import.Translate("pi-patchpourbtinMPPV,Utiliser les PVHT au lieu de PVTTC"), DefaultValue: false, Help: Import.Translate("pi-patchpourbtin_mppvhelp,Lorsque sélectionné, les bons de transfert afficheront leur prix de vente en hors-taxe au lieu de toutes taxes")));
			// BTI_PAsurPreuve is the only parameter in the plug-in given DisplayLocation Managers;
			// parameters that set no DisplayLocation get whatever Param uses by default.
			Params.AddParam(new Param(Category: "BonsTInfos", Name: "BTI_PAsurPreuve", Description: Import.Translate("pi-patchpourbtinPAsurPreuve,Faire figurer les PA sur les preuves de transfert"), DefaultValue: true, DisplayLocation: ParamLocation.Managers, Help: Import.Translate("pi-patchpourbtin_pasurpreuvehelp,Lorsque sélectionné, les preuves de transfert afficheront les informations relatives aux prix d'achats des marchandises")));
			// Category is given per parameter, so the BTI_ pair in between does not move these
			// back out of BonsInfos. The comment-zone pair and the header font size are the first
			// BonsInfos entries with an explicit ParamLocation.Everywhere.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_COMMENTS", Description: Import.Translate("pi-cp1,Zone de commentaire sur les bons"), DefaultValue: false, DisplayLocation: ParamLocation.Everywhere));
			// Integer settings pass ParamType.Integer together with an Int32 default: 10 lines for
			// the comment zone here and 8 for the header font size on the next line. No minimum or
			// maximum is declared in these calls.
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_COMMENTS_SIZE", Description: Import.Translate("pi-cp2,Zone de commentaire : taille (en lignes)"), DefaultValue: (Int32)10, Type: ParamType.Integer, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "BonsInfos", Name: "BI_ADRESSE_FONTSIZE", Description: Import.Translate("pi-cp3,Taille des caractères pour les informations de l'entête"), DefaultValue: (Int32)8, Type: ParamType.Integer, DisplayLocation: ParamLocation.Everywhere));

			// This loyalty-card switch goes straight into the Client category, outside the Cartes
			// PEEBLE subcategory created on the next line, and is shown at the Print location.
			Params.AddParam(new Param(Category: "Client", Name: "cf-use-windows-printer", Description: Import.Translate("pi-cfworp,Sortir les cartes de fidélité sur imprimante Windows"), DefaultValue: false, DisplayLocation: ParamLocation.Print));
			// Cartes PEEBLE is declared with positional arguments: parent Client, name Cartes
			// PEEBLE and a third value of 1, then a named Description. Its name contains a space,
			// and every parameter in it has to quote Category with exactly that spelling.
			Params.AddCategory(new ParamCategory("Client", "Cartes PEEBLE", 1, Description: Import.Translate("pi-psp1,Configuration des cartes de fidélité PEEBLE")));
			// The Peeble printer switch is independent of cf-use-windows-printer just above; both
			// default to false, and this method does not make them exclusive.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-use-printer", Description: Import.Translate("pi-pspi3,Sortir les cartes de fidélité sur imprimante Peeble"), DefaultValue: false, DisplayLocation: ParamLocation.Print));
			// cf-peeble-printer is a List parameter whose default is an empty string; the choices
			// of the list are not supplied in this call.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-printer", Description: Import.Translate("pi-pspi2,Nom de l'imprimante sur laquelle sortir les cartes"), DefaultValue: "", Type: ParamType.List, DisplayLocation: ParamLocation.Print));
			// cf-peeble-use-mm concerns the unit of measurement, millimetres against thousandths
			// of an inch according to its label, and unlike the two switches before it, it is
			// shown Everywhere rather than at Print.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-use-mm", Description: Import.Translate("pi-pspi4,Les mesures sont en mm. plutôt qu'en 1/1000 de pouces"), DefaultValue: false, DisplayLocation: ParamLocation.Everywhere));
			// Each of the four card elements, client name, validity date, warning text and card
			// code, gets a trio of parameters sharing one middle word: -show here, then -font and
			// -pos below. All four -show switches default to true.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-nom-show", Description: Import.Translate("pi-pspin1,Afficher nom client"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("pi-pspin1_h,Afficher le nom du client sur la carte")));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-valid-show", Description: Import.Translate("pi-pspin2,Afficher date de validité"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("pi-pspin2_h,Afficher la date de validité sur la carte")));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-avert-show", Description: Import.Translate("pi-pspin3,Afficher texte d'avertissement"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("pi-pspin3_h,Afficher le texte d'avertissement")));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-codecarte-show", Description: Import.Translate("pi-pspin4,Afficher code carte"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("pi-pspin4_h,Afficher le code de la carte")));
			// Each font default is a new System.Drawing.Font of the generic sans-serif family at
			// 12 points, so the four font parameters receive four separate Font instances built on
			// every call rather than one shared object.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-nom-font", Description: Import.Translate("pi-pspi5,Police pour le nom du client"), DefaultValue: new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12), Type: ParamType.Font, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-valid-font", Description: Import.Translate("pi-pspi6,Police pour la date de validité"), DefaultValue: new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12), Type: ParamType.Font, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-avert-font", Description: Import.Translate("pi-pspi7,Police pour l'avertissement"), DefaultValue: new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12), Type: ParamType.Font, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-codecarte-font", Description: Import.Translate("pi-pspi8,Police pour le code carte"), DefaultValue: new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12), Type: ParamType.Font, DisplayLocation: ParamLocation.Everywhere));
			// Position defaults are strings of four comma-separated integers typed as List. This
			// method passes them through without parsing, and each card element has its own
			// default.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-nom-pos", Description: Import.Translate("pi-pspin5,Position du nom du client"), DefaultValue: "21, 500, 3286, 271", Type: ParamType.List, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-valid-pos", Description: Import.Translate("pi-pspin6,Position de la date de validité"), DefaultValue: "104, 1583, 3104, 208", Type: ParamType.List, DisplayLocation: ParamLocation.Everywhere));
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-avert-pos", Description: Import.Translate("pi-pspin7,Position de l'avertissement"), DefaultValue: "21, 333,3286, 260", Type: ParamType.List, DisplayLocation: ParamLocation.Everywhere));
			// The code-card position closes the Peeble block; like the fonts and show switches,
			// every -pos entry is shown Everywhere.
			Params.AddParam(new Param(Category: "Cartes PEEBLE", Name: "cf-peeble-codecarte-pos", Description: Import.Translate("pi-pspin8,Position du code de la carte"), DefaultValue: "21, 896, 3286, 583", Type: ParamType.List, DisplayLocation: ParamLocation.Everywhere));

			// Root of the custom report tree. It and its three subcategories, bons, client
			// documents and, further down, cash-register documents, all pass Helper EditionPrivee.
			Params.AddCategory(new ParamCategory(CategoryName: "", Name: "custom-reports", Description: Import.Translate("pi-cri1,Rapports personnalisés"), Helper: "EditionPrivee"));
			Params.AddCategory(new ParamCategory(CategoryName: "custom-reports", Name: "custom-reports-bon", Description: Import.Translate("pi-cri2,Bons (commandes, réceptions, ...)"), Helper: "EditionPrivee"));
			Params.AddCategory(new ParamCategory(CategoryName: "custom-reports", Name: "custom-reports-client", Description: Import.Translate("pi-cri3,Documents clientèles (devis, facture, cartes)"), Helper: "EditionPrivee"));
			// The three USE_LG_FOR_ switches, for supplier orders, supplier receptions and
			// transfers, default to true and are shown Everywhere.
			Params.AddParam(new Param(Category: "custom-reports-bon", Name: "USE_LG_FOR_CDE", Description: Import.Translate("custom__lgcde,* Utiliser les bons de commande fournisseurs classiques"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("custom__lgcde, Utiliser les bons de commande fournisseurs classiques")));
			Params.AddParam(new Param(Category: "custom-reports-bon", Name: "USE_LG_FOR_REC", Description: Import.Translate("custom__lgrec,* Utiliser les bons de réception fournisseurs classiques"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("custom__lgrec,Utiliser les bons de réception fournisseurs classiques")));
			Params.AddParam(new Param(Category: "custom-reports-bon", Name: "USE_LG_FOR_TRA", Description: Import.Translate("custom__lgtra,* Utiliser les bons de transferts classiques"), DefaultValue: true, DisplayLocation: ParamLocation.Everywhere, Help: Import.Translate("custom__lgtra,Utiliser les bons de transferts classiques")));
            // Generates custom report slots for stock-movement bons by enumerating every value of
            // MetierMvt.TypeRealMvt, so adding a member to that enum adds nine new slots without
            // touching this method. Enum.GetValues returns the values ordered by their underlying
            // numbers, which fixes the order in which the slots are registered.
            foreach (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt TypeBon in Enum.GetValues(typeof(ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt)))
            {
                // NonDefini is the only member skipped, so it never gets slots.
                if (TypeBon != ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.NonDefini)
                {
                    // The key prefix embeds the member's integer value, not its name. A member
                    // whose value is 3 gives BON_CR_TYPE3_, which the loop below turns into
                    // BON_CR_TYPE3_1 to BON_CR_TYPE3_9. Renumbering the enum therefore changes
                    // which key a bon type owns, while renaming a member does not.
                    String pref = "BON_CR_TYPE" + Convert.ToInt32(TypeBon).ToString() + "_";
                    // t runs from 1 while below 10, giving nine variants per movement type
                    // numbered from 1; the number appears both in the key and in the label.
                    for (Int32 t = 1; t < 10; t++)
                    {
                        // Declared inside the loop so it starts empty for every variant; if it
                        // were hoisted out, the identifier chosen for variant 1 would carry over
                        // to variants 2 to 9, since the switch only runs for t equal to 1.
                        String guidtobe = "";
						// The switch runs only for variant 1 and has no default branch, so only
						// variant 1 of BonCommande, BonReception and BonDeCession receives a
						// preset identifier string. Every other type and every later variant keeps
						// the empty value; for BonReception, variant 1 gets its string and
						// variants 2 to 9 pass an empty one.
						if (t == 1) switch (TypeBon)
						{
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.BonCommande: guidtobe = "{84ce4e59-c614-494b-b692-97d0352dca80}"; break;//BCommande
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.BonReception: guidtobe = "{8a1538f9-cb95-4681-8cf6-e8b0f8837287}"; break;//BReception
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.BonDeCession: guidtobe = "{8d3430df-380d-4749-bcb6-14b263da08ad}"; break;//BDCession
						}
                        // CustomReport.CreateParamsForReport builds each slot from the key and a
                        // label. Import.StringFormat formats that label, putting the member's
                        // EnumDescription text in {0} and the variant number in {1}. The call also
                        // passes the custom-reports-bon category, the identifier chosen above and
                        // ParamLocation.CustomReport. The label format string itself does not go
                        // through Translate.
                        Params.AddParam(CustomReport.CreateParamsForReport(pref + t.ToString(), Import.StringFormat("Bon de type «{0}» - Variante n°{1}", TemplateObjet.EnumDescription.ReturnDescription(TypeBon), t), "custom-reports-bon", guidtobe, ParamLocation.CustomReport));
                    }
                }
            }
			// Client document slots follow, one call each, in custom-reports-client, each with a
			// fixed key and a translated label. They come in blocks of eight: detail 1, detail 2,
			// wholesale 1 and internal 1, then the same four as international variants. This first
			// block, whose labels start with (Obsolète), has no regional suffix.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b01}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b01}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros"), "custom-reports-client", "{070c3a10-0baf-4c50-9ce3-35180b36c2fc}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b02}", ParamLocation.CustomReport));
			// In every (Obsolète) block, the four international variants pass an empty identifier
			// string, while the four national variants pass a braced string.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne"), "custom-reports-client", "", ParamLocation.CustomReport));

			// TPS block: the same eight roles, with _TPS appended after INT in the international
			// keys, as in FACTURE_DETAIL_INT_TPS_1, and labels ending in (TPS).
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (TPS)"), "custom-reports-client", "{F1E0E12D-710F-40B8-A619-46058F33F10A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPS_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (TPS)"), "custom-reports-client", "{14B70789-B13B-4C64-9321-2316959DFD09}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (TPS)"), "custom-reports-client", "{E0D1F717-1C77-487A-9A76-6D1E168B1009}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (TPS)"), "custom-reports-client", "{350E5DBB-AAC7-4496-A113-70B1273BEBAD}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (TPS)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPS_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (TPS)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (TPS)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_TPS_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (TPS)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// TPSTVP block, with labels ending (TPSTVP) and keys built like the TPS block, with
			// TPSTVP in place of TPS.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (TPSTVP)"), "custom-reports-client", "{CDB7F88F-21CB-4D58-BB97-D8505FB4419A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPSTVP_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (TPSTVP)"), "custom-reports-client", "{5AA234D8-3EB4-4DC8-81B9-2E88E2C6874A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (TPSTVP)"), "custom-reports-client", "{A9E2A656-F3F3-4433-93F7-F7FAD9C3121E}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (TPSTVP)"), "custom-reports-client", "{60BEE412-011F-434C-906E-6D75BD406AD3}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (TPSTVP)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPSTVP_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (TPSTVP)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (TPSTVP)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_TPSTVP_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (TPSTVP)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// TVH block, same layout; only the suffix and the identifier strings of the four
			// national variants differ from the neighbouring blocks.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (TVH)"), "custom-reports-client", "{81390611-6BED-47E7-824A-2142F2F26D4B}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TVH_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (TVH)"), "custom-reports-client", "{26F2A1FF-2D53-46CD-8955-3541B2F48916}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (TVH)"), "custom-reports-client", "{66928379-27A1-4491-8F95-2EB65A9E0384}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (TVH)"), "custom-reports-client", "{3161F6F5-14FE-4A0B-A2DE-B014CA6D7564}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (TVH)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TVH_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (TVH)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (TVH)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_TVH_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (TVH)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// TPSTVQ block, same layout, with empty identifiers for its international variants.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (TPSTVQ)"), "custom-reports-client", "{0C080672-0944-443D-9338-CD271D2D2B55}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_TPSTVQ_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (TPSTVQ)"), "custom-reports-client", "{C9FB4660-C36D-4665-8F1B-40FD315BD23D}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (TPSTVQ)"), "custom-reports-client", "{FD239341-C6A9-485A-AE91-405693CF89DD}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (TPSTVQ)"), "custom-reports-client", "{7646FB24-6542-413A-8EA4-DA88407F1FB5}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (TPSTVQ)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_TPSTVQ_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (TPSTVQ)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (TPSTVQ)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_TPSTVQ_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (TPSTVQ)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// The regional blocks SUISSE, BELGIQUE and LUXEMBOURG repeat the layout; their suffix
			// is in capitals in both keys and labels, whereas the cash ticket labels further down
			// spell the regions in mixed case.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (SUISSE)"), "custom-reports-client", "{01984D6B-7A84-4502-92B2-589159A99D3A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_SUISSE_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (SUISSE)"), "custom-reports-client", "{506FF7A5-257D-4681-B5A1-04B34BF1E88A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (SUISSE)"), "custom-reports-client", "{20C7BB1F-5AA4-4FDB-96E4-3125A1F04891}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (SUISSE)"), "custom-reports-client", "{62ECE896-3360-465B-94C8-5487667E2EE9}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (SUISSE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_SUISSE_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (SUISSE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (SUISSE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_SUISSE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (SUISSE)"), "custom-reports-client", "", ParamLocation.CustomReport));

			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (BELGIQUE)"), "custom-reports-client", "{2B4646FA-058B-4B02-8934-2DF4E47A8818}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_BELGIQUE_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (BELGIQUE)"), "custom-reports-client", "{10CC7038-95F7-4E15-BA34-B49B9E1832B8}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (BELGIQUE)"), "custom-reports-client", "{DA823EB6-CBA9-4DF2-B9BF-CA03BBE528BE}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (BELGIQUE)"), "custom-reports-client", "{D6ED8916-73D6-4F46-9C54-A6BB29B0B319}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (BELGIQUE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_BELGIQUE_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (BELGIQUE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (BELGIQUE)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_BELGIQUE_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (BELGIQUE)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// LUXEMBOURG closes the (Obsolète) series: eight blocks of eight, 64 slots in total.
			// They stay registered alongside the B series below.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{D27D9B8B-A65A-4EA7-AD88-4354730963CC}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_LUXEMBOURG_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{59E32417-96F5-4D81-82FD-A5EA8C715C0D}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente en gros (LUXEMBOURG)"), "custom-reports-client", "{6C082E84-D3CE-4E41-BB62-106B5A6E55F0}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture de vente interne (LUXEMBOURG)"), "custom-reports-client", "{A6139DB2-6E11-45A2-BF5D-4318C8449A9F}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente au détail (LUXEMBOURG)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_INT_LUXEMBOURG_2", Import.Translate("pibasguidp,(Obsolète) Second format de la facture internationale de vente au détail (LUXEMBOURG)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente en gros (LUXEMBOURG)"), "custom-reports-client", "", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,(Obsolète) Facture internationale de vente interne (LUXEMBOURG)"), "custom-reports-client", "", ParamLocation.CustomReport));

			// The B series repeats the eight regional blocks with new keys and labels without the
			// (Obsolète) marker. Keys insert _B_ after the role, and in international keys INT
			// follows B, as in FACTURE_DETAIL_B_INT_1 instead of FACTURE_DETAIL_INT_1.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_1", Import.Translate("pibasguidp,Facture de vente au détail"), "custom-reports-client", "{0AB8B2DA-A494-401B-BBA9-FA0AFF76297A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail"), "custom-reports-client", "{3D2EFE5D-B262-48EB-A3E6-AC917023520D}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_1", Import.Translate("pibasguidp,Facture de vente en gros"), "custom-reports-client", "{B3E18D41-C3B6-4DC9-B356-B6ACB05A3226}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_1", Import.Translate("pibasguidp,Facture de vente interne"), "custom-reports-client", "{A8AA7CF2-14DA-41AD-8EBB-3BBC24C253F5}", ParamLocation.CustomReport));
			// Unlike in the (Obsolète) series, the international variants of the B series each
			// pass a braced identifier string rather than an empty one.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_1", Import.Translate("pibasguidp,Facture internationale de vente au détail"), "custom-reports-client", "{B363C856-14CD-443C-B8C1-8D00AD769342}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail"), "custom-reports-client", "{1C42765C-B606-45CB-B615-63E3F40D11C4}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_1", Import.Translate("pibasguidp,Facture internationale de vente en gros"), "custom-reports-client", "{6A253F8A-CE79-474C-913C-DC420E6F2211}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_1", Import.Translate("pibasguidp,Facture internationale de vente interne"), "custom-reports-client", "{18F0B3E4-4DFC-44BC-8B5D-00B9A524E0F0}", ParamLocation.CustomReport));

			// B series for TPS; the international keys four lines down read
			// FACTURE_DETAIL_B_INT_TPS_1 and so on, with TPS after INT.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAI_BL_TPS_1", Import.Translate("pibasguidp,Facture de vente au détail (TPS)"), "custom-reports-client", "{C0E07A35-F39F-4EF0-B2C2-03F506FEF395}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TPS_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (TPS)"), "custom-reports-client", "{869CE288-74EE-4964-AA06-3AFE5174B26F}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_TPS_1", Import.Translate("pibasguidp,Facture de vente en gros (TPS)"), "custom-reports-client", "{2B68AA78-3418-4901-94F5-A756F2E75B4F}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_TPS_1", Import.Translate("pibasguidp,Facture de vente interne (TPS)"), "custom-reports-client", "{598DD2D5-3C1A-474E-803A-923CCF3F2546}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPS_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (TPS)"), "custom-reports-client", "{A920EEA9-D5B8-4386-BD96-D39DD6FC994B}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPS_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (TPS)"), "custom-reports-client", "{B62B67C3-10AA-4933-829D-435593313F3A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_TPS_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (TPS)"), "custom-reports-client", "{F3B114B2-2ECD-4CAD-9022-7F5180A5ED18}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_TPS_1", Import.Translate("pibasguidp,Facture internationale de vente interne (TPS)"), "custom-reports-client", "{24542EE2-387B-4E18-996D-56915664D3A6}", ParamLocation.CustomReport));

			// B series for TPSTVP; the label suffix matches the key suffix exactly, whereas the
			// cash tickets below write this case as TPS+TVP in their labels.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TPSTVP_1", Import.Translate("pibasguidp,Facture de vente au détail (TPSTVP)"), "custom-reports-client", "{23668C68-2E06-44FB-8563-3AA3EF918AB7}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TPSTVP_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (TPSTVP)"), "custom-reports-client", "{C7BC5384-78E2-4BF8-BB2D-58CFF1B32BB1}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_TPSTVP_1", Import.Translate("pibasguidp,Facture de vente en gros (TPSTVP)"), "custom-reports-client", "{EF719531-7482-4FC9-9C72-BB7C0525A991}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_TPSTVP_1", Import.Translate("pibasguidp,Facture de vente interne (TPSTVP)"), "custom-reports-client", "{9287D5E5-E381-4E99-B989-21CF00FEACF3}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPSTVP_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (TPSTVP)"), "custom-reports-client", "{5BF44A58-8367-40EA-8755-7D75BD48A817}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPSTVP_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (TPSTVP)"), "custom-reports-client", "{44D9388C-7496-46C1-AB53-739367813CA0}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_TPSTVP_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (TPSTVP)"), "custom-reports-client", "{60A225C1-0EC4-4B6B-87A0-AA7187D828F9}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_TPSTVP_1", Import.Translate("pibasguidp,Facture internationale de vente interne (TPSTVP)"), "custom-reports-client", "{BBD59CA3-0393-404E-B5A3-EB1E75FB45C1}", ParamLocation.CustomReport));

			// B series for TVH, eight slots in the same roles.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TVH_1", Import.Translate("pibasguidp,Facture de vente au détail (TVH)"), "custom-reports-client", "{FB2267D5-F651-4EAF-9546-B276E05E06EA}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TVH_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (TVH)"), "custom-reports-client", "{5CA91821-2610-4249-9FAA-C0F0A730D398}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_TVH_1", Import.Translate("pibasguidp,Facture de vente en gros (TVH)"), "custom-reports-client", "{52F64142-C469-44A7-8700-6B82BE5F563B}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_TVH_1", Import.Translate("pibasguidp,Facture de vente interne (TVH)"), "custom-reports-client", "{A2DAD573-5A53-4D44-93C3-1A86C8312583}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TVH_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (TVH)"), "custom-reports-client", "{5D42239B-1E61-47EC-B59E-2FBA12B617BE}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TVH_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (TVH)"), "custom-reports-client", "{78EC27C6-FCA9-4D96-8BAE-838461BE2379}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_TVH_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (TVH)"), "custom-reports-client", "{5F5C306A-ED60-4633-8C08-2600013EFD4C}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_TVH_1", Import.Translate("pibasguidp,Facture internationale de vente interne (TVH)"), "custom-reports-client", "{8978D97C-9A8E-46DB-B829-7EF1FB6D032C}", ParamLocation.CustomReport));

			// B series for TPSTVQ; the cash ticket labels later write this case as TPS+TVQ while
			// keeping TPSTVQ in the key.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TPSTVQ_1", Import.Translate("pibasguidp,Facture de vente au détail (TPSTVQ)"), "custom-reports-client", "{4AD99E98-E301-4214-A900-E1A4FEC38FF2}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_TPSTVQ_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (TPSTVQ)"), "custom-reports-client", "{6935580F-A226-4E03-907E-B3F98F139DD4}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_TPSTVQ_1", Import.Translate("pibasguidp,Facture de vente en gros (TPSTVQ)"), "custom-reports-client", "{0EEE4D5B-4398-41B1-9FAD-AC36C55AE8DE}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_TPSTVQ_1", Import.Translate("pibasguidp,Facture de vente interne (TPSTVQ)"), "custom-reports-client", "{EBE56E38-5B24-4E0C-9C77-0AFBD5773E82}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPSTVQ_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (TPSTVQ)"), "custom-reports-client", "{1CEF7B7F-C526-42D9-B5CB-8330A3D924CD}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_TPSTVQ_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (TPSTVQ)"), "custom-reports-client", "{F5036A0D-5F73-4E6A-AAD4-B60107577EFB}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_TPSTVQ_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (TPSTVQ)"), "custom-reports-client", "{2ACFE8CB-1146-4F1E-AC68-4BB85869F72A}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_TPSTVQ_1", Import.Translate("pibasguidp,Facture internationale de vente interne (TPSTVQ)"), "custom-reports-client", "{E2AD737A-F555-4D4C-8E2C-F43DD4683466}", ParamLocation.CustomReport));

			// B series for SUISSE; BELGIQUE and LUXEMBOURG follow with the same eight roles.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_SUISSE_1", Import.Translate("pibasguidp,Facture de vente au détail (SUISSE)"), "custom-reports-client", "{E35F2510-17CF-43B5-BEE8-753329BEB6A1}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_SUISSE_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (SUISSE)"), "custom-reports-client", "{E3E1CCB4-634C-495A-8902-91453EFFB485}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_SUISSE_1", Import.Translate("pibasguidp,Facture de vente en gros (SUISSE)"), "custom-reports-client", "{E99D677C-2B21-498E-8CA3-ED99D1D3C18B}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_SUISSE_1", Import.Translate("pibasguidp,Facture de vente interne (SUISSE)"), "custom-reports-client", "{E4484189-8753-4559-9697-5399CC131FCB}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_SUISSE_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (SUISSE)"), "custom-reports-client", "{BEF67103-A595-4423-A553-C4122F89DB7F}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_SUISSE_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (SUISSE)"), "custom-reports-client", "{11C33F27-20F6-465F-8BC3-769596D1E95E}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_SUISSE_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (SUISSE)"), "custom-reports-client", "{83D5205F-9FE3-46F0-8EAC-EE3EC85F8A01}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_SUISSE_1", Import.Translate("pibasguidp,Facture internationale de vente interne (SUISSE)"), "custom-reports-client", "{4B17AD3A-852C-4BB9-84A2-925E1A18DC09}", ParamLocation.CustomReport));

			// BELGIQUE block of the B series, with the same roles and suffix placement as its
			// (Obsolète) counterpart.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_BELGIQUE_1", Import.Translate("pibasguidp,Facture de vente au détail (BELGIQUE)"), "custom-reports-client", "{40075474-6D96-4998-9871-8C121A776DAE}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_BELGIQUE_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (BELGIQUE)"), "custom-reports-client", "{901DB5BE-C048-45FB-8814-0A91E235B216}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_BELGIQUE_1", Import.Translate("pibasguidp,Facture de vente en gros (BELGIQUE)"), "custom-reports-client", "{5304C1BB-ED32-48CE-A74E-369F404B8DED}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_BELGIQUE_1", Import.Translate("pibasguidp,Facture de vente interne (BELGIQUE)"), "custom-reports-client", "{DAD3BE34-817E-413E-9F93-7F34F58E21D3}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_BELGIQUE_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (BELGIQUE)"), "custom-reports-client", "{B13C5455-CA04-4685-ABE8-FE98D2F8CF04}}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_BELGIQUE_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (BELGIQUE)"), "custom-reports-client", "{7D2D4214-442F-4D52-AF5D-0F191E7A4FA9}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_BELGIQUE_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (BELGIQUE)"), "custom-reports-client", "{58104761-1DE5-4971-90EA-69250D6D3ABA}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_BELGIQUE_1", Import.Translate("pibasguidp,Facture internationale de vente interne (BELGIQUE)"), "custom-reports-client", "{FC39664F-7ABA-4C9B-940C-75FD30554CBF}", ParamLocation.CustomReport));

			// LUXEMBOURG ends the B series at 64 slots. With the 64 (Obsolète) slots and the seven
			// single documents below, custom-reports-client receives 135 slots from this method.
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{04B1CD4B-AC73-4CE9-A35E-EAE32E9CE2C1}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_LUXEMBOURG_2", Import.Translate("pibasguidp,Second format de la facture de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{BDD0E33C-D39F-4A2C-A5A5-661B8AB62794}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture de vente en gros (LUXEMBOURG)"), "custom-reports-client", "{A8061438-A75E-4014-A775-FC89D282D778}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture de vente interne (LUXEMBOURG)"), "custom-reports-client", "{8FA583B6-66A8-4451-A55C-A254C6DE05E6}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture internationale de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{0C747DA5-36ED-4000-98E2-93CB5436E412}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_DETAIL_B_INT_LUXEMBOURG_2", Import.Translate("pibasguidp,Second format de la facture internationale de vente au détail (LUXEMBOURG)"), "custom-reports-client", "{2E3992EC-847A-4057-B3A3-34E446429868}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_GROS_B_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture internationale de vente en gros (LUXEMBOURG)"), "custom-reports-client", "{558E2705-405A-4590-BED4-C18744DC306F}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("FACTURE_INTERNE_B_INT_LUXEMBOURG_1", Import.Translate("pibasguidp,Facture internationale de vente interne (LUXEMBOURG)"), "custom-reports-client", "{BAF2E191-E7BE-42E0-AD0E-924CF3EF025E}", ParamLocation.CustomReport));

			// Single client documents follow, one slot each: reservation, customer order, customer
			// receipt, quote, default loyalty card, prepaid card ticket and service ticket, each
			// with a preset identifier string.
			Params.AddParam(CustomReport.CreateParamsForReport("BON_RESERVATION_CLIENT", Import.Translate("pibasguidp,Bon de réservation clientèle"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b05}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_COMMANDE_CLIENT", Import.Translate("pibasguidp,Bon de commande client"), "custom-reports-client", "{e050c995-e6ca-481c-a8c5-6240128131c5c015}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_RECEPTION_CLIENT", Import.Translate("pibasguidp,Bon de réception client"), "custom-reports-client", "{c029199a-55c1-4506-8010-5e7cdae7beca32bg}", ParamLocation.CustomReport));
			// BON_DEVIS_CLIENT is the quote slot here, and a separate BON_DEVIS_CLIENT_TICKET slot
			// is declared in the cash documents category. Reservations and customer orders have
			// the same split into a client slot and a _TICKET slot.
			Params.AddParam(CustomReport.CreateParamsForReport("BON_DEVIS_CLIENT", Import.Translate("pibasguidp,Format des devis clients"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b04}", ParamLocation.CustomReport));
			// The loyalty card report slot sits in custom-reports-client, while the card printer
			// options above sit under Client and Cartes PEEBLE.
			Params.AddParam(CustomReport.CreateParamsForReport("CARTE_FIDELITE_DEFAUT", Import.Translate("pibasguidp,Format par défaut des cartes de fidélité"), "custom-reports-client", "{97785c92-dc29-4efd-9629-88cfcd21d6b00}", ParamLocation.CustomReport));
			// The prepaid card and service tickets sit in the client category even though their
			// labels speak of tickets; the register ticket formats are in the cash block below.
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CARTE_PREPAYEE_DEFAUT", Import.Translate("pibasguidp,Format de ticket de carte pré-payée"), "custom-reports-client", "{340f8cc9-741e-4982-afcd-c4cdd6278471}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_SERVICE_DEFAUT", Import.Translate("pibasguidp,Format de ticket de service"), "custom-reports-client", "{5c7ed59a-bd8d-46b8-8a97-71028dfca636}", ParamLocation.CustomReport));

			// The cash-register category is created here, after all client slots, and then
			// immediately filled; it is the fourth category with Helper EditionPrivee.
			Params.AddCategory(new ParamCategory(CategoryName: "custom-reports", Name: "custom-reports-caisse", Description: Import.Translate("pi-cri4,Documents de caisse"), Helper: "EditionPrivee"));
			// Cash tickets come in pairs, a default format and a sans-prix format. There is one
			// pair for the base case and one each for TPS, TPSTVP, TVH, TPSTVQ, Suisse, Belgique
			// and Luxembourg, so eight pairs and 16 slots. Keys are TICKET_CAISSE_DEFAUT or
			// TICKET_CAISSE_SANSPRIX_DEFAUT, followed by the regional suffix.
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format de ticket de caisse par défaut"), "custom-reports-caisse", "{f867c36a-1f24-49d5-9230-ae240938193e}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut"), "custom-reports-caisse", "{6b0e16b1-79d1-4d47-8418-b4cd16a78b34}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_TPS", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (TPS)"), "custom-reports-caisse", "{281228ed-b5b9-442d-871e-4d0de7e494dd}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_TPS", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (TPS)"), "custom-reports-caisse", "{2fdc9733-0836-4f2d-828d-5e6d2925a8e8}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_TPSTVP", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (TPS+TVP)"), "custom-reports-caisse", "{556fa317-5cf3-4d01-8efd-5ef814c57f6e}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_TPSTVP", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (TPS+TVP)"), "custom-reports-caisse", "{52d3e458-4738-47f7-b6f8-113bae4d4353}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_TVH", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (TVH)"), "custom-reports-caisse", "{fe6179b7-0ac4-4974-9054-cd2a2e676a5c}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_TVH", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (TVH)"), "custom-reports-caisse", "{a2387dc3-e475-4fd9-a073-681d1f91a311}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_TPSTVQ", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (TPS+TVQ)"), "custom-reports-caisse", "{731fb04b-402b-41d3-97b7-ba22cec22aca}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_TPSTVQ", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (TPS+TVQ)"), "custom-reports-caisse", "{b0c92060-b48b-4cde-9be9-5559e721cf09}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_SUISSE", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (Suisse)"), "custom-reports-caisse", "{e94cde07-6638-4b48-95f9-047a51ff705f}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_SUISSE", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (Suisse)"), "custom-reports-caisse", "{f5dce967-491e-44eb-82d9-746b46dbb516}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_BELGIQUE", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (Belgique)"), "custom-reports-caisse", "{1a57865c-2ad4-4d2f-855a-137a07d675b0}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_BELGIQUE", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (Belgique)"), "custom-reports-caisse", "{7cc84273-f2ed-496b-a6dc-b88f3e4c242e}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_DEFAUT_LUXEMBOURG", Import.Translate("pibasguidp,Format de ticket de caisse par défaut (Luxembourg)"), "custom-reports-caisse", "{70B2C713-5C8D-480B-B0CB-F6C4232623F4}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("TICKET_CAISSE_SANSPRIX_DEFAUT_LUXEMBOURG", Import.Translate("pibasguidp,Format de ticket de caisse sans prix par défaut (Luxembourg)"), "custom-reports-caisse", "{B33FC999-1BDB-4261-A295-328BC4A52617}", ParamLocation.CustomReport));
			// The remaining cash documents are one slot each: register tape, sales edition,
			// defective item ticket, cheque, bon on ticket printer and deferred cheque.
			Params.AddParam(CustomReport.CreateParamsForReport("BANDE_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format de la bande de caisse"), "custom-reports-caisse", "{a27941c7-3b14-4807-a5c4-033494b6ad76}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("VENTES_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format de l'édition des ventes"), "custom-reports-caisse", "{d7ec158f-71af-4a2d-8046-22d473b4a082}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("MSG_DEFECTUEUX_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket d'article défectueux"), "custom-reports-caisse", "{cb71698c-1029-4318-b390-ecaaef08d1f5}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("CHEQUE_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format d'édition des chèques"), "custom-reports-caisse", "{a86bfa06-11a0-4023-aba9-33e48c76bec4}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format d'édition des bons sur imprimante ticket"), "custom-reports-caisse", "{575e75bc-427c-4f15-8111-76797a500c91}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_CHEQUEDIFF_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format d'édition de chèque differé"), "custom-reports-caisse", "{5eee2d9d-7877-4334-8065-df7a5632a155}", ParamLocation.CustomReport));
			// The five SAISIE_BARRE_ slots cover barcode entry tickets for price change,
			// inventory, reception, supplier return and transfer; their keys end in _CAISSE_DEFAUT
			// like most other cash slots.
			Params.AddParam(CustomReport.CreateParamsForReport("SAISIE_BARRE_PRIX_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket de saisie de changement de prix par codes barres"), "custom-reports-caisse", "{8695f367-091c-448f-90a6-d1e0ee9c3afd}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("SAISIE_BARRE_INV_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket de saisie d'inventaire par codes barres"), "custom-reports-caisse", "{79cb04ce-de66-4187-b057-e90f73d81f3f}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("SAISIE_BARRE_REC_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket de saisie de réception par codes barres"), "custom-reports-caisse", "{3a673e91-456f-40e7-bb14-86efd3f8fca1}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("SAISIE_BARRE_MVT_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket de saisie de retour fournisseur par codes barres"), "custom-reports-caisse", "{976676ab-88d7-4205-83c4-a4b4b1fe84b1}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("SAISIE_BARRE_TRA_CAISSE_DEFAUT", Import.Translate("pibasguidp,Format du ticket de saisie de transfert par codes barres"), "custom-reports-caisse", "{078fe3ca-3736-490d-98a3-3e049977e166}", ParamLocation.CustomReport));
			// TRANSFERT_TICKET_DEFAUT is the ticket print of transfers; it and the four _TICKET
			// slots after it bring the cash block to 32 slots.
			Params.AddParam(CustomReport.CreateParamsForReport("TRANSFERT_TICKET_DEFAUT", Import.Translate("pibasguidp,Format du ticket d'impression des transferts"), "custom-reports-caisse", "{172ec27d-afa4-4196-b4fa-326a9171c830}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_DEVIS_CLIENT_TICKET", Import.Translate("pibasguidp,Format du ticket d'impression des devis clients"), "custom-reports-caisse", "{C6A9E897-53EA-40CA-96DA-15AAD243F94E}", ParamLocation.CustomReport));
			// INTERNET_CDE_BONCDE_TICKET is the only web order format declared here, and it has no
			// counterpart in custom-reports-client.
			Params.AddParam(CustomReport.CreateParamsForReport("INTERNET_CDE_BONCDE_TICKET", Import.Translate("pibasguidp,Format du ticket d'impression des commandes internets"), "custom-reports-caisse", "{9EC152A7-38EE-4985-B6B6-F5971108769E}", ParamLocation.CustomReport));
			Params.AddParam(CustomReport.CreateParamsForReport("BON_COMMANDE_CLIENT_TICKET", Import.Translate("pibasguidp,Format du ticket d'impression des commandes clients"), "custom-reports-caisse", "{1281B2F7-81B3-4867-9E8C-BA60F758B6F2}", ParamLocation.CustomReport));
			// Last registration of the method; nothing is returned, and the whole effect lies in
			// what was added to Params.
			Params.AddParam(CustomReport.CreateParamsForReport("BON_RESERVATION_CLIENT_TICKET", Import.Translate("pibasguidp,Format du ticket d'impression des réservations"), "custom-reports-caisse", "{E23B76B7-93FB-4071-B6BD-CEEFD72A01F0}", ParamLocation.CustomReport));
		}
	}
}
