using System;
using System.Collections.Generic;

namespace TemplateObjet.API
{
	/// <summary>
	/// Joins arrays in argument order and skips null entries.
	/// </summary>
	public static class ArrayManipulations<T> 
	{

		/// <summary>
		/// Cette fonction reproduit le comportement de Array.Concat de .Net Framwork 4.
		/// Ne pas utiliser Array.Concat pour ne pas avoir de versionnement de classes de
		/// LoadResource 
		/// </summary>
		public static T[] Concat(params T[][] arrays)
		{
			// Null or no arguments gives an empty array, never null.
			if(arrays == null || arrays.Length == 0) return new T[0];

			// The first pass sizes the result so it is allocated only once. For example, {1,2},
			// null and {3} give a length of 3.
			int totalLength = 0;
			foreach (T[] array in arrays)
			{
				if(array != null) totalLength += array.Length;
			}

			var result = new T[totalLength];

			int index = 0;
			foreach (T[] array in arrays)
			{
				if( array != null && array.Length > 0)
				{
					array.CopyTo(result, index);
					index += array.Length;
				}
			}

			return result;
		}
	}
}
