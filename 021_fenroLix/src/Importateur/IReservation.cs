/*
 * Imports reservations as reservation-type customer orders. Import groups lines by reservation
 * number and resolves each line's code to variant and size rows. For each variant and size pair it
 * adds up ordered and cancelled quantities and keeps the latest prices. Enregistrement finds an
 * existing order by its tag and the customer by mail. It creates a new order when no tag matches,
 * adds or updates each detail line, applies cancellations to lines already stored, and saves the
 * order. A control file goes to replication at the end. Init must run before Import.
 */
using logger;
using fenroLix.Common;
using ralrifen_GestionStock;
using evroBex.CdeClient;
using evroBex.Methode.Objet;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using TemplateObjet.ParamsControl;
using static RepMetier.PluginMetier;

namespace fenroLix.Importateur
{
    public class IReservation : fenroLix.Utilitaire.Extracteur
    {
        /// <summary>
        /// One reservation. Its header fields come from the first line carrying its number; later
        /// lines with that number only add to detailles.
        /// </summary>
        private class Reservation
        {
            public string NoReservation = "";
            public StructNo NoMagasin;
            public string Magasin = "";
            public string MailClient = "";
            public DateTime Date;
            /// <summary>
            /// Keyed by variant and size numbers joined with a dash, so "120-7" collects every line
            /// for variant 120, size 7.
            /// </summary>
            public Dictionary<string, ligneReservation> detailles = new Dictionary<string, ligneReservation>();
        }

        private class ligneReservation
        {
            public decimal PVUTTC;

            public decimal PVUHT;

            public decimal PVTTTC;

            public decimal PVTHT;

            public int Qte;

            /// <summary>
            /// Quantities from lines flagged as cancellations are added here instead of to Qte.
            /// </summary>
            public int QteAnnule;

            /// <summary>
            /// Each line overwrites this flag before adding its quantity, so one detail can gather
            /// both cancelled and ordered quantities.
            /// </summary>
            public bool Annulation;

            public long? NoCritmod;

            public long? NoLibTaille;

            public string Ean = "";
        }

        public override TImp TypeImport => TImp.Reservation;

        /// <summary>
        /// Filled by Import and read by Enregistrement; Init recreates it.
        /// </summary>
        private Dictionary<string, Reservation> _DicLignes;

        private fenroLix.Utilitaire.RModele _RModele;

        public IReservation(fenroLix.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, fenroLix.Common.OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, null)
        {
            _RModele = new fenroLix.Utilitaire.RModele(this);
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des réservations");
        }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            string Cle = "";
            string ean = Gencod(Ligne);
            Reservation mvt = new Reservation();
            fenroLix.Common.InfoChamp item = _InfoImportation[fenroLix.Common.ChampDImportation.NoReservation];
            if (item.Actif)
            {
                mvt.NoReservation = item.Champ;
            }
            fenroLix.Common.InfoChamp item2 = _InfoImportation[fenroLix.Common.ChampDImportation.email];
            if (item2.Actif)
            {
                mvt.MailClient = item2.Champ;
            }
            // Defaults to the current time, which stays in place when the date column is unmapped
            // or cannot be parsed. A bad date is reported, and the line is still imported.
            mvt.Date = DateTime.Now;
            fenroLix.Common.InfoChamp item3 = _InfoImportation[fenroLix.Common.ChampDImportation.DateReservation];
            if (item3.Actif)
            {
                try
                {
                    mvt.Date = DeFormatDate(item3.Champ, fenroLix.Common.OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", item3.Champ));
                }
            }
            // The store is resolved through ExtractChampNoInterne, with the extractor's
            // _No_Magasin passed as the last argument.
            mvt.NoMagasin = ExtractChampNoInterne(ContexteMetier, fenroLix.Common.ChampDImportation.Magasin, ref Cle, _No_Magasin);
            string sQue = "";
            if (_InfoImportation[fenroLix.Common.OptionImportion.RechercheModele].TBool == fenroLix.Common.TBool.True)
            {
                sQue = $"SELECT distinct a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {_RModele.RetourWhere(ContexteMetier, ref ean)}";
            }
            else
            {
                sQue = $"SELECT cc.no_critmod, cc.no_libtaille FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{ean.Replace("'", "''")}' AND {ConditionCode.RetourWhereArticle("c")}";
            }
            // Lines are grouped by reservation number, and lines without a number all share the
            // empty key. When the key already exists, this line's mail, date and store are
            // discarded and the stored reservation is used.
            Cle = $"{mvt.NoReservation}";
            if (!_DicLignes.ContainsKey(Cle))
            {
                _DicLignes.Add(Cle, mvt);
            }
            else
            {
                mvt = _DicLignes[Cle];
            }
            bool testlecture = false;
            // The line's values apply to every row returned. For example, a model search that
            // returns three sizes adds the same quantity to all three details.
            ContexteMetier.SQLReader(sQue, delegate (SQLReaderResult data)
            {
                testlecture = true;
                long No_Critmod = data.DataReader.GetInt64(0);
                long No_LibTaille = data.DataReader.GetInt64(1);
                ligneReservation ligneReservation = AddTaille(ContexteMetier, mvt, ean, No_Critmod, No_LibTaille);
                ligneReservation.Ean = ean;
                fenroLix.Common.InfoChamp item4 = _InfoImportation[fenroLix.Common.ChampDImportation.AnnuleLigCde];
                if (item4.Actif)
                {
                    ligneReservation.Annulation = item4.ChampBool;
                }
                fenroLix.Common.InfoChamp item5 = _InfoImportation[fenroLix.Common.ChampDImportation.Qte];
                if (item5.Actif)
                {
                    if (ligneReservation.Annulation)
                    {
                        // Quantities add up across lines; for example, lines of 2 and 3 for the
                        // same detail give 5.
                        ligneReservation.QteAnnule += item5.ChampInt;
                    }
                    else
                    {
                        ligneReservation.Qte += item5.ChampInt;
                    }
                }
                fenroLix.Common.InfoChamp item6 = _InfoImportation[fenroLix.Common.ChampDImportation.PVU];
                if (item6.Actif)
                {
                    // Prices are overwritten rather than summed, so the last line read for a
                    // detail decides its prices.
                    ligneReservation.PVUTTC = item6.ChampNumeric;
                }
                fenroLix.Common.InfoChamp item7 = _InfoImportation[fenroLix.Common.ChampDImportation.PVT];
                if (item7.Actif)
                {
                    ligneReservation.PVTTTC = item7.ChampNumeric;
                }
            });
            if (!testlecture)
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", ean.Split('-')[0]));
            }
        }

        /// <summary>
        /// Returns the detail for this variant and size, creating it on first use so that later
        /// lines add to the same object.
        /// </summary>
        private ligneReservation AddTaille(ContexteMetier ContexteMetier, Reservation reservation, string gencod, long No_Critmod, long No_LibTaille)
        {
            string cle = $"{No_Critmod}-{No_LibTaille}";
            if (!reservation.detailles.ContainsKey(cle))
            {
                ligneReservation ligneReservation = new ligneReservation();
                ligneReservation.NoLibTaille = Convert.ToInt64(No_LibTaille);
                ligneReservation.NoCritmod = Convert.ToInt64(No_Critmod);
                reservation.detailles.Add(cle, ligneReservation);
            }
            return reservation.detailles[cle];
        }

        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, Reservation>();
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicLignes.Count, isRecord: true);
            MetierCdeClient metierCdeClient = null;
            foreach (Reservation item in _DicLignes.Values)
            {
                ContexteMetier.IncProgress();
                if (item.detailles.Count <= 0)
                {
                    continue;
                }
                long? No_SiEntCdeCli = null;
                long? No_Membre = null;
                long? No_Adresses = null;
                // An empty reservation number skips the tag lookup, so such a reservation always
                // becomes a new order.
                if (item.NoReservation != "")
                {
                    ContexteMetier.SQLReader($"SELECT no_si_entcdecli FROM si_entcdecli WHERE tag = '{item.NoReservation.Replace("'", "''")}'", delegate (SQLReaderResult data)
                    {
                        No_SiEntCdeCli = data.DataReader.GetInt64(0);
                    });
                }
                if (item.MailClient != "")
                {
                    // Takes the most recently modified member with this mail. If there is no mail
                    // or no match, a fallback member is looked up by a fixed mail. If both fail,
                    // the order carries no member.
                    ContexteMetier.SQLReader($"SELECT no_membre, no_adresses FROM membre LEFT JOIN familleclient USING(no_familleclient) WHERE mail = '{item.MailClient.Replace("'", "''")}' ORDER BY membre.t_lastmodif DESC LIMIT 1", delegate (SQLReaderResult data)
                    {
                        No_Membre = data.DataReader.GetInt64(0);
                        No_Adresses = data.DataReader.GetInt64(1);
                    });
                }
                if (!No_Membre.HasValue)
                {
                    ContexteMetier.SQLReader($"SELECT no_membre, no_adresses FROM membre LEFT JOIN familleclient USING(no_familleclient) WHERE mail = '{"default@default.fr"}' ORDER BY membre.t_lastmodif DESC LIMIT 1", delegate (SQLReaderResult data)
                    {
                        No_Membre = data.DataReader.GetInt64(0);
                        No_Adresses = data.DataReader.GetInt64(1);
                    });
                }
                // Without a stored order bearing this tag, a new one is built for the line's store
                // and date. Otherwise the stored order is loaded and its lines are updated.
                if (!No_SiEntCdeCli.HasValue)
                {
                    metierCdeClient = new MetierCdeClient(Convert.ToInt64(item.NoMagasin.No), MetierCdeClient.TypeCdeClient.Reservation, item.Date);
                    metierCdeClient.NoAdresses = No_Adresses;
                    metierCdeClient.NoMembre = No_Membre;
                    // The profile comes from the running user's parameters, not from the file.
                    metierCdeClient.NoProfil = Convert.ToInt64(ContexteMetier.UserParams.No_Profil);
                    metierCdeClient.Tag = item.NoReservation;
                }
                else
                {
                    metierCdeClient = MetierCdeClient.LoadFromCdeClient(ContexteMetier, No_SiEntCdeCli.Value);
                }
                foreach (ligneReservation value in item.detailles.Values)
                {
                    MetierCdeClient.SiDetCdeCli siDetCdeCli = metierCdeClient.AddSiDetCdeCli(ContexteMetier, value.NoCritmod.Value, value.NoLibTaille.Value);
                    // A detail without a number has not been saved yet. On an unsaved line, the
                    // quantity and total price are set only when the ordered quantity is positive,
                    // so a cancel-only line keeps no quantity. On a saved line, a file quantity
                    // above the stored one leaves the line unchanged.
                    if (!siDetCdeCli.NoSiDetCdeCli.HasValue)
                    {
                        if (value.Qte > 0)
                        {
                            siDetCdeCli.Qte = value.Qte;
                            siDetCdeCli.PVTTTC = value.PVTTTC;
                        }
                    }
                    else if (siDetCdeCli.Qte >= value.Qte && siDetCdeCli.Qte > 0 && value.Qte >= 0)
                    {
                        // Existing line: a cancelled quantity from the file is cancelled as given;
                        // otherwise the file quantity is the new target and the difference is
                        // cancelled, never more than the part not yet shipped. E.g. ordered
                        // 5, shipped 2, file 1: Min(4, 3) = 3 cancelled.
                        int value2 = Math.Min(value.QteAnnule > 0 ? value.QteAnnule : siDetCdeCli.Qte - value.Qte, siDetCdeCli.Qte - siDetCdeCli.QteExp);
                        siDetCdeCli.Annulation(value2);
                    }
                }
                // The order is saved after all its details are handled; this save uses
                // isAutoIncrement false, unlike the other importers.
                metierCdeClient.Sauvegarde(ContexteMetier, isAutoIncrement: false);
            }
            // Sent once, after every reservation has been saved.
            ContexteMetier.SendToReplicateur(AddControlFile());
        }
    }
}
