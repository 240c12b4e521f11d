/*
 * Constant tables for the NTCIP global module: byte values for the module type and daylight-saving
 * enumerations, and object identifiers stored as arrays of ushort arcs.
 */
namespace NorviTra.NTCIP
{
    public class GMIB
    {
        // NTCIP Global Module type enum.
        public class ModType
        {
            public const byte OTHER = 1;//   read-only,
            public const byte HARDWARE = 2;//   read-only,
            public const byte SOFTWARE = 3;//   read-only,
        }

        // NTCIP Global Module DaylightSaving enum.
        public class DSType
        {
            public const byte OTHER = 1;	//   Transaction		read-write,
            public const byte OFF = 2;	//   Transaction		read-write,
            public const byte USA = 3;	//   Transaction		read-write,
            public const byte EUR = 4;	//   Transaction		read-write,
            public const byte AUS = 5;	//   Transaction		read-write,
            public const byte TAS = 6;	//   Transaction		read-write,
        }
        /// <summary>
        /// The arrays are static readonly, so the reference is fixed but the elements can still be
        /// written, and every user shares one copy.
        /// </summary>
        public class OID
        {
            /// <summary>
            /// The module entries share 4,2,6,1,3,1 and differ only in the next arc, 3 to 6, while
            /// globalMaxModules sits at 4,2,6,1,2.
            /// </summary>
            public readonly static ushort[] globalMaxModules = { 4, 2, 6, 1, 2, 0 };
            public readonly static ushort[] moduleMake = { 4, 2, 6, 1, 3, 1, 3, 0 };
            public readonly static ushort[] moduleModel = { 4, 2, 6, 1, 3, 1, 4, 0 };
            public readonly static ushort[] moduleVersion = { 4, 2, 6, 1, 3, 1, 5, 0 };
            public readonly static ushort[] moduleType = { 4, 2, 6, 1, 3, 1, 6, 0 };

            /// <summary>
            /// Scalar objects end in a single 0, the usual SNMP instance suffix for one value; the
            /// time objects share 4,2,6,3 and differ in the arc after it.
            /// </summary>
            public readonly static ushort[] globalTime = { 4, 2, 6, 3, 1, 0 };
            public readonly static ushort[] globalDaylightSaving = { 4, 2, 6, 3, 2, 0 };
            public readonly static ushort[] globalLocalTimeDifferential = { 4, 2, 6, 3, 4, 0 };
            public readonly static ushort[] standardTimeZone = { 4, 2, 6, 3, 5, 0 };
            public readonly static ushort[] localTime = { 4, 2, 6, 3, 6, 0 };

            /// <summary>
            /// The timeBaseSchedule columns extend 4,2,6,3,3,2 with 1 and then a column number from
            /// 2 to 5.
            /// </summary>
            public readonly static ushort[] maxTimeBaseScheduleEntries = { 4, 2, 6, 3, 3, 1, 0 };
            public readonly static ushort[] timeBaseScheduleMonth = { 4, 2, 6, 3, 3, 2, 1, 2, 0 };
            public readonly static ushort[] timeBaseScheduleDay = { 4, 2, 6, 3, 3, 2, 1, 3, 0 };
            public readonly static ushort[] timeBaseScheduleDate = { 4, 2, 6, 3, 3, 2, 1, 4, 0 };
            public readonly static ushort[] timeBaseScheduleDayPlan = { 4, 2, 6, 3, 3, 2, 1, 5, 0 };

            public readonly static ushort[] maxDayPlans = { 4, 2, 6, 3, 3, 3, 0 };
            public readonly static ushort[] maxDayPlanEvents = { 4, 2, 6, 3, 3, 4, 0 };
            /// <summary>
            /// These day-plan columns end in two zeros rather than one, giving two trailing
            /// positions after the column number 3 to 5.
            /// </summary>
            public readonly static ushort[] dayPlanHour = { 4, 2, 6, 3, 3, 5, 1, 3, 0, 0 };
            public readonly static ushort[] dayPlanMinute = { 4, 2, 6, 3, 3, 5, 1, 4, 0, 0 };
            public readonly static ushort[] dayPlanOID = { 4, 2, 6, 3, 3, 5, 1, 5, 0, 0 };
            /// <summary>
            /// dayPlanStatus sits at 4,2,6,3,3,6, beside the 3,3,5 day-plan columns, and ends in a
            /// single 0 like the scalars.
            /// </summary>
            public readonly static ushort[] dayPlanStatus = { 4, 2, 6, 3, 3, 6, 0 };

        }
    }
}
