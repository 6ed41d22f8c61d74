/*
 * Checks DataMgr and ProgramMgr: list-driven updates recorded in update2.dat, forced updates,
 * unpacking a gzip pack, the game-file and contract checks driven by FtpConfig.ini, and starting
 * the game. Most tests run against a StubServer and go through Update, which calls Init and then
 * DoUpdateAll.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class GameUpdaterTests
{
    /// <summary>
    /// The bar is null and passed by ref, and the third argument is always the opposite of
    /// iForceUpdate.
    /// </summary>
    private static void Update(DataMgr iDataMgr, bool iForceUpdate = false)
    {
        PictureBox tmpBar = null;
        iDataMgr.Init(iForceUpdate);
        iDataMgr.DoUpdateAll(new BackgroundWorker { WorkerReportsProgress = true }, ref tmpBar, !iForceUpdate);
    }

    [Fact]
    public void UpdateWritesTheFilesAndASecondUpdateFetchesOnlyWhatChanged()
    {
        using (StubServer tmpServer = new StubServer())
        {
            tmpServer.PutIspList(tmpServer.m_Url);
            tmpServer.PutList("update3.dat", "Data/a.txt", "a", "Data/b.txt", "b");

            Update(new DataMgr());

            Assert.Equal("a", File.ReadAllText(tmpServer.m_AppPath + "Data/a.txt"));
            // The record holds names such as \\Data\\b.txt, seen here with doubled backslashes
            // because it is JSON text.
            Assert.Contains("\\\\Data\\\\b.txt", File.ReadAllText(tmpServer.m_AppPath + "update2.dat"));

            // Only a changes, from "a" to "a2", so its length goes from 1 to 2 and its hash
            // changes.
            tmpServer.PutList("update3.dat", "Data/a.txt", "a2", "Data/b.txt", "b");
            tmpServer.TakeRequests();
            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.Init();
            Assert.True(tmpDataMgr.IsUpdate());
            Update(tmpDataMgr);

            // The list is asked for twice over the two Init calls and the update, and of the files
            // only the changed Data/a.txt is fetched.
            Assert.Equal(new[] { "update3.dat", "update3.dat", "Data/a.txt" }, tmpServer.TakeRequests());
            Assert.Equal("a2", File.ReadAllText(tmpServer.m_AppPath + "Data/a.txt"));
            tmpDataMgr = new DataMgr();
            tmpDataMgr.Init();
            Assert.False(tmpDataMgr.IsUpdate());

            // A file that comes at another size than listed is refused, with a message that can't
            // show here, and the copy already there is kept.
            tmpServer.PutList("update3.dat", "Data/a.txt", "a3", "Data/b.txt", "b");
            // The list gives a3's length, 2 bytes, but the server sends a333, 4 bytes.
            tmpServer.Put("Data/a.txt", "a333");
            Assert.ThrowsAny<Exception>(() => Update(new DataMgr()));
            Assert.Equal("a2", File.ReadAllText(tmpServer.m_AppPath + "Data/a.txt"));
        }
    }

    [Fact]
    public void ForceUpdateDeletesTheRecordAndFetchesEveryFile()
    {
        using (StubServer tmpServer = new StubServer())
        {
            tmpServer.PutIspList(tmpServer.m_Url);
            tmpServer.PutList("update3.dat", "Data/a.txt", "a", "Data/b.txt", "b");
            Update(new DataMgr());
            tmpServer.TakeRequests();

            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.Init(true);
            Assert.Equal("", File.ReadAllText(tmpServer.m_AppPath + "update2.dat"));
            Update(tmpDataMgr, true);

            // Both files are fetched although neither changed since the first update.
            Assert.Equal(new[] { "update3.dat", "update3.dat", "Data/a.txt", "Data/b.txt" }, tmpServer.TakeRequests());
        }
    }

    [Fact]
    public void PackIsUnpackedUnderAppPathAndAnEntryOutsideIsSkipped()
    {
        using (StubServer tmpServer = new StubServer())
        {
            tmpServer.PutIspList(tmpServer.m_Url);
            // The middle entry climbs out of AppPath with ..\, and unpacking must not write it.
            string[] tmpNames = { "Data\\pack\\one.txt", "..\\outside.txt", "two.txt" };
            byte[] tmpBody = Encoding.ASCII.GetBytes("111outside222");
            // Entry i covers bytes tmpStarts[i] up to tmpStarts[i + 1] of the body: 0 to 3 is
            // "111", 3 to 10 is "outside" and 10 to 13 is "222".
            int[] tmpStarts = { 0, 3, 10, 13 };

            RSeekIndexAy tmpIndex = new RSeekIndexAy { m = new RSeekIndex[101] };
            // The count, 3, goes in m[0].first and the entries in m[1] to m[3].
            tmpIndex.m[0].first = tmpNames.Length;
            for (int i = 0; i < tmpNames.Length; i++)
            {
                tmpIndex.m[i + 1] = new RSeekIndex { first = tmpStarts[i], endOver = tmpStarts[i + 1], fileName = tmpNames[i] };
            }
            byte[] tmpIndexBytes = new byte[Marshal.SizeOf(typeof(RSeekIndexAy))];
            GCHandle tmpHandle = GCHandle.Alloc(tmpIndexBytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(tmpIndex, tmpHandle.AddrOfPinnedObject(), false);
            tmpHandle.Free();

            Directory.CreateDirectory(tmpServer.m_Root + "Data");
            using (GZipStream tmpZip = new GZipStream(File.Create(tmpServer.m_Root + "Data/p.gz"), CompressionMode.Compress))
            {
                tmpZip.Write(tmpBody, 0, tmpBody.Length);
                tmpZip.Write(tmpIndexBytes, 0, tmpIndexBytes.Length);
            }
            long tmpLength = new FileInfo(tmpServer.m_Root + "Data/p.gz").Length;
            // The entry is written by hand because the pack is binary; its length is the
            // compressed file's and m_MD5 is just x.
            tmpServer.Put("update3.dat", "[{\"m_Name\":\"\\\\Data\\\\p.gz\",\"m_MD5\":\"x\",\"m_Length\":" + tmpLength + "}]");

            Update(new DataMgr());

            // one.txt lands under Data/pack and two.txt at AppPath's root.
            Assert.Equal("111", File.ReadAllText(tmpServer.m_AppPath + "Data/pack/one.txt"));
            Assert.Equal("222", File.ReadAllText(tmpServer.m_AppPath + "two.txt"));
            Assert.False(File.Exists(Path.GetDirectoryName(tmpServer.m_AppPath.TrimEnd('/')) + "/outside.txt"));
            Assert.False(File.Exists(tmpServer.m_AppPath + "Data/p.gz"));
            Assert.False(File.Exists(tmpServer.m_AppPath + "Data/p"));
        }
    }

    [Fact]
    public void GameCanRunOnlyWhenItsFileIsThere()
    {
        using (StubServer tmpServer = new StubServer())
        {
            // Each line holds a key and its value, and the list ends with end; Game names
            // game.exe, which is looked for under AppPath.
            File.WriteAllText(tmpServer.m_AppPath + "FtpConfig.ini", "Official o\nAccount a\nGame game.exe\nContract contract.dat\nend\n");
            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.ReadFtpConfigList();
            Assert.False(tmpDataMgr.CheckIsCanRunGame());

            File.WriteAllText(tmpServer.m_AppPath + "game.exe", "");
            Assert.True(tmpDataMgr.CheckIsCanRunGame());
        }
    }

    [Fact]
    public void ContractIsReadFromTheFileThatFtpConfigNamesAndTrailingBytesAreRefused()
    {
        using (StubServer tmpServer = new StubServer())
        {
            File.WriteAllText(tmpServer.m_AppPath + "FtpConfig.ini", "Official o\nAccount a\nGame game.exe\nContract terms.dat\nend\n");
            byte[] tmpText = Encoding.Unicode.GetBytes("line1\nline2");
            MemoryStream tmpStream = new MemoryStream();
            BinaryWriter tmpWriter = new BinaryWriter(tmpStream);
            // The contract file is an int, a uint, a ushort byte count, then the UTF-16 text: 11
            // characters make 22 bytes.
            tmpWriter.Write(1);
            tmpWriter.Write(7u);
            tmpWriter.Write((ushort)tmpText.Length);
            tmpWriter.Write(tmpText);
            File.WriteAllBytes(tmpServer.m_AppPath + "terms.dat", tmpStream.ToArray());
            DataMgr tmpDataMgr = new DataMgr();
            tmpDataMgr.ReadFtpConfigList();

            // Each \n in the stored text comes back as \r\n.
            Assert.Equal("line1\r\nline2", tmpDataMgr.LoadContract());

            // One byte past the counted text makes ReadTextDataArray throw exactly Exception,
            // since Assert.Throws checks the exact type.
            tmpWriter.Write((byte)0);
            Assert.Throws<Exception>(() => DataMgr.ReadTextDataArray(tmpStream.ToArray()));
        }
    }

    [Fact]
    public void GameIsStartedWithTheArgumentsAndSeenRunning()
    {
        string tmpGame = StubServer.s_BinPath + "HEM_TH.exe";
        string tmpArgsFile = Path.ChangeExtension(tmpGame, ".args.txt");
        File.Delete(tmpArgsFile);
        int[] tmpBefore = Process.GetProcesses().Select(p => p.Id).ToArray();
        // The trailing space makes no extra argument, so the game's file holds the string without
        // it.
        ProgramMgr.Arguments = "-newwindow MasterAccount=a Token=t UserID=7 ";

        ProgramMgr.RunProcess(tmpGame, false);

        // Waits up to 100 times 100 ms, 10 seconds, for the game to write its arguments.
        for (int i = 0; i < 100 && !File.Exists(tmpArgsFile); i++)
        {
            Thread.Sleep(100);
        }
        Assert.Equal("-newwindow MasterAccount=a Token=t UserID=7", File.ReadAllText(tmpArgsFile));
        // With the game running, the call with true finds it and the call without the flag
        // doesn't.
        Assert.True(ProgramMgr.IsApplicationAlreadyRunning("HEM_TH", true));
        Assert.False(ProgramMgr.IsApplicationAlreadyRunning("HEM_TH"));

        foreach (Process tmpProcess in Process.GetProcesses().Where(p => !tmpBefore.Contains(p.Id)))
        {
            // The game stays up 30 seconds, so it is killed here; /proc/<id>/cmdline exists only
            // where the system provides /proc, and elsewhere nothing matches and the game is left
            // to exit by itself.
            if (File.Exists("/proc/" + tmpProcess.Id + "/cmdline") && File.ReadAllText("/proc/" + tmpProcess.Id + "/cmdline").Contains(tmpGame))
            {
                tmpProcess.Kill();
            }
        }
    }
}
