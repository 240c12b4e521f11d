/*
 * Flood-fills a connected region of same-colored pixels in a bitmap with a new color. Fill makes
 * sure it works on a 32-bit ARGB bitmap, locks its bits and reads the seed color. FillPixel then
 * grows the region from a stack of points, reading and writing raw bytes through the locked
 * BitmapData with GetPixel and SetPixel. The stack is a field that Fill clears at the start, so
 * calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ColorMessageTools
{
    public class MapFill
    {
        Stack<Point > stack = new Stack<Point >();
        int nMaxWidth;
        int nMaxHeight;

        /// <summary>
        /// The two limits bound which neighbours FillPixel visits, and their product caps its
        /// iteration count. CheckPixel separately limits every pixel access to the locked bitmap's
        /// own size.
        /// </summary>
        public MapFill(int nMaxWidth, int nMaxHeight)
        {
            this.nMaxHeight = nMaxHeight;
            this.nMaxWidth = nMaxWidth;
        }

        bool CheckPixel(Point pos, BitmapData bmd)
        {
            return pos.X > -1 && pos.Y > -1 && pos.X < bmd.Width && pos.Y < bmd.Height;
        }

        Color GetPixel(Point pos, BitmapData bmd)
        {
            if (CheckPixel(pos, bmd))
            {
                // In memory, a 32bpp ARGB row holds B, G, R, A for each pixel, and each row is
                // Stride bytes long. For X=3, Y=2 and Stride=400, loc is 812: blue at 812, green
                // at 813, red at 814. Alpha isn't read, so the returned color is opaque.
                int loc = (pos.Y * bmd.Stride) + (4 * pos.X);         // has alpha byte (4*).  Using "3" only if 24-bit image w/o alpha.
                return Color.FromArgb(Marshal.ReadByte(bmd.Scan0, loc + 2), Marshal.ReadByte(bmd.Scan0, loc + 1), Marshal.ReadByte(bmd.Scan0, loc));
            }
            // Points outside the bitmap read as fully transparent black, unlike the opaque colors
            // returned for points inside it.
            return Color.FromArgb(0, 0, 0, 0);
        }

        void SetPixel(Point pos, BitmapData bmd, Color c)
        {
            if (CheckPixel(pos, bmd))
            {
                int loc = (pos.Y * bmd.Stride) + (4 * pos.X);         // has alpha byte (4*).  Using "3" only if 24-bit image w/o alpha.
                Marshal.WriteByte(bmd.Scan0, loc + 2, c.R);
                Marshal.WriteByte(bmd.Scan0, loc + 1, c.G);
                Marshal.WriteByte(bmd.Scan0, loc, c.B);
                // Alpha is always written as 255, so filled pixels are opaque whatever alpha c
                // carries.
                Marshal.WriteByte(bmd.Scan0, loc + 3, 255);
            }
        }

        void FillPixel(Point pos, BitmapData bmd, Color c, Color org)
        {
            Point p = new Point();
            // Caps the loop at about twice the pixel count. With a 100 by 50 limit, the loop stops
            // after roughly 10,000 pops even if points remain on the stack.
            int nMaxFillSize = (nMaxWidth * nMaxHeight)*2;
            int count = 0;
            stack.Push(pos);
            do
            {
                p = stack.Pop();
                SetPixel(p, bmd, c);
                Point pp;
                // A neighbour is pushed only if it still has the seed color and isn't already
                // waiting on the stack. Painted pixels carry the new color, which Fill has checked
                // doesn't match org, so they are not pushed again.
                if (p.X < nMaxWidth - 1)
                {
                    pp = new Point(p.X + 1, p.Y);
                    if (LanteniaGraphics.colorEquals(GetPixel(pp, bmd), org))
                        if (!stack.Contains(pp))
                            stack.Push(pp);
                }
                if (p.Y > 0)
                {
                    pp = new Point(p.X, p.Y - 1);
                    if (LanteniaGraphics.colorEquals(GetPixel(pp, bmd), org))
                        if (!stack.Contains(pp))
                            stack.Push(pp);
                }

                if (p.X > 0)
                {
                    pp = new Point(p.X - 1, p.Y);
                    if (LanteniaGraphics.colorEquals(GetPixel(pp, bmd), org))
                        if (!stack.Contains(pp))
                            stack.Push(pp);
                }
                if (p.Y < nMaxHeight - 1)
                {
                    pp = new Point(p.X, p.Y + 1);
                    if (LanteniaGraphics.colorEquals(GetPixel(pp, bmd), org))
                        if (!stack.Contains(pp))
                            stack.Push(pp);
                }

                if (count++ > nMaxFillSize) break;

            } while (stack.Count > 0);
        }

        public Bitmap Fill(Image img, Point pos, Color color)
        {
            // A 32bpp ARGB input is filled in place and returned. Any other format is first copied
            // into a new 32bpp ARGB bitmap, so the caller gets a different object and the input is
            // left unchanged. The cast throws if img isn't a Bitmap.
            Bitmap bitmap = (Bitmap)img;
            stack.Clear();
            if (img.PixelFormat != PixelFormat.Format32bppArgb)
            {
                bitmap = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);

                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(img,
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    0, 0, img.Width, img.Height,
                    GraphicsUnit.Pixel);
                g.Dispose();
            }

            BitmapData bmd = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);

            Color org = GetPixel(pos, bmd);
            // When the seed already has the fill color nothing is painted; this also keeps
            // FillPixel from pushing pixels that would go on matching org after being set.
            if (!LanteniaGraphics.colorEquals(color, org))
            {
                FillPixel(pos, bmd, color, org);
            }

            // The bits are unlocked once the fill ends, so the returned bitmap can be drawn or
            // saved.
            bitmap.UnlockBits(bmd);

            return bitmap;
        }

    }
}
