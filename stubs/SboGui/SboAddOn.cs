// Stand-in for the maker's add-on runtime inside the host ERP client (Fensanix.Foundation.SboGui)
// and for the client itself. No real windows: the client lays down the goods receipt form as
// plain objects, and status bar messages and message boxes print to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.SboGui.Attributes;
using Fensanix.Foundation.SboGui.Controls;
using Fensanix.Foundation.SboGui.Controls.Matrix;
using SAPbouiCOM;

namespace Fensanix.Foundation.SboGui
{
    public enum SboStatusBarMessageTime
    {
        Short
    }

    public enum SboStatusBarMessageType
    {
        None,
        Warning,
        Error
    }

    /// <summary>
    /// The runtime of one user, with that user's roles, on the company database that
    /// PmxDbConnectionMgr opens.
    /// </summary>
    public class SboAddOn
    {
        public const string GOODS_RECEIPT_FORM_TYPE = "143";

        private readonly string[] m_userRoles;
        private readonly List<KeyValuePair<Type, string[]>> m_formTypes = new List<KeyValuePair<Type, string[]>>();
        private int m_formCount;

        public SboAddOn(params string[] userRoles)
        {
            m_userRoles = userRoles;
        }

        public void RegisterSboForm(Type formType, string[] roles)
        {
            m_formTypes.Add(new KeyValuePair<Type, string[]>(formType, roles));
        }

        /// <summary>
        /// Opens the goods receipt form on a receipt, or on a new one when docEntry is null:
        /// attaches the registered form classes for that form type and the user's roles, loads
        /// the receipt and raises their data-load event.
        /// </summary>
        public SboForm OpenGoodsReceiptForm(int? docEntry)
        {
            var form = new SboForm(this, "F_" + ++m_formCount, null);
            SboButton copyFrom = form.Controls.Add<SboButton>("10000330");
            copyFrom.Left = 450;
            copyFrom.Top = 520;
            copyFrom.Width = 65;
            form.Controls.Add<SboMatrix>("38");

            var extensions = new List<SboForm>();
            foreach (var registered in m_formTypes.Where(r => r.Value.Intersect(m_userRoles).Any()))
            {
                SboFormAttribute attribute = registered.Key.GetCustomAttribute<SboFormAttribute>();
                if (attribute != null && attribute.FormType == GOODS_RECEIPT_FORM_TYPE)
                {
                    var extension = (SboForm)Activator.CreateInstance(registered.Key, this, form.UniqueID, form);
                    extension.Initialize();
                    extensions.Add(extension);
                }
            }

            using (PmxDbConnection connection = PmxDbConnectionMgr.GI.GetOpenDbConnection(PmxDbConnectionType.Default))
            {
                form.DBDataSources.Load(connection, "OPDN", docEntry);
            }
            foreach (SboForm extension in extensions)
            {
                extension.RaiseDataLoad(form, new FormDataEventArgs(false));
            }
            return form;
        }

        public void SetStatusBarMessage(string text, SboStatusBarMessageTime time, SboStatusBarMessageType type)
        {
            Console.WriteLine("[status bar, {0}] {1}", type, text);
        }

        public void ShowMessageBox(string text, MessageBoxButtons buttons)
        {
            Console.WriteLine("[message box, {0}] {1}", buttons, text);
        }

        /// <summary>
        /// Creates each user table that the assembly or the assemblies it references declare and
        /// the company database does not hold yet.
        /// </summary>
        internal void CreateUserTables(Assembly addOnAssembly)
        {
            var assemblies = new[] { addOnAssembly }.Concat(addOnAssembly.GetReferencedAssemblies().Select(Assembly.Load))
                .Where(a => !a.GlobalAssemblyCache);
            using (PmxDbConnection connection = PmxDbConnectionMgr.GI.GetOpenDbConnection(PmxDbConnectionType.Default))
            {
                foreach (Type type in assemblies.SelectMany(a => a.GetTypes()))
                {
                    SboTableDefinitionAttribute table = type.GetCustomAttribute<SboTableDefinitionAttribute>();
                    if (table == null)
                    {
                        continue;
                    }
                    using (var exists = connection.CreateCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", table.Name))
                    {
                        if (Convert.ToInt32(exists.ExecuteScalar()) > 0)
                        {
                            continue;
                        }
                    }
                    IEnumerable<string> columns = type.GetProperties()
                        .Select(p => p.GetCustomAttribute<SboColumnDefinitionAttribute>())
                        .Where(c => c != null)
                        .Select(c => SqlCommandHelper.EscapeColumnName(c.Name) + (c.FieldType == SboFieldType.db_Numeric ? " INTEGER" : c.FieldType == SboFieldType.db_Float ? " REAL" : " TEXT"));
                    string create = string.Format("CREATE TABLE {0} ({1})", SqlCommandHelper.EscapeTableName(table.Name), string.Join(", ", columns));
                    using (var command = connection.CreateCommand(create))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    public abstract class SboAddOnPlugin
    {
        protected SboAddOnPlugin(SboAddOn addOn)
        {
            AddOn = addOn;
        }

        public SboAddOn AddOn { get; }

        /// <summary>
        /// The runtime creates the add-on's user tables when it starts the add-on.
        /// </summary>
        public virtual void InitializePlugin()
        {
            AddOn.CreateUserTables(GetType().Assembly);
        }

        public virtual void AddMenuItems(Application application, MenuItem rootMenuItem, MenuItem addOnMenuItem)
        {
        }
    }
}
