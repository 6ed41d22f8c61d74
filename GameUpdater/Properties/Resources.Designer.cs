namespace GameUpdater.Properties
{
    /// <summary>
    /// The designer's images, read from Resources.resx, whose entries point at the art under FTP\.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager m_ResourceMan = new System.Resources.ResourceManager("GameUpdater.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap ftp_but_D_03b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_03b");
        internal static System.Drawing.Bitmap ftp_but_D_04b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_04b");
        internal static System.Drawing.Bitmap ftp_but_D_05b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_05b");
        internal static System.Drawing.Bitmap ftp_but_D_06b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_06b");
        internal static System.Drawing.Bitmap ftp_but_D_08b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_08b");
        internal static System.Drawing.Bitmap ftp_but_D_15b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_15b");
        internal static System.Drawing.Bitmap ftp_but_D_16b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_but_D_16b");
        internal static System.Drawing.Bitmap ftp_bg_04b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_bg_04b");
        internal static System.Drawing.Bitmap ftp_bg_05b => (System.Drawing.Bitmap)m_ResourceMan.GetObject("ftp_bg_05b");
    }
}
