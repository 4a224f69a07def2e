using System;
using System.Collections.Generic;
using System.Xml;
namespace IOLicence
{
    /// <summary>
    /// A live copy of an OriginalToken that adds its current state and store/till assignment.
    /// </summary>
    public sealed class Token
    {
        //State du token (réservé, disponible...)
        public TokenState State = TokenState.Available;

        //Pointeur vers OriginalToken
        public readonly OriginalToken OriginalToken;

        //Numéro du magasin
        public string NoMagasin = "";

        //No inteerne actuel
        public string NoInterne = "";

        //Code de la caisse actuel
        public int CodeCaisse = 0;

        public Token(OriginalToken Original)
        {
            this.OriginalToken = Original;
        }
        #region XMLRegion

        public string SaveToXml()
        {
            // Values are concatenated without XML escaping; NoInterne is not saved.
            return "<token>" + OriginalToken.ToString() + "<state>" + State.ToString() + "</state><idmag>" + NoMagasin + "</idmag><idcaisse>" + CodeCaisse.ToString() + "</idcaisse></token>";
        }
        //S'occupe de charger le token à partir d'un chaine
        public static Token LoadFromXml(string StrNode)
        {
            XmlDocument doc = new XmlDocument();
            // FirstChild must be the token element; an XML declaration or comment first makes
            // LoadFromXml throw ArgumentException.
            doc.LoadXml(StrNode);
            return LoadFromXml(doc.FirstChild);
        }

        //----Layer d'intéraction avec le XML
        public static Token LoadFromXml(XmlNode node)
        {
            if (node.LocalName != "token")
                throw new ArgumentException();

            // Fields are set on the object created by orgtoken, so that element must come before
            // state, idmag and idcaisse or they throw NullReferenceException.
            Token myToken = null;
            foreach (XmlNode PropertyNode in node.ChildNodes)
            {
                switch (PropertyNode.LocalName)
                {
                    case "state":
                        myToken.State = (TokenState)Enum.Parse(typeof(TokenState), PropertyNode.InnerText);
                        break;
                    case "orgtoken":
                        myToken = new Token(OriginalToken.LoadFromXml(PropertyNode));
                        break;
                    case "idmag":
                        myToken.NoMagasin = PropertyNode.InnerText;
                        break;
                    case "idcaisse":
                        myToken.CodeCaisse = Convert.ToInt32(PropertyNode.InnerText);
                        break;
                }
            }
            // Returns null if no orgtoken element is present.
            return myToken;
        }
        #endregion
    } // End Token

    //----Class de gestion d'une collection de token
    public sealed class TokensCollection : System.Collections.IEnumerable
    {
        //pointeur vers la licence
        private IOLicence _licence;
        //Liste des tokens
        private Dictionary<string, Token> _Tokens = new Dictionary<string, Token>();

        public int Count
        {
            get { return _Tokens.Count; }
        }

        public Token this[string Index]
        {
            get
            {
                if (_Tokens.ContainsKey(Index))
                    return _Tokens[Index];
                else
                    return null;
            }
        }

        public Token this[Token Token]
        {
            get
            {
                if (_Tokens.ContainsKey(Token.OriginalToken.Uid))
                    return _Tokens[Token.OriginalToken.Uid];
                else
                    return null;
            }
        }

        public TokensCollection(IOLicence myLicence)
        {
            _licence = myLicence;
        }

        public void Clear()
        {
            lock (this)
            {
                _Tokens.Clear();
            }
        }

        public void Add(Token newToken)
        {
            lock (this)
            {
                // Only tokens for this licence are accepted; a duplicate Uid makes Dictionary.Add
                // throw.
                if (newToken.OriginalToken.LicenceID != _licence.LicenceID)
                    throw new Exception(string.Format("Le jeton {0} n'est pas utilisable avec cette licence !",newToken.OriginalToken.Uid));
                _Tokens.Add(newToken.OriginalToken.Uid, newToken);
            }
        }
        //Créé les tokens associés aux licences d'origine
        public void CreateFromOriginals()
        {
            lock (this)
            {
                _Tokens.Clear();
                // Add re-enters the lock it already holds, which Monitor allows on the same
                // thread. A token with a foreign LicenceID throws and leaves the collection partly
                // filled.
                foreach (OriginalToken ot in _licence.OriginalTokens)
                    Add(new Token(ot));
            }
        }

        /// <summary>
        /// Supprime les tokens périmés
        /// </summary>
        /// <returns>liste des tokens supprimés</returns>
        public Token[] PurgeExpiredTokens()
        {
            List<Token> ls = new List<Token>();

            lock (this)
            {
                //Test si les tokens sont expirés
                foreach (Token myToken in _Tokens.Values)
                
                {
                    // Compared against local time, so DateExpire is expected to be in local time.
                    if (myToken.OriginalToken.DateExpire < DateTime.Now)
                        //On va test les tokens (on ne supprime pas directement pour ne pas perturber l'énumérartion
                        ls.Add(myToken);
                }
                foreach (Token t in ls)
                    //Supprime les tokens perrimés
                    _Tokens.Remove(t.OriginalToken.Uid);
            }

            // Returns the removed tokens so the caller can handle them; the array is empty when
            // none expired.
            return ls.ToArray();
        }

        /// <summary>
        /// Remove, Contains and the indexers take no lock, unlike Add and Clear.
        /// </summary>
        public void Remove(Token Token)
        {
            if (_Tokens.ContainsKey(Token.OriginalToken.Uid))
                _Tokens.Remove(Token.OriginalToken.Uid);
        }

        public bool Contains(string Uid)
        {
            return _Tokens.ContainsKey(Uid);
        }

        public bool Contains(Token Token)
        {
            return _Tokens.ContainsKey(Token.OriginalToken.Uid);
        }

        public bool Contains(OriginalToken Token)
        {
            return _Tokens.ContainsKey(Token.Uid);
        }
          
        /// <summary>
        /// Recherche le nombre de token par type
        /// </summary>
        /// <param name="StateWanted">état des tokens à rechercher (Available, Used... etc)</param>
        /// <returns>dictionnaire des type de token et nombre de tokens possédés (ClientType,Nb pour les état désirés)</returns>
        public Dictionary<TokenKind,int> NbTokens(TokenState StateWanted)
        {
            Dictionary<TokenKind, int> ReturnValue = new Dictionary<TokenKind, int>();
            lock (this)
            {
                // Every kind is seeded with 0 so the indexing below never misses a key, and the
                // result lists all kinds.
                foreach (TokenKind kind in Enum.GetValues(typeof(TokenKind)))
                    ReturnValue.Add(kind, 0);

                foreach (Token t in _Tokens.Values)
                    if ((t.State & StateWanted)>0)
                    {
                        int i = ReturnValue[t.OriginalToken.Kind];
                        i++;
                        ReturnValue[t.OriginalToken.Kind] = i;

                    }

            }
            return ReturnValue;
        }

        #region IEnumerable Membres

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the live dictionary; adding or removing tokens during enumeration makes
            // the enumerator throw.
            return _Tokens.Values.GetEnumerator();
        }

        #endregion
        //Cool fonction pray debug
        public static string ShowTokens(Dictionary<TokenKind,int> TokensList)
        {
            string Ret ="";
            foreach (KeyValuePair<TokenKind, int> kd in TokensList)
            {
                Ret += kd.Key.ToString() + "=" + kd.Value.ToString() + "; ";
            }
            return Ret;
        }
    } // End TokensCollection

}
