/*
 * Tests FormMain's startup, column sorting, name helpers and saving on close, and holds Private,
 * the reflection helper that all three test classes use to reach non-public members. The
 * assembly-level attribute runs the tests one at a time, because they share the static
 * Settings.Default, the process-wide PATH and the user.config file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PicasaDownloader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PicasaDownloader.Tests
{
    /// <summary>
    /// Reaches FormMain's private members the way its event wiring does.
    /// </summary>
    internal static class Private
    {
        /// <summary>
        /// Only non-public instance members are found; a public or static member, or a wrong name,
        /// gives null here and then a NullReferenceException in the caller.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Flags).GetValue(o);
        }

        public static object Property(object o, string name)
        {
            return o.GetType().GetProperty(name, Flags).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // GetMethod throws AmbiguousMatchException if the name is overloaded, and Invoke wraps
            // any exception from the method in a TargetInvocationException.
            return o.GetType().GetMethod(name, Flags).Invoke(o, args);
        }
    }

    public class FormMainTests
    {
        [Fact]
        public void StartShowsVersionAndSavedThreadCount()
        {
            // Set before construction, because the constructor is what reads the saved count into
            // cboBWNum.
            Properties.Settings.Default.DownloadThreadNum = 8;
            using (var form = new FormMain())
            {
                Assert.EndsWith("20140223", form.Text);
                Assert.Equal("8", Private.Field<ComboBox>(form, "cboBWNum").SelectedItem);
            }
        }

        [Fact]
        public void ColumnClickSortsNumbersAndTextThenReverses()
        {
            using (var form = new FormMain())
            {
                var list = Private.Field<ListView>(form, "lstAlbum");
                list.Items.Add(new ListViewItem(new[] { "1", "Beta", "", "", "10", "0" }));
                list.Items.Add(new ListViewItem(new[] { "2", "alpha", "", "", "9", "0" }));
                list.Items.Add(new ListViewItem(new[] { "3", "gamma", "", "", "100", "0" }));

                // Num holds 10, 9 and 100; sorted as numbers they give 9, 10, 100 and so ids 2, 1,
                // 3, where sorting as text would give "10", "100", "9". A second click on the same
                // column reverses the order to 3, 1, 2.
                Private.Call(form, "lstAlbum_ColumnClick", list, new ColumnClickEventArgs((int)ListSubItem.Num));
                Assert.Equal(new[] { "2", "1", "3" }, Ids(list));
                Private.Call(form, "lstAlbum_ColumnClick", list, new ColumnClickEventArgs((int)ListSubItem.Num));
                Assert.Equal(new[] { "3", "1", "2" }, Ids(list));
                // A new column starts ascending again, and alpha, Beta, gamma gives 2, 1, 3, so
                // case is ignored; an ordinal comparison would put "Beta" ahead of "alpha".
                Private.Call(form, "lstAlbum_ColumnClick", list, new ColumnClickEventArgs((int)ListSubItem.Name));
                Assert.Equal(new[] { "2", "1", "3" }, Ids(list));
            }
        }

        [Fact]
        public void NamesAreDecodedAndCleaned()
        {
            using (var form = new FormMain())
            {
                // "%252B" is decoded twice: %25 becomes %, giving "%2B", which then becomes "+".
                Assert.Equal("+", Private.Call(form, "DecodeName", "%252B"));
                Assert.Equal("a_b_c", form.CleanupTitle("a/b:c"));
            }
        }

        [Fact]
        public void ClosingSavesThisSessionsUserIdsToHistory()
        {
            string user = "user" + Guid.NewGuid().ToString("N");
            var form = new FormMain();
            Private.Field<TextBox>(form, "txtUserId").AutoCompleteCustomSource.Add(user);

            form.Close();

            Assert.Contains(user, Properties.Settings.Default.History.Cast<string>());
            string settings = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The id must also reach disk, so closing has to save the settings; the user.config is
            // searched for anywhere under local application data.
            Assert.Contains(Directory.GetFiles(settings, "user.config", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("<string>" + user + "</string>"));
        }

        /// <summary>
        /// ListViewItem.Text is the first column, the album id, so this gives the row order as a
        /// list of ids.
        /// </summary>
        private static string[] Ids(ListView list)
        {
            var ids = new string[list.Items.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = list.Items[i].Text;
            }
            return ids;
        }
    }
}
