/*
 * Keeps a game install in step with an HTTP update server. It reads local config tables
 * (FtpConfig.ini, ISP0.DAT, ISP1.dat), chooses a server base URL, downloads a JSON manifest of
 * file names with MD5 and length, compares it with the locally saved manifest, and downloads each
 * entry that differs. Two parallel tracks share this machinery, selected by a kind byte: kind 0
 * uses the updateFTP3/updateFtp2/updateFtp4 files and kind 1 uses update3/update2/update4. The
 * manifest lists and worklists are static, so all DataMgr instances share them. Every request URL
 * is built from ISP_URL, so InitISP (called by Init) or ChangeISP must run before any download.
 * After each successful file the in-memory record is patched and then written back to disk, and
 * progress reaches a BackgroundWorker through one shared time-based throttle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;


class DataMgr
{
    /// <summary>
    /// Holds the Name and Path string columns added by the constructor. ReadFtpConfigList reads the
    /// second column by row position, so the first four lines that parse set, in order, the
    /// official URL, the account URL, the game executable and the contract file.
    /// </summary>
    private DataTable FtpConfigList = new DataTable("Table_FtpConfigList");
    /// <summary>
    /// Holds five string columns. A line of ISP0.DAT becomes a row only if it splits into exactly
    /// five space- or tab-separated fields, and ChangeISP takes the URL column of the chosen row as
    /// the server base.
    /// </summary>
    private DataTable ISPList = new DataTable("Table_ISPList");
    /// <summary>
    /// Holds a single Idx column that stores the server index saved by WriteSelectISP2ISP1DAT and
    /// read back by ReadSelectISPFromISP1DAT.
    /// </summary>
    private DataTable SelectISPList = new DataTable("Table_SelectISP");
    /// <summary>
    /// Kind 0 track. This is the server manifest, filled by ReadUpdate3FtpList and replaced
    /// wholesale through a ref assignment, so it can become null when the server body is the JSON
    /// literal null.
    /// </summary>
    private static List<UpdateFileInfo> s_List_UpdateFtp3 = new List<UpdateFileInfo>();
    /// <summary>
    /// Kind 0 local record of the entries already fetched, loaded from updateFtp2.dat, patched by
    /// UpdateDownloadFileInfoToUpdate2DAT and written back by WriteDownloadFileInfoToUpdate2DAT.
    /// </summary>
    private static List<UpdateFileInfo> s_List_UpdateFtp2 = new List<UpdateFileInfo>();
    /// <summary>
    /// Kind 0 worklist built by CompareUpdateFtpFile from the two lists above and consumed by
    /// DoUpdateFtpAll.
    /// </summary>
    private static List<UpdateFileInfo> s_List_UpdateFtp = new List<UpdateFileInfo>();
    private static ContinueFileInfo s_UpdateFtp4;
    /// <summary>
    /// Kind 1 track, laid out the same way: the server manifest from update3.dat, the local record
    /// in update2.dat, and the worklist that CompareUpdateFile builds and DoUpdateAll consumes.
    /// </summary>
    private static List<UpdateFileInfo> s_List_Update3 = new List<UpdateFileInfo>();
    private static List<UpdateFileInfo> s_List_Update2 = new List<UpdateFileInfo>();
    private static List<UpdateFileInfo> s_List_Update = new List<UpdateFileInfo>();
    private static ContinueFileInfo s_Update4;

    #region FILE_PATH
    /// <summary>
    /// Is static and begins with a backslash, and it is appended directly onto AppPath. It is set
    /// from config row 2 by ReadFtpConfigList or overwritten by SetGame_FilePath, whichever runs
    /// last.
    /// </summary>
    private static string Game_FilePath;
    private const string FtpConfig_FilePath = "FtpConfig.ini";
    private const string ISP_FilePath = "ISP0.DAT";
    private const string SelectISP_FilePath = "ISP1.dat";
    /// <summary>
    /// These names are appended directly to ISP_URL for downloads or to AppPath for local files.
    /// The ...3 files are fetched from the server, the ...2 files are the local record of finished
    /// downloads, and the ...4 files hold the position of the download in progress.
    /// </summary>
    private const string UpdateFtp3_FilePath = "updateFTP3.dat";
    private const string UpdateFtp2_FilePath = "updateFtp2.dat";
    private const string UpdateFtp4_FilePath = "updateFtp4.dat";
    private const string Update2_FilePath = "update2.dat";
    private const string Update3_FilePath = "update3.dat";
    private const string Update4_FilePath = "update4.dat";
    /// <summary>
    /// Is empty until ReadFtpConfigList sets it from config row 3 with a leading backslash, so
    /// LoadContract depends on that call having run.
    /// </summary>
    private string Contract_FilePath;
    private const string Bulletin_FilePath = "bulletin.htm";
    #endregion

    /// <summary>
    /// Server base URL taken from the selected ISP0.DAT row. Each request appends a relative name
    /// and a query holding the current OLE Automation date, which makes every request URL distinct.
    /// </summary>
    private string ISP_URL;

    /// <summary>
    /// One 8192-byte chunk buffer is reused by every network read and file write on this instance,
    /// so these downloads run one after another rather than in parallel.
    /// </summary>
    private byte[] buffer = new byte[8192];

    private const int THREADSLEEPTIME = 100;
    private const int THREADSLEEPTIME_DOWNLOAD = 1;
    /// <summary>
    /// Sets how many unparseable lines LocalFileToMakeDataTable tolerates before it stops reading a
    /// table file.
    /// </summary>
    private const byte TRYREADFILELINETIME = 3;

    /// <summary>
    /// Static throttle state shared by every caller of BgWorkerReportProgress. m_Timer accumulates
    /// the seconds elapsed since m_PreDateTime, and a report fires once it reaches UPDATE_TIME.
    /// </summary>
    private static DateTime m_PreDateTime;
    private static double UPDATE_TIME = 0.5;
    private static double m_Timer = 0;

    public static string GetGameFilePath() { return Game_FilePath; }
    /// <summary>
    /// Is true when CompareUpdateFile queued at least one kind 1 entry, so it is meaningful only
    /// after Init.
    /// </summary>
    public bool IsUpdate() { return s_List_Update.Count > 0; }

    /// <summary>
    /// Rebuilds the column schemas of the instance tables and empties every static list. Because
    /// the lists are static, constructing a second DataMgr discards whatever the first one had
    /// loaded.
    /// </summary>
    public DataMgr()
    {
        SelectISPList.Clear();
        FtpConfigList.Clear();
        ISPList.Clear();

        FtpConfigList.Columns.Add("Name", System.Type.GetType("System.String"));
        FtpConfigList.Columns.Add("Path", System.Type.GetType("System.String"));

        ISPList.Columns.Add("Name", System.Type.GetType("System.String"));
        ISPList.Columns.Add("URL", System.Type.GetType("System.String"));
        ISPList.Columns.Add("Port", System.Type.GetType("System.String"));
        ISPList.Columns.Add("Number", System.Type.GetType("System.String"));
        ISPList.Columns.Add("State", System.Type.GetType("System.String"));

        s_List_UpdateFtp3.Clear();
        s_List_UpdateFtp2.Clear();
        s_List_UpdateFtp.Clear();
        s_UpdateFtp4 = null;

        s_List_Update3.Clear();
        s_List_Update2.Clear();
        s_List_Update.Clear();
        s_Update4 = null;

        SelectISPList.Columns.Add("Idx", System.Type.GetType("System.String"));
    }



    /// <summary>
    /// Runs the kind 1 preparation in order: an optional forced wipe of the record, server
    /// selection, fetch of the server manifest, load of the local record, then building the
    /// worklist.
    /// </summary>
    public bool Init(bool iForceUpdate = false)
    {
        if (iForceUpdate)
        {
            // With update2.dat gone, ReadUpdate2List recreates it empty and loads no entries, and
            // iForceUpdate also makes CompareUpdateFile queue every manifest entry regardless of
            // the record.
            FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + Update2_FilePath);
            if (File.Exists(tmpFileInfo.FullName))
            {
                File.Delete(tmpFileInfo.FullName);
            }
        }

        // Has to precede ReadUpdate3List, which downloads from ISP_URL and needs it set.
        InitISP();

        ReadUpdate3List();
        ReadUpdate2List();
        CompareUpdateFile(iForceUpdate);

        return true;
    }


    /// <summary>
    /// Loads the server table, reads the saved index (0 when ISP1.dat is missing or holds no row),
    /// applies it through ChangeISP and returns that index, not the row ChangeISP may fall back to.
    /// </summary>
    public int InitISP()
    {
        ReadISPList();
        int tmpSelectIdx = ReadSelectISPFromISP1DAT();

        ChangeISP(tmpSelectIdx);
        return tmpSelectIdx;
    }

    /// <summary>
    /// An index past the last row falls back to row 0. For example, with three rows an index of 2
    /// picks row 2, while an index of 5 picks row 0.
    /// </summary>
    public void ChangeISP(int iSelectISPIdx)
    {
        if (iSelectISPIdx <= ISPList.Rows.Count - 1)
        {
            ISP_URL = Convert.ToString(ISPList.Rows[iSelectISPIdx]["URL"]);
        }
        else
        {
            ISP_URL = Convert.ToString(ISPList.Rows[0]["URL"]);
        }
    }

    /// <summary>
    /// Probes the selected server by requesting the kind 0 manifest with a 5-second timeout, and
    /// returns true only for an HTTP 200 response. A WebException is shown in a message box and
    /// logged, and any failure leaves the result false.
    /// </summary>
    public bool TryConnectISP()
    {
        bool tmpRet = false;

        // ServicePointManager is process-wide, so this setting applies to every later request in
        // the program, not just this one.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

        HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(ISP_URL + UpdateFtp3_FilePath + "?" + DateTime.Now.ToOADate().ToString());

        Request.UserAgent = "Mozilla / 5.0(Windows NT 10.0; Win64; x64; rv: 74.0) Gecko / 20100101 Firefox / 74.0";

        HttpWebResponse Response = null;
        try
        {
            Request.Credentials = CredentialCache.DefaultCredentials;
            Request.Timeout = 5000;
            Response = (HttpWebResponse)Request.GetResponse();

            tmpRet = Response.StatusCode == HttpStatusCode.OK;

            Console.WriteLine(Response.Server);

            Response.Close();
        }
        catch (WebException e)
        {
            Console.WriteLine("A WebException has been caught.");
            Console.WriteLine(e.ToString());
            MessageBox.Show(e.ToString());
            WebExceptionStatus status = e.Status;
            if (status == WebExceptionStatus.ProtocolError)
            {
                Console.Write("The server returned protocol error ");
                // For a protocol error the exception carries the server's HTTP response, which is
                // where the status code and description are read from.
                HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
                Console.WriteLine((int)httpResponse.StatusCode + " - "
                   + httpResponse.StatusCode);
                Console.WriteLine("Status Description : {0}",
                ((HttpWebResponse)e.Response).StatusDescription);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);

            tmpRet = false;
        }


        return tmpRet;
    }

    /// <summary>
    /// This is the kind 0 counterpart of Init without server selection. A failed manifest fetch
    /// here only shows a message and does not close the program.
    /// </summary>
    public void InitFtpDownload()
    {
        ReadUpdate3FtpList();
        ReadUpdateFtp2List();
        CompareUpdateFtpFile();
    }
    /// <summary>
    /// Downloads every kind 0 worklist entry and persists the record after each success. The return
    /// value only says whether the worklist had entries, not whether they all succeeded.
    /// </summary>
    public bool DoUpdateFtpAll(BackgroundWorker iWorker)
    {
        bool ret = false;

        CurrentState tmpState = new CurrentState();

        for (int i = 0; i < s_List_UpdateFtp.Count; i++)
        {
            LoadFileErrorCode tmpRet = FileDownload(0, s_List_UpdateFtp[i], s_UpdateFtp4, ref tmpState, iWorker);
            // Codes ordered above NO_VAILD_CONTENT count as non-fatal and only OK persists the
            // record. Codes at or below it show a message and close the program.
            if (tmpRet > LoadFileErrorCode.NO_VAILD_CONTENT)
            {
                if (tmpRet == LoadFileErrorCode.OK)
                {
                    // Rewriting the whole updateFtp2.dat after each file means an interrupted run
                    // keeps credit for the files already finished when CompareUpdateFtpFile runs
                    // next time.
                    WriteDownloadFileInfoToUpdate2DAT(0);
                }
            }
            else
            {
                MessageMgr.ShowMessage((ErrorCode)tmpRet, s_List_UpdateFtp[i].m_Name);
                ProgramMgr.Close();
            }
        }

        ret = s_List_UpdateFtp.Count > 0;

        // After the loop the position file has nothing left to describe, so it is removed.
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + UpdateFtp4_FilePath);
        if (File.Exists(tmpFileInfo.FullName))
        {
            File.Delete(tmpFileInfo.FullName);
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();

        return ret;
    }

    /// <summary>
    /// Fetches the updater through the single-file overload: the local path is
    /// ProgramMgr.GameUpdater_FileName and the remote name is its file-name part. It returns true
    /// only on OK, and fatal codes close the program.
    /// </summary>
    public bool TryDownLoadGameUpdater()
    {
        bool ret = false;
        string tmpUpdaterFileName = ProgramMgr.GameUpdater_FileName;

        LoadFileErrorCode tmpRet = FileDownload(tmpUpdaterFileName, Path.GetFileName(tmpUpdaterFileName), true);
        if (tmpRet > LoadFileErrorCode.NO_VAILD_CONTENT)
        {
            if (tmpRet == LoadFileErrorCode.OK)
            {
                ret = true;
            }
        }
        else
        {
            MessageMgr.ShowMessage((ErrorCode)tmpRet, tmpUpdaterFileName);
            ProgramMgr.Close();
        }

        return ret;
    }

    public DataTable GetISPList()
    {
        return ISPList;
    }

    /// <summary>
    /// Reads the whole contract file as bytes, parses them with ReadTextDataArray and returns the
    /// text of the first record. It returns an empty string when the file holds no records, and
    /// closes the program when the file is missing.
    /// </summary>
    public string LoadContract()
    {
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + Contract_FilePath);
        string tmpStr = "";
        if (File.Exists(tmpFileInfo.FullName) == true)
        {
            using (FileStream tmpFS = new FileStream(ProgramMgr.AppPath + Contract_FilePath, FileMode.Open))
            {
                byte[] buffer = new byte[tmpFS.Length];
                tmpFS.Read(buffer, 0, (int)tmpFS.Length);


                RTextData[] iStringArray = ReadTextDataArray(buffer);

                if (iStringArray.Length != 0)
                {
                    tmpStr = iStringArray[0].str;
                }
            }
        }
        else
        {
            MessageMgr.ShowMessage(ErrorCode.NO_FILE, tmpFileInfo.FullName);
            ProgramMgr.Close();
        }

        return tmpStr;
    }

    public string GetBulletinPath()
    {
        return ProgramMgr.AppPath + Bulletin_FilePath;
    }

    /// <summary>
    /// Downloads every kind 1 worklist entry, unpacks .gz entries and persists the record after
    /// each success. It ends with a 100 percent report and removes update4.dat.
    /// </summary>
    public void DoUpdateAll(BackgroundWorker iWorker, ref PictureBox iProgressBarImg, bool iIsContinue = false)
    {
        CurrentState tmpState = new CurrentState();
        BgWorkerReportProgress(iWorker, 0, tmpState, THREADSLEEPTIME);

        for (int i = 0; i < s_List_Update.Count; i++)
        {
            tmpState.m_FileName = s_List_Update[i].m_Name;
            // Overall percent at the start of each file, for example 4 files with i = 2 gives
            // 2/4*100 = 50. FileDownload then overwrites m_CurPercent with the per-file percent.
            tmpState.m_CurPercent = (int)(((float)i / (float)s_List_Update.Count) * 100.0f);
            tmpState.m_Decompress_TotalCount = 0;
            tmpState.m_Decompress_CurCount = 0;
            tmpState.m_Decompress_FileName = "";
            BgWorkerReportProgress(iWorker, tmpState.m_CurPercent, tmpState, THREADSLEEPTIME);

            // Kind 1 selects update2.dat for the record and update4.dat for the position file.
            LoadFileErrorCode tmpRet = FileDownload(1, s_List_Update[i], s_Update4, ref tmpState, iWorker);
            if (tmpRet > LoadFileErrorCode.NO_VAILD_CONTENT)
            {
                if (tmpRet == LoadFileErrorCode.OK)
                {
                    // A downloaded pack is unpacked under AppPath before it is recorded.
                    if (s_List_Update[i].m_Name.EndsWith(".gz"))
                    {
                        // Manifest names start with a backslash, so it is trimmed before being
                        // appended to AppPath. The same path form is what FileDownload wrote to.
                        DecompressFile(new FileInfo(ProgramMgr.AppPath + s_List_Update[i].m_Name.TrimStart('\\')), ref tmpState, iWorker, ref iProgressBarImg);
                    }

                    // FileDownload already patched s_List_Update2 in memory, and writing it only
                    // after unpacking means a failed unpack never records the pack as installed.
                    WriteDownloadFileInfoToUpdate2DAT(1);
                }
            }
            else
            {
                MessageMgr.ShowMessage((ErrorCode)tmpRet, s_List_Update[i].m_Name);
                ProgramMgr.Close();
            }
        }

        BgWorkerReportProgress(iWorker, 100, tmpState, THREADSLEEPTIME);

        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + Update4_FilePath);
        if (File.Exists(tmpFileInfo.FullName))
        {
            File.Delete(tmpFileInfo.FullName);
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    static void WriteLog(string logMsg)
    {
        string fileName = "error.txt";
        File.AppendAllText(ProgramMgr.AppPath + "\\" + fileName, logMsg + "\n\r");
    }

    /// <summary>
    /// Checks only that the configured executable exists under AppPath.
    /// </summary>
    public bool CheckIsCanRunGame()
    {
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + Game_FilePath);
        if (File.Exists(tmpFileInfo.FullName) == false)
        {
            return false;
        }

        return true;
    }

    public void RunGame()
    {
        ProgramMgr.RunProcess(ProgramMgr.AppPath + Game_FilePath, true);
    }

    /// <summary>
    /// Overwrites ISP1.dat with a single line holding the index, which is the one-field shape that
    /// ReadSelectISPFromISP1DAT parses back into the Idx column.
    /// </summary>
    public void WriteSelectISP2ISP1DAT(int iSelectIdx)
    {
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + SelectISP_FilePath);

        using (StreamWriter sw = new StreamWriter(tmpFileInfo.FullName, false))
        {
            sw.WriteLine(iSelectIdx.ToString());
            sw.Close();
        }
    }

    /// <summary>
    /// Returns 0 when the file is missing, empty or has no one-field line. Otherwise it parses the
    /// first such line as an integer.
    /// </summary>
    private int ReadSelectISPFromISP1DAT()
    {
        int tmpRet = 0;
        LoadFileErrorCode tmpErrorCode = LocalFileToMakeDataTable(SelectISP_FilePath, ref SelectISPList);
        if (tmpErrorCode == LoadFileErrorCode.OK && SelectISPList.Rows.Count > 0)
        {
            tmpRet = int.Parse(SelectISPList.Rows[0]["Idx"].ToString());
        }

        return tmpRet;
    }

    public void SetGame_FilePath()
    {
        Game_FilePath = "\\HEM_TH.exe";
    }

    /// <summary>
    /// Reads FtpConfig.ini up to a line reading exactly end. Missing or empty content is fatal, and
    /// at least four valid rows must be present because rows 0 to 3 are read by position.
    /// </summary>
    public void ReadFtpConfigList()
    {
        LoadFileErrorCode tmpRet = LocalFileToMakeDataTable(FtpConfig_FilePath, ref FtpConfigList, "end");
        if (tmpRet <= LoadFileErrorCode.NO_VAILD_CONTENT)
        {
            MessageMgr.ShowMessage((ErrorCode)tmpRet, FtpConfig_FilePath);
            ProgramMgr.Close();
        }

        // ItemArray[1] is the Path column, meaning the second field on each config line.
        ProgramMgr.OfficialURL = FtpConfigList.Rows[0].ItemArray[1].ToString();
        ProgramMgr.AccountURL = FtpConfigList.Rows[1].ItemArray[1].ToString();
        Game_FilePath = "\\" + FtpConfigList.Rows[2].ItemArray[1].ToString();
        Contract_FilePath = "\\" + FtpConfigList.Rows[3].ItemArray[1].ToString();
    }

    /// <summary>
    /// The server table is required, so a missing file or one with no five-field line shows a
    /// message and closes the program.
    /// </summary>
    private void ReadISPList()
    {
        LoadFileErrorCode tmpRet = LocalFileToMakeDataTable(ISP_FilePath, ref ISPList, "end");
        if (tmpRet <= LoadFileErrorCode.NO_VAILD_CONTENT)
        {
            MessageMgr.ShowMessage((ErrorCode)tmpRet, ISP_FilePath);
            ProgramMgr.Close();
        }
    }

    /// <summary>
    /// Unlike ReadUpdate3List, a failure here only shows a message.
    /// </summary>
    private void ReadUpdate3FtpList()
    {
        LoadFileErrorCode tmpRet = DownloadFileToMakeDataList(UpdateFtp3_FilePath, ref s_List_UpdateFtp3);
        if (tmpRet <= LoadFileErrorCode.NO_VAILD_CONTENT)
        {
            MessageMgr.ShowMessage((ErrorCode)tmpRet, UpdateFtp3_FilePath);
        }
    }

    private void ReadUpdateFtp2List()
    {
        // Create-if-missing means a first run gets an empty file and an empty record, so NO_FILE
        // appears only when the file cannot be created.
        LoadFileErrorCode tmpRet = LocalFileToMakeUpdateDataList(UpdateFtp2_FilePath, ref s_List_UpdateFtp2, null, true);
        if (tmpRet == LoadFileErrorCode.NO_FILE)
        {
            MessageMgr.ShowMessage(ErrorCode.NO_FILE, UpdateFtp2_FilePath);
        }
    }

    /// <summary>
    /// Queues every manifest entry whose name is absent from the record or whose MD5 or length
    /// differs from it. ISP0.DAT, server.ini and myfiles.txt are always queued, even when the
    /// manifest lacks them.
    /// </summary>
    private void CompareUpdateFtpFile()
    {
        s_List_UpdateFtp.Clear();

        // The manifest can be null after a ref assignment from a JSON null body, and then only the
        // three fixed entries below are queued.
        if (s_List_UpdateFtp3 == null)
        {
            return;
        }

        for (int i = 0; i < s_List_UpdateFtp3.Count; i++)
        {
            UpdateFileInfo tmpFtp3DataInfo = s_List_UpdateFtp3[i];

            //update2.dat의 목록이 없는 경우 다운로드
            if (s_List_UpdateFtp2.Count == 0)
            {
                s_List_UpdateFtp.Add(tmpFtp3DataInfo);
            }
            else
            {
                bool allCheck = false;
                // The search stops at the first record entry with the same name. When no name
                // matches, allCheck stays false and the entry is queued.
                for (int j = 0; j < s_List_UpdateFtp2.Count; j++)
                {
                    if (tmpFtp3DataInfo.m_Name == s_List_UpdateFtp2[j].m_Name)
                    {
                        // These three names never count as up to date, so they are downloaded on
                        // every run.
                        if (tmpFtp3DataInfo.m_Name == "\\ISP0.DAT" || tmpFtp3DataInfo.m_Name == "\\HyData\\server.ini" || tmpFtp3DataInfo.m_Name == "\\HyData\\myfiles.txt")
                        {
                            allCheck = false;
                            break;
                        }
                        else
                        {
                            // A mismatch leaves allCheck false. For example, a record length of
                            // 1000 against a manifest length of 1024 queues the file again.
                            if (tmpFtp3DataInfo.m_MD5 != s_List_UpdateFtp2[j].m_MD5 || tmpFtp3DataInfo.m_Length != s_List_UpdateFtp2[j].m_Length)
                            {
                                break;
                            }

                            allCheck = true;
                            break;
                        }
                    }
                }

                if (!allCheck)
                {
                    s_List_UpdateFtp.Add(tmpFtp3DataInfo);
                }
            }
        }

        // FindIndex keeps each fixed name from being queued twice. The added entries carry an
        // empty MD5 and length 0, which FileDownload tolerates because it skips the length check
        // for these names.
        if (s_List_UpdateFtp.FindIndex(l => l.m_Name == "\\ISP0.DAT") == -1)
        {
            UpdateFileInfo tmp = new UpdateFileInfo("\\ISP0.DAT", "", 0);
            s_List_UpdateFtp.Add(tmp);
        }

        if (s_List_UpdateFtp.FindIndex(l => l.m_Name == "\\HyData\\server.ini") == -1)
        {
            UpdateFileInfo tmp = new UpdateFileInfo("\\HyData\\server.ini", "", 0);
            s_List_UpdateFtp.Add(tmp);
        }

        if (s_List_UpdateFtp.FindIndex(l => l.m_Name == "\\HyData\\myfiles.txt") == -1)
        {
            UpdateFileInfo tmp = new UpdateFileInfo("\\HyData\\myfiles.txt", "", 0);
            s_List_UpdateFtp.Add(tmp);
        }
    }

    /// <summary>
    /// The kind 1 manifest is required, so any failure shows a message and closes the program. An
    /// empty list is still accepted as nothing to update.
    /// </summary>
    private void ReadUpdate3List()
    {
        LoadFileErrorCode tmpRet = DownloadFileToMakeDataList(Update3_FilePath, ref s_List_Update3);
        if (tmpRet <= LoadFileErrorCode.NO_VAILD_CONTENT)
        {
            MessageMgr.ShowMessage((ErrorCode)tmpRet, Update3_FilePath);
            ProgramMgr.Close();
        }
    }

    /// <summary>
    /// Same create-if-missing rule as ReadUpdateFtp2List, applied to update2.dat.
    /// </summary>
    private void ReadUpdate2List()
    {
        LoadFileErrorCode tmpRet = LocalFileToMakeUpdateDataList(Update2_FilePath, ref s_List_Update2, null, true);
        if (tmpRet == LoadFileErrorCode.NO_FILE)
        {
            MessageMgr.ShowMessage(ErrorCode.NO_FILE, Update2_FilePath);
        }
    }

    /// <summary>
    /// Builds the kind 1 worklist the same way as CompareUpdateFtpFile but without the fixed names.
    /// For example, with a manifest of A (MD5 x, 10 bytes) and B, and a record of A (x, 10), only B
    /// is queued. With iForceUpdate set, both are queued.
    /// </summary>
    private void CompareUpdateFile(bool iForceUpdate)
    {
        s_List_Update.Clear();

        if (s_List_Update3 == null)
        {
            return;
        }

        for (int i = 0; i < s_List_Update3.Count; i++)
        {
            UpdateFileInfo tmpUpdate3DataInfo = s_List_Update3[i];

            // update2.dat의 목록이 없는 경우 다운로드
            if (s_List_Update2.Count == 0 | iForceUpdate)
            {
                s_List_Update.Add(tmpUpdate3DataInfo);
            }
            else
            {
                bool allCheck = false;
                for (int j = 0; j < s_List_Update2.Count; j++)
                {
                    if (tmpUpdate3DataInfo.m_Name == s_List_Update2[j].m_Name)
                    {
                        if (tmpUpdate3DataInfo.m_MD5 != s_List_Update2[j].m_MD5 || tmpUpdate3DataInfo.m_Length != s_List_Update2[j].m_Length)
                        {
                            break;
                        }

                        allCheck = true;
                        break;
                    }
                }

                if (!allCheck)
                {
                    s_List_Update.Add(tmpUpdate3DataInfo);
                }
            }
        }
    }

    /// <summary>
    /// Downloads one manifest entry. The steps are: check the target stays under AppPath, create
    /// its directory, read the whole body into memory with progress reports, check the size, write
    /// to a Temp-prefixed file while recording the position, copy over the real file, then patch
    /// the in-memory record. The returned codes are NO_VAILD_CONTENT for an outside path or a wrong
    /// size, NO_FILE for a 404 or WebException, NO_CONTENT for an empty body or any other
    /// exception, and OK.
    /// </summary>
    private LoadFileErrorCode FileDownload(byte iKind, UpdateFileInfo iDataInfo, ContinueFileInfo iContinueDataInfo, ref CurrentState iState, BackgroundWorker iWorker, bool iDeleteBeforeCreate = false)
    {
        string sDestFile = iDataInfo.m_Name;
        string sDestFileLength = iDataInfo.m_Length.ToString();

        // Resetting the throttle clock here keeps the time spent between files from counting
        // toward the first progress report of this file.
        m_PreDateTime = DateTime.Now;

        // GetFullPath collapses .. segments before the prefix test, so a name that climbs above
        // AppPath is refused before anything is created.
        if (!IsInsideAppPath(ProgramMgr.AppPath + sDestFile.TrimStart('\\')))
        {
            return LoadFileErrorCode.NO_VAILD_CONTENT;
        }

        if (sDestFile != "")
        {
            string sDestPath = Path.GetDirectoryName(ProgramMgr.AppPath + sDestFile.TrimStart('\\'));

            if (sDestPath != "")
            {
                if (!Directory.Exists(sDestPath))
                {
                    Directory.CreateDirectory(sDestPath);
                }
            }
        }

        string sDestLocalFile = ProgramMgr.AppPath + sDestFile.TrimStart('\\');


        // The download goes to this file first, so a failed one leaves the old copy as it was.
        string sDestTempLocalFile = Path.Combine(Path.GetDirectoryName(sDestLocalFile), "Temp" + Path.GetFileName(sDestFile));

        try
        {
            // This removes the current copy before the download starts, so a failure then leaves
            // no file at all. Both callers shown pass false.
            if (iDeleteBeforeCreate && File.Exists(sDestLocalFile))
            {
                File.Delete(sDestLocalFile);
            }

            using (FileStream fileStream = new FileStream(sDestTempLocalFile, FileMode.Create, FileAccess.Write))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // The manifest name is appended with its leading backslash as it stands.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ISP_URL + sDestFile + "?" + DateTime.Now.ToOADate().ToString());
                request.UserAgent = "Mozilla / 5.0(Windows NT 10.0; Win64; x64; rv: 74.0) Gecko / 20100101 Firefox / 74.0";

                request.Credentials = CredentialCache.DefaultCredentials;

                HttpWebResponse response = null;

                try
                {
                    response = (HttpWebResponse)request.GetResponse();

                    // GetResponse throws WebException for error statuses, so a 404 normally
                    // arrives through the catch below. Both routes return NO_FILE.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        fileStream.Close();
                        response.Close();
                        return LoadFileErrorCode.NO_FILE;
                    }
                }
                catch (WebException e)
                {
                    MessageBox.Show(e.ToString());
                    fileStream.Close();

                    if (response != null)
                    {
                        response.Close();
                    }


                    return LoadFileErrorCode.NO_FILE;
                }

                using (Stream responseStream = response.GetResponseStream())
                {
                    // A missing Content-Length is reported as -1, which makes this conversion
                    // throw. The outer handler then returns NO_CONTENT.
                    UInt64 nFileSize = Convert.ToUInt64(response.ContentLength);

                    // The body is buffered whole in memory with the announced length as capacity.
                    // A length beyond Int32 throws here and also ends as NO_CONTENT.
                    using (MemoryStream Container = new MemoryStream(Convert.ToInt32(nFileSize)))
                    {
                        int readCount = 0;
                        //메모리에 저장
                        iState.m_CurSize = (UInt64)readCount;
                        iState.m_Totalsize = nFileSize;
                        do
                        {
                            // In the first phase the percent follows bytes received. For example,
                            // 8192 of 16384 bytes gives 50.
                            readCount = responseStream.Read(buffer, 0, buffer.Length);
                            if (readCount > 0)
                            {
                                Container.Write(buffer, 0, readCount);
                            }

                            if (iState.m_State != ShowMessage.DOWNLOADING_FILE)
                            {
                                iState.m_State = ShowMessage.DOWNLOADING_FILE;
                            }

                            iState.m_CurSize += (UInt64)readCount;
                            float nCurSize_f = (float)iState.m_CurSize;
                            float nTotalSize_f = (float)iState.m_Totalsize;
                            iState.m_CurPercent = (int)((nCurSize_f / nTotalSize_f) * 100.0f);

                            if (iWorker != null)
                                BgWorkerReportProgress(iWorker, iState.m_CurPercent, iState, THREADSLEEPTIME_DOWNLOAD);
                        }
                        while (readCount > 0);

                        Container.Seek(0, SeekOrigin.Begin);

                        // Both checks run only after the full body is buffered. The size test
                        // compares decimal strings of the announced length and the manifest
                        // length, and the three fixed config names are exempt.
                        if (nFileSize == 0)
                        {
                            fileStream.Close();

                            response.Close();
                            return LoadFileErrorCode.NO_CONTENT;
                        }
                        else if (nFileSize.ToString() != sDestFileLength && (iDataInfo.m_Name != "\\ISP0.DAT" && iDataInfo.m_Name != "\\HyData\\server.ini" && iDataInfo.m_Name != "\\HyData\\myfiles.txt"))
                        {
                            fileStream.Close();

                            response.Close();
                            return LoadFileErrorCode.NO_VAILD_CONTENT;
                        }

                        int containerReadSize = 0;
                        int containerTotalReadSize = 0;
                        if ((int)nFileSize > 0)
                        {
                            do
                            {
                                // In the second phase the percent follows bytes written from the
                                // buffer to the Temp file.
                                containerReadSize = Container.Read(buffer, 0, buffer.Length);

                                containerTotalReadSize += containerReadSize;

                                fileStream.Write(buffer, 0, containerReadSize);

                                // The position file is rewritten after every chunk with the
                                // cumulative byte count. The final zero-byte read writes it once
                                // more with the same total.
                                WriteDownloadFileToUpdateFtp4DAT(iKind, iDataInfo, containerTotalReadSize);

                                //State FLAG
                                if (iState.m_State != ShowMessage.WRITING_FILE)
                                {
                                    iState.m_State = ShowMessage.WRITING_FILE;
                                }

                                iState.m_CurSize = (UInt64)containerTotalReadSize;
                                iState.m_Totalsize = nFileSize;

                                float nCurSize_f = (float)iState.m_CurSize;
                                float nTotalSize_f = (float)iState.m_Totalsize;
                                iState.m_CurPercent = (int)((nCurSize_f / nTotalSize_f) * 100.0f);

                                if (iWorker != null)
                                    BgWorkerReportProgress(iWorker, iState.m_CurPercent, iState, THREADSLEEPTIME_DOWNLOAD);
                            }
                            while (containerReadSize > 0);

                        }
                        else
                        {
                            iState.m_CurSize = nFileSize;
                            iState.m_Totalsize = nFileSize;
                        }

                        Container.Close();
                    }

                    responseStream.Close();
                }

                response.Close();
                fileStream.Close();
            }

            // The destination is replaced only after the whole body is on disk. The overwrite flag
            // lets the copy replace an existing file.
            File.Copy(sDestTempLocalFile, sDestLocalFile, true);
            // Only the in-memory record changes here. Callers write it to disk through
            // WriteDownloadFileInfoToUpdate2DAT.
            UpdateDownloadFileInfoToUpdate2DAT(iDataInfo, iKind);

            return LoadFileErrorCode.OK;
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
            return LoadFileErrorCode.NO_CONTENT;
        }
        finally
        {
            // This runs on every return path, including the early ones, so the Temp file never
            // outlives the call. File.Delete does nothing when the file is absent.
            File.Delete(sDestTempLocalFile);
        }
    }

    /// <summary>
    /// 환경파일들의 다운로드 후 읽기공간에 저장
    /// </summary>
    /// <param name="iPath"></param>
    /// <param name="iName"></param>
    /// <returns></returns>
    private LoadFileErrorCode FileDownload(string iPath, string iName, bool iDeleteBeforeCreate = false)
    {
        // Single-file download without a manifest entry: iPath is the local path relative to
        // AppPath and iName is the remote name after ISP_URL. There is no size check, no progress
        // report, no position file and no record update.
        string sDestFile = iPath;
        string sParentPath = iName;

        if (String.Compare(sDestFile, sParentPath) != 0)
        {
            string sDestPath = Path.GetDirectoryName(sDestFile);

            if (sDestPath != "")
            {
                if (!Directory.Exists(sDestPath))
                {
                    Directory.CreateDirectory(sDestPath);
                }
            }
        }

        // Path.Combine returns iPath alone when it is rooted, so a rooted path bypasses AppPath.
        string sDestLocalFile = Path.Combine(ProgramMgr.AppPath, sDestFile);
        // The download goes to this file first, so a failed one leaves the old copy as it was.
        string sDestTempLocalFile = Path.Combine(Path.GetDirectoryName(sDestLocalFile), "Temp" + Path.GetFileName(sDestFile));

        try
        {
            using (FileStream fileStream = new FileStream(sDestTempLocalFile, FileMode.Create, FileAccess.Write))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ISP_URL + sParentPath + "?" + DateTime.Now.ToOADate().ToString());
                request.UserAgent = "Mozilla / 5.0(Windows NT 10.0; Win64; x64; rv: 74.0) Gecko / 20100101 Firefox / 74.0";

                request.Credentials = CredentialCache.DefaultCredentials;

                HttpWebResponse response = null;

                try
                {
                    response = (HttpWebResponse)request.GetResponse();

                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        fileStream.Close();
                        response.Close();
                        return LoadFileErrorCode.NO_FILE;
                    }
                }
                catch (WebException e)
                {
                    MessageBox.Show(e.ToString());
                    fileStream.Close();

                    if (response != null)
                    {
                        response.Close();
                    }


                    return LoadFileErrorCode.NO_FILE;
                }

                using (Stream responseStream = response.GetResponseStream())
                {
                    UInt64 nFileSize = Convert.ToUInt64(response.ContentLength);

                    using (MemoryStream Container = new MemoryStream(Convert.ToInt32(nFileSize)))
                    {
                        int readCount = 0;
                        do
                        {
                            readCount = responseStream.Read(buffer, 0, buffer.Length);
                            if (readCount > 0)
                            {
                                Container.Write(buffer, 0, readCount);
                            }
                        }
                        while (readCount > 0);

                        Container.Seek(0, SeekOrigin.Begin);

                        if (nFileSize == 0)
                        {
                            fileStream.Close();

                            response.Close();
                            return LoadFileErrorCode.NO_CONTENT;
                        }

                        int containerReadSize = 0;
                        int containerTotalReadSize = 0;

                        if ((int)nFileSize > 0)
                        {
                            do
                            {
                                containerReadSize = Container.Read(buffer, 0, buffer.Length);

                                containerTotalReadSize += containerReadSize;

                                fileStream.Write(buffer, 0, containerReadSize);

                            }
                            while (containerReadSize > 0);
                        }

                        Container.Close();
                    }

                    responseStream.Close();
                }

                response.Close();
                fileStream.Close();
            }

            // Unlike the manifest overload, the old copy is removed only after the new body has
            // been fully written to the Temp file.
            if (iDeleteBeforeCreate && File.Exists(sDestLocalFile))
            {
                File.Delete(sDestLocalFile);
            }

            File.Copy(sDestTempLocalFile, sDestLocalFile, true);

            return LoadFileErrorCode.OK;
        }
        catch
        {
            return LoadFileErrorCode.NO_CONTENT;
        }
        finally
        {
            File.Delete(sDestTempLocalFile);
        }
    }

    /// <summary>
    /// Fetches a JSON list from the server and assigns it to the caller's list through ref. An
    /// empty or null result is an error except for the two manifests, where it means there is
    /// nothing to update.
    /// </summary>
    private LoadFileErrorCode DownloadFileToMakeDataList(string iFilePath, ref List<UpdateFileInfo> iDataList, string iEndStr = null)
    {
        iDataList.Clear();

        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ISP_URL + iFilePath + "?" + DateTime.Now.ToOADate().ToString());
        request.UserAgent = "Mozilla / 5.0(Windows NT 10.0; Win64; x64; rv: 74.0) Gecko / 20100101 Firefox / 74.0";
        request.Credentials = CredentialCache.DefaultCredentials;

        HttpWebResponse response = null;


        try
        {
            response = (HttpWebResponse)request.GetResponse();

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                response.Close();
                return LoadFileErrorCode.NO_FILE;
            }
        }
        catch (WebException e)
        {
            MessageBox.Show(e.ToString());
            return LoadFileErrorCode.NO_FILE;
        }

        using (Stream responseStream = response.GetResponseStream())
        {
            using (MemoryStream Container = new MemoryStream(Convert.ToInt32(response.ContentLength)))
            {
                int readCount = 0;
                do
                {
                    readCount = responseStream.Read(buffer, 0, buffer.Length);
                    if (readCount > 0)
                    {
                        Container.Write(buffer, 0, readCount);
                    }
                }
                while (readCount > 0);

                Container.Seek(0, SeekOrigin.Begin);

                using (StreamReader fileStreamReader = new StreamReader(Container, Encoding.GetEncoding("UTF-8")))
                {
                    string tmpData = fileStreamReader.ReadToEnd();

                    if (tmpData == null)
                    {
                        response.Close();
                        return LoadFileErrorCode.NO_CONTENT;
                    }

                    try
                    {
                        // This replaces the list object itself, so the static field passed by ref
                        // now refers to the new list, or to null for a JSON null body.
                        iDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UpdateFileInfo>>(tmpData);
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());

                        return LoadFileErrorCode.NO_VAILD_CONTENT;
                    }

                    fileStreamReader.Close();
                }

                Container.Close();
            }

            responseStream.Close();
        }

        response.Close();


        // For example, an empty array from update3.dat returns OK with nothing queued, while the
        // same body for any other file returns NO_VAILD_CONTENT.
        if ((iDataList == null) || (iDataList != null && iDataList.Count == 0))
        {
            if (iFilePath != Update3_FilePath && iFilePath != UpdateFtp3_FilePath)
            {
                return LoadFileErrorCode.NO_VAILD_CONTENT;
            }
        }

        return LoadFileErrorCode.OK;
    }

    /// <summary>
    /// Reads one JSON object of position information from a local file, optionally creating the
    /// file empty first. A null result is reported as NO_CONTENT and a parse error as
    /// NO_VAILD_CONTENT.
    /// </summary>
    private LoadFileErrorCode LocalFileToMakeContinueDataList(string iFilePath, ref ContinueFileInfo iDataInfo, string iEndStr = null, bool iCreateWhenNotFind = false)
    {
        iDataInfo = null;
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + iFilePath);
        if (File.Exists(tmpFileInfo.FullName) == false)
        {
            if (iCreateWhenNotFind)
            {
                using (FileStream tmpFileStream = File.Create(tmpFileInfo.FullName))
                {
                    tmpFileStream.Close();
                    if (File.Exists(tmpFileInfo.FullName) == false)
                    {
                        return LoadFileErrorCode.NO_FILE;
                    }
                }
            }
            else
            {
                return LoadFileErrorCode.NO_FILE;
            }
        }

        using (FileStream tmpFileStream = tmpFileInfo.OpenRead())
        {
            using (StreamReader fileStreamReader = new StreamReader(tmpFileStream, Encoding.GetEncoding("UTF-8")))
            {
                string tmpData;
                tmpData = fileStreamReader.ReadToEnd();
                if (tmpData == null)
                {
                    return LoadFileErrorCode.NO_CONTENT;
                }

                try
                {
                    iDataInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ContinueFileInfo>(tmpData);
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());

                    return LoadFileErrorCode.NO_VAILD_CONTENT;
                }

                fileStreamReader.Close();
            }

            tmpFileStream.Close();
        }

        if (iDataInfo == null)
        {
            return LoadFileErrorCode.NO_CONTENT;
        }

        return LoadFileErrorCode.OK;
    }

    /// <summary>
    /// Reads a JSON list from a local file, optionally creating it empty first. An empty file skips
    /// parsing and a parse error is only logged, so both leave the cleared list and return
    /// NO_VAILD_CONTENT, which the callers treat as an empty record.
    /// </summary>
    private LoadFileErrorCode LocalFileToMakeUpdateDataList(string iFilePath, ref List<UpdateFileInfo> iDataList, string iEndStr = null, bool iCreateWhenNotFind = false)
    {
        iDataList.Clear();
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + iFilePath);
        if (File.Exists(tmpFileInfo.FullName) == false)
        {
            if (iCreateWhenNotFind)
            {
                using (FileStream tmpFileStream = File.Create(tmpFileInfo.FullName))
                {
                    tmpFileStream.Close();
                    if (File.Exists(tmpFileInfo.FullName) == false)
                    {
                        return LoadFileErrorCode.NO_FILE;
                    }
                }
            }
            else
            {
                return LoadFileErrorCode.NO_FILE;
            }
        }
       

        using (FileStream tmpFileStream = tmpFileInfo.OpenRead())
        {
            using (StreamReader fileStreamReader = new StreamReader(tmpFileStream, Encoding.GetEncoding("UTF-8")))
            {
                string tmpData;
                tmpData = fileStreamReader.ReadToEnd();
                if (tmpData == null)
                {
                    return LoadFileErrorCode.NO_CONTENT;
                }

                if (tmpData != "")
                {
                    try
                    {
                        iDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UpdateFileInfo>>(tmpData);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }

                fileStreamReader.Close();
            }

            tmpFileStream.Close();
        }

        if (iDataList.Count == 0)
        {
            return LoadFileErrorCode.NO_VAILD_CONTENT;
        }

        return LoadFileErrorCode.OK;
    }

    /// <summary>
    /// Fills a table from a text file one line per row. Reading stops at a line equal to iEndStr,
    /// or after TRYREADFILELINETIME lines that fail to parse. An empty file returns NO_CONTENT and
    /// a file with no valid row returns NO_VAILD_CONTENT.
    /// </summary>
    private LoadFileErrorCode LocalFileToMakeDataTable(string iFilePath, ref DataTable iDataList, string iEndStr = null, bool iCreateWhenNotFind = false)
    {
        iDataList.Rows.Clear();
        FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + iFilePath);
        if (File.Exists(tmpFileInfo.FullName) == false)
        {
            if (iCreateWhenNotFind)
            {
                using (FileStream tmpFileStream = File.Create(tmpFileInfo.FullName))
                {
                    tmpFileStream.Close();
                    if (File.Exists(tmpFileInfo.FullName) == false)
                    {
                        return LoadFileErrorCode.NO_FILE;
                    }
                }
            }
            else
            {
                return LoadFileErrorCode.NO_FILE;
            }
        }

        using (FileStream tmpFileStream = tmpFileInfo.OpenRead())
        {
            using (StreamReader fileStreamReader = new StreamReader(tmpFileStream, Encoding.GetEncoding("UTF-8")))
            {
                
                string tmpData = fileStreamReader.ReadLine();
                
                if (tmpData == null)
                {
                
                    return LoadFileErrorCode.NO_CONTENT;
                }

                int waitTime = 0;
                // With iEndStr null the loop ends at end of file, because ReadLine then returns
                // null. With end expected but missing, each null read counts as a failure, so the
                // loop breaks after three of them.
                while (tmpData != iEndStr)
                {
                    // Failures are counted across the whole file, not consecutively. For example,
                    // a file with three malformed header or comment lines stops reading at the
                    // third one, even if valid rows follow.
                    if (waitTime >= TRYREADFILELINETIME) break;

                    if (!ReadDataToDataTable(tmpData, ref iDataList))
                    {
                        tmpData = fileStreamReader.ReadLine();
                        waitTime++;
                    }
                    else
                    {
                        tmpData = fileStreamReader.ReadLine();
                    }
                }
          

                fileStreamReader.Close();
            }

            tmpFileStream.Close();
        }

        // Callers that require the table, ReadISPList and ReadFtpConfigList, close the program on
        // this code.
        if (iDataList.Rows.Count == 0)
        {
            return LoadFileErrorCode.NO_VAILD_CONTENT;
        }

        return LoadFileErrorCode.OK;
    }

    /// <summary>
    /// Loads updateFtp4.dat and searches the kind 0 worklist for an entry with the same name, MD5
    /// and length whose local file size equals the recorded position.
    /// </summary>
    private void CheckUpdateFtp4DAT()
    {
        LoadFileErrorCode tmpRet = LocalFileToMakeContinueDataList(UpdateFtp4_FilePath, ref s_UpdateFtp4);
        if (tmpRet == LoadFileErrorCode.OK)
        {
            if (s_UpdateFtp4 == null)
            {
                return;
            }

            for (int i = 0; i < s_List_UpdateFtp.Count; i++)
            {
                if (string.Equals(s_List_UpdateFtp[i].m_Name, s_UpdateFtp4.m_Name) &&
                    string.Equals(s_List_UpdateFtp[i].m_MD5, s_UpdateFtp4.m_MD5) &&
                    object.Equals(s_List_UpdateFtp[i].m_Length, s_UpdateFtp4.m_Length))
                {
                    //파일정보가 일치하면 파일 사이즈 체크
                    FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + s_UpdateFtp4.m_Name);
                    if (File.Exists(tmpFileInfo.FullName) && tmpFileInfo.Length == int.Parse(s_UpdateFtp4.m_CurrentSize.ToString()))
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Kind 1 counterpart that reads update4.dat and searches s_List_Update the same way.
    /// </summary>
    private void CheckUpdate4DAT()
    {
        LoadFileErrorCode tmpRet = LocalFileToMakeContinueDataList(Update4_FilePath, ref s_Update4);
        if (tmpRet == LoadFileErrorCode.OK)
        {
            if (s_Update4 == null)
            {
                return;
            }

            for (int i = 0; i < s_List_Update.Count; i++)
            {
                if (string.Equals(s_List_Update[i].m_Name, s_Update4.m_Name) &&
                    string.Equals(s_List_Update[i].m_MD5, s_Update4.m_MD5) &&
                    object.Equals(s_List_Update[i].m_Length, s_Update4.m_Length))
                {
                    //파일정보가 일치하면 파일 사이즈 체크
                    FileInfo tmpFileInfo = new FileInfo(ProgramMgr.AppPath + s_Update4.m_Name);
                    if (File.Exists(tmpFileInfo.FullName) && tmpFileInfo.Length == int.Parse(s_Update4.m_CurrentSize.ToString()))
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Merges one downloaded entry into the record chosen by kind. The first entry with the same
    /// name takes the new MD5 and length, later entries with that name are removed, and the
    /// manifest object itself is appended when no name matches. For example, a record of [A old, B,
    /// A] after downloading A becomes [A new, B].
    /// </summary>
    private void UpdateDownloadFileInfoToUpdate2DAT(UpdateFileInfo iDataInfo, byte iKind)
    {
        List<UpdateFileInfo> tmpList = new List<UpdateFileInfo>();
        if (iKind == 0)
        {
            tmpList = s_List_UpdateFtp2;
        }
        else if (iKind == 1)
        {
            tmpList = s_List_Update2;
        }

        bool bChanged = false;
        for (int i = 0; i < tmpList.Count; i++)
        {
            if (string.Equals(tmpList[i].m_Name, iDataInfo.m_Name))
            {
                if (bChanged == false)
                {
                    bChanged = true;
                }
                else
                {
                    // Stepping i back makes the loop examine the element that shifted into the
                    // removed slot.
                    tmpList.RemoveAt(i);
                    --i;
                    continue;
                }

                if (!string.Equals(tmpList[i].m_MD5, iDataInfo.m_MD5))
                {
                    tmpList[i].m_MD5 = iDataInfo.m_MD5;
                }

                if (!string.Equals(tmpList[i].m_Length.ToString(), iDataInfo.m_Length.ToString()))
                {
                    tmpList[i].m_Length = iDataInfo.m_Length;
                }
            }
        }

        if (bChanged == false)
        {
            tmpList.Add(iDataInfo);
        }
    }

    /// <summary>
    /// Serializes the whole record for the kind to updateFtp2.dat or update2.dat as indented JSON,
    /// replacing the previous content.
    /// </summary>
    private bool WriteDownloadFileInfoToUpdate2DAT(byte iKind)
    {
        List<UpdateFileInfo> tmpList = new List<UpdateFileInfo>();
        string tmpFilePath = "";

        if (iKind == 0)
        {
            tmpList = s_List_UpdateFtp2;
            tmpFilePath = ProgramMgr.AppPath + UpdateFtp2_FilePath;
        }
        else if (iKind == 1)
        {
            tmpList = s_List_Update2;
            tmpFilePath = ProgramMgr.AppPath + Update2_FilePath;
        }

        FileMgr.SaveJsonFile<List<UpdateFileInfo>>(tmpFilePath, tmpList, Newtonsoft.Json.Formatting.Indented);

        return true;
    }

    /// <summary>
    /// Overwrites the position file for the kind with the entry's name, MD5 and length plus the
    /// bytes written so far. Kind 0 writes updateFtp4.dat and kind 1 writes update4.dat.
    /// </summary>
    private bool WriteDownloadFileToUpdateFtp4DAT(byte iKind, UpdateFileInfo iDataInfo, long iCurSize)
    {
        string tmpFilePath = "";

        if (iKind == 0)
        {
            tmpFilePath = ProgramMgr.AppPath + UpdateFtp4_FilePath;
        }
        else if (iKind == 1)
        {
            tmpFilePath = ProgramMgr.AppPath + Update4_FilePath;
        }

        ContinueFileInfo tmpUpdate4Info = new ContinueFileInfo(iDataInfo.m_Name, iDataInfo.m_MD5, iDataInfo.m_Length, iCurSize);
        FileMgr.SaveJsonFile<ContinueFileInfo>(tmpFilePath, tmpUpdate4Info, Newtonsoft.Json.Formatting.Indented);

        return true;
    }

    /// <summary>
    /// Unpacks a .gz pack. It gunzips the pack to a file without the extension, reads an
    /// RSeekIndexAy index from the last bytes of that file, and writes each indexed byte range as a
    /// file under AppPath. Slot 0 of the index holds the entry count in its first field, and slots
    /// 1 to count each hold a start offset, an end offset and a file name.
    /// </summary>
    private static void DecompressFile(FileInfo iFileToDecompress, ref CurrentState iState, BackgroundWorker iWorker, ref PictureBox iProgressBarImg)
    {
        using (FileStream originalFileStream = iFileToDecompress.OpenRead())
        {
            //압축을 푼 파일 fullname
            string currentFileName = iFileToDecompress.FullName;
            // The extension is cut from the full name, so patch.bin.gz becomes patch.bin.
            string newFileName = currentFileName.Remove(currentFileName.Length - iFileToDecompress.Extension.Length);

            using (FileStream decompressedFileStream = File.Create(newFileName))
            {
                using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                {
                    decompressionStream.CopyTo(decompressedFileStream);

                    RSeekIndexAy indexAy = new RSeekIndexAy();
                    int Size = Marshal.SizeOf(typeof(RSeekIndexAy));
                    int fileSize = (int)decompressedFileStream.Length;
                    // The index sits at the very end of the unpacked file. For example, a
                    // 1000-byte pack with an index of Size bytes starts it at 1000 minus Size.
                    int begin = fileSize - Size;

                    Byte[] indexBytes = new Byte[Size];
                    decompressedFileStream.Seek(begin, SeekOrigin.Begin);
                    decompressedFileStream.Read(indexBytes, 0, Size);
                    // The bytes are pinned so that Marshal.PtrToStructure can read them in place
                    // as the struct's layout.
                    GCHandle handle = GCHandle.Alloc(indexBytes, GCHandleType.Pinned);
                    indexAy = (RSeekIndexAy)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(RSeekIndexAy));
                    handle.Free();

                    // The whole unpacked file is held in memory so that each entry can be written
                    // straight from its offset.
                    Byte[] decompressed = new Byte[(int)decompressedFileStream.Length];
                    decompressedFileStream.Position = 0;
                    decompressedFileStream.Read(decompressed, 0, (int)decompressedFileStream.Length);

                    iState.m_Decompress_TotalCount = indexAy.m[0].first;

                    for (int i = 1; i <= indexAy.m[0].first; i++)
                    {
                        // Each entry spans first up to endOver, exclusive. For example, first 0
                        // and endOver 300 writes 300 bytes.
                        int size = indexAy.m[i].endOver - indexAy.m[i].first;
                        string fileName = indexAy.m[i].fileName;

                        string fullPath = Path.Combine(ProgramMgr.AppPath, fileName);
                        // An entry whose name resolves outside AppPath is skipped without a file
                        // or a progress report.
                        if (!IsInsideAppPath(fullPath))
                            continue;
                        string fileDir = Path.GetDirectoryName(fullPath);
                        if (!Directory.Exists(fileDir))
                            Directory.CreateDirectory(fileDir);

                        // File.Create truncates an existing file, so each entry replaces any
                        // installed copy.
                        using (FileStream fs = File.Create(fullPath))
                        {
                            fs.Write(decompressed, indexAy.m[i].first, size);
                            fs.Close();
                        }

                        iState.m_Decompress_CurCount = i;
                        iState.m_Decompress_FileName = fileName;

                        float nCurCount_f = iState.m_Decompress_CurCount;
                        float nTotalCount_f = indexAy.m[0].first;

                        // For example, entry 3 of 12 reports 3/12*100 = 25.
                        iState.m_CurPercent = (int)((nCurCount_f / nTotalCount_f) * 100.0f);

                        BgWorkerReportProgress(iWorker, iState.m_CurPercent, iState, THREADSLEEPTIME_DOWNLOAD);
                    }

                    decompressionStream.Close();
                }

                // After this block both the unpacked pack and the .gz are deleted, so only the
                // extracted entries remain on disk.
                decompressedFileStream.Close();

                //압축푼 파일은 삭제
                File.Delete(newFileName);
            }

            //.gz 파일은 삭제
            File.Delete(iFileToDecompress.FullName);
        }
    }

    /// <summary>
    /// Resolves both paths to full form and checks, ignoring case, that the target starts with the
    /// base. An empty AppPath resolves to the current directory.
    /// </summary>
    private static bool IsInsideAppPath(string iPath)
    {
        string tmpBase = Path.GetFullPath(string.IsNullOrEmpty(ProgramMgr.AppPath) ? "." : ProgramMgr.AppPath);
        // The trailing separator keeps a sibling folder from matching. For example, C:\Game2\x.dat
        // does not start with C:\Game\ even though it starts with C:\Game.
        if (!tmpBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            tmpBase += Path.DirectorySeparatorChar;
        }

        string tmpFull = Path.GetFullPath(iPath);
        return tmpFull.StartsWith(tmpBase, StringComparison.OrdinalIgnoreCase);
    }

    //========================================================================
    // ReadDataToDataTable
    //========================================================================
    private bool ReadDataToDataTable(string iTmpStr, ref DataTable iDataList)
    {
        // Splits a line on spaces and tabs, dropping empty pieces, and adds a row only when the
        // piece count equals the column count. For example, Srv1 Url1 8000 1 0 fills the five ISP
        // columns, while Srv1 Url1 is rejected, so no field can contain a space.
        if (iTmpStr == null)
        {
            return false;
        }

        string[] data = iTmpStr.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (data.Length != iDataList.Columns.Count)
        {
            return false;
        }

        DataRow row = iDataList.NewRow();

        for(int i=0;i<iDataList.Columns.Count;i++)
        {
            // Fields are assigned by column order through Caption, which defaults to the column
            // name.
            row[iDataList.Columns[i].Caption] = data[i];
        }

        iDataList.Rows.Add(row);
        
        return true;
    }

    //========================================================================
    // ReadTextDataArray
    //========================================================================
    public static RTextData[] ReadTextDataArray(byte[] iData)
    {
        // Parses a binary block made of an Int32 record count followed by that many records, as
        // ReadTextData reads them. Any bytes left over after the last record make it throw.
        RTextData[] sa = null;
        using (MemoryStream ms = new MemoryStream(iData))
        {
            using (BinaryReader br = new BinaryReader(ms))
            {
                int size = br.ReadInt32();

                sa = new RTextData[size];
                for (int i = 0; i < size; i++)
                    ReadTextData(br, ref sa[i]);

                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new Exception("read TextData error");
                }
            }
        }

        return sa;
    }

    //========================================================================
    // ReadTextData
    //========================================================================
    public static void ReadTextData(BinaryReader iBr, ref RTextData iSd)
    {
        // Each record is a UInt32 index, a UInt16 byte length and that many bytes of UTF-16
        // little-endian text. For example, a length of 4 yields two characters.
        iSd.idx = iBr.ReadUInt32();
        int len = iBr.ReadUInt16();
        byte[] b_str = iBr.ReadBytes(len);

        iSd.str = Encoding.Unicode.GetString(b_str);

        // The lookbehind turns only lone line feeds into CRLF, so a\nb\r\nc becomes a\r\nb\r\nc
        // without doubling the existing CR.
        iSd.str = Regex.Replace(iSd.str, @"(?<!\r)\n", "\r\n");
    }

    //============================================================================
    // ReportProgress의 부하를 감소시키는 함수
    //============================================================================
    public static void BgWorkerReportProgress(BackgroundWorker iWorker, int iPercentProgress, object iUserState, int iThreadSleepTime)
    {
        // Adds the time since the previous call from any caller to a static total, and reports
        // only when the total reaches half a second. For example, three calls 0.2 s apart report
        // on the third. The sleep-time argument is not read here.
        TimeSpan t_delta = DateTime.Now - m_PreDateTime;
        m_Timer += t_delta.TotalSeconds;

        m_PreDateTime = DateTime.Now;

        if (m_Timer >= UPDATE_TIME)
        {
            m_Timer = 0;
            // The worker must have WorkerReportsProgress enabled, or ReportProgress throws
            // InvalidOperationException. The state object passed is the caller's live
            // CurrentState, not a copy.
            iWorker.ReportProgress(iPercentProgress, iUserState);
        }
    }
}
