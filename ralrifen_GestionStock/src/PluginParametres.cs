/*
 * Registers this plug-in's settings categories and parameters in the ParamsSet it is handed, then
 * reports the plug-in's name. SetParamsList first lets the base plugin add its own entries. It
 * then adds four categories taken from other plug-ins and seven of its own, and finally every
 * parameter, each with a category key, a type, a default and a storage location. Most parameters
 * are stored under USER, the classification group under GLOBAL and a single caisse number under
 * NETWORK. Two blocks are built by loops, so their keys come from a counter or a list of names
 * rather than being written out.
 */
using System;
using System.Drawing;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

namespace ralrifen_GestionStock
{
	/// <summary>
	/// Réglages de la gestion des stocks et des ventes que lit le code des parties (LocalComportement,
	/// listes, ventes, bons, clients) et qu'aucun autre plug-in ne déclare : le type vient de la
	/// lecture (GetBool, GetInt32, ...), la valeur par défaut de ce que le code attend, sinon celle du type.
	/// </summary>
	public class PluginParametres : PlugIns.Plugin
	{
		/// <summary>
		/// Each AddCategory call takes the parent key first, an empty string meaning top level, and
		/// the new key second. The first argument of each Param names the category key it belongs
		/// under, so it must be spelled exactly as that category's key.
		/// </summary>
		public override void SetParamsList(ParamsSet Params)
		{
			// The base call runs before anything is added here, so whatever the base plugin
			// registers is already in Params when the categories below are added.
			base.SetParamsList(Params);

			// Catégories des plug-ins Port et torbeZo, reprises telles quelles
			Params.AddCategory(new ParamCategory("", "Magasins", LoadPack.Translate("Gestion des ventes"), "paramMagasin"));
			// OptionsVente and OptionsGeneralesSaisiesClient are the only categories in this
			// method built with the extra integer argument, 0 and 1, placed between the key and
			// the translated label.
			Params.AddCategory(new ParamCategory("Magasins", "OptionsVente", 0, LoadPack.Translate("Options de ventes"), ""));
			// Client is a top-level category (empty parent), and both
			// OptionsGeneralesSaisiesClient and GestionStockRGPD hang under it.
			Params.AddCategory(new ParamCategory("", "Client", LoadPack.Translate("Fichier client"), "clients"));
			Params.AddCategory(new ParamCategory("Client", "OptionsGeneralesSaisiesClient", 1, LoadPack.Translate("Options de saisie par défaut"), ""));

			// Les siennes, sous les catégories de premier niveau des autres plug-ins
			Params.AddCategory(new ParamCategory("OptionsGenerales", "GestionStockDefauts", LoadPack.Translate("Valeurs par défaut"), ""));
			Params.AddCategory(new ParamCategory("OptionsGenerales", "GestionStockArticles", LoadPack.Translate("Articles"), ""));
			Params.AddCategory(new ParamCategory("OptionsGenerales", "GestionStockClassifications", LoadPack.Translate("Classifications et tarifs"), ""));
			Params.AddCategory(new ParamCategory("OptionsGenerales", "GestionStockMouvements", LoadPack.Translate("Mouvements de stock"), ""));
			Params.AddCategory(new ParamCategory("OptionsGenerales", "GestionStockMail", LoadPack.Translate("Envoi des e-mails"), ""));
			// GestionStockBons hangs under Magasins and GestionStockRGPD under Client, and both
			// parents are added a few lines earlier, so each parent is in Params before its
			// children.
			Params.AddCategory(new ParamCategory("Magasins", "GestionStockBons", LoadPack.Translate("Bons"), ""));
			Params.AddCategory(new ParamCategory("Client", "GestionStockRGPD", LoadPack.Translate("RGPD"), ""));

			// OptionsListes, ThemeListesColors, ThemeWindows, ThemeMenus and System receive
			// parameters here, yet no AddCategory call in this method creates them.
			Params.AddParam(new Param("OptionsListes", "ParamsFiltreMag", "ParamsFiltreMag", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsListes", "ParamsPrincipauxFiltre", "ParamsPrincipauxFiltre", ParamType.Text, "", ParamLocation.USER, ""));
			// SepOptionsListes is the one list option with a non-empty text default: a reader gets
			// a semicolon even before any value is saved.
			Params.AddParam(new Param("OptionsListes", "SepOptionsListes", "SepOptionsListes", ParamType.Text, ";", ParamLocation.USER, ""));
			// Couleurs des colonnes d'analyse des listes (Listes.CouleurAnalyse), une par InfoCouleur
			for (int i = 0; i <= 26; i++)
				Params.AddParam(new Param("ThemeListesColors", "EcritureLinecolor" + i, "EcritureLinecolor" + i, ParamType.Color, Color.Black, ParamLocation.USER, ""));

			// Unlike the list colors, this one defaults to Color.Empty, whose IsEmpty is true, so
			// an unset value can be told apart from black.
			Params.AddParam(new Param("ThemeWindows", "ParamsCouleurfond2", "ParamsCouleurfond2", ParamType.Color, Color.Empty, ParamLocation.USER, ""));

			Params.AddParam(new Param("ThemeMenus", "ToolBarCompo", "ToolBarCompo", ParamType.Text, "", ParamLocation.USER, ""));
			// ToolBarCompo starts as an empty string and ToolBarSize as 0, so code reading them
			// gets those values until a user saves others.
			Params.AddParam(new Param("ThemeMenus", "ToolBarSize", "ToolBarSize", ParamType.Integer, 0, ParamLocation.USER, ""));

			// Both System parameters are stored per user, like most of this list; autoport
			// defaults to 0 and ParamsAllowUsingMetrics to false.
			Params.AddParam(new Param("System", "autoport", "autoport", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("System", "ParamsAllowUsingMetrics", "ParamsAllowUsingMetrics", ParamType.Bool, false, ParamLocation.USER, ""));

			// In the defaults block, text values start empty, booleans false and integers 0,
			// except where a line states otherwise, as ParamTailleDecimal does.
			Params.AddParam(new Param("GestionStockDefauts", "AutoLocalisation", "AutoLocalisation", ParamType.Bool, false, ParamLocation.USER, ""));
			// The maps service (geocoding of towns, the sales map of 015): a stand-in on 127.0.0.1 in the tests.
			Params.AddParam(new Param("GestionStockDefauts", "ParamsAdresseServiceCartes", "ParamsAdresseServiceCartes", ParamType.Text, "http://maps.google.com", ParamLocation.USER, ""));
			// DepotDefaut, MonnaieDefaut, PaysDefaut and SocieteDefaut all start as empty strings,
			// so a reader cannot tell "not set" from a saved blank.
			Params.AddParam(new Param("GestionStockDefauts", "DepotDefaut", "DepotDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "JourDebutSemaine", "JourDebutSemaine", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "MonnaieDefaut", "MonnaieDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "MonnaiesSynchrone", "MonnaiesSynchrone", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "NumFormatFacture", "NumFormatFacture", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "ParamsPlanAchatTempReel", "ParamsPlanAchatTempReel", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "ParamsWebsiteDefaut", "ParamsWebsiteDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			// ParamTailleDecimal is the only integer in this block whose default is not zero: a
			// reader gets 2 until another value is saved.
			Params.AddParam(new Param("GestionStockDefauts", "ParamTailleDecimal", "ParamTailleDecimal", ParamType.Integer, 2, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "PaysDefaut", "PaysDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "SocieteDefaut", "SocieteDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "TypeJdS", "TypeJdS", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "TypeMagasin", "TypeMagasin", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockDefauts", "TypeVendeur", "TypeVendeur", ParamType.Integer, 0, ParamLocation.USER, ""));

			// Every boolean in the articles block starts false, so each option reads false until a
			// user saves it on.
			Params.AddParam(new Param("GestionStockArticles", "AutoCollection", "AutoCollection", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "CollectionDefaut", "CollectionDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "LibCritereUse", "LibCritereUse", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "LibModeleUse", "LibModeleUse", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "MarqFournAssocies", "MarqFournAssocies", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "MotPACode", "MotPACode", ParamType.Text, "", ParamLocation.USER, ""));
			// The m suffix makes the boxed default a decimal, matching ParamType.Decimal; a plain
			// 0 would box an int instead.
			Params.AddParam(new Param("GestionStockArticles", "MultFourDefaut", "MultFourDefaut", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamCodeFournisseur", "ParamCodeFournisseur", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamCreationPrixCatalogue", "ParamCreationPrixCatalogue", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamEtiquetteDefault", "ParamEtiquetteDefault", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamForceEtiquette", "ParamForceEtiquette", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamForceGrilleTaille", "ParamForceGrilleTaille", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamForceTaxe", "ParamForceTaxe", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationAllArticle", "ParamGenerationAllArticle", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationAllPrix", "ParamGenerationAllPrix", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationArticle", "ParamGenerationArticle", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationGencod", "ParamGenerationGencod", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationRefCode", "ParamGenerationRefCode", ParamType.Bool, false, ParamLocation.USER, ""));
			// ParamGenerationScriptGencod and the ParamGenerationScriptGencodParams text on the
			// next line are two independent keys, each registered with its own default.
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationScriptGencod", "ParamGenerationScriptGencod", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGenerationScriptGencodParams", "ParamGenerationScriptGencodParams", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamGrilleTailleDefault", "ParamGrilleTailleDefault", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamMaskArticle", "ParamMaskArticle", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamMaskGencod", "ParamMaskGencod", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamPABrut", "ParamPABrut", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamsCodeBarresparciel", "ParamsCodeBarresparciel", ParamType.Bool, false, ParamLocation.USER, ""));
			// This key is spelled all in lower case, unlike its neighbours, and code that reads it
			// has to use exactly this spelling.
			Params.AddParam(new Param("GestionStockArticles", "paramscodebarresprologbase", "paramscodebarresprologbase", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamsVerifeAlpha", "ParamsVerifeAlpha", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamsVerifeCle", "ParamsVerifeCle", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamTaxeDefault", "ParamTaxeDefault", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamVisibleEtiquette", "ParamVisibleEtiquette", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamVisibleGrilleTaille", "ParamVisibleGrilleTaille", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "ParamVisibleTaxe", "ParamVisibleTaxe", ParamType.Bool, false, ParamLocation.USER, ""));
			// TypeCritere and TypeModele are integers starting at 0, like LibCritereUse and
			// LibModeleUse above them; the meaning of each number lies with the code that reads
			// them.
			Params.AddParam(new Param("GestionStockArticles", "TypeCritere", "TypeCritere", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockArticles", "TypeModele", "TypeModele", ParamType.Integer, 0, ParamLocation.USER, ""));

			// Every classification parameter is stored under ParamLocation.GLOBAL, unlike the USER
			// location of the blocks around it; changing one of these location arguments changes
			// where that value is kept.
			Params.AddParam(new Param("GestionStockClassifications", "ParametreClassification", "ParametreClassification", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			// The name keys come in sets: four Cat, four Niv and six PV letters, A to F, each
			// starting as an empty text.
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameCat1", "ParamsClassNameCat1", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameCat2", "ParamsClassNameCat2", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameCat3", "ParamsClassNameCat3", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameCat4", "ParamsClassNameCat4", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameNiv1", "ParamsClassNameNiv1", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameNiv2", "ParamsClassNameNiv2", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameNiv3", "ParamsClassNameNiv3", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNameNiv4", "ParamsClassNameNiv4", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVA", "ParamsClassNamePVA", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVB", "ParamsClassNamePVB", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVC", "ParamsClassNamePVC", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVD", "ParamsClassNamePVD", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVE", "ParamsClassNamePVE", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassNamePVF", "ParamsClassNamePVF", ParamType.Text, "", ParamLocation.GLOBAL, ""));
			// The ClassUse integers mirror the ClassName keys except for PVA, which has a name key
			// but no use key; PVB to PVF have both.
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseCat1", "ParamsClassUseCat1", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseCat2", "ParamsClassUseCat2", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseCat3", "ParamsClassUseCat3", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseCat4", "ParamsClassUseCat4", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseNiv1", "ParamsClassUseNiv1", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseNiv2", "ParamsClassUseNiv2", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseNiv3", "ParamsClassUseNiv3", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUseNiv4", "ParamsClassUseNiv4", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUsePVB", "ParamsClassUsePVB", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUsePVC", "ParamsClassUsePVC", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUsePVD", "ParamsClassUsePVD", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUsePVE", "ParamsClassUsePVE", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));
			Params.AddParam(new Param("GestionStockClassifications", "ParamsClassUsePVF", "ParamsClassUsePVF", ParamType.Integer, 0, ParamLocation.GLOBAL, ""));

			// The movements block mixes booleans starting false with integers and decimals
			// starting at zero; each key is read on its own, with no link between them here.
			Params.AddParam(new Param("GestionStockMouvements", "ADispo", "ADispo", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionColonne", "OptionColonne", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefAll", "OptionsCoefAll", ParamType.Bool, false, ParamLocation.USER, ""));
			// The four coefficient keys for depot and magasin are decimals starting at 0m, while
			// OptionsCoefAll and OptionsCoefLocal are booleans.
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefDepot", "OptionsCoefDepot", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefDepotGeneral", "OptionsCoefDepotGeneral", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefLocal", "OptionsCoefLocal", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefMagasin", "OptionsCoefMagasin", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsCoefMagasinGeneral", "OptionsCoefMagasinGeneral", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsModificationEmetteur", "OptionsModificationEmetteur", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsOneFournisseur", "OptionsOneFournisseur", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsParametreTraAvancee", "OptionsParametreTraAvancee", ParamType.Bool, false, ParamLocation.USER, ""));
			// The four OptionsPolitique keys are integers starting at 0; what each number selects
			// is decided by the code that reads them.
			Params.AddParam(new Param("GestionStockMouvements", "OptionsPolitiqueDeSaisie", "OptionsPolitiqueDeSaisie", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsPolitiquePrixBoutique", "OptionsPolitiquePrixBoutique", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsPolitiquePrixCession", "OptionsPolitiquePrixCession", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsPolitiquePrixCessionvte", "OptionsPolitiquePrixCessionvte", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsRRTParDepot", "OptionsRRTParDepot", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMouvements", "OptionsSaisieNegatif", "OptionsSaisieNegatif", ParamType.Bool, false, ParamLocation.USER, ""));

			// The mail block mixes types: portmail is an integer starting at 0, sslmail and the
			// two OptionsTicketMail flags are booleans, and the other keys are texts starting
			// empty. None of them holds a usable value until a user saves one.
			Params.AddParam(new Param("GestionStockMail", "OptionsTicketMailActif", "OptionsTicketMailActif", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "OptionsTicketMailNoteLibreR2", "OptionsTicketMailNoteLibreR2", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "OptionsTicketMailNoteNoteR2", "OptionsTicketMailNoteNoteR2", ParamType.Text, "", ParamLocation.USER, ""));
			// portmail is stored as ParamType.Integer, so a value saved through this entry stays a
			// whole number.
			Params.AddParam(new Param("GestionStockMail", "portmail", "portmail", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "pwmail", "pwmail", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "sslmail", "sslmail", ParamType.Bool, false, ParamLocation.USER, ""));
			// testmail, urlmail and usermail are texts with empty defaults, stored per user like
			// the rest of the block.
			Params.AddParam(new Param("GestionStockMail", "testmail", "testmail", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "urlmail", "urlmail", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockMail", "usermail", "usermail", ParamType.Text, "", ParamLocation.USER, ""));

			// The OptionsVente parameters go under the category added with parent Magasins and
			// extra argument 0 above.
			Params.AddParam(new Param("OptionsVente", "FactDebitDelay", "FactDebitDelay", ParamType.Integer, 0, ParamLocation.USER, ""));
			// The sale screen's options (LocalComportement.TOptionVente reads them as "ParamsVente" + name).
			foreach (string n in "AutoCaissier AutoFT AutoVendeur Bons ClientBrouillard DesactiverLeChangementDeDebitEnAttente DetailVendeur Detailcaisse DocComptable EmpecherChangementDeDebitEnAttente ForceLaSaisieDUnClient ForceSaisieLocalisation Localisation OpenClavier RefuserLesArticleInexistant RemiseEs SortieBanque SortieBouillard SortieFeuilleJournee SortieZ ZA4 EnAveugle TactileBas TactileDroite ValiderLeCodeDebit".Split(' '))
				Params.AddParam(new Param("OptionsVente", "ParamsVente" + n, n, ParamType.Bool, false, ParamLocation.USER, ""));
			// The loop above splits its space-separated list into 25 names and registers each as a
			// boolean starting false. A double space in that list would yield an empty name and a
			// key that is just "ParamsVente". This loop builds keys the same way: No_Caissier
			// becomes the key ParamsVenteNo_Caissier, with the bare name as the third argument, as
			// a text starting empty. ParamsVenteTactileBas and ParamsVenteNo_TactileBas are
			// therefore two distinct keys of different types.
			foreach (string n in new[] { "No_Caissier", "No_TactileBas", "No_TactileDroite", "TaxeVenteDefaut" })
				Params.AddParam(new Param("OptionsVente", "ParamsVente" + n, n, ParamType.Text, "", ParamLocation.USER, ""));
			// CodeJournalVente, UrlChallenger and UrlVente are texts starting empty, while
			// TicketCsv is a boolean starting false.
			Params.AddParam(new Param("OptionsVente", "CodeJournalVente", "CodeJournalVente", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "TicketCsv", "TicketCsv", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "UrlChallenger", "UrlChallenger", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "UrlVente", "UrlVente", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "REPTICKER", "REPTICKER", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsAppelControllerExtension", "ParamsAppelControllerExtension", ParamType.Bool, false, ParamLocation.USER, ""));
			// iParamsP100Remise and iParamsP100Solde are booleans, separate from the integers
			// ParamsP100Remise and ParamsP100Solde registered further down; the leading i makes
			// them different keys.
			Params.AddParam(new Param("OptionsVente", "iParamsP100Remise", "iParamsP100Remise", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "iParamsP100Solde", "iParamsP100Solde", ParamType.Bool, false, ParamLocation.USER, ""));
			// ModeGestionCaisses and moisperention are integers starting at 0, and any mapping of
			// their values to choices lies with their readers.
			Params.AddParam(new Param("OptionsVente", "ModeGestionCaisses", "ModeGestionCaisses", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "moisperention", "moisperention", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "OptionsPromoEnsemble", "OptionsPromoEnsemble", ParamType.Bool, false, ParamLocation.USER, ""));
			// Both dates default to DateTime.MinValue, so a reader sees the earliest date a
			// DateTime can hold until a real date is saved, and a comparison with MinValue tells
			// the two apart.
			Params.AddParam(new Param("OptionsVente", "ParamDateSoleDebut", "ParamDateSoleDebut", ParamType.Date, DateTime.MinValue, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamDateSoleFin", "ParamDateSoleFin", ParamType.Date, DateTime.MinValue, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamNBJourTicketAfficher", "ParamNBJourTicketAfficher", ParamType.Integer, 0, ParamLocation.USER, ""));
			// The three rounding parameters use ParamType.Arrondi and take their default from
			// LocalComportement.DefautArrondi(), which is evaluated three times, once for each
			// Param, while SetParamsList runs.
			Params.AddParam(new Param("OptionsVente", "ParamsArrondi", "ParamsArrondi", ParamType.Arrondi, LocalComportement.DefautArrondi(), ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsArrondiRemise", "ParamsArrondiRemise", ParamType.Arrondi, LocalComportement.DefautArrondi(), ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsArrondiSolde", "ParamsArrondiSolde", ParamType.Arrondi, LocalComportement.DefautArrondi(), ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsArticlePhotoVide", "ParamsArticlePhotoVide", ParamType.Bool, false, ParamLocation.USER, ""));
			// ParamsdetaxeFlottant, ParamsdetaxeSup and ParamsDeviseSup are booleans starting
			// false, each read as its own key.
			Params.AddParam(new Param("OptionsVente", "ParamsdetaxeFlottant", "ParamsdetaxeFlottant", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsdetaxeSup", "ParamsdetaxeSup", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsDeviseSup", "ParamsDeviseSup", ParamType.Bool, false, ParamLocation.USER, ""));
			// ParamsDorrilixNJ and ParamsErreurAveugle are integers starting at 0.
			Params.AddParam(new Param("OptionsVente", "ParamsDorrilixNJ", "ParamsDorrilixNJ", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsErreurAveugle", "ParamsErreurAveugle", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsGestionFondCaisse", "ParamsGestionFondCaisse", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsIdentFondCaisse", "ParamsIdentFondCaisse", ParamType.Bool, false, ParamLocation.USER, ""));
			// paramsnocaisse is the only parameter in this method stored under
			// ParamLocation.NETWORK; every other sale option is stored under USER.
			Params.AddParam(new Param("OptionsVente", "paramsnocaisse", "paramsnocaisse", ParamType.Integer, 0, ParamLocation.NETWORK, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsNoteLibre", "ParamsNoteLibre", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsNoteNote", "ParamsNoteNote", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsNoteRemiseA", "ParamsNoteRemiseA", ParamType.Bool, false, ParamLocation.USER, ""));
			// Four of the five ParamsOuvrirLeTiroir keys are booleans starting false; the RG one
			// is a text starting empty.
			Params.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroir", "ParamsOuvrirLeTiroir", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroirES", "ParamsOuvrirLeTiroirES", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroirFC", "ParamsOuvrirLeTiroirFC", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroirFin", "ParamsOuvrirLeTiroirFin", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsOuvrirLeTiroirRG", "ParamsOuvrirLeTiroirRG", ParamType.Text, "", ParamLocation.USER, ""));
			// These integers start at 0 and share their names with the boolean iParamsP100 keys
			// registered above, less the leading i.
			Params.AddParam(new Param("OptionsVente", "ParamsP100Remise", "ParamsP100Remise", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsP100Solde", "ParamsP100Solde", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsRechercheArticlePhoto", "ParamsRechercheArticlePhoto", ParamType.Bool, false, ParamLocation.USER, ""));
			// These four are the only sale options whose default is true, so a reader gets true
			// for each until a user saves false.
			Params.AddParam(new Param("OptionsVente", "ParamsAideListeDesMagasin", "ParamsAideListeDesMagasin", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsAideLigneCommande", "ParamsAideLigneCommande", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsAideLigneDateCommande", "ParamsAideLigneDateCommande", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsAideLigneVente", "ParamsAideLigneVente", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsRFSInconnue", "ParamsRFSInconnue", ParamType.Bool, false, ParamLocation.USER, ""));
			// ParamsSeuilRb is a decimal starting at 0m, the only decimal in the sale options.
			Params.AddParam(new Param("OptionsVente", "ParamsSeuilRb", "ParamsSeuilRb", ParamType.Decimal, 0m, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsTauxFlottant", "ParamsTauxFlottant", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamsTypeAffichageVte", "ParamsTypeAffichageVte", ParamType.Integer, 0, ParamLocation.USER, ""));
			// The two ParamVenteAutoSelect booleans close the sale options and both start false.
			Params.AddParam(new Param("OptionsVente", "ParamVenteAutoSelectEmail", "ParamVenteAutoSelectEmail", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsVente", "ParamVenteAutoSelectImpression", "ParamVenteAutoSelectImpression", ParamType.Bool, false, ParamLocation.USER, ""));

			// Five kinds of bon share one set of keys: a Jour integer starting at 0, a Support
			// enum starting at OptionsBon.TSupport.Ticket, and Textdebut, Textfin and Titre texts
			// starting empty. Acomptes, Arrhes, Avoirs, Bonscadeaux and Chequecadeau all follow
			// this pattern.
			Params.AddParam(new Param("GestionStockBons", "ParamsAcomptesJour", "ParamsAcomptesJour", ParamType.Integer, 0, ParamLocation.USER, ""));
			// The default is passed as the enum member itself, so the boxed value is an
			// OptionsBon.TSupport and not its underlying number.
			Params.AddParam(new Param("GestionStockBons", "ParamsAcomptesSupport", "ParamsAcomptesSupport", ParamType.Enum, OptionsBon.TSupport.Ticket, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAcomptesTextdebut", "ParamsAcomptesTextdebut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAcomptesTextfin", "ParamsAcomptesTextfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAcomptesTitre", "ParamsAcomptesTitre", ParamType.Text, "", ParamLocation.USER, ""));
			// The Arrhes keys repeat the Acomptes pattern exactly, with only the kind name in the
			// key changed.
			Params.AddParam(new Param("GestionStockBons", "ParamsArrhesJour", "ParamsArrhesJour", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsArrhesSupport", "ParamsArrhesSupport", ParamType.Enum, OptionsBon.TSupport.Ticket, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsArrhesTextdebut", "ParamsArrhesTextdebut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsArrhesTextfin", "ParamsArrhesTextfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsArrhesTitre", "ParamsArrhesTitre", ParamType.Text, "", ParamLocation.USER, ""));
			// The Avoirs keys follow the same five-key pattern, with Support again starting at
			// Ticket.
			Params.AddParam(new Param("GestionStockBons", "ParamsAvoirsJour", "ParamsAvoirsJour", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAvoirsSupport", "ParamsAvoirsSupport", ParamType.Enum, OptionsBon.TSupport.Ticket, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAvoirsTextdebut", "ParamsAvoirsTextdebut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAvoirsTextfin", "ParamsAvoirsTextfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsAvoirsTitre", "ParamsAvoirsTitre", ParamType.Text, "", ParamLocation.USER, ""));
			// ParamsBonNJ stands outside the five groups: a single integer for the whole category,
			// starting at 0.
			Params.AddParam(new Param("GestionStockBons", "ParamsBonNJ", "ParamsBonNJ", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxJour", "ParamsBonscadeauxJour", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxSupport", "ParamsBonscadeauxSupport", ParamType.Enum, OptionsBon.TSupport.Ticket, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTextdebut", "ParamsBonscadeauxTextdebut", ParamType.Text, "", ParamLocation.USER, ""));
			// Bonscadeaux has three texts beyond the shared set, Textdebutfin, TextFinfin and
			// Titrefin, so it has six texts in all against three for the other kinds.
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTextdebutfin", "ParamsBonscadeauxTextdebutfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTextfin", "ParamsBonscadeauxTextfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTextFinfin", "ParamsBonscadeauxTextFinfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTitre", "ParamsBonscadeauxTitre", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsBonscadeauxTitrefin", "ParamsBonscadeauxTitrefin", ParamType.Text, "", ParamLocation.USER, ""));
			// The Chequecadeau group starts with the same Jour integer as the others.
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauJour", "ParamsChequecadeauJour", ParamType.Integer, 0, ParamLocation.USER, ""));
			// ChequecadeauNonSecable is the only boolean in the bons block, and only the
			// Chequecadeau kind has one.
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauNonSecable", "ParamsChequecadeauNonSecable", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauSupport", "ParamsChequecadeauSupport", ParamType.Enum, OptionsBon.TSupport.Ticket, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauTextdebut", "ParamsChequecadeauTextdebut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauTextfin", "ParamsChequecadeauTextfin", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockBons", "ParamsChequecadeauTitre", "ParamsChequecadeauTitre", ParamType.Text, "", ParamLocation.USER, ""));

			// Defaults for client entry go under the category added with parent Client and extra
			// argument 1 above; the texts start empty.
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "EtqClientDefaut", "EtqClientDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			// EvenementClient1 and EvenementClient2 are numbered texts, and the RGPD block has
			// keys with the same numbers 1 and 2.
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "EvenementClient1", "EvenementClient1", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "EvenementClient2", "EvenementClient2", ParamType.Text, "", ParamLocation.USER, ""));
			// FactCliMode is an integer starting at 0, the only integer among the client entry
			// defaults.
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "FactCliMode", "FactCliMode", ParamType.Integer, 0, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsCarteDefaut", "ParamsCarteDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsIdentDefaut", "ParamsIdentDefaut", ParamType.Text, "", ParamLocation.USER, ""));
			// ParamsIdentLibre and ParamsSauvCP are booleans starting false.
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsIdentLibre", "ParamsIdentLibre", ParamType.Bool, false, ParamLocation.USER, ""));
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsSauvCP", "ParamsSauvCP", ParamType.Bool, false, ParamLocation.USER, ""));
			// The enum default TypeMembre.NomPremom is passed as the member itself, like the
			// TSupport defaults of the bons block.
			Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsTypeMembre", "ParamsTypeMembre", ParamType.Enum, TypeMembre.NomPremom, ParamLocation.USER, ""));

			// Les données personnelles de la fiche client : chacune permise tant que le réglage RGPD ne la retire pas.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDAdressCompementaire", "AutorisationRGPDAdressCompementaire", ParamType.Bool, true, ParamLocation.USER, ""));
			// The 28 RGPD keys share one shape: category GestionStockRGPD, the key repeated as the
			// third argument, Bool, default true and USER location.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDAdresse", "AutorisationRGPDAdresse", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDAnniversaire", "AutorisationRGPDAnniversaire", ParamType.Bool, true, ParamLocation.USER, ""));
			// This key contains an accented letter, so it is a different string from an unaccented
			// spelling, and readers must use exactly this one.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCompteDépart", "AutorisationRGPDCompteDépart", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCompteMembre", "AutorisationRGPDCompteMembre", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCPVille", "AutorisationRGPDCPVille", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCritere1", "AutorisationRGPDCritere1", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCritere2", "AutorisationRGPDCritere2", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDCritere3", "AutorisationRGPDCritere3", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDEmail", "AutorisationRGPDEmail", ParamType.Bool, true, ParamLocation.USER, ""));
			// Both Evènement keys carry an accented letter and must be read with exactly this
			// spelling.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDEvènement1", "AutorisationRGPDEvènement1", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDEvènement2", "AutorisationRGPDEvènement2", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDfax", "AutorisationRGPDfax", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDInfoLivraison", "AutorisationRGPDInfoLivraison", ParamType.Bool, true, ParamLocation.USER, ""));
			// AutorisationRGPDMagasin and AutorisationRGPDMembre start true, like every key in
			// this block, until a user saves false.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDMagasin", "AutorisationRGPDMagasin", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDMembre", "AutorisationRGPDMembre", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDMemo", "AutorisationRGPDMemo", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDNAF", "AutorisationRGPDNAF", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDPays", "AutorisationRGPDPays", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDRaisonSociale", "AutorisationRGPDRaisonSociale", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDRCS", "AutorisationRGPDRCS", ParamType.Bool, true, ParamLocation.USER, ""));
			// AutorisationRGPDSex, AutorisationRGPDSiret and the telephone keys below also start
			// true, so each is allowed unless a saved value says otherwise.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDSex", "AutorisationRGPDSex", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDSiret", "AutorisationRGPDSiret", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDTelautre", "AutorisationRGPDTelautre", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDTelfixe", "AutorisationRGPDTelfixe", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDTelPortable", "AutorisationRGPDTelPortable", ParamType.Bool, true, ParamLocation.USER, ""));
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDTypeCarte", "AutorisationRGPDTypeCarte", ParamType.Bool, true, ParamLocation.USER, ""));
			// AutorisationRGPDTypeClient is the last parameter this method registers; nothing is
			// added after the RGPD block.
			Params.AddParam(new Param("GestionStockRGPD", "AutorisationRGPDTypeClient", "AutorisationRGPDTypeClient", ParamType.Bool, true, ParamLocation.USER, ""));
		}

		/// <summary>
		/// Returns the fixed text ralrifen_GestionStock, the same as the root namespace, whatever
		/// the state of the instance.
		/// </summary>
		protected override string GetName()
		{
			return "ralrifen_GestionStock";
		}
	}
}
