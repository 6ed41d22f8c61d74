namespace GameUpdater
{
    public class ForceUpdate_PopUpForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btn_Comfirm;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label label_ForceUpdateMsg;

        public ForceUpdate_PopUpForm()
        {
            this.InitializeComponent();
            Init();
        }

        /// <summary>
        /// Init PopUp Form
        /// </summary>
        private void Init()
        {
            BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.FORCEUPDATE_BG);
            btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_D);
            btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_D);
            label_ForceUpdateMsg.Text = MessageMgr.m_PopUpMessage[0];

            this.Size = new System.Drawing.Size(600, 244);

            this.btn_Comfirm.Location = new System.Drawing.Point(126, 197);
            this.btn_Comfirm.Size = new System.Drawing.Size(122, 41);

            this.btn_Cancel.Location = new System.Drawing.Point(358, 197);
            this.btn_Cancel.Size = new System.Drawing.Size(122, 41);
        }

        /// <summary>
        /// Button MouseClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseClick(object sender, System.EventArgs e)
        {
            if (sender == this.btn_Comfirm) // 強制更新
            {
                if (System.Windows.Forms.Application.OpenForms["Form1"] != null)
                {
                    (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).Enabled = true;
                    (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).Do_Update(true);        // 開始更新
                }
                this.Hide();
            }
            else if (sender == this.btn_Cancel) // 取消
            {
                if (System.Windows.Forms.Application.OpenForms["Form1"] != null)
                    (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).Enabled = true;

                this.Hide();
            }


            label_ForceUpdateMsg.Focus();
        }

        /// <summary>
        /// Button MouseEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseEnter(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
            if (btn == this.btn_Comfirm)       // 強制更新
                btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_H);
            else if (btn == this.btn_Cancel)   // 取消
                btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_H);

            btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;

            label_ForceUpdateMsg.Focus();
        }

        /// <summary>
        /// Button MouseLeave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseLeave(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
            if (btn == this.btn_Comfirm)       // 強制更新
                this.btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_D);
            else if (btn == this.btn_Cancel)   // 取消
                this.btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_D);

            label_ForceUpdateMsg.Focus();
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForceUpdate_PopUpForm));
            this.btn_Comfirm = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.label_ForceUpdateMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_Comfirm
            // 
            this.btn_Comfirm.BackgroundImage = global::GameUpdater.Properties.Resources.ftp_but_D_15b;
            this.btn_Comfirm.FlatAppearance.BorderSize = 0;
            this.btn_Comfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Comfirm.Location = new System.Drawing.Point(126, 197);
            this.btn_Comfirm.Name = "btn_Comfirm";
            this.btn_Comfirm.Size = new System.Drawing.Size(110, 40);
            this.btn_Comfirm.TabIndex = 5;
            this.btn_Comfirm.TabStop = false;
            this.btn_Comfirm.UseVisualStyleBackColor = true;
            this.btn_Comfirm.Click += new System.EventHandler(this.Btn_MouseClick);
            this.btn_Comfirm.MouseEnter += new System.EventHandler(this.Btn_MouseEnter);
            this.btn_Comfirm.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.BackgroundImage = global::GameUpdater.Properties.Resources.ftp_but_D_16b;
            this.btn_Cancel.FlatAppearance.BorderSize = 0;
            this.btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Cancel.Location = new System.Drawing.Point(358, 197);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(110, 40);
            this.btn_Cancel.TabIndex = 6;
            this.btn_Cancel.TabStop = false;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.Btn_MouseClick);
            this.btn_Cancel.MouseEnter += new System.EventHandler(this.Btn_MouseEnter);
            this.btn_Cancel.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);
            // 
            // label_ForceUpdateMsg
            // 
            this.label_ForceUpdateMsg.AutoSize = true;
            this.label_ForceUpdateMsg.BackColor = System.Drawing.Color.Transparent;
            this.label_ForceUpdateMsg.Font = new System.Drawing.Font("Microsoft YaHei UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ForceUpdateMsg.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label_ForceUpdateMsg.Location = new System.Drawing.Point(75, 72);
            this.label_ForceUpdateMsg.Name = "label_ForceUpdateMsg";
            this.label_ForceUpdateMsg.Size = new System.Drawing.Size(449, 75);
            this.label_ForceUpdateMsg.TabIndex = 7;
            this.label_ForceUpdateMsg.Text = "按下強制更新之後，將會花些許時間下載所有檔案。\r\n\r\n您確定要這樣做嗎？";
            this.label_ForceUpdateMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ForceUpdate_PopUpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::GameUpdater.Properties.Resources.ftp_bg_05b;
            this.ClientSize = new System.Drawing.Size(600, 244);
            this.Controls.Add(this.label_ForceUpdateMsg);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Comfirm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(600, 244);
            this.Name = "ForceUpdate_PopUpForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ForceUpdate_PopUpForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
