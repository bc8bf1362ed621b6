/*
 * Small file-system helpers: checking or creating a directory, listing files by extension, copying
 * all files of one folder into another, probing whether a file can be opened for read-write, and
 * appending timestamped entries to a log file. Most of them report failure as a bool instead of
 * throwing. GetFilesFrom instead passes its exceptions on to the caller.
 */
using System;
using System.IO;

namespace CysaZo
{
    public class clsFileHelper
    {
        public clsFileHelper()
        {

        }

        public bool CheckDirectoryExists(string dir, bool create)
        {
            bool result = false;
            try
            {
                if (!Directory.Exists(dir)) 
                {
                    if (create == true)
                    {
                        Directory.CreateDirectory(dir);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Reached when the directory already existed or was just created; a failing
                // CreateDirectory goes to the catch and yields false.
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public string[] GetFilesFrom(string dir, string ext = "all")
        {
            string[] arFiles = null;
            string extFilter = "*";
            // The comparison ignores case, so "ALL" also selects "*". Otherwise ext is appended as
            // given: ".abf" needs its dot, since none is inserted.
            if (ext.ToLower() != "all")
            {
                extFilter += ext;  // -> *.abf
            }

            try
            {
                arFiles = Directory.GetFiles(dir, extFilter);
            }
            catch (Exception)
            {
                throw;  
            }
            return arFiles;
        }

        public bool CopyFilesFromTo(string sVon, string sTo)
        {
            // A null, empty or blank source or target returns false without touching the disk.
            if (string.IsNullOrEmpty(sVon) || string.IsNullOrWhiteSpace(sVon))
                return false;
            if (string.IsNullOrEmpty(sTo) || string.IsNullOrWhiteSpace(sTo))
                return false;

            string destFile;
            string sFileName;
            try
            {
                // Only files directly inside sVon are copied, not subfolders, and existing targets
                // are overwritten. The first failing copy ends the method with false and leaves
                // earlier copies in place.
                string[] aFiles = Directory.GetFiles(sVon);
                foreach (string s in aFiles)
                {
                    sFileName = Path.GetFileName(s);
                    destFile = Path.Combine(sTo, sFileName);
                    File.Copy(s, destFile, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        public bool FileIsUsed(string fname)
        {
            bool locked = false;
            try
            {
                // A file that does not exist counts as not in use.
                if (!File.Exists(fname)) return false;
                // Any exception while opening with ReadWrite access and sharing, including one
                // caused by missing rights, is reported as locked.
                FileStream fs = new FileStream(fname, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                fs.Close();
                fs.Dispose();
            }
            catch (Exception)
            {
                locked = true;
            }
            return locked;
        }
        public void WriteLog(string f, string msg, string what)
        {
            string input = "";
            // Uses the current culture's short date and time formats, so the stamp's look depends
            // on the machine's regional settings.
            string sTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            // The tag is upper-cased and left-aligned in twelve columns before the message; for
            // example, "info" becomes "INFO" followed by eight spaces.
            input = string.Format("{0, -12}{1}", what.ToUpper(), msg);
            input = sTime + Environment.NewLine + input;
            if (!File.Exists(f))
            {
                // The stream from File.Create is disposed right away so that the StreamWriter
                // below can open the file. A new log gets a creation header, with date and long
                // time, in front of its first entry.
                using (File.Create(f))
                {
                    input = "LOGFILE erstellt am " + DateTime.Now.ToShortDateString() + " um " + DateTime.Now.ToLongTimeString() + Environment.NewLine + Environment.NewLine + input;
                }
            }

            try
            {
                // Appends the entry and a line break; exceptions from this write are swallowed and
                // the caller is not told.
                using (StreamWriter sw = new StreamWriter(f, true))
                {
                    sw.WriteLine(input);
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
