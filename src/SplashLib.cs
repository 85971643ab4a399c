/*
 * Forwards the static Show and Close calls to the splash form's own static ShowSplashScreen and
 * CloseSplashScreen methods and keeps no state of its own.
 */
namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy
{
    public static class SplashLib
    {
        public static void Show()
        {
            Quest.Tuning.SQLSvr.Main.frmSplash.ShowSplashScreen();
        }
        
        public static void Close()
        {
            Quest.Tuning.SQLSvr.Main.frmSplash.CloseSplashScreen();
        }
    }
}
