/*
 * Formats a barcode through Ean13.FormatEan, or returns an empty string when the code or its type
 * is missing or marked "-".
 */
using System;

namespace TemplateObjet.API
{
	public class Codebarres
	{
		public static string Format(string CodeBarre, object TypeCB)
		{
			if(CodeBarre == null || CodeBarre == "-") return "";			
			if(TypeCB is DBNull || TypeCB == null) return "";								
			if(TypeCB is string)
			{
				if((string)TypeCB == "-" || (string)TypeCB == "") return "";					
			}			
			return Ean13.FormatEan(CodeBarre);
		}
	}
}
