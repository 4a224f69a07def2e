namespace LoadResources
{
    /// <summary>
    /// Forme d'extension de LoadPack.Translate et LoadPack.StringFormat sur les textes.
    /// </summary>
    public static class LoadPackExtensions
    {
        public static string Translate(this string text)
        {
            return LoadPack.Translate(text);
        }

        public static string StringFormat(this string format, params object[] args)
        {
            return LoadPack.StringFormat(format, args);
        }

        public static LString ToLString(this string text)
        {
            return new LString(text);
        }
    }
}
