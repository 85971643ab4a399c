/*
 * Opens the WinForms trace-table browser as a modal dialog and passes the selected trace tables to
 * the DataContext. The form reports its selection through an event, and the handler stores it in a
 * temporary field. ShowDialog copies that field into SelectTraceTableName only when the form
 * returns OK and a selection was reported. A two-way binding then pushes the collection to the
 * bound source.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.ComponentModel.Composition;
using Quest.Tuning.SQLSvr.Applications.Common.Views;
using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.Domain.Common;

namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy.Views
{
    [Export(typeof(ISelectTraceTableView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectTraceTableWindow : FrameworkElement, ISelectTraceTableView, IView
    {
        public static readonly DependencyProperty SelectTraceTableNameProperty =
            DependencyProperty.Register("SelectTraceTableName", typeof(ObservableCollection<TraceTableProperty>), typeof(SelectTraceTableWindow));

        /// <summary>
        /// Holds the collection from the form's multi-select event during one ShowDialog call. It
        /// is reset to null at the start of each call, so a selection from an earlier call is never
        /// returned.
        /// </summary>
        private ObservableCollection<TraceTableProperty> FTempSelectTraceTableName;

        public ObservableCollection<TraceTableProperty> SelectTraceTableName
        {
            get
            {
                return (ObservableCollection<TraceTableProperty>)GetValue(SelectTraceTableNameProperty);
            }

            set
            {
                SetValue(SelectTraceTableNameProperty, value);
            }
        }

        [ImportingConstructor]
        public SelectTraceTableWindow()
        {
            // Binds to the DataContext's SelectTraceTableName. The binding takes effect once
            // DataContext is set through IView.
            SetBinding(SelectTraceTableNameProperty, new System.Windows.Data.Binding("SelectTraceTableName") { Mode = System.Windows.Data.BindingMode.TwoWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });
        }
        
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);
        public bool ShowDialog(object aOwner)
        {
            bool result = false;
            FTempSelectTraceTableName = null;
            using (frmTraceTableBrowser winSelectTraceTable = new frmTraceTableBrowser())
            {
                winSelectTraceTable.HideShowTableCheckBox();
                // If the event fires several times, the handler keeps only the last collection.
                winSelectTraceTable.OnMultiSelectedTraceTable += new delegate_MultiSelectedTraceTable(winSelectTraceTable_OnMultiSelectedTraceTable);
                var window = aOwner as Window;
                if (window != null)
                {
                    System.Windows.Interop.WindowInteropHelper helper = new WindowInteropHelper(window);
                    // Index -8 sets the owner window, making the WPF window the owner of the
                    // browser form.
                    SetWindowLong(new HandleRef(winSelectTraceTable, winSelectTraceTable.Handle), -8, helper.Handle.ToInt32());
                }

                // An OK without any selection event still returns false and leaves
                // SelectTraceTableName unchanged.
                if (winSelectTraceTable.ShowDialog() == DialogResult.OK && FTempSelectTraceTableName != null)
                {
                    SelectTraceTableName = FTempSelectTraceTableName;
                    result = true;
                }
            }

            return result;
        }

        void winSelectTraceTable_OnMultiSelectedTraceTable(ObservableCollection<TraceTableProperty> aTraceTable)
        {
            FTempSelectTraceTableName = aTraceTable;
        }

        object System.Waf.Applications.IView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }
    }
}
