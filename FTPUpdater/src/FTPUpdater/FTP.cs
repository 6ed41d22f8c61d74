/*
 * Shows a borderless splash window that downloads updates over FTP on a BackgroundWorker and then
 * starts the game updater executable. The constructor connects and starts the worker at once.
 * Worker progress reports resize the load bar, and when the download call returns false the worker
 * arms a timer animation that sweeps the bar to full width. When the state is COMPLETED, either
 * the completion handler or the sweep reaching full width calls RunGameUpdater, which launches the
 * updater and exits the application. Load bar, timer, counters and state live in static fields, so
 * every FTP_Form instance shares them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static MessageMgr;

namespace FTPUpdater
{
    #region public class FTP_Form : Form
    public class FTP_Form : Form
    {
        /// <summary>
        /// IDLE until DoWork starts, UPDATING while it runs, and COMPLETED once the worker finishes
        /// without error; COMPLETED is what lets UpdateLoadBar launch the game updater.
        /// </summary>
        public enum eFTPState { IDLE, UPDATING, COMPLETED };

        /// <summary>
        /// Written on the worker thread in DoWork and read on the UI thread by UpdateLoadBar and
        /// the completion handler.
        /// </summary>
        private static eFTPState m_FTP_State = eFTPState.IDLE;

        /// <summary>
        /// Full width of the load bar in pixels; progress percentages are scaled against it and the
        /// timer sweep ends just past it.
        /// </summary>
        const int m_LoadBarWidth = 269;
        const int m_LoadBarHeight = 9;
        const int m_TimerInterval = 1;
        const int m_LoadSpd = 10;
        /// <summary>
        /// Replaced by the bar built in InitLoadBar; the instance created here is never added to a
        /// form.
        /// </summary>
        static PictureBox m_LoadBarImg = new PictureBox();
        static Timer m_LoadBarAnimeTimer = new Timer();
        /// <summary>
        /// Set by DoWork when DoUpdateFtpAll returns false; until then every timer tick returns at
        /// once.
        /// </summary>
        static bool m_IsTimerLoadAnime = false;
        /// <summary>
        /// Current sweep width in pixels, advanced by m_LoadSpd on each tick.
        /// </summary>
        static int m_alarmCounter = 0;
        /// <summary>
        /// Ends the DoEvents loop in MainRunTimer; set by the tick after the sweep passes full
        /// width.
        /// </summary>
        static bool m_exitFlag = false;

        private IContainer components;
        private PictureBox Img_ProgressBarA_01;
        private BackgroundWorker backgroundWorker1;
        private Label m_lb_debug;
        private PictureBox Img_ProgressBarA_BG;

        public FTP_Form()
        {
            InitializeComponent();

            // Init runs after InitializeComponent because it starts the BackgroundWorker created
            // there.
            Init();
        }

        private void FTP_Form_Show(object sender, EventArgs e)
        {
            // Runs inside the Shown event and does not return until m_exitFlag is set, pumping
            // messages itself.
            MainRunTimer();
        }

        private void Init()
        {
            Text = ProgramMgr.FTP_Name;
            Icon = ProgramMgr.m_ImgMgr.GetIcon();

            BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.FTPFORM_BG);

            Size = new Size(295, 205);

            InitLoadBar();

            // The download starts from the constructor, before the form is shown.
            StartConnectAndDownload();
        }
        #region private void InitLoadBar()
        private void InitLoadBar()
        {
            PictureBox newLoadBar = new PictureBox();
            newLoadBar.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.PROGRESS_BAR_A);
            // Starts 1 px wide and hidden; UpdateLoadBar shows it and sets its width.
            newLoadBar.Location = new Point(13, 191);
            newLoadBar.Size = new Size(1, m_LoadBarHeight);
            newLoadBar.BackColor = System.Drawing.Color.Transparent;
            newLoadBar.Visible = false;

            m_LoadBarImg = newLoadBar;
            Controls.Add(newLoadBar);
        }
        #endregion
        #region private void StartConnectAndDownload()
        private void StartConnectAndDownload()
        {
            if (!ProgramMgr.m_DataMgr.TryConnectISP())
            {
                ShowMessage(ErrorCode.CANT_CONNECT_ISP_URL);
                ProgramMgr.Close();
            }

            // Handlers are attached here rather than in InitializeComponent; calling this twice on
            // one form would attach them twice.
            backgroundWorker1.DoWork += new DoWorkEventHandler(BGWWorkerFTP_DoWork);
            backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(BGWWorkerFTP_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BGWWorkerFTP_RunWorkerCompleted);

            // Progress reporting has to be on before RunWorkerAsync, or ReportProgress on this
            // worker throws InvalidOperationException.
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;

            backgroundWorker1.RunWorkerAsync();
        }
        #endregion
        #region private static void RunGameUpdater()
        private static void RunGameUpdater()
        {
            // Plain concatenation, so AppPath must already end with a directory separator.
            string FilePath = ProgramMgr.AppPath + ProgramMgr.GameUpdater_FileName;

            if (File.Exists(FilePath))
            {
                // Once the game updater has been launched, this updater closes its forms with
                // Application.Exit.
                ProgramMgr.RunProcess(FilePath,true);

                // Kill FTP Updater
                Application.Exit();
            }
            else
            {
                ShowMessage(ErrorCode.NO_FILE, FilePath);
                ProgramMgr.Close();
            }
        }
        #endregion
        #region private static void UpdateLoadBar(int CurVal, int TargetVal, int UpdateVal)
        /// <summary>
        /// CurVal is compared with TargetVal only to choose the branch; the width comes from
        /// UpdateVal. From progress reports, 50 percent gives 50 * 269 / 100 = 134 px, and 100
        /// percent still takes the first branch (100 &lt;= 100), so only the timer sweep, whose
        /// values pass 269, reaches the else branch.
        /// </summary>
        private static void UpdateLoadBar(int CurVal, int TargetVal, int UpdateVal)
        {
            if (!m_LoadBarImg.Visible) m_LoadBarImg.Visible = true;

            if (CurVal <= TargetVal)
            {
                m_LoadBarImg.Width = UpdateVal;
            }
            else
            {
                // Past the target the bar is clamped to full width, and the game updater starts
                // here if the download has already completed.
                m_LoadBarImg.Width = m_LoadBarWidth;
                if (m_FTP_State == eFTPState.COMPLETED)
                {
                    RunGameUpdater();
                }
            }
        }
        #endregion

        #region private static void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        /// <summary>
        /// Animates only after DoUpdateFtpAll has returned false. The timer is stopped while each
        /// step runs and re-enabled after it, and the bar grows by 10 px per step. The one step past
        /// full width hands over to the game updater, and the next sets the exit flag.
        /// </summary>
        private static void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            SetDebugLbText("TEP01");

            // Until m_IsTimerLoadAnime is set the timer keeps running and each tick ends here.
            if (!m_IsTimerLoadAnime) return;

            SetDebugLbText("TEP02");

            m_LoadBarAnimeTimer.Stop();

            // The limit is 269 + 10 = 279: counters 0 to 260 set that width, 270 takes the
            // full-width branch of UpdateLoadBar, and 280 fails this test.
            if (m_alarmCounter <= m_LoadBarWidth + m_LoadSpd)
            {
                SetDebugLbText("TEP03: AC=" + m_alarmCounter.ToString() + " ,Lbw=" + m_LoadBarWidth.ToString());

                if (m_LoadBarImg != null)
                {
                    SetDebugLbText("TEP04");

                    UpdateLoadBar(m_alarmCounter, m_LoadBarWidth, m_alarmCounter);
                    m_alarmCounter += m_LoadSpd;
                    // The timer is re-enabled only in this branch, so it stays stopped once the
                    // exit flag is set.
                    m_LoadBarAnimeTimer.Enabled = true;
                }
            }
            else
            {
                SetDebugLbText("TEP05 Exit");
                m_exitFlag = true;
            }
        }
        #endregion
        #region public static int MainRunTimer()
        public static int MainRunTimer()
        {
            SetDebugLbText("MRT01");

            // The handler is added on each call; timer and handler are static, so a second call
            // from any form would double the ticks.
            m_LoadBarAnimeTimer.Tick += new System.EventHandler(TimerEventProcessor);
            m_LoadBarAnimeTimer.Interval = m_TimerInterval;
            m_LoadBarAnimeTimer.Start();

            // Busy loop on the UI thread: DoEvents dispatches timer ticks and worker callbacks
            // until TimerEventProcessor sets m_exitFlag.
            while (m_exitFlag == false)
            {
                SetDebugLbText("MRT02 RUN!!!");
                Application.DoEvents();
            }

            return 0;
        }
        #endregion

        #region private void BGWWorkerFTP_DoWork(object sender, DoWorkEventArgs e)
        private void BGWWorkerFTP_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it must not touch controls; progress reaches the bar
            // through ProgressChanged.
            m_FTP_State = eFTPState.UPDATING;

            ProgramMgr.m_DataMgr.InitFtpDownload();

            // DoUpdateFtpAll gets the worker so it can report progress; a true result leaves the
            // timer sweep unarmed.
            if (!ProgramMgr.m_DataMgr.DoUpdateFtpAll(backgroundWorker1))
            {
                m_IsTimerLoadAnime = true;
            }
        }
        #endregion
        #region private void BGWWorkerFTP_ProgressChanged(object sender, ProgressChangedEventArgs e)
        private void BGWWorkerFTP_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // UserState must be a CurrentState; a report carrying anything else throws here.
            var state = (CurrentState)e.UserState;
            UpdateLoadBar(state.m_CurPercent, 100, state.m_CurPercent * m_LoadBarWidth / 100);
        }
        #endregion
        #region private void BGWWorkerFTP_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        private void BGWWorkerFTP_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed download shows its error and closes, instead of starting the game updater.
            if (e.Error != null)
            {
                ShowMessage(ErrorCode.NO_CONTENT, e.Error.Message);
                ProgramMgr.Close();
                return;
            }

            // Set before the check below so a sweep still in progress launches the updater when it
            // passes full width.
            m_FTP_State = eFTPState.COMPLETED;

            // While the animation runs, the updater is started by UpdateLoadBar instead of here,
            // unless the animation has already ended.
            if (!m_IsTimerLoadAnime || m_exitFlag)
            {
                RunGameUpdater();
            }
        }
        #endregion

        #region private static void SetDebugLbText(string iStr = "")
        private static void SetDebugLbText(string iStr = "")
        {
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
        /// Designer layout; the Shown handler wired at the end is what starts MainRunTimer, and
        /// Fuchsia as TransparencyKey makes the background's fuchsia pixels see-through.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FTP_Form));
            Img_ProgressBarA_01 = new PictureBox();
            backgroundWorker1 = new BackgroundWorker();
            m_lb_debug = new Label();
            Img_ProgressBarA_BG = new PictureBox();
            ((ISupportInitialize)Img_ProgressBarA_01).BeginInit();
            ((ISupportInitialize)Img_ProgressBarA_BG).BeginInit();
            SuspendLayout();

            Img_ProgressBarA_01.BackColor = Color.Transparent;
            Img_ProgressBarA_01.BackgroundImage = FTPUpdater.Properties.Resources.bar_01b;
            Img_ProgressBarA_01.Enabled = false;
            Img_ProgressBarA_01.Location = new Point(171, 228);
            Img_ProgressBarA_01.Name = "Img_ProgressBarA_01";
            Img_ProgressBarA_01.Size = new Size(146, 8);
            Img_ProgressBarA_01.TabIndex = 0;
            Img_ProgressBarA_01.TabStop = false;
            Img_ProgressBarA_01.Visible = false;

            m_lb_debug.AutoSize = true;
            m_lb_debug.Location = new Point(0, 0);
            m_lb_debug.Name = "m_lb_debug";
            m_lb_debug.Size = new Size(59, 12);
            m_lb_debug.TabIndex = 1;
            m_lb_debug.Text = "debug label";
            m_lb_debug.Visible = false;

            Img_ProgressBarA_BG.BackColor = Color.Transparent;
            Img_ProgressBarA_BG.BackgroundImage = (Image)resources.GetObject("Img_ProgressBarA_BG.BackgroundImage");
            Img_ProgressBarA_BG.Enabled = false;
            Img_ProgressBarA_BG.Location = new Point(170, 227);
            Img_ProgressBarA_BG.Name = "Img_ProgressBarA_BG";
            Img_ProgressBarA_BG.Size = new Size(148, 10);
            Img_ProgressBarA_BG.TabIndex = 2;
            Img_ProgressBarA_BG.TabStop = false;
            Img_ProgressBarA_BG.Visible = false;

            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Fuchsia;
            BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            ClientSize = new Size(440, 314);
            Controls.Add(Img_ProgressBarA_BG);
            Controls.Add(m_lb_debug);
            Controls.Add(Img_ProgressBarA_01);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MaximumSize = new Size(440, 314);
            Name = "FTP_Form";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FTP_Form";
            TransparencyKey = Color.Fuchsia;
            Shown += new EventHandler(FTP_Form_Show);
            ((ISupportInitialize)Img_ProgressBarA_01).EndInit();
            ((ISupportInitialize)Img_ProgressBarA_BG).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
    #endregion
}
