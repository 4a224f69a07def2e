namespace DalvaFen.Constantes
{
	/// <summary>
	/// Modèles de règlement : la signature est le type du règlement (ComportementReglement & Type_Reglement).
	/// </summary>
	public class ModeleReglement
	{
		public static readonly ModeleReglement AVOIR = new ModeleReglement(ComportementReglement.Avoir);

		public readonly ComportementReglement Signature;

		ModeleReglement(ComportementReglement Signature)
		{
			this.Signature = Signature;
		}
	}
}
