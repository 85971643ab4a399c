/*
 * A WPF main view that embeds the WinForms module shell (frmWinformHost and its ucMainAllModules)
 * in a WindowsFormsHost. It forwards tab changes, tab actions, searches, help topics and shutdown
 * to that shell. The constructor registers DevExpress skins, embeds the form as a child, loads the
 * layout and shows the home module. SetOwnerForAllWinCtrl is then given the real WPF window, so
 * shared static owner fields point at the host form. The connection manager controller is taken
 * from the MEF container for each request and released afterwards.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using DevExpress.UserSkins;
using Quest.Tuning.Common;
using Quest.Tuning.Common.Business;
using Quest.Tuning.Common.Business.DebugLog;
using Quest.Tuning.Common.Business.Integration;
using Quest.Tuning.Common.DebugLog;
using Quest.Tuning.SQLSvr.Applications.Common.Controllers;
using Quest.Tuning.SQLSvr.Applications.Common.Interfaces;
using Quest.Tuning.SQLSvr.Applications.WinformProxy.Views;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Main;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Quest.Tuning.MessageBox;

namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy.Views
{
    /// <summary>
    /// Interaction logic for WinformProxyMainView.xaml
    /// </summary>
    [Export(typeof(IWinformProxyMainView)), Export(typeof(IHelpService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WinformProxyMainView : IWinformProxyMainView, IView, IHelpService, IDisposable
    {
        /// <summary>
        /// Bound OneTime from the DataContext and executed when the module shell raises
        /// OnCloseSupport.
        /// </summary>
        public static readonly DependencyProperty HideSupportBundleCmdProperty =
            DependencyProperty.Register("HideSupportBundleCmd", typeof(ICommand), typeof(WinformProxyMainView));

        /// <summary>
        /// AllWinModules reads through this field, so it has to be assigned before any member that
        /// uses AllWinModules runs.
        /// </summary>
        private frmWinformHost FWinformHost;
        /// <summary>
        /// Used to create the connection manager controller for each request. When it is null,
        /// OnShowConnManager returns null.
        /// </summary>
        private readonly CompositionContainer FContainer;

        #region Properties

        public ICommand HideSupportBundleCmd
        {
            get
            {
                return (ICommand)GetValue(HideSupportBundleCmdProperty);
            }
            set
            {
                SetValue(HideSupportBundleCmdProperty, value);
            }
        }

        private ucMainAllModules AllWinModules
        {
            get
            {
                return FWinformHost.AllWinModules;
            }
        }
        #endregion

        [ImportingConstructor]
        public WinformProxyMainView(CompositionContainer aContainer)
        {
#pragma warning disable 0618
            // Skins are registered before InitializeComponent and before the host form is created,
            // so controls built in either step can use them.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(SQLOptimizerSkins).Assembly);
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(BonusSkins).Assembly);
            BonusSkins.Register();
#pragma warning restore 0618

            InitializeComponent();
            
            FContainer = aContainer;

            SQLTextEditorCtrl.OnSetOptimizeDefault += TParaComm.Instance.SQLTextEditorCtrl_OnSetOptimizeDefault;
            SQLTextEditorCtrl.OptimizeDefault = TParaComm.Instance.OptimizeWithDefault;
            ucChooseConnection.OnShowConnManager += ucChooseConnection_OnShowConnManager;

            FWinformHost = new frmWinformHost();
            // A Form can only be placed inside another control when TopLevel is false.
            FWinformHost.TopLevel = false;
            winHost.Child = FWinformHost;

            // The saved layout is loaded before the home module is displayed.
            AllWinModules.LoadLayout();
            AllWinModules.DisplayHome();

            AllWinModules.OnCloseSupport += AllWinModules_OnCloseSupport;
            // OneTime reads the command once, when the DataContext becomes available. Later
            // changes in the source are not picked up.
            SetBinding(HideSupportBundleCmdProperty, new System.Windows.Data.Binding("HideSupportBundleCmd") { Mode = System.Windows.Data.BindingMode.OneTime });
        }

        /// <summary>
        /// Returns null when there is no container or the dialog is not confirmed. Otherwise it
        /// returns the profile caption, profile string and data table from the controller.
        /// </summary>
        ShowConnManagerResult ucChooseConnection_OnShowConnManager()
        {
            ShowConnManagerResult result = null;
            if (FContainer != null)
            {
                // The export is released in the finally block even when Initialize or ShowDialog
                // throws. Shutdown runs only on the normal path.
                var connectionManagerController = FContainer.GetExport<ConnectionManagerController>();
                try
                {
                    connectionManagerController.Value.Initialize();
                    if (connectionManagerController.Value.ShowDialog(true) == true)
                    {
                        result = new ShowConnManagerResult(connectionManagerController.Value.CurrentProfileCaption,
                            connectionManagerController.Value.SelectProfileString,
                            connectionManagerController.Value.CurrentDataTable);
                    }
                    connectionManagerController.Value.Shutdown();
                }
                finally
                {
                    FContainer.ReleaseExport(connectionManagerController);
                }
            }

            return result;
        }
        
        #region Methods

        /// <summary>
        /// Does nothing for null. A non-Window argument skips the owner setup but still initializes
        /// the QSOI host.
        /// </summary>
        public void SetOwnerForAllWinCtrl(object aWindow)
        {
            if (aWindow == null) return;

            Window window = aWindow as System.Windows.Window;
            if (window != null)
            {
                // These static fields let WinForms dialogs created elsewhere use the embedded host
                // form as their owner.
                ShowMessage.OwnerForm = this.FWinformHost;
                TConnectionManager.OwnerForm = this.FWinformHost;
                frmWizardUI.OwnerForm = this.FWinformHost;
                MainChildForm.Form = this.FWinformHost;
                frmCheckProfiles.MainForm = this.FWinformHost;

                WindowInteropHelper helper = new WindowInteropHelper(window);
                // Stores the WPF window's handle, truncated to Int32, before AssignWindowHandle is
                // called.
                TConnectionManager.MainHandle = helper.Handle.ToInt32();
                TConnectionManager.AssignWindowHandle();
            }

            QSOI.Host.InitDirect(0, TBaseLogMessage.LogFilePath, TBaseLogMessage.LogFileName, TBaseLogMessage.LogFileMaxSize,
                TBaseLogMessage.LogFileTotal, FWinformHost);
        }

        /// <summary>
        /// Makes the WPF window the owner of any WinForms form through GWL_HWNDPARENT (-8).
        /// </summary>
        public void SetOwner(Form aForm, Window aOwner)
        {
            WindowInteropHelper helper = new WindowInteropHelper(aOwner);
            SetWindowLong(new HandleRef(aForm, aForm.Handle), -8, helper.Handle.ToInt32());
        }

        private void WinformProxyMainView_Loaded(object sender, RoutedEventArgs e)
        {
            SetLogging();
        }

        private void AllWinModules_OnCloseSupport()
        {
            // Forwards the shell's close-support request to the bound command with no parameter.
            HideSupportBundleCmd.Execute(null);
        }
        #endregion

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

        #region IWinformProxyMainView Members

        /// <summary>
        /// Dispatcher.Invoke runs the switch on the UI thread and blocks the caller until it
        /// finishes, so other threads can call this method.
        /// </summary>
        public void MainTabChanged(LabModules aSelectedModule, bool aAction, LabModules aPrevModule)
        {
            Dispatcher.Invoke(new Action<LabModules, bool, LabModules>(MainTabChangedSync), aSelectedModule, aAction, aPrevModule);
        }

        private void MainTabChangedSync(LabModules aSelectedModule, bool aAction, LabModules aPrevModule)
        {
            // Shows a wait cursor during the switch. The finally block restores it even if the
            // switch throws.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                AllWinModules.ucMainTabs1_MainTabChanged(aSelectedModule, aAction, aPrevModule, panStatusBar);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Unlike MainTabChanged, this runs on the caller's thread without dispatcher marshalling.
        /// </summary>
        public void MainTabAction(MainTabActions aAction, LabModules aSelectedModule)
        {
            AllWinModules.ucMainTabs1_ChangedAction(aAction, aSelectedModule);
        }

        public void MainTabSearch(string aSearchEngine, string aSearchUrl, string aSearchContent)
        {
            SearchEngine searchEngine;
            // Names that do not parse are silently ignored. A numeric string such as "7" also
            // parses, even if it is not a defined member.
            if (Enum.TryParse(aSearchEngine, out searchEngine))
            {
                AllWinModules.ucMainTabs1_Search(searchEngine, aSearchUrl, aSearchContent);
            }
        }
        #endregion

        #region IHelpService Members
        /// <summary>
        /// Copies the debug flag once, here and on Loaded. Later changes to the setting apply only
        /// after another call.
        /// </summary>
        public static void SetLogging()
        {
            TLogMessage.WriteToLogFile = TParaComm.TParaDebug.Instance.WriteToLogFile;
        }

        public void ShowSqlHelpTopic(int aID)
        {
            TSqlsvrCommon.ShowSqlHelpTopic(this.FWinformHost, aID);
        }
        #endregion

        #region MainWndClosing

        /// <summary>
        /// Steps run in order: notify the target, set the logging flag, clean up QSOI.Host, then
        /// QSOI.UIAHost. An exception skips the remaining steps and is only logged.
        /// </summary>
        public void MainWndClosing()
        {
            try
            {
                //Main Window closing: notify Target
                TCmdLineProcessor.NotifyTargetClosing();

                //cleanup comm qsoi
                TBaseLogMessage.IgornExceptionHandle = true;
                QSOI.Host.Cleanup();

                //cleanup uia qsoi
                QSOI.UIAHost.Cleanup();
            }
            catch (Exception exp)
            {
                TBaseLogMessage.SendError(LogCategory.lcError, "Error in frmMain_FormClosing, Error = " + exp.Message);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Holds no cleanup; all shutdown work is done in MainWndClosing.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// Maps the IView member to the element's own DataContext.
        /// </summary>
        object IView.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
