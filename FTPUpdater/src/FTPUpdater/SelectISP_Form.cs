/*
 * Lets the user pick an ISP entry from the FTP config list in a borderless, draggable window
 * before the download starts. The constructor reads the config list, fills the list box from the
 * ISP table's Name column and preselects the stored index, and each later selection change goes to
 * ChangeISP. OK saves the selected index, hides this form and opens an FTP_Form at the same spot,
 * which starts downloading at once. Closing this form shuts down the program through
 * ProgramMgr.Close.
 */
using FTPUpdater.Properties;
using static MessageMgr;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTPUpdater
{
    public class SelectISP_Form : Form
    {
        /// <summary>
        /// Rows from GetISPList; list box indexes map one-to-one to its rows.
        /// </summary>
        private System.Data.DataTable ISPList;
        private System.ComponentModel.IContainer components;
        private Button OK_btn;
        private ListBox Listbox;
        #region protected WndProc
        /// <summary>
        /// With no border, answering WM_NCHITTEST with HTCAPTION makes Windows treat a press on the
        /// form's own surface as a title-bar press, so the window can be dragged; child controls
        /// get their own hit tests and still take clicks.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            const int WM_NCHITTEST = 0x0084;

            const int HTCAPTION = 2;


            switch (message.Msg)

            {
                case WM_NCHITTEST:

                    message.Result = (IntPtr)HTCAPTION;

                    return;
            }
            base.WndProc(ref message);
        }
        #endregion
        #region public SelectISP_Form()
        public SelectISP_Form()
        {
            InitializeComponent();

            // The config list must be read before Init, which asks DataMgr for the ISP table.
            ProgramMgr.m_DataMgr.ReadFtpConfigList();
            Init();
        }
        #endregion
        private void Init()
        {
            Text = ProgramMgr.FTP_Name;
            Icon = ProgramMgr.m_ImgMgr.GetIcon();

            BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.ISP_BG);

            OK_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OK_BTN_D);

            Size = new Size(294, 385);

            // Overrides the designer's 110 x 40 button with 122 x 41.
            OK_btn.Location = new Point(91, 274);
            OK_btn.Size = new Size(122, 41);

            int tmpSelectIdx = ProgramMgr.m_DataMgr.InitISP();
            ISPList = ProgramMgr.m_DataMgr.GetISPList();
            for (int i = 0; i < ISPList.Rows.Count; ++i)
            {
                Listbox.Items.Add(ISPList.Rows[i]["Name"]);
            }

            // This raises SelectedIndexChanged, so the line picked last time in ISP1.dat becomes the
            // chosen one through ChangeISP without a click. An index past the last row falls back to
            // the first, as ChangeISP does. It throws if the list has no rows.
            Listbox.SelectedIndex = tmpSelectIdx < ISPList.Rows.Count ? tmpSelectIdx : 0;

            bool isTopmost;

            // TopMost ends at its earlier value; when the window handle already exists, the
            // true-then-false round trip raises the window above other non-topmost windows.
            isTopmost = TopMost;
            TopMost = true;
            TopMost = isTopmost;
        }
        #region private void Btn_MouseClick(object sender, EventArgs e)
        private void Btn_MouseClick(object sender, EventArgs e)
        {
            if (sender == OK_btn)
            {
                // Null only if Init did not fill it; then OK does nothing.
                if (ISPList != null)
                {
                    // Saved before the FTP_Form is built, whose constructor connects and starts
                    // downloading at once.
                    ProgramMgr.m_DataMgr.WriteSelectISP2ISP1DAT(Listbox.SelectedIndex);

                    // Hidden rather than closed, because closing runs OnFormClosing and with it
                    // ProgramMgr.Close.
                    Hide();

                    var obj = new FTP_Form();
                    obj.Location = Location;
                    obj.Show();

                }
            }
        }
        #endregion
        #region private void Btn_MouseEnter(object sender, EventArgs e)
        private void Btn_MouseEnter(object sender, EventArgs e)
        {
            if (sender == OK_btn)
            {
                // Swaps to the hover image and moves focus to the list box so the button does not
                // hold it.
                OK_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OK_BTN_H);
                Listbox.Focus();
            }
        }
        #endregion
        #region private void Btn_MouseLeave(object sender, EventArgs e)
        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            if (sender == OK_btn)
            {
                OK_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OK_BTN_D);
                Listbox.Focus();
            }
        }
        #endregion
        #region private void Listbox_SelectedIndexChanged(object sender, EventArgs e)
        private void Listbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selected title changed - set other controls
            ProgramMgr.m_DataMgr.ChangeISP(Listbox.SelectedIndex);
        }
        #endregion
        #region protected override void OnFormClosing(FormClosingEventArgs e)
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Closing the selection window ends the program, whatever the close reason.
            ProgramMgr.Close();
        }
        #endregion
        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region private void InitializeComponent()
        /// <summary>
        /// Designer layout; Init later replaces the button image and size, and Fuchsia as
        /// TransparencyKey makes those pixels see-through.
        /// </summary>
        private void InitializeComponent()
        {
            OK_btn = new Button();
            Listbox = new ListBox();
            SuspendLayout();

            OK_btn.BackgroundImage = Resources.ftp_but_D_15b;
            OK_btn.FlatAppearance.BorderSize = 0;
            OK_btn.FlatStyle = FlatStyle.Flat;
            OK_btn.Location = new Point(91, 274);
            OK_btn.Name = "OK_btn";
            OK_btn.Size = new Size(110, 40);
            OK_btn.TabIndex = 1;
            OK_btn.TabStop = false;
            OK_btn.UseVisualStyleBackColor = true;
            OK_btn.Click += new EventHandler(Btn_MouseClick);
            OK_btn.MouseEnter += new EventHandler(Btn_MouseEnter);
            OK_btn.MouseLeave += new EventHandler(Btn_MouseLeave);

            Listbox.BackColor = SystemColors.Window;
            Listbox.ForeColor = SystemColors.WindowText;
            Listbox.FormattingEnabled = true;
            Listbox.ItemHeight = 12;
            Listbox.Location = new Point(12, 48);
            Listbox.Name = "Listbox";
            Listbox.Size = new Size(270, 208);
            Listbox.TabIndex = 3;
            Listbox.SelectedIndexChanged += new EventHandler(Listbox_SelectedIndexChanged);

            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Fuchsia;
            BackgroundImage = Resources.isp_bg_01b;
            ClientSize = new Size(294, 385);
            Controls.Add(Listbox);
            Controls.Add(OK_btn);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MaximumSize = new Size(294, 385);
            MinimizeBox = false;
            Name = "SelectISP_Form";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SelectISP";
            TransparencyKey = Color.Fuchsia;
            ResumeLayout(false);
        }
        #endregion
    }
}
