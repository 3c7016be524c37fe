/*
 * Holds compile-time constants that describe one SAP Business One user table, "@PMX_WB_SC", and
 * its columns. The table gets a name and description, then each column gets a nested static class
 * with its database name, description, field type and, for the size columns, length and subtype.
 * There is no runtime logic or shared state, and callers read values by path, such as
 * PmxSizeChartTable.Columns.Size3.NAME, instead of repeating literal strings. The class-level
 * attribute is given the SboUserTableMasterDataColumns type. Because every value is const, it is
 * copied into calling assemblies at compile time, so a change here only takes effect once those
 * callers are rebuilt.
 */
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;

namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// This file is auto generated. Please do not modify!!!.
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(SboUserTableMasterDataColumns))]
    public static class PmxSizeChartTable
    {
        /// <summary>
        /// The leading "@" follows the SAP Business One naming of user-defined tables. Queries
        /// against this table should use this constant rather than retyping the string, so that a
        /// rename only has to happen here.
        /// </summary>
        public const string NAME = "@PMX_WB_SC";
        public const string DESCR = "Telrofen size chart. This table is a SAP master data table.";

        public static class Columns
        {
            /// <summary>
            /// Code and Name declare only NAME, DESCR and TYPE, with no SIZE or SUB_TYPE, unlike
            /// the size columns below. They also carry no U_ prefix, matching the standard key and
            /// name columns of a master data user table.
            /// </summary>
            public static class Code
            {
                public const string NAME = "Code";
                public const string DESCR = "Size chart";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
            }

            public static class Name
            {
                public const string NAME = "Name";
                public const string DESCR = "Name";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
            }

            /// <summary>
            /// Seventeen size columns, Size1 to Size17, share one shape: an alphanumeric field of
            /// length 10 with no subtype. They differ only in the number inside NAME and DESCR, and
            /// the U_ prefix is the SAP Business One form for user-defined fields.
            /// </summary>
            public static class Size1
            {
                public const string NAME = "U_SIZE1";
                public const string DESCR = "Maat 1";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                /// <summary>
                /// Field length of 10 characters, so a size label of 12 characters would exceed the
                /// declared column length.
                /// </summary>
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            /// <summary>
            /// The classes are ordered by name as text, not by number, so Size10 to Size17 sit
            /// between Size1 and Size2. A search for a given column should go by name rather than
            /// by position in the file.
            /// </summary>
            public static class Size10
            {
                public const string NAME = "U_SIZE10";
                public const string DESCR = "Maat 10";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size11
            {
                public const string NAME = "U_SIZE11";
                public const string DESCR = "Maat 11";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size12
            {
                public const string NAME = "U_SIZE12";
                public const string DESCR = "Maat 12";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size13
            {
                public const string NAME = "U_SIZE13";
                public const string DESCR = "Maat 13";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size14
            {
                public const string NAME = "U_SIZE14";
                public const string DESCR = "Maat 14";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size15
            {
                public const string NAME = "U_SIZE15";
                public const string DESCR = "Maat 15";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size16
            {
                public const string NAME = "U_SIZE16";
                public const string DESCR = "Maat 16";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size17
            {
                public const string NAME = "U_SIZE17";
                public const string DESCR = "Maat 17";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            /// <summary>
            /// Size2 resumes the low numbers after Size17. A new column of the same shape, such as
            /// a Size18, would copy one of these classes and change NAME and DESCR, keeping SIZE at
            /// 10 and SUB_TYPE at NONE to match the rest.
            /// </summary>
            public static class Size2
            {
                public const string NAME = "U_SIZE2";
                public const string DESCR = "Maat 2";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size3
            {
                public const string NAME = "U_SIZE3";
                public const string DESCR = "Maat 3";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size4
            {
                public const string NAME = "U_SIZE4";
                public const string DESCR = "Maat 4";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size5
            {
                public const string NAME = "U_SIZE5";
                public const string DESCR = "Maat 5";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size6
            {
                public const string NAME = "U_SIZE6";
                public const string DESCR = "Maat 6";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size7
            {
                public const string NAME = "U_SIZE7";
                public const string DESCR = "Maat 7";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            public static class Size8
            {
                public const string NAME = "U_SIZE8";
                public const string DESCR = "Maat 8";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }

            /// <summary>
            /// Size9 is the last class in the file, but it is not the highest-numbered column,
            /// because Size17 comes earlier under the text ordering.
            /// </summary>
            public static class Size9
            {
                public const string NAME = "U_SIZE9";
                public const string DESCR = "Maat 9";
                public const SboFieldType TYPE = SboFieldType.ALPHA;
                public const int SIZE = 10;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.NONE;
            }
        }
    }
}
