/*
 * Checks DataMgr against a local StubServer, and LoadResoureDll in a new AppDomain. Each server
 * test lays out files with Put, PutIspList and PutList, runs the calls, then checks the files
 * under m_AppPath and the ordered request paths from TakeRequests.
 */
using System;
using System.ComponentModel;
using System.IO;
using Xunit;

public class FtpUpdaterTests
{
    [Fact]
    public void ServerLineChoiceIsKeptAndAnIndexPastTheLastRowFallsBackToTheFirst()
    {
        using (StubServer tmpServer = new StubServer())
        {
            // Row 0 points at a/ and row 1 at b/, and each gets an empty list so that connecting
            // to either finds its file.
            tmpServer.PutIspList(tmpServer.m_Url + "a/", tmpServer.m_Url + "b/");
            tmpServer.Put("a/updateFTP3.dat", "[]");
            tmpServer.Put("b/updateFTP3.dat", "[]");
            DataMgr tmpDataMgr = new DataMgr();

            // Choosing row 1 should make InitISP return 1 and make the connect ask b/ for its
            // list.
            tmpDataMgr.WriteSelectISP2ISP1DAT(1);
            Assert.Equal(1, tmpDataMgr.InitISP());
            Assert.True(tmpDataMgr.TryConnectISP());

            // 5 is past the last of the two rows, so the requests checked below expect this
            // connect to fall back to row 0, at a/.
            tmpDataMgr.WriteSelectISP2ISP1DAT(5);
            tmpDataMgr.InitISP();
            Assert.True(tmpDataMgr.TryConnectISP());

            Assert.Equal(new[] { "b/updateFTP3.dat", "a/updateFTP3.dat" }, tmpServer.TakeRequests());
        }
    }

    [Fact]
    public void SelfUpdateFetchesTheChangedFilesAndAlwaysTheServerFiles()
    {
        using (StubServer tmpServer = new StubServer())
        {
            tmpServer.PutIspList(tmpServer.m_Url);
            tmpServer.Put("HyData/server.ini", "server");
            tmpServer.Put("HyData/myfiles.txt", "files");
            tmpServer.PutList("updateFTP3.dat", "Data/a.txt", "a", "Data/b.txt", "b");
            BackgroundWorker tmpWorker = new BackgroundWorker { WorkerReportsProgress = true };

            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.InitISP();
            tmpDataMgr.InitFtpDownload();
            Assert.True(tmpDataMgr.DoUpdateFtpAll(tmpWorker));

            Assert.Equal("b", File.ReadAllText(tmpServer.m_AppPath + "Data/b.txt"));
            Assert.Equal("server", File.ReadAllText(tmpServer.m_AppPath + "HyData/server.ini"));
            Assert.Contains("\\\\Data\\\\a.txt", File.ReadAllText(tmpServer.m_AppPath + "updateFtp2.dat"));
            Assert.False(File.Exists(tmpServer.m_AppPath + "updateFtp4.dat"));

            // Only b changes, from "b" to "b2", so its hash and its length (1 byte, then 2)
            // differ, while a's entry stays the same.
            tmpServer.PutList("updateFTP3.dat", "Data/a.txt", "a", "Data/b.txt", "b2");
            tmpServer.TakeRequests();
            tmpDataMgr = new DataMgr();
            tmpDataMgr.InitISP();
            tmpDataMgr.InitFtpDownload();
            tmpDataMgr.DoUpdateFtpAll(tmpWorker);

            // Of the listed files only Data/b.txt is fetched again, while ISP0.DAT and both HyData
            // files are asked for although they did not change.
            Assert.Equal(new[] { "updateFTP3.dat", "Data/b.txt", "ISP0.DAT", "HyData/server.ini", "HyData/myfiles.txt" }, tmpServer.TakeRequests());
            Assert.Equal("b2", File.ReadAllText(tmpServer.m_AppPath + "Data/b.txt"));
        }
    }

    [Fact]
    public void TryDownLoadGameUpdaterFetchesTheGameUpdaterFromTheChosenLine()
    {
        using (StubServer tmpServer = new StubServer())
        {
            tmpServer.PutIspList(tmpServer.m_Url + "a/", tmpServer.m_Url + "b/");
            tmpServer.Put("b/" + ProgramMgr.GameUpdater_FileName, "updater");
            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.WriteSelectISP2ISP1DAT(1);
            tmpDataMgr.InitISP();

            Assert.True(tmpDataMgr.TryDownLoadGameUpdater());

            Assert.Equal("updater", File.ReadAllText(tmpServer.m_AppPath + ProgramMgr.GameUpdater_FileName));

            // When the server no longer has it, the refusal's message can't show here, and the copy
            // already there is kept.
            File.Delete(tmpServer.m_Root + "b/" + ProgramMgr.GameUpdater_FileName);
            Assert.ThrowsAny<Exception>(() => tmpDataMgr.TryDownLoadGameUpdater());
            Assert.Equal("updater", File.ReadAllText(tmpServer.m_AppPath + ProgramMgr.GameUpdater_FileName));
        }
    }

    [Fact]
    public void EmbeddedDllIsLoadedWhenItIsNotBesideTheProgram()
    {
        // The folder gets only LorlaTix.exe and the test assembly, with no Newtonsoft.Json.dll, so
        // the new domain can reach that library only through the resolve handler.
        string tmpFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(tmpFolder);
        File.Copy(StubServer.s_BinPath + "LorlaTix.exe", Path.Combine(tmpFolder, "LorlaTix.exe"));
        File.Copy(StubServer.s_BinPath + "UpdaterTests.dll", Path.Combine(tmpFolder, "UpdaterTests.dll"));
        AppDomain tmpDomain = AppDomain.CreateDomain("NoDll", null, new AppDomainSetup { ApplicationBase = tmpFolder });

        tmpDomain.DoCallBack(LoadJsonWithEmbeddedDll);

        Assert.Equal("Newtonsoft.Json", tmpDomain.GetData("loaded"));
        AppDomain.Unload(tmpDomain);
    }

    private static void LoadJsonWithEmbeddedDll()
    {
        // "*.dll" becomes the case-insensitive pattern ^.*\.dll$, so every resource ending in .dll
        // passes it, and the handler then keeps only one whose name ends with Newtonsoft.Json.dll.
        FTPUpdater.LoadResoureDll.RegistDLL("*.dll");
        // Type.GetType returns null when the assembly can't be resolved, which would store null
        // and fail the check.
        AppDomain.CurrentDomain.SetData("loaded", Type.GetType("Newtonsoft.Json.JsonConvert, Newtonsoft.Json")?.Assembly.GetName().Name);
    }
}
