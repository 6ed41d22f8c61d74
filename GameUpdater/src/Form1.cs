/*
 * Drives the launcher's main window: on creation it lays out and skins the borderless form, then
 * starts an update at once on a BackgroundWorker through ProgramMgr.m_DataMgr. Progress reports
 * from the worker reach the window's thread, where they rename the status label and set the
 * picture box's width as a share of the full progress image. FTP_State is shared by the click,
 * hover, close and completion handlers: it goes IDLE to UPDATING in Do_Update, then to COMPLETED
 * or back to IDLE when the worker ends. In COMPLETED the update button becomes a run button that
 * opens the login window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;




namespace GameUpdater
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The update lifecycle: Do_Update moves to UPDATING, and BGWWorker_RunWorkerCompleted
        /// moves to COMPLETED on success or back to IDLE on error or cancel.
        /// </summary>
        public enum eFTPState
        { 
            IDLE,
            UPDATING,
            COMPLETED
        }

        /// <summary>
        /// FTP 執行狀態
        /// </summary>
        private eFTPState FTP_State;
        /// <summary>
        /// 是否強制更新
        /// </summary>
        private bool IsForceUpdate;
        /// <summary>
        /// 用來記錄 Image 長寬，避免百分比算式除錯
        /// </summary>
        private int m_ProgressBarImgWidth;

        /// <summary>
        /// Created on the first force-update click and kept, so later clicks show the same pop-up
        /// again.
        /// </summary>
        private ForceUpdate_PopUpForm m_ForceUpdateForm;

        /// <summary>
        /// Created on the first exit click and reused after that, placed at the main window's
        /// location.
        /// </summary>
        private Exit_PopUpForm m_ExitMsgForm;

        /// <summary>
        /// Name of the file last shown in Message_Label; the label is only rewritten when the
        /// reported name differs, so each report does not redraw the same text.
        /// </summary>
        private string m_LastFileName = "";
        /// <summary>
        /// Decompressed count at the last progress-image redraw, used to skip redraws until about
        /// 30,000 more have been processed.
        /// </summary>
        private ulong m_LastSize;

        /// <summary>
        /// Message kind last shown, so a switch from downloading to writing the same file still
        /// updates the label.
        /// </summary>
        private ShowMessage m_CurState;

        private const double UPDATE_TIME = 0.5f;
        private double m_Timer;
        private DateTime m_PreDateTime;

        /// <summary>
        /// 表示选择了工具栏菜单的消息
        /// </summary>
        const int WMTaskbarRClick = 0x0313;
        /// <summary>
        /// WM_NCHITTEST; WndProc answers it so the borderless window can be dragged by its body.
        /// </summary>
        const Int32 WMDrag = 0x0084;

        /// <summary>
        /// InitializeComponent must run first because Init moves, skins and wires the controls it
        /// creates.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            Init();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
		private void Init()
		{
            // Starts in IDLE; Do_Update, called at the end of Init, moves it to UPDATING.
            FTP_State = eFTPState.IDLE;

            this.Text = ProgramMgr.FTP_Name;

            //載入新公式的主頁 (網頁)
            MainForm_Webbroswer.Navigate(ProgramMgr.m_DataMgr.GetBulletinPath());

            //初始化 圖片
            InitImage();

            //視窗最上方
            bool isTopmost = this.TopMost;
            // Setting TopMost and putting back its earlier value raises the window above others
            // once, without leaving it pinned on top.
            this.TopMost = true;
            this.TopMost = isTopmost;

            FileInfo_Label.Visible = false;

            // Positions and sizes below override the designer's values, e.g. buttons become 122x41
            // instead of 120x40.
            ProgressBar.Location = new Point(66, 466);
            ProgressBar_PictureBox.Location = new Point(67, 461);

            //公告欄
            MainForm_Webbroswer.Location = new Point(84, 245);
            MainForm_Webbroswer.Size = new Size(365, 215);

            //文字說明
            Message_Label.Location = new Point(475, 460);
            Message_Label.Size = new Size(10, 15);
            FileInfo_Label.Location = new Point(479, 465);
            FileInfo_Label.Size = new Size(10, 15);

            //視窗大小
            this.Size = new Size(942, 550);

            //帳號管理
            Account_btn.Location = new Point(58, 484);
            Account_btn.Size = new Size(122, 41);
            //首頁
            Official_btn.Location = new Point(192, 484);
            Official_btn.Size = new Size(122, 41);
            //開始更新
            UpdateAndRun_btn.Location = new Point(323, 484);
            UpdateAndRun_btn.Size = new Size(122, 41);
            //強制更新
            ForceUpdate_btn.Location = new Point(457, 484);
            ForceUpdate_btn.Size = new Size(122, 41);
            //離開
            Exit_Btn.Location = new Point(585, 484);
            Exit_Btn.Size = new Size(122, 41);

            // The handlers and flags must be set before Do_Update calls RunWorkerAsync; without
            // WorkerReportsProgress, ReportProgress on the worker throws.
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BGWWorker_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(BGWWorker_ProgressChanged);
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(BGWWorker_DoWork);
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;

            // The update starts as soon as the window is built, with no click, as a normal (not
            // forced) update.
            Do_Update(false);
        }

        /// <summary>
        /// 初始化圖片
        /// </summary>
        private void InitImage()
        {
            //視窗Icon
            this.Icon = ProgramMgr.m_ImgMgr.GetIcon();

            //底圖
            this.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.MAINFORM_BG);

            //各按鈕底圖
            Account_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.ACCOUNT_BTN_D);     //帳號管理
            Official_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OFFICIAL_BTN_D);   //首頁
            UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.UPDATE_BTN_D); //更新, 開始任務
            ForceUpdate_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.FORCEUPDATE_BTN_D);  //強制更新
            Exit_Btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.EXIT_BTN_D);           //離開

            //百分比底圖
            ProgressBar_PictureBox.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.PROGRESS_BAR_B);

            //文字訊息
            Message_Label.Location = new Point(479, 445);
            FileInfo_Label.Location = new Point(479, 465);

            // Full pixel width of the progress image at 100%; progress widths are scaled from it.
            m_ProgressBarImgWidth = ProgramMgr.m_ImgMgr.GetProgressBarWidth();

            m_PreDateTime = DateTime.Now;
        }
        
        /// <summary>
        /// 開始檢查更新 Public Method
        /// </summary>
        public void Do_Update(bool iForceUpdate = false)
        {
            // Stored in a field because BGWWorker_DoWork reads it on the worker thread.
            IsForceUpdate = iForceUpdate;
            // Disables every button except Exit_Btn until the worker finishes.
            SetAllBtnsStatus(false);

            // While UPDATING, OnFormClosing refuses to close, and the update/run button ignores
            // clicks. Both are set here, on the window's thread, before the worker starts.
            FTP_State = eFTPState.UPDATING;
            UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.UPDATE_BTN_D);

            // Re-enables the window in case the exit or force-update pop-up opened from
            // Btn_MouseClick had disabled it.
            this.Enabled = true;
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// 背景處理更新項目
        /// </summary>
        private void BGWWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A failed Init cancels the work, so RunWorkerCompleted does not report it as updated.
            if (ProgramMgr.m_DataMgr.Init(IsForceUpdate) == false)
            {
                // Setting Cancel makes e.Cancelled true in BGWWorker_RunWorkerCompleted.
                e.Cancel = true;
                return;
            }

            //遊戲檔案存在，且遊戲已啟動，返回
            if (ProgramMgr.m_DataMgr.IsUpdate())
            {
                // CheckIsGameRunning already shows the message and closes the program; returning
                // without Cancel lets the completion handler treat the work as finished.
                if(CheckIsGameRunning() == true)
                    return;
            }

            // Progress is reported through backgroundWorker1; the last argument is true only for a
            // normal update.
            ProgramMgr.m_DataMgr.DoUpdateAll(backgroundWorker1, ref ProgressBar_PictureBox, (IsForceUpdate == false));
        }

        /// <summary>
        /// 背景處理更新項目_更新狀態
        /// </summary>
        private void BGWWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Reports with no CurrentState or an empty file name are ignored and leave the
                // display unchanged.
                if (e.UserState == null)
                {
                    return;
                }

                CurrentState curState = (CurrentState)e.UserState;

                if (curState.m_FileName == "")
                {
                    return;
                }

                //開始解壓縮
                if (curState.m_Decompress_FileName != "")
                {

                    //顯示檔名
                    if (m_LastFileName != curState.m_FileName || m_LastFileName == "")
                    {
                        Message_Label.Text = MessageMgr.GetMessage(ShowMessage.DECOMPRESS_FILE) + curState.m_FileName;
                        m_LastFileName = curState.m_FileName;
                    }

                    //防呆
                    //當目前解壓縮數量 減 上次紀錄解壓縮數量 > 30,000(30kb) 時執行，或總數與目前數量相等，或上次紀錄數量等於0
                    bool temp = ((ulong)(curState.m_Decompress_CurCount - (long)m_LastSize) > 30000);
                    temp = temp || (curState.m_Decompress_CurCount == curState.m_Decompress_TotalCount);
                    temp = temp || ((int)m_LastSize == 0);

                    if (temp == true)
                    {

                        // Multiplying before dividing keeps integer precision, e.g. width 400 at
                        // 25% gives 400*25/100 = 100 pixels, while 25/100 first would give 0.
                        ProgressBar_PictureBox.Width = m_ProgressBarImgWidth * curState.m_CurPercent / 100;
                        // Remembered only when a redraw happens, so the next 30,000 are counted
                        // from the last drawn point.
                        m_LastSize = (ulong)curState.m_Decompress_CurCount;
                    }

                }
                else
                {
                    // Only DOWNLOADING_FILE and WRITING_FILE change the label; other states still
                    // resize the progress image below.
                    switch (curState.m_State)
                    {
                        case ShowMessage.DOWNLOADING_FILE:
                            if (m_LastFileName != curState.m_FileName || m_LastFileName == "" || m_CurState != curState.m_State)
                            {
                                Message_Label.Text = MessageMgr.GetMessage(ShowMessage.DOWNLOADING_FILE) + curState.m_FileName;
                                m_LastFileName = curState.m_FileName;
                                m_CurState = curState.m_State;
                            }
                            break;

                        case ShowMessage.WRITING_FILE:
                            if (m_LastFileName != curState.m_FileName || m_LastFileName == "" || m_CurState != curState.m_State)
                            {
                                Message_Label.Text = MessageMgr.GetMessage(ShowMessage.WRITING_FILE) + curState.m_FileName;
                                m_LastFileName = curState.m_FileName;
                                m_CurState = curState.m_State;
                            }
                            break;

                        default:
                            break;
                    }

                    // Outside decompression the image is resized on every report, without the
                    // 30,000 threshold.
                    ProgressBar_PictureBox.Width = m_ProgressBarImgWidth * curState.m_CurPercent / 100;
                }

                // Pumps pending window messages so the label and image repaint while reports keep
                // arriving.
                Application.DoEvents();
            }
            catch(Exception ex)
            {
                // Any exception here is shown in a message box instead of leaving the handler.
                MessageBox.Show(ex.Message + "\r\n" + "\r\n" + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// 背景處理更新項目_更新完成
        /// </summary>
        private void BGWWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed update shows its error and goes back to IDLE, where the update button starts
            // it again.
            if (e.Error != null || e.Cancelled)
            {
                FTP_State = eFTPState.IDLE;
                // e.Error is null when the work was cancelled, so a null detail message is passed
                // then.
                MessageMgr.ShowMessage(ErrorCode.NO_CONTENT, e.Error?.Message);
                SetAllBtnsStatus(true);
                return;
            }

            // COMPLETED makes the update button act as the run button in the click and hover
            // handlers.
            FTP_State = eFTPState.COMPLETED;
            Message_Label.Text = MessageMgr.GetMessage(ShowMessage.UPDATE_COMPLETED);
            UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.RUN_BTN_D);

            ProgressBar.Value = 100;
            // Sets the image back to its full width, matching 100%.
            ProgressBar_PictureBox.Width = ProgramMgr.m_ImgMgr.GetProgressBarWidth();
            SetAllBtnsStatus(true);
        }
        /// <summary>
        /// 通用滑鼠離開事件
        /// </summary>
        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            // Each button gets back its normal image; the update button's depends on FTP_State.
            if (sender == Exit_Btn)
            {
                Exit_Btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.EXIT_BTN_D);
            }
            else if (sender == Account_btn)
            {
                Account_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.ACCOUNT_BTN_D);
            }
            else if (sender == Official_btn)
            {
                Official_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OFFICIAL_BTN_D);
            }
            else if (sender == UpdateAndRun_btn)
            {
                // After a finished update the button shows the run image; in IDLE and UPDATING it
                // shows the update image.
                switch (FTP_State)
                {              
                    case eFTPState.COMPLETED:
                        UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.RUN_BTN_D);
                        break;

                    default:
                        UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.UPDATE_BTN_D);
                        break;
                }
            }
            else if (sender == ForceUpdate_btn )
            {
                ForceUpdate_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.FORCEUPDATE_BTN_D);
            }

            //强行解决按钮焦点保持问题
            FileInfo_Label.Focus();
        }
        /// <summary>
        /// 通用滑鼠進入事件
        /// </summary>
        private void Btn_MouseEnter(object sender, EventArgs e)
        {
            // Safe cast only because every sender wired to this handler in InitializeComponent is
            // a Button.
            var btn = (Button)sender;

            if (btn == Exit_Btn)
            {
                Exit_Btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.EXIT_BTN_H);
            }
            else if (btn == Account_btn)
            {
                Account_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.ACCOUNT_BTN_H);
            }
            else if (btn == Official_btn)
            {
                Official_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.OFFICIAL_BTN_H);
            }
            else if (btn == UpdateAndRun_btn)
            {
                switch (FTP_State)
                {
                    case eFTPState.COMPLETED:
                        UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.RUN_BTN_H);
                        break;

                    default:
                        UpdateAndRun_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.UPDATE_BTN_H);
                        break;
                }
            }
            else if (btn == ForceUpdate_btn)
            {
                ForceUpdate_btn.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.FORCEUPDATE_BTN_H);
            }

            // Transparent hover and press colors keep the flat button from tinting over its
            // background image.
            btn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btn.FlatAppearance.MouseDownBackColor = Color.Transparent;

            //強行解決按鈕焦點保持問題(防止按下Enter鍵會觸發離開功能)
            FileInfo_Label.Focus();
        }
        /// <summary>
        /// 通用滑鼠點擊事件
        /// </summary>
        private void Btn_MouseClick(object sender, EventArgs e)
        {
            if (sender == Exit_Btn)
            {
                // Reused on later clicks so only one exit pop-up is created.
                if (m_ExitMsgForm == null)
                {
                    Exit_PopUpForm tempForm = new Exit_PopUpForm();
                    tempForm.Location = this.Location;
                    m_ExitMsgForm = tempForm;
                }
                FileInfo_Label.Focus();

                // The main window stays disabled while the pop-up is open; Do_Update enables it
                // again.
                this.Enabled = false;
                m_ExitMsgForm.Show();
            }
            else if (sender == Account_btn)
            {
                // Opens the account page with the system's default handler for
                // ProgramMgr.AccountURL.
                Process.Start(ProgramMgr.AccountURL);
            }
            else if (sender == Official_btn)
            {
                Process.Start(ProgramMgr.OfficialURL);
            }
            else if (sender == UpdateAndRun_btn)
            {
                // No case for UPDATING, so clicks during an update do nothing.
                switch (FTP_State)
                {
                    //先進行確認遊戲檔案存在與否後再決定要是否展開來跑
                    case eFTPState.COMPLETED:
                        if(ProgramMgr.m_DataMgr.CheckIsCanRunGame() == true)
                        {
                            // The web login starts the game with the login's data once its page completes.
                            new Login_PopUpForm();
                        }
                        else
                        {
                            // With no runnable game the message is shown and the program closes.
                            MessageMgr.ShowMessage(ErrorCode.NO_GAME_EXE, null);
                            ProgramMgr.Close();
                        }

                        FileInfo_Label.Focus();
                        break;
                        
                    case eFTPState.IDLE:
                        // After a failed or cancelled update this starts it again as a normal
                        // update.
                        Do_Update();

                        FileInfo_Label.Focus();
                        break;
                }
            }
            else if (sender == ForceUpdate_btn)
            {
                // A running game ends the click here; CheckIsGameRunning has already closed the
                // program.
                if (CheckIsGameRunning() == true)
                    return;

                //避免更新中毀毀掉檔案導致遊戲需重新開啟啟動器更新
                switch (FTP_State)
                {
                    // Only offered when no update is in progress, so a forced update never starts
                    // over a running one.
                    case eFTPState.IDLE:
                    case eFTPState.COMPLETED:
                        if (m_ForceUpdateForm == null)
                        {
                            ForceUpdate_PopUpForm tempForm = new ForceUpdate_PopUpForm();
                            tempForm.Location = this.Location;
                            m_ForceUpdateForm = tempForm;
                        }

                        FileInfo_Label.Focus();

                        this.Enabled = false;
                        m_ForceUpdateForm.Show();
                        this.Focus();
                        break;
                }
            }

            FileInfo_Label.Focus();
        }

        /// <summary>
        /// 設定 All 按鈕
        /// </summary>
        private void SetAllBtnsStatus(bool iIsOnOff)
        {
            // Exit_Btn is left out, so it stays usable in every state.
            ForceUpdate_btn.Enabled = iIsOnOff;
            UpdateAndRun_btn.Enabled = iIsOnOff;
            Account_btn.Enabled = iIsOnOff;
            Official_btn.Enabled = iIsOnOff;
        }
           
        /// <summary>
        /// 判定遊戲執行中
        /// </summary>
        public bool CheckIsGameRunning()
        {
            // The worker calls this too. The message and the close then run on the window's thread.
            if (InvokeRequired)
                return (bool)Invoke(new Func<bool>(CheckIsGameRunning));

            //檢查遊戲是否開啟，是否已經在運作中
            string name = System.IO.Path.GetFileNameWithoutExtension(DataMgr.GetGameFilePath());
            // The process name is the game file's name without extension, e.g. a path ending in
            // Game.exe gives Game.
            if (ProgramMgr.IsApplicationAlreadyRunning(name, true) == true)
            {
                MessageMgr.ShowMessage(ErrorCode.GAME_ALREADY_RUNNING, null);

                ProgramMgr.Close();
                return true;
            }

            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing is refused while the worker updates files; in IDLE or COMPLETED the base
            // handler runs and the program closes.
            if (FTP_State == eFTPState.UPDATING)
            {
                e.Cancel = true;//不允許關閉
                return;
            }

            base.OnFormClosing(e);

            ProgramMgr.Close();
        }
        /// <summary>
        /// 控助表
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            // Messages not handled here, including WMTaskbarRClick after its break, go on to the
            // default window procedure.
            switch (message.Msg)
            {
                case WMTaskbarRClick:
                    // Right-clicking the taskbar button gets the default system menu.
                    break;

                case WMDrag:
                    // A result of 2 is HTCAPTION, so a press anywhere in the client area drags the
                    // window as if on its title bar.
                    message.Result = (IntPtr)2;
                    return;
            }
            base.WndProc(ref message);
        }

    }
}
