/*
 * Records the program folder, sets up WinForms, and opens the ISP selection form only when neither
 * a second updater copy nor the game is running; otherwise it shows FTP_ALREADY_RUNNING and exits.
 */
using System;
using System.Windows.Forms;

namespace LorlaTix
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
            ProgramMgr.AppPath = AppDomain.CurrentDomain.BaseDirectory;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //添加嵌入的DLL支持
            FTPUpdater.LoadResoureDll.RegistDLL("*.dll");

            // The first check counts this process itself, so it fires only on a second copy of the
            // updater. The second check passes true, so a single running game process is enough to
            // block.
            if (!ProgramMgr.IsApplicationAlreadyRunning(typeof(Program).Assembly.GetName().Name) && !ProgramMgr.IsApplicationAlreadyRunning(System.IO.Path.GetFileNameWithoutExtension(ProgramMgr.GameUpdater_FileName), true))
            {
                Application.Run(new FTPUpdater.SelectISP_Form());                            
            }
            else
            {
                MessageMgr.ShowMessage(ErrorCode.FTP_ALREADY_RUNNING);                
                ProgramMgr.Close();
            }
        }
    }
}
