/*
 * Writes a report data set as nested XML under a "report" root. Render prepares the name-cleaning
 * tables and opens the output. It then loops RenderPage until that returns true, and finally
 * closes the open elements and any stream it opened itself. RenderLine opens and closes one
 * element per group level as keys change, with _LastLevels holding the key open at each level. It
 * writes each data line's visible columns as child elements. GetTitle turns localized titles into
 * element names.
 */
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using VReport.ReportDatas;
using VReport.Configuration;

namespace VReport.Formaters
{
    public class XMLFormater : VReportFormater
    {
        /// <summary>
        /// Empty when a stream was given. ToString then shows the generic label instead of a file
        /// name.
        /// </summary>
        private string _Filename = "";

        public XMLFormater(string Filename)
        {
            _Filename = Filename;
        }

        /// <summary>
        /// The stream is wrapped here and is not closed by Render, because _MustCloseStream stays
        /// false.
        /// </summary>
        public XMLFormater(Stream Stream)
        {
            _FileStream = new StreamWriter(Stream);
        }
        
        public XMLFormater(StreamWriter Stream)
        {
            _FileStream = Stream;
        }

        public override string ToString()
        {
            if (_Filename != "")
                return LoadResources.LoadPack.StringFormat("Exportation XML vers le fichier '{0}'", Path.GetFileName(_Filename));
            
            return LoadResources.LoadPack.Translate("Exportation XML");
        }

        #region Internals

        private StreamWriter _FileStream;
        /// <summary>
        /// Set only when Render opened the file itself, so a caller's stream is left open.
        /// </summary>
        private bool _MustCloseStream;
        private XmlWriter _Writer;
        /// <summary>
        /// Key currently open at each group level, or null when that level has no open element.
        /// </summary>
        private string[] _LastLevels;

        Dictionary<char, char> _ReplaceChar = new Dictionary<char, char>();
        List<char> _PermChar;
        Dictionary<string, string> _Cache = new Dictionary<string, string>();

        /// <summary>
        /// Builds an element name from the lowercased localized title. Listed accents are replaced,
        /// any other character outside a-z and 0-9 becomes "_", and a leading digit gets a "_"
        /// prefix. "Chiffre d'affaires" gives "chiffre_d_affaires", and "2ème" gives "_2eme".
        /// Results are cached by lowercased title.
        /// </summary>
        private String GetTitle(ElementParameter Element)
        {
            string Original = Element.CompleteLocalizedTitle.ToLower();
            if (_Cache.ContainsKey(Original))
                return _Cache[Original];

            String Letter = "";

            String NewTitle = Original;
            foreach (KeyValuePair<Char, Char> KVP in _ReplaceChar)
                NewTitle = NewTitle.Replace(KVP.Key, KVP.Value);
            
            foreach (char c in NewTitle)
            {
                if (_PermChar.Contains(c))
                    Letter += c;
                else
                    Letter += "_";
            }
            if (Letter.Length > 0 && char.IsDigit(Letter[0]))
                Letter = "_" + Letter;
            _Cache.Add(Original, Letter);
            return Letter;
        }

        protected override double RenderLine(double Position, DataSetLine Datas, Boolean Evaluate)
        {
            // Only detail level 0 is written, and every call returns 0 height.
            if (Datas.DetailLevel != 0) return 0;
            
            if(!Evaluate)
            {
                // A group line whose key differs from the open one. The Level != _nbLevels test
                // short-circuits first, so _LastLevels, sized _nbLevels, is never indexed at
                // _nbLevels.
                if (Datas.Level != _nbLevels && _LastLevels[Datas.Level] != Datas.Key.ToString())
                {
                    // Deeper levels are closed from the innermost outward before this level's
                    // previous element is closed. This keeps the XML nesting balanced.
                    for (int i = _nbLevels - 1; i > Datas.Level; i--)
                        if (_LastLevels[i] != null) { _Writer.WriteEndElement(); _LastLevels[i] = null; }
                    if (_LastLevels[Datas.Level] != null)
                        _Writer.WriteEndElement();

                    // Level 0 opens "data". Deeper levels are named after the level definition,
                    // with the formatted key as the name attribute.
                    _LastLevels[Datas.Level] = Datas.Key.ToString();
                    if (Datas.Level > 0)
                    {
                        _Writer.WriteStartElement(GetTitle(ReportDataSet._LevelsDef[Datas.Level - 1]));
                        _Writer.WriteAttributeString("name", ReportDataSet._LevelsDef[Datas.Level - 1].Format(Datas.Key).ToString());
                    }
                    else
                        _Writer.WriteStartElement("data");
                    
                    return 0;
                }
                else
                {
                    // Reached for deepest-level lines, or for a group line whose key repeats the
                    // open one. Each line becomes one element with its columns as children.
                    _Writer.WriteStartElement(GetTitle(ReportDataSet._LevelsDef[Datas.Level - 1]));
                    _Writer.WriteAttributeString("name", ReportDataSet._LevelsDef[Datas.Level - 1].Format(Datas.Key).ToString());
                }

                foreach (ColumnParameter Element in ReportDataSet._ColumnsDef)
                {
                    if (Element.Visible == false) continue;

                    Object Data = Datas.ColumnsDatas[Element.DataStockIndex];
                    _Writer.WriteStartElement(GetTitle(Element));

                    // A column with details writes a "total" child, then one child per sub-entry.
                    // Each sub-entry value is read by its data index, and an index outside
                    // ColumnsDatas gives null.
                    if (Element.DetailsElement != null)
                    {
                        _Writer.WriteElementString(LoadResources.LoadPack.Translate("total"), Element.Format(Data).Text);
                        foreach (var SubEntry in Element.ExDataInfosSortedKeys)
                        {
                            int SubValueIndex = Element.ExDataInfos[SubEntry].DataIndex;

                            if (SubValueIndex >= 0 && SubValueIndex < Datas.ColumnsDatas.Count)
                                Data = Datas.ColumnsDatas[SubValueIndex];
                            else
                                Data = null;

                            _Writer.WriteStartElement(GetTitle(Element.DetailsElement));
                            _Writer.WriteAttributeString("name", Element.DetailsElement.Format(SubEntry).ToString());
                            _Writer.WriteString(Element.Format(Data).Text);
                            _Writer.WriteEndElement();
                        }
                    }
                    else
                        _Writer.WriteString(Element.Format(Data).Text);

                    _Writer.WriteEndElement();
                }

                _Writer.WriteEndElement();
            }
            return 0;
        }

        public override void Render(DataSet DataSet)
        {
            base.Render(DataSet);
            BeginRender();

            // Letters and digits kept in element names. GetTitle turns every other character into
            // "_" after the accent replacements below.
            char[] Permitted = new char[] {
                    'a','b','c','d','e','f','g','h','i',
                    'j','k','l','m','n','o','p','q','r',
                    's','t','u','v','w','x','y','z',
                    '0','1','2','3','4','5','6','7','8','9'
                };
            _ReplaceChar.Clear();
            _ReplaceChar.Add('é','e');
            _ReplaceChar.Add('è','e');
            _ReplaceChar.Add('ê','e');
            _ReplaceChar.Add('à','a');
            _ReplaceChar.Add('â','a');
            _ReplaceChar.Add('î','i');

            _PermChar = new List<char>(Permitted);
            // Recreated on each Render with every level unopened.
            _LastLevels = new string[_nbLevels];
            try
            {
                // Without a caller stream, the file named at construction is opened here and
                // closed in finally.
                if (_FileStream == null)
                {
                    _MustCloseStream = true;
                    _FileStream = new StreamWriter(_Filename);
                }
                _Writer = XmlWriter.Create(_FileStream);
                _Writer.WriteStartDocument(true);
                _Writer.WriteComment("Polaris XML Generation");
                _Writer.WriteComment("Generated on (UTC) " + DateTime.Now.ToUniversalTime().ToShortDateString());
                _Writer.WriteStartElement("report");

                _Cache.Clear();
                while (RenderPage(false) == false);
                EndRender();

                // Closes up to _nbLevels open elements. WriteEndDocument then closes any that
                // remain.
                for (int i = 0; i < _nbLevels; i++)
                    _Writer.WriteEndElement();
                _Writer.WriteEndDocument();
            }
            finally
            {
                // The writer is closed first, then the stream only if Render opened it. The name
                // cache is emptied either way.
                if (_Writer != null)
                    _Writer.Close();
                if (_FileStream != null && _MustCloseStream)
                    _FileStream.Close();
                _PermChar = null;
                _Cache.Clear();
            }
        }
        #endregion
    }
}
