/*
 * Holds process-wide settings and shared managers as static fields, and wraps process control:
 * exiting, detecting running copies of a program, and launching the game. Static fields initialize
 * in declaration order, so the file names are already set when ImgMgr's constructor reads them
 * during this type's initialization.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// FTP Updater 的程式管理員
internal static class ProgramMgr
{
    // 程式路徑
    public static string AppPath;

    // 本程式檔名
    public static string FTPUpdater_FileName = "LorlaTix.exe";

    // 遊戲檔名
    public static string GameUpdater_FileName = "WLGame.exe";

    // 遊戲名稱
    public static string FTP_Name = "虛空論劍";

    public static string AccountURL = "https://wx-h.lorletix.net/index-8-1.asp";
    public static string OfficialURL = "https://wx-h.lorletix.net/index-8-1.asp";

    // 執行遊戲時的參數
    public static string Arguments = "-newwindow";

    // 本次取得的資料管理員
    public static DataMgr m_DataMgr = new DataMgr();

    // 圖片管理員
    public static ImgMgr m_ImgMgr = new ImgMgr();

    public static void Close()
    {
        try
        {
            // Exits with the current Environment.ExitCode; any exception from the call is
            // swallowed, so Close returns quietly if exiting is refused.
            Environment.Exit(Environment.ExitCode);
        }
        catch
        {
        }
    }

    public static bool IsApplicationAlreadyRunning(string iAppName, bool iCheckAfterRun = false)
    {
        // Mono names every other Mono process after its runtime, so those that run iAppName count too.
        Process[] processes = Process.GetProcessesByName(iAppName).Concat(Process.GetProcessesByName("mono-sgen").Where(p => IsRunningProgram(p, iAppName))).ToArray();

        // Without iCheckAfterRun the caller's own process is in the list, so one hit means only
        // itself and two mean a second copy; with it, a single hit of another program counts.
        if (!iCheckAfterRun)
        {
            if (processes.Length > 1) return true;
        }
        else
        {
            if (processes.Length >= 1) return true;
        }


        return false;
    }

    // 比對 Mono 程序的命令列是否執行該程式
    private static bool IsRunningProgram(Process iProcess, string iAppName)
    {
        // On Linux, /proc/<id>/cmdline lists the arguments separated by NUL characters, so a Mono
        // process running /opt/app/LorlaTix.exe matches LorlaTix; without that file the process
        // does not match.
        string tmpCmdLine = "/proc/" + iProcess.Id + "/cmdline";
        return File.Exists(tmpCmdLine) && Array.Exists(File.ReadAllText(tmpCmdLine).Split('\0'), tmpArg => Path.GetFileNameWithoutExtension(tmpArg) == iAppName);
    }

    // 執行遊戲主程式
    public static void RunProcess(string iPath, bool iIsCloseSelf = true)
    {
        Process gameProcess = new Process();
        gameProcess.StartInfo.FileName = iPath;
        gameProcess.StartInfo.Arguments = Arguments;
        gameProcess.Start();

        // Passing false keeps the updater running after the game starts.
        if (iIsCloseSelf)
        {
            Close();
        }
    }
}
