/*
 * Collects problem records from any thread into a private list and shows them only once the UI
 * thread copies them into lstSummary. The expected order is Clear before a run, Add from the
 * workers, HasMessages to decide whether to show anything, then ResizeColumns. All four members
 * lock the list itself, so none of them sees it half-changed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PicasaDownloader
{
    /// <summary>
    /// 列出一次下载或预览中出现的问题，每条记录一行
    /// </summary>
    public partial class Summary : Form
    {
        #region 私有

        /// <summary>
        /// Add 也会在 BackgroundWorker 线程上调用，所以记录先存在这里，显示前才填入列表
        /// </summary>
        private readonly List<ListViewItem> messages = new List<ListViewItem>();
        #endregion
        #region 方法
        public Summary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 是否有记录
        /// </summary>
        public bool HasMessages
        {
            get
            {
                lock (messages)
                {
                    return messages.Count > 0;
                }
            }
        }

        /// <summary>
        /// 添加一条记录，可在任意线程上调用
        /// </summary>
        /// <param name="album">相册</param>
        /// <param name="filename">文件名</param>
        /// <param name="message">信息</param>
        /// <param name="url">地址</param>
        public void Add(string album, string filename, string message, string url)
        {
            lock (messages)
            {
                messages.Add(new ListViewItem(new string[] { album, filename, message, url }));
            }
        }

        /// <summary>
        /// 清空记录，开始新的一次下载或预览
        /// </summary>
        public void Clear()
        {
            lock (messages)
            {
                messages.Clear();
            }
        }

        /// <summary>
        /// 把记录填入列表并按内容调整列宽，在界面线程上于 ShowDialog 之前调用
        /// </summary>
        public void ResizeColumns()
        {
            lstSummary.BeginUpdate();
            // The stored ListViewItem objects are added again on each call, and a ListView refuses
            // an item that already belongs to a list, so the old rows must go first.
            lstSummary.Items.Clear();
            lock (messages)
            {
                // The array is taken under the lock, so an Add from a worker cannot change the
                // list during the copy; records added later show up only on the next call.
                lstSummary.Items.AddRange(messages.ToArray());
            }
            // ColumnContent sizes each column to its widest cell, not to its header text.
            lstSummary.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lstSummary.EndUpdate();
        }
        #endregion
    }
}
