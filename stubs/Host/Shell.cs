// Stand-in for the WPF shell that loads this assembly: WAF's IView and the shell's view, service
// and controller contracts, with only the members that the views use.
using System.ComponentModel.Composition;
using System.Data;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Forms;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Main;

namespace System.Waf.Applications
{
    public interface IView
    {
        object DataContext { get; set; }
    }
}

namespace Quest.Tuning.SQLSvr.Applications.Common.Views
{
    public interface ISelectConnectionView : IView
    {
        bool ShowDialog(object aOwner);
    }

    public interface ISelectTraceTableView : IView
    {
        bool ShowDialog(object aOwner);
    }
}

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Views
{
    public interface IWinformProxyMainView : IView
    {
        void SetOwnerForAllWinCtrl(object aWindow);

        void SetOwner(Form aForm, Window aOwner);

        void MainTabChanged(LabModules aSelectedModule, bool aAction, LabModules aPrevModule);

        void MainTabAction(MainTabActions aAction, LabModules aSelectedModule);

        void MainTabSearch(string aSearchEngine, string aSearchUrl, string aSearchContent);

        void MainWndClosing();
    }
}

namespace Quest.Tuning.SQLSvr.Applications.Common.Interfaces
{
    public interface IHelpService
    {
        void ShowSqlHelpTopic(int aID);
    }
}

namespace Quest.Tuning.SQLSvr.Applications.Common.Controllers
{
    /// <summary>
    /// Lets the user pick a connection profile with the desktop connection picker; on OK the
    /// caption, the profile string and the table of profiles describe the chosen one.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ConnectionManagerController
    {
        public string CurrentProfileCaption { get; private set; }

        public string SelectProfileString { get; private set; }

        public DataTable CurrentDataTable { get; private set; }

        public void Initialize()
        {
            CurrentDataTable = new DataTable("Profiles");
            CurrentDataTable.Columns.Add("ProfileString", typeof(string));
        }

        public bool? ShowDialog(bool aModal)
        {
            using (frmSelectConnection form = new frmSelectConnection())
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                CurrentProfileCaption = form.ConnectionProfiler;
                SelectProfileString = form.ConnectionProfiler;
                CurrentDataTable.Rows.Add(form.ConnectionProfiler);
                return true;
            }
        }

        public void Shutdown()
        {
            CurrentDataTable = null;
        }
    }
}
