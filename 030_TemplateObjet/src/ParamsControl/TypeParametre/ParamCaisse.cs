/*
 * Cash-register parameters saved through XML: ParamCaisse holds four OptionsBon, an OrdreSurCheque
 * and two Arrondi objects, and its TypeConverter attribute makes it convert to and from a Base64
 * string of its UTF-8 XML. RawTypeConverterXml does the same with plain XML text. Both converters
 * delegate loading and saving to SerializableXml<T>.
 */
using System;
using System.ComponentModel;

namespace TemplateObjet.ParamsControl.TypeParametre
{
	[Serializable]
	[TypeConverter(typeof(TypeConverterXml<ParamCaisse>))]
	public class ParamCaisse	: SerializableXml<ParamCaisse>
	{
		/// <summary>
		/// Internal so that OptionsVenteMagasin can reach these instances through its private
		/// ParamCaisse.
		/// </summary>
		internal OptionsBon	_ChequeCadeaux	= new OptionsBon();
		public OptionsBon		ChequeCadeaux		{ get { return _ChequeCadeaux; 	}}
	
		internal OptionsBon	_Avoir					= new OptionsBon();
		public OptionsBon		Avoir						{ get { return _Avoir; 	}}
	
		internal OptionsBon	_Arrhes					= new OptionsBon();
		public OptionsBon		Arrhes					{ get { return _Arrhes; 	}}
		
		internal OptionsBon	_Acompte				= new OptionsBon();
		public OptionsBon		Acompte					{ get { return _Acompte; 	}}
	
		internal OrdreSurCheque	_OrdreSurCheque	= new OrdreSurCheque();
		public OrdreSurCheque	OrdreSurCheque		{ get { return _OrdreSurCheque; 	}}

		/// <summary>
		/// Unlike the fields above, the two roundings have no public property.
		/// </summary>
		internal Arrondi ArrondiSurSolde	= new Arrondi();
		internal Arrondi ArrondiSurRemise	= new Arrondi();

	}

	public class TypeConverterXml<T> : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))	return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Base64-decodes the string, reads it as UTF-8 and loads T from the resulting XML; a
			// string that is not valid Base64 makes Convert.FromBase64String throw
			// FormatException.
			if(value is string)	return SerializableXml<T>.LoadFromXML(System.Text.UTF8Encoding.UTF8.GetString(Convert.FromBase64String((string)value)));
			return base.ConvertFrom(context, culture, value);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo(context, destinationType); 
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string)) 
			{
				// Reverses ConvertFrom, going from XML to UTF-8 bytes to Base64; the value must be
				// a T or the cast throws.
				return Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(SerializableXml<T>.ToXml((T)value)));
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class RawTypeConverterXml<T> : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))	return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if(value is string)
			{
				// Same as TypeConverterXml, except that the string is the XML itself with no
				// Base64 layer.
				return SerializableXml<T>.LoadFromXML((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo(context, destinationType); 
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string)) 
			{
				return SerializableXml<T>.ToXml((T)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
