// Stand-in for the maker's Garratec data library (Fensanix.Sbo.Garratec.Data): the interfaces that
// its interfacing service calls, its documents and providers, and its table definitions.
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Garratec.Data.BusinessObjects;
using Fensanix.Sbo.Garratec.Data.DataObjects.Interfacing;

namespace Fensanix.Sbo.Garratec.Data.Extensions.Interfacing
{
    /// <summary>
    /// Hands one exported file to the interfacing service, which stores it.
    /// </summary>
    public delegate void FileCompleteDelegate(string fileName, byte[] fileBytes, object userState);

    public interface ISboPurchaseOrderInterface
    {
        bool ExportAll(PmxDbConnection conn, FileCompleteDelegate fileCompleteDelegate);
        string[] GetFiles(string inputPath);
        int ImportPurchaseOrder(string filePath, SboConnection conn);
        bool Export(SboPurchaseOrderData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn);
    }

    public interface ISboPurchaseDeliveryInterface
    {
        bool Export(SboPurchaseDeliveryData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn);
        string[] GetFiles(string inputPath);
        int ImportPurchaseDelivery(string filePath, SboConnection conn);
    }
}

namespace Fensanix.Sbo.Garratec.Data.DataObjects.Interfacing
{
    public class SboPurchaseOrderData
    {
    }

    public class SboPurchaseDeliveryData
    {
    }
}

namespace Fensanix.Sbo.Garratec.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// The goods receipt's fields; the add-on's tables extend its Columns.
    /// </summary>
    public class PmxPurchaseDeliveryNoteTable
    {
        public class Columns
        {
        }
    }
}

namespace Fensanix.Sbo.Garratec.Data.BusinessObjects
{
    public class PmxPurchaseDeliveryNote : SboDocument
    {
    }

    public class PmxPurchaseDeliveryNoteLine : SboDocumentLine
    {
    }

    public class PmxSalesDeliveryNote : SboDocument
    {
    }

    public class PmxSalesDeliveryNoteLine : SboDocumentLine
    {
    }
}

namespace Fensanix.Sbo.Garratec.Data.Providers
{
    public class PmxPurchaseDeliveryNoteProvider : SboDocumentProvider<PmxPurchaseDeliveryNote, PmxPurchaseDeliveryNoteLine>
    {
        public PmxPurchaseDeliveryNoteProvider(PmxDbConnection connection) : base(connection, "OPDN", "PDN1", null) { }
    }

    /// <summary>
    /// Adding a sales delivery takes its quantities off the sales order lines (RDR1) that it is
    /// based on.
    /// </summary>
    public class PmxSalesDeliveryNoteProvider : SboDocumentProvider<PmxSalesDeliveryNote, PmxSalesDeliveryNoteLine>
    {
        public PmxSalesDeliveryNoteProvider(PmxDbConnection connection) : base(connection, "ODLN", "DLN1", "RDR1") { }
    }

    public class PmxPurchaseOrderProvider
    {
        public PmxPurchaseOrderProvider(PmxDbConnection connection) { }
    }

    public class PmxSalesOrderProvider
    {
        public PmxSalesOrderProvider(PmxDbConnection connection) { }
    }
}
