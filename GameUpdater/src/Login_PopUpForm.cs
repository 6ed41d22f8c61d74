/*
 * Runs the web login step before the game starts. A hidden, borderless form hosts a WebBrowser
 * that opens ProgramMgr.OfficialURL, while a shared 100 ms timer closes the program if no page
 * finishes loading in time. Each completed page stops the timer and is checked against the current
 * m_LoginPhase. A page containing "start game" shows the form and moves to STARTGAME. A STARTGAME
 * page with "master_account" JSON supplies the account, token and user ID that are appended to
 * ProgramMgr.Arguments before RunGame.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace GameUpdater
{
    public class Login_PopUpForm : Form
    {
        #region Web 登入實作
        /// <summary>
        /// Static, so one timer is shared by every instance of this form. Its ticks count toward
        /// the load timeout.
        /// </summary>
        private static System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The handler increments this from 0 to 50 on ticks 1 through 50, and the 51st tick times
        /// out. That is roughly 5.1 seconds at the 100 ms interval.
        /// </summary>
        private static byte m_TimeOut = 0;  //逾時時間 = Timer間隔 * m_TimeOut

        #region ALVAVEX Web 處理實作
        /// <summary>
        /// Property names are lower case to match the JSON keys exactly, because System.Text.Json
        /// matches names case-sensitively by default.
        /// </summary>
        private class ALVAVEXLoginData
        {
            public string master_account { get; set; }
            public string login_account { get; set; }
            public string token { get; set; }
            public string prefix { get; set; }
            public string userid { get; set; }
            public ushort is_block { get; set; }
            public string verified { get; set; }
            public ushort alpha_activated { get; set; }
            public ushort status { get; set; }
        }

        /// <summary>
        /// Shape of the JSON error body that a page returns when its text contains "is_error".
        /// </summary>
        private class ALVAVEXNavigateErrInfo
        {
            public string is_error { get; set; }
            public string error_code { get; set; }
            public string error_msg { get; set; }
        }
        #endregion

        //定義Web Navigate 階段
        private enum eNavigationPhase
        {
            NONE = 0,   //初始值
            LOGIN = 1,  //POST登入頁面
            STARTGAME   //玩家User ID登入頁面
        }
        private eNavigationPhase m_LoginPhase;

        public Login_PopUpForm()
        {
            // Keeps the form hidden until a page containing "start game" arrives.
            this.Visible = false;

            InitializeComponent();
            Init();
        }
        private void Init()
        {
            this.Size = new System.Drawing.Size(1024, 768);

            #region Step 1) Home Page登入
            m_LoginWebBrowser.Navigate(ProgramMgr.OfficialURL);

            m_Timer.Tick += new EventHandler(TimerEventProcessor);

            //開啟Timer設為100ms。所以逾時判斷 >= (m_TimeOut * 100)毫秒 
            m_Timer.Interval = 100;
            m_Timer.Start();
            #endregion

            #region Step 2) ALVAVEX Web只有LOGIN和STARTGAME兩個Page
            // Setting the phase after Navigate still works, because DocumentCompleted is raised
            // later through the message loop.
            m_LoginPhase = eNavigationPhase.LOGIN;
            #endregion  
        }

        //逾時
        private static void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // Returns early on each tick until the counter reaches 50.
            if (m_TimeOut < 50)
            {
                m_TimeOut += 1;
                return;
            }

            m_Timer.Stop();
            MessageMgr.ShowWebNavigateErrMsg(WebNavigateErrCode.TIMEOUT);
            ProgramMgr.Close();
        }

        /// <summary>
        /// 網頁導向已成功，停止Timer
        /// </summary>
        private static void StopTimer()
        {
            // Only a running timer is stopped. Stop also clears Enabled.
            if (m_Timer.Enabled == true)
            {
                m_Timer.Stop();
                m_Timer.Enabled = false;
            }
        }

        #endregion

        private void Login_PopUpForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the popup ends the whole program.
            ProgramMgr.Close();
        }

        private void m_LoginWebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            StopTimer();

            // Pages that finish while the phase is NONE are ignored.
            switch (m_LoginPhase)
            {
                case eNavigationPhase.LOGIN:
                    CheckNavigationStatus();
                    break;
                case eNavigationPhase.STARTGAME:
                    CheckNavigationStatus();
                    LoginAndRunGame();
                    break;
            }
        }

        /// <summary>
        /// Returns true when the text suits the phase. LOGIN needs "start game", and STARTGAME
        /// accepts "master_account" or "start game". Otherwise it shows a matching error and
        /// returns false. Null text returns false with no message.
        /// </summary>
        private bool IsNavigationOk(string iOuterText)
        {
            bool isErrEmpty = false;
            if (iOuterText != null)
            {
                if (((m_LoginPhase == eNavigationPhase.LOGIN) && !iOuterText.Contains("start game")) ||
                    ((m_LoginPhase == eNavigationPhase.STARTGAME) && (!iOuterText.Contains("master_account")) && !iOuterText.Contains("start game")))
                {
                    if (iOuterText.Contains("is_error"))
                    {
                        // Exits the program after showing the server's error_code and error_msg.
                        ALVAVEXNavigateErrInfo navigateErrMsg = System.Text.Json.JsonSerializer.Deserialize<ALVAVEXNavigateErrInfo>(iOuterText);
                        System.Windows.Forms.MessageBox.Show("ErrorCode = " + navigateErrMsg.error_code + ", ErrorMsg = " + navigateErrMsg.error_msg + MessageMgr.m_WebNavigateErrMessage[0]);
                        ProgramMgr.Close();
                    }
                    else if (iOuterText.Contains("Error!!"))
                        MessageMgr.ShowWebNavigateErrMsg(WebNavigateErrCode.ERROR);
                    else if (iOuterText.Contains("Navigation Canceled"))
                        MessageMgr.ShowWebNavigateErrMsg(WebNavigateErrCode.NAVIGATION_CANCEL);
                    else
                        MessageMgr.ShowWebNavigateErrMsg(WebNavigateErrCode.OTHER);
                }
                else
                    isErrEmpty = true;
            }

            return isErrEmpty;
        }

        private void CheckNavigationStatus()
        {
            if (m_LoginWebBrowser.Document != null)
            {
                HtmlElementCollection htmlEC = m_LoginWebBrowser.Document.All;
                // Scans until the first element tagged HTML. The break means only that one
                // element's text is checked.
                for (int i = 0; i < htmlEC.Count; i++)
                {
                    if (htmlEC[i].TagName == "HTML")
                    {
                        if (!String.IsNullOrEmpty(htmlEC[i].OuterText) && IsNavigationOk(htmlEC[i].OuterText))
                        {
                            //如果認證成功
                            if (htmlEC[i].OuterText.Contains("start game"))
                            {
                                if (this.Visible == false)
                                    this.Visible = true;
                                // After this, later pages go through the STARTGAME branch, which
                                // also calls LoginAndRunGame.
                                m_LoginPhase = eNavigationPhase.STARTGAME;
                            }
                        }
                        else
                        {
                            // Failure path. Empty text gets a generic error, and Form1 is closed
                            // if it is open.
                            if (String.IsNullOrEmpty(htmlEC[i].OuterText))
                                MessageMgr.ShowWebNavigateErrMsg(WebNavigateErrCode.OTHER);
                            if (Application.OpenForms["Form1"] != null)
                                (Application.OpenForms["Form1"] as Form1).Close();
                        }
                        break;
                    }
                }
            }
        }

        private void LoginAndRunGame()
        {
            if (m_LoginWebBrowser.Document != null)
            {
                HtmlElementCollection htmlEC = m_LoginWebBrowser.Document.All;

                for (int i = 0; i < htmlEC.Count; i++)
                {
                    // Requires "master_account" in the HTML element's text. On pages without it,
                    // nothing runs.
                    if (!String.IsNullOrEmpty(htmlEC[i].OuterText) && htmlEC[i].OuterText.Contains("master_account") && htmlEC[i].TagName == "HTML")
                    {
                        m_LoginWebBrowser.Visible = false;
                        string strWebPage = htmlEC[i].OuterText; //網頁原始碼
                        // The ushort fields need numeric JSON values, or deserialization throws.
                        ALVAVEXLoginData loginData = System.Text.Json.JsonSerializer.Deserialize<ALVAVEXLoginData>(strWebPage);

                        // For example, with master_account "a", token "t" and userid "u", this
                        // builds "MasterAccount=a Token=t UserID=u ". Appended to Arguments "-x",
                        // that gives "-x MasterAccount=a Token=t UserID=u ".
                        string strUserData = "MasterAccount=" + loginData.master_account + " " + "Token=" + loginData.token + " " + "UserID=" + loginData.userid + " ";

                        //Arguments是額外傳遞進ToGame參數
                        ProgramMgr.Arguments = ProgramMgr.Arguments + " " + strUserData;
                        
                        ProgramMgr.m_DataMgr.RunGame();
                        break;
                    }
                }
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser m_LoginWebBrowser;

        /// <summary>
        /// Disposes the designer container when one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser fills a 1024x768, borderless, centered form. This method wires
        /// DocumentCompleted and FormClosed to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Login_PopUpForm));
            this.m_LoginWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // m_LoginWebBrowser
            // 
            this.m_LoginWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_LoginWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.m_LoginWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_LoginWebBrowser.Name = "m_LoginWebBrowser";
            this.m_LoginWebBrowser.Size = new System.Drawing.Size(1024, 768);
            this.m_LoginWebBrowser.TabIndex = 0;
            this.m_LoginWebBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.m_LoginWebBrowser_DocumentCompleted);
            // 
            // Login_PopUpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.m_LoginWebBrowser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Login_PopUpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login_PopUpForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Login_PopUpForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
