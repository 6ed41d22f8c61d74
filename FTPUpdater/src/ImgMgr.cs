/*
 * Maps each ImgNo to a relative image path and loads those images from under ProgramMgr.AppPath.
 * The constructor fills the map once, choosing one of two image sets by the name of the running
 * process, so a process can only load the images of its own set. GetImg and GetIcon return null
 * and show a NO_FILE message box when the file is absent. GetProgressBarWidth builds on GetImg to
 * measure the bar image.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

// 圖片管理員
internal class ImgMgr
{
    // 圖標在程式資料夾內的路徑
    private string m_LogoIconPath;

    // 主要視窗背景圖片在程式資料夾內的路徑
    private Dictionary<ImgNo,string> m_ImgPathDic = new Dictionary<ImgNo, string>();

    /// <summary>
    /// The icon path is set for every process, while the contents of the image map depend on which
    /// process is running.
    /// </summary>
    public ImgMgr()
    {
        m_LogoIconPath = @"\System\" + "WLO.ico";

        System.Diagnostics.Process currProcess = System.Diagnostics.Process.GetCurrentProcess();

        // Process names carry no extension, so the configured file name is stripped of .exe first;
        // for example, LorlaTix.exe becomes LorlaTix. When the name matches neither file name, the
        // map stays empty.
        if (currProcess.ProcessName == ProgramMgr.FTPUpdater_FileName.Replace(".exe", ""))
        {
            m_ImgPathDic.Add(ImgNo.ISP_BG, @"\FTP\" + "isp_bg_01b.png");
            m_ImgPathDic.Add(ImgNo.OK_BTN_D, @"\FTP\" + "isp_but_D_001b.bmp");
            m_ImgPathDic.Add(ImgNo.OK_BTN_H, @"\FTP\" + "isp_but_H_001b.bmp");
            m_ImgPathDic.Add(ImgNo.FTPFORM_BG, @"\FTP\" + "logo_01b.png");
            m_ImgPathDic.Add(ImgNo.PROGRESS_BAR_A, @"\FTP\" + "bar_01b.png");
        }
        else if (currProcess.ProcessName == ProgramMgr.GameUpdater_FileName.Replace(".exe", ""))
        {
            m_ImgPathDic.Add(ImgNo.CONTRACT_BG, @"\FTP\" + "ftp_bg_01b.png");
            m_ImgPathDic.Add(ImgNo.MAINFORM_BG, @"\FTP\" + "ftp_bg_02b.png");
            m_ImgPathDic.Add(ImgNo.FORCEUPDATE_BG, @"\FTP\" + "ftp_bg_05b.png");
            m_ImgPathDic.Add(ImgNo.EXIT_BG, @"\FTP\" + "ftp_bg_04b.png");

            m_ImgPathDic.Add(ImgNo.AGREE_BTN_D, @"\FTP\" + "ftp_but_D_01b.bmp");
            m_ImgPathDic.Add(ImgNo.AGREE_BTN_H, @"\FTP\" + "ftp_but_H_01b.bmp");
            m_ImgPathDic.Add(ImgNo.DISAGREE_BTN_D, @"\FTP\" + "ftp_but_D_02b.bmp");
            m_ImgPathDic.Add(ImgNo.DISAGREE_BTN_H, @"\FTP\" + "ftp_but_H_02b.bmp");
            m_ImgPathDic.Add(ImgNo.ACCOUNT_BTN_D, @"\FTP\" + "ftp_but_D_03b.bmp");
            m_ImgPathDic.Add(ImgNo.ACCOUNT_BTN_H, @"\FTP\" + "ftp_but_H_03b.bmp");
            m_ImgPathDic.Add(ImgNo.OFFICIAL_BTN_D, @"\FTP\" + "ftp_but_D_04b.bmp");
            m_ImgPathDic.Add(ImgNo.OFFICIAL_BTN_H, @"\FTP\" + "ftp_but_H_04b.bmp");
            m_ImgPathDic.Add(ImgNo.UPDATE_BTN_D, @"\FTP\" + "ftp_but_D_05b.bmp");
            m_ImgPathDic.Add(ImgNo.UPDATE_BTN_H, @"\FTP\" + "ftp_but_H_05b.bmp");
            m_ImgPathDic.Add(ImgNo.FORCEUPDATE_BTN_D, @"\FTP\" + "ftp_but_D_06b.bmp");
            m_ImgPathDic.Add(ImgNo.FORCEUPDATE_BTN_H, @"\FTP\" + "ftp_but_H_06b.bmp");
            m_ImgPathDic.Add(ImgNo.EXIT_BTN_D, @"\FTP\" + "ftp_but_D_08b.bmp");
            m_ImgPathDic.Add(ImgNo.EXIT_BTN_H, @"\FTP\" + "ftp_but_H_08b.bmp");
            m_ImgPathDic.Add(ImgNo.RUN_BTN_D, @"\FTP\" + "ftp_but_D_10b.bmp");
            m_ImgPathDic.Add(ImgNo.RUN_BTN_H, @"\FTP\" + "ftp_but_H_10b.bmp");
            m_ImgPathDic.Add(ImgNo.PROGRESS_BAR_B, @"\FTP\" + "ftp_bar_001b.bmp");
            m_ImgPathDic.Add(ImgNo.COMFIRM_BTN_D, @"\FTP\" + "ftp_but_D_15b.bmp");
            m_ImgPathDic.Add(ImgNo.COMFIRM_BTN_H, @"\FTP\" + "ftp_but_H_15b.bmp");
            m_ImgPathDic.Add(ImgNo.CANCEL_BTN_D, @"\FTP\" + "ftp_but_D_16b.bmp");
            m_ImgPathDic.Add(ImgNo.CANCEL_BTN_H, @"\FTP\" + "ftp_but_H_16b.bmp");
        }
    }

    // 讀取圖片
    public Image GetImg(ImgNo iImgNo)
    {
        // The indexer throws KeyNotFoundException for a number the constructor did not register,
        // for instance CONTRACT_BG requested in the process that loaded the ISP set.
        string filePath = m_ImgPathDic[iImgNo];

        Image img = null;

        // A missing file is not fatal: the user sees the NO_FILE text followed by the full path,
        // and null is returned, so callers must check for it.
        if (System.IO.File.Exists(ProgramMgr.AppPath + filePath))
        {
            // Image.FromFile keeps the file locked until the Image is disposed. Native GDI+ takes only
            // the host's own separator, so the backslashes are turned into it.
            img = Image.FromFile((ProgramMgr.AppPath + filePath).Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }
        else
        {
            MessageMgr.ShowMessage(ErrorCode.NO_FILE, ProgramMgr.AppPath + filePath);
        }

        return img;
    }

    // 讀取圖標
    public Icon GetIcon()
    {
        Icon logoIcon = null;

        // Follows the same pattern as GetImg: a missing icon file gives a message box and a null
        // Icon instead of an exception.
        if (System.IO.File.Exists(ProgramMgr.AppPath + m_LogoIconPath))
        {
            logoIcon = new Icon(ProgramMgr.AppPath + m_LogoIconPath);
        }
        else
        {
            MessageMgr.ShowMessage(ErrorCode.NO_FILE, ProgramMgr.AppPath + m_LogoIconPath);
        }

        return logoIcon;
    }

    // 取得進度條的寬度
    public int GetProgressBarWidth()
    {
        // Returns 0 when the bar image file is missing. The image is only measured, so it is
        // disposed at once and its file is not kept locked.
        using (Image tmpImg = GetImg(ImgNo.PROGRESS_BAR_B))
        {
            // A using block accepts a null resource, so a missing file does not throw here; GetImg
            // has already shown its NO_FILE popup before the zero width is returned.
            if (tmpImg != null)
            {
                return tmpImg.Width;
            }
            else
            {
                return 0;
            }
        }
    }
}
