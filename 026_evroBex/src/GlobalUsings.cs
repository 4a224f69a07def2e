// Types that the sales files name without their owner: the code-entry answers (piu_GestionStock.QueVeuxTu,
// in LectureCodeBarres), a card's gift line (torbeZo.MetierCarteClient) and the service follow-up (piu_GestionStock).
global using QueVeuxTu = piu_GestionStock.QueVeuxTu;
global using InfoCadeaux = torbeZo.MetierCarteClient.InfoCadeaux;
global using MetierSuiviService = piu_GestionStock.Metier.Vente.MetierSuiviService;
global using EtatVente = evroBex.MetierJourneeVente.EtatVente;
global using MetierFacture = piu_GestionStock.Metier.Mouvement.MetierFacture;
global using Constantes = DalvaFen.Constantes;
global using Replication = RepGestionBase.Replication;
