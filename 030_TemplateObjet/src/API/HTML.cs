/*
 * Formats a Color as lowercase "#rrggbb" hex, leaving out alpha.
 */
using System.Drawing;

namespace TemplateObjet.API
{
    public class HTML
    {

        public static string CouleurToHtml(Color Color)
        {
            return string.Format("#{0}{1}{2}", Color.R.ToString("x2"), Color.G.ToString("x2"), Color.B.ToString("x2"));
        }
    }


}
