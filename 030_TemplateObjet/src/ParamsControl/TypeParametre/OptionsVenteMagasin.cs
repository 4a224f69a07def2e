/*
 * Groups the store-sale voucher options: four OptionsBon objects owned by an internal ParamCaisse
 * and the voucher option of an OptionsClientMagasin. They are exposed as properties and, through
 * the constructor, in one OptionsBons collection.
 */
using System;
using System.ComponentModel;
namespace TemplateObjet.ParamsControl.TypeParametre
{
	[Serializable]
	public class OptionsVenteMagasin : AutoObject
	{
		private ParamCaisse	_ParamCaisse = new ParamCaisse();
		public OptionsBon	ChequeCadeaux		{ get { return _ParamCaisse._ChequeCadeaux; 	}}
		public OptionsBon	Avoir						{ get { return _ParamCaisse._Avoir; 	}}
		public OptionsBon	Arrhes					{ get { return _ParamCaisse._Arrhes; 	}}
		public OptionsBon	Acompte					{ get { return _ParamCaisse._Acompte; 	}}

		private OptionsClientMagasin	_Fidelisation = new OptionsClientMagasin();
		public OptionsBonCadeaux	BonCadeaux		{ get { return _Fidelisation.BonCadeaux; }}
		public OptionsClientMagasin	Fidelisation	{ get { return _Fidelisation; 	}}

		private OptionsBons	_OptionsBons = new OptionsBons();
		public OptionsBons	OptionsBons			{ get { return _OptionsBons; 	}}
		/// <summary>
		/// Adds the five options in the same order as the TBon values below, reading the internal
		/// ParamCaisse fields directly.
		/// </summary>
		public OptionsVenteMagasin(){
			_OptionsBons.Add(_ParamCaisse._ChequeCadeaux);
			_OptionsBons.Add(_ParamCaisse._Avoir);
			_OptionsBons.Add(_ParamCaisse._Arrhes);
			_OptionsBons.Add(_ParamCaisse._Acompte);
			_OptionsBons.Add(_Fidelisation.BonCadeaux);
		}
		/// <summary>
		/// The Description attributes give the French display label of each voucher kind.
		/// </summary>
		public enum TBon 
		{
			[Description("Chèques cadeaux")] ChequeCadeaux,
			[Description("Avoirs")] Avoir,
			[Description("Arrhes")] Arrhes,
			[Description("Acomptes")] Acompte,
			[Description("Bons de remise")] BonCadeaux};
	}
}
