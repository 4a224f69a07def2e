using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Champ d'une instruction : nom et valeur, la valeur voyage en texte invariant (null = NULL).
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(UField))]
	[XmlInclude(typeof(MagicField))]
	[XmlInclude(typeof(RefXMLField))]
	[XmlInclude(typeof(AutoCode))]
	[XmlInclude(typeof(AutoCodeBarres))]
	public class Field
	{
		[XmlAttribute]
		public string Name;
		public string Value;

		public Field() { }
		public Field(string Name, object Value)
		{
			this.Name = Name;
			this.Value = ToText(Value);
		}

		/// <summary>
		/// Valeur vide : numéro à générer (clé de la table) ou dernier numéro de la table référencée.
		/// </summary>
		[XmlIgnore]
		public string Champ { get { return Name; } }

		[XmlIgnore]
		public bool IsAuto { get { return Value == ""; } }

		public static string ToText(object Value)
		{
			if (Value == null || Value is DBNull) return null;
			if (Value is string s) return s == "%nil%" ? null : s;
			if (Value is bool b) return b ? "true" : "false";
			if (Value is DateTime d) return d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
			if (Value is Enum) return Convert.ToInt64(Value).ToString(CultureInfo.InvariantCulture);
			if (Value is byte[] bytes) return Convert.ToBase64String(bytes);
			if (Value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
			return Value.ToString();
		}
		public override string ToString()
		{
			return Name + "=" + (Value ?? "NULL");
		}
	}

	/// <summary>
	/// Champ mis à jour par opérateur : nom = nom Operateur valeur (ex. compteur "+").
	/// </summary>
	[Serializable]
	public class UField : Field
	{
		[XmlAttribute]
		public string Operateur = "+";
		[XmlAttribute]
		public string Defaut = "";

		public UField() { }
		public UField(string Name, object Value, string Operateur) : base(Name, Value)
		{
			this.Operateur = Operateur;
		}
		public UField(string Name, object Value, string Operateur, string Defaut) : base(Name, Value)
		{
			this.Operateur = Operateur;
			this.Defaut = Defaut ?? "";
		}
	}

	/// <summary>
	/// Champ lié à un numéro magique : le numéro généré par l'insertion qui porte ce magique
	/// est repris par toutes les instructions (et tous les jobs de la transaction) qui le citent.
	/// </summary>
	[Serializable]
	public class MagicField : Field
	{
		public MagicNumber MagicNumber;
		[XmlIgnore]
		public uint? MagicID { get { return MagicNumber?.Magic; } }

		public MagicField() { }
		public MagicField(string Name) : this(Name, "", MagicNumber.CreateMagic()) { }
		public MagicField(string Name, string Value, MagicNumber MagicNumber) : base(Name, Value)
		{
			this.MagicNumber = MagicNumber ?? MagicNumber.CreateMagic();
		}
	}

	/// <summary>
	/// Identifiant d'un numéro à générer.
	/// </summary>
	[Serializable]
	public class MagicNumber
	{
		[XmlAttribute]
		public uint Magic;
		static int _Dernier = new Random().Next();

		public MagicNumber() { }
		public static MagicNumber CreateMagic()
		{
			return new MagicNumber { Magic = unchecked((uint)System.Threading.Interlocked.Increment(ref _Dernier)) };
		}
		public override string ToString() { return Magic.ToString(CultureInfo.InvariantCulture); }
	}

	[Serializable]
	public class Fields : List<Field>
	{
		public Fields() { }
		public Fields(IEnumerable<Field> Fields) : base(Fields) { }
		/// <summary>
		/// Le champ de ce nom (null s'il n'y est pas).
		/// </summary>
		public Field ReturnObject(string Name)
		{
			return Find(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase));
		}
	}
}
