namespace LienSGBDM.Impressions
{
    /// <summary>
    /// cette interface permet de rester générique, le paradigme en limitant l'appel à des fonctions spécifiques (méthode ShowDialog)
    /// </summary>
    public interface ISendMessageForm
    {
        string GetName();
        /// <summary>
        /// Shows the form owned by parentWindow so the contract avoids a modal ShowDialog call.
        /// </summary>
        void ShowOwned(System.Windows.Forms.Form parentWindow);
        /// <summary>
        /// autoDelete asks the form to remove the file once it is no longer needed.
        /// </summary>
        void AddAttachementFromFile(string filename, string attachName, bool autoDelete = false);
        void SetDefaults(string subject, string message);
    }
}
