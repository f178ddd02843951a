/*
 * Lists a user's photo albums from a web feed, downloads the photos of the selected albums into
 * per-album folders, and builds an HTML preview page of thumbnails. ListAlbums fetches the album
 * feed, with an OAuth access-token fragment appended when one is available, and fills the list
 * view, whose columns are addressed through ListSubItem. GetAlbums creates DownloadThreadNum
 * BackgroundWorkers and, through GetAlbum, hands each photo to the first idle worker, pumping UI
 * messages while it waits so that the ESC key can set Abort. Workers save files in BW_DoWork and
 * report back through BW_RunWorkerCompleted, which advances the progress bar and the
 * downloaded-count column. Failures collect in the shared summary object, which is shown once a
 * run ends; the token, thread count and user history live in application settings, which are saved
 * on closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Linq;

namespace PicasaDownloader
{
    public partial class FormMain : Form
    {
        #region 私有

        /// <summary>
        /// Collects failure and abort messages from the download, preview and worker code,
        /// including calls made on worker threads; GetAlbums clears it at the start of each run,
        /// and it is displayed only when HasMessages is true.
        /// </summary>
        private Summary summary = new Summary();
        /// <summary>
        /// Workers for the current download run: GetAlbums fills it with DownloadThreadNum new
        /// workers, GetAlbum scans it for an idle one, and GetAlbums empties it once none is busy.
        /// </summary>
        private List<BackgroundWorker> listDownloader = new List<BackgroundWorker>();
        /// <summary>
        /// Created in the constructor and installed as the list view's item sorter;
        /// lstAlbum_ColumnClick changes its column and direction before resorting.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        #endregion
        #region 接口

        #region Url
        /// <summary>
        /// Feed for one album's photos: {0} takes the user and {1} the album id. The query already
        /// begins with '?', which is why the token fragment from OauthAccessToken starts with
        /// '&amp;' and can be appended directly.
        /// </summary>
        private string AlbumDataUrl
        {
            get
            {
                return Properties.Settings.Default.PicasaWebUrl + "data/feed/base/user/{0}/albumid/{1}?alt=json&hl=en";
            }
        }

        /// <summary>
        /// Feed listing a user's albums; {0} takes AlbumUser, and ListAlbums appends the
        /// OauthAccessToken fragment right after the formatted string.
        /// </summary>
        private string AlbumsDataUrl
        {
            get
            {
                return Properties.Settings.Default.PicasaWebUrl + "data/feed/base/user/{0}?alt=json&hl=en";
            }
        }
        #endregion
        #region Oauth
        /// <summary>
        /// Sent as client_id in the authorization, code-exchange and refresh requests built below.
        /// </summary>
        private string ClientId
        {
            get
            {
                return "YOUR_CLIENT_ID.apps.googleusercontent.com";
            }
        }

        /// <summary>
        /// Sent as client_secret in the code-exchange and refresh requests.
        /// </summary>
        private string ClientSecret
        {
            get
            {
                return "YOUR_CLIENT_SECRET";
            }
        }

        /// <summary>
        /// The OAuth 2.0 out-of-band redirect value: the authorization page shows the code to the
        /// user instead of redirecting, which is why btnLogin_Click reads the code from the
        /// clipboard.
        /// </summary>
        private string RedirectURI
        {
            get
            {
                return "urn:ietf:wg:oauth:2.0:oob";
            }
        }

        /// <summary>
        /// Page opened in the browser by btnLogin_Click to ask the user for consent; the code it
        /// shows is then traded in through OauthTokenUrl.
        /// </summary>
        private string OauthAuthUrl
        {
            get
            {
                return string.Format(Properties.Settings.Default.AccountsUrl + "o/oauth2/auth?client_id={0}&redirect_uri={2}&scope=https://picasaweb.google.com/data/&response_type=code&hl=zh-cn", ClientId, ClientSecret, RedirectURI);
            }
        }

        /// <summary>
        /// The doubled braces survive this first string.Format as a literal "{0}", so GetOauthToken
        /// can format the result a second time with the authorization code, e.g. code abc gives
        /// "...&amp;code=abc&amp;grant_type=authorization_code".
        /// </summary>
        private string OauthTokenUrl
        {
            get
            {
                return string.Format(Properties.Settings.Default.AccountsUrl + "o/oauth2/token?client_id={0}&client_secret={1}&redirect_uri={2}&code={{0}}&grant_type=authorization_code", ClientId, ClientSecret, RedirectURI);
            }
        }

        /// <summary>
        /// Same two-stage formatting as OauthTokenUrl: the remaining {0} is filled with the stored
        /// refresh token by the OauthAccessToken getter.
        /// </summary>
        private string OauthRefreshUrl
        {
            get
            {
                return string.Format(Properties.Settings.Default.AccountsUrl + "o/oauth2/token?client_id={0}&client_secret={1}&refresh_token={{0}}&grant_type=refresh_token", ClientId, ClientSecret, RedirectURI);
            }
        }

        /// <summary>
        /// Returns a query fragment rather than the bare token: "&amp;access_token=..." when a
        /// token is available, otherwise an empty string, so callers can append the result to a
        /// feed URL in either case. Reading it can trigger a network request and writes the new
        /// token and expiry into settings.
        /// </summary>
        private string OauthAccessToken
        {
            get
            {
                // Expiry is compared with the local clock; after logout it is DateTime.MinValue,
                // so this branch is skipped.
                if (Properties.Settings.Default.OauthTokenExpire > DateTime.Now)
                {
                    return "&access_token=" + Properties.Settings.Default.OauthAccessToken;
                }
                // Without a refresh token, as before the first login or after logout, requests are
                // sent without any token.
                if (string.IsNullOrEmpty(OauthRefreshToken))
                {
                    return string.Empty;
                }
                // GetWebPageWithPost sends the query part of the refresh URL as a form body and
                // returns null on any failure, which yields the empty fragment below.
                var json = GetWebPageWithPost(new Uri(string.Format(OauthRefreshUrl, OauthRefreshToken)));
                if (string.IsNullOrEmpty(json))
                {
                    return string.Empty;
                }
                var o = JObject.Parse(json);
                // Only the access token and expiry are replaced; the stored refresh token is kept.
                // With expires_in of 3600 the new expiry lies one hour from now.
                OauthAccessToken = (string)o["access_token"];
                OauthTokenExpire = DateTime.Now.AddSeconds((int)o["expires_in"]);
                return "&access_token=" + Properties.Settings.Default.OauthAccessToken;
            }
            // Stores the bare token; the getter adds the "&access_token=" prefix itself.
            set
            {
                Properties.Settings.Default.OauthAccessToken = value;
            }
        }

        /// <summary>
        /// Backed directly by settings, so the value persists once FormMain_FormClosing saves them;
        /// an empty value turns off token refresh.
        /// </summary>
        private string OauthRefreshToken
        {
            get
            {
                return Properties.Settings.Default.OauthRefreshToken;
            }
            set
            {
                Properties.Settings.Default.OauthRefreshToken = value;
            }
        }

        /// <summary>
        /// Besides gating the cached token, this value decides the login button caption in the
        /// constructor: a future expiry shows the logout caption.
        /// </summary>
        private DateTime OauthTokenExpire
        {
            get
            {
                return Properties.Settings.Default.OauthTokenExpire;
            }
            set
            {
                Properties.Settings.Default.OauthTokenExpire = value;
            }
        }
        #endregion
        #region 常量
        //用来获取原尺寸图片
        private string FullSizeDownloadModifier
        {
            // Inserted right after the last '/' of a photo URL, e.g. ".../abc/photo.jpg" becomes
            // ".../abc/s0-d/photo.jpg"; used by GetAlbum and by the preview's link target.
            get
            {
                return "s0-d/";
            }
        }
        #endregion
        #region 配置
        /// <summary>
        /// Number of workers GetAlbums creates for a run; kept in settings and changed through
        /// cboBWNum, whose choices are 1, 2, 3, 4 and 8.
        /// </summary>
        private int DownloadThreadNum
        {
            get
            {
                return Properties.Settings.Default.DownloadThreadNum;
            }
            set
            {
                Properties.Settings.Default.DownloadThreadNum = value;
            }
        }
        #endregion
        #endregion
        #region 表现

        /// <summary>
        /// Set by ESC in FormMain_KeyDown and reset to false at the start of ListAlbums and
        /// GetAlbums; the download and preview loops check it between albums or photos, so
        /// downloads already handed to workers still complete but no new ones start.
        /// </summary>
        private bool Abort { get; set; }

        #region 页面布局
        /// <summary>
        /// Trimmed text of the user box; ListAlbums writes the normalized id back through the
        /// setter, which also raises txtUserId_TextChanged.
        /// </summary>
        private string AlbumUser
        {
            get
            {
                return txtUserId.Text.Trim();
            }
            set
            {
                txtUserId.Text = value;
            }
        }

        /// <summary>
        /// Ends with a directory separator so album folders can be formed by plain concatenation,
        /// e.g. this folder plus "123 - (Trip)".
        /// </summary>
        private string MyDownloadDir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + Path.DirectorySeparatorChar + "PicasaDownloaded" + Path.DirectorySeparatorChar;
            }
        }

        private string HomePageUrl
        {
            get
            {
                return "https://bitbucket.org/melnovia/picasadownloadermod/wiki/Home";
            }
        }

        private string LastVersionUrl
        {
            get
            {
                return "https://bitbucket.org/melnovia/picasadownloadermod/wiki/LastVersion";
            }
        }

        /// <summary>
        /// Appended to the window title in the constructor.
        /// </summary>
        private string CurrentVersion
        {
            get
            {
                return "20140223";
            }
        }

        private DateTime LastCheckVersionDate
        {
            get
            {
                return Properties.Settings.Default.LastCheckVersionDate;
            }
            set
            {
                Properties.Settings.Default.LastCheckVersionDate = value;
            }
        }

        /// <summary>
        /// Persisted user ids that seed the text box's autocomplete list; FormMain_FormClosing
        /// merges newly used ids back in.
        /// </summary>
        private StringCollection History
        {
            get
            {
                return Properties.Settings.Default.History;
            }
            set
            {
                Properties.Settings.Default.History = value;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Builds the controls, then restores state from settings: the thread-count choice, the
        /// autocomplete history and the login caption, which depends only on whether the stored
        /// token expiry lies in the future.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            this.Show();
            this.Text += CurrentVersion;
            this.ListAutoFit();
            // The combo holds strings, so the number is turned into text to match an item;
            // changing the selection raises cboBWNum_SelectedIndexChanged, which writes the same
            // value back.
            cboBWNum.SelectedItem = DownloadThreadNum.ToString();
            foreach (string str in History)
            {
                txtUserId.AutoCompleteCustomSource.Add(str);
            }
            // "注销" is the logout caption and "登录" the login caption; btnLogin_Click branches on
            // this text, so the caption itself carries the login state.
            this.btnLogin.Text = Properties.Settings.Default.OauthTokenExpire > DateTime.Now ? "注销" : "登录";

            // Create an instance of a ListView column sorter and assign it 
            // to the ListView.
            this.lvwColumnSorter = new ListViewColumnSorter();
            // Rows keep their insertion order until a column is clicked, because the sorter starts
            // with SortOrder.None, under which Compare returns 0 for every pair.
            this.lstAlbum.ListViewItemSorter = this.lvwColumnSorter;
        }

        /// <summary>
        /// 全部控件呈现后再置焦点到ID输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            txtUserId.Focus();
        }

        /// <summary>
        /// 自适应列表列宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_ResizeEnd(object sender, EventArgs e)
        {
            ListAutoFit();
        }

        /// <summary>
        /// Receives keys before the focused control because the designer sets KeyPreview; ESC only
        /// sets Abort, which the download and preview loops notice while they pump messages with
        /// Application.DoEvents.
        /// </summary>
        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Abort = true;
                return;
            }
            if (e.KeyCode == Keys.F1)
            {
                // F1 opens the project's home page with the default program.
                OpenInShell(HomePageUrl);
                return;
            }

            // Other keys stay unhandled so the focused control still processes them.
            e.Handled = false;
        }

        /// <summary>
        /// Adds each autocomplete entry not yet in History, then saves all settings, including the
        /// token, expiry and thread count.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (var item in txtUserId.AutoCompleteCustomSource)
            {
                if (!History.Contains(item.ToString()))
                {
                    History.Add(item.ToString());
                }
            }
            // 重新赋值，让设置知道集合已改动；Mono 只保存经过赋值的集合
            History = History;

            // 保存设置
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Creates the download folder on demand so the file manager opens an existing folder even
        /// before any download has run.
        /// </summary>
        private void lblInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!Directory.Exists(MyDownloadDir))
            {
                Directory.CreateDirectory(MyDownloadDir);
            }

            Process.Start("explorer.exe", MyDownloadDir);
        }

        private void btnList_Click(object sender, EventArgs e)
        {
            ListAlbums();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            GetAlbums();
        }

        private void mnuAlbum_Opening(object sender, CancelEventArgs e)
        {
            // Opening in the browser needs exactly one selected row; download and preview follow
            // btnDownload, which the designer disables and ListAlbums enables once a listing
            // finishes.
            mnuAlbumOpen.Enabled = (lstAlbum.SelectedItems.Count == 1);
            mnuAlbumDownload.Enabled = mnuAlbumPreview.Enabled = btnDownload.Enabled;
        }

        private void mnuAlbumOpen_Click(object sender, EventArgs e)
        {
            // Is there a selection? (can be more than 1)
            if (lstAlbum.SelectedItems.Count > 0 && lstAlbum.SelectedItems[0].Focused)
            {
                // Reads the hidden Url column, filled from the album entry's link in ListAlbums.
                string url = GetListSubItem(lstAlbum.SelectedItems[0].Index, ListSubItem.Url);
                OpenInShell(url);
            }
        }

        private void mnuAlbumPreview_Click(object sender, EventArgs e)
        {
            // Runs GetAlbumThumbs on a new thread; that method posts its whole body back to the UI
            // thread with BeginInvoke, so this handler returns before the preview is built.
            Thread backgroundThread = new Thread(new ThreadStart(GetAlbumThumbs));
            backgroundThread.Start();
        }

        private void mnuAlbumDownload_Click(object sender, EventArgs e)
        {
            // Shares the button's path so both start GetAlbums.
            btnDownload.PerformClick();
        }

        private void txtUserId_TextChanged(object sender, EventArgs e)
        {
            // Listing is enabled only when the trimmed input is non-empty.
            btnList.Enabled = !string.IsNullOrEmpty(AlbumUser);
        }

        private void txtUserId_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts listing; this test uses the untrimmed text, unlike
            // txtUserId_TextChanged.
            if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(txtUserId.Text))
            {
                ListAlbums();
            }
        }

        private void cboBWNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are strings such as "8", converted to the integer 8 and stored in settings at
            // once.
            DownloadThreadNum = Convert.ToInt32(cboBWNum.SelectedItem);
        }
        #endregion
        #region 逻辑
        /// <summary>
        /// The caption is the login state. Logging in opens the authorization page, waits for the
        /// user to copy the code shown there, and after OK exchanges the clipboard text for tokens;
        /// logging out clears all three stored values.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn.Text == "登录")
            {
                OpenInShell(OauthAuthUrl);

                // Blocks until the user confirms, giving time to copy the code before the
                // clipboard is read.
                if (MessageBox.Show("请在复制code后点确定！", "登录", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    //get code
                    IDataObject iData = Clipboard.GetDataObject();
                    {
                        if (iData.GetDataPresent(DataFormats.Text))
                        {
                            // The whole clipboard text is used as the code, without trimming.
                            string code = (string)iData.GetData(DataFormats.Text);
                            if (string.IsNullOrEmpty(code))
                            {
                                MessageBox.Show("未找到code！");
                                return;
                            }
                            if (GetOauthToken(code))
                            {
                                btn.Text = "注销";
                                lstAlbum.Items.Clear();
                                this.Activate();
                            }
                            else
                            {
                                MessageBox.Show("登录失败！");
                            }
                        }
                        else
                        {
                            MessageBox.Show("未找到code！");
                        }
                    }
                }
            }
            else
            {
                // A MinValue expiry plus an empty refresh token makes the OauthAccessToken getter
                // return an empty fragment, so later requests carry no token.
                OauthTokenExpire = DateTime.MinValue;
                OauthRefreshToken = string.Empty;
                OauthAccessToken = string.Empty;
                btn.Text = "登录";
                lstAlbum.Items.Clear();
            }
        }

        /// <summary>
        /// Exchanges the authorization code for tokens and stores the access token, refresh token
        /// and expiry; returns false when the POST yields no response text.
        /// </summary>
        private bool GetOauthToken(string code)
        {
            string url = string.Format(OauthTokenUrl, code);
            var json = GetWebPageWithPost(new Uri(url));
            if (!string.IsNullOrEmpty(json))
            {
                var o = JObject.Parse(json);
                OauthAccessToken = (string)o["access_token"];
                OauthRefreshToken = (string)o["refresh_token"];
                OauthTokenExpire = DateTime.Now.AddSeconds((int)o["expires_in"]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A ListView width of -1 sizes a column to its longest item and -2 to its header, with -2
        /// on the last column filling the remaining width; the Url column is kept at width 0 so it
        /// stays hidden but still holds its text.
        /// </summary>
        private void ListAutoFit()
        {
            // With no rows, sizing to content would shrink columns to nothing, so every visible
            // column is sized to its header.
            if (lstAlbum.Items.Count == 0)
            {
                for (int i = 0; i < lstAlbum.Columns.Count; i++)
                {
                    if (i == (int)ListSubItem.Url)
                    {
                        lstAlbum.Columns[i].Width = 0;
                    }
                    else
                    {
                        lstAlbum.Columns[i].Width = -2;
                    }
                }
                return;
            }
            for (int i = 0; i < lstAlbum.Columns.Count; i++)
            {
                if (i == (int)ListSubItem.Url)
                {
                    lstAlbum.Columns[i].Width = 0;
                }
                else if (i < (int)ListSubItem.Url)
                {
                    // Columns before Url are sized to their contents and columns after it to their
                    // headers.
                    lstAlbum.Columns[i].Width = -1;
                }
                else
                {
                    lstAlbum.Columns[i].Width = -2;
                }
            }
        }

        /// <summary>
        /// Replaces each of the nine characters Windows forbids in file names with '_', e.g.
        /// "a/b:c?" becomes "a_b_c_"; the result is used in folder and file names.
        /// </summary>
        internal string CleanupTitle(string title)
        {
            char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            foreach (char c in invalidChars)
                title = title.Replace(c, '_');

            return title;
        }

        /// <summary>
        /// 解码文件名和相册标题
        ///   可去除：+ /  %2B %26 
        /// </summary>
        /// <param name="name">8C%96%E7%BF%8F+%E8%98%91%E9%BA%BB</param>
        /// <returns></returns>
        private string DecodeName(string name)
        {
            // Unescapes three times so text escaped up to three levels deep is restored:
            // "a%25252F" becomes "a%252F", then "a%2F", then "a/", and CleanupTitle finally turns
            // it into "a_". Text without escapes passes through unchanged.
            return CleanupTitle(Uri.UnescapeDataString(Uri.UnescapeDataString(Uri.UnescapeDataString(name))));
        }

        /// <summary>HTTP GET方式请求数据.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <returns></returns>
        internal string GetWebPage(Uri url)
        {
            // Sends a GET and decodes the body as UTF-8; any exception returns null, which
            // ListAlbums reports as an unknown user and GetAlbum as a failed album.
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                var response = (HttpWebResponse)request.GetResponse();
                Stream receiveStream = response.GetResponseStream();
                byte[] buffer = new byte[8192];
                // One Decoder keeps state between reads, so a multi-byte UTF-8 character split
                // across two 8192-byte chunks is still decoded correctly.
                Decoder decoder = Encoding.UTF8.GetDecoder();
                // GetMaxCharCount gives the most chars one full buffer can produce, so GetChars
                // never overruns this array.
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                StringBuilder sb = new StringBuilder(8192);

                int count;
                do
                {
                    // The loop ends when Read returns 0 at end of stream; that last pass appends
                    // nothing.
                    count = receiveStream.Read(buffer, 0, buffer.Length);
                    int charCount = decoder.GetChars(buffer, 0, count, chars, 0);
                    sb.Append(chars, 0, charCount);
                }
                while (count > 0);
                // 关闭响应以释放连接，否则连接数用完后，后面的请求会一直等待
                response.Close();
                return sb.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Posts a URL's query as a form body to the part before '?', e.g. "x?a=1&amp;b=2" posts
        /// "a=1&amp;b=2" to "x", so OAuth codes and secrets travel in the body rather than the URL.
        /// Any failure returns null, including a URL without '?', where p[1] is out of range.
        /// </summary>
        internal string GetWebPageWithPost(Uri url)
        {
            try
            {
                string[] p = url.AbsoluteUri.Split('?');
                //创建WebRequest对象    
                var request = (HttpWebRequest)WebRequest.Create(p[0]);
                //创建POST方式的HTTP请求    
                request.Method = "POST";
                //POST的数据类型要设置为application/x-www-from-urlencoded    
                //这个跟在表单中的执行类型要一致，否则后台无法正确获得传递的参数值    
                request.ContentType = "application/x-www-form-urlencoded";
                //将POST字符串转换为byte[]    
                byte[] bs = Encoding.UTF8.GetBytes(p[1]);
                //指定POST数据的长度    
                request.ContentLength = bs.Length;
                //获得写入数据到当前流的对象    
                using (Stream reqstream = request.GetRequestStream())
                {
                    reqstream.Write(bs, 0, bs.Length);
                }

                var response = (HttpWebResponse)request.GetResponse();
                Stream receiveStream = response.GetResponseStream();
                byte[] buffer = new byte[8192];
                StringBuilder sb = new StringBuilder(8192);

                int count;
                do
                {
                    count = receiveStream.Read(buffer, 0, buffer.Length);
                    sb.Append(Encoding.UTF8.GetString(buffer, 0, count));
                }
                while (count > 0);
                // 关闭响应以释放连接，否则连接数用完后，后面的请求会一直等待
                response.Close();
                return sb.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Runs on worker threads: tries the download up to three times and returns the first
        /// decoded Bitmap; after three failures it records one summary entry and returns null,
        /// which BW_DoWork treats as nothing to save.
        /// </summary>
        internal Bitmap GetBitmap(PicasaEntry pe)
        {
            // For example, failures on tries 1 and 2 followed by success on try 3 return the
            // image, while a third failure leaves the loop with tries at 3.
            int tries = 0;

            do
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pe.Url);
                    // 照片先读进内存再关闭响应以释放连接（读取出错时也关闭）；Bitmap 要求它的流一直可读
                    Stream receiveStream = new MemoryStream();
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        response.GetResponseStream().CopyTo(receiveStream);
                    }
                    // Rewinds the copied data so Bitmap reads from its start.
                    receiveStream.Position = 0;

                    return new Bitmap(receiveStream);
                }
                catch (Exception)
                {
                    tries++;
                }
            }
            while (tries < 3);

            summary.Add(pe.Album, pe.Filename, "下载失败，请检查网络！", pe.Url.AbsoluteUri);
            return null;
        }

        /// <summary>
        /// Normalizes the user input, fetches the album feed and rebuilds the list with one row per
        /// album: id, title, updated date, link, photo count and the number of files already in
        /// that album's download folder. Runs on the UI thread and blocks it during the request.
        /// </summary>
        internal void ListAlbums()
        {
            // Input containing ".google.com/" followed, possibly after a "word/digits/" segment,
            // by a 21-digit number is reduced to that number; other input is left as it is.
            AlbumUser = Regex.Replace(AlbumUser, @".*\.google\.com/(\w+/\d+/)?(?<userid>\d{21}).*", "${userid}", RegexOptions.IgnoreCase);
            AlbumUser = Regex.Replace(AlbumUser, @"(?<userid>.+)@gmail.com", "${userid}", RegexOptions.IgnoreCase);

            int totaln = 0;
            Abort = false;
            // Controls are disabled for the duration and re-enabled in the finally block, even if
            // parsing throws.
            txtUserId.Enabled = btnDownload.Enabled = btnList.Enabled = btnLogin.Enabled = cboBWNum.Enabled = false;
            lstAlbum.BeginUpdate();
            try
            {
                lstAlbum.Items.Clear();
                lblInfo.Text = "正在获取相册列表...";
                // Repaints now so the status text shows before the blocking request.
                Update();
                var myUri = new Uri(string.Format(AlbumsDataUrl, AlbumUser) + OauthAccessToken);
                var json = GetWebPage(myUri);
                if (!string.IsNullOrEmpty(json))
                {
                    var jsonObject = JObject.Parse(json);
                    JObject feed = (JObject)jsonObject["feed"];
                    JArray entry = (JArray)feed["entry"];

                    // A feed without an "entry" array gives zero rows, and the count message still
                    // reports it.
                    if (entry != null)
                    {
                        //初始化相册下载记录
                        foreach (JObject jAlbum in entry)
                        {
                            totaln++;

                            string strId = (string)jAlbum["id"]["$t"];
                            // The album id is the last path segment of the entry id with any query
                            // removed, e.g. ".../albumid/123?x=1" gives "123".
                            string strId1 = strId.Split(new char[] { '/' }).Last();
                            string albumid = strId1.Split(new char[] { '?' }).First();

                            string strTitle = DecodeName((string)jAlbum["title"]["$t"]);

                            var item = lstAlbum.Items.Add(albumid);
                            item.SubItems.Add(strTitle);

                            DateTime updateddate;
                            // Unparseable dates leave the cell empty; the year-month-day format
                            // makes plain string sorting in ListViewColumnSorter follow date
                            // order.
                            if (DateTime.TryParse((string)jAlbum["updated"]["$t"], out updateddate) && updateddate > DateTime.MinValue)
                            {
                                item.SubItems.Add(updateddate.ToString("yyyy-MM-dd"));
                            }
                            else
                            {
                                item.SubItems.Add(string.Empty);
                            }

                            JArray link = (JArray)jAlbum["link"];
                            // The entry's second link goes into the hidden Url column used by the
                            // open-in-browser menu item.
                            item.SubItems.Add((string)link[1]["href"]);

                            string summary = (string)jAlbum["summary"]["$t"];
                            // A count of 0 is written when the summary HTML contains no photo
                            // number.
                            int photonum = GetPhotoNumber(summary);
                            if (photonum > 0)
                            {
                                item.SubItems.Add(photonum.ToString());
                            }
                            else
                            {
                                item.SubItems.Add("0");
                            }

                            // A title found in the summary's image alt text replaces the feed
                            // title when the two differ ignoring case; the folder name below uses
                            // the replaced title.
                            string summaryalbumname = GetSummaryAlbumName(summary);
                            if (!string.IsNullOrEmpty(summaryalbumname) && !summaryalbumname.Equals(strTitle, StringComparison.OrdinalIgnoreCase))
                            {
                                strTitle = summaryalbumname;
                                item.SubItems[1].Text = strTitle;
                            }

                            // Uses the "<id> - (<title>)" pattern that GetAlbum and BW_DoWork also
                            // build, e.g. id 123 and title Trip give "123 - (Trip)" under
                            // MyDownloadDir.
                            string downloaddir = string.Format("{0}{1} - ({2})", MyDownloadDir, albumid, strTitle);
                            DirectoryInfo di = new DirectoryInfo(downloaddir);
                            if (di.Exists)
                            {
                                // Counts every file in the folder, whatever its type.
                                int i = di.GetFiles().Count();
                                item.SubItems.Add(i.ToString());
                            }
                            else
                            {
                                item.SubItems.Add("0");
                            }

                        }

                        ListAutoFit();
                    }

                    lblInfo.Text = string.Format("已获取{0}个相册。", lstAlbum.Items.Count);
                }
                else
                {
                    lblInfo.Text = "用户未找到！";
                }
                // Only ids that returned albums join the autocomplete list, which
                // FormMain_FormClosing later copies into History.
                if (lstAlbum.Items.Count > 0 && !txtUserId.AutoCompleteCustomSource.Contains(AlbumUser))
                {
                    txtUserId.AutoCompleteCustomSource.Add(AlbumUser);
                }
            }
            finally
            {
                txtUserId.Enabled = btnDownload.Enabled = btnList.Enabled = btnLogin.Enabled = cboBWNum.Enabled = true;
                lstAlbum.EndUpdate();

                // After exactly 1000 albums a notice explains that only the newest 1000 albums can
                // be retrieved.
                if (totaln == 1000)
                {
                    MessageBox.Show("由于API的限制只可以获取最新的1000个相册，此次获取了全部可以获取到的相册。");
                }
            }
        }

        /// <summary>
        /// Takes the first number after "Number of Photos" and two further '&gt;' characters, e.g.
        /// "Number of Photos&lt;/td&gt;&lt;td&gt;42&lt;/td&gt;" gives 42; returns 0 when nothing
        /// matches.
        /// </summary>
        private int GetPhotoNumber(string summary)
        {
            int n = 0;

            // Create a Regex  
            Regex rx = new Regex(@"Number of Photos.*?>.*?>(\d+)<");
            // Get a Match and then all the Matches in the input  
            Match match = rx.Match(summary);
            if (match.Success)
            {
                int.TryParse(match.Groups[1].Value, out n);
            }

            return n;
        }

        /// <summary>
        /// Returns the decoded alt text of the first self-closing tag in the summary HTML, or null
        /// when there is none.
        /// </summary>
        private string GetSummaryAlbumName(string summary)
        {
            Regex rx = new Regex(@"alt=""(.+?)""\s*/>");
            Match match = rx.Match(summary);
            if (match.Success)
            {
                return DecodeName(match.Groups[1].Value);
            }

            return null;
        }

        /// <summary>
        /// Downloads every selected album. Order matters: workers exist before GetAlbum hands them
        /// photos, the progress maximum is set from the listed counts before any worker completes,
        /// and the wait loop keeps the UI responsive until the last worker ends, after which the
        /// summary is shown.
        /// </summary>
        internal void GetAlbums()
        {
            summary.Clear();
            Abort = false;
            txtUserId.Enabled = btnDownload.Enabled = btnList.Enabled = btnLogin.Enabled = cboBWNum.Enabled = false;

            // Fresh workers are created for each run; listDownloader is cleared again at the end.
            for (int i = 0; i < DownloadThreadNum; i++)
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(BW_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BW_RunWorkerCompleted);
                listDownloader.Add(bw);
            }

            int totalnumber = 0;
            // Sums the count column of the selected rows, e.g. 40 + 25 gives a maximum of 65;
            // unparseable counts add 0.
            foreach (int selectedIndice in lstAlbum.SelectedIndices)
            {
                int n;
                int.TryParse(GetListSubItem(selectedIndice, ListSubItem.Num), out n);
                totalnumber += n;
            }
            progressDownload.Minimum = 0;
            progressDownload.Maximum = totalnumber;
            progressDownload.Value = 0;

            foreach (int selectedIndice in lstAlbum.SelectedIndices)
            {
                // Abort set while an earlier album was downloading stops before the next album and
                // records which album was skipped.
                if (Abort)
                {
                    summary.Add(GetListSubItem(selectedIndice, ListSubItem.Name), string.Empty, "用户按ESC手动终止下载。", string.Empty);
                    break;
                }

                GetAlbum(selectedIndice);
            }

            bool downloadcompleted = true;
            do
            {
                // The scan ends with downloadcompleted true only when no worker reports IsBusy;
                // the first busy worker sets it false and the scan repeats after pumping messages.
                foreach (BackgroundWorker item in listDownloader)
                {
                    if (item.IsBusy)
                    {
                        downloadcompleted = false;
                        break;
                    }

                    downloadcompleted = true;
                }

                // Completion callbacks are posted to this UI thread, and IsBusy turns false only
                // once they run, so messages must be pumped here for the loop to end.
                Application.DoEvents();
            }
            while (!downloadcompleted);

            // The progress value counts finished workers, failures included, and is shown against
            // the expected total.
            lblInfo.Text = string.Format("已下载{0}/{1}个照片。", progressDownload.Value, totalnumber);
            listDownloader.Clear();
            txtUserId.Enabled = btnDownload.Enabled = btnList.Enabled = btnLogin.Enabled = cboBWNum.Enabled = true;

            // The summary is shown only if something was recorded during the run.
            if (summary.HasMessages)
            {
                summary.ResizeColumns();
                summary.ShowDialog();
            }
        }

        /// <summary>获取相册里所有照片
        /// 
        /// </summary>
        /// <param name="index"></param>
        internal void GetAlbum(int index)
        {
            #region 获取相册信息
            // Fetches one album's photo feed, resets that row's downloaded count to the files
            // already on disk, then hands each photo to the first idle worker. An empty feed
            // returns without a message; a failed request adds one summary entry under the album
            // id.
            string albumid = GetListSubItem(index, ListSubItem.Id);
            var myUri = new Uri(string.Format(AlbumDataUrl, AlbumUser, albumid) + OauthAccessToken);
            var json = GetWebPage(myUri);

            #endregion 相册
            #region 获取照片信息

            if (!string.IsNullOrEmpty(json))
            {
                var jsonObject = JObject.Parse(json);
                JObject feed = (JObject)jsonObject["feed"];
                JArray entry = (JArray)feed["entry"];
                if (entry == null)
                {
                    return;
                }

                #region picturefolder
                PicasaEntry pe;
                // pe is a struct filled in place; every RunWorkerAsync call receives a boxed copy,
                // so changing Url and Filename for the next photo does not affect work already
                // handed out.
                pe.AlbumIndex = index;
                pe.Album = CleanupTitle((string)feed["title"]["$t"]);
                pe.Title = (string)feed["title"]["$t"];
                string[] strId = ((string)feed["id"]["$t"]).Split(new char[] { '/' });
                // BW_DoWork builds the folder name from this last segment of the feed id.
                pe.Id = strId.Last();
                #endregion
                string downloaddir = string.Format("{0}{1} - ({2})", MyDownloadDir, albumid, pe.Album);
                DirectoryInfo di = new DirectoryInfo(downloaddir);
                if (di.Exists)
                {
                    int i = di.GetFiles().Count();
                    // The count starts from the files on disk, and BW_RunWorkerCompleted adds 1
                    // per finished photo.
                    UpdateListSubItem(index, ListSubItem.Status, i.ToString());
                }
                else
                {
                    UpdateListSubItem(index, ListSubItem.Status, "0");
                }

                foreach (JObject jPicture in entry)
                {
                    #region 原始图片URLs
                    string url = (string)jPicture["content"]["src"];
                    // Only these three escapes are reverted before the Uri is built; DecodeName
                    // handles the rest for the file name.
                    url = url.Replace("%20", " ");
                    url = url.Replace("%22", "\"");
                    url = url.Replace("%27", "'");

                    // Requests the full-size image; the file name below is still the last segment,
                    // because the inserted segment sits before it.
                    url = url.Insert(url.LastIndexOf("/") + 1, FullSizeDownloadModifier);
                    pe.Url = new Uri(url);
                    #endregion
                    #region 文件名
                    pe.Filename = DecodeName(url.Split(new char[] { '/' }).Last());
                    #endregion
                    #region ThreadPool
                    if (Abort)
                    {
                        summary.Add(pe.Album, pe.Filename, "用户按ESC手动终止下载。", pe.Url.AbsoluteUri);
                        break;
                    }

                    // The shown number is the next photo's position across all selected albums.
                    lblInfo.Text = string.Format("正在下载{0}/{1}个照片...", progressDownload.Value + 1, progressDownload.Maximum);
                    this.Update();

                    pe.Number = progressDownload.Value + 1;
                    bool started = false;
                    // Polls until a worker is free; DoEvents between scans lets completions free
                    // workers and lets ESC reach FormMain_KeyDown.
                    do
                    {
                        foreach (BackgroundWorker item in listDownloader)
                        {
                            if (!item.IsBusy)
                            {
                                // Called only on an idle worker, because RunWorkerAsync on a busy
                                // one throws InvalidOperationException.
                                item.RunWorkerAsync(pe);
                                started = true;
                                break;
                            }
                        }

                        Application.DoEvents();
                    }
                    while (!started);
                    #endregion
                }
            }
            else
            {
                summary.Add(GetListSubItem(index, ListSubItem.Id), string.Empty, "获取照片信息出错！", string.Empty);
            }
            #endregion
        }

        /// <summary>
        /// Runs on a pool thread: builds the target path, picks an unused file name, downloads and
        /// saves. Each exception is caught into summary, so the worker ends normally and the
        /// completion handler runs for every photo.
        /// </summary>
        private void BW_DoWork(object sender, DoWorkEventArgs e)
        {
            PicasaEntry pe = (PicasaEntry)e.Argument;
            // Set before any step that can fail, so BW_RunWorkerCompleted can read the album's row
            // index.
            e.Result = pe.AlbumIndex;
            try
            {
                #region physicalfolder
                // The path is "<download dir><id> - (<album>)" plus a separator and the decoded
                // last segment of the photo URL.
                string filename = string.Format(@"{0}{1} - ({2}){3}{4}", MyDownloadDir, pe.Id, pe.Album, Path.DirectorySeparatorChar, DecodeName(pe.Url.ToString().Split(new char[] { '/' }).Last()));

                if (!Directory.Exists(Path.GetDirectoryName(filename))) Directory.CreateDirectory(Path.GetDirectoryName(filename));
                // Check, if file with same name exists in folder.  이름 중복일 경우, 파일명에 일련번호 붙이기.
                string tmp = filename;
                int i = 0;
                // Inserts "(1)", "(2)", and so on before the last '.' until the name is unused,
                // e.g. photo.jpg, then photo(1).jpg, then photo(2).jpg.
                while (File.Exists(tmp))
                {
                    tmp = filename.Insert(filename.LastIndexOf("."), "(" + (++i) + ")");
                }
                #endregion
                #region getphoto
                Bitmap bitmap = GetBitmap(pe);
                // null means all three tries failed, which GetBitmap has already recorded.
                if (bitmap != null)
                {
                    using (bitmap)
                    {
                        try
                        {
                            bitmap.Save(tmp);
                        }
                        catch (ExternalException)
                        {
                            // GDI+ reports save failures as ExternalException.
                            summary.Add(pe.Album, pe.Filename, "保存文件失败！", pe.Url.AbsoluteUri);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any other failure, such as creating the folder, is recorded with its message.
                summary.Add(pe.Album, pe.Filename, ex.Message, pe.Url.AbsoluteUri);
            }
        }

        /// <summary>
        /// Runs on the UI thread once per finished photo, success or failure: advances the progress
        /// bar by one and raises the row's downloaded count, e.g. "5" to "6".
        /// </summary>
        private void BW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int index = (int)e.Result;
            progressDownload.Increment(1);
            // Reads the current text back so increments from several workers add up.
            UpdateListSubItem(index, ListSubItem.Status, (Convert.ToInt32(GetListSubItem(index, ListSubItem.Status)) + 1).ToString());
        }

        /// <summary>
        /// Builds an HTML page of 200-pixel-high thumbnails grouped under album titles for the
        /// selected albums and opens it with the default program. The whole body is posted to the
        /// UI thread, where the list view is read and each feed is fetched.
        /// </summary>
        internal void GetAlbumThumbs()
        {
            #region 逻辑

            // Template slots: {0} and {2} receive empty strings, {1} the encoded user, {3} the CSS
            // and {4} the image blocks.
            string html = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""en"" lang=""en"">
  <head>
    <title>预览选中相册</title>
    <meta name=""Generator"" content=""PicasaDownloader"" />
    <meta http-equiv=""Content-Type"" content=""text/html;charset=utf-8"" />
    <meta name=""Author"" content=""{1}"" />
    <meta name=""Keywords"" content=""Picasa, PicasaDownloader, {1}"" />
    <meta name=""Description"" content=""{2}"" />
    <style type=""text/css"">
{3}    </style>
  </head>
  <body>
{4}  </body>
</html>
";

            string images = string.Empty;
            int extraheight = 10;
            // CSS braces cause no format error because style is passed as a format argument and
            // never used as a format string.
            string style = @"div.img
  {
  margin:2px;
  border:1px solid #FFE4B5;
  background-color:#FFE4B5; 
  height:auto;
  width:auto;
  float:left;
  text-align:center;
  }
div.img img
  {
  display:inline;
  margin:3px;
  border:1px solid #FFE4B5;
  }
div.img a:hover img
  {
  border:1px solid #0000ff;
  }
div.desc
  {
  border:medium none;
  background-color:white;
  text-align:center;
  font-weight:normal;
  margin:2px;
  padding:2px;
  font: 11px/1.4em Arial, sans-serif;
  }
";

            // BeginInvoke runs the lambda on lstAlbum's thread, so reading SelectedItems and
            // showing dialogs happen on the UI thread.
            lstAlbum.BeginInvoke(new Action(() =>
            {
                #region Get selected album node
                foreach (ListViewItem item in lstAlbum.SelectedItems)
                {
                    if (Abort)
                    {
                        summary.Add(GetListSubItem(item.Index, ListSubItem.Name), string.Empty, "用户按ESC手动终止预览。", string.Empty);
                        break;
                    }

                    string albumid = item.Text;
                    var myUri = new Uri(string.Format(AlbumDataUrl, AlbumUser, albumid) + OauthAccessToken);
                    // Feeds are fetched one album at a time; a failed request adds a summary entry
                    // and the loop moves on.
                    var json = GetWebPage(myUri);
                    // thumbCount counts the thumbnails added for the current album, so the img200
                    // style is appended once for each album that has thumbnails.
                    int thumbCount = 0;
                    if (!string.IsNullOrEmpty(json))
                    {
                        //文件夹字段
                        var jsonObject = JObject.Parse(json);
                        JObject feed = (JObject)jsonObject["feed"];
                        JArray entry = (JArray)feed["entry"];
                        PicasaEntry pe;
                        pe.Album = CleanupTitle((string)feed["title"]["$t"]);
                        pe.Title = DecodeName((string)feed["title"]["$t"]);
                        string[] strId = ((string)feed["id"]["$t"]).Split(new char[] { '/' });
                        pe.Id = strId.Last();

                        // The heading is added before the entry check, so an album without photos
                        // still shows its title.
                        images += string.Format("<div style=\"clear:both;margin:20px;font-size:30px;\">{0}</div>", WebUtility.HtmlEncode(pe.Title));
                        if (entry == null)
                        {
                            continue;
                        }
                        #region Get thumbnail URL
                        foreach (JObject jPicture in entry)
                        {
                            #region 原始图片URLs

                            string url = (string)jPicture["content"]["src"];
                            url = url.Replace("%20", " ");
                            url = url.Replace("%22", "\"");
                            url = url.Replace("%27", "'");
                            // The link target is the full-size URL; the thumbnail below inserts
                            // "h200/" at the same position instead.
                            pe.Url = new Uri(url.Insert(url.LastIndexOf("/") + 1, FullSizeDownloadModifier));
                            pe.Filename = DecodeName(url.Split(new char[] { '/' }).Last());
                            #endregion
                            #region 图片缩略图URLs
                            JArray thumbnails = (JArray)jPicture["media$group"]["media$thumbnail"];
                            // Only serves to test that at least one thumbnail is listed; the
                            // thumbnail address itself is built from the content URL.
                            int thumbnailNum = Math.Min(2, thumbnails.Count);
                            if (thumbnailNum > 0)
                            {
                                Uri thumbnail = new Uri(url.Insert(url.LastIndexOf("/") + 1, "h200/"));

                                int height = 200;

                                if (thumbCount == 0)
                                {
                                    style += "div.img" + height +
                                            " { \r\n" +
                                            "  height:" + (height + 10) + "px; \r\n" +
                                            "  position:relative; \r\n" +
                                            "  color:#FFE4B5; \r\n" +
                                            "  border:medium none; \r\n" +
                                            "  margin:auto;\r\n" +
                                            "}\r\n";
                                }
                                // Doubled braces become single braces in the onclick script; each
                                // inserted value is HTML-encoded.
                                images += string.Format("<div class=\"img\"><div class=\"img200\"><a onclick=\"return function(){{window.open(this.href,'_blank');return false;}}\" href=\"{0}\" title=\"{2}\"><img src=\"{1}\" alt=\"{2}\" /></a></div></div>\r\n", WebUtility.HtmlEncode(pe.Url.AbsoluteUri), WebUtility.HtmlEncode(thumbnail.AbsoluteUri), WebUtility.HtmlEncode(pe.Filename));
                                thumbCount++;
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        summary.Add(GetListSubItem(item.Index, ListSubItem.Name), string.Empty, "获取照片失败！", string.Empty);
                    }
                }

                // Errors are shown first, and the page is still written from whatever was
                // gathered.
                if (summary.HasMessages)
                {
                    summary.ResizeColumns();
                    summary.ShowDialog();
                }
                #endregion
                #region 执行
                // A fixed name in the temp folder, so each preview overwrites the previous page.
                string path1 = Path.Combine(Path.GetTempPath(), "PicasaDownloader.html");

                File.WriteAllText(path1, string.Format(html, string.Empty, WebUtility.HtmlEncode(AlbumUser), string.Empty, style, images));
                OpenInShell(path1);
                #endregion
            }));
            #endregion
        }

        /// <summary>
        /// 用默认程序打开网址或文件。Mono 下 Process.Start 找不到默认程序时抛出 Win32Exception，
        /// 这时改用 xdg-open 打开
        /// </summary>
        /// <param name="target">网址或文件路径</param>
        private void OpenInShell(string target)
        {
            try
            {
                Process.Start(target);
            }
            catch (Win32Exception)
            {
                Process.Start("xdg-open", target);
            }
        }

        /// <summary>
        /// Reads a cell by row index and ListSubItem column; a negative index gives an empty
        /// string.
        /// </summary>
        private string GetListSubItem(int index, ListSubItem field)
        {
            if (index < 0)
            {
                return string.Empty;
            }

            return lstAlbum.Items[index].SubItems[(int)field].Text;
        }

        /// <summary>
        /// A negative index is ignored.
        /// </summary>
        private void UpdateListSubItem(int index, ListSubItem field, string value)
        {
            if (index < 0)
            {
                return;
            }

            lstAlbum.Items[index].SubItems[(int)field].Text = value;
        }
        #endregion
        #endregion

        #region 模块
        #region 更新
        private void FindUpdate()
        {
        }
        #endregion
        #endregion

        #region ListView

        /// <summary>
        /// Clicking the column already sorted flips the direction; any other column starts
        /// ascending.
        /// </summary>
        private void lstAlbum_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.lstAlbum.Sort();
        }

        /// <summary>
        /// This class is an implementation of the 'IComparer' interface.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            /// <summary>
            /// Specifies the column to be sorted
            /// </summary>
            private int ColumnToSort;
            /// <summary>
            /// Specifies the order in which to sort (i.e. 'Ascending').
            /// </summary>
            private SortOrder OrderOfSort;
            /// <summary>
            /// Case insensitive comparer object
            /// </summary>
            private CaseInsensitiveComparer ObjectCompare;

            /// <summary>
            /// Class constructor.  Initializes various elements
            /// </summary>
            public ListViewColumnSorter()
            {
                // Initialize the column to '0'
                ColumnToSort = 0;

                // Initialize the sort order to 'none'
                OrderOfSort = SortOrder.None;

                // Initialize the CaseInsensitiveComparer object
                ObjectCompare = new CaseInsensitiveComparer();
            }

            /// <summary>
            /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
            /// </summary>
            /// <param name="x">First object to be compared</param>
            /// <param name="y">Second object to be compared</param>
            /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
            public int Compare(object x, object y)
            {
                // Returns the column comparison as is for Ascending, negated for Descending, and 0
                // under SortOrder.None, which treats all rows as equal.
                ListViewItem listviewX, listviewY;

                // Cast the objects to be compared to ListViewItem objects
                listviewX = (ListViewItem)x;
                listviewY = (ListViewItem)y;

                int compareResult;

                // Compare the two items
                // Number
                if (ColumnToSort == (int)ListSubItem.Num)
                {
                    // The count column is compared as decimals so "10" sorts after "9"; text that
                    // fails to parse counts as 0.
                    decimal decX, decY;
                    decimal.TryParse(listviewX.SubItems[ColumnToSort].Text, out decX);
                    decimal.TryParse(listviewY.SubItems[ColumnToSort].Text, out decY);
                    compareResult = decimal.Compare(decX, decY);
                }//String
                else
                {
                    // Other columns compare as case-insensitive strings, which still orders the
                    // year-month-day date cells by date.
                    compareResult = string.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text, true);
                }

                // Calculate correct return value based on object comparison
                if (OrderOfSort == SortOrder.Ascending)
                {
                    // Ascending sort is selected, return normal result of compare operation
                    return compareResult;
                }
                else if (OrderOfSort == SortOrder.Descending)
                {
                    // Descending sort is selected, return negative result of compare operation
                    return (-compareResult);
                }
                else
                {
                    // Return '0' to indicate they are equal
                    return 0;
                }
            }

            /// <summary>
            /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
            /// </summary>
            public int SortColumn
            {
                set
                {
                    ColumnToSort = value;
                }
                get
                {
                    return ColumnToSort;
                }
            }

            /// <summary>
            /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
            /// </summary>
            public SortOrder Order
            {
                set
                {
                    OrderOfSort = value;
                }
                get
                {
                    return OrderOfSort;
                }
            }

        }
        #endregion


        /// <summary>
        /// Describes one photo job; being a struct, each copy passed to a worker is independent of
        /// later changes.
        /// </summary>
        internal struct PicasaEntry
        {
            internal string Album;
            /// <summary>
            /// Row index that BW_RunWorkerCompleted uses to update the downloaded count.
            /// </summary>
            internal int AlbumIndex;
            internal string Id;
            internal string Title;
            internal Uri Url;
            internal string Filename;
            internal int Number;
        }
    }
}
