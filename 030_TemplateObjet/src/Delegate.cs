/*
 * Generic void callback signatures taking no argument, one to three typed arguments, or any number
 * of same-typed arguments through params.
 */
namespace TemplateObjet
{
	public delegate void TemplateDelegate();

	public delegate void TemplateDelegateP<TClass>(params TClass[] Parametre);
	
	public delegate void TemplateDelegate<TClass>(TClass Parametre);

	public delegate void TemplateDelegate<TClass1, TClass2>(TClass1 Parametre1, TClass2 Parametre2);

	public delegate void TemplateDelegate<TClass1, TClass2, TClass3>(TClass1 Parametre1, TClass2 Parametre2, TClass3 Parametre3);
}
