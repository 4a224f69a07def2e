/*
 * Keeps IOLicenceList objects keyed by Name and converts the whole set to and from one string. In
 * that string each list's option string is followed by '|', and FromOptionString splits on that
 * character and parses each piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace IOLicence
{
	public class IOLicenceLists : IEnumerable<IOLicenceList>
	{
		#region Fields

		private Dictionary<string, IOLicenceList> _Lists = new Dictionary<string, IOLicenceList>();

		#endregion

		#region Constructors

		public IOLicenceLists()
		{
		}

		#endregion

		public int Count
		{
			get { return _Lists.Count; }
		}

		public IEnumerator<IOLicenceList> GetEnumerator()
		{
			return _Lists.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _Lists.Values.GetEnumerator();
		}

		#region Methods

		public void AddList(IOLicenceList List)
		{
			// A later list with the same Name is ignored and the first one is kept; a null List
			// throws NullReferenceException.
			if (!_Lists.ContainsKey(List.Name))
			{
				_Lists.Add(List.Name, List);
			}
		}

		public IOLicenceList GetList(string Name)
		{
			if (_Lists.ContainsKey(Name))
			{
				return _Lists[Name];
			}
			else
			{
				return null;
			}
		}

		public static IOLicenceLists FromOptionString(string OptStr)
		{
			var Retour = new IOLicenceLists();

			// Format des options
			// ListOfStringsEncoded
			foreach (var ListStr in OptStr.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries))
			{
				var List = IOLicenceList.FromOptionString(ListStr);
				if (List != null)
				{
					Retour.AddList(List);
				}
			}

			return Retour;
		}

		public string ToOptionsString()
		{
			var Result = new StringBuilder();

			foreach (var List in _Lists.Values)
			{
				Result.Append(List.ToOptionsString());
				// Every list, the last included, is followed by '|', e.g. two lists give "A|B|".
				Result.Append("|");
			}

			return Result.ToString();
		}

		#endregion
	}
}
