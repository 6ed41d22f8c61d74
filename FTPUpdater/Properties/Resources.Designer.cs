namespace FTPUpdater.Properties
{
    /// <summary>
    /// The designer's images, read from Resources.resx, whose entries point at the art under FTP\.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager m_ResourceMan = new System.Resources.ResourceManager("FTPUpdater.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap bar_01b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("bar_01b");
        internal static System.Drawing.Bitmap ftp_but_D_15b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_15b");
        internal static System.Drawing.Bitmap isp_bg_01b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("isp_bg_01b");
    }
}
