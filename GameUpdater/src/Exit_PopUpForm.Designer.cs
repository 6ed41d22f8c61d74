namespace GameUpdater
{
    public class Exit_PopUpForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btn_Comfirm;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label label_LeaveMsg;

        public Exit_PopUpForm()
        {
            this.InitializeComponent();
            Init();
        }

        private void Init()
        {
            BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.EXIT_BG);
            btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_D);
            btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_D);
            label_LeaveMsg.Text = MessageMgr.m_PopUpMessage[1];

            this.Size = new System.Drawing.Size(294, 244);

            this.btn_Comfirm.Location = new System.Drawing.Point(23, 197);
            this.btn_Comfirm.Size = new System.Drawing.Size(110, 40);

            this.btn_Cancel.Location = new System.Drawing.Point(157, 197);
            this.btn_Cancel.Size = new System.Drawing.Size(110, 40);

            this.label_LeaveMsg.Location = new System.Drawing.Point(72, 92);
            this.label_LeaveMsg.Size = new System.Drawing.Size(159, 28);
        }

        /// <summary>
        /// EventHandler : Btn_MouseClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseClick(object sender, System.EventArgs e)
        {
            if (sender == this.btn_Comfirm) // 關閉程序
            {
                ProgramMgr.Close();
            }
            else if (sender == this.btn_Cancel) // 取消關閉
            {
                if (System.Windows.Forms.Application.OpenForms["Form1"] != null)
                    (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).Enabled = true;

                this.Hide();
            }

            label_LeaveMsg.Focus();
        }

        /// <summary>
        /// EventHandler : Btn_MouseEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseEnter(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
            if (btn == this.btn_Comfirm) // 關閉程序
                btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_H);
            else if (btn == this.btn_Cancel) // 取消關閉
                btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_H);

            btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            label_LeaveMsg.Focus();
        }

        /// <summary>
        /// EventHandler : Btn_MouseLeave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_MouseLeave(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
            if (btn == this.btn_Comfirm) // 關閉程序
                btn_Comfirm.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.COMFIRM_BTN_D);
            else if (btn == this.btn_Cancel) // 取消關閉
                this.btn_Cancel.BackgroundImage = ProgramMgr.m_ImgMgr.GetImg(ImgNo.CANCEL_BTN_D);

            label_LeaveMsg.Focus();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Exit_PopUpForm));
            this.btn_Comfirm = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.label_LeaveMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_Comfirm
            // 
            this.btn_Comfirm.BackgroundImage = global::GameUpdater.Properties.Resources.ftp_but_D_15b;
            this.btn_Comfirm.FlatAppearance.BorderSize = 0;
            this.btn_Comfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Comfirm.Location = new System.Drawing.Point(23, 197);
            this.btn_Comfirm.Name = "btn_Comfirm";
            this.btn_Comfirm.Size = new System.Drawing.Size(110, 40);
            this.btn_Comfirm.TabIndex = 4;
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
            this.btn_Cancel.Location = new System.Drawing.Point(157, 197);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(110, 40);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.TabStop = false;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.Btn_MouseClick);
            this.btn_Cancel.MouseEnter += new System.EventHandler(this.Btn_MouseEnter);
            this.btn_Cancel.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);
            // 
            // label_LeaveMsg
            // 
            this.label_LeaveMsg.AutoSize = true;
            this.label_LeaveMsg.BackColor = System.Drawing.Color.Transparent;
            this.label_LeaveMsg.Font = new System.Drawing.Font("Microsoft YaHei UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_LeaveMsg.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label_LeaveMsg.Location = new System.Drawing.Point(72, 92);
            this.label_LeaveMsg.Name = "label_LeaveMsg";
            this.label_LeaveMsg.Size = new System.Drawing.Size(159, 28);
            this.label_LeaveMsg.TabIndex = 6;
            this.label_LeaveMsg.Text = "您確定要離開？";
            this.label_LeaveMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Exit_PopUpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::GameUpdater.Properties.Resources.ftp_bg_04b;
            this.ClientSize = new System.Drawing.Size(294, 244);
            this.Controls.Add(this.label_LeaveMsg);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Comfirm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(294, 244);
            this.Name = "Exit_PopUpForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Exit_PopUpFOrm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
