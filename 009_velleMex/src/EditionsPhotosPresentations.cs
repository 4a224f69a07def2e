/*
 * Defines four presentation options, numbered 0 to 3 in declaration order.
 */
namespace velleMex
{
	public enum EditionsPhotosPresentations {
    /// <summary>
    /// Being 0, this is also the default of an unset value.
    /// </summary>
    UneDeFront,
    DeuxDeFront,
    QuatreDeFront,
    CinqDeFront
	};
}
