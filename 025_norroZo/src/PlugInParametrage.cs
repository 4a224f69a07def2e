/*
 * Builds the settings tree this plugin contributes. It covers logging, the visual theme, general
 * options, size grids, slideshow photos, list keyboard timing and two service values.
 * SetParamsList first lets the base plugin fill the set, then adds each category and each
 * parameter. A category is named by its parent key, and a parameter by the category key it belongs
 * to. Every user-visible label and help text goes through LoadPack.Translate, while the keys are
 * passed untranslated. GetName and GetEntries give the plugin the name "Utils2" and an empty entry
 * list.
 */
using System.Drawing;
using TemplateObjet.ParamsControl;
using LoadResources;
using DalvaFen;

namespace norroZo
{
    /// <summary>
    /// Plugin that only declares parameters. It overrides the base Plugin hooks for the parameter
    /// list, its name and its entries.
    /// </summary>
    public class PluginParametrage : PlugIns.Plugin
    {
        /// <summary>
        /// Fills the given set in one pass with hard-coded definitions. A category is added before
        /// any subcategory or parameter that names it, and the whole method keeps that order. The
        /// default passed to each Param matches its ParamType: bool for boolean, int for INTEGER,
        /// Color for COLOR, a font for FONT, and a string for STRING.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            // The base implementation runs first, so its parameters are in the set before any of
            // the definitions below.
            base.SetParamsList(Params);

            // Top-level categories pass an empty parent key and a non-empty last argument.
            // Subcategories such as LogParams pass an empty last argument instead.
            Params.AddCategory(new ParamCategory("", "System", LoadPack.Translate("Paramétrage"), "paramSysteme"));
            // LogParams is a child of System and groups the four logging switches that follow.
            Params.AddCategory(new ParamCategory("System", "LogParams", LoadPack.Translate("Gestion des journaux (log)"), ""));
            // The logging parameters use ParamLocation.NETWORK, while the theme parameters further
            // down use USER. Debug mode is off by default.
            Params.AddParam(new Param("LogParams", "ParamsVegaLogsDebug", LoadPack.Translate("Mode debug"), ParamType.boolean, false,
                ParamLocation.NETWORK, LoadPack.Translate("Activer le mode de débogage")));
            // Windowed log view, off by default.
            Params.AddParam(new Param("LogParams", "ParamsVegaLogsIntoWindows", LoadPack.Translate("Journal d'application fenêtré"), ParamType.boolean, false,
                ParamLocation.NETWORK, LoadPack.Translate("Obtenir une fenêtre de suivi du journal")));
            // On-disk logging is off by default. It pairs with ParamsVegaLogsDiskFilename, the
            // next parameter.
            Params.AddParam(new Param("LogParams", "ParamsVegaLogsIntoDisk", LoadPack.Translate("Journal d'application disque"), ParamType.boolean, false,
                ParamLocation.NETWORK, LoadPack.Translate("Obtenir un journal stocké sur le disque")));
            // The file name is a STRING whose default is empty. The help text describes it as both
            // the name and the location of the disk log.
            Params.AddParam(new Param("LogParams", "ParamsVegaLogsDiskFilename", LoadPack.Translate("Fichier du journal d'application disque"), ParamType.STRING, "",
                ParamLocation.NETWORK, LoadPack.Translate("Nom et emplacement du journal stocké sur le disque")));

            // Theme is the root of every colour and font parameter up to the Web category. All of
            // these are stored with ParamLocation.USER.
            Params.AddCategory(new ParamCategory("", "Theme", LoadPack.Translate("Environnement graphique"), "paramTheme"));
            // The error-bubble settings sit in their own subcategory under Theme.
            Params.AddCategory(new ParamCategory("Theme", "ThemeUserAlerts", LoadPack.Translate("Bulles d'erreur"), ""));
            // The default of 20 is a percentage of transparency for the bubbles, according to the
            // help text.
            Params.AddParam(new Param("ThemeUserAlerts", "ParamsUserAlertTransparency", LoadPack.Translate("Transparence"), ParamType.INTEGER, 20,
                ParamLocation.USER, LoadPack.Translate("Degré de transparence (en pourcentage) des bulles")));
            // The default background is Color.Crimson and the default title text is Color.White,
            // from the next parameter.
            Params.AddParam(new Param("ThemeUserAlerts", "ParamsUserAlertBackColor", LoadPack.Translate("Couleur des bulles"), ParamType.COLOR, Color.Crimson,
                ParamLocation.USER, LoadPack.Translate("Couleur de fond des bulles d'erreur")));
            Params.AddParam(new Param("ThemeUserAlerts", "ParamsUserAlertTitleForeColor", LoadPack.Translate("Couleur du titre"), ParamType.COLOR, Color.White,
                ParamLocation.USER, LoadPack.Translate("Couleur d'écriture du titre des bulles d'erreur")));

            Params.AddCategory(new ParamCategory("Theme", "ThemeColors", LoadPack.Translate("Couleurs générales"), ""));
            Params.AddCategory(new ParamCategory("ThemeColors", "ThemeColorsSaisie", LoadPack.Translate("Texte && Saisie"), ""));
            Params.AddCategory(new ParamCategory("ThemeColors", "ThemeColorsTotaux", LoadPack.Translate("Totaux"), ""));
            Params.AddCategory(new ParamCategory("ThemeColors", "ThemeColorsMark", LoadPack.Translate("Marqueurs"), ""));
            // Defaults that use SystemColors follow the operating system palette, not a fixed ARGB
            // value.
            Params.AddParam(new Param("ThemeColorsSaisie", "ParamsCouleurSaisie", LoadPack.Translate("Saisie"), ParamType.COLOR, SystemColors.WindowText, ParamLocation.USER, LoadPack.Translate("Couleur dans les zones de saisies")));
            Params.AddParam(new Param("ThemeColorsSaisie", "ParamsCouleurText", LoadPack.Translate("Normal"), ParamType.COLOR, SystemColors.WindowText, ParamLocation.USER, LoadPack.Translate("Couleur d'écriture normale")));
            // Totals default to Color.Firebrick text on the SystemColors.Window background.
            Params.AddParam(new Param("ThemeColorsTotaux", "ParamsCouleurTextTotal", LoadPack.Translate("Totalisations"), ParamType.COLOR, Color.Firebrick, ParamLocation.USER, LoadPack.Translate("Couleur d'écriture des totalisations")));
            Params.AddParam(new Param("ThemeColorsTotaux", "ParamsCouleurFondTotal", LoadPack.Translate("Fond des totalisations"), ParamType.COLOR, SystemColors.Window, ParamLocation.USER, LoadPack.Translate("Couleur de fond des totalisations")));
            // The three ParamsCouleurImportant keys are numbered 1 to 3. Their labels are Maximum,
            // Alerte and Marqueur.
            Params.AddParam(new Param("ThemeColorsMark", "ParamsCouleurImportant1", LoadPack.Translate("Maximum"), ParamType.COLOR, Color.Firebrick, ParamLocation.USER, LoadPack.Translate("Couleur du plus grand nombre dans une liste")));
            Params.AddParam(new Param("ThemeColorsMark", "ParamsCouleurImportant2", LoadPack.Translate("Alerte"), ParamType.COLOR, Color.Red, ParamLocation.USER, LoadPack.Translate("Couleur des textes importants")));
            Params.AddParam(new Param("ThemeColorsMark", "ParamsCouleurImportant3", LoadPack.Translate("Marqueur"), ParamType.COLOR, Color.Black, ParamLocation.USER, LoadPack.Translate("Couleur de texte des marqueurs")));

            // Colours, fonts and other list options form three subcategories under ThemeListes.
            Params.AddCategory(new ParamCategory("Theme", "ThemeListes", LoadPack.Translate("Couleurs des listes"), ""));
            Params.AddCategory(new ParamCategory("ThemeListes", "ThemeListesColors", LoadPack.Translate("Couleurs"), ""));
            Params.AddCategory(new ParamCategory("ThemeListes", "ThemeListesOther", LoadPack.Translate("Autres"), ""));
            Params.AddCategory(new ParamCategory("ThemeListes", "ThemeListesFonts", LoadPack.Translate("Ecriture"), ""));
            Params.AddParam(new Param("ThemeListesColors", "ParamsCouleurEcriture", LoadPack.Translate("Couleur d'écriture"), ParamType.COLOR, SystemColors.WindowText, ParamLocation.USER, LoadPack.Translate("Couleur d'écriture dans les listes")));
            // Key ParamsCouleurLigne2 holds the plain list background. Key ParamsCouleurLigne1, on
            // the next line, holds the alternate row colour.
            Params.AddParam(new Param("ThemeListesColors", "ParamsCouleurLigne2", LoadPack.Translate("Couleur de fond de la liste"), ParamType.COLOR, Color.White, ParamLocation.USER, LoadPack.Translate("Couleur de fond de la liste")));
            // The alternate row colour has alpha 76 out of 255, about 30 percent opacity, and RGB
            // 211,211,211. It is a translucent light gray laid over the list background.
            Params.AddParam(new Param("ThemeListesColors", "ParamsCouleurLigne1", LoadPack.Translate("Ligne alternative"), ParamType.COLOR, Color.FromArgb(76, 211, 211, 211), ParamLocation.USER, LoadPack.Translate("Couleur de la ligne alternative dans les listes")));
            Params.AddParam(new Param("ThemeListesColors", "ParamsCouleurSelect", LoadPack.Translate("Couleur de sélection"), ParamType.COLOR, Color.DarkOrange, ParamLocation.USER, LoadPack.Translate("Couleur de sélection dans les liste")));
            Params.AddParam(new Param("ThemeListesColors", "ParamsCouleurGrille", LoadPack.Translate("Couleur de la grille"), ParamType.COLOR, Color.Silver, ParamLocation.USER, LoadPack.Translate("Couleur du cadrillage dans les listes")));
            // Font defaults come from calls on LocalComportement.parTheme, made each time this
            // method runs. The header and row fonts both use GetFontDefault.
            Params.AddParam(new Param("ThemeListesFonts", "ParamsFontEntete", LoadPack.Translate("Police de caractères des entêtes"), ParamType.FONT, TemplateObjet.ParamsControl.LocalComportement.parTheme.GetFontDefault(), ParamLocation.USER, LoadPack.Translate("Police de caractères des entêtes des listes")));
            Params.AddParam(new Param("ThemeListesFonts", "ParamsFontLigne", LoadPack.Translate("Police de caractères des lignes"), ParamType.FONT, TemplateObjet.ParamsControl.LocalComportement.parTheme.GetFontDefault(), ParamLocation.USER, LoadPack.Translate("Police de caractères des menus des lignes des listes")));
            // Row alternation is on by default. This boolean goes with the ParamsCouleurLigne1
            // colour above.
            Params.AddParam(new Param("ThemeListesOther", "ParamsUneligneSur2", LoadPack.Translate("Alternance des couleurs"), ParamType.boolean, true, ParamLocation.USER, LoadPack.Translate("Active l'affichage d'une ligne sur deux de couleurs différentes dans les listes")));

            // The window category holds one colour and one font parameter.
            Params.AddCategory(new ParamCategory("Theme", "ThemeWindows", LoadPack.Translate("Couleurs des fenêtres"), ""));
            // The window background is fully opaque, with alpha 0xff, and each colour channel is
            // 0xef (239), a very light gray.
            Params.AddParam(new Param("ThemeWindows", "ParamsCouleurfond1", LoadPack.Translate("Couleur de fond de la fenêtre"), ParamType.COLOR, Color.FromArgb(0xff, 0xef, 0xef, 0xef), ParamLocation.USER, LoadPack.Translate("Couleur de fond de la fenêtre")));
            // The window font default comes from GetFontDefaultHistoric, not from GetFontDefault
            // as for the lists.
            Params.AddParam(new Param("ThemeWindows", "ParamsFontFenetre", LoadPack.Translate("Police de caractères"), ParamType.FONT, TemplateObjet.ParamsControl.LocalComportement.parTheme.GetFontDefaultHistoric(), ParamLocation.USER, LoadPack.Translate("Police de caractères")));

            // ThemeMenus has two subcategories. The style-bar parameters are added before the menu
            // colour parameters, which works because both categories already exist by then.
            Params.AddCategory(new ParamCategory("Theme", "ThemeMenus", LoadPack.Translate("Couleurs des menus"), ""));
            Params.AddCategory(new ParamCategory("ThemeMenus", "ThemeMenusColors", LoadPack.Translate("Style des menus"), ""));
            Params.AddCategory(new ParamCategory("ThemeMenus", "ThemeMenusStyleBar", LoadPack.Translate("Barre verticale des menus"), ""));
            // The vertical colour bar is on by default. ParamsCouleurBarMenu on the next line
            // gives its colour, Color.Gainsboro.
            Params.AddParam(new Param("ThemeMenusStyleBar", "ParamsBar", LoadPack.Translate("Barre de couleur"), ParamType.boolean, true, ParamLocation.USER, LoadPack.Translate("Affiche une barre de couleur sur le coté du menu")));
            Params.AddParam(new Param("ThemeMenusStyleBar", "ParamsCouleurBarMenu", LoadPack.Translate("Couleur de la barre"), ParamType.COLOR, Color.Gainsboro, ParamLocation.USER, LoadPack.Translate("Couleur de la barre sur le coté du menu")));

            // The menu font default comes from GetFontDefaulGrandTaille.
            Params.AddParam(new Param("ThemeMenusColors", "ParamsFontMenu", LoadPack.Translate("Police de caractères"), ParamType.FONT, TemplateObjet.ParamsControl.LocalComportement.parTheme.GetFontDefaulGrandTaille(), ParamLocation.USER, LoadPack.Translate("Police de caractères des menus")));
            Params.AddParam(new Param("ThemeMenusColors", "ParamsCouleurTextMenu", LoadPack.Translate("Couleur des textes des menus"), ParamType.COLOR, SystemColors.MenuText, ParamLocation.USER, LoadPack.Translate("Couleur des textes des menus")));
            Params.AddParam(new Param("ThemeMenusColors", "ParamsCouleurFondMenu", LoadPack.Translate("Couleur de fond des menus"), ParamType.COLOR, SystemColors.Menu, ParamLocation.USER, LoadPack.Translate("Couleur de fond des menus")));
            // The selection colour defaults to Color.DarkOrange, the same default as list
            // selection in ParamsCouleurSelect.
            Params.AddParam(new Param("ThemeMenusColors", "ParamsCouleurSelecteMenu", LoadPack.Translate("Couleur de sélection"), ParamType.COLOR, Color.DarkOrange, ParamLocation.USER, LoadPack.Translate("Couleur de sélection dans les menus")));

            // A separator line is described by a start colour and an end colour: ActiveCaption and
            // Control by default.
            Params.AddCategory(new ParamCategory("Theme", "ThemeSeparators", LoadPack.Translate("Traits de séparation"), ""));
            Params.AddParam(new Param("ThemeSeparators", "ParamsCouleurSeparateur1", LoadPack.Translate("Couleur de début"), ParamType.COLOR, SystemColors.ActiveCaption, ParamLocation.USER, LoadPack.Translate("Couleur de début du trait de séparation")));
            Params.AddParam(new Param("ThemeSeparators", "ParamsCouleurSeparateur2", LoadPack.Translate("Couleur de fin"), ParamType.COLOR, SystemColors.Control, ParamLocation.USER, LoadPack.Translate("Couleur de fin du trait de séparation")));

            // Four colours for the 3D charts: background, base, zero level and side panels.
            Params.AddCategory(new ParamCategory("Theme", "Graph3D", LoadPack.Translate("Graphiques en 3D"), ""));
            Params.AddParam(new Param("Graph3D", "ParamsCouleurBackground", LoadPack.Translate("Arrière plan"), ParamType.COLOR, Color.White, ParamLocation.USER, LoadPack.Translate("Couleur d'arrière plan du graphique")));
            Params.AddParam(new Param("Graph3D", "ParamsCouleurBase", LoadPack.Translate("Base du graphique"), ParamType.COLOR, Color.Moccasin, ParamLocation.USER, LoadPack.Translate("Couleur de la base du graphique")));
            Params.AddParam(new Param("Graph3D", "ParamsCouleurNiveauZero", LoadPack.Translate("Niveau Zéro"), ParamType.COLOR, Color.SteelBlue, ParamLocation.USER, LoadPack.Translate("Couleur du niveau zéro")));
            Params.AddParam(new Param("Graph3D", "ParamsCouleurPans", LoadPack.Translate("Couleur des pans"), ParamType.COLOR, Color.Silver, ParamLocation.USER, LoadPack.Translate("Couleur des pans du graphique")));

            // The category key is "Web" but its translated label is "Informations". Its parameter
            // keys end in Html.
            Params.AddCategory(new ParamCategory("Theme", "Web", LoadPack.Translate("Informations"), ""));
            // The title colours default to white text on Color.RoyalBlue.
            Params.AddParam(new Param("Web", "ParamsCouleurFondTitreHtml", LoadPack.Translate("Couleur de fond des titres"), ParamType.COLOR, Color.RoyalBlue, ParamLocation.USER, LoadPack.Translate("Couleur de fond des titres")));
            Params.AddParam(new Param("Web", "ParamsCouleurEcritureTitreHtml", LoadPack.Translate("Couleur des titres"), ParamType.COLOR, Color.White, ParamLocation.USER, LoadPack.Translate("Couleur des titres")));
            // The three alert colours default to Crimson, Orange and Blue, in order 1 to 3.
            Params.AddParam(new Param("Web", "ParamsCouleurAlert1Html", LoadPack.Translate("Alerte 1"), ParamType.COLOR, Color.Crimson, ParamLocation.USER, LoadPack.Translate("Alerte 1")));
            Params.AddParam(new Param("Web", "ParamsCouleurAlert2Html", LoadPack.Translate("Alerte 2"), ParamType.COLOR, Color.Orange, ParamLocation.USER, LoadPack.Translate("Alerte 2")));
            Params.AddParam(new Param("Web", "ParamsCouleurAlert3Html", LoadPack.Translate("Alerte 3"), ParamType.COLOR, Color.Blue, ParamLocation.USER, LoadPack.Translate("Alerte 3")));
            // Border colour, Color.Silver by default.
            Params.AddParam(new Param("Web", "ParamsCouleurBordureHtml", LoadPack.Translate("Bordure"), ParamType.COLOR, Color.Silver, ParamLocation.USER, LoadPack.Translate("Bordure")));

            /* OPTIONS GENERALES */
            Params.AddCategory(new ParamCategory("", "OptionsGenerales", LoadPack.Translate("Options générales"), "paramSaisie"));

            /* OPTIONS GENERALES */
            Params.AddParam(new Param("OptionsGenerales", "AlertDurationSec"
                                    , LoadPack.Translate("Durée (en secondes) des alertes visuelles")
                                    , ParamType.INTEGER
                                    , 20
                                    , ParamLocation.USER
                                    , LoadPack.Translate("Indiquez ici une durée en secondes")));

            // Error bubbles stay 10 seconds by default, while visual alerts from the previous
            // parameter stay 20 seconds. Both are stored per user.
            Params.AddParam(new Param("OptionsGenerales", "ErrorBullDurationSec"
                                    , LoadPack.Translate("Durée (en secondes) d'affichage des bulles d'erreur")
                                    , ParamType.INTEGER
                                    , 10
                                    , ParamLocation.USER
                                    , LoadPack.Translate("Indiquez ici une durée en secondes")));

            // Gestiontailles is nested under OptionsGenerales, the top-level category declared
            // just above.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "Gestiontailles", LoadPack.Translate("Gestion des «Tailles»"), ""));

            /* GESTION TAILLES */
            Params.AddParam(new Param("Gestiontailles", "param_taillegt"
                                    , LoadPack.Translate("Nombre de tailles : consultez votre revendeur avant de modifier ce paramètre !")
                                    , ParamType.INTEGER
                                    , defval: 20
                                    , location: ParamLocation.GLOBAL
                                    , help: LoadPack.Translate("Nombre maximum de tailles dans une grille de tailles. Attention : il n'est pas toujours possible de diminuer ce paramètre")));
            // The column width defaults to 40 and is stored per user. param_taillegt, just before
            // it, is stored GLOBAL with a default of 20, and its help text warns that lowering it
            // is not always possible.
            Params.AddParam(new Param("Gestiontailles", "param_tailledefaut"
                                    , LoadPack.Translate("Largeur des colonnes de tailles par défaut dans les listes")
                                    , ParamType.INTEGER
                                    , defval: 40
                                    , location: ParamLocation.USER
                                    , help: LoadPack.Translate("Largeur des colonnes de tailles par défaut dans les listes")));

            /* GESTION DIAPO */
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsGeneralesDiapo", LoadPack.Translate("Options de diaporama"), ""));
            // Slideshow options use ParamLocation.SERVICE, except ParamsDiversSqlPhotoMAXSIZE,
            // which is GLOBAL. Direct photo editing is on by default.
            Params.AddParam(new Param("OptionsGeneralesDiapo", "ParamsDiversSqlPhotoDE"
                                    , LoadPack.Translate("Autoriser la modification directe des photos")
                                    , ParamType.boolean
                                    , defval: true
                                    , location: ParamLocation.SERVICE
                                    , help: LoadPack.Translate("Si cette option est cochée, le système autorisera les utilisateurs à modifier les collections de photos depuis n'importe quelle fenêtre")));

            // Each photo stays on screen 3 seconds by default before the next one.
            Params.AddParam(new Param("OptionsGeneralesDiapo", "ParamsDiversSqlPhotoST"
                                    , LoadPack.Translate("Temps (en sec.) d'affichage des photos")
                                    , ParamType.INTEGER
                                    , defval: 3
                                    , location: ParamLocation.SERVICE
                                    , help: LoadPack.Translate("Indiquez ici le temps pendant lesquels vos photos resteront affichées avant de passer à la photo suivante")));

            // Original photos larger than 4096 pixels are resized automatically, according to the
            // help text. This parameter is stored GLOBAL.
            Params.AddParam(new Param("OptionsGeneralesDiapo", "ParamsDiversSqlPhotoMAXSIZE"
                                    , LoadPack.Translate("Taille maximum de stockage des photos originales (en pixels)")
                                    , ParamType.INTEGER
                                    , defval: 4096
                                    , location: ParamLocation.GLOBAL
                                    , help: LoadPack.Translate("Indiquez ici la taille en pixels maximum d'enregistrement des photos originales.\nAu delà, elles seront automatiquement redimensionnées")));

            // The default 0 means the default size is used, as the label states, so zero is not a
            // zero-pixel limit.
            Params.AddParam(new Param("OptionsGeneralesDiapo", "ParamsDiversSqlClientPhotoMAXSIZE"
                                    , LoadPack.Translate("Taille maximum de stockage des photos pour les clients (en pixels) (Zéro pour défaut)")
                                    , ParamType.INTEGER
                                    , defval: 0
                                    , location: ParamLocation.SERVICE
                                    , help: LoadPack.Translate("Indiquez ici la taille en pixels maximum d'enregistrement des photos pour la fiche client.\nAu delà, elles seront automatiquement redimensionnées")));

            // REALTIMELIST is the only parameter type here whose default is an enum value,
            // PhotoSize.full. Per the help text, a smaller size affects slideshows and analyses on
            // non-main replication services.
            Params.AddParam(new Param("OptionsGeneralesDiapo", "ParamsDiversLocalPhotoSize"
                                    , LoadPack.Translate("Taille des photos locales sur le service de réplication")
                                    , ParamType.REALTIMELIST
                                    , defval: PhotoSize.full
                                    , location: ParamLocation.SERVICE
                                    , help: LoadPack.Translate("Sur un service de réplication autre que le principal, vous avez la possibilité de travailler avec des versions réduites des photos pour économiser de l'espace disque et de la mémoire. Sélectionnez ici la taille des photos. Ce paramètre impacte les diaporamas et les analyses.")));

            /* OPTIONS LISTES */
            Params.AddCategory(new ParamCategory("", "OptionsListes", LoadPack.Translate("Paramétrage listes"), "paramListe"));

            /* LATENCE FRAPPE CLAVIER */
            Params.AddCategory(new ParamCategory("OptionsListes", "OptionsListesKB", LoadPack.Translate("Latence de frappe clavier"), ""));

            // All four timing values in OptionsListesKB are milliseconds. This one waits 100 ms of
            // key repeat before the request is sent to the server.
            Params.AddParam(new Param("OptionsListesKB", "LatenceDeChangementDeLigne"
                                , LoadPack.Translate("Attente de relachement")
                                , ParamType.INTEGER
                                , 100
                                , ParamLocation.USER
                                , LoadPack.Translate("Délais d'attente de répétition avant l'envoie de la requête au serveur (en ms)")));

            // 500 ms of no typing counts as the end of input before the request is sent.
            Params.AddParam(new Param("OptionsListesKB", "LatenceDeSaisie"
                                , LoadPack.Translate("Attente saisie")
                                , ParamType.INTEGER
                                , 500
                                , ParamLocation.USER
                                , LoadPack.Translate("Délais d'attente de fin de saisie avant l'envoie de la requête au serveur (en ms)")));

            // Auto-deselection is off by default. LantenceRechercheAvancer, the next parameter, is
            // the delay it uses.
            Params.AddParam(new Param("OptionsListesKB", "ActiveRechercheAvancer"
                                , LoadPack.Translate("Active l'auto désélection")
                                , ParamType.boolean
                                , false
                                , ParamLocation.USER
                                , LoadPack.Translate("Active l'auto désélection lors d'une recherche")));

            // After 2000 ms the search is cancelled, per the help text. The key spelling is used
            // as it stands.
            Params.AddParam(new Param("OptionsListesKB", "LantenceRechercheAvancer"
                                , LoadPack.Translate("Attente d'auto désélection")
                                , ParamType.INTEGER, 2000
                                , ParamLocation.USER
                                , LoadPack.Translate("Délais d'attente avant l'annulation de la recherche (en ms)")));

            // Browses refresh automatically every 5000 ms, but only where that option is
            // available, as the label says.
            Params.AddParam(new Param("OptionsListesKB", "RefreshBrowseAuto"
                                , LoadPack.Translate("Temps entre deux rafraichissements automatiques des browses (si l'option disponible)")
                                , ParamType.INTEGER
                                , 5000
                                , ParamLocation.USER
                                , LoadPack.Translate("Délais entre deux rafraichissements automatiques des browses(en ms)")));

            // Filed directly under OptionsListes, not under OptionsListesKB. Model-list preloading
            // is on by default.
            Params.AddParam(new Param("OptionsListes", "PreChargementListe"
                                , LoadPack.Translate("Préchargement de la liste des modèles")
                                , ParamType.boolean
                                , true
                                , ParamLocation.USER
                                , LoadPack.Translate("Préchargement de la liste des modèles dans la recherche par modèle")));


            /* SERVICES TIERS */
            Params.AddCategory(new ParamCategory("", "OptionsServices", ParamCategory.ParamCategoryLevel.LVL1, LoadPack.Translate("Services tiers"), "update"));

            // This parameter and the next are filed under the "Misc" category key, not under
            // "OptionsServices", which is declared just above. Both are GLOBAL and have an empty
            // help string.
            Params.AddParam(new Param("Misc", "VapidKeys"
                                    , LoadPack.Translate("Clé VAPID")
                                    , ParamType.STRING
                                    , ""
                                    , ParamLocation.GLOBAL
                                    , ""
                                    ));

            // Forcing SAN certificates on renewal is off by default.
            Params.AddParam(new Param("Misc", "san_certificate_on_renew"
                                    , LoadPack.Translate("Forcer l'utilisation des certificats SAN")
                                    , ParamType.boolean
                                    , false
                                    , ParamLocation.GLOBAL
                                    , ""
                                    ));

        }

        /// <summary>
        /// Gives the plugin name used by the base class.
        /// </summary>
        protected override string GetName()
        {
            // The returned name is a fixed literal.
            return "Utils2";
        }

        /// <summary>
        /// This plugin contributes parameters only and no entries.
        /// </summary>
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Returns a new empty array, so callers get zero entries, not null.
            return new PlugIns.PluginEntry[]
            {
            };
        }
    }
}
