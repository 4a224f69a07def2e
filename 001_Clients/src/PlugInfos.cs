/*
 * Registers the Clients module with the plugin host by describing, as data, every menu command,
 * tab and lookup it contributes. The host reads the module name from GetName and the list of
 * contributions from GetEntries; nothing else happens here, so adding or removing a screen means
 * adding or removing one entry in that array. Menu entries open forms by type. Tab entries attach
 * list forms inside the client list window and inside the client and member edit windows. Two
 * lookup entries and a barcode reader expose client search, and every entry except the barcode
 * reader is given an array of CSTRights values.
 */
using System;
using PlugIns;
using IOLicence;
using ObnoTor;
using Browse;
using Templates;
using Saisies;

namespace Clients
{
    /// <summary>
    /// Plugin subclass with no fields, so both overridden answers are rebuilt from constants and
    /// translations at call time. The rights given to each list type repeat across the three host
    /// groups: ListeCartes always gets PIU_MODIFCARTE and PIU_ADDCARTE, ListeCarteInterne gets
    /// PIU_MODIFCARTEINT and PIU_ADDCARTEINT, ListeMemo gets CLIMEMOINFO, ListeBons gets CLIVOIRBON
    /// and CLIVOIRBON_AV, and ListeFactures gets CLIVE. Changing the rights for one list type
    /// therefore means editing it in every group where that type is attached.
    /// </summary>
    public class PlugInfos : Plugin
    {
        /// <summary>
        /// Returns the fixed module name. GetEntries does not use this value, and the Clients menu
        /// caption there comes from a separate translated key.
        /// </summary>
        protected override string GetName()
        {
            // Unlike the menu captions, the name is returned as a literal and is not passed
            // through LoadResources.LoadPack.Translate, so it stays "Clients" whatever language
            // pack is loaded.
            return "Clients";
        }

        /// <summary>
        /// Builds every contribution in one array. Menu captions share a prefix: menu_general is
        /// the translation of "&amp;Clients" followed by "|", and each VFormPluginEntry appends its
        /// own translated caption. If Translate returns its input unchanged, the card-type screen
        /// receives "&amp;Clients|F&amp;idélisation|&amp;Type des cartes". The deeper part
        /// "F&amp;idélisation|&amp;Type des cartes" is a single translation key that already
        /// contains the separator, so a language pack must translate it as a whole and keep the
        /// "|". The two PluginSelectClient captions are translated without the prefix.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            // récupérer la bonne chaine de traduction
            string menu_general = LoadResources.LoadPack.Translate("&Clients") + "|";
            // Holds 32 entries in fixed groups: two menu forms (client records and client
            // balance), nine tabs for ListeClients, eight for ClientsModif, seven for MembreModif,
            // three menu forms under the fidelity submenu, two client lookups and one barcode
            // reader. Each tab entry names its host with typeof(...).ToString(), the
            // namespace-qualified type name, so the key follows the host class if it is renamed or
            // moved. The ListeClients tabs target "conteneurTabForm" and both edit windows target
            // "vTabFormConteneur"; an entry copied between groups must take that group's container
            // string. ListeMouvementCartes is attached only to ListeClients, and ListeMembres is
            // not attached to MembreModif.
            PluginEntry[] arrayToReturn = new PluginEntry[]{	
                                  new VFormPluginEntry("", menu_general + LoadResources.LoadPack.Translate("&Fiche clients"), "clients", typeof(ListeClients), new CSTRights[]{	
                                     CSTRights.CLIVE,//liste des clients
                                     CSTRights.CLIVE_AV
                                  }),
                                  new VFormPluginEntry("", menu_general + LoadResources.LoadPack.Translate("&Balance clients"), "", typeof(BalanceClients), new CSTRights[]{	
                                      CSTRights.PIU_BALCLI//balance client
                                  }),
                                   //sous liste de vente dans liste des clients
                                  new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                  "conteneurTabForm", "-", typeof(ListeMembres), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVE,//modif / ajout
		                                        CSTRights.CLIVE_AV
                                          }),
                                   //sous liste de vente dans liste des clients
                                  new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                  "conteneurTabForm", "-", typeof(ListeComptesAchats), new CSTRights[]
                                          {	
                                             CSTRights.CLIVE,//modif / ajout
                                             CSTRights.CLIVE 
                                          }),
                                    //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeCartes), new CSTRights[]
                                          {	
		                                        CSTRights.PIU_MODIFCARTE,//modif
		                                        CSTRights.PIU_ADDCARTE//ajout
                                          }),
                                    //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeMouvementCartes), new CSTRights[]
                                          {	
		                                        CSTRights.PIU_DETACHABLE//detachables
                                          }),
                                    //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeCarteInterne), new CSTRights[]
                                          {	
                                            CSTRights.PIU_MODIFCARTEINT,//modif
                                            CSTRights.PIU_ADDCARTEINT//ajout
                                          }),
		                              //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeMemo), new CSTRights[]
                                          {	
		                                        CSTRights.CLIMEMOINFO//modif
                                          }),
		                                //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeAdresses), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVE,
                                            CSTRights.CLIVE_AV,
                                          }),
		                                //sous liste de vente dans liste des clients
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeBons), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVOIRBON,
                                            CSTRights.CLIVOIRBON_AV,
                                          }),
                                    new PluginWindowsAddonTab(typeof(ListeClients).ToString(),
                                    "conteneurTabForm", "-", typeof(ListeFactures), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVE,
                                          }),

                                  //sous liste de vente dans clients
                                  new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                  "vTabFormConteneur", "-", typeof(ListeMembres), new CSTRights[]
                                          {	
                                             CSTRights.CLIVE,
                                             CSTRights.CLIVE_AV
                                          }),
                                  //sous liste de vente dans clients
                                  new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                  "vTabFormConteneur", "-", typeof(ListeComptesAchats), new CSTRights[]
                                          {	
                                            CSTRights.CLIVE
                                          }),
                                    
                                    //sous liste de vente dans clients
                                    new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeCartes), new CSTRights[]
                                          {	
		                                        CSTRights.PIU_MODIFCARTE,
		                                        CSTRights.PIU_ADDCARTE
                                          }),
                                    //sous liste de vente dans clients
                                    new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeCarteInterne), new CSTRights[]
                                          {	
                                            CSTRights.PIU_MODIFCARTEINT,
                                            CSTRights.PIU_ADDCARTEINT
                                          }),
		                              //sous liste de vente dans clients
                                    new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeMemo), new CSTRights[]
                                          {	
		                                        CSTRights.CLIMEMOINFO
                                          }),
		                                //sous liste de vente dans clients
                                    new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeAdresses), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVE,
                                            CSTRights.CLIVE_AV,
                                          }),
		                                //sous liste de vente dans clients
                                    new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeBons), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVOIRBON,
                                            CSTRights.CLIVOIRBON_AV,
                                          }),
                                    //sous liste de vente dans clients
                                  new PluginWindowsAddonTab(typeof(ClientsModif).ToString(),
                                  "vTabFormConteneur", "-", typeof(ListeFactures), new CSTRights[]
                                          {	
                                            CSTRights.CLIVE,
                                          }),
                                       //sous liste de vente dans Modif membre
                                  new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                  "vTabFormConteneur", "-", typeof(ListeComptesAchats), new CSTRights[]
                                          {	
                                             CSTRights.CLIVE
                                          }),
                                    
                                    //sous liste de vente dans Modif membre
                                    new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeCartes), new CSTRights[]
                                          {	
		                                        CSTRights.PIU_MODIFCARTE,
		                                        CSTRights.PIU_ADDCARTE
                                          }),
                                    //sous liste de vente dans Modif membre
                                    new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeCarteInterne), new CSTRights[]
                                          {	
                                            CSTRights.PIU_MODIFCARTEINT,
                                            CSTRights.PIU_ADDCARTEINT
                                          }),
		                              //sous liste de vente dans Modif membre
                                    new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeMemo), new CSTRights[]
                                          {	
		                                        CSTRights.CLIMEMOINFO
                                          }),
		                                //sous liste de vente dans Modif membre
                                    new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeAdresses), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVE,
                                            CSTRights.CLIVE_AV,
                                          }),
		                                //sous liste de vente dans Modif membre
                                    new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                    "vTabFormConteneur", "-", typeof(ListeBons), new CSTRights[]
                                          {	
		                                        CSTRights.CLIVOIRBON,
                                            CSTRights.CLIVOIRBON_AV,
                                          }),
                                    //sous liste de vente dans Modif membre
                                  new PluginWindowsAddonTab(typeof(MembreModif).ToString(),
                                  "vTabFormConteneur", "-", typeof(ListeFactures), new CSTRights[]
                                          {	
                                            CSTRights.CLIVE,
                                          }),
                                      
		                                //liste des types de cartes
                                    new VFormPluginEntry("", menu_general + LoadResources.LoadPack.Translate("F&idélisation|&Type des cartes"), "", typeof(Carte.ParamTypeCarte), new CSTRights[]{	
                                       CSTRights.CLIPINFO
                                    }),
                                    new VFormPluginEntry("", menu_general + LoadResources.LoadPack.Translate("F&idélisation|&Bons de remise en automatique en fin de ticket"), "", typeof(Carte.ChAuto), new CSTRights[]{	
                                       CSTRights.CLIPINFO_AV,
                                    }),
                                    new VFormPluginEntry("", menu_general + LoadResources.LoadPack.Translate("F&idélisation|&Liste des cartes"), "", typeof(AllCartes), new CSTRights[]{	
                                       CSTRights.PIU_MODIFCARTE,
                                       CSTRights.PIU_ADDCARTE
                                    }),
                                    //Recherche Client
                                    new PluginSelectClient(LoadResources.LoadPack.Translate("Fiche clients"), typeof(ListeClients), new CSTRights[]{		
                                       CSTRights.CLIVE,//liste des clients
                                       CSTRights.CLIVE_AV
                                    }),
                                    new PluginSelectClient(LoadResources.LoadPack.Translate("Modification massive des clients"), typeof(Clients.Masse.ModificationMassif), new CSTRights[]{	
                                       CSTRights.CLIVE,//liste des clients
                                       CSTRights.CLIVE_AV
                                    }),
                                    //plugin code barre
                                    new LectureCodeBarres.PluginLectureCode(typeof(Client.PluginCodeClient)) //plugin code barre ventes
                               };
            // Returns a freshly built array on each call. Translate runs again every time and no
            // entry object is shared between calls, so a caller that changes the returned array or
            // its entries affects only its own copy. The first menu entry is the only one whose
            // third argument is non-empty ("clients"). Both lookups open forms by type:
            // ListeClients for the client record and Clients.Masse.ModificationMassif for bulk
            // changes.
            return arrayToReturn;
        }
    }
}
