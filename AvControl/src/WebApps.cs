using LienSGBDM;

namespace AvControl
{
    /// <summary>Les applications web du service de réplication, chacune dans sa fenêtre (WebViewer).</summary>
    public class WebAppTask : WebViewer
    {
        public WebAppTask() : base(new ParamWebIU("/webapps/taches", "Tâches à réaliser", "")) { }
    }

    public class WebAppInvBar : WebViewer
    {
        public WebAppInvBar() : base(new ParamWebIU("/webapps/inventaire", "Inventaire par codes barres", "")) { }
    }

    public class WebAppSortieBar : WebViewer
    {
        public WebAppSortieBar() : base(new ParamWebIU("/webapps/sortie", "Sortie de stock", "")) { }
    }

    public class WebAppEntreeBar : WebViewer
    {
        public WebAppEntreeBar() : base(new ParamWebIU("/webapps/entree", "Entrée de stock", "")) { }
    }

    public class WebAppRayonnage : WebViewer
    {
        public WebAppRayonnage() : base(new ParamWebIU("/webapps/rayonnage", "Rayonnage", "")) { }
    }

    public class WebAppCompagnon : WebViewer
    {
        public WebAppCompagnon() : base(new ParamWebIU("/webapps/compagnon", "Compagnon", "")) { }
    }
}
