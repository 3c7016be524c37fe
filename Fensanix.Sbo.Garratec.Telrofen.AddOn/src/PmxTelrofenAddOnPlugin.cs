/*
 * Connects this add-on to the host framework. Initialization runs the base setup, then the
 * menu-action registration step, then registers the purchase delivery workbench form, in that
 * order. Building menus is left entirely to the base class.
 */
using System;
using Fensanix.Foundation.SboGui;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SboGui.Attributes;
using Fensanix.Foundation.Data.Sbo;
using System.Transactions;
using Fensanix.Foundation.Crypto;
using Fensanix.Sbo.Garratec.Data;
using Fensanix.Sbo.Garratec.Data.Providers;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;
using MenuItem = SAPbouiCOM.MenuItem;

namespace Fensanix.Sbo.Garratec.Telrofen.AddOnPlugin
{
    public class PmxTelrofenAddOnPlugin : SboAddOnPlugin
    {
        public PmxTelrofenAddOnPlugin(SboAddOn addOn) : base(addOn) { }

        public override void InitializePlugin()
        {
            base.InitializePlugin();

            RegisterMenuItemEventActions();
            RegisterForms();
        }

        private void RegisterForms()
        {
            // Registers the form by its type, with a one-element string array holding "AddOnUser".
            this.AddOn.RegisterSboForm(typeof(Forms.PmxPurchaseDeliveryWBForm), new string[] { "AddOnUser" });
        }

        private void RegisterMenuItemEventActions()
        {
        }

        [System.CLSCompliant(false)]
        public override void AddMenuItems(Application application, MenuItem rootMenuItem, MenuItem addOnMenuItem)
        {
            // Adds no menu items of its own, so the menu holds only what the base class adds.
            base.AddMenuItems(application, rootMenuItem, addOnMenuItem);
        }

    }
}
