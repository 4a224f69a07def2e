namespace VegaControl.Templates
{
    /// <summary>Explanation shown on a form: a text, usually with an image beside it.</summary>
    public class VExplainations : VLabel
    {
    }
}
