/*
 * Keeps named report options in a concurrent dictionary and exposes them as an array of Item pairs
 * so the XML serializer can write and read them back. Set and Get work directly on the dictionary,
 * while the Values setter clears it and refills it from the array.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using TemplateObjet;

namespace CustomReports
{
	/// <summary>
	/// Value is typed as object, so these date filter types are declared here for the serializer to
	/// recognize them when they are stored as option values.
	/// </summary>
	[XmlInclude(typeof(Filters.Data.DateComplexe))]
	[XmlInclude(typeof(Filters.Data.DateComplexePeriode))]
	public class CustomReportOptions : SerializableXml<CustomReportOptions>
	{
		[XmlArray("values")]
		[XmlArrayItem("option")]
		public Item[] Values
		{
			// Builds a new array on each read, so replacing an Item's Value in the returned array
			// leaves the stored options unchanged.
			get
			{
				List<Item> liste = new List<Item>();
				foreach (var element in _Values)
				{
					liste.Add(new Item(element.Key, element.Value));
				}
				return liste.ToArray();
			}
			set
			{
				_Values.Clear();
				foreach (var element in value)
				{
					// TryAdd keeps the first value when an Id repeats in the incoming array.
					_Values.TryAdd(element.Id, element.Value);
				}
			}
		}

		public void Set(string optionName, object value)
		{
			_Values.AddOrUpdate(optionName, value, (key, old) =>
			{
				return value;
			});
		}

		public object Get(string optionName)
		{
			object value = null;
			_Values.TryGetValue(optionName, out value);
			return value;
		}

		public CustomReportOptions() { }

		public class Item
		{
			[XmlAttribute]
			public string Id;
			public object Value;

			public Item() { }
			public Item(string id, object value)
			{
				Id = id;
				Value = value;
			}
		}

		private ConcurrentDictionary<string, object> _Values = new ConcurrentDictionary<string, object>();
	}
}
