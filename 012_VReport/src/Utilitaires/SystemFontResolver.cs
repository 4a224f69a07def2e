using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PdfSharp.Fonts;

namespace VReport.Utilitaires
{
	/// <summary>
	/// Les polices des éditions pour PDFsharp 6 (sans GDI+) : sous Windows celles du système, ailleurs
	/// le fichier que fontconfig (fc-match) donne pour la famille et le style demandés.
	/// </summary>
	public class SystemFontResolver : IFontResolver
	{
		private readonly Dictionary<string, string> _Files = new Dictionary<string, string>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			if (GlobalFontSettings.FontResolver != null)
				return;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				GlobalFontSettings.UseWindowsFontsUnderWindows = true;
			else
				GlobalFontSettings.FontResolver = new SystemFontResolver();
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string pattern = familyName + (isBold ? ":weight=bold" : "") + (isItalic ? ":slant=italic" : "");
			lock (_Files)
			{
				string file;
				if (!_Files.TryGetValue(pattern, out file))
				{
					ProcessStartInfo psi = new ProcessStartInfo("fc-match", "-f \"%{file}\" \"" + pattern.Replace("\"", "") + "\"");
					psi.UseShellExecute = false;
					psi.RedirectStandardOutput = true;
					using (Process p = Process.Start(psi))
					{
						file = p.StandardOutput.ReadToEnd().Trim();
						p.WaitForExit();
					}
					if (!File.Exists(file))
						return null;
					_Files.Add(pattern, file);
				}
				return new FontResolverInfo(file);
			}
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faceName);
		}
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Absent de .NET Framework 4.8 ; le compilateur le reconnaît par son nom.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
