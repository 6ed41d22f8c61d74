/*
 * Reads the FtpConfig.ini and ISP0.DAT shipped in the test build's folder and checks the two URLs,
 * the game path and the second server line's URL.
 */
using System;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ShippedFtpConfigAndIspListAreRead()
    {
        // No StubServer here, so AppPath is set directly.
        ProgramMgr.AppPath = StubServer.s_BinPath;
        DataMgr tmpDataMgr = new DataMgr();

        tmpDataMgr.ReadFtpConfigList();
        tmpDataMgr.InitISP();

        Assert.Equal("http://127.0.0.1:18080/index.htm", ProgramMgr.OfficialURL);
        Assert.Equal("http://127.0.0.1:18080/account.htm", ProgramMgr.AccountURL);
        Assert.Equal("\\HEM_TH.exe", DataMgr.GetGameFilePath());
        Assert.Equal(2, tmpDataMgr.GetISPList().Rows.Count);
        Assert.Equal("http://127.0.0.1:18080/", tmpDataMgr.GetISPList().Rows[1]["URL"]);
    }
}
