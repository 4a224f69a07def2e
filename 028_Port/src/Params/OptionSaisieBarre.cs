using System.Collections.Generic;
using IOLicence;
using TemplateObjet.ParamsControl;

namespace Port.Params
{
	/// <summary>
	/// The barcode entries to print (their header numbers and kind), with the user's settings and
	/// rights.
	/// </summary>
	public class OptionSaisieBarre
	{
		public List<string> No_Entetes;
		public TypeSaisie TypeSaisie;
		public IParamsValues UserParams;
		public Rights UserRights;
		public ParametrageEditionSaisieBarre OptionsEdition = new ParametrageEditionSaisieBarre();

		public OptionSaisieBarre(List<string> No_Entetes, TypeSaisie TypeSaisie, IParamsValues UserParams, Rights UserRights)
		{
			this.No_Entetes = No_Entetes;
			this.TypeSaisie = TypeSaisie;
			this.UserParams = UserParams;
			this.UserRights = UserRights;
		}
	}
}
