using System;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>
    /// Bouton de création, modification, suppression, clonage ou sélection d'une ListeAvecBouton
    /// (les VButton des fiches) : la liste l'active selon la sélection et les droits, reprend son
    /// image et son texte dans son menu contextuel et le clique au double clic ou à la touche Entrée.
    /// </summary>
    public interface IListBouton
    {
        bool Enabled { get; set; }
        string Text { get; set; }
        Image Image { get; set; }
        ImageList ImageList { get; set; }
        int ImageIndex { get; set; }
        string ImageFromIconPack { get; set; }
        event EventHandler Click;
        void PerformClick();
    }
}
