/*
 * Adds a button to the goods-receipt system form that builds sales deliveries from the saved
 * receipt shown on screen. Initialize finds the form's copy-from control and item matrix, adds the
 * button disabled, and positions it through OnResize, which keeps it next to the copy-from control
 * on every resize. After each data load, LoadData enables the button only when the OPDN data
 * source holds a DocEntry. A click runs a query keyed on that DocEntry and groups consecutive rows
 * by BaseEntry into one delivery each. Each delivery takes its lines from the matching receipt
 * lines, and all deliveries are added in one transaction scope before a second connection reports
 * their document numbers. The m_creatingDeliveries field is the only state shared between clicks,
 * and it blocks a second run while one is in progress.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Transactions;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SboGui;
using Fensanix.Foundation.SboGui.Attributes;
using Fensanix.Foundation.SboGui.Controls;
using Fensanix.Foundation.SboGui.Controls.Matrix;
using Fensanix.Foundation.SboGui.Controls.Matrix.Columns;
using Fensanix.Foundation.SboGui.MenuItems;
using Fensanix.Foundation.SboGui.StaticControls;
using System.Collections.ObjectModel;
using Fensanix.Sbo.Garratec.Data.BusinessObjects;
using Fensanix.Sbo.Garratec.Data.Providers;

namespace Fensanix.Sbo.Garratec.Telrofen.AddOnPlugin.Forms
{
    /// <summary>
    /// Attaches to the system goods-receipt form, form type "143", when it becomes active.
    /// </summary>
    [SboForm(SboFormLoadType.Active, "143")]
    class PmxPurchaseDeliveryWBForm : SboForm
    {
        /// <summary>
        /// Logger for this type, passed to both recordset queries and used in the click handler's
        /// catch block.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constants for this form: IDs of the system controls it looks up, the ID of the button it
        /// adds, the spacing used in OnResize, and the argument used to read the DocEntry.
        /// </summary>
        private static class Definitions
        {
            /// <summary>
            /// Passed as the first argument of GetValue on the OPDN data source, with 0 as the
            /// second, in both the click handler and LoadData.
            /// </summary>
            public const int DOC_ENTRY_DATA_TABLE_INDEX = 0;
            /// <summary>
            /// Gap in pixels that OnResize leaves between the added button and the copy-from
            /// control.
            /// </summary>
            public const int SPACING_BUTTONS = 5;
            /// <summary>
            /// Unique ID of the added button on form "143"; Controls.Add creates the button under
            /// this ID.
            /// </summary>
            public const string CREATE_SALES_DELIVERY_BUTTON_ID = "PMX_WB_01";
            /// <summary>
            /// Existing system control that OnResize uses as the anchor for the added button.
            /// </summary>
            public const string COPY_FROM_BUTTON_ID = "10000330";
            /// <summary>
            /// Existing item matrix; the click handler only checks that it was found and does not
            /// read it.
            /// </summary>
            public const string MATRIX_ID = "38";
        }

        /// <summary>
        /// Created in Initialize and enabled or disabled by LoadData after each data load.
        /// </summary>
        SboButton m_createSalesDeliveryButton;
        SboMatrix m_itemMatrix;
        /// <summary>
        /// Null until Initialize has looked it up; OnResize checks for this before positioning the
        /// button.
        /// </summary>
        SboControl m_copyFromControl;
        
        /// <summary>
        /// True only while a click run is busy; a click that finds it true does nothing.
        /// </summary>
        private bool m_creatingDeliveries;

        /// <summary>
        /// Passes all arguments to the base form; the setup happens in Initialize, not here.
        /// </summary>
        public PmxPurchaseDeliveryWBForm(SboAddOn parent, string formUID, SboForm parentForm) : base(parent, formUID, parentForm) { }

        /// <summary>
        /// The lookups and the button are set up before OnResize is called at the end, so that the
        /// first call can already position the button against the copy-from control.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // If the ID is not found, OnResize leaves the button at its initial position.
            m_copyFromControl = this.Controls.Get<SboControl>(Definitions.COPY_FROM_BUTTON_ID);
            m_itemMatrix = this.Controls.Get<SboMatrix>(Definitions.MATRIX_ID);
            m_createSalesDeliveryButton = this.Controls.Add<SboButton>(Definitions.CREATE_SALES_DELIVERY_BUTTON_ID);
            // Initial position only; OnResize moves the button once the copy-from control is
            // known.
            m_createSalesDeliveryButton.Left = 280;
            // The width is also used by OnResize to place the button's right edge just left of the
            // copy-from control.
            m_createSalesDeliveryButton.Width = 125;
            m_createSalesDeliveryButton.Caption = "Maak verkoopslevering";
            // Stays disabled until LoadData sees a loaded receipt with a DocEntry.
            m_createSalesDeliveryButton.Enabled = false;
            // Every click on the added button runs m_createSalesDeliveryButton_Click.
            m_createSalesDeliveryButton.Click += m_createSalesDeliveryButton_Click;
            // Runs once at start-up so the button is placed before the first resize event.
            this.OnResize();
        }

        /// <summary>
        /// Creates the sales deliveries for the receipt currently loaded. The outer try sets and
        /// clears the busy flag. The inner try covers the transaction, the summary message and the
        /// error reporting, and its finally disposes the last delivery object.
        /// </summary>
        private void m_createSalesDeliveryButton_Click(object sender, SboButtonEventArgs e)
        {
            // Guards against a second click while a run is still busy; the finally clears the
            // flag of the run that set it, even when an exception occurs.
            if (m_creatingDeliveries == false)
            {
                try
                {
                    m_creatingDeliveries = true;

                    // This message is shown before any checks, so it also appears when the run
                    // turns out to create nothing.
                    this.Parent.SetStatusBarMessage("De verkoopsleveringen worden aangemaakt", SboStatusBarMessageTime.Short, SboStatusBarMessageType.None);

                    // Keys of the deliveries that AddBO returns, filled inside the transaction and
                    // read afterwards to build the summary message.
                    Collection<Int32> lCreatedSalesDeliveryKeys = new Collection<int>();

                    // The Freezer is disposed when this block ends, also when an exception leaves
                    // it.
                    using (new Freezer(this))
                    {
                        if (m_itemMatrix != null)
                        {
                            // Reads the DocEntry the same way LoadData does; for a receipt not yet
                            // saved the string does not parse, and the TryParse below skips the
                            // whole run.
                            string lPurchaseDeliveryDocEntry = this.DBDataSources.Get("OPDN").GetValue(Definitions.DOC_ENTRY_DATA_TABLE_INDEX, 0);
                            int lPurchaseDocEntry = 0;

                            // A receipt that has not been saved yet has no numeric DocEntry, and
                            // then nothing happens.
                            if (int.TryParse(lPurchaseDeliveryDocEntry, out lPurchaseDocEntry))
                            {
                                // Declared outside the try so the finally can dispose whatever
                                // delivery was last built, whether it was added or not.
                                PmxSalesDeliveryNote lSalesDeliveryNoteToCreate = null;

                                try
                                {
                                    // Everything added through the connection below happens inside
                                    // this scope, and the scope is disposed without Complete if an
                                    // exception occurs first.
                                    using (TransactionScope scope = PmxDbConnection.GetNewTransactionScope())
                                    {
                                        // One open connection is shared by all providers in this
                                        // block and is disposed before scope.Complete is called.
                                        using (PmxDbConnection lDbConnection = PmxDbConnectionMgr.GI.GetOpenDbConnection(PmxDbConnectionType.Default))
                                        {
                                            PmxPurchaseDeliveryNoteProvider lPurchaseDelProvider = new PmxPurchaseDeliveryNoteProvider(lDbConnection);
                                            PmxPurchaseOrderProvider lPurchaseOrderProvider = new PmxPurchaseOrderProvider(lDbConnection);
                                            PmxSalesOrderProvider lSalesOrderProvider = new PmxSalesOrderProvider(lDbConnection);
                                            PmxSalesDeliveryNoteProvider lSalesDeliveryNoteProvider = new PmxSalesDeliveryNoteProvider(lDbConnection);
                                            // Null means no delivery has been started yet, so the
                                            // first row always opens a new one.
                                            int? lLastSalesOrderEntry = null;

                                                // The receipt is loaded again from the database by
                                                // its DocEntry. If GetBO returns null, the query is
                                                // not run and no message is shown.
                                                using (PmxPurchaseDeliveryNote lPurchaseDelivery = lPurchaseDelProvider.GetBO(lPurchaseDocEntry))
                                                {
                                                  // The receipt's lines are searched once for each
                                                  // query row, so they must stay loaded until the loop
                                                  // ends.
                                                  if (lPurchaseDelivery != null)
                                                  {
                                                    // The query text is built from the receipt DocEntry
                                                    // and the connection's culture info.
                                                    string lSelectQuery = SboCommands.GetQueryGetLinkedSalesOrderFromPurchaseDelivery(lPurchaseDocEntry, lDbConnection.DbCultureInfo);
                                                    using (ISboRecordset lRecordSet = SboRecordsetHelper.RunQuery(s_log, lSelectQuery, lDbConnection))
                                                    {
                                                        // A recordset that is already at EoF means no rows
                                                        // were returned, which leads to the warning in the
                                                        // else branch.
                                                        if (!lRecordSet.EoF)
                                                        {
                                                            // Reports the number of rows returned before any of
                                                            // them is processed.
                                                            this.Parent.SetStatusBarMessage(string.Format("Er zijn {0} verkoopslijnen gevonden.", lRecordSet.RecordCount), SboStatusBarMessageTime.Short, SboStatusBarMessageType.None);

                                                            while (lRecordSet.EoF == false)
                                                            {
                                                                // BaseEntry decides the grouping into deliveries,
                                                                // and together with BaseLine it becomes the base
                                                                // reference of the new line.
                                                                int lSalesOrderDocEntry = lRecordSet.GetTypedValue<int>("BaseEntry");
                                                                int lSalesOrderLineNumber = lRecordSet.GetTypedValue<int>("BaseLine");
                                                                // Used only to find the receipt line with the same
                                                                // LineNum.
                                                                int lPurchaseDeliveryLineNum = lRecordSet.GetTypedValue<int>("LineNum");
                                                                // CardCode and TrnspCode are used only when this row
                                                                // starts a new delivery, so later rows of the same
                                                                // BaseEntry do not change them.
                                                                string lCustomerCode = lRecordSet.GetTypedValue<string>("CardCode");
                                                                int lTransportationCode = lRecordSet.GetTypedValue<int>("TrnspCode");
                                                                // Upper limit for the delivered quantity and for the
                                                                // PmxQuantity split below.
                                                                double lQuantity = lRecordSet.GetTypedValue<double>("Quantity");

                                                                // Consecutive rows with the same BaseEntry go onto
                                                                // one delivery; a new BaseEntry closes the previous
                                                                // one. This assumes the query returns rows grouped
                                                                // by BaseEntry, otherwise one order can be split
                                                                // over several deliveries.
                                                                if (lLastSalesOrderEntry.HasValue == false || lLastSalesOrderEntry.Value != lSalesOrderDocEntry)
                                                                {
                                                                    // A delivery with no lines is dropped rather than
                                                                    // added, for example when no receipt line matched
                                                                    // the rows of that order.
                                                                    if ((lSalesDeliveryNoteToCreate != null) && (lSalesDeliveryNoteToCreate.Lines.Count > 0))
                                                                    {
                                                                        // AddBO's result is converted to an int key, which
                                                                        // the summary query later uses to look up the
                                                                        // document numbers.
                                                                        lCreatedSalesDeliveryKeys.Add(Convert.ToInt32(lSalesDeliveryNoteProvider.AddBO(lSalesDeliveryNoteToCreate)));
                                                                    }

                                                                    // The previous delivery is disposed whether it was
                                                                    // added or dropped, before the variable is pointed
                                                                    // at a new one.
                                                                    if (lSalesDeliveryNoteToCreate != null)
                                                                    {
                                                                        lSalesDeliveryNoteToCreate.Dispose();
                                                                    }

                                                                    // The new delivery stays empty until a row finds a
                                                                    // matching receipt line; if none does, it is dropped
                                                                    // at the next group change or at the end.
                                                                    lSalesDeliveryNoteToCreate = lSalesDeliveryNoteProvider.GetNewBO();
                                                                    lSalesDeliveryNoteToCreate.CardCode = lCustomerCode;
                                                                    lSalesDeliveryNoteToCreate.TransportationCode = lTransportationCode;
                                                                    // Remembers which BaseEntry the current delivery
                                                                    // belongs to, for comparison with the next row.
                                                                    lLastSalesOrderEntry = lSalesOrderDocEntry;
                                                                }

                                                                // A row only adds a line when a receipt line has the
                                                                // same LineNum; the break stops after the first
                                                                // match, so each row yields at most one delivery
                                                                // line.
                                                                foreach (PmxPurchaseDeliveryNoteLine item in lPurchaseDelivery.Lines)
                                                                {
                                                                    // Receipt lines are compared by LineNum only; a row
                                                                    // whose LineNum matches no receipt line adds nothing
                                                                    // to the delivery.
                                                                    if (item.LineNum == lPurchaseDeliveryLineNum)
                                                                    {
                                                                        // The line is created through the provider and added
                                                                        // to the current delivery, so it counts in
                                                                        // Lines.Count when the delivery is checked before
                                                                        // AddBO.
                                                                        PmxSalesDeliveryNoteLine lSalesDeliveryNoteLine = lSalesDeliveryNoteProvider.GetNewAddedDocumentLine(lSalesDeliveryNoteToCreate);

                                                                        lSalesDeliveryNoteLine.BaseEntry = lSalesOrderDocEntry;
                                                                        lSalesDeliveryNoteLine.BaseLine = lSalesOrderLineNumber;
                                                                        // The base type, entry and line link the new
                                                                        // delivery line to the sales order row given by the
                                                                        // query.
                                                                        lSalesDeliveryNoteLine.BaseType = SboLinkDocumentType.OrdersPM;
                                                                        lSalesDeliveryNoteLine.ItemCode = item.ItemCode;
                                                                        lSalesDeliveryNoteLine.ItemDescription = item.ItemDescription;
                                                                        // The delivered quantity is capped at both the
                                                                        // receipt line quantity and the quantity from the
                                                                        // query row.
                                                                        lSalesDeliveryNoteLine.Quantity = Math.Min(item.Quantity, lQuantity);

                                                                        // Empty values are skipped so the new line keeps its
                                                                        // own defaults instead of being overwritten with
                                                                        // blanks.
                                                                        if (string.IsNullOrEmpty(item.QualityStatusCode) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.QualityStatusCode = item.QualityStatusCode;
                                                                        }

                                                                        if (string.IsNullOrEmpty(item.StorageLocationCode) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.StorageLocationCode = item.StorageLocationCode;
                                                                        }

                                                                        if (string.IsNullOrEmpty(item.PmxQuantity) == false)
                                                                        {
                                                                            // The field is treated as a list of numeric parts
                                                                            // separated by '|', for example "4|3|5".
                                                                            String[] arrPmxO = item.PmxQuantity.Split('|');
                                                                            // Total of all parts, compared with the row quantity
                                                                            // to decide whether the split needs to be cut.
                                                                            double sum = 0;

                                                                            StringBuilder newPmxQuantity = new StringBuilder();
                                                                            double pmxO;
                                                                            double pmxSum = 0;

                                                                            // Running total of the parts copied in full, used to
                                                                            // work out the remainder for the part that crosses
                                                                            // the limit.
                                                                            double tempSum = 0;
                                                                            // Set once the crossing part has been written; after
                                                                            // that every remaining part is written as 0.
                                                                            bool skip = false;
                                                                            double valueTemp;

                                                                            foreach (String pmxPart in arrPmxO)
                                                                            {
                                                                                // Each part must parse as a double; a blank or
                                                                                // non-numeric part throws here and the whole run
                                                                                // ends in the catch below.
                                                                                sum = sum + Convert.ToDouble(pmxPart);

                                                                            }
                                                                            // A quantity equal to or above the total keeps the
                                                                            // original split unchanged, so the parts on the new
                                                                            // line always add up to at most the received
                                                                            // quantity.
                                                                            if (lQuantity < sum)
                                                                            {
                                                                                // Only reached when the received quantity is smaller
                                                                                // than the pipe-separated total: parts are taken in
                                                                                // order until the running total would pass it, that
                                                                                // part is cut to the remainder and every later part
                                                                                // becomes 0. Example "4|3|5" with quantity 6 gives
                                                                                // "4|2|0".
                                                                                for (int i = 1; i <= arrPmxO.Length; i++)
                                                                                {
                                                                                    // Parts are parsed again here in the same order as
                                                                                    // in the summing loop, so the same parts are read
                                                                                    // both times.
                                                                                    pmxO = Convert.ToDouble(arrPmxO.GetValue(i - 1));
                                                                                    pmxSum = pmxSum + pmxO;

                                                                                    // Example "4|3|5" with 6: at i=1 the running total
                                                                                    // is 4 and the part is kept, at i=2 it becomes 7,
                                                                                    // which is over 6, so 6 minus 4 gives 2.
                                                                                    if (lQuantity < pmxSum && skip == false)
                                                                                    {
                                                                                        // Remainder for the part that crosses the limit,
                                                                                        // counted from the parts fully kept before it.
                                                                                        valueTemp = lQuantity - tempSum;
                                                                                        newPmxQuantity.Append(valueTemp);
                                                                                        skip = true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (skip == false)
                                                                                        {
                                                                                            newPmxQuantity.Append(pmxO);
                                                                                            tempSum += pmxO;
                                                                                        }
                                                                                        else { newPmxQuantity.Append(0); };
                                                                                    }
                                                                                    // The separator goes between parts only, so the
                                                                                    // result keeps the same number of parts as the
                                                                                    // input.
                                                                                    if (i < arrPmxO.Length) { newPmxQuantity.Append("|"); };
                                                                                }

                                                                                // Only the new line gets the cut string; the receipt
                                                                                // line's PmxQuantity is not changed.
                                                                                lSalesDeliveryNoteLine.PmxQuantity = newPmxQuantity.ToString();
                                                                            }
                                                                            else
                                                                            {
                                                                                // With no cut needed, the receipt line's string is
                                                                                // copied as it is.
                                                                                lSalesDeliveryNoteLine.PmxQuantity = item.PmxQuantity;
                                                                            }

                                                                        }

                                                                        // The remaining fields follow the same rule as the
                                                                        // ones above: a value is copied only when the
                                                                        // receipt line has a non-empty value.
                                                                        if (string.IsNullOrEmpty(item.LogisticUnitIdentificationKey) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.LogisticUnitIdentificationKey = item.LogisticUnitIdentificationKey;
                                                                        }

                                                                        if (string.IsNullOrEmpty(item.PmxBatchNumber1) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.PmxBatchNumber1 = item.PmxBatchNumber1;
                                                                        }

                                                                        if (string.IsNullOrEmpty(item.PmxBatchNumber2) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.PmxBatchNumber2 = item.PmxBatchNumber2;
                                                                        }

                                                                        if (string.IsNullOrEmpty(item.BestBeforeDate) == false)
                                                                        {
                                                                            lSalesDeliveryNoteLine.BestBeforeDate = item.BestBeforeDate;
                                                                        }

                                                                        // Copy the SSCC from the input line to the output line
                                                                        if (string.IsNullOrEmpty(item.SSCC) == false)
                                                                            lSalesDeliveryNoteLine["U_PMX_SSCC"] = item.SSCC;

                                                                        // Also copy the second quantity
                                                                        if (!string.IsNullOrEmpty(item["U_PMX_PQY2"].ToString()))
                                                                            lSalesDeliveryNoteLine["U_PMX_PQY2"] = item["U_PMX_PQY2"];

                                                                        break;
                                                                    }
                                                                }
                                                                // Advances to the next row after this row's line has
                                                                // been added, or after no match was found.
                                                                lRecordSet.MoveNext();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Shown when the query returned no rows; no delivery
                                                            // is started and nothing is added.
                                                            this.Parent.SetStatusBarMessage("Er hoeven geen verkoopsorders aangemaakt te worden.", SboStatusBarMessageTime.Short, SboStatusBarMessageType.Warning);
                                                        }
                                                    }

                                                    // The last delivery is never closed inside the loop,
                                                    // so it has to be added here after the recordset is
                                                    // done.
                                                    if ((lSalesDeliveryNoteToCreate != null) && (lSalesDeliveryNoteToCreate.Lines.Count > 0))
                                                    {
                                                        lCreatedSalesDeliveryKeys.Add(Convert.ToInt32(lSalesDeliveryNoteProvider.AddBO(lSalesDeliveryNoteToCreate)));
                                                    }
                                                  }
                                                }
                                        }

                                        // Only reached if every AddBO succeeded; an exception
                                        // before this leaves the scope uncompleted, so none of the
                                        // deliveries from this click are committed.
                                        scope.Complete();
                                    }

                                    // The summary opens a new connection after the transaction
                                    // scope has ended, so it reads the document numbers of
                                    // committed deliveries.
                                    if (lCreatedSalesDeliveryKeys.Count > 0)
                                    {
                                        // A separate connection is used because the one inside the
                                        // scope has already been disposed.
                                        using (PmxDbConnection lDbConnection = PmxDbConnectionMgr.GI.GetOpenDbConnection(PmxDbConnectionType.Default))
                                        {
                                            StringBuilder lCreatedSalesDeliveriesMessage = new StringBuilder();
                                            lCreatedSalesDeliveriesMessage.Append("Volgende verkoopsleveringen zijn aangemaakt: ");

                                            // The query is built from all keys collected in this
                                            // run and returns a DocNum for each delivery it finds.
                                            string lQuery = SboCommands.GetQueryGetSalesDeliveryDocNums(lCreatedSalesDeliveryKeys, lDbConnection.DbCultureInfo);

                                            using (ISboRecordset lSalesDeliveryDocNumsRecordset = SboRecordsetHelper.RunQuery(s_log, lQuery, lDbConnection))
                                            {
                                                // The separator starts empty and becomes ", " after
                                                // the first number, so two deliveries give a message
                                                // ending in "101, 102".
                                                string lSeparator = String.Empty;

                                                while (!lSalesDeliveryDocNumsRecordset.EoF)
                                                {
                                                    lCreatedSalesDeliveriesMessage.Append(lSeparator);
                                                    lCreatedSalesDeliveriesMessage.Append(lSalesDeliveryDocNumsRecordset.GetTypedValue<int>("DocNum").ToString());
                                                    lSeparator = ", ";
                                                    lSalesDeliveryDocNumsRecordset.MoveNext();
                                                }
                                            }

                                            // The same text is shown both in the status bar and in
                                            // a message box that has only an OK button.
                                            this.Parent.SetStatusBarMessage(lCreatedSalesDeliveriesMessage.ToString(), SboStatusBarMessageTime.Short, SboStatusBarMessageType.Warning);
                                            this.Parent.ShowMessageBox(lCreatedSalesDeliveriesMessage.ToString(), System.Windows.Forms.MessageBoxButtons.OK);
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Errors are logged and shown in the status bar instead of
                                    // being passed on to the UI event loop.
                                    s_log.Debug(exc.Message, exc);
                                    // The exception message goes to the status bar as an error,
                                    // and the run ends without the summary.
                                    this.Parent.SetStatusBarMessage(exc.Message, SboStatusBarMessageTime.Short, SboStatusBarMessageType.Error);
                                }
                                finally
                                {
                                    // Disposes the delivery object that was built last, which the
                                    // loop does not dispose itself, whether it was added, dropped
                                    // or left unfinished by an exception.
                                    if (lSalesDeliveryNoteToCreate != null)
                                    {
                                        lSalesDeliveryNoteToCreate.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    m_creatingDeliveries = false;
                }
            }
        }

        /// <summary>
        /// Repositions the added button each time the form is resized, using the copy-from control
        /// as the anchor.
        /// </summary>
        protected override void OnResize()
        {
            // The base resize and the repositioning both run inside one Freezer.
            using (new Freezer(this))
            {
                // The base resize runs first, so the copy-from control has already been moved when
                // its Left and Top are read.
                base.OnResize();

                // OnResize can run before Initialize has found the copy-from control, so
                // positioning is skipped until it exists.
                if (m_copyFromControl == null)
                {
                    return;
                }

                // Keeps the button 5 pixels to the left of the copy-from button on the same row;
                // this runs on every resize because the system form moves its own controls.
                m_createSalesDeliveryButton.Location = new System.Drawing.Point(m_copyFromControl.Left - Definitions.SPACING_BUTTONS - m_createSalesDeliveryButton.Width, m_copyFromControl.Top);
            }
        }

        /// <summary>
        /// Called both before and after the form's data load; e.BeforeAction tells the two calls
        /// apart.
        /// </summary>
        protected override void OnDataLoad(SboForm sboForm, FormDataEventArgs e)
        {
            base.OnDataLoad(sboForm, e);

            // Runs only after the data has loaded, so the DocEntry read in LoadData belongs to the
            // record now shown.
            if (!e.BeforeAction)
                LoadData();
        }

        /// <summary>
        /// Enables the button whenever the OPDN data source has a non-empty DocEntry. A non-numeric
        /// value still enables the button, but the click handler's TryParse then skips the run.
        /// </summary>
        private void LoadData()
        {
            string lPurchaseDeliveryDocEntry = this.DBDataSources.Get("OPDN").GetValue(Definitions.DOC_ENTRY_DATA_TABLE_INDEX, 0);
            // An empty DocEntry, as on a receipt not yet saved, disables the button again after it
            // was enabled for an earlier record.
            if (string.IsNullOrEmpty(lPurchaseDeliveryDocEntry))
            {
                m_createSalesDeliveryButton.Enabled = false;
            }
            else
            {
                m_createSalesDeliveryButton.Enabled = true;
            }
        }
    }
}
