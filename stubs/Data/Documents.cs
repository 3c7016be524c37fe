// Stand-in for the maker's framework's documents and their providers (Fensanix.Foundation.Data.Sbo
// BusinessObjects, DataObjects, Providers and Utilities). In the host a provider goes through the
// host's document API; here it reads and writes the stand-in company database itself. One
// document and provider shape serves every document type.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>
    /// The document types that a line can be based on, by the host's object type.
    /// </summary>
    public enum SboLinkDocumentType
    {
        OrdersPM = 17,
        PurchaseOrder = 22
    }

    /// <summary>
    /// A header or a line: its fields by the company database's column names.
    /// </summary>
    public abstract class SboBusinessObject
    {
        internal readonly Dictionary<string, object> Fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A field with no value gives DBNull.
        /// </summary>
        public object this[string fieldName]
        {
            get { object value; return Fields.TryGetValue(fieldName, out value) ? value : DBNull.Value; }
            set { Fields[fieldName] = value; }
        }

        protected string GetString(string fieldName)
        {
            return this[fieldName] is DBNull ? null : Convert.ToString(this[fieldName]);
        }
    }

    public class SboDocument : SboBusinessObject, IDisposable
    {
        public string CardCode
        {
            get { return GetString("CardCode"); }
            set { this["CardCode"] = value; }
        }

        public string NumAtCard
        {
            get { return GetString("NumAtCard"); }
            set { this["NumAtCard"] = value; }
        }

        public DateTime DocDueDate
        {
            get { return Convert.ToDateTime(this["DocDueDate"]); }
            set { this["DocDueDate"] = value; }
        }

        public int TransportationCode
        {
            get { return Convert.ToInt32(this["TrnspCode"]); }
            set { this["TrnspCode"] = value; }
        }

        public Collection<SboDocumentLine> Lines { get; } = new Collection<SboDocumentLine>();

        public void Dispose()
        {
        }
    }

    public class SboDocumentLine : SboBusinessObject
    {
        public int LineNum
        {
            get { return Convert.ToInt32(this["LineNum"]); }
            set { this["LineNum"] = value; }
        }

        public string ItemCode
        {
            get { return GetString("ItemCode"); }
            set { this["ItemCode"] = value; }
        }

        public string ItemDescription
        {
            get { return GetString("Dscription"); }
            set { this["Dscription"] = value; }
        }

        public double Quantity
        {
            get { return Convert.ToDouble(this["Quantity"]); }
            set { this["Quantity"] = value; }
        }

        public string WarehouseCode
        {
            get { return GetString("WhsCode"); }
            set { this["WhsCode"] = value; }
        }

        public SboLinkDocumentType BaseType
        {
            get { return (SboLinkDocumentType)Convert.ToInt32(this["BaseType"]); }
            set { this["BaseType"] = (int)value; }
        }

        public int BaseEntry
        {
            get { return Convert.ToInt32(this["BaseEntry"]); }
            set { this["BaseEntry"] = value; }
        }

        public int BaseLine
        {
            get { return Convert.ToInt32(this["BaseLine"]); }
            set { this["BaseLine"] = value; }
        }

        public string StorageLocationCode
        {
            get { return GetString("StorageLocationCode"); }
            set { this["StorageLocationCode"] = value; }
        }

        public string QualityStatusCode
        {
            get { return GetString("QualityStatusCode"); }
            set { this["QualityStatusCode"] = value; }
        }

        public string PmxQuantity
        {
            get { return GetString("PmxQuantity"); }
            set { this["PmxQuantity"] = value; }
        }

        public string LogisticUnitIdentificationKey
        {
            get { return GetString("LogisticUnitIdentificationKey"); }
            set { this["LogisticUnitIdentificationKey"] = value; }
        }

        public string PmxBatchNumber1
        {
            get { return GetString("PmxBatchNumber1"); }
            set { this["PmxBatchNumber1"] = value; }
        }

        public string PmxBatchNumber2
        {
            get { return GetString("PmxBatchNumber2"); }
            set { this["PmxBatchNumber2"] = value; }
        }

        public string BestBeforeDate
        {
            get { return GetString("BestBeforeDate"); }
            set { this["BestBeforeDate"] = value; }
        }

        public string SSCC
        {
            get { return GetString("U_PMX_SSCC"); }
            set { this["U_PMX_SSCC"] = value; }
        }
    }

    /// <summary>
    /// A goods receipt (OPDN/PDN1).
    /// </summary>
    public class SboPurchaseDeliveryNote : SboDocument
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    public enum SboObjectType
    {
        PurchaseDeliveryNote = 20
    }
}

namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    /// <summary>
    /// What a new document line takes from the line it is based on.
    /// </summary>
    public class DocumentLineInfo
    {
        public string ItemCode { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerUom { get; set; }
        public string WarehouseCode { get; set; }
        public SboLinkDocumentType BaseType { get; set; }
        public int BaseEntry { get; set; }
        public int BaseLine { get; set; }
        public string StorageLocationCode { get; set; }
        public string QualityStatusCode { get; set; }
    }

    public class DocumentRef
    {
        public DocumentRef(SboObjectType objectType, int docEntry)
        {
            ObjectType = objectType;
            DocEntry = docEntry;
        }

        public SboObjectType ObjectType { get; }
        public int DocEntry { get; }
    }
}

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    /// <summary>
    /// Reads and writes documents of one type in its header and line tables. Adding a document
    /// takes its lines' quantities off the open quantities of the base lines that they are based
    /// on, and closes a base line with none left, as the host does.
    /// </summary>
    public class SboDocumentProvider<TDocument, TLine>
        where TDocument : SboDocument, new()
        where TLine : SboDocumentLine, new()
    {
        private readonly PmxDbConnection m_connection;
        private readonly string m_headerTable;
        private readonly string m_lineTable;
        private readonly string m_baseLineTable;

        protected SboDocumentProvider(PmxDbConnection connection, string headerTable, string lineTable, string baseLineTable)
        {
            m_connection = connection;
            m_headerTable = headerTable;
            m_lineTable = lineTable;
            m_baseLineTable = baseLineTable;
        }

        public TDocument GetNewBO()
        {
            return new TDocument();
        }

        public TLine GetNewAddedDocumentLine(SboDocument document)
        {
            var line = new TLine();
            line.LineNum = document.Lines.Count;
            document.Lines.Add(line);
            return line;
        }

        /// <summary>
        /// The document with its lines, or null when there is none with that DocEntry.
        /// </summary>
        public TDocument GetBO(int docEntry)
        {
            var document = new TDocument();
            if (!Read(m_headerTable, docEntry, () => document).Any())
            {
                return null;
            }
            foreach (TLine line in Read(m_lineTable, docEntry, () => new TLine()))
            {
                document.Lines.Add(line);
            }
            return document;
        }

        /// <summary>
        /// Writes the document with the next free DocEntry and DocNum and returns its DocEntry.
        /// </summary>
        public int AddBO(SboDocument document)
        {
            int docEntry = NextNumber("DocEntry");
            document["DocEntry"] = docEntry;
            document["DocNum"] = NextNumber("DocNum");
            Insert(m_headerTable, document);
            foreach (SboDocumentLine line in document.Lines)
            {
                line["DocEntry"] = docEntry;
                Insert(m_lineTable, line);
                if (m_baseLineTable != null)
                {
                    string close = string.Format("UPDATE {0} SET {4} = {4} - @p2, {1} = CASE WHEN {4} > @p2 THEN 'O' ELSE 'C' END WHERE {2} = @p0 AND {3} = @p1",
                        SqlCommandHelper.EscapeTableName(m_baseLineTable), SqlCommandHelper.EscapeColumnName("LineStatus"),
                        SqlCommandHelper.EscapeColumnName("DocEntry"), SqlCommandHelper.EscapeColumnName("LineNum"), SqlCommandHelper.EscapeColumnName("OpenQty"));
                    using (var command = m_connection.CreateCommand(close, line.BaseEntry, line.BaseLine, line.Quantity))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            return docEntry;
        }

        private int NextNumber(string column)
        {
            string query = string.Format("SELECT IFNULL(MAX({0}), 0) + 1 FROM {1}",
                SqlCommandHelper.EscapeColumnName(column), SqlCommandHelper.EscapeTableName(m_headerTable));
            using (var command = m_connection.CreateCommand(query))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        private void Insert(string table, SboBusinessObject businessObject)
        {
            string insert = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", SqlCommandHelper.EscapeTableName(table),
                string.Join(", ", businessObject.Fields.Keys.Select(SqlCommandHelper.EscapeColumnName)),
                string.Join(", ", businessObject.Fields.Keys.Select((key, i) => "@p" + i)));
            using (var command = m_connection.CreateCommand(insert, businessObject.Fields.Values.ToArray()))
            {
                command.ExecuteNonQuery();
            }
        }

        private List<T> Read<T>(string table, int docEntry, Func<T> create) where T : SboBusinessObject
        {
            string query = string.Format("SELECT * FROM {0} WHERE {1} = @p0", SqlCommandHelper.EscapeTableName(table),
                SqlCommandHelper.EscapeColumnName("DocEntry"));
            var result = new List<T>();
            using (var command = m_connection.CreateCommand(query + " ORDER BY rowid", docEntry))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    T businessObject = create();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        businessObject[reader.GetName(i)] = reader.GetValue(i);
                    }
                    result.Add(businessObject);
                }
            }
            return result;
        }
    }

    public class SboPurchaseDeliveryNoteProvider : SboDocumentProvider<SboPurchaseDeliveryNote, SboDocumentLine>
    {
        public SboPurchaseDeliveryNoteProvider(PmxDbConnection connection) : base(connection, "OPDN", "PDN1", "POR1") { }
    }
}

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static class DocumentInfoHelper
    {
        /// <summary>
        /// Adds a line to the document as the info describes it.
        /// </summary>
        public static void AddDocumentLineInfoToBO<TDocument, TLine>(DocumentLineInfo info, SboDocument document, SboDocumentProvider<TDocument, TLine> provider)
            where TDocument : SboDocument, new()
            where TLine : SboDocumentLine, new()
        {
            TLine line = provider.GetNewAddedDocumentLine(document);
            line.ItemCode = info.ItemCode;
            line.Quantity = info.Quantity;
            line.WarehouseCode = info.WarehouseCode;
            line.BaseType = info.BaseType;
            line.BaseEntry = info.BaseEntry;
            line.BaseLine = info.BaseLine;
            line.StorageLocationCode = info.StorageLocationCode;
            line.QualityStatusCode = info.QualityStatusCode;
        }
    }
}
