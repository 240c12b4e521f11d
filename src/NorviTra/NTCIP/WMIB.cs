/*
 * Holds the root node number and private object identifiers built from it.
 */
namespace NorviTra.NTCIP
{
    public class WMIB
    {
        public const short NODE = 5870;  // root Node ID.

        public class OID_PUB
        {
        }

        public class OID_PVT
        {
            public readonly static ushort[] SerialNumber = { 3, (ushort)WMIB.NODE,1,1,0 };

        }
    }
}
