/*
 * Checks that BindDirectory.Directories lists plain and read-only subfolders but leaves hidden
 * ones out, under a temporary root with a unique name.
 */
using System;
using System.IO;
using System.Linq;
using MainFrame.View;
using Xunit;

namespace Tests
{
    public class ViewerViewTests
    {
        [Fact]
        public void FolderTreeKeepsReadOnlyFoldersAndLeavesHiddenOnesOut()
        {
            string root = Path.Combine(Path.GetTempPath(), "ViewerViewTests" + Guid.NewGuid().ToString("N"));
            BindDirectory top = new BindDirectory(root);
            try
            {
                Directory.CreateDirectory(Path.Combine(top.Path, "plain"));
                DirectoryInfo readOnly = Directory.CreateDirectory(Path.Combine(top.Path, "readonly"));
                readOnly.Attributes |= FileAttributes.ReadOnly;
                DirectoryInfo hidden = Directory.CreateDirectory(Path.Combine(top.Path, ".hidden"));
                hidden.Attributes |= FileAttributes.Hidden;

                // The names are taken after the trailing backslash is trimmed, and are sorted, so
                // the listing's order does not matter.
                Assert.Equal(new[] { "plain", "readonly" }, top.Directories.Select(d => Path.GetFileName(d.Path.TrimEnd('\\'))).OrderBy(n => n));
            }
            finally
            {
                if (Directory.Exists(top.Path))
                {
                    // The read-only attribute is cleared first so that the recursive
                    // Directory.Delete can remove the folder.
                    new DirectoryInfo(Path.Combine(top.Path, "readonly")).Attributes = FileAttributes.Normal;
                    Directory.Delete(top.Path, true);
                }
            }
        }
    }
}
