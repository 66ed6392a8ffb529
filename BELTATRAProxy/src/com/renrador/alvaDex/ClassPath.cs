/*
 * Holds a list of classpath entries, lets the user edit it in a modal dialog, joins it with
 * semicolons for command lines, and serializes it. relativize and derelativize return new
 * instances in which every entry has been rewritten relative to, or resolved against, a base path.
 * The nested Path class does that rewriting by splitting a path into a drive, a folder chain and a
 * file name. The recursive helpers consume the folder chains of the Path objects passed to them,
 * so a fresh pair of Path objects is built for each entry.
 */
namespace com.renrador.alvaDex
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.IO.IsolatedStorage;
    using System.Windows.Forms;
    using System.Collections;

    [SerializableAttribute()]
    public class ClassPath : ISerializable
    {
        /// <summary>
        /// One string per entry, in command-line order; editClasspath replaces the whole list with
        /// the dialog's result.
        /// </summary>
        ArrayList pathList;
        /// <summary>
        /// True only after the most recent editClasspath call ended with OK; each call resets it
        /// first.
        /// </summary>
        bool isChanged;

        ProjectType projectType;

        /// <summary>
        /// overloaded constructor
        /// </summary>
        public ClassPath(ProjectType pt)
        {
            this.projectType = pt;
            pathList = new ArrayList();
            // The list is still empty here, so constructing an instance opens the dialog with no
            // entries and fills the list from it.
            editClasspath();
        }

        /// <summary>
        /// Copies only the project type and the converted entries, so isChanged starts false;
        /// relativize picks relativizeOnePath for every entry, otherwise derelativizeOnePath.
        /// </summary>
        private ClassPath(ClassPath original, string filePath, bool relativize)
        {
            projectType = original.projectType;
            pathList = new ArrayList();
            if (relativize)
            {
                for (int i = 0; i < original.pathList.Count; i++)
                    pathList.Add(relativizeOnePath((string)original.pathList[i], filePath));
            }
            else
            {
                for (int i = 0; i < original.pathList.Count; i++)
                    pathList.Add(derelativizeOnePath((string)original.pathList[i], filePath));
            }
        }

        /// <summary>
        /// ensures that last character of the path is a forward slash or a backslash
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string adjustDirectoryPath(string path)
        {
            try {
                // GetFiles throws unless the path names an existing directory, so a file, a
                // missing path or an invalid path falls to the catch and comes back unchanged; an
                // existing "C:\lib" becomes "C:\lib\".
                Directory.GetFiles(path);                                   // this is a directory
                return path + System.IO.Path.DirectorySeparatorChar;
            }
            catch (System.Exception) {
                return path;                                                // this is a file
            }
        }

        /// <summary>
        /// if objectPath is absolute path, return it immediately
        /// otherwise, derelativize the objectPath based on the basePath and return the result
        /// </summary>
        /// <param name="objectPath">the path to derelativize</param>
        /// <param name="basePath">the path that objectPath is based on</param>
        /// <returns>derelativized path</returns>
        private static string derelativizeOnePath(string objectPath, string basePath)
        {
            // A path counts as absolute when Path found a non-empty root, so a rooted entry is
            // returned exactly as given.
            Path path = new Path(objectPath);
            if (path.isAbsolute())
                return objectPath;
            Path basePath2 = new Path(basePath);
            return derelativizeOnePath(path, basePath2);
        }

        /// <summary>
        /// figure out the derelativized path
        /// </summary>
        /// <param name="objectPath">the path to derelativize. assume it is not absolute</param>
        /// <param name="basePath">the path that objectPath is based on</param>
        /// <returns>derelativized path as a string</returns>
        private static string derelativizeOnePath(Path objectPath, Path basePath)
        {
            // Each leading ".." drops one folder from the end of the base; once the base has no
            // folders left, further ".." are discarded. Example: "..\lib\a.jar" against
            // "C:\proj\x\" gives base [proj], then concat yields "C:\proj\lib\a.jar". A base that
            // names a file also works, because concat replaces the base's file name.
            if (objectPath.FolderChain.Count > 0 && ((string)objectPath.FolderChain[0]).Equals(".."))
            {
                objectPath.FolderChain.RemoveAt(0);
                if (basePath.FolderChain.Count > 0)
                    basePath.FolderChain.RemoveAt(basePath.FolderChain.Count - 1);
                return derelativizeOnePath(objectPath, basePath);
            }
            else
                return (basePath.concat(objectPath)).ToString();
        }

        private static string relativizeOnePath(string objectPath, string basePath)
        {
            Path path = new Path(adjustDirectoryPath(objectPath));
            Path basePath2 = new Path(basePath);
            // Drives are compared as exact strings, so an entry on another drive or share, or an
            // entry that is already relative (empty drive), is returned unchanged.
            if (basePath2.Drive != path.Drive)
                return objectPath;
            // The drive is erased so the result prints without a root.
            path.eraseDrive();
            return relativizeOnePath(path, basePath2);
        }

        /// <summary>
        /// figure out the relativized path
        /// </summary>
        /// <param name="objectPath">the path to relativize, with its drive erased</param>
        /// <param name="basePath">the path that objectPath is made relative to</param>
        /// <returns>relativized path as a string</returns>
        private static string relativizeOnePath(Path objectPath, Path basePath)
        {
            // Strips the common leading folders, then turns each remaining base folder into a
            // leading "..". Example: [proj, lib] + a.jar against base [proj, x] drops proj, then
            // replaces x with "..", giving "..\lib\a.jar".
            if (basePath.FolderChain.Count > 0 && objectPath.FolderChain.Count > 0 &&
                ((string)basePath.FolderChain[0]).Equals((string)objectPath.FolderChain[0]))
            {
                basePath.FolderChain.RemoveAt(0);
                objectPath.FolderChain.RemoveAt(0);
                return relativizeOnePath(objectPath, basePath);
            }
            else if (basePath.FolderChain.Count == 0)
                return objectPath.ToString();
            else
            {
                basePath.FolderChain.RemoveAt(0);
                objectPath.FolderChain.Insert(0, "..");
                return relativizeOnePath(objectPath, basePath);
            }
        }

        /// <summary>
        /// parse the string of classpath into pathList
        /// </summary>
        /// <param name="classpathStr"></param>
        private void parseClasspath(string classpathStr)
        {
            // Splits on ';', keeping empty entries between adjacent semicolons; a trailing
            // semicolon adds nothing because the loop stops at the end. Example: "a;;b;" gives
            // "a", "", "b", and an empty string gives no entries.
            for (int i = 0; i < classpathStr.Length; )
            {
                int semicolonIndex = classpathStr.IndexOf(';', i);

                string classpathItem;
                if (semicolonIndex == -1)
                {
                    classpathItem = classpathStr.Substring(i);
                    i = classpathStr.Length;
                }
                else
                {
                    classpathItem = classpathStr.Substring(i, semicolonIndex - i);
                    i = semicolonIndex + 1;
                }

                pathList.Add(classpathItem);
            }
        }

        public void editClasspath()
        {
            isChanged = false;
            // The dialog is seeded with the current entries, each checked; on cancel the list is
            // kept and isChanged stays false.
            EditClasspathForm dlg = new EditClasspathForm(projectType);
            for (int i = 0; i < pathList.Count; i++)
            {
                dlg.addClasspathItemChecked((string)pathList[i]);
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                pathList = dlg.getClasspath();
                isChanged = true;
            }
        }

        public bool IsChanged
        {
            get { return isChanged; }
        }

        /// <summary>
        /// Give the classpath string that can be used in command line arguments
        /// </summary>
        /// <returns></returns>
        override public string ToString()
        {
            // The inverse of parseClasspath; an empty list yields "" and a single entry has no
            // separator.
            string ret = "";

            for (int i = 0; i < pathList.Count; i++)
            {
                if (i == 0)
                {
                    ret = (string)pathList[i];
                }
                else
                {
                    ret = ret + ";" + (string)pathList[i];
                }
            }
            return ret;
        }

        /// <summary>
        /// convert to string[]
        /// </summary>
        /// <returns></returns>
        public string[] toArray()
        {
            // Copies the entries into a new string array.
            return (string[])pathList.ToArray(typeof(string));
        }

        #region ISerializable Members
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The deserializing constructor reads back these three names.
            info.AddValue("pathList", pathList, typeof(ArrayList));
            info.AddValue("isChanged", isChanged, typeof(bool));
            info.AddValue("projectType", projectType, typeof(ProjectType));
        }

        protected ClassPath(SerializationInfo info, StreamingContext context)
        {
            pathList = (ArrayList)info.GetValue("pathList", typeof(ArrayList));
            isChanged = info.GetBoolean("isChanged");
            try
            {
                // A stream saved without a project type makes GetValue throw, so such data falls
                // back to DotNetToJava.
                projectType = (ProjectType)info.GetValue("projectType", typeof(ProjectType));
            }
            catch (SerializationException)
            {
                projectType = ProjectType.DotNetToJava;
            }
        }
        #endregion

        // convert this classpath to form that is relative to file path
        internal ClassPath relativize(string filePath)
        {
            return new ClassPath(this, filePath, true);
        }

        // convert this classpath to form that is derelative to file path
        internal ClassPath derelativize(string filePath)
        {
            return new ClassPath(this, filePath, false);
        }

        // Helper class to parse relativization
        private class Path
        {
            /// <summary>
            /// The root, such as "C:\" or "\\server"; empty for a relative path or after
            /// eraseDrive.
            /// </summary>
            private string m_drive;
            /// <summary>
            /// Folder names in order, which may include ".." and, after consecutive separators,
            /// empty names.
            /// </summary>
            private ArrayList m_folderChain;
            private string m_fileName;

            public string Drive
            {
                get { return m_drive; }
            }

            public ArrayList FolderChain
            {
                get { return m_folderChain; }
            }

            public string FileName
            {
                get { return m_fileName; }
            }

            public void eraseDrive()
            {
                m_drive = "";
            }

            public bool isAbsolute()
            {
                if (m_drive == null)
                    return false;
                if (m_drive.Equals(""))
                    return false;
                return true;
            }

            public Path(string thePath)
            {
                string directoryName;
                int slashIndex;

                // For a UNC path the drive is everything up to the backslash after the server
                // name, so "\\server\share\a.jar" gets drive "\\server" and folders [share].
                if (thePath.StartsWith(@"\\"))
                {
                    slashIndex = thePath.IndexOf(@"\", 2);
                    m_drive = slashIndex == -1 ? thePath : thePath.Substring(0, slashIndex);
                    directoryName = slashIndex == -1 ? "" : System.IO.Path.GetDirectoryName(thePath.Substring(slashIndex));
                }
                else
                {
                    try
                    {
                        // If GetPathRoot throws, the path is treated as having no root.
                        m_drive = System.IO.Path.GetPathRoot(thePath);
                    }
                    catch (Exception)
                    {
                        m_drive = "";
                    }
                    if (!String.IsNullOrEmpty(m_drive))
                        directoryName = System.IO.Path.GetDirectoryName(thePath).Substring(m_drive.Length - 1);
                    else
                        directoryName = thePath;         // there is no root. must be relative
                }

                m_folderChain = new ArrayList();
                int startIndex;
                // Skips leading separators so that the first folder name is not empty.
                for (startIndex = 0; !String.IsNullOrEmpty(directoryName) && directoryName[startIndex] == System.IO.Path.DirectorySeparatorChar; startIndex++) ;

                slashIndex = directoryName.IndexOf(System.IO.Path.DirectorySeparatorChar, startIndex);

                // Every segment that ends in a separator becomes a folder; a trailing separator
                // ends the loop with nothing left over.
                while (slashIndex != -1)
                {
                    string folderName = directoryName.Substring(startIndex, slashIndex - startIndex);
                    m_folderChain.Add(folderName);
                    startIndex = slashIndex + 1;
                    if (startIndex >= directoryName.Length)
                        slashIndex = -1;
                    else
                        slashIndex = directoryName.IndexOf(System.IO.Path.DirectorySeparatorChar, startIndex);
                }

                m_fileName = System.IO.Path.GetFileName(thePath);
                if (startIndex < directoryName.Length)
                {
                    string remainder = directoryName.Substring(startIndex);
                    // For rooted paths the leftover is the last folder; for unrooted paths
                    // directoryName is the whole path, so a leftover equal to the file name is
                    // that file. Because of this, relative "lib" parses as a file, which is why
                    // relativizeOnePath first appends a separator to directories.
                    if (remainder != m_fileName)              // if thePath is only a directory name
                        m_folderChain.Add(directoryName.Substring(startIndex));
                }
            }

            override public string ToString()
            {
                string theStr = "";
                // The drive is printed with a trailing separator; "\\server" becomes "\\server\".
                if (m_drive != "")
                {
                    theStr = m_drive;
                    if (!theStr.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                        theStr = theStr + System.IO.Path.DirectorySeparatorChar;
                }

                for (int i = 0; i < m_folderChain.Count; i++)
                {
                    theStr += (string)m_folderChain[i];
                    // A separator follows the last folder only when a file name comes after it, so
                    // a directory prints without a trailing separator, e.g. "..\lib".
                    if (i < (m_folderChain.Count - 1) || (i == (m_folderChain.Count - 1) && !String.IsNullOrEmpty(m_fileName)))
                        theStr = theStr + System.IO.Path.DirectorySeparatorChar;
                }
                theStr += m_fileName;

                return theStr;
            }

            public Path concat(Path otherPath)
            {
                // Mutates and returns this path: the file name is replaced by the other path's and
                // the other path's folders are appended, while the drive is kept.
                m_fileName = otherPath.m_fileName;
                for (int i = 0; i < otherPath.FolderChain.Count; i++)
                    this.FolderChain.Add(otherPath.FolderChain[i]);
                return this;
            }
        }
    }
}
