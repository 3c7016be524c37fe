// Stand-in for the maker's form framework in the host ERP client (Fensanix.Foundation.SboGui):
// a form's controls and data sources as plain objects, shared by the host's form and the form
// classes that the runtime attaches to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.SboGui.Controls;

namespace Fensanix.Foundation.SboGui
{
    public class SboForm
    {
        public SboForm(SboAddOn parent, string formUID, SboForm parentForm)
        {
            Parent = parent;
            UniqueID = formUID;
            Controls = parentForm != null ? parentForm.Controls : new SboControls();
            DBDataSources = parentForm != null ? parentForm.DBDataSources : new SboDBDataSources();
        }

        public SboAddOn Parent { get; }
        public string UniqueID { get; }
        public SboControls Controls { get; }
        public SboDBDataSources DBDataSources { get; }

        public virtual void Initialize()
        {
        }

        protected virtual void OnResize()
        {
        }

        protected virtual void OnDataLoad(SboForm sboForm, FormDataEventArgs e)
        {
        }

        internal void RaiseDataLoad(SboForm sboForm, FormDataEventArgs e)
        {
            OnDataLoad(sboForm, e);
        }
    }

    public class FormDataEventArgs : EventArgs
    {
        public FormDataEventArgs(bool beforeAction)
        {
            BeforeAction = beforeAction;
        }

        public bool BeforeAction { get; }
    }

    /// <summary>
    /// Freezes a form's drawing while it lives; there is nothing drawn here.
    /// </summary>
    public sealed class Freezer : IDisposable
    {
        public Freezer(SboForm form)
        {
        }

        public void Dispose()
        {
        }
    }

    public class SboControls
    {
        private readonly Dictionary<string, SboControl> m_controls = new Dictionary<string, SboControl>();

        public T Get<T>(string id) where T : SboControl
        {
            SboControl control;
            return m_controls.TryGetValue(id, out control) ? (T)control : null;
        }

        public T Add<T>(string id) where T : SboControl, new()
        {
            var control = new T();
            m_controls.Add(id, control);
            return control;
        }
    }

    public class SboDBDataSources
    {
        private readonly Dictionary<string, SboDBDataSource> m_dataSources = new Dictionary<string, SboDBDataSource>();

        public SboDBDataSource Get(string tableName)
        {
            return m_dataSources[tableName];
        }

        /// <summary>
        /// Loads the table's record with that DocEntry; a new record has none, and empty fields.
        /// </summary>
        internal void Load(PmxDbConnection connection, string tableName, int? docEntry)
        {
            string query = string.Format("SELECT * FROM {0} WHERE {1} = @p0", SqlCommandHelper.EscapeTableName(tableName), SqlCommandHelper.EscapeColumnName("DocEntry"));
            using (var command = connection.CreateCommand(query, docEntry))
            using (var reader = command.ExecuteReader())
            {
                m_dataSources[tableName] = new SboDBDataSource(new SboRecordset(reader));
            }
        }
    }

    public class SboDBDataSource
    {
        private readonly SboRecordset m_records;

        internal SboDBDataSource(SboRecordset records)
        {
            m_records = records;
        }

        public string GetValue(int fieldIndex, int rowIndex)
        {
            return Convert.ToString(m_records.GetValue(fieldIndex, rowIndex), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Fensanix.Foundation.SboGui.Attributes
{
    public enum SboFormLoadType
    {
        Active
    }

    /// <summary>
    /// The host form type that a form class extends.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SboFormAttribute : Attribute
    {
        public SboFormAttribute(SboFormLoadType loadType, string formType)
        {
            FormType = formType;
        }

        public string FormType { get; }
    }
}

namespace Fensanix.Foundation.SboGui.Controls
{
    public class SboControl
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
    }

    public class SboButtonEventArgs : EventArgs
    {
    }

    public class SboButton : SboControl
    {
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;

        public Point Location
        {
            get { return new Point(Left, Top); }
            set { Left = value.X; Top = value.Y; }
        }

        public event EventHandler<SboButtonEventArgs> Click;

        /// <summary>
        /// The user's click; a disabled button takes none.
        /// </summary>
        public void PerformClick()
        {
            if (Enabled && Click != null)
            {
                Click(this, new SboButtonEventArgs());
            }
        }
    }
}

namespace Fensanix.Foundation.SboGui.Controls.Matrix
{
    public class SboMatrix : SboControl
    {
    }
}
