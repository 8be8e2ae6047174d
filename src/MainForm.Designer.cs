namespace BouyomiDiscord
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.gbDiscord = new System.Windows.Forms.GroupBox();
            this.lblDiscordStatus = new System.Windows.Forms.Label();
            this.lblBotToken = new System.Windows.Forms.Label();
            this.tbBotToken = new System.Windows.Forms.TextBox();
            this.cbDiscordConnectOnLogin = new System.Windows.Forms.CheckBox();
            this.btnConnectServer = new System.Windows.Forms.Button();
            this.btnDisconnectServer = new System.Windows.Forms.Button();
            this.lblServerName = new System.Windows.Forms.Label();
            this.cbVoiceChannel = new System.Windows.Forms.ComboBox();
            this.btnConnectVC = new System.Windows.Forms.Button();
            this.lblCurrentVC = new System.Windows.Forms.Label();
            this.gbBouyomi = new System.Windows.Forms.GroupBox();
            this.lblBouyomiStatus = new System.Windows.Forms.Label();
            this.lblBouyomiExePath = new System.Windows.Forms.Label();
            this.tbBouyomiExePath = new System.Windows.Forms.TextBox();
            this.btnBrowseBouyomiExe = new System.Windows.Forms.Button();
            this.cbBouyomiRunOnLogin = new System.Windows.Forms.CheckBox();
            this.lblBouyomiLinkPort = new System.Windows.Forms.Label();
            this.nudBouyomiLinkPort = new System.Windows.Forms.NumericUpDown();
            this.btnInstallLibrary = new System.Windows.Forms.Button();
            this.gbSpeech = new System.Windows.Forms.GroupBox();
            this.lblSpeechStatus = new System.Windows.Forms.Label();
            this.btnStartRecognize = new System.Windows.Forms.Button();
            this.btnStopRecognize = new System.Windows.Forms.Button();
            this.wv = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.ofdBouyomiExe = new System.Windows.Forms.OpenFileDialog();
            this.gbDiscord.SuspendLayout();
            this.gbBouyomi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBouyomiLinkPort)).BeginInit();
            this.gbSpeech.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wv)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDiscord
            // 
            this.gbDiscord.Controls.Add(this.lblDiscordStatus);
            this.gbDiscord.Controls.Add(this.lblBotToken);
            this.gbDiscord.Controls.Add(this.tbBotToken);
            this.gbDiscord.Controls.Add(this.cbDiscordConnectOnLogin);
            this.gbDiscord.Controls.Add(this.btnConnectServer);
            this.gbDiscord.Controls.Add(this.btnDisconnectServer);
            this.gbDiscord.Controls.Add(this.lblServerName);
            this.gbDiscord.Controls.Add(this.cbVoiceChannel);
            this.gbDiscord.Controls.Add(this.btnConnectVC);
            this.gbDiscord.Controls.Add(this.lblCurrentVC);
            this.gbDiscord.Location = new System.Drawing.Point(12, 12);
            this.gbDiscord.Name = "gbDiscord";
            this.gbDiscord.Size = new System.Drawing.Size(600, 160);
            this.gbDiscord.TabIndex = 0;
            this.gbDiscord.TabStop = false;
            this.gbDiscord.Text = "Discord連携";
            // 
            // lblDiscordStatus
            // 
            this.lblDiscordStatus.AutoSize = true;
            this.lblDiscordStatus.Location = new System.Drawing.Point(12, 22);
            this.lblDiscordStatus.Name = "lblDiscordStatus";
            this.lblDiscordStatus.Size = new System.Drawing.Size(41, 12);
            this.lblDiscordStatus.TabIndex = 0;
            this.lblDiscordStatus.Text = "状態: 準備中";
            // 
            // lblBotToken
            // 
            this.lblBotToken.AutoSize = true;
            this.lblBotToken.Location = new System.Drawing.Point(12, 48);
            this.lblBotToken.Name = "lblBotToken";
            this.lblBotToken.Size = new System.Drawing.Size(68, 12);
            this.lblBotToken.TabIndex = 1;
            this.lblBotToken.Text = "BOTトークン";
            // 
            // tbBotToken
            // 
            this.tbBotToken.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::BouyomiDiscord.Properties.Settings.Default, "DISCORD_BOT_TOKEN", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbBotToken.Location = new System.Drawing.Point(120, 45);
            this.tbBotToken.Name = "tbBotToken";
            this.tbBotToken.Size = new System.Drawing.Size(466, 19);
            this.tbBotToken.TabIndex = 2;
            this.tbBotToken.UseSystemPasswordChar = true;
            // 
            // cbDiscordConnectOnLogin
            // 
            this.cbDiscordConnectOnLogin.AutoSize = true;
            this.cbDiscordConnectOnLogin.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::BouyomiDiscord.Properties.Settings.Default, "DISCORD_CONNECT_ON_LOGIN", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbDiscordConnectOnLogin.Location = new System.Drawing.Point(120, 72);
            this.cbDiscordConnectOnLogin.Name = "cbDiscordConnectOnLogin";
            this.cbDiscordConnectOnLogin.Size = new System.Drawing.Size(108, 16);
            this.cbDiscordConnectOnLogin.TabIndex = 3;
            this.cbDiscordConnectOnLogin.Text = "起動時に接続する";
            this.cbDiscordConnectOnLogin.UseVisualStyleBackColor = true;
            // 
            // btnConnectServer
            // 
            this.btnConnectServer.Location = new System.Drawing.Point(420, 68);
            this.btnConnectServer.Name = "btnConnectServer";
            this.btnConnectServer.Size = new System.Drawing.Size(80, 23);
            this.btnConnectServer.TabIndex = 4;
            this.btnConnectServer.Text = "接続";
            this.btnConnectServer.UseVisualStyleBackColor = true;
            this.btnConnectServer.Click += new System.EventHandler(this.btnConnectServer_Click);
            // 
            // btnDisconnectServer
            // 
            this.btnDisconnectServer.Location = new System.Drawing.Point(506, 68);
            this.btnDisconnectServer.Name = "btnDisconnectServer";
            this.btnDisconnectServer.Size = new System.Drawing.Size(80, 23);
            this.btnDisconnectServer.TabIndex = 5;
            this.btnDisconnectServer.Text = "切断";
            this.btnDisconnectServer.UseVisualStyleBackColor = true;
            this.btnDisconnectServer.Click += new System.EventHandler(this.btnDisconnectServer_Click);
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(12, 102);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(41, 12);
            this.lblServerName.TabIndex = 6;
            this.lblServerName.Text = "サーバ: ";
            // 
            // cbVoiceChannel
            // 
            this.cbVoiceChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVoiceChannel.Location = new System.Drawing.Point(120, 126);
            this.cbVoiceChannel.Name = "cbVoiceChannel";
            this.cbVoiceChannel.Size = new System.Drawing.Size(200, 20);
            this.cbVoiceChannel.TabIndex = 7;
            // 
            // btnConnectVC
            // 
            this.btnConnectVC.Location = new System.Drawing.Point(326, 124);
            this.btnConnectVC.Name = "btnConnectVC";
            this.btnConnectVC.Size = new System.Drawing.Size(90, 23);
            this.btnConnectVC.TabIndex = 8;
            this.btnConnectVC.Text = "VC接続/切断";
            this.btnConnectVC.UseVisualStyleBackColor = true;
            this.btnConnectVC.Click += new System.EventHandler(this.btnConnectVC_Click);
            // 
            // lblCurrentVC
            // 
            this.lblCurrentVC.AutoSize = true;
            this.lblCurrentVC.Location = new System.Drawing.Point(12, 129);
            this.lblCurrentVC.Name = "lblCurrentVC";
            this.lblCurrentVC.Size = new System.Drawing.Size(41, 12);
            this.lblCurrentVC.TabIndex = 9;
            this.lblCurrentVC.Text = "VC: ";
            // 
            // gbBouyomi
            // 
            this.gbBouyomi.Controls.Add(this.lblBouyomiStatus);
            this.gbBouyomi.Controls.Add(this.lblBouyomiExePath);
            this.gbBouyomi.Controls.Add(this.tbBouyomiExePath);
            this.gbBouyomi.Controls.Add(this.btnBrowseBouyomiExe);
            this.gbBouyomi.Controls.Add(this.cbBouyomiRunOnLogin);
            this.gbBouyomi.Controls.Add(this.lblBouyomiLinkPort);
            this.gbBouyomi.Controls.Add(this.nudBouyomiLinkPort);
            this.gbBouyomi.Controls.Add(this.btnInstallLibrary);
            this.gbBouyomi.Location = new System.Drawing.Point(12, 178);
            this.gbBouyomi.Name = "gbBouyomi";
            this.gbBouyomi.Size = new System.Drawing.Size(600, 130);
            this.gbBouyomi.TabIndex = 1;
            this.gbBouyomi.TabStop = false;
            this.gbBouyomi.Text = "棒読み連携";
            // 
            // lblBouyomiStatus
            // 
            this.lblBouyomiStatus.AutoSize = true;
            this.lblBouyomiStatus.Location = new System.Drawing.Point(12, 22);
            this.lblBouyomiStatus.Name = "lblBouyomiStatus";
            this.lblBouyomiStatus.Size = new System.Drawing.Size(41, 12);
            this.lblBouyomiStatus.TabIndex = 0;
            this.lblBouyomiStatus.Text = "状態: 準備中";
            // 
            // lblBouyomiExePath
            // 
            this.lblBouyomiExePath.AutoSize = true;
            this.lblBouyomiExePath.Location = new System.Drawing.Point(12, 48);
            this.lblBouyomiExePath.Name = "lblBouyomiExePath";
            this.lblBouyomiExePath.Size = new System.Drawing.Size(100, 12);
            this.lblBouyomiExePath.TabIndex = 1;
            this.lblBouyomiExePath.Text = "棒読みちゃんEXE";
            // 
            // tbBouyomiExePath
            // 
            this.tbBouyomiExePath.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::BouyomiDiscord.Properties.Settings.Default, "BOUYOMI_EXE_PATH", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbBouyomiExePath.Location = new System.Drawing.Point(120, 45);
            this.tbBouyomiExePath.Name = "tbBouyomiExePath";
            this.tbBouyomiExePath.Size = new System.Drawing.Size(380, 19);
            this.tbBouyomiExePath.TabIndex = 2;
            // 
            // btnBrowseBouyomiExe
            // 
            this.btnBrowseBouyomiExe.Location = new System.Drawing.Point(506, 43);
            this.btnBrowseBouyomiExe.Name = "btnBrowseBouyomiExe";
            this.btnBrowseBouyomiExe.Size = new System.Drawing.Size(80, 23);
            this.btnBrowseBouyomiExe.TabIndex = 3;
            this.btnBrowseBouyomiExe.Text = "参照...";
            this.btnBrowseBouyomiExe.UseVisualStyleBackColor = true;
            this.btnBrowseBouyomiExe.Click += new System.EventHandler(this.btnBrowseBouyomiExe_Click);
            // 
            // cbBouyomiRunOnLogin
            // 
            this.cbBouyomiRunOnLogin.AutoSize = true;
            this.cbBouyomiRunOnLogin.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::BouyomiDiscord.Properties.Settings.Default, "BOUYOMI_RUN_ON_LOGIN", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbBouyomiRunOnLogin.Location = new System.Drawing.Point(120, 72);
            this.cbBouyomiRunOnLogin.Name = "cbBouyomiRunOnLogin";
            this.cbBouyomiRunOnLogin.Size = new System.Drawing.Size(180, 16);
            this.cbBouyomiRunOnLogin.TabIndex = 4;
            this.cbBouyomiRunOnLogin.Text = "起動時に棒読みちゃんを起動する";
            this.cbBouyomiRunOnLogin.UseVisualStyleBackColor = true;
            // 
            // lblBouyomiLinkPort
            // 
            this.lblBouyomiLinkPort.AutoSize = true;
            this.lblBouyomiLinkPort.Location = new System.Drawing.Point(12, 100);
            this.lblBouyomiLinkPort.Name = "lblBouyomiLinkPort";
            this.lblBouyomiLinkPort.Size = new System.Drawing.Size(60, 12);
            this.lblBouyomiLinkPort.TabIndex = 5;
            this.lblBouyomiLinkPort.Text = "連携ポート";
            // 
            // nudBouyomiLinkPort
            // 
            this.nudBouyomiLinkPort.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::BouyomiDiscord.Properties.Settings.Default, "BOUYOMI_LINK_PORT", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.nudBouyomiLinkPort.Location = new System.Drawing.Point(120, 97);
            this.nudBouyomiLinkPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudBouyomiLinkPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBouyomiLinkPort.Name = "nudBouyomiLinkPort";
            this.nudBouyomiLinkPort.Size = new System.Drawing.Size(80, 19);
            this.nudBouyomiLinkPort.TabIndex = 6;
            this.nudBouyomiLinkPort.Value = new decimal(new int[] {
            38723,
            0,
            0,
            0});
            // 
            // btnInstallLibrary
            // 
            this.btnInstallLibrary.Location = new System.Drawing.Point(406, 94);
            this.btnInstallLibrary.Name = "btnInstallLibrary";
            this.btnInstallLibrary.Size = new System.Drawing.Size(180, 23);
            this.btnInstallLibrary.TabIndex = 7;
            this.btnInstallLibrary.Text = "連携プラグインをインストール";
            this.btnInstallLibrary.UseVisualStyleBackColor = true;
            this.btnInstallLibrary.Click += new System.EventHandler(this.btnInstallLibrary_Click);
            // 
            // gbSpeech
            // 
            this.gbSpeech.Controls.Add(this.lblSpeechStatus);
            this.gbSpeech.Controls.Add(this.btnStartRecognize);
            this.gbSpeech.Controls.Add(this.btnStopRecognize);
            this.gbSpeech.Controls.Add(this.wv);
            this.gbSpeech.Location = new System.Drawing.Point(12, 314);
            this.gbSpeech.Name = "gbSpeech";
            this.gbSpeech.Size = new System.Drawing.Size(600, 120);
            this.gbSpeech.TabIndex = 2;
            this.gbSpeech.TabStop = false;
            this.gbSpeech.Text = "音声認識";
            // 
            // lblSpeechStatus
            // 
            this.lblSpeechStatus.AutoSize = true;
            this.lblSpeechStatus.Location = new System.Drawing.Point(12, 22);
            this.lblSpeechStatus.Name = "lblSpeechStatus";
            this.lblSpeechStatus.Size = new System.Drawing.Size(41, 12);
            this.lblSpeechStatus.TabIndex = 0;
            this.lblSpeechStatus.Text = "状態: 準備中";
            // 
            // btnStartRecognize
            // 
            this.btnStartRecognize.Location = new System.Drawing.Point(12, 48);
            this.btnStartRecognize.Name = "btnStartRecognize";
            this.btnStartRecognize.Size = new System.Drawing.Size(80, 23);
            this.btnStartRecognize.TabIndex = 1;
            this.btnStartRecognize.Text = "開始";
            this.btnStartRecognize.UseVisualStyleBackColor = true;
            this.btnStartRecognize.Click += new System.EventHandler(this.btnStartRecognize_Click);
            // 
            // btnStopRecognize
            // 
            this.btnStopRecognize.Location = new System.Drawing.Point(12, 80);
            this.btnStopRecognize.Name = "btnStopRecognize";
            this.btnStopRecognize.Size = new System.Drawing.Size(80, 23);
            this.btnStopRecognize.TabIndex = 2;
            this.btnStopRecognize.Text = "停止";
            this.btnStopRecognize.UseVisualStyleBackColor = true;
            this.btnStopRecognize.Click += new System.EventHandler(this.btnStopRecognize_Click);
            // 
            // wv
            // 
            this.wv.CreationProperties = null;
            this.wv.DefaultBackgroundColor = System.Drawing.Color.White;
            this.wv.Location = new System.Drawing.Point(120, 18);
            this.wv.Name = "wv";
            this.wv.Size = new System.Drawing.Size(466, 94);
            this.wv.TabIndex = 3;
            this.wv.ZoomFactor = 1D;
            // 
            // tbLog
            // 
            this.tbLog.Location = new System.Drawing.Point(12, 440);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Size = new System.Drawing.Size(600, 150);
            this.tbLog.TabIndex = 3;
            // 
            // ofdBouyomiExe
            // 
            this.ofdBouyomiExe.Title = "棒読みちゃんEXEファイルの指定";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 602);
            this.Controls.Add(this.gbDiscord);
            this.Controls.Add(this.gbBouyomi);
            this.Controls.Add(this.gbSpeech);
            this.Controls.Add(this.tbLog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "BouyomiDiscord";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.gbDiscord.ResumeLayout(false);
            this.gbDiscord.PerformLayout();
            this.gbBouyomi.ResumeLayout(false);
            this.gbBouyomi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBouyomiLinkPort)).EndInit();
            this.gbSpeech.ResumeLayout(false);
            this.gbSpeech.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbDiscord;
        private System.Windows.Forms.Label lblDiscordStatus;
        private System.Windows.Forms.Label lblBotToken;
        private System.Windows.Forms.TextBox tbBotToken;
        private System.Windows.Forms.CheckBox cbDiscordConnectOnLogin;
        private System.Windows.Forms.Button btnConnectServer;
        private System.Windows.Forms.Button btnDisconnectServer;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.ComboBox cbVoiceChannel;
        private System.Windows.Forms.Button btnConnectVC;
        private System.Windows.Forms.Label lblCurrentVC;
        private System.Windows.Forms.GroupBox gbBouyomi;
        private System.Windows.Forms.Label lblBouyomiStatus;
        private System.Windows.Forms.Label lblBouyomiExePath;
        private System.Windows.Forms.TextBox tbBouyomiExePath;
        private System.Windows.Forms.Button btnBrowseBouyomiExe;
        private System.Windows.Forms.CheckBox cbBouyomiRunOnLogin;
        private System.Windows.Forms.Label lblBouyomiLinkPort;
        private System.Windows.Forms.NumericUpDown nudBouyomiLinkPort;
        private System.Windows.Forms.Button btnInstallLibrary;
        private System.Windows.Forms.GroupBox gbSpeech;
        private System.Windows.Forms.Label lblSpeechStatus;
        private System.Windows.Forms.Button btnStartRecognize;
        private System.Windows.Forms.Button btnStopRecognize;
        public Microsoft.Web.WebView2.WinForms.WebView2 wv;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.OpenFileDialog ofdBouyomiExe;
    }
}
