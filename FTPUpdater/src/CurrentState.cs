/// <summary>
/// 当前下载的进度状态
/// </summary>
public class CurrentState
{
    /// <summary>
    /// Download progress for one file; the percent is stored on its own here, not computed from the
    /// two sizes.
    /// </summary>
    public string m_FileName = "";
    public int m_CurPercent;
    public ulong m_CurSize;
    public ulong m_Totalsize;

    public ShowMessage m_State = ShowMessage.Begin;//使用自定义枚举类型做为变量的类型， ShowMessage.Begin为设置变量的初始值。

    /// <summary>
    /// Decompression progress, tracked apart from the download and counted rather than sized.
    /// </summary>
    public string m_Decompress_FileName = "";
    public int m_Decompress_CurCount;
    public int m_Decompress_TotalCount;
}
