// Stand-in for the game, which can't be had here; it is not the game. Built as HEM_TH.exe, the game file that
// FtpConfig.ini names, it writes the arguments it was started with to HEM_TH.args.txt beside itself, then stays
// up for 30 seconds, as a running game would.
using System;
using System.IO;
using System.Threading;

internal static class Program
{
    static void Main(string[] iArgs)
    {
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HEM_TH.args.txt"), string.Join(" ", iArgs));
        Thread.Sleep(30000);
    }
}
