/*
 * A WPF element with no visual content of its own that opens the WinForms frmSelectConnection form
 * as a modal dialog and hands the chosen connection profile back to its DataContext. ShowDialog
 * builds a fresh form for each call, trims its fields, and attaches a validation handler that
 * rejects profiles lacking Find SQL support or the VIEW SERVER STATE permission. It then makes the
 * given WPF window the form's owner. On OK the profile string goes into SelectedProfile, and the
 * two-way binding made in the constructor copies it to the DataContext's SelectedProfile property.
 */
using System.Runtime.InteropServices;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Interop;
using System.ComponentModel.Composition;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Applications.Common.Views;
using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.Main;
using Binding = System.Windows.Data.Binding;

namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy.Views
{
    [Export(typeof(ISelectConnectionView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectConnectionWindow : FrameworkElement, ISelectConnectionView, IView
    {
        /// <summary>
        /// Defaults to an empty string, so the property reads empty until a dialog is confirmed or
        /// the bound source supplies a value.
        /// </summary>
        public static readonly DependencyProperty SelectedProfileProperty =
            DependencyProperty.Register("SelectedProfile", typeof(string), typeof(SelectConnectionWindow),
                new PropertyMetadata(string.Empty));

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

        public string SelectedProfile
        {
            get
            {
                return (string)GetValue(SelectedProfileProperty);
            }

            set
            {
                SetValue(SelectedProfileProperty, value);
            }
        }

        [ImportingConstructor]
        public SelectConnectionWindow()
        {
            // The binding has no explicit source, so it stays inactive until DataContext is
            // assigned through IView. TwoWay with PropertyChanged makes the assignment in
            // ShowDialog reach the source at once.
            SetBinding(SelectedProfileProperty, new Binding("SelectedProfile") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
        
        /// <summary>
        /// Returns true only when the form closes with OK; on cancel SelectedProfile keeps its
        /// previous value.
        /// </summary>
        public bool ShowDialog(object aOwner)
        {
            bool result = false;
            using (frmSelectConnection winSelectConn = new frmSelectConnection())
            {
                winSelectConn.HideDatabaseAndUserGroup();
                winSelectConn.InitHelp(TMessageLocation.mlUploadSQLManagerPlanStatementfrmTraceTableBrowser);
                // Runs each time the form validates a profile. The checks are ordered, and only
                // the first failure sets Message. If all pass, Validation and Message are left as
                // the form set them.
                winSelectConn.ValidateConnection +=
                    (senderConn, eConn) =>
                    {
                        bool findSqlSupport;
                        string message;
                        int status;
                        bool hasPrivilege = winSelectConn.CheckHasCertainPrivilege(eConn.ConnProfile.ProfileString,
                            "VIEW SERVER STATE", LabModules.FindSqlSqlsvr, out findSqlSupport, out message, out status);
                        // A non-empty message from the privilege check takes precedence over both
                        // flags and is shown unchanged.
                        if (message != "")
                        {
                            eConn.Validation = false;
                            eConn.Message = message;
                        }
                        else if (!findSqlSupport)
                        {
                            eConn.Validation = false;
                            // The code maps a status of 5 to the Azure text; any other status gets
                            // the version text.
                            if (status == 5)
                            {
                                eConn.Message = "Find SQL is not supported in SQL Azure";
                            }
                            else
                            {
                                eConn.Message = "Find SQL is only supported in SQL Server 2005 SP2 or later";
                            }
                        }
                        else if (!hasPrivilege)
                        {
                            eConn.Validation = false;
                            eConn.Message = "User must have 'VIEW SERVER STATE' permission on the server";
                        }
                    };

                var window = aOwner as Window;
                if (window != null)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(window);
                    // Index -8 is GWL_HWNDPARENT, so the WPF window becomes the owner of the
                    // WinForms form and the dialog stays above it. Reading Handle creates the
                    // form's window if it does not exist yet.
                    SetWindowLong(new HandleRef(winSelectConn, winSelectConn.Handle), -8, helper.Handle.ToInt32());
                }

                // Blocks until the user closes the form. The using block disposes the form
                // whatever the outcome.
                if (winSelectConn.ShowDialog() == DialogResult.OK)
                {
                    SelectedProfile = winSelectConn.ConnectionProfiler;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// The explicit IView member maps to FrameworkElement.DataContext, which is what activates
        /// the constructor's binding.
        /// </summary>
        object IView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }
    }
}
