// Stand-in: namespaces of the maker's framework that the add-on's files import without using a
// type from them; declared empty so that their using lines compile.
namespace Fensanix.Foundation.Crypto { }
namespace Fensanix.Sbo.Garratec.Data { }
namespace Fensanix.Foundation.SboGui.Controls.Matrix.Columns { }
namespace Fensanix.Foundation.SboGui.MenuItems { }
namespace Fensanix.Foundation.SboGui.StaticControls { }
