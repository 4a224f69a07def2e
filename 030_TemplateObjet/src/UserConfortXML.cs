/*
 * UserConfortXML wraps a UserConfort so it can be written out as XML through SerializableXml.
 * UserConfort keeps named values in a private dictionary, while ListSauve is the public list form
 * that gets serialized. ToXml first calls CalCulList, which copies the dictionary into ListSauve
 * sorted by Ordre. After XML has been read back, CalCulDic must be called to rebuild the
 * dictionary; until then LoadParam and SauvParam do not see the saved values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LoadResources;

namespace TemplateObjet
{
    //Sauvegarde de l'aspect
    public class UserConfortXML : SerializableXml<UserConfortXML>
    {
        public UserConfort UserConfort = new UserConfort();
        
        public override string ToXml()
        {
            UserConfort.CalCulList();
            return base.ToXml();
        }

        private static string _UserConfortXMLVide = "";
        public static string UserConfortXMLVide()
        {
            // The XML of a new, empty instance is built on the first call and reused on every
            // later call.
            if (_UserConfortXMLVide == "") _UserConfortXMLVide = new UserConfortXML().ToXml();
            return _UserConfortXMLVide;
        }
    }


    public class UserConfort
    {
        [NonSerialized]
        private Dictionary<string, InfoSauv> _DicSauve = new Dictionary<string, InfoSauv>();

        public SauvPos SauvPosition = new SauvPos();
        public List<InfoSauv> ListSauve = new List<InfoSauv>();
        private int _Ordre = 0;

        public object LoadParam(string Nom, object Defaut)
        {
            return LoadParam(Nom, Defaut, true);
        }

        /// <summary>
        /// If the key exists, the entry gets the next counter value as its Ordre, so entries read
        /// most recently sort last. For example, with the counter at 3 the entry gets Ordre 3 and
        /// the counter moves to 4. If the key is missing, Defaut is stored as the value and
        /// returned.
        /// </summary>
        public object LoadParam(string Nom, object Defaut, bool AutoInc)
        {
            if (_DicSauve.ContainsKey(Nom))
            {
                _DicSauve[Nom].Ordre = _Ordre++;
                return _DicSauve[Nom].Value;
            }
            _DicSauve.Add(Nom, new InfoSauv(Nom, Defaut, ref _Ordre));
            return Defaut;
        }

        public void SauvParam(string Nom, object Valeur)
        {
            // Updating an existing key keeps its Ordre. Only a new key takes the next counter
            // value.
            if (_DicSauve.ContainsKey(Nom)) _DicSauve[Nom].Value = Valeur;
            else _DicSauve.Add(Nom, new InfoSauv(Nom, Valeur, ref _Ordre));
        }



        internal void CalCulList()
        {
            ListSauve.Clear();
            foreach (KeyValuePair<string, InfoSauv> D in _DicSauve) ListSauve.Add(D.Value);
            ListSauve.Sort(_Compare);
        }

        private int _Compare(UserConfort.InfoSauv X, UserConfort.InfoSauv Y)
        {
            return X.Ordre.CompareTo(Y.Ordre);
        }

        public void CalCulDic()
        {
            _DicSauve.Clear();
            // Entries with a null Key are skipped. A duplicate key in ListSauve makes
            // Dictionary.Add throw.
            foreach (InfoSauv E in ListSauve) if (E.Key != null) _DicSauve.Add(E.Key, E);
        }



        /// <summary>
        /// A value of -1 in every field, together with Defaut set to true, marks a window position
        /// that was never saved.
        /// </summary>
        public class SauvPos
        {
            public int Left = -1;
            public int Top = -1;
            public int Width = -1;
            public int Height = -1;
            public Int32 WindowState = -1;

            public bool Defaut = true;
        }

        public class InfoSauv
        {
            public string Key = "";
            public object Value;
            public Int32 Ordre;
            public InfoSauv()
            {
            }

            /// <summary>
            /// Takes the current value of the caller's counter as Ordre, then increments that
            /// counter through the ref parameter.
            /// </summary>
            public InfoSauv(KeyValuePair<string, object> D, ref int Ordre)
            {
                Key = D.Key;
                Value = D.Value;
                this.Ordre = Ordre++;
            }

            public InfoSauv(string Key, object Value, ref int Ordre)
            {
                this.Key = Key;
                this.Value = Value;
                this.Ordre = Ordre++;
            }
        }
    }

}
