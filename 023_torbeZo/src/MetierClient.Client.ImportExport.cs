/*
 * Carries clients in and out in pages, and defines the data shapes and table descriptors that
 * client and member records use. ImportationClient pulls pages from a caller-supplied source and
 * feeds each page to Importation. ExportClient pulls pages of 100 through GetClients, drops
 * excluded member numbers, and hands each filtered page to a callback. Diffusion reads or toggles
 * one mailing-list subscription and forwards to whichever owner it was built with. The Ref_*
 * classes describe the familleclient, adresses and membre tables and their child tables, and set
 * defaults whenever a row is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using RepGestionBase;
using RepMetier;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.API;
using norroZo;
using RepGestionSQL;
using System.Threading;
using static norroZo.MetaCentral;

namespace torbeZo
{
    public partial class MetierClient : CMetier
    {
        public partial class Client
        {
            /// <summary>
            /// Imports a batch while holding Semaphore for the whole loop, so two batches never
            /// interleave. The finally block releases it even if one client throws. Returns true if
            /// at least one per-client Importation returned true; an empty list returns false.
            /// </summary>
            public static bool Importation(ContexteMetier ContexteMetier, MetaComportement MetaComportement, List<Client> Clients, List<long> NoMembres = null, bool Meta = true)
            {
                try
                {
                    Semaphore.Wait();
                    bool ret = false;
                    foreach (Client client in Clients)
                    {
                        ret |= Importation(ContexteMetier,MetaComportement, client, NoMembres, Meta);
                    }
                    return ret;
                }
                finally
                {
                    Semaphore.Release();
                }
            }

            /// <summary>
            /// Pages through the source until action returns null, which is the only exit. Each
            /// call gets a cursor from the previous page: the last client's DateModif and its first
            /// member's NoMembre. Both start as DateRef and null. A non-null page is therefore
            /// expected to hold at least one client with at least one member. Every page is
            /// imported with Meta = false, and the results are ORed into ret.
            /// </summary>
            public static bool ImportationClient(ContexteMetier ContexteMetier, EtatServeur EtatServeur, DateTime? DateRef, Func<DateTime?, long?, List<Client>> action, List<long> NoMembres = null)
            {
                ContexteMetier.Logs.Info("Importation des clients");
                bool ret = false;
                List<Client> clients = null;
                long? Last = null;
                do
                {
                    clients = action(DateRef, Last);
                    if (clients != null)
                    {
                        ret |= Importation(ContexteMetier, EtatServeur.MetaComportement, clients, NoMembres, false);
                        DateRef = clients[clients.Count - 1].DateModif;
                        Last = clients[clients.Count - 1].Membres[0].NoMembre;
                    }
                }
                while (clients != null);

                return ret;
            }

            /// <summary>
            /// Pages through GetClients from DateRef in blocks of 100 and stops when GetClients
            /// returns null. Member numbers in NoMembres are collapsed into a set, so duplicates
            /// are harmless and a null list excludes nothing.
            /// </summary>
            public static void ExportClient(ContexteMetier ContexteMetier, EtatServeur EtatServeur, DateTime? DateRef, Action<List<Client>> action, List<long> NoMembres = null)
            {
                ContexteMetier.Logs.Info("Exportation des clients");
                List<Client> Clients = null;
                HashSet<long> Excepted = new HashSet<long>() ;

                if (NoMembres != null)
                {
                    foreach (long item in NoMembres)
                    {
                        if (!Excepted.Contains(item))
                        {
                            Excepted.Add(item);
                        }
                    }
                }

                long? Last = null;
                do
                {
                    // Last and DateRef come from the unfiltered page, so excluded clients still
                    // move the cursor forward.
                    Clients = GetClients(ContexteMetier,EtatServeur.MetaComportement, DateRef, Last, 100);
                    if (Clients != null)
                    {
                        List<Client> LocClient = new List<Client>();
                        foreach (Client item in Clients)
                        {
                            // A client is excluded by its first member only, and that member's
                            // NoMembre must be non-null or .Value throws. For example, a page of
                            // 100 with 3 excluded members gives a LocClient of 97, and action is
                            // still called when all 100 are excluded and LocClient is empty.
                            if (!Excepted.Contains(item.Membres[0].NoMembre.Value))
                            {
                                LocClient.Add(item);
                            }
                        }
                        ContexteMetier.Logs.Info("Exportation des clients : " + LocClient.Count.ToString());
                        action(LocClient);
                        Last = Clients[Clients.Count - 1].Membres[0].NoMembre;
                        DateRef = Clients[Clients.Count - 1].DateModif;
                    }
                }
                while (Clients != null);


            }

            /// <summary>
            /// The first element is the one the paging cursors and the export exclusion read.
            /// </summary>
            [Description("Liste des membres de la famille (généralement un)")]
            public List<Membre> Membres = new List<Membre>();

            /// <summary>
            /// Transfer shape for one member of a client. Birth and event dates are split into
            /// separate day, month and year fields instead of a DateTime.
            /// </summary>
            public class Membre
            {
                [Description("Listes de diffusion par défaut")]
                public List<long> LDDefaut = new List<long>();
                [Description("Listes de diffusion par Meta")]
                public List<string> LDMeta = new List<string>();
                [Description("Clés d'identifications extérieurs")]
                public List<string> Cles = new List<string>();

                override public string ToString()
                {
                    // Builds the text from six fields, in this order, through
                    // FormatString.SansChaineVide.
                    return FormatString.SansChaineVide(new string[] { Ident, RaisonSociale, Nom, Prenom, Mail, Tel1 });
                }

                [Description("Identifient")]
                public string Ident;

                [Description("Raison sociale")]
                public string RaisonSociale;

                [Description("Numéro de TVA intra-communautaire")]
                public string TvaIntra;

                [Description("Nom")]
                public string Nom;

                [Description("Prénom")]
                public string Prenom;

                [Description("Téléphone portable")]
                public string Tel1;

                [Description("Téléphone fixe")]
                public string Tel2;

                [Description("E-mail")]
                public string Mail;

                /// <summary>
                /// MetierMembre.ListCheckData treats 0 in these day, month and year parts as "not
                /// set".
                /// </summary>
                [Description("Jour de naissance")]
                public int? jj1;

                [Description("Mois de naissance")]
                public int? mm1;

                [Description("Année de naissance")]
                public int? aa1;

                [Description("Jour de l'événement 1")]
                public int? jj2;

                [Description("Mois de l'événement 1")]
                public int? mm2;

                [Description("Année de l'événement 1")]
                public int? aa2;

                [Description("Jour de l'événement 2")]
                public int? jj3;

                [Description("Mois de l'événement 1")]
                public int? mm3;

                [Description("Année de l'événement 1")]
                public int? aa3;

                [Description("Type sexuel")]
                public Sexe? Sexe;

                [Description("Numéro interne du membre dans Polaris")]
                public long? NoMembre;
            }
        }

        /// <summary>
        /// One mailing list as seen from a single owner. It exposes the list's number and label,
        /// plus a read/write Actif flag.
        /// </summary>
        public class Diffusion
        {
            private long _No_CliDiffusion;
            public long No_CliDiffusion { get { return _No_CliDiffusion;  } }

            private string _Libelle;
            public string Libelle { get { return _Libelle; } }

            private MetierClient _MetierClient = null;
            private MetierMembre _MetierMembre = null;

            /// <summary>
            /// Reading Actif asks the owner whether the member is subscribed. Setting it to true
            /// subscribes and setting it to false unsubscribes.
            /// </summary>
            public bool Actif
            {
                get
                {
                    return IsListeDiffusion(_No_CliDiffusion);
                }

                set
                {
                    if (value == true)
                    {
                        AddListDiffusion(_No_CliDiffusion);
                        return;
                    }
                    RemoveListDiffustion(_No_CliDiffusion);
                }
            }

            /// <summary>
            /// Every helper below checks the owners in the same order: MetierClient first, then
            /// MetierMembre. It falls back to the static List only when both are null, which
            /// happens when a constructor is given a null owner.
            /// </summary>
            private bool IsListeDiffusion(long No_CliDiffusion)
            {
                if (_MetierClient != null)
                    return _MetierClient.IsListeDiffusion(No_CliDiffusion);

                if (_MetierMembre != null)
                    return _MetierMembre.IsListeDiffusion(No_CliDiffusion);

                return List.Contains(No_CliDiffusion);
            }

            private void RemoveListDiffustion(long No_CliDiffusion)
            {
                if (_MetierClient != null)
                {
                    _MetierClient.RemoveListDiffustion(No_CliDiffusion);
                    return;
                }

                if (_MetierMembre != null)
                {
                    _MetierMembre.RemoveListDiffustion(No_CliDiffusion);
                    return;
                }

                List.Remove(No_CliDiffusion);
            }

            private void AddListDiffusion(long No_CliDiffusion)
            {

                if (_MetierClient != null)
                {
                    _MetierClient.AddListDiffusion(No_CliDiffusion);
                    return;
                }

                if (_MetierMembre != null)
                {
                    _MetierMembre.AddListDiffusion(No_CliDiffusion);
                    return;
                }

                List.Add(No_CliDiffusion);
            }

            /// <summary>
            /// Each constructor sets exactly one owner and leaves the other null.
            /// </summary>
            public Diffusion(MetierClient MetierClient, long no_clidiffusion, String libelle)
            {
                _MetierClient = MetierClient;
                _No_CliDiffusion = no_clidiffusion;
                _Libelle = libelle;
            }

            public Diffusion(MetierMembre MetierMembre, long no_clidiffusion, String libelle)
            {
                _MetierMembre = MetierMembre;
                _No_CliDiffusion = no_clidiffusion;
                _Libelle = libelle;
            }

            /// <summary>
            /// Shared by every owner-less Diffusion in the process, not per instance.
            /// </summary>
            private static List<long> List = new List<long>();
        }


        /// <summary>
        /// Descriptor for the familleclient table. On construction it hangs one adresses row and
        /// one membre row under the parent and passes its own TypeRW and TypeInsWrite down to them.
        /// </summary>
        internal class Ref_FamilleCLient : TRefTable
        {
            public Ref_FamilleCLient(TypeRW TypeRW, TypeInsWrite TypeInsWrite = TypeInsWrite.none) : base("familleclient")
            {
                this.TypeRW = TypeRW;
                this.TypeInsWrite = TypeInsWrite;

                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTable(e.Parent, new Ref_Adresses(this.TypeRW, this.TypeInsWrite));
                    new TClassTable(e.Parent, new Ref_Membre(this.TypeRW, this.TypeInsWrite));
                    // date_create is stamped with local time each time the row structure is built.
                    e.Parent["date_create"] = DateTime.Now;
                    e.Parent.SetLecture("flag", 0);
                };
            }
        }

        /// <summary>
        /// Descriptor for the adresses table. Its construction handler gives every text column an
        /// empty-string default.
        /// </summary>
        internal class Ref_Adresses : TRefTable
        {
            public Ref_Adresses(TypeRW TypeRW, TypeInsWrite TypeInsWrite = TypeInsWrite.none) : base("adresses")
            {
                this.TypeRW = TypeRW;
                this.TypeInsWrite = TypeInsWrite;

                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    e.Parent["libelle"] = "";
                    e.Parent["memo"] = "";
                    e.Parent.SetLecture("adresse1", "");
                    e.Parent.SetLecture("adresse2", "");
                    e.Parent.SetLecture("adresse3", "");
                    e.Parent.SetLecture("tel1", "");
                    e.Parent.SetLecture("fax", "");
                    e.Parent.SetLecture("code_postal", "");
                    e.Parent.SetLecture("ville", "");
                    e.Parent.SetLecture("siret", "");
                    e.Parent.SetLecture("raisonsociale", "");
                    e.Parent.SetLecture("code_naf", "");
                    e.Parent.SetLecture("tva_intra", "");
                };
            }
        }

        /// <summary>
        /// Descriptor for the membre table, with collections of cachemembre and clidiffusionlien
        /// rows.
        /// </summary>
        internal class Ref_Membre : TRefTable
        {
            public Ref_Membre(TypeRW TypeRW, TypeInsWrite TypeInsWrite = TypeInsWrite.none) : base("membre")
            {
                this.TypeRW = TypeRW;
                this.TypeInsWrite = TypeInsWrite;

                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new Ref_CacheMembre());
                    new TClassTables(e.Parent, new Ref_CliDiffusionLien());
                    // The defaults are boxed as Int16 because MetierMembre's getters unbox these
                    // columns with a (short) cast. A default of another type, such as int, would
                    // make those casts throw InvalidCastException.
                    e.Parent.SetLecture("aa1", (Int16)0);
                    e.Parent.SetLecture("aa2", (Int16)0);
                    e.Parent.SetLecture("aa3", (Int16)0);
                    e.Parent.SetLecture("mm1", (Int16)0);
                    e.Parent.SetLecture("mm2", (Int16)0);
                    e.Parent.SetLecture("mm3", (Int16)0);
                    e.Parent.SetLecture("jj1", (Int16)0);
                    e.Parent.SetLecture("jj2", (Int16)0);
                    e.Parent.SetLecture("jj3", (Int16)0);
                    e.Parent.SetLecture("crit1", (Int16)0);
                    e.Parent.SetLecture("crit2", (Int16)0);
                    e.Parent.SetLecture("crit3", (Int16)0);
                    // flag defaults to an int 0, which matches the (int) unboxing in
                    // MetierMembre.Flag.
                    e.Parent.SetLecture("flag", 0);
                    e.Parent.SetLecture("mail", "");
                    e.Parent.SetLecture("okmail", false);
                    e.Parent.SetLecture("tel1", "");
                    e.Parent.SetLecture("tel2", "");
                    e.Parent.SetLecture("chef", false);
                    // sexe is stored as Int16, which matches SetMembreSexe.
                    e.Parent["sexe"] = (Int16)0;
                    e.Parent["memo"] = "";
                };
            }
        }

        internal class Ref_CacheMembre : TRefTable
        {
            public Ref_CacheMembre() : base("cachemembre")
            {
                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                };
            }
        }

        /// <summary>
        /// Link rows between a member and a mailing list, declared noinsert. Each link carries its
        /// clidiffusion row.
        /// </summary>
        internal class Ref_CliDiffusionLien : TRefTable
        {
            public Ref_CliDiffusionLien() : base("clidiffusionlien")
            {
                this.TypeInsWrite = TypeInsWrite.noinsert;
                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTable(e.Parent, new Ref_CliDiffusion());
                };
            }
        }

        /// <summary>
        /// The mailing list itself, declared readOnly.
        /// </summary>
        internal class Ref_CliDiffusion : TRefTable
        {
            public Ref_CliDiffusion() : base("clidiffusion")
            {
                this.TypeRW = TypeRW.readOnly;
                this.EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    // The blanket ForceAll comes first and the Force on no_clidiffusion second, so
                    // the key column ends up readOnly and the other columns readonlywrite.
                    e.Parent.Comportement.ForceAll(TypeRW.readonlywrite);
                    e.Parent.Comportement.Force(TypeRW.readOnly, "no_clidiffusion");
                };
            }
        }

        /// <summary>
        /// Ordering looks only at No_Membre, so sorting a list of ClientDouble orders it by member
        /// number and ignores MembreFusion and MetierClient.
        /// </summary>
        public class ClientDouble : IComparable<ClientDouble>
        {
            public long No_Membre;
            public List<ClientIndice> MembreFusion = new List<ClientIndice>();
            public MetierClient MetierClient;
            public int CompareTo(ClientDouble other)
            {
                return No_Membre.CompareTo(other.No_Membre);
            }
        }

        /// <summary>
        /// Compared by No_Membre alone, like ClientDouble; Indice has no effect on ordering.
        /// </summary>
        public class ClientIndice : IComparable<ClientIndice>
        {
            public long No_Membre;
            public double Indice;
            public MetierClient MetierClient;
            public bool MembreNotDouble;
            public int CompareTo(ClientIndice other)
            {
                return No_Membre.CompareTo(other.No_Membre);
            }
        }

        /// <summary>
        /// Bit flags for choosing which fields a match search compares. Values can be ORed, for
        /// example NomPrenom | Mail = 17.
        /// </summary>
        [Flags]
        public enum RechercheCorrespondance : UInt16
        {
            /// <summary>
            /// All sets all 16 bits, including bits that no named member uses.
            /// </summary>
            All = UInt16.MaxValue,
            Aucun = 0,
            NomPrenom = 1,
            Adresse = 2,
            CodePostalVille = 4,
            Tel = 8,
            Mail = 16,
            /// <summary>
            /// CPVille is an alias with the same value, 4, as CodePostalVille.
            /// </summary>
            CPVille = CodePostalVille,
        }

    }
}
