/*
 * Puts an icon in the notification area whose menu opens the setup wizard, shows the ISG service
 * status, toggles start on boot, opens the ISG log or exits, and shows the wizard at once when the
 * ISG is not yet configured. Application.Run is called with no main form, so the message loop
 * keeps going after any wizard window closes and ends only through Exit.
 */
using QuameRex.Models;
using QuameRex.Utilities;
using QuameRex.Views;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuameRex
{
    /// <summary>
    /// The tray app that TaskHelper starts at logon. It keeps running after the wizard window closes,
    /// so requests the wizard sends from background tasks still go out.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var menu = new ContextMenuStrip();
            var trayIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = "valvira Storage Gateway", ContextMenuStrip = menu, Visible = true };
            var serviceStatus = new ToolStripMenuItem("ISG service") { Enabled = false };
            var startOnBoot = new ToolStripMenuItem("Start on boot") { CheckOnClick = true };
            startOnBoot.CheckedChanged += (s, e) => Helpers.UpdateStartOnBootConfig(startOnBoot.Checked);
            menu.Items.Add("Setup wizard", null, (s, e) => new SetupWizard().Show());
            menu.Items.Add(serviceStatus);
            menu.Items.Add(startOnBoot);
            menu.Items.Add("Open ISG log", null, (s, e) => Helpers.OpenWithDefaultProgram(new Config().GetIsgLogFilePath()));
            // The icon is hidden before Exit so it does not stay behind in the notification area
            // once the process has ended.
            menu.Items.Add("Exit", null, (s, e) => { trayIcon.Visible = false; Application.Exit(); });
            // The status is queried each time the menu opens, so the disabled item shows the
            // service's current state rather than its state at startup.
            menu.Opening += (s, e) => serviceStatus.Text = $"ISG service: {ISGServiceHelper.GetStatus()}";

            if (!Helpers.IsISGConfigred())
            {
                new SetupWizard().Show();
            }
            Application.Run();
        }
    }
}
