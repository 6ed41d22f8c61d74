/*
 * Holds fixed text for errors, download progress, confirmations and web navigation errors, and
 * shows that text in message boxes. Each array is indexed by the integer value of its enum, so
 * entry order must follow enum order, and a value past the end throws IndexOutOfRangeException.
 */
using System.Windows.Forms;

// FTP Updater 的訊息提醒管理員
internal class MessageMgr
{
    // 彈出提示視窗的標題
    static string m_Caption = "FTP發生錯誤";
    static string m_WebCaption = "Website Error";    

    // 讀取組態檔發生錯誤時顯示的訊息
    static string[] m_errorMessage = new string[]
    {
        "找不到檔案:", // NO_FILE
        "下載檔案內容失敗:", // FTP_DOWNLOAD
        "下載檔案內容格式不符:", // CONTENT_FORMAT
        "缺少遊戲執行檔，請重新下載主程式", // NO_MAIN_GAME_EXE
        "請先關閉遊戲，再進行更新", // GAME_STILL_RUNNING
        "請勿重複執行FTP程式", // FTP_ALREADY_RUNNING
        "伺服器忙線中，請稍後再試", // 伺服器忙線中
        "FTP更新啟動失敗", // FTP_START_FAILED,
        "遊戲無法直接啟動，請開啟更新程式", // NO_FILE_FOUND
    };

    // 下載檔案過程中顯示的訊息
    static string[] m_showMessage = new string[]
    {
        "更新完成", // COMPLETED
        "正在下載檔案: ", // DOWNLOADING
        "檔案寫入中: ",
        "檔案解壓縮中: "
    };

    // 彈出確認視窗的訊息
    public static string[] m_PopUpMessage = new string[]
    {
        "按下強制更新之後，將會花些許時間下載所有檔案。\r\n \r\n 您確定要這樣做嗎？",
        "您確定要離開？"
    };

    /// <summary>
    /// ShowWebNavigateErrMsg appends entry 0 after every web error, so a code whose value is 0
    /// would show that text twice.
    /// </summary>
    public static string[] m_WebNavigateErrMessage = new string[] 
    {
        "\nPlease Contact BeldaVio Customer Service.",
        "TimeOut.",
        "Error!!",
        "Navigation Canceled.",
        "Website Navigate Error."
    };

    // 錯誤都用同一個的靜態訊息塔
    public static void ShowMessage(ErrorCode iErrorCode, string iAddStr = null)
    {
        // A null iAddStr concatenates as an empty string, leaving only the stock text; NO_FILE
        // callers pass the full path so it follows the text.
        MessageBox.Show(m_errorMessage[(int)iErrorCode] + iAddStr, m_Caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }

    public static string GetMessage(ShowMessage iShowMessage)
    {
        return m_showMessage[(int)iShowMessage];
    }

    public static string GetErrorMessage(ErrorCode iErrorCode)
    {
        return m_errorMessage[(int)iErrorCode];
    }

    public static void ShowWebNavigateErrMsg(WebNavigateErrCode iErrorCode)
    {
        // Example: a code with value 1 shows entry 1 followed by entry 0 in a single box.
        MessageBox.Show(m_WebNavigateErrMessage[(int)iErrorCode] + m_WebNavigateErrMessage[0], m_WebCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
}
