/*
 * Loads an error catalogue from XML with XmlSerializer and lets entries be looked up by number.
 * MiniSerial<T> gives a type static loaders from a string, a TextReader or a UTF-8 file. ErrorsXml
 * passes itself as T, so those loaders return ErrorsXml. The catalogue is an errors list of
 * fenbezo_errors entries. After loading, CalculDic must run before GetFENBEZO_Errors, because
 * deserialization only fills the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace logger
{
    /// <summary>
    /// Cette classe sert pour lire le fichier contenant les erreurs
    /// </summary>
    public class ErrorsXml : MiniSerial<ErrorsXml>
    {
        /// <summary>
        /// Liste des erreurs
        /// </summary>
        public errors errors = new errors();
    }

    /// <summary>
    /// Classe permetant le chargement des fichiers  xml
    /// </summary>
    public class MiniSerial<T>
    {
        /// <summary>
        /// Charge un fichier dont on passe le stream
        /// </summary>
        protected static T LoadFromXML(System.IO.TextReader s, Type t)
        {
            // The serializer is built for the type given, and the public overload passes
            // typeof(T), so the XML root must match T.
            XmlSerializer x = new XmlSerializer(t);
            try
            {
                return (T)x.Deserialize(s);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Charge un fichier dont on passe le stream
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
        public static T LoadFromXML(System.IO.TextReader s)
        {
            return LoadFromXML(s, typeof(T));
        }

        /// <summary>
        /// Charge un fichier dont on passe le nom
        /// </summary>
        /// <param name="DonneeXml"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
        public static T LoadFromXML(string DonneeXml)
        {
            // The reader is closed in finally, so it is released even when deserialization throws.
            System.IO.StringReader s = new System.IO.StringReader(DonneeXml);
            try
            {
                return LoadFromXML(s);
            }
            finally
            {
                s.Close();
            }
        }

        /// <summary>
        /// Charge un fichier dont on passe le nom
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
        public static T LoadFromXmlFile(string Filename)
        {
            // The file is read as UTF-8 and closed in finally, so the handle is freed even when
            // the XML is invalid.
            System.IO.StreamReader s = new System.IO.StreamReader(Filename, Encoding.UTF8);
            try
            {
                return LoadFromXML(s);
            }
            finally
            {
                s.Close();
            }
        }
    }

    /// <summary>
    /// Liste d'erreurs
    /// </summary>
    public class errors : List<fenbezo_errors>
    {
        /// <summary>
        /// Construit le dictionnaire
        /// </summary>
        public void CalculDic()
        {
            // Clearing first makes a second call rebuild the index from the current list instead
            // of keeping old entries.
            _DicFENBEZO_Errors.Clear();
            foreach (fenbezo_errors e in this)
            {
                // With duplicate numbers, the first entry in list order wins; later ones stay in
                // the list but can't be reached by number.
                if (!_DicFENBEZO_Errors.ContainsKey(e.no)) _DicFENBEZO_Errors.Add(e.no, e);
            }
        }

        /// <summary>
        /// Index by no, empty until CalculDic runs.
        /// </summary>
        private Dictionary<string, fenbezo_errors> _DicFENBEZO_Errors = new Dictionary<string, fenbezo_errors>();

        /// <summary>
        /// Retourne une erreur à partir de son numero dans le  dictionnaire . le dictionnaire doit avoir ete crée au préalable par un appel à CalculDic
        /// </summary>
        /// <param name="No"></param>
        /// <returns></returns>
        public fenbezo_errors GetFENBEZO_Errors(string No)
        {
            // A missing number gives null rather than an exception; a null No throws from the
            // dictionary.
            if (_DicFENBEZO_Errors.ContainsKey(No)) return _DicFENBEZO_Errors[No];
            return null;
        }
    }

    /// <summary>
    /// Erreur fonctionnelle
    /// </summary>
    public class fenbezo_errors
    {
        /// <summary>
        /// Numero 
        /// </summary>
        public string no = "";

        /// <summary>
        /// Titre
        /// </summary>
        public string title = "";

        /// <summary>
        /// Description courte
        /// </summary>
        public string why = "";

        /// <summary>
        /// Description longue
        /// </summary>
        public string how = "";
    }
}
