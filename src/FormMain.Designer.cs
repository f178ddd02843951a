namespace PicasaDownloader
{
    partial class FormMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.btnDownload = new System.Windows.Forms.Button();
            this.progressDownload = new System.Windows.Forms.ProgressBar();
            this.btnList = new System.Windows.Forms.Button();
            this.lstAlbum = new System.Windows.Forms.ListView();
            this.colAlbumId = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAlbumTitle = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colUpdated = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAlbumUrl = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colPhotosNumber = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.mnuAlbum = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAlbumOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAlbumPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAlbumDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.txtUserId = new System.Windows.Forms.TextBox();
            this.lblUserId = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.LinkLabel();
            this.cboBWNum = new System.Windows.Forms.ComboBox();
            this.lblThreadNum = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.mnuAlbum.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.AutoSize = true;
            this.btnDownload.Enabled = false;
            this.btnDownload.Location = new System.Drawing.Point(727, 279);
            this.btnDownload.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(101, 27);
            this.btnDownload.TabIndex = 1;
            this.btnDownload.Text = "开始下载";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // progressDownload
            // 
            this.progressDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressDownload.Location = new System.Drawing.Point(12, 280);
            this.progressDownload.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressDownload.Name = "progressDownload";
            this.progressDownload.Size = new System.Drawing.Size(709, 26);
            this.progressDownload.TabIndex = 2;
            // 
            // btnList
            // 
            this.btnList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnList.AutoSize = true;
            this.btnList.Enabled = false;
            this.btnList.Location = new System.Drawing.Point(709, 2);
            this.btnList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnList.Name = "btnList";
            this.btnList.Size = new System.Drawing.Size(73, 27);
            this.btnList.TabIndex = 3;
            this.btnList.Text = "获取相册";
            this.btnList.UseVisualStyleBackColor = true;
            this.btnList.Click += new System.EventHandler(this.btnList_Click);
            // 
            // lstAlbum
            // 
            this.lstAlbum.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstAlbum.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAlbumId,
            this.colAlbumTitle,
            this.colUpdated,
            this.colAlbumUrl,
            this.colPhotosNumber,
            this.colStatus});
            this.lstAlbum.ContextMenuStrip = this.mnuAlbum;
            this.lstAlbum.FullRowSelect = true;
            this.lstAlbum.HideSelection = false;
            this.lstAlbum.Location = new System.Drawing.Point(15, 35);
            this.lstAlbum.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lstAlbum.Name = "lstAlbum";
            this.lstAlbum.Size = new System.Drawing.Size(819, 236);
            this.lstAlbum.TabIndex = 4;
            this.lstAlbum.UseCompatibleStateImageBehavior = false;
            this.lstAlbum.View = System.Windows.Forms.View.Details;
            this.lstAlbum.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstAlbum_ColumnClick);
            // 
            // colAlbumId
            // 
            this.colAlbumId.Text = "相册ID";
            // 
            // colAlbumTitle
            // 
            this.colAlbumTitle.Text = "相册标题";
            // 
            // colUpdated
            // 
            this.colUpdated.Text = "更新日期";
            this.colUpdated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colAlbumUrl
            // 
            this.colAlbumUrl.Text = "相册地址";
            // 
            // colPhotosNumber
            // 
            this.colPhotosNumber.Text = "数量";
            this.colPhotosNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colStatus
            // 
            this.colStatus.Text = "已下载";
            this.colStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mnuAlbum
            // 
            this.mnuAlbum.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAlbumOpen,
            this.mnuAlbumPreview,
            this.mnuAlbumDownload});
            this.mnuAlbum.Name = "contextMenuStrip1";
            this.mnuAlbum.Size = new System.Drawing.Size(167, 70);
            this.mnuAlbum.Opening += new System.ComponentModel.CancelEventHandler(this.mnuAlbum_Opening);
            // 
            // mnuAlbumOpen
            // 
            this.mnuAlbumOpen.Name = "mnuAlbumOpen";
            this.mnuAlbumOpen.Size = new System.Drawing.Size(166, 22);
            this.mnuAlbumOpen.Text = "浏览器中打开相册";
            this.mnuAlbumOpen.Click += new System.EventHandler(this.mnuAlbumOpen_Click);
            // 
            // mnuAlbumPreview
            // 
            this.mnuAlbumPreview.Name = "mnuAlbumPreview";
            this.mnuAlbumPreview.Size = new System.Drawing.Size(166, 22);
            this.mnuAlbumPreview.Text = "预览";
            this.mnuAlbumPreview.Click += new System.EventHandler(this.mnuAlbumPreview_Click);
            // 
            // mnuAlbumDownload
            // 
            this.mnuAlbumDownload.Name = "mnuAlbumDownload";
            this.mnuAlbumDownload.Size = new System.Drawing.Size(166, 22);
            this.mnuAlbumDownload.Text = "下载";
            this.mnuAlbumDownload.Click += new System.EventHandler(this.mnuAlbumDownload_Click);
            // 
            // txtUserId
            // 
            this.txtUserId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserId.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtUserId.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtUserId.Location = new System.Drawing.Point(76, 4);
            this.txtUserId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new System.Drawing.Size(627, 23);
            this.txtUserId.TabIndex = 5;
            this.txtUserId.TextChanged += new System.EventHandler(this.txtUserId_TextChanged);
            this.txtUserId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUserId_KeyDown);
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUserId.Location = new System.Drawing.Point(11, 9);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new System.Drawing.Size(59, 13);
            this.lblUserId.TabIndex = 6;
            this.lblUserId.Text = "用户ID：";
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.Location = new System.Drawing.Point(10, 315);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(605, 22);
            this.lblInfo.TabIndex = 8;
            this.lblInfo.TabStop = true;
            this.lblInfo.Text = "准备就绪";
            this.lblInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // cboBWNum
            // 
            this.cboBWNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBWNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBWNum.FormattingEnabled = true;
            this.cboBWNum.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "8"});
            this.cboBWNum.Location = new System.Drawing.Point(784, 312);
            this.cboBWNum.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cboBWNum.Name = "cboBWNum";
            this.cboBWNum.Size = new System.Drawing.Size(44, 25);
            this.cboBWNum.TabIndex = 10;
            this.cboBWNum.SelectedIndexChanged += new System.EventHandler(this.cboBWNum_SelectedIndexChanged);
            // 
            // lblThreadNum
            // 
            this.lblThreadNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThreadNum.AutoSize = true;
            this.lblThreadNum.Location = new System.Drawing.Point(738, 315);
            this.lblThreadNum.Name = "lblThreadNum";
            this.lblThreadNum.Size = new System.Drawing.Size(44, 17);
            this.lblThreadNum.TabIndex = 11;
            this.lblThreadNum.Text = "线程数";
            // 
            // btnLogin
            // 
            this.btnLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogin.Location = new System.Drawing.Point(784, 2);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(50, 27);
            this.btnLogin.TabIndex = 12;
            this.btnLogin.Text = "登录";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(846, 340);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblUserId);
            this.Controls.Add(this.lstAlbum);
            this.Controls.Add(this.txtUserId);
            this.Controls.Add(this.lblThreadNum);
            this.Controls.Add(this.progressDownload);
            this.Controls.Add(this.btnList);
            this.Controls.Add(this.cboBWNum);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.lblInfo);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Picasa下载器 ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.ResizeEnd += new System.EventHandler(this.FormMain_ResizeEnd);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.mnuAlbum.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ProgressBar progressDownload;
        private System.Windows.Forms.Button btnList;
        private System.Windows.Forms.ListView lstAlbum;
        private System.Windows.Forms.TextBox txtUserId;
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.LinkLabel lblInfo;
        private System.Windows.Forms.ContextMenuStrip mnuAlbum;
        private System.Windows.Forms.ToolStripMenuItem mnuAlbumPreview;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ComboBox cboBWNum;
        private System.Windows.Forms.Label lblThreadNum;
        private System.Windows.Forms.ToolStripMenuItem mnuAlbumOpen;
        private System.Windows.Forms.ColumnHeader colAlbumUrl;
        private System.Windows.Forms.ColumnHeader colAlbumTitle;
        private System.Windows.Forms.ColumnHeader colPhotosNumber;
        private System.Windows.Forms.ColumnHeader colUpdated;
        private System.Windows.Forms.ColumnHeader colAlbumId;
        private System.Windows.Forms.ToolStripMenuItem mnuAlbumDownload;
        private System.Windows.Forms.Button btnLogin;
    }
}
