/*
 * Builds a tree of folders for display, starting from one node per ready drive root. Each node
 * stores its Name and a Path that always ends in a backslash. A node lists its child folders only
 * when Directories is first read. It skips hidden and system folders and keeps the result for
 * later reads.
 */
namespace MainFrame.View
{
     using System;  
    using System.Collections.Generic;  
    using System.IO;  
    using System.Windows.Forms;
    using System.Collections;
 
     public class BindDirectoryList : List<BindDirectory>
     {  
        public BindDirectoryList()  
        {  
            DriveInfo[] drives = DriveInfo.GetDrives();  
            foreach (var drive in drives)  
            {  
                // Drives that report not ready are skipped, so the list can be empty.
                if (drive.IsReady)  
                {  
                    this.Add(new BindDirectory(drive.RootDirectory.FullName));  
                }  
            }  
        }  
    } 
 
    public class BindDirectory 
    {  
        public string Name { get; private set; }  
        public string Path { get; private set; }  
 
        List<BindDirectory> directories;  
        public IEnumerable<BindDirectory> Directories  
        {  
            get  
            {  
                // The child list is built once and cached, so folders added or removed on disk
                // later are not seen by this node.
                if (directories == null)  
                {  
                    directories = new List<BindDirectory>();  
                    foreach (var directoryPath in Directory.GetDirectories(Path))  
                    {  
                        DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
                        // Hidden or system folders are left out; other attributes do not matter.
                        if ((directoryInfo.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0)  
                        {
                            directories.Add(new BindDirectory(directoryPath));
                        }  
                    }  
                }  
                return directories;  
            }  
        }  
 
        public BindDirectory(string directoryPath)  
        {  
            // Trailing backslashes are stripped before Name is found, then one is added back:
            // "C:\" gives Path "C:\" and Name "C:", and "C:\Data\" gives Path "C:\Data\" and Name
            // "Data".
            directoryPath = directoryPath.TrimEnd('\\');  
            Path = directoryPath + '\\';  
            int i = directoryPath.LastIndexOf('\\');  
            if (i >= 0)  
            {  
               Name = directoryPath.Substring(i + 1);   
            }  
            else 
            {  
                Name = directoryPath;  
            }  
        }   
      }
}
