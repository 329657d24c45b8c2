// Stands in for Outlook as the add-in's host: opens the main window (the explorer), creates the
// add-in's start class and calls its start-up once the window is up, and its shut-down as the window
// closes. The browser the add-in opens is whatever xdg-open is on PATH (stubs/xdg-open records it).
using System;
using com.nordelor.jalvotix;

namespace OutlookStandIn
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            var app = new OutlookApplication();
            OutlookExplorer explorer = app.OpenExplorer();
            var addIn = new AddIn();
            RibbonView.Ribbon = addIn.CreateRibbonExtensibilityObject();
            RibbonView.Show(explorer.Window.ToolbarArea, "Microsoft.Outlook.Explorer", explorer);
            explorer.Window.Shown += (s, e) => addIn.Startup(app);
            explorer.Window.FormClosed += (s, e) => addIn.Shutdown();
            System.Windows.Forms.Application.Run(explorer.Window);
        }
    }
}
