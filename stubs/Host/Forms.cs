// Stand-in for the desktop application's forms and controls that the views show or host: plain
// WinForms forms that a person can use, with only the members that the views call.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.Domain.Common;

namespace Quest.Tuning.SQLSvr.Domain.Common
{
    public class TraceTableProperty
    {
        public string TableName { get; set; }
    }
}

namespace Quest.Tuning.SQLSvr.Common
{
    public delegate void delegate_MultiSelectedTraceTable(ObservableCollection<TraceTableProperty> aTraceTable);

    internal static class DialogButtons
    {
        /// <summary>
        /// Adds an OK and a Cancel button at the foot of aForm; Cancel closes it, OK runs aOk.
        /// </summary>
        public static void Add(Form aForm, EventHandler aOk)
        {
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += aOk;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            aForm.Controls.Add(buttons);
            aForm.AcceptButton = ok;
            aForm.CancelButton = cancel;
        }
    }

    /// <summary>
    /// Lists trace table names, one a line; OK hands them on when there is at least one.
    /// </summary>
    public class frmTraceTableBrowser : Form
    {
        private readonly TextBox FTableNames = new TextBox { Multiline = true, AcceptsReturn = true, Dock = DockStyle.Fill };
        private readonly CheckBox FShowTable = new CheckBox { Text = "Show table", Dock = DockStyle.Bottom };

        public event delegate_MultiSelectedTraceTable OnMultiSelectedTraceTable;

        public frmTraceTableBrowser()
        {
            Text = "Trace tables";
            Controls.Add(FTableNames);
            Controls.Add(FShowTable);
            DialogButtons.Add(this, OK_Click);
        }

        public void HideShowTableCheckBox()
        {
            FShowTable.Visible = false;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            ObservableCollection<TraceTableProperty> tables = new ObservableCollection<TraceTableProperty>(
                FTableNames.Lines.Select(l => l.Trim()).Where(l => l != "").Select(l => new TraceTableProperty { TableName = l }));
            if (tables.Count > 0)
            {
                OnMultiSelectedTraceTable?.Invoke(tables);
            }

            DialogResult = DialogResult.OK;
        }
    }
}

namespace Quest.Tuning.SQLSvr.Main
{
    public class ConnProfile
    {
        public string ProfileString { get; set; }
    }

    public class ValidateConnectionEventArgs : EventArgs
    {
        public ConnProfile ConnProfile { get; set; }

        /// <summary>
        /// True until a handler refuses the connection.
        /// </summary>
        public bool Validation { get; set; } = true;

        public string Message { get; set; }
    }

    public class frmSplash : Form
    {
        private static frmSplash FSplash;

        public frmSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(320, 120);
            Controls.Add(new Label { Text = "Loading...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        public static void ShowSplashScreen()
        {
            if (FSplash == null)
            {
                FSplash = new frmSplash();
                FSplash.Show();
                FSplash.Refresh();
            }
        }

        public static void CloseSplashScreen()
        {
            if (FSplash != null)
            {
                FSplash.Close();
                FSplash = null;
            }
        }
    }

    /// <summary>
    /// Asks for a connection profile string; OK keeps it only when every ValidateConnection
    /// handler leaves Validation true, otherwise the handler's message is shown.
    /// </summary>
    public class frmSelectConnection : Form
    {
        private readonly TextBox FProfile = new TextBox { Dock = DockStyle.Top };

        public event EventHandler<ValidateConnectionEventArgs> ValidateConnection;

        public frmSelectConnection()
        {
            Text = "Select connection";
            Size = new Size(400, 120);
            Controls.Add(FProfile);
            DialogButtons.Add(this, OK_Click);
        }

        public string ConnectionProfiler
        {
            get
            {
                return FProfile.Text;
            }
        }

        public void HideDatabaseAndUserGroup()
        {
            // The stand-in asks for the profile string alone and has no database or user group.
        }

        public void InitHelp(TMessageLocation aLocation)
        {
            HelpRequested += (sender, e) => TSqlsvrCommon.ShowSqlHelpTopic(this, (int)aLocation);
        }

        /// <summary>
        /// No SQL Server runs here to be asked, so every profile is answered as supported, with the
        /// privilege held, no message and status 0.
        /// </summary>
        public bool CheckHasCertainPrivilege(string aProfileString, string aPrivilege, LabModules aModule,
            out bool aSupported, out string aMessage, out int aStatus)
        {
            aSupported = true;
            aMessage = "";
            aStatus = 0;
            return true;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if (FProfile.Text == "")
            {
                return;
            }

            ValidateConnectionEventArgs args = new ValidateConnectionEventArgs { ConnProfile = new ConnProfile { ProfileString = FProfile.Text } };
            ValidateConnection?.Invoke(this, args);
            if (args.Validation)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this, args.Message, Text);
            }
        }
    }

    /// <summary>
    /// The desktop form that the main view hosts; one ucMainAllModules fills it.
    /// </summary>
    public class frmWinformHost : Form
    {
        public frmWinformHost()
        {
            FormBorderStyle = FormBorderStyle.None;
            AllWinModules = new ucMainAllModules { Dock = DockStyle.Fill };
            Controls.Add(AllWinModules);
        }

        public ucMainAllModules AllWinModules { get; }
    }

    /// <summary>
    /// Stands for all desktop modules: a label says what the last call asked of them.
    /// </summary>
    public class ucMainAllModules : UserControl
    {
        private readonly Label FState = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public event Action OnCloseSupport;

        public void LoadLayout()
        {
            LinkLabel closeSupport = new LinkLabel { Text = "Close support", Dock = DockStyle.Bottom };
            closeSupport.LinkClicked += (sender, e) => OnCloseSupport?.Invoke();
            Controls.Add(FState);
            Controls.Add(closeSupport);
            Controls.Add(new ucChooseConnection { Dock = DockStyle.Top });
        }

        public void DisplayHome()
        {
            FState.Text = "Home";
        }

        public void ucMainTabs1_MainTabChanged(LabModules aSelectedModule, bool aAction, LabModules aPrevModule, Control aStatusBar)
        {
            FState.Text = "Module " + aSelectedModule + " (was " + aPrevModule + ", action " + aAction + ")";
            aStatusBar.Controls.Clear();
            aStatusBar.Controls.Add(new Label { Text = aSelectedModule.ToString(), AutoSize = true });
        }

        public void ucMainTabs1_ChangedAction(MainTabActions aAction, LabModules aSelectedModule)
        {
            FState.Text = "Action " + aAction + " in " + aSelectedModule;
        }

        public void ucMainTabs1_Search(SearchEngine aSearchEngine, string aSearchUrl, string aSearchContent)
        {
            FState.Text = "Search " + aSearchEngine + " (" + aSearchUrl + ") for " + aSearchContent;
        }
    }

    /// <summary>
    /// The connection chooser: its button asks whoever handles OnShowConnManager for a connection
    /// and shows the caption that comes back.
    /// </summary>
    public class ucChooseConnection : UserControl
    {
        private readonly Label FCaption = new Label { Dock = DockStyle.Fill, Text = "No connection" };

        public static event Func<ShowConnManagerResult> OnShowConnManager;

        public ucChooseConnection()
        {
            Button manager = new Button { Text = "Connection manager", Dock = DockStyle.Left, AutoSize = true };
            manager.Click += (sender, e) =>
            {
                ShowConnManagerResult result = OnShowConnManager?.Invoke();
                if (result != null)
                {
                    FCaption.Text = result.Caption;
                }
            };
            Height = manager.Height;
            Controls.Add(FCaption);
            Controls.Add(manager);
        }
    }
}
