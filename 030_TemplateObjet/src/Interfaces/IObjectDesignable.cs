/*
 * Contract for a shape whose bounds in points can be read and set, with an orientation and a
 * polygon outline.
 */
using System.Drawing;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace TemplateObjet.Interfaces
{
    public interface IObjectDesignable
    {

        void SetBoundsInPoint(RectangleF NewBound);
        RectangleF GetBoundsInPoint();
        float GetOrientation();
        Polygon GetPolygonInPoint();
    }

}
