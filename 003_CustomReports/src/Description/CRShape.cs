/*
 * Describes a geometric shape element with a line thickness, foreground and background colours and
 * an optional background image, all persisted through XmlSerializer. The grid edits the colours as
 * Color values, and XML stores them through string proxies converted by Color2Text and Text2Color.
 * The image is persisted as Base64 text in the chosen storage format. The encoded text is cached
 * together with the format it was produced for, so replacing the image or changing the format
 * makes the next read encode it again.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

using ManagedReports.Elements;
using ManagedReports.Expressions;
using ManagedReports.DataConnectors;

using CustomReports.Data;
using CustomReports.Editor;

namespace CustomReports.Description
{
    /// <summary>
    /// Un élément de type forme géométrique (ovale, flèche...)
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRShape>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CRShape>), typeof(System.Drawing.Design.UITypeEditor))]
    public class CRShape : CRElement
    {
        internal override CustomReportTypeElement TypeOfElement
        {
            get { return CustomReportTypeElement.Shape; }
        }

        internal string _Id = "";

        internal CRShapeKind _Shape;
        /// <summary>
        /// Hidden from the grid, stored as "first", and false when absent.
        /// </summary>
        internal bool _DrawBeforeItems;
        /// <summary>
        /// Matches DefaultValue(1), so a new shape writes no thickness element.
        /// </summary>
        internal int _Thickness = 1;
        /// <summary>
        /// Both colours start out transparent.
        /// </summary>
        internal Color _ForeColor = Color.Transparent;
        internal Color _BackColor = Color.Transparent;
        internal Image _Image;
        internal CRImageFormats _ImageFormat;

        /// <summary>
        /// Identifiant textuel
        /// </summary>
        [XmlElement("id"), DefaultValue("")]
        [Category("Général")]
        [DisplayName("Notes/Commentaires")]
        public string Id
        {
            get { return _Id; }

            set { _Id = value; }
        }

        /// <summary>
        /// Démarche pour la mise en forme
        /// </summary>
        [XmlElement("shape"), DefaultValue(CRShapeKind.Box)]
        [Category("Général")]
        [DisplayName("Forme")]
        public CRShapeKind Shape
        {
            get { return _Shape; }

            set { _Shape = value; }
        }

        /// <summary>
        /// Indique si le tracé de la forme doit être effectué avant ou après le contenu de l'élement
        /// </summary>
        [XmlElement("first"), DefaultValue(false)]
        [Browsable(false)]
        public bool DrawBeforeItems
        {
            get { return _DrawBeforeItems; }

            set { _DrawBeforeItems = value; }
        }


        /// <summary>
        /// Epaisseur du trait
        /// </summary>
        [XmlElement("thickness"), DefaultValue(1)]
        [Category("Style")]
        [DisplayName("Epaisseur du trait")]
        [Description("Epaisseur du trait de dessin, en point.")]
        public int Thickness
        {
            get { return _Thickness; }

            set { _Thickness = value; }
        }

        /// <summary>
        /// Couleur de dessin
        /// </summary>
        [XmlIgnore]
        [Category("Style")]
        [DisplayName("Couleur de dessin")]
        [Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ForeColor
        {
            get { return _ForeColor; }

            set { _ForeColor = value; }
        }


        /// <summary>
        /// XML proxy for ForeColor. The element is omitted when Color2Text yields "auto", and text
        /// read back goes through Text2Color.
        /// </summary>
        [XmlElement("color"), DefaultValue("auto")]
        [Browsable(false)]
        public string ForeColorStr
        {
            get
            {
                return Color2Text(_ForeColor);
            }
            set
            {
                _ForeColor = Text2Color(value);
            }
        }


        /// <summary>
        /// Couleur de fond
        /// </summary>
        [XmlIgnore]
        [Category("Style")]
        [DisplayName("Couleur de fond")]
        [Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColor
        {
            get { return _BackColor; }

            set { _BackColor = value; }
        }


        /// <summary>
        /// Uses the same proxy scheme as ForeColorStr, applied to the background colour.
        /// </summary>
        [XmlElement("bgcolor"), DefaultValue("auto")]
        [Browsable(false)]
        public string BackColorStr
        {
            get
            {
                return Color2Text(_BackColor);
            }
            set
            {
                _BackColor = Text2Color(value);
            }
        }

        /// <summary>
        /// Base64 text last produced or read for _Image, or null when it must be rebuilt.
        /// </summary>
        private string _DataB64Cache;
        /// <summary>
        /// The format the cached text was encoded with. If it differs from _ImageFormat, the cache
        /// is ignored.
        /// </summary>
        private CRImageFormats _DataB64CachedFormat;

        [DefaultValue(null)]
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Image")]
        [Description("Image à dessiner en fond")]
        public System.Drawing.Image Image
        {
            get
            {
                return _Image;
            }
            set
            {
                _Image = value;
                // Clearing the cache makes ImageDataB64 encode the new image on its next read.
                _DataB64Cache = null;
            }
        }

        /// <summary>
        /// Changing this leaves the image itself alone and only affects how ImageDataB64 encodes it
        /// next time.
        /// </summary>
        [XmlElement("imgformat")]
        [DefaultValue(CRImageFormats.JPEG)]
        [Category("Style")]
        [DisplayName("Format de l'image")]
        [Description("Format de stockage de l'image de fond")]
        public CRImageFormats ImageFormat
        {
            get { return _ImageFormat; }

            set { _ImageFormat = value; }
        }


        [XmlElement("image"), DefaultValue(null)]
        [Browsable(false)]
        public string ImageDataB64
        {
            get
            {
                // A missing image is written as the empty string, which the setter turns back into
                // null.
                if (_Image == null)
                    return "";
                // Example: text encoded as PNG, then ImageFormat set to JPEG; the stored format no
                // longer matches, so the image is encoded again.
                if (_DataB64Cache != null && _DataB64CachedFormat == _ImageFormat)
                    return _DataB64Cache;

                string imgData_B64 = "";
                try
                {
                    //convertit l'image en string d'octets
                    using (var stream = new System.IO.MemoryStream())
                    {
                        // Bytes written to cs are Base64-encoded on the fly into the memory
                        // stream, so the memory stream holds ASCII text rather than image bytes.
                        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(
                            stream, new System.Security.Cryptography.ToBase64Transform(),
                            System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            System.Drawing.Imaging.ImageFormat format;

                            // PNG, JPEG, EMF and WMF map to the matching GDI+ format, and any
                            // other value falls back to JPEG.
                            switch (_ImageFormat)
                            {
                                case CRImageFormats.PNG: format = System.Drawing.Imaging.ImageFormat.Png; break;
                                case CRImageFormats.JPEG: format = System.Drawing.Imaging.ImageFormat.Jpeg; break;
                                case CRImageFormats.EMF: format = System.Drawing.Imaging.ImageFormat.Emf; break;
                                case CRImageFormats.WMF: format = System.Drawing.Imaging.ImageFormat.Wmf; break;
                                default: format = System.Drawing.Imaging.ImageFormat.Jpeg; break;
                            };

                            // The encoding stream is the destination, so the image bytes pass
                            // straight through the Base64 transform.
                            LoadResources.LoadPack.SaveImage(_Image, _Image.RawFormat, cs, format);
                            // Makes the transform emit the last partial block with its padding;
                            // without it, the tail of the image would be missing from the text.
                            cs.FlushFinalBlock();

                            // Rewinds so the whole Base64 text is read from the start.
                            stream.Seek(0, System.IO.SeekOrigin.Begin);
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                                imgData_B64 = reader.ReadToEnd();
                        }
                    }
                    // Reached only when the whole encoding block completes. On an exception the
                    // cache keeps its previous state, and the result is empty if the failure came
                    // before the text was read.
                    _DataB64Cache = imgData_B64;
                    _DataB64CachedFormat = _ImageFormat;
                }
                catch { /*Impossible de charger l'image*/ }

                return imgData_B64;
            }

            set
            {
                // Null or empty clears the image, matching what the getter writes when there is no
                // image.
                if (value == null || value == "")
                {
                    _Image = null;
                    return;
                }

                try
                {
                    //convertit l'image de string d'octets en objet Image
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        // The Base64 text is written as characters into a memory stream so it can
                        // be decoded through a read-mode FromBase64Transform.
                        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
                        {
                            writer.Write(value);
                            writer.Flush();

                            // Rewinds after the flush so decoding starts at the first character.
                            stream.Seek(0, System.IO.SeekOrigin.Begin);
                            using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(
                                stream, new System.Security.Cryptography.FromBase64Transform(),
                                System.Security.Cryptography.CryptoStreamMode.Read))
                                _Image = System.Drawing.Image.FromStream(cs);
                        }
                    }
                    // The incoming text becomes the cache, tagged with the format current at this
                    // moment. If ImageFormat is later set to another value, the getter encodes
                    // again instead of returning this text.
                    _DataB64Cache = value;
                    _DataB64CachedFormat = _ImageFormat;
                }
                catch
                {
                    // Undecodable text or image data leaves the shape without an image instead of
                    // throwing.
                    _Image = null;
                }
            }
        }

        public override string ToString()
        {
            if (_Id != "")
                return _Id;
            return "Forme géométrique";
        }

        public CRShape()
        {
        }

        /// <summary>
        /// Returns zero whatever the shape, thickness or image.
        /// </summary>
        public override double EstimateAutoHeight()
        {
            return 0;
        }
    }
}
