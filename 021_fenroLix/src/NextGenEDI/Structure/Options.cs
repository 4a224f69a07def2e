/*
 * Reads sets of options from XML resources embedded in the assembly; each set has its own code and
 * a list of coded entries. Both the entries of a set and the sets themselves are indexed by code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using TemplateObjet;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class Option
    {
        public string Code = "";
        public string Nom = "";
        public string Description = "";
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - -
    public class Options : SerializableXml<Options>
    {
        internal static Options LoadFromRecourceXML
            (string DonneeXML)
        {
            Options _AideOptions = null;

            string _CheminRessourceXML = NextGenEDI.CheminOption + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _AideOptions = SerializableXml<Options>.LoadFromXML(_Stream);
            }
            finally
            {
                _Stream.Close();
            }
            _AideOptions.DicElements.Clear();
            foreach (Option _Option in _AideOptions.Elements)
                try
                {
                    _AideOptions.DicElements.Add(_Option.Code, _Option);
                }
                catch (Exception ex)
                {
                    // A duplicate entry code is reported with the set code and the entry code,
                    // keeping the original exception inside.
                    throw new Exception(_AideOptions.Code + " " + _Option.Code, ex);
                }
            return _AideOptions;
        }

        internal static Dictionary<string, Options> ReadOptions(string Chemin)
        {
            Dictionary<string, Options> _Ret = new Dictionary<string, Options>();
            var _Assembly = Assembly.GetExecutingAssembly();
            foreach (var _CheminRessourceXML in _Assembly.GetManifestResourceNames())
            {
                // Every resource whose name starts with Chemin is loaded. The prefix is cut off
                // here and LoadFromRecourceXML prepends NextGenEDI.CheminOption, so the two names
                // agree only when Chemin is that same prefix.
                if (_CheminRessourceXML.StartsWith(Chemin))
                {
                    Options _Options = LoadFromRecourceXML(_CheminRessourceXML.Substring(Chemin.Length));
                    // Two sets sharing the same Code make the Add below throw.
                    if (_Options != null)
                        _Ret.Add(_Options.Code, _Options);
                }
            }
            return _Ret;
        }

        public string Code = "";
        public string Nom = "";
        public string Description = "";
        public readonly List<Option> Elements = new List<Option>();

        /// <summary>
        /// Excluded from XML and rebuilt from Elements on each load.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, Option> DicElements = new Dictionary<string, Option>();
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

} // namespace - - - - - - - - - - - - - - - - - - - - - - -
