// Stand-in for the desktop application's settings, logging, enums and owner registries that the
// views use. Where the real effect lies outside this program (integration hosts, the calling
// program) the body stays empty.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Quest.Tuning.Common
{
    public static class SQLTextEditorCtrl
    {
        private static bool FOptimizeDefault;

        /// <summary>
        /// Raised with the new value whenever OptimizeDefault is set.
        /// </summary>
        public static event Action<bool> OnSetOptimizeDefault;

        public static bool OptimizeDefault
        {
            get
            {
                return FOptimizeDefault;
            }
            set
            {
                FOptimizeDefault = value;
                OnSetOptimizeDefault?.Invoke(value);
            }
        }
    }
}

namespace DevExpress.UserSkins
{
    /// <summary>
    /// The desktop application's own skins; the main view registers their assembly. No skins
    /// are drawn here.
    /// </summary>
    public class SQLOptimizerSkins
    {
    }
}

namespace Quest.Tuning.Common.Business
{
    public enum LabModules
    {
        FindSqlSqlsvr
    }

    public enum MainTabActions
    {
        Refresh
    }

    public enum SearchEngine
    {
        Google
    }

    public enum TMessageLocation
    {
        mlUploadSQLManagerPlanStatementfrmTraceTableBrowser
    }
}

namespace Quest.Tuning.Common.Business.DebugLog
{
    public static class TLogMessage
    {
        public static bool WriteToLogFile { get; set; }
    }
}

namespace Quest.Tuning.Common.DebugLog
{
    public enum LogCategory
    {
        lcError
    }

    public static class TBaseLogMessage
    {
        public static string LogFilePath { get; set; } = Path.GetTempPath();

        public static string LogFileName { get; set; } = "WinformProxy.log";

        public static int LogFileMaxSize { get; set; } = 1024 * 1024;

        public static int LogFileTotal { get; set; } = 5;

        public static bool IgornExceptionHandle { get; set; }

        public static void SendError(LogCategory aCategory, string aMessage)
        {
            Trace.WriteLine(aMessage, aCategory.ToString());
        }
    }
}

namespace Quest.Tuning.Common.Business.Integration
{
    /// <summary>
    /// The integration hosts that talk to other programs; none runs here.
    /// </summary>
    public static class QSOI
    {
        public static class Host
        {
            public static void InitDirect(int aMode, string aLogFilePath, string aLogFileName, int aLogFileMaxSize,
                int aLogFileTotal, Form aOwner)
            {
            }

            public static void Cleanup()
            {
            }
        }

        public static class UIAHost
        {
            public static void Cleanup()
            {
            }
        }
    }
}

namespace Quest.Tuning.SQLSvr.Common
{
    public class TParaComm
    {
        public static TParaComm Instance { get; } = new TParaComm();

        public bool OptimizeWithDefault { get; set; }

        public void SQLTextEditorCtrl_OnSetOptimizeDefault(bool aOptimizeDefault)
        {
            OptimizeWithDefault = aOptimizeDefault;
        }

        public class TParaDebug
        {
            public static TParaDebug Instance { get; } = new TParaDebug();

            public bool WriteToLogFile { get; set; }
        }
    }

    public static class TSqlsvrCommon
    {
        public static void ShowSqlHelpTopic(Form aOwner, int aID)
        {
            System.Windows.Forms.MessageBox.Show(aOwner, "Help topic " + aID, "Help");
        }
    }
}

namespace Quest.Tuning.SQLSvr.ConnectionPoolWrapper
{
    public static class TConnectionManager
    {
        public static Form OwnerForm { get; set; }

        public static int MainHandle { get; set; }

        public static void AssignWindowHandle()
        {
            // The connection pool's own windows would take MainHandle as their parent; the
            // stand-in has none.
        }
    }
}

namespace Quest.Tuning.MessageBox
{
    public static class ShowMessage
    {
        public static Form OwnerForm { get; set; }
    }
}

namespace Quest.Tuning.SQLSvr.Business.Common
{
    public static class frmCheckProfiles
    {
        public static Form MainForm { get; set; }
    }

    public static class TCmdLineProcessor
    {
        public static void NotifyTargetClosing()
        {
            // The program that started this one with a command line is told here; none runs.
        }
    }
}

namespace Quest.Tuning.SQLSvr.Main
{
    public static class frmWizardUI
    {
        public static Form OwnerForm { get; set; }
    }

    public static class MainChildForm
    {
        public static Form Form { get; set; }
    }

    public class ShowConnManagerResult
    {
        public ShowConnManagerResult(string aCaption, string aProfileString, System.Data.DataTable aDataTable)
        {
            Caption = aCaption;
            ProfileString = aProfileString;
            DataTable = aDataTable;
        }

        public string Caption { get; }

        public string ProfileString { get; }

        public System.Data.DataTable DataTable { get; }
    }
}
