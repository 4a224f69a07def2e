/*
 * Lists the fields that an import can map, as one enum whose members each carry two attributes: a
 * French DescriptionAttribute label for display and a TagTImp attribute holding TImp values
 * combined with bitwise OR. Code that reads these attributes by reflection can show a label for a
 * field and test whether the field belongs to a given import type. Aucun is the only member with
 * an explicit value, so every other member's number comes from its position in the list. The file
 * has no methods and no state, so all behaviour lies with whatever reads the attributes.
 */
using System;
using System.Linq;

namespace mellaNia.Common
{
    /// <summary>
    /// Members are numbered implicitly from Aucun = 0: Code_modele is 1, LibModele 2, Groupe0 3,
    /// and so on down to ld_tel at 192. Inserting, deleting or reordering a member shifts the
    /// number of every member below it, while appending after ld_tel keeps existing numbers.
    /// Several names differ only by letter case (CodePromo and codepromo, Memo and memo), and C#
    /// treats these as separate members, so any lookup by name must be case-sensitive to tell them
    /// apart.
    /// </summary>
    public enum ChampDImportation
    {
        /// <summary>
        /// Aucun is 0, which is also default(ChampDImportation), so an unassigned field of this
        /// type reads as Aucun. It has neither a Description nor a TagTImp attribute, so code that
        /// reads those attributes gets nothing back for this member.
        /// </summary>
        Aucun = 0,
        /// <summary>
        /// The model code is tagged for most article-level imports, including ChangementDeModele,
        /// but not for Vente, Inventaire, ChequeCad or the reference-table import types.
        /// </summary>
        [System.ComponentModel.Description("Code modèle")] [TagTImp(TImp.Modele|TImp.Commande|TImp.Reception|TImp.RecCde|TImp.ChangementPrix|TImp.Transfert|TImp.ChangementDeModele|TImp.Solde|TImp.Disponibilite|TImp.DescriptionInternet|TImp.Reservation|TImp.CommandeTwo)] Code_modele,
        [System.ComponentModel.Description("Libellé modèle")] [TagTImp(TImp.Modele)] LibModele,
        /// <summary>
        /// Groupe0 to Groupe3 share one identical tag set, and it includes TImp.Vente. That is what
        /// separates them from Categorie1–4 and Niveau1–4 below, which otherwise carry the same
        /// list.
        /// </summary>
        [System.ComponentModel.Description("Groupe 0")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Groupe0,
        [System.ComponentModel.Description("Groupe 1 (code rayon)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Groupe1,
        [System.ComponentModel.Description("Groupe 2 (code famille)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Groupe2,
        [System.ComponentModel.Description("Groupe 3 (code sous-famille)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Groupe3,
        /// <summary>
        /// Categorie1–4 and Niveau1–4 all use the Groupe tag set minus TImp.Vente, so a Vente
        /// import does not offer these eight fields.
        /// </summary>
        [System.ComponentModel.Description("Categorie 1 (<Cat1>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Categorie1,
        [System.ComponentModel.Description("Categorie 2 (<Cat2>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Categorie2,
        [System.ComponentModel.Description("Categorie 3 (<Cat3>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Categorie3,
        [System.ComponentModel.Description("Categorie 4 (<Cat4>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Categorie4,
        [System.ComponentModel.Description("Niveau 1 (<Niv1>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Niveau1,
        [System.ComponentModel.Description("Niveau 2 (<Niv2>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Niveau2,
        [System.ComponentModel.Description("Niveau 3 (<Niv3>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Niveau3,
        [System.ComponentModel.Description("Niveau 4 (<Niv4>)")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)] Niveau4,
        /// <summary>
        /// Like many members further down, LibCrit is tagged only with TImp.Modele, so it appears
        /// solely for the model import.
        /// </summary>
        [System.ComponentModel.Description("Libellé critère")] [TagTImp(TImp.Modele)] LibCrit,
        [System.ComponentModel.Description("Taille/Libellé de la taille")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.GrilleTaille | TImp.DescriptionInternet | TImp.CommandeTwo)] Taille,
        [System.ComponentModel.Description("Saison")] [TagTImp(TImp.Modele)] Saison,
        [System.ComponentModel.Description("Collection")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.CommandeTwo)] Collection,
        /// <summary>
        /// Magasin is tagged for Inventaire and Client but not for Transfert. Transfers instead use
        /// the MagasinE and MagasinR pair further down.
        /// </summary>
        [System.ComponentModel.Description("Magasin")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)] Magasin,
        [System.ComponentModel.Description("Etiquette")] [TagTImp(TImp.Modele)] Etiquette,
        /// <summary>
        /// Gencod and Ean cover different imports. Gencod goes with the article-level types plus
        /// Client, while Ean is tagged only for Vente, Inventaire and ChequeCad.
        /// </summary>
        [System.ComponentModel.Description("Gencod")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)] Gencod,
        [System.ComponentModel.Description("Code barres programme")] [TagTImp(TImp.Vente | TImp.Inventaire | TImp.ChequeCad)] Ean,
		/// <summary>
		/// PA, PV, PA_Reel and PVHT belong to one price family. PA and PA_Reel share an identical
		/// tag set that includes Vente, while PV and PVHT share a set without Vente.
		/// </summary>
		[System.ComponentModel.Description("Prix d'achats catalogue")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente|TImp.CommandeTwo)] PA,
        [System.ComponentModel.Description("Prix de ventes")] [TagTImp(TImp.Modele|TImp.Commande|TImp.Reception|TImp.RecCde|TImp.ChangementPrix|TImp.CommandeTwo)]  PV,
        /// <summary>
        /// PARevient is tagged only with TImp.Aucun rather than with any named import type, unlike
        /// every other price member.
        /// </summary>
        [System.ComponentModel.Description("Prix de revient")] [TagTImp(TImp.Aucun)] PARevient,
        /// <summary>
        /// EnteteLigne is the only member tagged with TImp.All. A membership test against any
        /// single import type therefore depends on how TImp.All is defined.
        /// </summary>
        [System.ComponentModel.Description("Entête de ligne")] [TagTImp(TImp.All)]               EnteteLigne,
        [System.ComponentModel.Description("Marque")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]                    Marque,
        /// <summary>
        /// The quantity field is absent from Modele, ChangementPrix, Solde and Disponibilite, where
        /// data is per article rather than per movement line.
        /// </summary>
        [System.ComponentModel.Description("Quantité")] [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Vente | TImp.Inventaire | TImp.Transfert | TImp.Reservation | TImp.CommandeTwo)]               Qte,
        [System.ComponentModel.Description("Date de livraison prévisionnelle")] [TagTImp(TImp.Commande | TImp.CommandeTwo)]  DateLivPre,
        /// <summary>
        /// EnteteCde is the only member in the enum tagged with TImp.AcquittementCde. Removing that
        /// flag here would leave that import type with no tagged field.
        /// </summary>
        [System.ComponentModel.Description("Tag d'entête de commandes")] [TagTImp(TImp.Commande | TImp.RecCde | TImp.Transfert | TImp.AcquittementCde | TImp.CommandeTwo)]        EnteteCde,
        /// <summary>
        /// PVU and PVT are tagged only for Vente and Reservation, separate from the PV family used
        /// by catalogue and order imports.
        /// </summary>
        [System.ComponentModel.Description("Prix de vente unitaire")] [TagTImp(TImp.Vente | TImp.Reservation)]      PVU,
        [System.ComponentModel.Description("Prix de ventes PV ou PVT")] [TagTImp(TImp.Vente | TImp.Reservation)] PVT,
        [System.ComponentModel.Description("Date de ventes")] [TagTImp(TImp.Vente)] DateVte,
        /// <summary>
        /// Caisse and CaisseDebit both carry a register number for Vente. The labels place one in
        /// the header and the other on the débit, so they must not be merged when mapping.
        /// </summary>
        [System.ComponentModel.Description("Numéro de caisses en entête")] [TagTImp(TImp.Vente)] Caisse,
        /// <summary>
        /// The label marks this member as obsolete, but it has no [Obsolete] attribute. Unlike
        /// GroupeGrille, using it raises no compiler warning.
        /// </summary>
        [System.ComponentModel.Description("Numéro de débits (obsolète)")] [TagTImp(TImp.Vente)] Code_debit,
        [System.ComponentModel.Description("Règlement")] [TagTImp(TImp.Vente)]       Rg,
        [System.ComponentModel.Description("Type règlement")] [TagTImp(TImp.Vente)]  TypeRg,
        [System.ComponentModel.Description("Montant du règlement")] [TagTImp(TImp.Vente)]       MontantRg,
        [System.ComponentModel.Description("Devise du règlement")] [TagTImp(TImp.Vente)]       DeviseRg,
        [System.ComponentModel.Description("Date différée")] [TagTImp(TImp.Vente)]       DateRg,
        /// <summary>
        /// EntVte, DetVte, RegVte and DebVte are the four Vente header tags, for the day, detail,
        /// payment and débit sections according to their labels. Each is tagged only with
        /// TImp.Vente.
        /// </summary>
        [System.ComponentModel.Description("Entête de journées de ventes")] [TagTImp(TImp.Vente)]     EntVte,
        [System.ComponentModel.Description("Entête de détails de ventes")] [TagTImp(TImp.Vente)]    DetVte,
        [System.ComponentModel.Description("Entête de règlements de ventes")] [TagTImp(TImp.Vente)]     RegVte,
        [System.ComponentModel.Description("Heure de ventes")] [TagTImp(TImp.Vente)]      Heure,
        [System.ComponentModel.Description("Nom de la devise devise")] [TagTImp(TImp.Vente)] Devise,
        [System.ComponentModel.Description("Entête de débit de ventes")] [TagTImp(TImp.Vente)]        DebVte,
        [System.ComponentModel.Description("Date de la commande")] [TagTImp(TImp.Commande|TImp.CommandeTwo)] DateCde,
        /// <summary>
        /// DateLiv is shared by Reception, RecCde and Transfert, while orders use DateCde and
        /// DateLivPre instead.
        /// </summary>
        [System.ComponentModel.Description("Date de la réception ou de mouvement")] [TagTImp(TImp.Reception | TImp.RecCde | TImp.Transfert)]      DateLiv,
        /// <summary>
        /// PAMP is tagged solely for ChangementPrix, the only import that offers it.
        /// </summary>
        [System.ComponentModel.Description("PAMP")] [TagTImp(TImp.ChangementPrix)] PAMP,
        /// <summary>
        /// blockArt1 to blockArt4 carry the widest tag set in the enum, adding Inventaire,
        /// ChequeCad and Client to the article imports. Their names count from 1 while their labels
        /// count from 0.
        /// </summary>
        [System.ComponentModel.Description("Bloc codes barres 0")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]  blockArt1,
        [System.ComponentModel.Description("Bloc codes barres 1")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]  blockArt2,
        [System.ComponentModel.Description("Bloc codes barres 2")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]  blockArt3,
        [System.ComponentModel.Description("Bloc codes barres 3")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert | TImp.Solde | TImp.Disponibilite | TImp.DescriptionInternet | TImp.Reservation | TImp.Client | TImp.CommandeTwo)]  blockArt4,
        /// <summary>
        /// Code_Fournisseur is the only member tagged with TImp.Structure.
        /// </summary>
        [System.ComponentModel.Description("Code fournisseur")] [TagTImp(TImp.Structure)] Code_Fournisseur,
        /// <summary>
        /// This member is the one field shared by the reference-table import types (Cat1–4, Niv1–4,
        /// RFS, Marque, Magasin, Collection, Saison, Taille). Those imports get their remaining
        /// fields from the few members tagged with one of them, such as DateDebutCollection or the
        /// RFS codes and labels.
        /// </summary>
        [System.ComponentModel.Description("Code polaris")] [TagTImp(TImp.Cat1|TImp.Cat2|TImp.Cat3|TImp.Cat4|TImp.RFS|TImp.Marque|TImp.Magasin|TImp.Collection|TImp.Saison|TImp.Niv1|TImp.Niv2|TImp.Niv3|TImp.Niv4|TImp.Taille)] Code_Polaris,
        [System.ComponentModel.Description("Date de début de la collection")] [TagTImp(TImp.Collection)] DateDebutCollection,
        [System.ComponentModel.Description("Nom du magasin")] [TagTImp(TImp.Magasin)]  NomMagasin,
        [System.ComponentModel.Description("Ville du magasin")] [TagTImp(TImp.Magasin)]  VilleMagasin,
        /// <summary>
        /// The six RFS members come as three code/label pairs, one each for rayon, famille and
        /// sous-famille. They are tagged only for TImp.RFS.
        /// </summary>
        [System.ComponentModel.Description("Code rayon")] [TagTImp(TImp.RFS)] Code_Rayon,
        [System.ComponentModel.Description("Code Famille")] [TagTImp(TImp.RFS)]    Code_Famille,
        [System.ComponentModel.Description("Code Sous-famille")] [TagTImp(TImp.RFS)]   Code_Sous_Famille,
        [System.ComponentModel.Description("Libellé rayon")] [TagTImp(TImp.RFS)]  LibelleRayon,
        [System.ComponentModel.Description("Libellé famille")] [TagTImp(TImp.RFS)]    LibelleFamille,
        [System.ComponentModel.Description("Libellé sous-famille")] [TagTImp(TImp.RFS)]   LibelleSousFamille,
        /// <summary>
        /// The photo path field is offered to the model import only.
        /// </summary>
        [System.ComponentModel.Description("Chemin des photos")] [TagTImp(TImp.Modele)]   Photo,
        [System.ComponentModel.Description("Numéro de caisses sur le débit")] [TagTImp(TImp.Vente)]   CaisseDebit,
        /// <summary>
        /// CodeClient is tagged for Vente and ChequeCad but not for TImp.Client. The customer
        /// import identifies records through Ident, Gencod and the name fields instead.
        /// </summary>
        [System.ComponentModel.Description("Code clients")] [TagTImp(TImp.Vente | TImp.ChequeCad)]      CodeClient,
        [System.ComponentModel.Description("Nom client")] [TagTImp(TImp.Vente | TImp.Client)]      NomClient,
        [System.ComponentModel.Description("Prénom client")] [TagTImp(TImp.Vente | TImp.Client)] PrenomClient,
        [System.ComponentModel.Description("Stock d'alerte")] [TagTImp(TImp.Modele)]   StockAlert,
        /// <summary>
        /// EnteteMvt is the reception header tag, shared by Reception and RecCde. RecCde also
        /// carries EnteteCde, so a RecCde mapping can use both header kinds.
        /// </summary>
        [System.ComponentModel.Description("Tag d'entête de réception")] [TagTImp(TImp.Reception | TImp.RecCde)]   EnteteMvt,
        /// <summary>
        /// The inventory header tag, label tag, date and label are tagged only for TImp.Inventaire.
        /// </summary>
        [System.ComponentModel.Description("Balise d'entête de l'inventaire")] [TagTImp(TImp.Inventaire)]   TagEnteteInv,
        [System.ComponentModel.Description("Balise de libellé de l'inventaire")] [TagTImp(TImp.Inventaire)]  TagLibelleInv,
        [System.ComponentModel.Description("Date de l'inventaire")] [TagTImp(TImp.Inventaire)] DateInv,
        [System.ComponentModel.Description("Libellé de l'inventaire")] [TagTImp(TImp.Inventaire)]  LibelleInv,
        /// <summary>
        /// The voucher dates, amount and P100Bon belong only to ChequeCad.
        /// </summary>
        [System.ComponentModel.Description("Date d'émission des bons")] [TagTImp(TImp.ChequeCad)] DateBonEmis,
        [System.ComponentModel.Description("Date de validité des bons")] [TagTImp(TImp.ChequeCad)]    DateBonValidite,
        [System.ComponentModel.Description("Montant des bons")] [TagTImp(TImp.ChequeCad)]    MontantBon,
        /// <summary>
        /// MagasinE and MagasinR name the sending and receiving stores of a transfer, alongside
        /// EnteteTra, the transfer header tag.
        /// </summary>
        [System.ComponentModel.Description("Magasin émetteur")] [TagTImp(TImp.Transfert)]    MagasinE,
        [System.ComponentModel.Description("Magasin récepteur")] [TagTImp(TImp.Transfert)]   MagasinR,
        [System.ComponentModel.Description("Tag d'entête de transfert")] [TagTImp(TImp.Transfert)]  EnteteTra,
        [System.ComponentModel.Description("Prix d'achats réel")] [TagTImp(TImp.Modele|TImp.Commande|TImp.Reception|TImp.RecCde|TImp.ChangementPrix|TImp.Vente|TImp.CommandeTwo)] PA_Reel,
        [System.ComponentModel.Description("Tag d'entête de commandes de polaris")] [TagTImp(TImp.Commande|TImp.CommandeTwo)]  EnteteCdePolaris,
        [System.ComponentModel.Description("Tag des lignes de commandes de polaris")] [TagTImp(TImp.Commande|TImp.CommandeTwo)]  LigCdePolaris,
        /// <summary>
        /// Caisier is spelled as it stands. Renaming it would break any code or stored name that
        /// refers to it by this spelling.
        /// </summary>
        [System.ComponentModel.Description("Caissier")] [TagTImp(TImp.Vente)]      Caisier,
        [System.ComponentModel.Description("Vendeur")] [TagTImp(TImp.Vente)]   Vendeur,
        /// <summary>
        /// Code_Grille is tagged with TImp.Taille, the reference-table type, besides the article
        /// imports and Vente. This differs from the Taille member, which lacks Vente.
        /// </summary>
        [System.ComponentModel.Description("Code grille")] [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Taille | TImp.Solde | TImp.Disponibilite | TImp.Colis | TImp.DescriptionInternet | TImp.Reservation | TImp.CommandeTwo)]      Code_Grille,
        [System.ComponentModel.Description("Second gencod")] [TagTImp(TImp.Modele)] Gencodbis,
        [System.ComponentModel.Description("Tag CritMod")] [TagTImp(TImp.Modele)]  TagCritMod,
        /// <summary>
        /// OldCode_modele, together with Code_modele and DateActive, makes up the
        /// ChangementDeModele mapping. DateActive is also shared with ChangementPrix.
        /// </summary>
        [System.ComponentModel.Description("Vieux code modèle")] [TagTImp(TImp.ChangementDeModele)]  OldCode_modele,
        [System.ComponentModel.Description("Date du changement")] [TagTImp(TImp.ChangementPrix|TImp.ChangementDeModele)] DateActive,
        /// <summary>
        /// DateDebutSolde through P are tagged only for TImp.Solde. CodePromo here is a separate
        /// member from codepromo, which belongs to Vente.
        /// </summary>
        [System.ComponentModel.Description("Date début des soldes ou des promotions")] [TagTImp(TImp.Solde)] DateDebutSolde,
        [System.ComponentModel.Description("Date fin des soldes ou des promotions")] [TagTImp(TImp.Solde)] DateFinSolde,
        [System.ComponentModel.Description("prix de vente soldé")] [TagTImp(TImp.Solde)] PVS,
        [System.ComponentModel.Description("Promo")] [TagTImp(TImp.Solde)]  Promo,
        [System.ComponentModel.Description("Solde en magasin")] [TagTImp(TImp.Solde)]    SoldeEnMagasin,
        [System.ComponentModel.Description("Solde en boutique internet")] [TagTImp(TImp.Solde)]    SoldeInternet,
        [System.ComponentModel.Description("Code promo")] [TagTImp(TImp.Solde)] CodePromo,
        /// <summary>
        /// P is tagged only with TImp.Solde.
        /// </summary>
        [System.ComponentModel.Description("Pourcentage de solde")] [TagTImp(TImp.Solde)] P,
        /// <summary>
        /// The availability fields are offered to both Modele and Disponibilite. They come in a
        /// vrac group here and a pack group (TypeDispoPack, DateDispoPack, DateMEP, VracTaille)
        /// further down.
        /// </summary>
        [System.ComponentModel.Description("Type de disponibilité en vrac")] [TagTImp(TImp.Modele | TImp.Disponibilite)]    TypeDispo,
        [System.ComponentModel.Description("Stock fournisseur")] [TagTImp(TImp.Modele | TImp.Disponibilite)]  StockFounisseur,
        [System.ComponentModel.Description("Date dispo en vrac")] [TagTImp(TImp.Modele | TImp.Disponibilite)] DateDispo,
        /// <summary>
        /// PieceColis is the only Colis-only field. NomGrille and OrdreTaille are shared with
        /// GrilleTaille, and NomGrille also with Modele.
        /// </summary>
        [System.ComponentModel.Description("Nombre de pièces d'une taille dans le colis")] [TagTImp(TImp.Colis)]  PieceColis,
        [System.ComponentModel.Description("Nom de la grille colis")] [TagTImp(TImp.Modele | TImp.Colis | TImp.GrilleTaille)] NomGrille,
        [System.ComponentModel.Description("Position dans la grille de tailles")] [TagTImp(TImp.Colis | TImp.GrilleTaille)] OrdreTaille,
        [System.ComponentModel.Description("Vrac")] [TagTImp(TImp.Modele)] Vrac,
        [System.ComponentModel.Description("Libellé des débits")] [TagTImp(TImp.Vente)] LibelleVente,
        /// <summary>
        /// AnnuleEntCde applies to order imports only, while AnnuleLigCde is also tagged for
        /// Reservation.
        /// </summary>
        [System.ComponentModel.Description("Pointeur d'annulation de commande")] [TagTImp(TImp.Commande|TImp.CommandeTwo)] AnnuleEntCde,
        [System.ComponentModel.Description("Pointeur d'annulation de ligne commande")] [TagTImp(TImp.Commande | TImp.Reservation|TImp.CommandeTwo)]    AnnuleLigCde,
        /// <summary>
        /// The [Obsolete] attribute makes any use of GroupeGrille raise a compiler warning, but the
        /// member still takes value 110. Deleting it would move Indice from 111 to 110 and shift
        /// every member after it.
        /// </summary>
        [Obsolete]
        [System.ComponentModel.Description("groupe de grilles de tailles (optionnel)")] [TagTImp(TImp.GrilleTaille)] GroupeGrille,
        /// <summary>
        /// The labels give the units: Poids in grams and Longueur, Largeur and Hauteur in
        /// millimetres. All five are tagged for the model import only.
        /// </summary>
        [System.ComponentModel.Description("Indice d'encombrement")] [TagTImp(TImp.Modele)] Indice,
        [System.ComponentModel.Description("Poids (en g)")] [TagTImp(TImp.Modele)] Poids,
        [System.ComponentModel.Description("Longueur (en mm)")] [TagTImp(TImp.Modele)] Longueur,
        [System.ComponentModel.Description("Largeur (en mm)")] [TagTImp(TImp.Modele)]    Largeur,
        [System.ComponentModel.Description("Hauteur (en mm)")] [TagTImp(TImp.Modele)]    Hauteur,
        /// <summary>
        /// The five Internet fields are the only members tagged solely for DescriptionInternet.
        /// That import otherwise reuses the article identifiers above.
        /// </summary>
        [System.ComponentModel.Description("Internet Titre Modèle")] [TagTImp(TImp.DescriptionInternet)] InternetTitreModele,
        [System.ComponentModel.Description("Internet Titre Critère")] [TagTImp(TImp.DescriptionInternet)] InternetTitreCritere,
        [System.ComponentModel.Description("Internet Description Critère")] [TagTImp(TImp.DescriptionInternet)] InternetDescriptionCritere,
        [System.ComponentModel.Description("Internet Description Modèle")] [TagTImp(TImp.DescriptionInternet)]  InternetDescriptionModele,
        [System.ComponentModel.Description("Site Internet")] [TagTImp(TImp.DescriptionInternet)]  SiteInternet,
        [System.ComponentModel.Description("Type de disponibilité en Pack")] [TagTImp(TImp.Modele | TImp.Disponibilite)] TypeDispoPack,
        [System.ComponentModel.Description("Date dispo en Pack")] [TagTImp(TImp.Modele | TImp.Disponibilite)] DateDispoPack,
        [System.ComponentModel.Description("Date de mise en production")] [TagTImp(TImp.Modele | TImp.Disponibilite)]   DateMEP,
        [System.ComponentModel.Description("Vrac à la taille")] [TagTImp(TImp.Modele | TImp.Disponibilite)] VracTaille,
        /// <summary>
        /// NoReservation and DateReservation are Reservation-only. The email member just below is
        /// shared with Client.
        /// </summary>
        [System.ComponentModel.Description("Code de réservation")] [TagTImp(TImp.Reservation)] NoReservation,
        [System.ComponentModel.Description("Date de réservation")] [TagTImp(TImp.Reservation)] DateReservation,
        [System.ComponentModel.Description("E-mail client")] [TagTImp(TImp.Reservation|TImp.Client)] email,
        /// <summary>
        /// ecotaxe is a model-only field whose label says the amount is before tax.
        /// </summary>
        [System.ComponentModel.Description("Montant de l'éco-participation (HT)")] [TagTImp(TImp.Modele)] ecotaxe,
        /// <summary>
        /// The label's example gives the expected scale: a value of 30 means 30 percent.
        /// </summary>
        [System.ComponentModel.Description("Pourcentage du bon (exp : 30 pour 30 %)")] [TagTImp(TImp.ChequeCad)] P100Bon,
        [System.ComponentModel.Description("Tag de ventes (ou numéro extérieur)")] [TagTImp(TImp.Vente)] TagVente,
        /// <summary>
        /// From Ident to CompteDeb, each member is tagged only with TImp.Client, making up the
        /// customer record mapping.
        /// </summary>
        [System.ComponentModel.Description("Identifiant")] [TagTImp(TImp.Client)] Ident,
        [System.ComponentModel.Description("Mot de passe")] [TagTImp(TImp.Client)] MotDePasse,
        [System.ComponentModel.Description("Sexe")] [TagTImp(TImp.Client)] Sexe,
        [System.ComponentModel.Description("Téléphone portable")] [TagTImp(TImp.Client)] Tel1,
        [System.ComponentModel.Description("Téléphone fixe")] [TagTImp(TImp.Client)] Tel2,
        [System.ComponentModel.Description("Téléphone sur l'adresse")] [TagTImp(TImp.Client)] Tel3,
        [System.ComponentModel.Description("Fax sur l'adresse")] [TagTImp(TImp.Client)] Fax,
        [System.ComponentModel.Description("Adresse 1")] [TagTImp(TImp.Client)] Adresse1,
        [System.ComponentModel.Description("Adresse 2")] [TagTImp(TImp.Client)] Adresse2,
        [System.ComponentModel.Description("Adresse 3")] [TagTImp(TImp.Client)] Adresse3,
        [System.ComponentModel.Description("Code Postal")] [TagTImp(TImp.Client)] CodePostal,
        [System.ComponentModel.Description("Ville")] [TagTImp(TImp.Client)] Ville,
        [System.ComponentModel.Description("Pays")] [TagTImp(TImp.Client)] Pays,
        /// <summary>
        /// Jour, Mois and Annee come in three numbered triples, each holding one date as separate
        /// day, month and year fields.
        /// </summary>
        [System.ComponentModel.Description("Jour 1")] [TagTImp(TImp.Client)] Jour1,
        [System.ComponentModel.Description("Mois 1")] [TagTImp(TImp.Client)] Mois1,
        [System.ComponentModel.Description("Année 1")] [TagTImp(TImp.Client)] Annee1,
        [System.ComponentModel.Description("Jour 2")] [TagTImp(TImp.Client)] Jour2,
        [System.ComponentModel.Description("Mois 2")] [TagTImp(TImp.Client)] Mois2,
        [System.ComponentModel.Description("Année 2")] [TagTImp(TImp.Client)] Annee2,
        [System.ComponentModel.Description("Jour 3")] [TagTImp(TImp.Client)] Jour3,
        [System.ComponentModel.Description("Mois 3")] [TagTImp(TImp.Client)] Mois3,
        [System.ComponentModel.Description("Année 3")] [TagTImp(TImp.Client)] Annee3,
        [System.ComponentModel.Description("Critère 1")] [TagTImp(TImp.Client)] Critere1,
        [System.ComponentModel.Description("Critère 2")] [TagTImp(TImp.Client)] Critere2,
        [System.ComponentModel.Description("Critère 3")] [TagTImp(TImp.Client)] Critere3,
        [System.ComponentModel.Description("Mémo")] [TagTImp(TImp.Client)] Memo,
        [System.ComponentModel.Description("Date de création du client")] [TagTImp(TImp.Client)] DateCreation_Client,
        [System.ComponentModel.Description("Date de création de la carte")] [TagTImp(TImp.Client)] DateCreation_Carte,
        [System.ComponentModel.Description("Date de validité de la carte")] [TagTImp(TImp.Client)] DateValidite_Carte,
        [System.ComponentModel.Description("Nombre d'articles sur la carte")] [TagTImp(TImp.Client)] NArticle,
        [System.ComponentModel.Description("Nombre de passages sur la carte")] [TagTImp(TImp.Client)] NPassage,
        [System.ComponentModel.Description("Nombre de points sur la carte")] [TagTImp(TImp.Client)] NPoint,
        /// <summary>
        /// This member named Vente is a Client-only field and is distinct from the TImp.Vente flag
        /// used in the tags elsewhere.
        /// </summary>
        [System.ComponentModel.Description("Somme des ventes sur la carte")] [TagTImp(TImp.Client)] Vente,
        [System.ComponentModel.Description("Montant cadeaux sur la carte")] [TagTImp(TImp.Client)] MontantCadeaux,
        [System.ComponentModel.Description("Nombre total d'articles avec la carte")] [TagTImp(TImp.Client)] TArticle,
        [System.ComponentModel.Description("Nombre total de passages avec la carte")] [TagTImp(TImp.Client)] TPassage,
        [System.ComponentModel.Description("Somme totale des ventes avec la carte")] [TagTImp(TImp.Client)] TVente,
        [System.ComponentModel.Description("Pourcentage de remise sur la carte")] [TagTImp(TImp.Client)] PRem,
        [System.ComponentModel.Description("Type de carte")] [TagTImp(TImp.Client)] TypeCarte,
        [System.ComponentModel.Description("Compte débiteur de départ")] [TagTImp(TImp.Client)] CompteDeb,
        /// <summary>
        /// PVHT uses the same tag set as PV, so any import that offers the price with tax also
        /// offers it without.
        /// </summary>
        [System.ComponentModel.Description("Prix de ventes HT")] [TagTImp(TImp.Modele|TImp.Commande|TImp.Reception|TImp.RecCde|TImp.ChangementPrix|TImp.CommandeTwo)] PVHT,
        [System.ComponentModel.Description("Code Référence du modele")] [TagTImp(TImp.Modele)] MCodeRef,
        [System.ComponentModel.Description("Code Référence du critére")] [TagTImp(TImp.Modele)] CCodeRef,
        /// <summary>
        /// codepromo is the Vente field, distinct from the Solde member CodePromo. Its label lists
        /// N, S, P and R as the accepted values.
        /// </summary>
        [System.ComponentModel.Description("Code promo (N,S,P,R)")] [TagTImp(TImp.Vente)] codepromo,
        /// <summary>
        /// siret, raisonsociale, code_naf and tva_intra extend the Client mapping with company
        /// identifiers.
        /// </summary>
        [System.ComponentModel.Description("Siret")] [TagTImp(TImp.Client)] siret,
		[System.ComponentModel.Description("Raison Sociale")] [TagTImp(TImp.Client)]  raisonsociale,
        [System.ComponentModel.Description("Code Naf (APE)")] [TagTImp(TImp.Client)]  code_naf,
        [System.ComponentModel.Description("Tva intracommunautaire")] [TagTImp(TImp.Client)]  tva_intra,
        /// <summary>
        /// ZoneModele and ZoneCritmod, and the four libelleRFS labels, are all tagged only for the
        /// model import.
        /// </summary>
        [System.ComponentModel.Description("Zonage au niveau modèle")] [TagTImp(TImp.Modele)] ZoneModele,
        [System.ComponentModel.Description("Zonage au niveau critère")] [TagTImp(TImp.Modele)] ZoneCritmod,
        [System.ComponentModel.Description("Libelle de la classification 1")] [TagTImp(TImp.Modele)]     libelleRFS,
        [System.ComponentModel.Description("Libelle de la classification 2")] [TagTImp(TImp.Modele)]     libelleRFS2,
        [System.ComponentModel.Description("Libelle de la classification 3")] [TagTImp(TImp.Modele)]     libelleRFS3,
        [System.ComponentModel.Description("Libelle de la classification 4")] [TagTImp(TImp.Modele)]     libelleRFS4,
        /// <summary>
        /// EnteteCdeLien, like the other order-header tags, is limited to Commande and CommandeTwo.
        /// </summary>
        [System.ComponentModel.Description("Tag de lien entre les commandes")] [TagTImp(TImp.Commande|TImp.CommandeTwo)]     EnteteCdeLien,
        [System.ComponentModel.Description("Code douane")] [TagTImp(TImp.Modele)]     CodeDouane,
        [System.ComponentModel.Description("Pays d'origine")] [TagTImp(TImp.Modele)]     PaysOrigine,
        /// <summary>
        /// This memo member is tagged for the order, reception and price-change imports, while
        /// Memo, differing only in case, is the Client field.
        /// </summary>
        [System.ComponentModel.Description("Mémo du bon")] [TagTImp(TImp.Commande|TImp.Reception|TImp.RecCde|TImp.ChangementPrix|TImp.CommandeTwo)]     memo,
        /// <summary>
        /// The four ld_ members are Client-only, one per contact channel named in their labels.
        /// ld_tel is last at 192, so new members added after it keep all existing numbers.
        /// </summary>
        [System.ComponentModel.Description("LD Publicité par courrier")] [TagTImp(TImp.Client)]     ld_adresse,
        [System.ComponentModel.Description("LD Publicité par courriel (e-mail)")] [TagTImp(TImp.Client)]     ld_Email,
        [System.ComponentModel.Description("LD Publicité par SMS/MMS")] [TagTImp(TImp.Client)]     ld_SMS,
        [System.ComponentModel.Description("LD Publicité par appel téléphonique")] [TagTImp(TImp.Client)]     ld_tel
    }
}
