namespace PicasaDownloader
{
    /// <summary>
    /// 相册列表各列的索引，与设计器中的列顺序一致
    /// </summary>
    internal enum ListSubItem
    {
        /// <summary>相册ID</summary>
        Id = 0,
        /// <summary>相册标题</summary>
        Name = 1,
        /// <summary>相册地址（隐藏列）</summary>
        Url = 3,
        /// <summary>照片数量</summary>
        Num = 4,
        /// <summary>已下载数量</summary>
        Status = 5
    }
}
