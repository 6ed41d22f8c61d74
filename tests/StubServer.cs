using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The shared state of ProgramMgr and DataMgr is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A small HTTP listener on 127.0.0.1 over a temporary folder, standing in for the update server. It
/// records the path of every request. AppPath is a second temporary folder, where the programs' files go.
/// </summary>
internal sealed class StubServer : IDisposable
{
    /// <summary>
    /// The test build's folder, which holds the shipped settings and the game stand-in. xunit runs a
    /// shadow copy of the tests, so this comes from the code base rather than the location.
    /// </summary>
    public static readonly string s_BinPath = Path.GetDirectoryName(new Uri(typeof(StubServer).Assembly.CodeBase).LocalPath) + "/";
    public readonly string m_Root = NewFolder();
    public readonly string m_AppPath = NewFolder();
    public readonly string m_Url;
    public readonly List<string> m_Requests = new List<string>();
    private readonly HttpListener m_Listener = new HttpListener();

    public StubServer()
    {
        TcpListener tmpProbe = new TcpListener(IPAddress.Loopback, 0);
        tmpProbe.Start();
        m_Url = "http://127.0.0.1:" + ((IPEndPoint)tmpProbe.LocalEndpoint).Port + "/";
        tmpProbe.Stop();

        m_Listener.Prefixes.Add(m_Url);
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();

        ProgramMgr.AppPath = m_AppPath;
    }

    private static string NewFolder()
    {
        string tmpPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(tmpPath);
        return tmpPath;
    }

    /// <summary>
    /// Writes a file that the server serves, under a name such as "HyData/server.ini".
    /// </summary>
    public void Put(string iName, string iText)
    {
        string tmpPath = Path.Combine(m_Root, iName);
        Directory.CreateDirectory(Path.GetDirectoryName(tmpPath));
        File.WriteAllText(tmpPath, iText);
    }

    /// <summary>
    /// Writes ISP0.DAT, with one server line for each URL, into AppPath and onto the server.
    /// </summary>
    public void PutIspList(params string[] iUrls)
    {
        string tmpText = "";
        for (int i = 0; i < iUrls.Length; i++)
        {
            tmpText += "Line" + i + " " + iUrls[i] + " 80 " + i + " 1\n";
        }
        tmpText += "end\n";
        File.WriteAllText(m_AppPath + "ISP0.DAT", tmpText);
        Put("ISP0.DAT", tmpText);
    }

    /// <summary>
    /// Writes the files and, under iListName, the JSON list that names them with their lengths.
    /// </summary>
    public void PutList(string iListName, params string[] iNamesAndTexts)
    {
        string tmpJson = "[";
        for (int i = 0; i < iNamesAndTexts.Length; i += 2)
        {
            Put(iNamesAndTexts[i], iNamesAndTexts[i + 1]);
            long tmpLength = new FileInfo(Path.Combine(m_Root, iNamesAndTexts[i])).Length;
            tmpJson += (i > 0 ? "," : "") + "{\"m_Name\":\"\\\\" + iNamesAndTexts[i].Replace("/", "\\\\") + "\",\"m_MD5\":\"" + iNamesAndTexts[i + 1].GetHashCode() + "\",\"m_Length\":" + tmpLength + "}";
        }
        Put(iListName, tmpJson + "]");
    }

    /// <summary>
    /// The requested files, without the query, in the order asked; clears the record.
    /// </summary>
    public List<string> TakeRequests()
    {
        lock (m_Requests)
        {
            List<string> tmpList = new List<string>(m_Requests);
            m_Requests.Clear();
            return tmpList;
        }
    }

    private void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext tmpContext;
            try { tmpContext = m_Listener.GetContext(); }
            catch (Exception) { return; }

            string tmpName = Uri.UnescapeDataString(tmpContext.Request.Url.AbsolutePath).TrimStart('/');
            lock (m_Requests) { m_Requests.Add(tmpName); }

            string tmpPath = Path.Combine(m_Root, tmpName);
            if (File.Exists(tmpPath))
            {
                byte[] tmpBytes = File.ReadAllBytes(tmpPath);
                tmpContext.Response.ContentLength64 = tmpBytes.Length;
                tmpContext.Response.OutputStream.Write(tmpBytes, 0, tmpBytes.Length);
            }
            else
            {
                tmpContext.Response.StatusCode = 404;
            }
            tmpContext.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
        Directory.Delete(m_Root, true);
        Directory.Delete(m_AppPath, true);
    }
}
