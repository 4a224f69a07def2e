using System.Collections.Generic;
using System.Drawing;
using LoadResources;

namespace PlugIns
{
    /// <summary>
    /// Icône d'une entrée de plugin, chargée à la demande dans chaque taille
    /// </summary>
    public class PluginIcon
    {
        private readonly string _Name;
        private readonly Dictionary<int, Image> _Images = new Dictionary<int, Image>();

        public PluginIcon(string Name)
        {
            _Name = Name;
        }

        public string Name
        {
            get { return _Name; }
        }

        public Image GetImage(int Size)
        {
            lock (_Images)
            {
                Image img;
                if (!_Images.TryGetValue(Size, out img))
                    _Images[Size] = img = LoadPack.Images(_Name, Size);
                return img;
            }
        }

        /// <summary>
        /// Oublie les images chargées : le thème a changé
        /// </summary>
        public void ReloadIcons()
        {
            lock (_Images)
            {
                _Images.Clear();
            }
        }
    }
}
