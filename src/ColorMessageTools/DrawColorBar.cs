using System.Windows.Forms;
using System.Drawing;

namespace ColorMessageTools
{
    /// <summary>
    /// Rectangle-shaped object that paints through drawColorBar. Bounds handling comes from
    /// DrawRectangle.
    /// </summary>
    class DrawColorBar : DrawRectangle
    {

        #region Constructors

        public DrawColorBar()
            : this(0, 0, 1, 1)
        {}

        public DrawColorBar(int x, int y,
            int width, int height) : base()
        {
            this.Rectangle = new Rectangle(x, y, width, height);
            Initialize();
        }

        #endregion //Constructors

        public override DrawObject Clone()
		{
            DrawColorBar newObj = new DrawColorBar();
            // Bounds are copied before the shared fields. The 1x1 default from the parameterless
            // constructor is only a placeholder.
            newObj.Rectangle = this.Rectangle;
			this.FillDrawObjectFields(newObj);
			return newObj;
		}

        /// <summary>
        /// Draws the ColorBar Image on screen in the pageEditor.
        /// </summary>
        /// <param name="g">The graphic element to paint on.</param>
        public override void Draw(Graphics g)
        {
            // Draws it on the pageEditor
            Draw(g, 0 , 0 , 1 );
        }

        /// <summary>
        /// Draws the ColorBar onto the Graphics object corresponding to the Message Editor WYSIWYG editor
        /// </summary>
        /// <param name="g">The graphic element to paint on.</param>
        public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
        {
            // Rectangle is a struct, so r is a copy and the stored bounds are never changed by
            // scaling. Integer division truncates: with nScale 3, X 10 and Width 8 become 3 and 2.
            // An nScale of 0 throws DivideByZeroException.
            Rectangle r = Rectangle;

            // Scale proportionate to magnification factor.
            r.X /= nScale;
            r.Y /= nScale;
            r.Width /= nScale;
            r.Height /= nScale;

            // Shift the top and left by the given offset.

            r.X += nOffsetX;
            // The offset is added after scaling, so it is in output pixels and is not divided by
            // nScale.
            r.Y += nOffsetY;

            // Now draw it
            drawColorBar(g, GetNormalizedRectangle(r));
        }

        /// <summary>
        /// Draws the color bar scaled.
        /// </summary>
        /// <param name="bm">The bitmap.</param>
        public override void Draw(byte[,] bm)
        {

            Draw(bm, 0, 0, 1);
        }

        /// <summary>
        /// Draws the color bar scaled.
        /// </summary>
        /// <param name="bm">The bitmap.</param>
        /// <param name="nOffsetX">The offset x.</param>
        /// <param name="nOffsetY">The offset y.</param>
        /// <param name="nScale">The scale.</param>
        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            // Same scale-then-offset rules as the Graphics overload, so screen and bitmap output
            // line up.
            Rectangle r = Rectangle;

            // Scale proportionate to magnification factor.
            r.X /= nScale;
            r.Y /= nScale;
            r.Width /= nScale;
            r.Height /= nScale;

            // Shift the top and left by the given offset.

            r.X += nOffsetX;
            r.Y += nOffsetY;

            // Now draw it
            drawColorBar(bm, GetNormalizedRectangle(r));
        }
    }
}
