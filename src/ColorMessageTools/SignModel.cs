using System;

namespace ColorMessageTools
{
    /// <summary>
    /// Plain holder with no validation: zero or negative sizes and colour counts are kept as given.
    /// </summary>
    public class SignModel
    {
        /// <summary>
        /// The fields are public and writable while the properties are read-only. Writes to a field
        /// show through its property.
        /// </summary>
        public String szModel;
        public int nPixWidth;
        public int nPixHeight;
        public int nColors;

        public SignModel(String szModel, int nPixWidth, int nPixHeight, int nColors)
        {
            this.szModel = szModel;
            this.nPixWidth = nPixWidth;
            this.nPixHeight = nPixHeight;
            this.nColors = nColors;
        }

        /// <summary>
        /// This is the actual model number.
        /// </summary>
        public string Model
        {
            get
            {
                return szModel;
            }
        }

        /// <summary>
        /// This is the maximum pixel width of the sign.
        /// </summary>
        public int PixWidth
        {
            get
            {
                return nPixWidth;
            }
        }

        /// <summary>
        /// This is the maximum pixel height of the sign.
        /// </summary>
        public int PixHeight
        {
            get
            {
                return nPixHeight;
            }
        }

        /// <summary>
        /// This is the number of colors supported by the sign.
        /// </summary>
        public int Colors
        {
            get
            {
                return nColors;
            }
        }
    }
}
