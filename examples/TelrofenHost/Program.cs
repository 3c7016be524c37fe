// The start: does the part of the hosts that can't be had here, the maker's interfacing service
// and its add-on runtime in the host ERP client, and no more.
using System;
using System.IO;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.SboGui;
using Fensanix.Foundation.SboGui.Controls;
using Fensanix.Sbo.Garratec.Telrofen.AddOnPlugin;
using Fensanix.Sbo.Garratec.Telrofen.Extensions.Interfacing;

namespace TelrofenHost
{
    /// <summary>
    /// Runs one of three commands, named by the first argument, against the company database file
    /// named by the second. The export command writes each purchase order file it is handed into a
    /// folder. The import command turns each file in a folder into a goods receipt. The deliver
    /// command starts the add-on, opens a goods receipt form and clicks the add-on's button. The
    /// database file is stored in the shared connection manager before any command runs, and Export
    /// opens its connection through that manager.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Fewer than two arguments always gives the usage text; every command other than
            // deliver also needs a folder, so "export db" is refused while "deliver db" passes.
            if (args.Length < 2 || (args[0] != "deliver" && args.Length < 3))
            {
                Console.WriteLine("usage: TelrofenHost.exe export <company.db> <out folder>");
                Console.WriteLine("       TelrofenHost.exe import <company.db> <in folder>");
                Console.WriteLine("       TelrofenHost.exe deliver <company.db> [<goods receipt DocEntry>]");
                return 2;
            }
            // This is set before the switch so that a connection from the manager, as Export opens
            // one, reaches this file.
            PmxDbConnectionMgr.GI.DatabaseFile = args[1];
            switch (args[0])
            {
                case "export":
                    Export(args[2]);
                    return 0;
                case "import":
                    Import(args[1], args[2]);
                    return 0;
                case "deliver":
                    // With no third argument the form is opened with a null DocEntry; a third
                    // argument that is not a number makes int.Parse throw, and nothing here
                    // catches it.
                    Deliver(args.Length > 2 ? int.Parse(args[2]) : (int?)null);
                    return 0;
            }
            // Reached only by a command other than the three above, given with at least three
            // arguments.
            Console.WriteLine("unknown command: " + args[0]);
            return 2;
        }

        private static void Export(string outFolder)
        {
            using (PmxDbConnection conn = PmxDbConnectionMgr.GI.GetOpenDbConnection(PmxDbConnectionType.Default))
            {
                try
                {
                    // A false result is reported as having no purchase orders; the callback's
                    // third argument is ignored.
                    bool found = new SboPurchaseOrderInterface().ExportAll(conn, (fileName, fileBytes, userState) =>
                    {
                        File.WriteAllBytes(Path.Combine(outFolder, fileName), fileBytes);
                        Console.WriteLine(fileName);
                    });
                    if (!found)
                    {
                        Console.WriteLine("No purchase orders found to export.");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is only printed, so Main still returns 0 after a failed export.
                    Console.WriteLine("Export failed: " + ex.Message);
                }
            }
        }

        private static void Import(string companyDatabase, string inFolder)
        {
            var deliveryInterface = new SboPurchaseDeliveryInterface();
            string[] files = deliveryInterface.GetFiles(inFolder);
            // An ordinal sort fixes the import order no matter the culture; for example "B.xml"
            // comes before "a.xml".
            Array.Sort(files, StringComparer.Ordinal);
            // The connection is built from the file path given, not taken from the manager, and
            // all the files share it.
            using (var conn = new SboConnection(companyDatabase))
            {
                foreach (string file in files)
                {
                    // Each file has its own try block, so a failing file is reported and the rest
                    // are still imported.
                    try
                    {
                        Console.WriteLine("{0}: goods receipt {1}", Path.GetFileName(file), deliveryInterface.ImportPurchaseDelivery(file, conn));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("{0}: {1}", Path.GetFileName(file), ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// One user with role AddOnUser starts the add-on, opens the goods receipt form and clicks
        /// the add-on's button.
        /// </summary>
        private static void Deliver(int? docEntry)
        {
            var addOn = new SboAddOn("AddOnUser");
            var plugin = new PmxTelrofenAddOnPlugin(addOn);
            plugin.InitializePlugin();
            plugin.AddMenuItems(new SAPbouiCOM.Application(), new SAPbouiCOM.MenuItem(), new SAPbouiCOM.MenuItem());

            // The form is opened only after the plugin has been initialized and its menu items
            // added.
            SboForm form = addOn.OpenGoodsReceiptForm(docEntry);
            SboButton button = form.Controls.Get<SboButton>("PMX_WB_01");
            Console.WriteLine("Button \"{0}\" at ({1}, {2}), {3}", button.Caption, button.Left, button.Top, button.Enabled ? "enabled" : "disabled");
            // A disabled button is reported and never clicked.
            if (!button.Enabled)
            {
                Console.WriteLine("The receipt is not saved: there is nothing to deliver.");
                return;
            }
            button.PerformClick();
        }
    }
}
