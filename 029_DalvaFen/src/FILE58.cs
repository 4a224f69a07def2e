/*
 * Provides a typed list built on CollectionBase and two attributes that each carry a string tag.
 * CollectionClass<TypeCollection> has typed members that forward to the inner List, and its
 * validation hooks throw ArgumentException for any value that is not a TypeCollection, whether it
 * comes through these members or through CollectionBase's untyped IList members. TagFiltre and
 * TagNInterne each store a tag string. Their static Return passes an ElementDeSaisie to
 * AttributeEnum of their own type and casts the result to string.
 */
namespace DalvaFen {
#pragma warning disable CS0169
   using System;
   using System.Collections;

	using TemplateObjet;
	using TemplateObjet.API;

   using NetworkLayer;
   using TemplateObjet.Data.BaseDonnees;
   
    using LoadResources;

   using logger;
	

	[Serializable]
  	public class CollectionClass<TypeCollection> :System.Collections.CollectionBase{
		public TypeCollection this[int index] {
			// Reads go through List, so an index outside 0..Count-1 throws
			// ArgumentOutOfRangeException.
			get { return ((TypeCollection)(List[index]));}
			set { List[index] = value ; }
		}

		public int Add(TypeCollection value)
		{
			return(List.Add(value));
		}

		public int IndexOf(TypeCollection value)
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, TypeCollection value)
		{
			List.Insert(index,value);
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
		}

		public void Remove(TypeCollection value)
		{
			List.Remove(value);
		}

		public bool Contains(TypeCollection value)
		{
			return(List.Contains(value));
		}
		
		/// <summary>
		/// CollectionBase also calls OnValidate before these hooks, so the same type test runs at
		/// each stage of an insert, remove or set.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (!(value is TypeCollection))
				throw new System.ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", 
				   value.GetType().ToString(),this.GetType().ToString()));

		}
		protected override void OnRemove(int index, Object value)
		{
			if (!(value is TypeCollection))
				throw new System.ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", 
				   value.GetType().ToString(),this.GetType().ToString()));

		}

		protected override void OnSet(int index, object oldValue, object newValue) 
		{ 
			if (!(newValue is TypeCollection))
				throw new System.ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", 
				   newValue.GetType().ToString(),this.GetType().ToString()));
		}  
		

		protected override void OnValidate(Object value)
		{
			if (!(value is TypeCollection))
				throw new System.ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", 
				   value.GetType().ToString(),this.GetType().ToString()));
		}
	}

	public class TagFiltre:Attribute,IAttributeEnum
	{
		private string _Tag = "";
		public TagFiltre(string Tag)
		{
			_Tag = Tag;
		}

		/// <summary>
		/// Built without an argument, the tag stays the empty string.
		/// </summary>
		public TagFiltre():base()
		{}
		public object Tag{
			get{return _Tag;}
		}

		public static string Return(ElementDeSaisie ElementDeSaisie)
		{
			return (string)AttributeEnum<TagFiltre>.Return(ElementDeSaisie);
		}
	}

	public class TagNInterne:Attribute,IAttributeEnum
	{
		private string _Tag = "";
		public TagNInterne(string Tag)
		{
			_Tag = Tag;
		}

		/// <summary>
		/// Built without an argument, the tag stays the empty string.
		/// </summary>
		public TagNInterne():base()
		{}

		public object Tag{
			get{return _Tag;}
		}

		public static string Return(ElementDeSaisie ElementDeSaisie)
		{
			return (string)AttributeEnum<TagNInterne>.Return(ElementDeSaisie);
		}
	}
}
