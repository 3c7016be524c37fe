// Stand-in for the host client's UI API (SAPbouiCOM): the objects that the add-on is handed.
namespace SAPbouiCOM
{
    /// <summary>
    /// Stand-in for the host client's application object.
    /// </summary>
    public class Application
    {
    }

    /// <summary>
    /// Stand-in for a menu item of the host client.
    /// </summary>
    public class MenuItem
    {
    }
}
