// Stand-in: namespaces of the maker's framework that the library's files import without using a
// type from them; declared empty so that their using lines compile.
namespace Fensanix.Sbo.Garratec.Data { }
namespace Fensanix.Sbo.Garratec.Data.DataObjects { }
namespace Fensanix.Sbo.Garratec.Data.FensanixSboExtensions.Interfacing { }
namespace Fensanix.Sbo.Garratec.Data.TableDefinitions.Interfacing { }
namespace Fensanix.Sbo.Garratec.Data.Utilities { }
