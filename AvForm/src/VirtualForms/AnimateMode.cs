namespace AvForm.VirtualForms
{
    /// <summary>
    /// How a virtual form appears and disappears.
    /// </summary>
    public enum AnimateMode
    {
        /// <summary>
        /// Fades in or out.
        /// </summary>
        Blend,
    }
}
