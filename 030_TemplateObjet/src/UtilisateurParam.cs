/*
 * UtilisateurParam stores parameters in memory under the key NameWin + " " + Param, for example
 * "Main Width". It loads them from, and saves them to, an XML file in a subfolder of the executing
 * assembly's directory; the subfolder is DossierCache or DossierLocal, chosen by EnCache. The
 * constructor loads right away, and if the file is missing it writes an empty one. SauveXml writes
 * to a temporary file and then swaps it in with File.Replace, keeping a backup copy named with a
 * sav_ prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;


namespace TemplateObjet
{
    public class UtilisateurParam
    {
        public string NomFile
        {
            get { return _NomFile; }
        }

        public bool EnCache = false;


        private string _NameFileXml = "";
        private Dictionary<string, UtilisateurParam.ParamGenerals.CValue> _DicParamValue = new Dictionary<string, UtilisateurParam.ParamGenerals.CValue>();
        public string DossierCache = "Cache";
        public string DossierLocal = "Local";

        private UtilisateurParam() { }
        public UtilisateurParam(String NomFile) : this(NomFile, true) { }
        public UtilisateurParam(String NomFile, bool MettreEnCache)
        {
            this.EnCache = MettreEnCache;
            LoadXml(NomFile);
        }

        /// <summary>
        /// Any exception from the constructor, such as an unreadable file or a duplicate Nom in it,
        /// leads to deleting the file and starting with no parameters. EnCache is set before
        /// GetCompletePath is called, because that choice decides which folder's file is deleted
        /// and recreated.
        /// </summary>
        public static UtilisateurParam OverwriteIfError(string NomFile, bool MettreEnCache)
        {
            UtilisateurParam res = null;
            try
            {
                res = new UtilisateurParam(NomFile, MettreEnCache);
            }
            catch
            {
                res = new UtilisateurParam();
                res.EnCache = MettreEnCache;
                // File.Delete does not throw when the file is absent. LoadXml then finds no file
                // and writes a fresh empty one.
                File.Delete(res.GetCompletePath(NomFile));
                res.LoadXml(NomFile);
            }

            return res;
        }

        public void SetParam(string NameWin, string Param, object Valeur)
        {
            string P = NameWin + " " + Param;
            if (!_DicParamValue.ContainsKey(P))
                _DicParamValue.Add(P, new ParamGenerals.CValue(P, Valeur));

            // Runs after an add as well, so every call leaves the key holding Valeur.
            _DicParamValue[P].Value = Valeur;
        }

        private string _NomFile = "";
        public object GetParam(string NameWin, string Param, object defaut)
        {
            string P = NameWin + " " + Param;

            if (_DicParamValue.ContainsKey(P))
                return _DicParamValue[P].Value;

            return defaut;
        }

        public void SauveXml()
        {
            // With EnCache true and DossierCache set to "Cache", the temporary path is "<assembly
            // dir>/Cache/tmp.V2.Xml".
            string NameTemp = GetCompletePath("tmp");
            ParamGenerals PG = new ParamGenerals();
            foreach (ParamGenerals.CValue E in this._DicParamValue.Values)
                PG.Values.Add(E);

            PG.SaveToXmlFile(NameTemp, Encoding.UTF8);

            try
            {
                // File.Replace needs the destination to exist; LoadXml created it if it was
                // missing. Any exception here is ignored, and the saved file then keeps its
                // previous contents.
                File.Replace(NameTemp, _NameFileXml, GetCompletePath("sav_" + _NomFile));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates the subfolder as a side effect. For example, "prefs" with EnCache false becomes
        /// "&lt;assembly dir&gt;/Local/prefs.V2.Xml". An empty folder name gives the relative path
        /// "prefs.V2.Xml", which is resolved against the current directory.
        /// </summary>
        private string GetCompletePath(string Filename)
        {
            string DirWork = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (EnCache)
            {
                if (DossierCache.Length == 0)
                    return Filename + ".V2.Xml";

                Directory.CreateDirectory(DirWork + Path.DirectorySeparatorChar + DossierCache);
                return DirWork + Path.DirectorySeparatorChar + DossierCache + Path.DirectorySeparatorChar + Filename + ".V2.Xml";
            }

            if (DossierLocal.Length == 0)
                return Filename + ".V2.Xml";

            Directory.CreateDirectory(DirWork + Path.DirectorySeparatorChar + DossierLocal);
            return DirWork + Path.DirectorySeparatorChar + DossierLocal + Path.DirectorySeparatorChar + Filename + ".V2.Xml";
        }

        #region Gestion du format Xml

        /// <summary>
        /// The dictionary is not cleared first, so loading a Nom that is already present makes
        /// Dictionary.Add throw. Call this once per instance.
        /// </summary>
        public void LoadXml(String NomFile)
        {
            ParamGenerals PG = new ParamGenerals();
            _NomFile = NomFile;


            _NameFileXml = GetCompletePath(NomFile);

            if (File.Exists(_NameFileXml))
            {
                PG = ParamGenerals.LoadFromXmlFile(_NameFileXml);

                // A null result from the loader falls back to an empty parameter set.
                if (PG == null) PG = new ParamGenerals();
            }
            else
                PG.SaveToXmlFile(_NameFileXml, Encoding.UTF8);

            foreach (ParamGenerals.CValue E in PG.Values)
                _DicParamValue.Add(E.Nom, E);
        }


        public class ParamGenerals : TemplateObjet.SerializableXml<ParamGenerals>
        {
            public List<ParamGenerals.CValue> Values = new List<CValue>();

            public class CValue
            {
                public string Nom = "";
                public object Value = null;
                public CValue() { }
                public CValue(String Nom, object Value) { this.Nom = Nom; this.Value = Value; }
            }
        }
        #endregion
    }
}
