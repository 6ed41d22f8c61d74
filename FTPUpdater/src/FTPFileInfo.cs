/// <summary>
/// Describes a remote file by name, MD5 and length. UpdateFileInfo marks a file to fetch from the
/// start, while ContinueFileInfo also carries the size already downloaded so the transfer can
/// resume from there.
/// </summary>
public abstract class FTPFileInfo 
{
    public string m_Name;//文件名
    public string m_MD5;//MD5
    public long m_Length;//大小
}
//区分信息，主要是方便控制情况
//新文件
public class UpdateFileInfo : FTPFileInfo 
{
    public UpdateFileInfo(string iName,string iMD5,long iLen)
    {
        this.m_Name = iName;
        this.m_MD5 = iMD5;
        this.m_Length = iLen;
    }
}

//断点续传
public class ContinueFileInfo : FTPFileInfo 
{
    // 已经下载的文件信息
    public long m_CurrentSize;//当前大小

    public ContinueFileInfo(string iName, string iMD5, long iLen,long iCurrentSize)
    {
        this.m_Name = iName;
        this.m_MD5 = iMD5;
        this.m_Length = iLen;
        this.m_CurrentSize = iCurrentSize;
    }
}
