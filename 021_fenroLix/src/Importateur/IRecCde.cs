/*
 * Imports purchase-order receptions from a file and records them as supplier-reception stock
 * movements. Init resets the line dictionary and the unknown-code flag. Import is then called once
 * per file line: it resolves the line's code or model to a model and size through SQL, reads
 * prices and quantity from the file or the article, and merges the result into a LigneRec keyed by
 * shop, collection, model, delivery date and tags. Enregistrement runs afterwards: it sorts those
 * lines, groups them into MetierRecCde reception headers, saves them inside one transaction, and
 * either commits or rolls back.
 */
using LoadResources;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using fenroLix.Common;
using fenroLix.Utilitaire;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace fenroLix.Importateur
{
    /// <summary>
    /// classe d'importation des receptions sur commande
    /// class for purchase order receptions
    /// </summary>
    public class IRecCde : Extracteur
    {
        /// <summary>
        /// Dictionnaire des lignes
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes;
        /// <summary>
        /// Default delivery date, used when the DateLiv column is inactive.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Purchase-cost coefficient: when no PA_Reel column is mapped, real cost is PCF times this
        /// value, and it is also set on every header.
        /// </summary>
        private decimal _Coef_Pa = 1.0M;
        /// <summary>
        /// Generic costs, applied to every reception header through SetAllFrais.
        /// </summary>
        private decimal _Frais;
        /// <summary>
        /// Builds the WHERE clause used when the RechercheModele option searches by model instead
        /// of by barcode.
        /// </summary>
        private RModele _RModele;
        /// <summary>
        /// Set by Import when a code matches nothing in the base. Enregistrement checks it together
        /// with StopImportGencod to abandon the whole file.
        /// </summary>
        private bool erreurcode;

        /// <summary>
        /// String overload: every identifier goes through ToNo, and the call is then chained to the
        /// numeric constructor.
        /// </summary>
        public IRecCde(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, string No_Monnaies)
            : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Collection), ToNo(No_Marque), ToNo(No_Magasin), DateBon, Coef_Pa, Frais, ForcerMonnaies, ToNo(No_Monnaies)) { }
        /// <summary>
        /// Class fournissant les fonction d'importation des réceptions sur commandes
        /// </summary>
        /// <param name="IExtracteur">Classe gérant la recupération des ligne du fichier </param>
        /// <param name="UserParams">paramétre de l'utilisateur en cours</param>
        /// <param name="OptionImp">otion d'importation</param>
        /// <param name="No_Param_Referencier">no d'importation</param>
        /// <param name="No_Collection">numéro de collection générique</param>
        /// <param name="No_Marque">numéro de marque</param>
        /// <param name="No_Magasin">numéro du magasin de la commande</param>
        /// <param name="DateBon">date du bon de réception</param>
        /// <param name="Coef_Pa">coef_pa generique</param>
        /// <param name="Frais">frais générique</param>
        /// <param name="ForcerMonnaies">Force la conversion des prix si les monnaies sont différente entre magasins</param>
        /// <param name="No_Monnaies">numéro de monnaie générique (assigné aus réceptions)</param>
        public IRecCde(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier, long No_Collection, long No_Marque, long No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, long No_Monnaies) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _No_Magasin = No_Magasin;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _Frais = Frais;
            _No_Marque = No_Marque;
            // Must follow the assignment of _No_Marque, because RModele receives that brand number
            // when it is built.
            _RModele = new RModele(this, _No_Marque);
            TitreTraitement = LoadPack.Translate("Importation des réceptions sur commandes");
        }

        /// <summary>
        /// Type d'importation
        /// </summary>
        public override TImp TypeImport
        {
            get
            {
                return TImp.RecCde;
            }
        }

        /// <summary>
        /// importe dans la base la ligne en cours
        /// </summary>
        /// <param name="ContexteMetier">le contexte metier</param>
        /// <param name="Cpt">position de la ligne dans le fichier</param>
        /// <param name="Ligne">ligne a integrer</param>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            // Rounding mode applied to sale prices after a currency conversion.
            TypeParametre.Arrondi presentation = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;
            LigneRec CdeRec = new LigneRec();
            string sChamp = "";
            string sCle = null;
            // Raw barcode of the line. It keys the size entries and appears in every error
            // message; RModele.RetourWhere may rewrite it through its ref parameter.
            string sGencodBrut = Gencod(Ligne, true);
            // Shop and supplier come from their columns when mapped, otherwise from the generic
            // numbers given to the constructor.
            CdeRec.NoMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref sChamp, _No_Magasin);
            CdeRec.NoFournisseur = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Fournisseur, ref sChamp, _No_Fournisseur);
            var withBlock = _InfoImportation[ChampDImportation.EnteteCde];
            if (withBlock.Actif)
            {
                // The order tag is sized with ALaBonneTaille against entcde.tag. When TagCle is
                // set, it is then replaced by an EAN-13 computed from it.
                CdeRec.TagCde = ContexteMetier.ALaBonneTaille(withBlock.Champ.ToLower(), "entcde", "tag");
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                {
                    CdeRec.TagCde = TemplateObjet.API.Ean13.CalculEan(CdeRec.TagCde);
                }
            }

            var memo = _InfoImportation[ChampDImportation.memo];
            if (memo.Actif)
            {
                CdeRec.memo = memo.Champ;
            }
            var withBlock1 = _InfoImportation[ChampDImportation.EnteteMvt];
            if (withBlock1.Actif)
            {
                // Same treatment for the movement tag, sized against entmvt.tag.
                CdeRec.TagMvt = ContexteMetier.ALaBonneTaille(withBlock1.Champ.ToLower(), "entmvt", "tag");
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                {
                    CdeRec.TagMvt = TemplateObjet.API.Ean13.CalculEan(CdeRec.TagMvt);
                }
            }

            var sChamps = "";
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                // Model search: articles of the line's shop are filtered by the condition that
                // RModele builds from the barcode.
                sChamps = $"SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE a.no_magasin = '{CdeRec.NoMagasin.No}' AND {_RModele.RetourWhere(ContexteMetier, ref sGencodBrut, false)}";
            }
            else
            {
                // Barcode search: the code table is matched on the exact code, with single quotes
                // doubled. The article join is limited to the line's shop, so a model can be found
                // even when that shop has no article for it.
                sChamps = $"SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{CdeRec.NoMagasin.No}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{sGencodBrut?.Replace("'", "''")}' AND {ConditionCode.RetourWhereArticle("c")}";
            }

            long? no_libtaille = default, no_article = default;
            decimal npa = 0.0M, npv = 0.0M, npvht = 0.0M;
            // If several rows come back, each overwrites the previous values, so the last row
            // wins. Cost and Pm are read only when an article row exists; otherwise npa, npv and
            // npvht stay 0 and Pm stays false.
            ContexteMetier.SQLReader(sChamps, (data) =>
            {
                CdeRec.No_CritMod = data.DataReader.GetInt64(0);
                no_libtaille = data.DataReader.GetInt64(1);
                CdeRec.Pm = false;
                if (!data.DataReader.IsDBNull(2))
                {
                    no_article = data.DataReader.GetInt64(2);
                    npa = data.DataReader.GetDecimal(4);
                    CdeRec.Pm = data.DataReader.GetBoolean(6);
                    if (!data.DataReader.IsDBNull(5))
                    {
                        npv = data.DataReader.GetDecimal(5);
                    }

                    if (!data.DataReader.IsDBNull(7))
                    {
                        npvht = data.DataReader.GetDecimal(7);
                    }
                }
            }
            );
            // No row means the code is unknown. The line is dropped, and erreurcode lets
            // Enregistrement abort the import when StopImportGencod is set.
            if (CdeRec.No_CritMod == null)
            {
                erreurcode = true;
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", sGencodBrut));
                return;
            }

            var withBlock2 = _InfoImportation[ChampDImportation.DateLiv];
            if (withBlock2.Actif)
            {
                try
                {
                    // On a date format error only a message is raised, and DateLiv keeps its
                    // default of DateTime.MinValue.
                    CdeRec.DateLiv = DeFormatDate(withBlock2.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", withBlock2.Champ));
                }
            }
            else
            {
                CdeRec.DateLiv = _DateBon;
            }

            CdeRec.NoCollection = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Collection, ref sCle, _No_Collection);
            // AutoCollection replaces any mapped or generic collection with the one that
            // MetierCollection derives from the delivery date.
            if ((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
            {
                CdeRec.NoCollection = new StructNo(MetierCollection.AutoCollection(ContexteMetier, CdeRec.DateLiv, true));
            }

            // Lines that share shop, collection, model, delivery date and both tags merge into one
            // LigneRec. For example, two sizes of the same model delivered on the same day give
            // one entry with two Tailles. When the key already exists, the header values just read
            // for this line (memo, Pm) are discarded in favour of the stored ones.
            sChamp = $"'{CdeRec.NoMagasin.No}-{CdeRec.NoCollection.No}-{CdeRec.No_CritMod}-{CdeRec.DateLiv:d}-{CdeRec.TagCde}-{CdeRec.TagMvt}";
            if (!_DicLignes.ContainsKey(sChamp))
            {
                _DicLignes.Add(sChamp, CdeRec);
            }
            else
            {
                CdeRec = _DicLignes[sChamp];
            }

            // Each raw barcode is one size inside the grouped line. A barcode that is already
            // present only adds to the quantity.
            if (!CdeRec.Tailles.ContainsKey(sGencodBrut))
            {
                var Tailles = new structureTaille();
                Tailles.No_Article = no_article;
                Tailles.No_LibTaille = no_libtaille;
                var withBlock3 = _InfoImportation[ChampDImportation.PA];
                // A PA column fills both the order cost and the real cost, together with their
                // unconverted file copies.
                if (withBlock3.Actif)
                {
                    Tailles.PCF = withBlock3.ChampNumeric;
                    Tailles.PCFfile = withBlock3.ChampNumeric;
                    Tailles.PA_Reel = withBlock3.ChampNumeric;
                    Tailles.PA_Reelfile = withBlock3.ChampNumeric;
                }

                var withBlock4 = _InfoImportation[ChampDImportation.PA_Reel];
                // A PA_Reel column overrides only the real cost set from PA.
                if (withBlock4.Actif)
                {
                    Tailles.PA_Reel = withBlock4.ChampNumeric;
                    Tailles.PA_Reelfile = withBlock4.ChampNumeric;
                }

                var withBlock5 = _InfoImportation[ChampDImportation.PV];
                var withBlock6 = _InfoImportation[ChampDImportation.PVHT];
                // PV takes precedence over PVHT, and only the mapped column is filled. With
                // neither mapped, both sale prices come from the article row.
                if (withBlock5.Actif)
                {
                    Tailles.Pv = withBlock5.ChampNumeric;
                    Tailles.Pvfile = withBlock5.ChampNumeric;
                }
                else if (withBlock6.Actif)
                {
                    Tailles.PvHT = withBlock6.ChampNumeric;
                    Tailles.PvHTfile = withBlock6.ChampNumeric;
                }
                else
                {
                    Tailles.Pv = npv;
                    Tailles.Pvfile = npv;
                    Tailles.PvHT = npvht;
                    Tailles.PvHTfile = npvht;
                }

                // TypeDePrix marks file prices as being in hundredths, e.g. 1250 becomes 12.50.
                // The else-if means PA_Reel is divided once even when PA and PA_Reel are both
                // mapped, because the PA branch already divides it.
                if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                {
                    if (withBlock3.Actif)
                    {
                        Tailles.PCF = Tailles.PCF / 100;
                        Tailles.PCFfile = Tailles.PCFfile / 100;
                        Tailles.PA_Reel = Tailles.PA_Reel / 100;
                        Tailles.PA_Reelfile = Tailles.PA_Reelfile / 100;
                    }
                    else if (withBlock4.Actif)
                    {
                        Tailles.PA_Reel = Tailles.PA_Reel / 100;
                        Tailles.PA_Reelfile = Tailles.PA_Reelfile / 100;
                    }

                    if (withBlock5.Actif)
                    {
                        Tailles.Pv = Tailles.Pv / 100;
                        Tailles.Pvfile = Tailles.Pvfile / 100;
                    }

                    if (withBlock6.Actif)
                    {
                        Tailles.PvHT = Tailles.PvHT / 100;
                        Tailles.PvHTfile = Tailles.PvHTfile / 100;
                    }
                }

                // When the file has no sale-price column, both sale prices come from the article.
                if (!withBlock5.Actif && !withBlock6.Actif)
                {
                    Tailles.Pv = npv;
                    Tailles.Pvfile = npv;
                    Tailles.PvHT = npvht;
                    Tailles.PvHTfile = npvht;
                }

                // Without a PA column, cost and its file copy take the article's pa_hc (0 when
                // no article exists in this shop), as do real cost and its copy unless PA_Reel is given.
                if (!withBlock3.Actif)
                {
                    Tailles.PCF = npa;
                    Tailles.PCFfile = npa;
                    if (!withBlock4.Actif)
                    {
                        Tailles.PA_Reel = npa;
                        Tailles.PA_Reelfile = npa;
                    }
                }

                // Converts only prices that were read from the file; costs taken from the article
                // are left as they are. The *file copies keep the values from before conversion,
                // because AddPaMonnaies needs them later.
                if (_ForcerMonnaies)
                {
                    MetierMonnaiesParites monnaieorigine = null, monnaiedestination = null;
                    // By default the conversion goes from the shop's currency to the import's
                    // generic currency; the Inversermonnaies option swaps the two.
                    if ((int)(TBool)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == 0)
                    {
                        monnaieorigine = RetourMonnaiesMagasin(ContexteMetier, CdeRec.NoMagasin.No);
                        monnaiedestination = _MetierMonnaiesParites;
                    }
                    else
                    {
                        monnaiedestination = RetourMonnaiesMagasin(ContexteMetier, CdeRec.NoMagasin.No);
                        monnaieorigine = _MetierMonnaiesParites;
                    }

                    if (withBlock3.Actif)
                    {
                        Tailles.PCF = monnaieorigine.ToConvert(Tailles.PCF, monnaiedestination, _UserParams.LocalComportement.TailleDecimal);
                        Tailles.PA_Reel = monnaieorigine.ToConvert(Tailles.PA_Reel, monnaiedestination, _UserParams.LocalComportement.TailleDecimal);
                    }
                    else if (withBlock4.Actif)
                    {
                        Tailles.PA_Reel = monnaieorigine.ToConvert(Tailles.PA_Reel, monnaiedestination, _UserParams.LocalComportement.TailleDecimal);
                    }

                    // Sale prices are converted only when ChangementMonnaisPA is 0. They are then
                    // rounded with the configured rounding mode to the user's decimal size.
                    if ((int)(TBool)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == 0)
                    {
                        if (withBlock5.Actif)
                        {
                            Tailles.Pv = presentation.Round(monnaieorigine.ToConvert(Tailles.Pv, monnaiedestination, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                        }

                        if (withBlock6.Actif)
                        {
                            Tailles.PvHT = presentation.Round(monnaieorigine.ToConvert(Tailles.PvHT, monnaiedestination, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                        }
                    }
                }

                var withBlock7 = _InfoImportation[ChampDImportation.Qte];
                if (withBlock7.Actif)
                {
                    Tailles.Qte = withBlock7.ChampInt;
                }

                // A size without a positive quantity is left out. Its LigneRec may remain empty,
                // and Enregistrement skips empty lines.
                if (Tailles.Qte > 0)
                {
                    CdeRec.Tailles.Add(sGencodBrut, Tailles);
                }
                else
                {
                    IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", sGencodBrut));
                }
            }
            else
            {
                // On a repeated barcode only the quantity is accumulated; prices from the repeated
                // line are ignored, and the repetition is reported.
                var withBlock8 = _InfoImportation[ChampDImportation.Qte];
                if (withBlock8.Actif)
                {
                    CdeRec.Tailles[sGencodBrut].Qte += withBlock8.ChampInt;
                }

                MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", sGencodBrut));
            }
        }

        /// <summary>
        /// Procédure appelée avant l'importation du document <br />
        /// Permet de faire les initialisations dans les classes détentrice
        /// </summary>
        /// <param name="ContexteMetier">le contexte metier</param>
        protected override void Init(ContexteMetier ContexteMetier)
        {
            // Called before Import for each file or block. It must clear the previous grouping and
            // the unknown-code flag, or stale lines would be saved again.
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, LigneRec>();
            erreurcode = false;
        }

        /// <summary>
        /// Procédure appelée à la fin de la lecture du fichier ou d'un traitement d'un block <br />
        /// Permet de faire l'enregistrement des lignes traitées
        /// </summary>
        /// <param name="ContexteMetier">le contexte metier</param>
        /// <remarks>Attention! Gérer la continuité entre les lignes</remarks>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            // Progress is sized on the number of grouped lines.
            ProgressInit(ContexteMetier, _DicLignes.Count, false);
            // The abort happens before the try block, so nothing has been written yet and no
            // rollback is needed.
            if (_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode == true)
                throw new Exception(LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));
            var dicEnt = new Dictionary<string, MetierRecCde>();
            // The closing handler closes every saved reception unless the NoCloture option's value
            // is nonzero. It then lists every movement header that shares an entmulti with the
            // created headers and reports each code with its collection label.
            ContexteMetier.Transaction(true).EvCloture += (sender, e) =>
            {
                if ((int)_InfoImportation[OptionImportion.NoCloture].TBool == 0)
                {
                    foreach (MetierRecCde rec in dicEnt.Values)
                        rec.Cloture(ContexteMetier);
                }

                var sEnt = new List<long>();
                foreach (var r in dicEnt.Values)
                    sEnt.AddRange(r.GetNoEntetes());
                ContexteMetier.SQLReader(string.Format("SELECT DISTINCT e.code_ent, co.libelle FROM entmvt AS e LEFT JOIN collection AS co USING(no_collection) WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))", StringSQL.GenerationIN(sEnt)), (data) =>
                    IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de réception sur commande N° {0} de la collection {1}", ProcedureFormatage.PCode(_UserParams, null, data.DataReader.GetInt64(0)), data.DataReader.GetString(1))));
            };
            try
            {
                int p = 0;
                var DetMag = _InfoImportation[ChampDImportation.Magasin];
                var DetCollection = _InfoImportation[ChampDImportation.Collection];
                var _PA_Reel = _InfoImportation[ChampDImportation.PA_Reel];
                var Det_Pa = _InfoImportation[ChampDImportation.PA];
                var DetPV = _InfoImportation[ChampDImportation.PV];
                var ListeLigne = new List<LigneRec>();
                ListeLigne.AddRange(_DicLignes.Values);
                // Sorted by model, delivery date, collection, order tag and movement tag.
                // No_CritMod.Value is always set here, because Import drops lines without a model.
                ListeLigne.Sort(new Comparison<LigneRec>((x, y) => { int c = x.No_CritMod.Value.CompareTo(y.No_CritMod.Value); if (c != 0) return c; c = x.DateLiv.CompareTo(y.DateLiv); if (c != 0) return c; c = x.NoCollection.No.Value.CompareTo(y.NoCollection.No.Value); if (c != 0) return c; c = x.TagCde.CompareTo(y.TagCde); if (c != 0) return c; c = x.TagMvt.CompareTo(y.TagMvt); return c; }));
                foreach (LigneRec CdeRec in ListeLigne)
                {
                    if (CdeRec.Tailles.Count == 0)
                        continue;
                    var sNo = "";
                    // The header key leaves out the model, so several models with the same shop,
                    // collection, date and tags are saved under one MetierRecCde.
                    sNo = $"{CdeRec.NoMagasin.No}-{CdeRec.NoCollection.No}-{CdeRec.DateLiv:d}-{CdeRec.TagCde}-{CdeRec.TagMvt}";
                    MetierRecCde Rec = null;
                    if (!dicEnt.ContainsKey(sNo))
                    {
                        Rec = new MetierRecCde();
                        Rec.AddEntCde(ContexteMetier, CdeRec.TagCde);
                        Rec.SetFourniseurDefaut(Convert.ToInt64(_No_Fournisseur));
                        Rec.SetMagasinReception(Convert.ToInt64(CdeRec.NoMagasin.No));
                        // With a PA_Reel column the real cost is already explicit, so the header
                        // coefficient is kept at 1.
                        if (!_PA_Reel.Actif)
                        {
                            Rec.SetAllCoefPa(_Coef_Pa);
                        }
                        else
                        {
                            Rec.SetAllCoefPa(1.0M);
                        }

                        Rec.SetAllDateEnt(CdeRec.DateLiv);
                        Rec.SetAllFlagType(TypeMvt.RecuFournisseur);
                        Rec.SetAllMemo(CdeRec.memo);
                        Rec.SetAllNoCollection(Convert.ToInt64(CdeRec.NoCollection.No));
                        Rec.SetAllFrais(_Frais);
                        Rec.SetAllLibelle(ContexteMetier.ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), "entmvt", "libelle"));
                        Rec.SetAllTag(CdeRec.TagMvt);
                        if (_ForcerMonnaies)
                        {
                            Rec.SetDoubleMonnaie(_MetierMonnaiesParites);
                        }

                        dicEnt.Add(sNo, Rec);
                    }
                    else
                    {
                        Rec = dicEnt[sNo];
                    }

                    // Counts grouped lines, not headers, for the final progress update.
                    p += 1;
                    foreach (structureTaille Cde in CdeRec.Tailles.Values)
                    {
                        decimal? PCF = null, PA_Reel = null, PV = null, PVHT = null;
                        // Non-positive prices are passed as null rather than zero.
                        if (Cde.PCF > 0)
                        {
                            PCF = Cde.PCF;
                        }

                        if (_PA_Reel.Actif)
                        {
                            if (Cde.PA_Reel > 0)
                            {
                                PA_Reel = Cde.PA_Reel;
                            }
                        }
                        else if (Cde.PCF > 0)
                        {
                            PA_Reel = Cde.PCF * _Coef_Pa;
                        }

                        if (Cde.Pv > 0)
                        {
                            PV = Cde.Pv;
                        }

                        if (Cde.PvHT > 0)
                        {
                            PVHT = Cde.PvHT;
                        }

                        Rec.Add(Convert.ToInt64(CdeRec.No_CritMod), Convert.ToInt64(Cde.No_LibTaille), Cde.Qte, null, PCF, PA_Reel, PV, PVHT);
                        if (_ForcerMonnaies)
                        {
                            // Stores the file prices from before conversion, along with the
                            // currency parity and the shop. Real cost is the file PA_Reel, or the
                            // file PCF times the coefficient.
                            Rec.AddPaMonnaies(Convert.ToInt64(CdeRec.No_CritMod), Convert.ToInt64(Cde.No_LibTaille), _MetierMonnaiesParites.GetPariteNoMonnaies(), Convert.ToInt64(CdeRec.NoMagasin.No), Cde.PCFfile, _PA_Reel.Actif ? Cde.PA_Reelfile : Cde.PCFfile * _Coef_Pa, Cde.Pvfile, Cde.PvHTfile);
                        }
                    }
                }

                // A single error dictionary is shared by every header's Sauvegarde call.
                var dicErr = new Dictionary<long, int>();
                foreach (MetierRecCde r in dicEnt.Values)
                    r.Sauvegarde(ContexteMetier, dicErr);
                ProgressInit(ContexteMetier, p, true);
                // The control file is queued for replication before the commit, so both belong to
                // the same transaction.
                ContexteMetier.SendToReplicateur(base.AddControlFile(), Constantes.RepPriorities.Normal, Constantes.JobTypes.MAJPush, null, false);
                ContexteMetier.Commit();
            }
            catch (Exception ex)
            {
                // Any failure while building or saving rolls back the whole file and is rethrown
                // wrapped as "RollBack".
                ContexteMetier.RollBack();
                throw new Exception("RollBack", ex);
            }
        }

        /// <summary>
        /// One size of a grouped line, keyed by raw barcode. The *file fields hold the file or
        /// article prices from before any currency conversion.
        /// </summary>
        private class structureTaille
        {
            public long? No_Article;
            public long? No_LibTaille;
            public string Gencod = "";
            public decimal PCF;
            public decimal PA_Reel;
            public decimal Pv;
            public decimal PvHT;
            public int Qte = 0;
            public decimal PCFfile;
            public decimal Pvfile;
            public decimal PvHTfile;
            public decimal PA_Reelfile;
        }

        /// <summary>
        /// One grouped reception line: a model for a given shop, collection, delivery date and
        /// tags, with its sizes keyed by raw barcode.
        /// </summary>
        private class LigneRec
        {
            public long? No_EntCde;
            public long? No_CritMod = null;
            public DateTime DateLiv = DateTime.MinValue;
            public StructNo NoMagasin = null;
            public StructNo NoCollection = null;
            public StructNo NoFournisseur = null;
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            public string TagCde = "";
            public string TagMvt = "";
            public string memo = "";
            public bool Pm = false;
        }


        private class CdeArt
        {
            public int Qte = 0;
            public long? No_DetCde = null;
            public long? No_LibTaille = null;
            public decimal PA_HC = 0.0M;
            public decimal PA = 0.0M;
            public decimal PV = 0.0M;
        }
    }
}
