/*
 * Describes one placeable field of a label design: its rectangle in millimetres, its rotation in
 * degrees, and its text, alignment and colour settings. The XFont and XColor fields carry
 * XmlIgnore, so their state travels through the string properties Police and ColorFore1 to
 * ColorFrame2. Those properties rebuild or update the objects when set. Bounds is kept in
 * millimetres. SetBoundsInPoint and GetBoundsInPoint convert between millimetres and points, and
 * GetPolygonInPoint returns the rotated outline in points for hit testing or drawing.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using PdfSharp.Drawing;
using LoadResources;
using TemplateObjet;
using TemplateObjet.Interfaces;
using Lnk = TemplateObjet.API;

namespace VReport.Etiquette
{
    public class DesignableField : IObjectDesignable
    {
        /// <summary>
        /// The text form is family, size and style joined by ';', with the size written in
        /// invariant culture so a decimal size reads "10.5" whatever the machine locale is.
        /// </summary>
        public string Police
        {
			get { return Font.FontFamily.Name + ";" + Convert.ToString(Font.Size, System.Globalization.CultureInfo.InvariantCulture) + ";" + Font.Style; }
			set {
                // The setter expects exactly the three parts the getter writes; the third must be
                // the name of an XFontStyle member for Enum.Parse to accept it.
                string[] Infos = value.Split(new char[]{';'});
				Font = new XFont(Infos[0], Convert.ToDouble(Infos[1], System.Globalization.CultureInfo.InvariantCulture), (XFontStyle)Enum.Parse(typeof(XFontStyle), Infos[2]));
            }
        }
        /// <summary>
        /// Each ColorXxx property is the serializable text form of the XColor field of the same
        /// role; the setter updates that field in place, so the string and the colour stay in step.
        /// </summary>
        public string ColorFore1
        {
            get { return ForeColor1.RgbCmykG; }
            set { ForeColor1.RgbCmykG = value; }
        }
        public string ColorFore2
        {
            get { return ForeColor2.RgbCmykG; }
            set { ForeColor2.RgbCmykG = value; }
        }
        public string ColorBack1
        {
            get { return BackColor1.RgbCmykG; }
            set { BackColor1.RgbCmykG = value; }
        }
        public string ColorBack2
        {
            get { return BackColor2.RgbCmykG; }
            set { BackColor2.RgbCmykG = value; }
        }
        public string ColorFrame1
        {
            get { return FrameColor1.RgbCmykG; }
            set { FrameColor1.RgbCmykG = value; }
        }
        public string ColorFrame2
        {
            get { return FrameColor2.RgbCmykG; }
            set { FrameColor2.RgbCmykG = value; }
        }
        [NonSerialized][XmlIgnore]
        public int ID;
		public float FrameWidth;
		/// <summary>
		/// Rotation in degrees; GetPolygonInPoint turns it into radians around the centre of
		/// Bounds.
		/// </summary>
		public float Orientation;
		public global::VReport.Constantes.TextTransformations TextTransformation;
		public bool EmptyIfZero;
		public EtiquetteMoneyMode Symbole;
        public string FieldUID = LoadPack.Translate("Modifier");
        public string FieldUIDLibs = "";
		/// <summary>
		/// Stored in millimetres; use SetBoundsInPoint or GetBoundsInPoint when working in points.
		/// </summary>
		public RectangleF Bounds;
		public string Name = "";
		public XStringAlignment Alignment = XStringAlignment.Center;
		public XLineAlignment LineAlignment = XLineAlignment.Center;
		public bool AutoCesure;
		public bool TxtShadow;
		public Constantes.ReportLibFormat LibFormat = Constantes.ReportLibFormat.Longest;
		public bool KeepArticleRef;

        /// <summary>
        /// These objects are excluded from XML serialization; their values reach the XML only
        /// through Police and the ColorXxx strings above.
        /// </summary>
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XFont Font = new XFont("Segoe UI", 10);
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor ForeColor1 = XColors.Black;
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor ForeColor2 = XColors.Black;
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor BackColor1 = XColors.Transparent;
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor BackColor2 = XColors.Transparent;
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor FrameColor1 = XColors.Black;
        [NonSerialized][XmlIgnore]
        [NonClone]
        public XColor FrameColor2 = XColors.Black;
		public XLinearGradientMode ForeColorDegradeMode = XLinearGradientMode.BackwardDiagonal;
		public XLinearGradientMode BackColorDegradeMode = XLinearGradientMode.BackwardDiagonal;
		public XLinearGradientMode FrameColorDegradeMode = XLinearGradientMode.BackwardDiagonal;

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Converts each coordinate from points to millimetres, so a rectangle at 72 pt becomes
        /// 25.4 mm.
        /// </summary>
        public void SetBoundsInPoint(RectangleF NewBounds)
		{
			this.Bounds = new RectangleF((float)XUnit.FromPoint(NewBounds.X).Millimeter,
			(float)XUnit.FromPoint(NewBounds.Y).Millimeter,
			(float)XUnit.FromPoint(NewBounds.Width).Millimeter,
			(float)XUnit.FromPoint(NewBounds.Height).Millimeter);
        }

        /// <summary>
        /// Inverse of SetBoundsInPoint: 25.4 mm in Bounds comes back as 72 pt.
        /// </summary>
        public RectangleF GetBoundsInPoint()
        {
            return new RectangleF((float)XUnit.FromMillimeter(Bounds.X).Point,
                (float)XUnit.FromMillimeter(Bounds.Y).Point,
                (float)XUnit.FromMillimeter(Bounds.Width).Point,
                (float)XUnit.FromMillimeter(Bounds.Height).Point);
        }

        /// <summary>
        /// Builds the four corners clockwise from the top-left in points, then rotates each around
        /// the rectangle centre by Orientation. For Orientation 0 the result is the plain
        /// rectangle.
        /// </summary>
        public Lnk.Polygon GetPolygonInPoint()
        {
            Lnk.Polygon PG = new Lnk.Polygon();
			System.Collections.Generic.List<PointF> Source = new System.Collections.Generic.List<PointF>();

			Source.Add(new PointF((float)XUnit.FromMillimeter(this.Bounds.X).Point, (float)XUnit.FromMillimeter(this.Bounds.Y).Point));
			Source.Add(new PointF((float)XUnit.FromMillimeter(this.Bounds.X + this.Bounds.Width).Point, (float)XUnit.FromMillimeter(this.Bounds.Y).Point));
			Source.Add(new PointF((float)XUnit.FromMillimeter(this.Bounds.X + this.Bounds.Width).Point, (float)XUnit.FromMillimeter(this.Bounds.Y + this.Bounds.Height).Point));
			Source.Add(new PointF((float)XUnit.FromMillimeter(this.Bounds.X).Point, (float)XUnit.FromMillimeter(this.Bounds.Y + this.Bounds.Height).Point));
            RectangleF InPoint = this.GetBoundsInPoint();
            float x = (float)XUnit.FromMillimeter(this.Bounds.X).Point + ((float)XUnit.FromMillimeter(this.Bounds.Width).Point / 2f);
            float y = (float)XUnit.FromMillimeter(this.Bounds.Y).Point + ((float)XUnit.FromMillimeter(this.Bounds.Height).Point / 2f);
			PointF Centre = new PointF(x,y);
			
			// 0.017453292519943295 is π/180, turning degrees into radians.
			double Angle = this.Orientation * 0.017453292519943295;
			double cosTheta = System.Math.Cos(Angle);
			double sinTheta = System.Math.Sin(Angle);
			
			foreach(PointF P in Source)
			{
				// Standard 2D rotation about Centre; the (int) cast truncates each coordinate
				// toward zero, so the polygon has whole-point vertices.
				float nx = (int)(cosTheta * (P.X - Centre.X) - sinTheta * (P.Y - Centre.Y) + Centre.X);
				float ny = (int)(sinTheta * (P.X - Centre.X) + cosTheta * (P.Y - Centre.Y) + Centre.Y);
				PG.AddPoint(new PointF(nx, ny));
			}
			
            return PG;
        }

        public float GetOrientation()
        {
            return this.Orientation;
        }
    }
}
