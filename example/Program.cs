// Example host: does the WPF shell's part and no more. It shows the splash, composes the views
// through MEF, fills a window with the main view and calls each job from a row of buttons,
// showing what comes back in the status line. Windows only, as WPF is.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Applications.Common.Controllers;
using Quest.Tuning.SQLSvr.Applications.Common.Interfaces;
using Quest.Tuning.SQLSvr.Applications.Common.Views;
using Quest.Tuning.SQLSvr.Applications.WinformProxy.Views;
using Quest.Tuning.SQLSvr.Domain.Common;
using Quest.Tuning.SQLSvr.Presentation.WinformProxy;

namespace WinformProxyExample
{
    /// <summary>
    /// The DataContext of the views, with the three names that they bind.
    /// </summary>
    public class ShellViewModel
    {
        /// <summary>
        /// The connection button reads this only after its dialog returns true, so it depends on
        /// that view, which gets this same object as DataContext, to have filled it.
        /// </summary>
        public string SelectedProfile { get; set; }

        /// <summary>
        /// Null until something assigns it. The trace-table button enumerates it after a true
        /// ShowDialog, so it must be set by then.
        /// </summary>
        public ObservableCollection<TraceTableProperty> SelectTraceTableName { get; set; }

        public ICommand HideSupportBundleCmd { get; set; }
    }

    /// <summary>
    /// Runs the wrapped action on every Execute and reports itself as always executable.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action FExecute;

        public DelegateCommand(Action aExecute)
        {
            FExecute = aExecute;
        }

        /// <summary>
        /// Handlers are accepted and dropped, because CanExecute never changes and so there is
        /// never anything to announce.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object aParameter)
        {
            return true;
        }

        /// <summary>
        /// The parameter is ignored and the action runs with none.
        /// </summary>
        public void Execute(object aParameter)
        {
            FExecute();
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The splash stays up through composition and building the window. The Loaded handler
            // closes it.
            SplashLib.Show();

            // The views' assembly and, for ConnectionManagerController, the shell's; the main
            // view's importing constructor takes the container itself.
            CompositionContainer container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(SplashLib).Assembly),
                new AssemblyCatalog(typeof(ConnectionManagerController).Assembly)));
            // This must come before the first GetExportedValue, because composing the main view
            // needs this export.
            container.ComposeExportedValue(container);

            Window window = new Window { Title = "WinformProxy example", Width = 1000, Height = 700 };
            TextBlock status = new TextBlock { Margin = new Thickness(4) };
            ShellViewModel viewModel = new ShellViewModel();
            viewModel.HideSupportBundleCmd = new DelegateCommand(() => status.Text = "HideSupportBundleCmd ran");

            // The main view is fetched once. Every button below and the window events reuse this
            // instance.
            IWinformProxyMainView mainView = container.GetExportedValue<IWinformProxyMainView>();
            // All views share one view model, so what a dialog writes into it is what the status
            // line reads back.
            mainView.DataContext = viewModel;

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            AddButton(buttons, "Pick a connection", () =>
            {
                // Each click fetches the view again and passes the window as its dialog owner.
                ISelectConnectionView view = container.GetExportedValue<ISelectConnectionView>();
                view.DataContext = viewModel;
                status.Text = view.ShowDialog(window) ? "Profile: " + viewModel.SelectedProfile : "No connection picked";
            });
            AddButton(buttons, "Pick trace tables", () =>
            {
                ISelectTraceTableView view = container.GetExportedValue<ISelectTraceTableView>();
                view.DataContext = viewModel;
                // For example, tables A and B picked give "Tables: A, B".
                status.Text = view.ShowDialog(window)
                    ? "Tables: " + string.Join(", ", viewModel.SelectTraceTableName.Select(t => t.TableName))
                    : "No trace tables picked";
            });
            AddButton(buttons, "Change tab", () =>
            {
                // The selected and previous modules are the same value, since LabModules has only
                // the one member.
                mainView.MainTabChanged(LabModules.FindSqlSqlsvr, true, LabModules.FindSqlSqlsvr);
                status.Text = "Tab changed to " + LabModules.FindSqlSqlsvr;
            });
            AddButton(buttons, "Tab action", () =>
            {
                mainView.MainTabAction(MainTabActions.Refresh, LabModules.FindSqlSqlsvr);
                status.Text = "Tab action " + MainTabActions.Refresh;
            });
            AddButton(buttons, "Search", () =>
            {
                // The engine is passed as a string, here the name of the SearchEngine member
                // Google.
                mainView.MainTabSearch("Google", "https://example.com/search?q=", "SELECT * FROM sys.tables");
                status.Text = "Searched";
            });
            AddButton(buttons, "Help", () =>
            {
                // The main view is the shell's IHelpService too; a second export would build a
                // second main view.
                ((IHelpService)mainView).ShowSqlHelpTopic(1);
                status.Text = "Help topic 1 shown";
            });

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Top);
            DockPanel.SetDock(status, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(status);
            // The main view must be a WPF element. It is added last so that the DockPanel gives it
            // the room left between the buttons and the status line.
            panel.Children.Add((UIElement)mainView);
            window.Content = panel;

            // By Loaded the window exists to act as owner, and the splash closes only once the
            // main window is up.
            window.Loaded += (sender, e) =>
            {
                mainView.SetOwnerForAllWinCtrl(window);
                SplashLib.Close();
            };
            // The main view runs its own shutdown before the window goes.
            window.Closing += (sender, e) => mainView.MainWndClosing();
            // Run blocks until the window closes, which ends Main.
            new Application().Run(window);
        }

        /// <summary>
        /// Buttons are appended in call order, so they appear left to right in the order of the
        /// AddButton calls.
        /// </summary>
        private static void AddButton(Panel aPanel, string aText, Action aClick)
        {
            Button button = new Button { Content = aText, Margin = new Thickness(4), Padding = new Thickness(6, 2, 6, 2) };
            button.Click += (sender, e) => aClick();
            aPanel.Children.Add(button);
        }
    }
}
