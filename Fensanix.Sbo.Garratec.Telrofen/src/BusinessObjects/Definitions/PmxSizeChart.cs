/*
 * Describes, only through attributes, a master-data user table named @PMX_WB_SC and a user-defined
 * object over that same table that may get a default form. Each public property stands for one
 * column: Code and Name use the table's built-in columns, while Size1 to Size17 add seventeen user
 * columns, U_SIZE1 to U_SIZE17. The class holds no logic. Whatever reads these attributes decides
 * how the table, fields and object are created, so changing a column string or a length here
 * changes the stored schema, not just this type.
 */
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Sbo.Garratec.Telrofen.BusinessObjects.Definitions
{
    /// <summary>
    ///     Telrofen size chart. This table is a SAP master data table.
    /// </summary>
    [SboUserDefinedObject("@PMX_WB_SC", "Telrofen size chart. This table is a SAP master data table.", CanCreateDefaultForm = true)]
    [SboTableDefinition("@PMX_WB_SC",
        "Telrofen size chart. This table is a SAP master data table.",
        SboUserTableType.Master)]
    public class PmxSizeChart
    {
        /// <summary>
        /// Key column of the object. It is the only property whose SboUserDefinedObjectField takes
        /// a second true argument. Like Name, it is flagged IsUserField = false and has no U_
        /// prefix, unlike the size columns.
        /// </summary>
        [SboUserDefinedObjectField(true, true)]
        [SboColumnDefinition("Code", "Size chart",
            SboFieldType.Alphanumeric,
            IsUserField = false)]
        public string Code { get; set; }

        /// <summary>
        /// Name likewise maps to a built-in column rather than to a user field, so it keeps its
        /// plain name.
        /// </summary>
        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("Name", "Name",
            SboFieldType.Alphanumeric,
            IsUserField = false)]
        public string Name { get; set; }

        /// <summary>
        /// Every size column is alphanumeric with a length of 10 and no subtype, so a single size
        /// label is limited to 10 characters. The seventeen columns hold one chart's sizes side by
        /// side in one record, not in child rows.
        /// </summary>
        [SboColumnDefinition("U_SIZE1", "Maat 1",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size1 { get; set; }

        /// <summary>
        /// The attribute order here differs from Size1, as it does on several other sizes. C# gives
        /// the order of attributes on a member no meaning, so this makes no difference.
        /// </summary>
        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE2", "Maat 2",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size2 { get; set; }

        [SboColumnDefinition("U_SIZE3", "Maat 3",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size3 { get; set; }

        [SboColumnDefinition("U_SIZE4", "Maat 4",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size4 { get; set; }

        [SboColumnDefinition("U_SIZE5", "Maat 5",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size5 { get; set; }

        [SboColumnDefinition("U_SIZE6", "Maat 6",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size6 { get; set; }

        [SboColumnDefinition("U_SIZE7", "Maat 7",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size7 { get; set; }

        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE8", "Maat 8",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size8 { get; set; }

        [SboColumnDefinition("U_SIZE9", "Maat 9",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size9 { get; set; }

        [SboColumnDefinition("U_SIZE10", "Maat 10",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size10 { get; set; }

        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE11", "Maat 11",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size11 { get; set; }

        [SboColumnDefinition("U_SIZE12", "Maat 12",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size12 { get; set; }

        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE13", "Maat 13",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size13 { get; set; }

        [SboColumnDefinition("U_SIZE14", "Maat 14",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size14 { get; set; }

        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE15", "Maat 15",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size15 { get; set; }

        [SboUserDefinedObjectField(true)]
        [SboColumnDefinition("U_SIZE16", "Maat 16",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        public string Size16 { get; set; }

        /// <summary>
        /// Size17 is the last column. A further size needs a new property with the next U_SIZE
        /// name, because the columns are declared one by one and not generated.
        /// </summary>
        [SboColumnDefinition("U_SIZE17", "Maat 17",
            SboFieldType.Alphanumeric, 10, SboFieldSubType.None)]
        [SboUserDefinedObjectField(true)]
        public string Size17 { get; set; }
    }
}
