/*
 * Drives FormMain's listing, download, preview and single-album methods against the stub server,
 * taking the expected titles, file names and per-album counts from the folders under the stub's
 * data directory. Every class in the "stub" collection shares one StubServer, which supplies the
 * base URL and the Pictures folder that downloads land in. List sets the user box and calls
 * ListAlbums, and DesktopTests also uses it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PicasaDownloader.Tests
{
    /// <summary>
    /// Listing, downloading and previewing albums against the PicasaWeb stand-in.
    /// </summary>
    [Collection("stub")]
    public class AlbumTests
    {
        private readonly StubServer server;

        public AlbumTests(StubServer server)
        {
            this.server = server;
        }

        [Fact]
        public void ListingReducesGmailAddressAndReadsTitlesAndCounts()
        {
            using (var form = new FormMain())
            {
                var list = List(form, "alice@gmail.com");

                // A Gmail address must be cut to the part before @ before it is used as the user
                // id.
                Assert.Equal("alice", Private.Field<TextBox>(form, "txtUserId").Text);
                Assert.Equal(new[] { "Summer Trip", "Winter" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[(int)ListSubItem.Name].Text));
                foreach (ListViewItem item in list.Items)
                {
                    int photos = Directory.GetFiles(StubServer.Data("alice", item.SubItems[(int)ListSubItem.Name].Text)).Length;
                    Assert.Equal(photos.ToString(), item.SubItems[(int)ListSubItem.Num].Text);
                }
                Assert.Equal("已获取2个相册。", Private.Field<LinkLabel>(form, "lblInfo").Text);

                // The same form is reused for a user with no folder under the stub's data, for
                // which the stub answers the albums feed with 404.
                List(form, "nobody");
                Assert.Equal("用户未找到！", Private.Field<LinkLabel>(form, "lblInfo").Text);
            }
        }

        [Fact]
        public void DownloadPutsEachPhotoInItsAlbumFolderAndNumbersRepeats()
        {
            using (var form = new FormMain())
            {
                var list = List(form, "alice");
                Private.Field<ComboBox>(form, "cboBWNum").SelectedItem = "2";
                foreach (ListViewItem item in list.Items)
                {
                    item.Selected = true;
                }

                // The progress checks follow with no waiting, so GetAlbums must return only after
                // every download has finished.
                form.GetAlbums();

                var progress = Private.Field<ProgressBar>(form, "progressDownload");
                // 5 is the total number of photos across alice's two albums.
                Assert.Equal(5, progress.Maximum);
                Assert.Equal(progress.Maximum, progress.Value);
                foreach (ListViewItem item in list.Items)
                {
                    string title = item.SubItems[(int)ListSubItem.Name].Text;
                    // Downloads go to PicasaDownloaded under Pictures, one folder per album named
                    // "{album id} - ({title})".
                    string folder = Path.Combine(server.Pictures, "PicasaDownloaded", item.Text + " - (" + title + ")");
                    var expected = Directory.GetFiles(StubServer.Data("alice", title)).Select(Path.GetFileName).OrderBy(n => n);
                    Assert.Equal(expected, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
                    Assert.Equal(item.SubItems[(int)ListSubItem.Num].Text, item.SubItems[(int)ListSubItem.Status].Text);
                }

                // Downloading the first album again keeps the earlier files and writes each repeat
                // with (1) before the extension.
                list.Items[0].Selected = true;
                list.Items[1].Selected = false;
                form.GetAlbums();

                string first = Path.Combine(server.Pictures, "PicasaDownloaded", list.Items[0].Text + " - (Summer Trip)");
                Assert.True(File.Exists(Path.Combine(first, "beach day(1).jpg")));
                // Status keeps counting from the first run instead of restarting, which is why it
                // can be larger than the album's photo count.
                Assert.Equal("6", list.Items[0].SubItems[(int)ListSubItem.Status].Text);
            }
        }

        [Fact]
        public void PreviewWritesOneBlockPerAlbumWithThumbnails()
        {
            using (var form = new FormMain())
            {
                var list = List(form, "alice");
                foreach (ListViewItem item in list.Items)
                {
                    item.Selected = true;
                }
                string page = Path.Combine(Path.GetTempPath(), "PicasaDownloader.html");
                // The page is deleted first, so the wait below can only end on a page written by
                // this preview.
                File.Delete(page);

                form.GetAlbumThumbs();
                // The preview writes its page in the background; DoEvents lets work queued on the
                // UI thread run while the test waits up to about 5 seconds (100 × 50 ms).
                for (int i = 0; i < 100 && !File.Exists(page); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                string html = File.ReadAllText(page);
                // Each album block has one 30px heading, giving two for two albums, and each of
                // the five photos has a thumbnail that points at the stub's h200 route.
                Assert.Equal(2, Regex.Matches(html, "font-size:30px;\">").Count);
                Assert.Equal(5, Regex.Matches(html, "<img src=\"" + Regex.Escape(server.BaseUrl) + "photos/alice/\\d+/h200/").Count);
            }
        }

        [Fact]
        public void AlbumMissingFromFeedIsReportedInSummary()
        {
            using (var form = new FormMain())
            {
                var list = List(form, "alice");
                // A hand-made row: AlbumId adds a large number to the hash, so no album folder's
                // id can equal "123", and the stub answers its feed with 404.
                list.Items.Add(new ListViewItem(new[] { "123", "gone", "", "", "1", "0" }));

                form.GetAlbum(list.Items.Count - 1);

                var summary = Private.Field<Summary>(form, "summary");
                Assert.True(summary.HasMessages);
                // ResizeColumns is what moves the records into lstSummary, so it must run before
                // the row is read; the album column holds the id "123", not the title.
                summary.ResizeColumns();
                var row = Private.Field<ListView>(summary, "lstSummary").Items[0];
                Assert.Equal(new[] { "123", "", "获取照片信息出错！", "" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            }
        }

        internal static ListView List(FormMain form, string user)
        {
            // The list is read right after ListAlbums returns, so the tests depend on ListAlbums
            // filling it before it returns.
            Private.Field<TextBox>(form, "txtUserId").Text = user;
            form.ListAlbums();
            return Private.Field<ListView>(form, "lstAlbum");
        }
    }
}
