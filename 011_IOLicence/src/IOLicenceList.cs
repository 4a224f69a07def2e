/*
 * Holds one named list of strings together with string arguments, and converts it to and from a
 * compact text form. In that form every argument value and list item is UTF-8 then Base64 encoded,
 * so they cannot clash with the ',', ':', '[' and ']' separators. Keys are written as they are and
 * must avoid those characters. IOLicenceLists joins several of these strings with '|'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IOLicence
{
	public class IOLicenceList
	{
		#region Fields

		private List<string> _Values = new List<string>();
		private Dictionary<string, string> _Args = new Dictionary<string, string>();

		#endregion

		#region Constructors

		public IOLicenceList(Dictionary<string, string> Args, List<string> Values)
		{
			_Args = Args;
			_Values = Values;
		}

		private IOLicenceList()
		{
		}

		#endregion

		public string Name
		{
			get
			{
				// A list without a "name" argument is named "", and IOLicenceLists stores it under
				// that key.
				if (_Args.ContainsKey("name"))
				{
					return _Args["name"];
				}
				return "";
			}
		}

		public List<string> Values
		{
			// Returns a copy, so callers cannot change the stored list through it.
			get { return new List<string>(_Values); }
		}

		#region Methods

		public static IOLicenceList FromOptionString(string OptStr)
		{
			var Args = new Dictionary<string, string>();
			var Values = new List<string>();

			// Format : arg:base64,arg:base64[base64,base64]
			var Start = OptStr.IndexOf('[');
			// Rejects both a missing '[' and one at position 0; e.g. "name:Zm9v[YmFy]" parses to
			// name="foo" and one value "bar".
			if (Start <= 0)
			{
				return null;
			}

			var ArgsStr = OptStr.Substring(0, Start);
			var ValuesStr = OptStr.Substring(Start + 1);
			// Drops the final character, which ToOptionsString always writes as ']'; that
			// character is not checked.
			ValuesStr = ValuesStr.Substring(0, ValuesStr.Length - 1);

			foreach (var ArgStr in ArgsStr.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries))
			{
				var Parts = ArgStr.Split(new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);
				// Pieces without exactly two non-empty parts are skipped silently; a repeated key
				// makes Dictionary.Add throw.
				if (Parts.Length == 2)
				{
					Args.Add(Parts[0], Encoding.UTF8.GetString(Convert.FromBase64String(Parts[1])));
				}
			}

			foreach (var ValueStr in ValuesStr.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries))
			{
				Values.Add(Encoding.UTF8.GetString(Convert.FromBase64String(ValueStr)));
			}

			return new IOLicenceList(Args, Values);
		}

		public string ToOptionsString()
		{
			var Result = new StringBuilder();

			var First = true;
			foreach (var Arg in _Args)
			{
				if (!First)
				{
					Result.Append(",");
				}
				else
				{
					First = false;
				}
				Result.Append(Arg.Key + ":" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Arg.Value)));
			}

			Result.Append("[");

			First = true;
			foreach (var Value in _Values)
			{
				if (!First)
				{
					Result.Append(",");
				}
				else
				{
					First = false;
				}
				Result.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(Value)));
			}

			Result.Append("]");

			return Result.ToString();
		}

		#endregion
	}
}
