// Runs the splash job under Mono: SplashLib.Show() must open one visible form and
// SplashLib.Close() must close it again. Needs a display (Xvfb in .ci/run).
using System;
using System.Windows.Forms;
using Quest.Tuning.SQLSvr.Presentation.WinformProxy;

public static class SplashCheck
{
    public static int Main()
    {
        SplashLib.Show();
        bool shown = Application.OpenForms.Count == 1 && Application.OpenForms[0].Visible;
        SplashLib.Close();
        bool closed = Application.OpenForms.Count == 0;
        bool passed = shown && closed;
        Console.WriteLine("splash: shown " + shown + ", closed " + closed);
        Console.WriteLine(passed ? "1 passed, 0 failed" : "0 passed, 1 failed");
        return passed ? 0 : 1;
    }
}
