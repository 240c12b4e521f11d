/*
 * Holds a text item placed at a start point with a font index, justification and line spacing, and
 * renders it through the base class's drawText onto either a Graphics or a byte bitmap. Its size
 * is known only by rendering. Bounds measures into a scratch bitmap, while each Draw stores the
 * measured size as endPoint, which hit testing, selection and the second handle then use. Text set
 * through Replace is upper-cased while the case flag is on, and the constructor turns that flag
 * on. Saving writes start, text, font, justification and line spacing, and loading treats the last
 * two as optional.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Globalization;
using System.Windows.Forms;

namespace ColorMessageTools
{
    public class DrawText : DrawObject
    {
        private const string entryStart = "Start";
        private const string entryText = "Text";
        private const string entryFont = "Font";
        private const string entryJust = "Just";
        private const string entryLineSpacing = "LineSpc";

        private Point startPoint;
        /// <summary>
        /// Equals startPoint until a Draw stores the measured size, so before the first draw the
        /// text has zero area.
        /// </summary>
        private Point endPoint;
        private string szText;
        private int nSelectedFont;
        /// <summary>
        /// Only Replace applies this flag; Add appends characters as they are given.
        /// </summary>
        private bool bUpperCase;

        private int eJustification;
        private int nLineSpacing;

        /// <summary>
        /// Application.DoEvents processes pending window messages, letting queued repaints run
        /// before it returns.
        /// </summary>
        public void doRefresh() { Application.DoEvents(); }

        public void Add(char cChar)
        {
            // Appends without upper-casing, even when bUpperCase is on; if the text is null the
            // result is just the character.
            szText += cChar;
        }

        public void Replace(String szNewText)
        {
            if (bUpperCase == true)
            {
                // ToUpper uses the current culture's casing rules; a null szNewText throws here,
                // but is stored as it is when the flag is off.
                szText = szNewText.ToUpper();
            }
            else
            {
                szText = szNewText;
            }
        }

        public String getText()
        {
            return szText;
        }

        public void setFont(int nFont)
        {
            nSelectedFont = nFont;
        }

        public int getFont()
        {
            return nSelectedFont;
        }

        public void setJustification(int nJustificationIndex)
        {
            eJustification = nJustificationIndex;
        }

        public int getJustification()
        {
            return eJustification;
        }

        public void setLineSpacing(int nLineSpacing)
        {
            this.nLineSpacing = nLineSpacing;
        }

        public int getLineSpacing()
        {
            return nLineSpacing;
        }

        public void setUpperCase(bool bCase)
        {
            bUpperCase = bCase;
        }

        public bool isUpperCase()
        {
            return bUpperCase;
        }

        public DrawText()
            : this("", 1, 0, 0)
        {
        }

        public DrawText(string szText, int nFontIndex, int xStart, int yStart)
        {
            startPoint.X = xStart;
            startPoint.Y = yStart;
            endPoint.X = xStart;
            endPoint.Y = yStart;
            this.szText = szText;
            nSelectedFont = nFontIndex;
            eJustification = 0;    // default is left justified
            nLineSpacing = 1;      // default is 1 line spacing

            // New items upper-case replaced text unless setUpperCase(false) is called.
            bUpperCase = true;

            Initialize();
        }

        public override Rectangle Bounds
        {
            get
            {
                int nWidth = 0;
                int nHeight = 0;
                // The scratch bitmap, sized by nPixWidth and nPixHeight, is rendered into only to
                // get the size back through the refs; position is unscaled and endPoint is left as
                // it was.
                byte[,] bm = new byte[nPixWidth, nPixHeight];

                drawText(bm,
                    eJustification, nLineSpacing, startPoint.X, startPoint.Y, szText, nSelectedFont, ref nWidth, ref nHeight);
                return new Rectangle(startPoint.X, startPoint.Y, nWidth, nHeight);
            }
        }

        public override DrawObject Clone()
        {
            // Copies every field, including endPoint, so the clone hits and selects the same area
            // without being redrawn.
            DrawText drawText = new DrawText();
            drawText.startPoint = startPoint;
            drawText.endPoint = endPoint;
            drawText.szText = szText;
            drawText.nSelectedFont = nSelectedFont;
            drawText.bUpperCase = bUpperCase;
            drawText.eJustification = eJustification;
            drawText.nLineSpacing = nLineSpacing;
            FillDrawObjectFields(drawText);
            return drawText;
        }

        public override void reScale(int nOldScale, int nNewScale)
        {
            // Divides before multiplying, so remainders are lost: X=15 going from scale 2 to 4
            // gives 7, then 28. endPoint is left for the next Draw to recompute.
            startPoint.X /= nOldScale;
            startPoint.X *= nNewScale;
            startPoint.Y /= nOldScale;
            startPoint.Y *= nNewScale;
        }

        public override void Draw(Graphics g)
        {
            Draw(g, 0, 0, 1);
        }

        // The width and height
        // for the Draw(Graphics g) methods does not need to be correctly assigned because we just need the dispensing coordinates

        // Note: width and height are scaled up!!!!
        public override void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
        {
            // The position is offset in unscaled units and then divided by the scale: start 100,
            // offset 20 and scale 4 give 30.
            int nScaleX = (startPoint.X + nOffsetX) / nScale;
            int nScaleY = (startPoint.Y + nOffsetY) / nScale;
            int nWidth = 0;
            int nHeight = 0;

            setPenWidth(1);
            drawText(g, // uses this graphics - used to do the rendering for the graphic!
                eJustification, nLineSpacing, nScaleX, nScaleY, szText, nSelectedFont, ref nWidth, ref nHeight);
            // endPoint is the unscaled start plus the size drawText reports, and it feeds
            // PointInObject, IntersectsWith and handle 2.
            endPoint.X = startPoint.X + nWidth;
            endPoint.Y = startPoint.Y + nHeight;
        }

        // Note: width and height are scaled up!!!
        public override void Draw(byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
        {
            int nScaleX = (startPoint.X + nOffsetX) / nScale;
            int nScaleY = (startPoint.Y + nOffsetY) / nScale;
            int nWidth = 0;
            int nHeight = 0;

            // The bitmap overload stores endPoint the same way, so drawing to either target
            // updates the hit area.
            drawText(bm, eJustification, nLineSpacing, nScaleX, nScaleY, szText, nSelectedFont, ref nWidth, ref nHeight);
            endPoint.X = startPoint.X + nWidth;
            endPoint.Y = startPoint.Y + nHeight;
        }


        public override int HandleCount
        {
            get
            {
                return 2;
            }
        }

        public override Point GetHandle(int handleNumber)
        {
            // Any handle number other than 1 returns the end point.
            if (handleNumber == 1) return startPoint;
            return endPoint;
        }

        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
            }

            // Handles are tested first, and only when selected; 0 means inside the text box and -1
            // a miss.
            if (PointInObject(point))
                return 0;

            return -1;
        }

        protected override bool PointInObject(Point point)
        {
            // The box runs from the start to the last stored end; with zero width or height
            // Contains is false, so undrawn text is hit only through a handle.
            int width = endPoint.X - startPoint.X;
            int height = endPoint.Y - startPoint.Y;

            Rectangle r = new Rectangle(startPoint.X, startPoint.Y, width, height);
            return (r.Contains(point));
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            int width = endPoint.X - startPoint.X;
            int height = endPoint.Y - startPoint.Y;

            Rectangle r = new Rectangle(startPoint.X, startPoint.Y, width, height);
            return r.IntersectsWith(rectangle);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 1: return Cursors.SizeAll;
                case 2: return Cursors.SizeAll;
                default: return Cursors.Default;
            }
        }

        public override void MoveHandleTo(Point point, int handleNumber, bool bKeepSquare)
        {
            // Handle 1 moves the whole start point; a dragged end point lasts only until the next
            // Draw recomputes it from the text size.
            if (handleNumber == 1) startPoint = point;
            else endPoint = point;
        }

        public override void Move(int deltaX, int deltaY)
        {
            startPoint.X += deltaX;
            startPoint.Y += deltaY;
            endPoint.X += deltaX;
            endPoint.Y += deltaY;
        }

        public override void SaveToStream(SerializationInfo info, ref int orderNumber)
        {
            // endPoint and the case flag are not written; endPoint returns on the next Draw, and a
            // loaded item takes the case flag from its constructor.
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber), startPoint);
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryText, orderNumber), szText);
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFont, orderNumber), nSelectedFont);
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryJust, orderNumber), eJustification);
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLineSpacing, orderNumber), nLineSpacing);
            // Base fields follow this type's entries, and LoadFromStream reads them in the same
            // order.
            base.SaveToStream(info, ref orderNumber);
        }

        public override void LoadFromStream(SerializationInfo info, ref int orderNumber)
        {
            startPoint = (Point)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber),
                typeof(Point));
            szText = (String)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryText, orderNumber),
                typeof(String));
            nSelectedFont = (int)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFont, orderNumber),
                typeof(int));

            // Defaults are set before the try so that a stream without these keys keeps left
            // justification and single spacing; GetValue throws SerializationException for a
            // missing key.
            this.eJustification = 0;
            this.nLineSpacing = 1;

            try
            {
                // If justification is found but spacing is not, the justification already read is
                // kept.
                this.eJustification = (int)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryJust, orderNumber), typeof(int));
                this.nLineSpacing = (int)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLineSpacing, orderNumber), typeof(int));
            }
            catch
            {
                // default
            }
            
            base.LoadFromStream(info, ref orderNumber);
        }
    }
}
