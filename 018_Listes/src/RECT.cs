using System.Drawing;

namespace Listes
{
    /// <summary>
    /// Rectangle donné par ses bords, dont on déplace un bord sans toucher l'opposé.
    /// </summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(Rectangle Rectangle)
        {
            Left = Rectangle.Left;
            Top = Rectangle.Top;
            Right = Rectangle.Right;
            Bottom = Rectangle.Bottom;
        }

        public Rectangle ToRectangle()
        {
            return Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }
    }
}
