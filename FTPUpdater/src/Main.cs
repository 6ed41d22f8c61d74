/*
 * Declares a byte-packed index record and a fixed 101-entry array of them for binary marshaling,
 * an index-string pair, and a numbered message enum.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO.Compression;
using System.IO.Pipes;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

/// <summary>
/// Sequential layout with Pack = 1 puts the fields back to back with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RSeekIndex
{
    public int first;
    public int endOver;
    /// <summary>
    /// Single byte stored directly before the fixed 80-character fileName buffer.
    /// </summary>
    public byte firstByteOfStringLength4DelphiString;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
    public string fileName;
}

public struct RTextData
{
    public uint idx;
    public string str;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RSeekIndexAy
{
    /// <summary>
    /// Marshaled inline as exactly 101 consecutive records.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
    public RSeekIndex[] m;
}

public enum ShowMessage
{
    /// <summary>
    /// Values count up from 0, so Begin is 4.
    /// </summary>
    UPDATE_COMPLETED = 0
  , DOWNLOADING_FILE
  , WRITING_FILE
  , DECOMPRESS_FILE
  , Begin
};
