using System.ComponentModel;
using LoadResources;

namespace VegaControl.Templates
{
    /// <summary>A button whose template gives its label and its image.</summary>
    public class VButtonTemplate : VButton
    {
        private VButtonTemplateType _ButtonTemplate = VButtonTemplateType.Defaut;

        [DefaultValue(VButtonTemplateType.Defaut)]
        public VButtonTemplateType ButtonTemplate
        {
            get { return _ButtonTemplate; }
            set
            {
                _ButtonTemplate = value;
                string label, image;
                Template(value, out label, out image);
                if (label != null)
                    Text = LoadPack.Translate(label);
                if (value == VButtonTemplateType.BlueBigArrow_32)
                    IconSize = 32;
                if (image != null)
                    ImageFromIconPack = image;
                if (value == VButtonTemplateType.Disabled)
                    Enabled = false;
                else if (value == VButtonTemplateType.Defaut)
                    Enabled = true;
            }
        }

        /// <summary>Label and image name of a template; null where the template keeps the form's own.</summary>
        private static void Template(VButtonTemplateType type, out string label, out string image)
        {
            label = null;
            image = null;
            switch (type)
            {
                case VButtonTemplateType.Ok: label = "OK"; image = "ok"; break;
                case VButtonTemplateType.Valider: label = "Valider"; image = "valider"; break;
                case VButtonTemplateType.Annuler: label = "Annuler"; image = "annuler"; break;
                case VButtonTemplateType.Fermer: label = "Fermer"; image = "fermer"; break;
                case VButtonTemplateType.Cancel: label = "Annuler"; image = "annuler"; break;
                case VButtonTemplateType.Supprimer: label = "Supprimer"; image = "supprimer"; break;
                case VButtonTemplateType.Modifier: label = "Modifier"; image = "modifier"; break;
                case VButtonTemplateType.Creer: label = "Créer"; image = "creer"; break;
                case VButtonTemplateType.Ajouter: label = "Ajouter"; image = "ajouter"; break;
                case VButtonTemplateType.Selectionner: label = "Sélectionner"; image = "selectionner"; break;
                case VButtonTemplateType.Retour: label = "Retour"; image = "retour"; break;
                case VButtonTemplateType.Imprimer: label = "Imprimer"; image = "imprimer"; break;
                case VButtonTemplateType.Restauration: label = "Restaurer"; image = "restaurer"; break;
                case VButtonTemplateType.Apply: label = "Appliquer"; image = "appliquer"; break;
                case VButtonTemplateType.NetoyerBrowse: label = "Nettoyer"; image = "nettoyer"; break;
                case VButtonTemplateType.BlueBigArrow_32: image = "bluebigarrow"; break;
            }
        }
    }
}
