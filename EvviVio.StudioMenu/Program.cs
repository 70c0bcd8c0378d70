using System;
using System.Windows.Forms;
using BrideDex.Bridge.VisualStudio.GUI;

namespace EvviVio.StudioMenu
{
    /// <summary>
    /// Example: does Visual Studio's part for the package's menu command and no more — shows FrmMain,
    /// from which the configuration screen opens and saves.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new FrmMain());
        }
    }
}
