using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#pragma warning disable 649
// Description : Fonction d'écriture des fichier EDI
namespace fenroLix.EDI.Block
{
    /// <summary>
    /// Liste qui transmet le segment UNA à chaque élément ajouté
    /// </summary>
    class ListUNA<T> : List<T> where T : IWriteEDI
    {
        /// <summary>
        /// The UNA passed down to every element added through this list.
        /// </summary>
        UNA _UNA;

        public ListUNA(UNA UNA)
        {
            _UNA = UNA;
        }

        /// <summary>
        /// Hides List.Add, so each added element gets this list's UNA. Adding through a
        /// List&lt;T&gt; reference skips that, because the methods are `new`, not overrides.
        /// </summary>
        public new void Add(T Donnee)
        {
            base.Add(Donnee);
            Donnee.SetUNA(_UNA);
        }

        public new void AddRange(IEnumerable<T> Donnees)
        {
            // Donnees is enumerated twice. A lazy sequence that yields new objects would hand the
            // UNA to objects that differ from those stored.
            base.AddRange(Donnees);
            foreach (T Donnee in Donnees)
            {
                    Donnee.SetUNA(_UNA);
            }
        }

        public new void Insert(int Index, T Item)  {
            base.Insert(Index, Item);
            Item.SetUNA(_UNA);
        }

        public new void InsertRange(int Index, IEnumerable<T> Items) {
            base.InsertRange(Index, Items);
            foreach (T Donnee in Items)
            {
                Donnee.SetUNA(_UNA);
            }
        }

    }

    /// <summary>
    /// Base for data segments. Each keeps the UNA that supplies separators and escaping.
    /// </summary>
    internal abstract class SegmentEDIFACT : IWriteEDIs
    {
        private ListUNA<IWriteEDIs> _WriteEDIs;

        protected UNA _UNA;


        public abstract string WriteEDI();

        public SegmentEDIFACT(UNA UNA)
        {
            _UNA = UNA;
            _WriteEDIs = new ListUNA<IWriteEDIs>(_UNA);
        }

        /// <summary>
        /// Replaces the UNA without touching the child list, which keeps the UNA given at
        /// construction.
        /// </summary>
        public void SetUNA(UNA UNA)
        {
            _UNA = UNA;
        }

        public ListUNA<IWriteEDIs> WriteEDIs
        {
            get
            {
                return _WriteEDIs;
            }
        }
    }

    /// <summary>
    /// Classes de base pour les differents UN
    /// </summary>
    abstract class UN : IWriteEDI
    {
        /// <summary>
        /// Returns the opening segment. FinUN returns the matching closing segment.
        /// </summary>
        public abstract string WriteEDI();

        public abstract string FinUN();



        public UN(UNA UNA)
        {
            _UNA = UNA;
        }

        public void SetUNA(UNA UNA)
        {
            _UNA = UNA;
        }
        /// <summary>
        /// Conteneur pour UN et UNA
        /// </summary>
        public UNA UNA { get { return _UNA; } }

        /// <summary>
        /// Conteneur pour UN et UNA
        /// </summary>
        protected UNA _UNA = new UNA();

    }
}


namespace fenroLix.EDI.Block
{
    /// <summary>
    /// 	Service string Advice
    /// </summary>
    class UNA : IWriteEDI
    {
        #region Constructeur

        public UNA()
        {
            // Invariant culture clone, so decimals never follow the machine's regional settings.
            NumberFormatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.InvariantInfo.Clone();
            // Only the currency separators are set. The "{0:#0.00}" format in StringDecimal uses
            // NumberDecimalSeparator, so it still gives '.'.
            NumberFormatInfo.CurrencyDecimalSeparator = Decimaux.ToString();
            NumberFormatInfo.CurrencyGroupSeparator = "";
        }
        /// <summary>
        /// Constructeur avec parametrage du segment UNA
        /// </summary>
        public UNA(char FinSegment, char Separateur, char SerparateurInterne, char Jokere, char Decimaux):this()
        {
            this.FinSegment = FinSegment;
            this.Separateur = Separateur;
            this.SerparateurInterne = SerparateurInterne;
            this.Jokere = Jokere;
            this.Decimaux = Decimaux;
            // The service string advice is written only when custom characters are given, or after
            // ForceWrite.
            _Write = true;
        }
        #endregion
        #region Defines
        #region SegmentsParmetrage
        /// <summary>
        /// Pour spécifier la fin d'un segment
        /// défaut = ' 
        /// ASCII = 39
        /// </summary>
        public readonly char      FinSegment ='\'' ;

        /// <summary>
        /// Pour spécifier les éléments de donnée différents dans un segment
        /// défaut = +
        /// ASCII = 43
        /// </summary>
        public readonly char      Separateur = '+';
        /// <summary>
        /// Pour spécifier les sous éléments différents dans un segment
        /// défaut = :                      
        /// ASCII = 58                         
        /// </summary>

        public readonly char      SerparateurInterne = ':';

        /// <summary>
        /// Caractère qui permet d'afficher le caractère suivant comme un caractère normal
        /// exemple "ACHAT?‵" donne "ACHAT‵" dans la sortie
        /// défaut = ?    
        /// ASCII = 63
        /// </summary>
        public readonly char      Jokere = '?'     ;
        /// <summary>
        /// Pour spécifier le séparateur décimal
        /// défaut = .                    
        /// ASCII = 46
        /// </summary>
        public readonly char      Decimaux  = '.'   ;
        #endregion

        internal bool _Write = false;
        #endregion

        public readonly System.Globalization.NumberFormatInfo NumberFormatInfo;


        public string WriteEDI()
        {
            if(_Write)
            return "UNA" + SerparateurInterne + Separateur + Decimaux + Jokere+" "+FinSegment;
            else
                return null;
        }

        /// <summary>
        /// Force l'écriture du segment UNA, force la norme UNA
        /// </summary>
        public void ForceWrite()
        {
            _Write = true;
        }


        /// <summary>
        /// Filtre les caractères service dans une chaine dans le but de  ne pas interferre dans la lecture du fichier.
        /// </summary>
        /// <param name="Donnees">Données a filtrer</param>
        /// <param name="Max">taille de la chaine</param>
        /// <returns></returns>
        public string FiltreService(string Donnees, int Max)
        {
            // A leading minus sign does not count toward the width. "-12.5" with Max 4 keeps all 5
            // chars.
            if (Donnees.Length>0 && Donnees[0]=='-')
            {
                Max++;
            }
            // Truncation applies to the raw data, before escape characters are added. A null
            // Donnees throws.
            Donnees = Donnees.Substring(0,Math.Min(Max,Donnees.Length));
            // The release character itself is escaped first, so existing '?' are kept as data.
            Donnees = Donnees.Replace(Jokere.ToString(), Jokere + Jokere.ToString());
            Donnees = Donnees.Replace(FinSegment.ToString(), Jokere + FinSegment.ToString());
            Donnees = Donnees.Replace(Separateur.ToString(), Jokere + Separateur.ToString());
            Donnees = Donnees.Replace(SerparateurInterne.ToString(), Jokere + SerparateurInterne.ToString());
            return Donnees;
        }

        public string StringDecimal(decimal donnee)
        {
            // At least one integer digit and exactly two decimals, rounded. 3.456m gives "3.46"
            // and 0m gives "0.00".
            return string.Format(NumberFormatInfo, "{0:#0.00}", donnee);

        }

        /// <summary>
        /// Has no effect, since a UNA keeps its own characters.
        /// </summary>
        public void SetUNA(UNA UNA)
        {
        }
    }
}

namespace fenroLix.EDI.Block
{
    /// <summary>
    /// 	Délimiteur d'interchange
    /// </summary>
    class UNB : UN
    {
        #region Variables
        /// <summary>
        /// 	Identifiant de syntaxe
        /// </summary>
        public string IdentifiantDeSyntaxe  = "UNOA";
        /// <summary>
        /// 	Numéro de la version de la syntaxe
        /// </summary>
        public string NumeroDeLaVersion     = "3";
        /// <summary>
        /// 	Identification de l'expéditeur de l'interchange
        /// </summary>
        public S002 S002 = new S002();
        /// <summary>
        /// 	Identification du destinataire de l'interchange
        /// </summary>
        public S003 S003 = new S003();
        /// <summary>
        /// 	Date et heure de préparation
        /// </summary>
        public S004 S004 = new S004();
        /// <summary>
        /// 	Référence de contrôle de l'interchange
        /// </summary>
        public string ReferenceDeControleDeLInterchange = "";
        /// <summary>
        /// 	Objet de la correspondance
        /// </summary>
        public S005 S005 = new S005();

        /// <summary>
        /// 	Référence de l'application
        /// </summary>
        public string ReferenceDApplication               = "";   
        /// <summary>
        /// 	Code de priorité pour le traitement
        /// </summary>
        public string CodePrioritePourLeRraitement        = "";   
        /// <summary>
        /// 	Demande d'accusé de réception
        /// </summary>
        public string DemandeDAccuseDeReception           = "";   
        /// <summary>
        /// 	Identification de l'accord d'échange
        /// </summary>
        public string IdentificationDeLAccordDEchange     = "";   
        /// <summary>
        /// 	Indicateur d'essai
        /// </summary>
        public string IndicateurDEssai                    = "";
        /// <summary>
        /// Liste des sous segment UNG
        /// </summary>
        private ListUNA<UNG> _UNGs;
        public ListUNA<UNG> UNGs
        {
            get
            {
                return _UNGs;
            }
        }

    #endregion
        #region Extra
        //EAN
        public List<object> infos = new List<object>();
        #endregion

        public int Cpt;


        /// <summary>
        /// Constructeur pour le segment UNB
        /// </summary>
        public UNB(UNA UNA) : base(UNA) // le segment UNA est défini dans la classe intermedis UN
        {
            _UNGs = new ListUNA<UNG>(UNA);
        }

        public override string WriteEDI()
        {
            StringBuilder s = new StringBuilder();

            s.Append("UNB");
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(IdentifiantDeSyntaxe, 4));
            s.Append(UNA.SerparateurInterne);

            s.Append(UNA.FiltreService(NumeroDeLaVersion, 1));
            s.Append(S002.WriteEDI(UNA));
            s.Append(S003.WriteEDI(UNA));
            s.Append(S004.WriteEDI(UNA));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(ReferenceDeControleDeLInterchange, 14));
            s.Append(S005.WriteEDI(UNA));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(ReferenceDApplication, 14));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(CodePrioritePourLeRraitement, 1));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(DemandeDAccuseDeReception, 1));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(IdentificationDeLAccordDEchange, 35));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(IndicateurDEssai, 1));
            return s.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne)+_UNA.FinSegment;
        }

        /// <summary>
        /// Segment de FIN
        /// </summary>
        public override string FinUN()
        {

            StringBuilder s = new StringBuilder();

            // Counts groups. With a single group it counts that group's messages instead.
            int Cpt = _UNGs.Count;
            if (Cpt == 1)
            {
                // If several groups exist, the count stays the number of groups.
                Cpt = _UNGs[0].UNHs.Count;
            }
            s.Append("UNZ");

            s.Append(UNA.Separateur);

            // Uses the local Cpt, not the Cpt field.
            s.Append(UNA.FiltreService(Cpt.ToString(), 6));

            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(ReferenceDeControleDeLInterchange, 14));


            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}

namespace fenroLix.EDI.Block
{
    /// <summary>
    /// 	Délimiteur fonctionnel d'un groupe
    /// </summary>
    class UNG : UN
    {
        public UNG(UNA UNA) : base(UNA)
        {
            _UNHs = new ListUNA<UNH>(_UNA);
        }



        /// <summary>
        /// 	Variables
        /// </summary>
        public string IdentificationDeGroupeFonctionnel     = "";
        public S006 S006 = new S006();
        public S007 S007 = new S007();
        public S004 S004 = new S004();
        public string NumDeReferenceDuGroupeFonctionnel     = "";
        public string AgenceDeControle                      = "";
        public S008 S008 = new S008();
        public string MotDePasseDeLApplication              = "";




        private ListUNA<UNH> _UNHs;
        /// <summary>
        /// Liste de segments UNH
        /// </summary>
        public ListUNA<UNH> UNHs
        {
            get
            {
                return _UNHs;
            }
        }


        public override string WriteEDI()
        {
            if (UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("UNG");
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(IdentificationDeGroupeFonctionnel, 35));
            s.Append(S006.WriteEDI(UNA));
            s.Append(S007.WriteEDI(UNA));
            s.Append(S004.WriteEDI(UNA));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel, 14));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(AgenceDeControle, 2));
            s.Append(S008.WriteEDI(UNA));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(MotDePasseDeLApplication, 14));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        /// <summary>
        /// Segment de FIN
        /// </summary>
        public override string FinUN()
        {
            if (UNA == null)
            {
                return null;
            }
            // The count of messages in this group.
            int Cpt = _UNHs.Count;
            StringBuilder s = new StringBuilder();

            s.Append("UNE");
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(Cpt.ToString(), 6));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel, 14));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }


    }
}

namespace fenroLix.EDI.Block
{
    class UNH : UN
    {
        public UNH(UNA UNA) : base(UNA)
        {
            // Body segments written between UNH and UNT.
            _WriteEDIs = new ListUNA<IWriteEDIs>(_UNA);
        }

        private ListUNA<IWriteEDIs> _WriteEDIs;

        /// <summary>
        /// Liste d'objets IWriteEDIs non présent dans l'interface IWriteEDIs;
        /// </summary>
        public ListUNA<IWriteEDIs> WriteEDIs
        {
            get
            {
                return _WriteEDIs;
            }
        }

        public string       NumeroDeReferenceDuMessage       = "";
        public S009         S009 = new S009();
        public S010         S010 = new S010();




        public override string WriteEDI()
        {
            if (UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("UNH");
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(NumeroDeReferenceDuMessage, 14));
            s.Append(S009.WriteEDI(UNA));
            s.Append(S010.WriteEDI(UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        /// <summary>
        /// Segment de FIN
        /// </summary>
        public override string FinUN()
        {
            if (UNA == null)
            {
                return null;
            }
            int Cpt = _WriteEDIs.Count;
            // +2 adds the UNH and UNT segments themselves, so 5 body segments give UNT+7.
            Cpt+=2;
            StringBuilder s = new StringBuilder();

            s.Append("UNT");

            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(Cpt.ToString(), 6));
            s.Append(UNA.Separateur);

            s.Append(UNA.FiltreService(NumeroDeReferenceDuMessage, 14));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
