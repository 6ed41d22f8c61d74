using System;
using System.Windows.Forms;

namespace GameUpdater
{
    // 主程式
    internal static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // This must be set before any image, icon or game path is built from AppPath.
            ProgramMgr.AppPath = AppDomain.CurrentDomain.BaseDirectory;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Form1 needs the game path and the two URLs that this sets.
            ProgramMgr.m_DataMgr.ReadFtpConfigList();

            Application.Run(new Form1());
        }
    }
}
