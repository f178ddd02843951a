/*
 * Tests the F1 help link, the album menu's Open item and the status line's folder link by putting
 * shell scripts named xdg-open and explorer.exe into a temporary folder; each script appends its
 * own name and its first argument to opened.txt. The scripts are made and PATH is changed once per
 * process, while each test deletes opened.txt first so that it reads back only its own launch.
 * Opened polls for that file, since the launch runs in a separate process.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PicasaDownloader.Tests
{
    /// <summary>
    /// The jobs that hand a URL or a folder to the desktop. A browser and an Explorer that only
    /// write down what they were given are put first on PATH.
    /// </summary>
    [Collection("stub")]
    public class DesktopTests
    {
        /// <summary>
        /// Static, so every instance of this class shares one folder, and the Directory.Exists
        /// check in the constructor sets it up only for the first test.
        /// </summary>
        private static readonly string Desktop = Path.Combine(Path.GetTempPath(), "PicasaDownloaderDesktop-" + Guid.NewGuid().ToString("N"));
        private readonly string opened = Path.Combine(Desktop, "opened.txt");

        public DesktopTests()
        {
            if (!Directory.Exists(Desktop))
            {
                Directory.CreateDirectory(Desktop);
                foreach (string program in new[] { "xdg-open", "explorer.exe" })
                {
                    string script = Path.Combine(Desktop, program);
                    // Only $1 is recorded, so an argument after the first would not be seen.
                    File.WriteAllText(script, "#!/bin/sh\necho \"$(basename \"$0\") $1\" >> \"$(dirname \"$0\")/opened.txt\"\n");
                    // The scripts must be executable to be found on PATH; this step needs chmod,
                    // so a Unix-like system.
                    System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
                }
                Environment.SetEnvironmentVariable("PATH", Desktop + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            }
            File.Delete(opened);
        }

        [Fact]
        public void F1OpensTheHomePageInTheBrowser()
        {
            using (var form = new FormMain())
            {
                Private.Call(form, "FormMain_KeyDown", form, new KeyEventArgs(Keys.F1));

                Assert.Equal("xdg-open https://bitbucket.org/melnovia/picasadownloadermod/wiki/Home", Opened());
            }
        }

        [Fact]
        public void OpenAlbumShowsItsWebPageInTheBrowser()
        {
            using (var form = new FormMain())
            {
                var item = AlbumTests.List(form, "alice").Items[1];
                item.Selected = item.Focused = true;

                Private.Call(form, "mnuAlbumOpen_Click", form, EventArgs.Empty);

                Assert.Equal("xdg-open " + item.SubItems[(int)ListSubItem.Url].Text, Opened());
                // The Url column must point at the stub's album page route, web/{user}/{album id}.
                Assert.EndsWith("web/alice/" + item.Text, item.SubItems[(int)ListSubItem.Url].Text);
            }
        }

        [Fact]
        public void StatusLineCreatesAndOpensTheDownloadFolder()
        {
            using (var form = new FormMain())
            {
                // The expected argument ends with a directory separator, so the folder must be
                // passed with one.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "PicasaDownloaded") + Path.DirectorySeparatorChar;

                Private.Call(form, "lblInfo_LinkClicked", form, null);

                Assert.True(Directory.Exists(folder));
                Assert.Equal("explorer.exe " + folder, Opened());
            }
        }

        /// <summary>
        /// What the stand-in programs were given, once one of them has written it.
        /// </summary>
        private string Opened()
        {
            for (int i = 0; i < 100 && !File.Exists(opened); i++)
            {
                Thread.Sleep(50);
            }
            // The extra 100 ms gives the script time to finish writing after the file first
            // appears.
            Thread.Sleep(100);
            return File.ReadAllText(opened).Trim();
        }
    }
}
