using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace ColorMessageTools
{
    /// <summary>
    /// A class for saving and loading the PageProperties to/from a file.
    /// </summary>
    public class PageProperties
    {
        /// <summary>
        /// Page display timing in seconds; defaults are 2.6 on and 0.6 off.
        /// </summary>
        private decimal pageOnTime;
        private decimal pageOffTime;

        private const String entryOnTime = "OnTime";
        private const String entryOffTime = "OffTime";

        public PageProperties()
        {
            pageOnTime = 2.6M;
            pageOffTime = 0.6M;
        }

        public decimal PageOnTime
        {
            get
            {
                return pageOnTime;
            }
            set
            {
                pageOnTime = value;
            }
        }

        public decimal PageOffTime
        {
            get
            {
                return pageOffTime;
            }
            set
            {
                pageOffTime = value;
            }
        }

        /// <summary>
        /// Save the properties to several entries in a serialization stream
        /// </summary>
        /// <param name="info">The SerializationInfo that handles 
        /// control over the streams.</param>
        /// <param name="orderNumber">A number that is appended to the 
        /// end of the property name.</param>
        public void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // Keys are the entry name plus the page number, such as "OnTime3" and "OffTime3", so
            // several pages share one SerializationInfo. Invariant culture keeps the key the same
            // on every locale.
            info.AddValue(
                String.Format(CultureInfo.InvariantCulture, 
                    "{0}{1}", entryOnTime, orderNumber), 
                    pageOnTime);

            info.AddValue(
                String.Format(CultureInfo.InvariantCulture,
                    "{0}{1}", entryOffTime, orderNumber),
                    pageOffTime);
        }

        /// <summary>
        /// Needs the same orderNumber used when saving; a missing key makes GetValue throw.
        /// </summary>
        public void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            pageOnTime = (decimal)info.GetValue(
                String.Format(CultureInfo.InvariantCulture,
                    "{0}{1}", entryOnTime, orderNumber),
                    typeof(decimal));

            pageOffTime = (decimal)info.GetValue(
                String.Format(CultureInfo.InvariantCulture,
                    "{0}{1}", entryOffTime, orderNumber),
                    typeof(decimal));
        }
    }
}
