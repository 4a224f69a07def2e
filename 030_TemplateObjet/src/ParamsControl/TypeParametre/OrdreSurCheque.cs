/*
 * Serializable holder for the Ordre and Ville strings of a cheque, with internal backing fields
 * open to the assembly.
 */
using System;

namespace TemplateObjet.ParamsControl.TypeParametre
{
	[Serializable]
	public class OrdreSurCheque : AutoObject
	{
		internal string _Ordre;
		public string Ordre	
		{ 
			get{return  _Ordre; } 
			set{_Ordre = value;}
		}
		internal string _Ville;
		public string Ville	
		{ 
			get{return  _Ville; } 
			set{_Ville = value;}
		}
	}
}
