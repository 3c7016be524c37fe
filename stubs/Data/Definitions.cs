// Stand-in for the maker's framework's table and field definitions (Fensanix.Foundation.Data.Sbo
// Attributes and BusinessObjects.Definitions): the attributes and field types that declare the
// host's user tables and fields.
using System;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    public enum SboFieldType
    {
        db_Alpha = 0,
        ALPHA = 0,
        Alphanumeric = 0,
        db_Numeric = 1,
        db_Float = 2
    }

    public enum SboFieldSubType
    {
        st_None = 0,
        NONE = 0,
        None = 0,
        st_Quantity = 1
    }

    public enum SboUserTableType
    {
        Master
    }
}

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// The columns that every master data user table has.
    /// </summary>
    public static class SboUserTableMasterDataColumns
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Attributes
{
    /// <summary>
    /// Declares a user table that the host creates when the add-on starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SboTableDefinitionAttribute : Attribute
    {
        public SboTableDefinitionAttribute(string name, string description, SboUserTableType tableType)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Declares a column of the user table that the class declares.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SboColumnDefinitionAttribute : Attribute
    {
        public SboColumnDefinitionAttribute(string name, string description, SboFieldType fieldType)
        {
            Name = name;
            FieldType = fieldType;
        }

        public SboColumnDefinitionAttribute(string name, string description, SboFieldType fieldType, int size, SboFieldSubType subType)
            : this(name, description, fieldType)
        {
        }

        public string Name { get; }
        public SboFieldType FieldType { get; }
        public bool IsUserField { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SboUserDefinedObjectAttribute : Attribute
    {
        public SboUserDefinedObjectAttribute(string tableName, string description) { }

        public bool CanCreateDefaultForm { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SboUserDefinedObjectFieldAttribute : Attribute
    {
        public SboUserDefinedObjectFieldAttribute(bool visible, bool key = false) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SboCertificationDocGenColumnDescrAttribute : Attribute
    {
        public SboCertificationDocGenColumnDescrAttribute(Type columnsType) { }
    }
}
