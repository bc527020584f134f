/*
 * Static file-system helpers for existence checks and deletion, and for recursive listing of files
 * under a directory with optional suffix filtering. They also cover text writing with several
 * default encodings, line-based and whole-file reading in GBK, creation of a path's parent
 * folders, and stripping of comment lines from .asp files. Every Write overload ends in WriteText,
 * which first creates the target's parent folders through CreateDirectory and then writes with a
 * StreamWriter. The methods keep no state between calls.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace valrevo.util
{
    public class FileHelper
    {
        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool Exists(string s)
        {
            // A null or empty path counts as missing, and the disk is not touched.
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            return File.Exists(s);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public static void Delete(string s)
        {
            // A missing file is a silent no-op.
            if (Exists(s))
            {
                File.Delete(s);
            }
        }


        /// <summary>
        /// 获取某个路径下的所有文件及文件夹中的文件(完整名称)
        /// </summary>
        /// <param name="path">目录</param>
        public static List<string> GetFiles(string path)
        {
            // The traversal is depth-first: the directory's own files come first, then each
            // subdirectory's full listing in GetDirectories order. Errors from a missing or
            // unreadable directory are not caught and propagate.
            List<string> dirs = Directory.GetDirectories(path).ToList();
            List<string> files = Directory.GetFiles(path).ToList();
            List<string> filedata = new List<string>();

            foreach (string file in files)
            {
                filedata.Add(file);
            }

            foreach (string dir in dirs)
            {
                List<string> d = GetFiles(dir);
                filedata.AddRange(d);
            }

            return filedata;
        }


        /// <summary>
        /// 获取某个路径下的所有文件及文件夹中的文件(完整名称)
        /// </summary>
        /// <param name="path">目录</param>
        public static List<FileInfo> GetFilesInfo(string path)
        {
            // Same traversal as GetFiles, but each path is wrapped in a FileInfo.
            List<string> dirs = Directory.GetDirectories(path).ToList();
            List<string> files = Directory.GetFiles(path).ToList();
            List<FileInfo> filedata = new List<FileInfo>();

            foreach (string file in files)
            {
                FileInfo f = new FileInfo(file);
                filedata.Add(f);
            }

            foreach (string dir in dirs)
            {
                List<FileInfo> d = GetFilesInfo(dir);
                filedata.AddRange(d);
            }

            return filedata;
        }

        /// <summary>
        /// 获取某个路径下的所有文件及文件夹中的文件(完整名称)
        /// </summary>
        /// <param name="path">目录</param>
        public static List<FileInfo> GetFilesInfo(string path, string suffix)
        {
            List<FileInfo> filedata = GetFilesInfo(path);
            // The loop runs over a ToList copy, so Remove can change filedata without breaking the
            // enumeration.
            foreach (FileInfo f in filedata.ToList())
            {
                bool isAllow = IsAllowSuffix(f.Name, suffix);
                if (!isAllow)
                {
                    filedata.Remove(f);
                }
            }

            return filedata;
        }


        /// <summary>
        /// 判断文件名是否为所允许的文件类型
        /// </summary>
        public static bool IsAllowSuffix(string filename, string suffix)
        {
            bool ok = false;

            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(suffix))
            {
                return false;
            }

            // suffix is a '|'-separated list such as ".jpg|.png". Matching uses a case-sensitive
            // EndsWith, so photo.JPG fails against .jpg. An empty entry, such as one left by a
            // trailing '|', matches every name.
            string[] suffixs = suffix.Split('|');
            foreach (string s in suffixs)
            {
                if (filename.EndsWith(s))
                {
                    ok = true; break;
                }
            }

            return ok;
        }

        /// <summary>
        /// 写文件 - 不覆盖
        /// </summary>
        /// <param name="path"></param>
        /// <param name="txt"></param>
        /// <returns></returns>
        public static int NoOverWrite(string path, string txt, Encoding encoding)
        {
            // Returns -1 when the file already exists. Otherwise it returns Write's result: 1 on
            // success, 0 when the write fails.
            if (FileHelper.Exists(path))
            {
                return -1;
            }

            return Write(path, txt, encoding);
        }

        /// <summary>
        /// 写文件 - GBK编码
        /// </summary>
        public static int Write(string path, string txt)
        {
            // Overwrites the file and always encodes it as GBK.
            return WriteText(path, txt, false, Encoding.GetEncoding("gbk"));
        }

        public static int Write(string path, string txt, Encoding encoding)
        {
            return WriteText(path, txt, false, encoding);
        }

        public static int Write(string path, string txt, bool append)
        {
            // The append overload uses the platform default encoding, unlike the two-argument
            // overload, which uses GBK.
            return WriteText(path, txt, append, Encoding.Default);
        }

        public static int Write(string path, string txt, bool append, Encoding encoding)
        {
            return WriteText(path, txt, append, encoding);
        }


        /// <summary>
        /// 写文件, 从obj中读取文件内容再调用覆盖方法
        /// </summary>
        public static int Write(string path, List<string> obj)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string x in obj)
            {
                // Every entry, including the last, is followed by CRLF, and the result goes
                // through the GBK overwrite overload.
                sb.Append(x).Append("\r\n");
            }
            return Write(path, sb.ToString());
        }

        private static int WriteText(string path, string text, bool append, Encoding coding)
        {
            // Parent folders are created first so that the StreamWriter does not fail on a missing
            // directory. The writer is opened outside the try, so a failure to open it throws
            // instead of returning 0.
            FileHelper.CreateDirectory(path);

            StreamWriter sw = new StreamWriter(path, append, coding);
            try
            {
                sw.Write(text);
                sw.Flush();
                // The writer is closed here and again in finally, and a second Close on a
                // StreamWriter has no effect.
                sw.Close();
                return 1;
            }
            catch
            {
                return 0;
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// 递归创建文件夹
        /// </summary>
        /// <param name="path">path中含有文件路径(path可以是一个文件名或文件夹)</param>
        public static void CreateDirectory(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string folder = "";
            // Only backslashes separate levels, and the last piece is treated as a file name and
            // skipped. For C:\a\b\f.htm, folders for a and then b are created, not f.htm, so a
            // folder path needs a trailing backslash for its last level to be created.
            string[] patharr = path.Split('\\');
            folder += patharr[0];
            for (int i = 1; i < patharr.Length - 1; i++)
            {
                folder += @"\" + patharr[i] + @"\";
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
        }


        /// <summary>
        /// 格式化asp文件,将里面的注释去掉
        /// </summary>
        public static void RemoveNotesOfAsp(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            else if (!path.Trim().ToLower().EndsWith(".asp"))
            {
                return;
            }


            // The file is read in the default encoding and written back with the same encoding.
            StreamReader sr = new StreamReader(path, Encoding.Default);
            StringBuilder sb = new StringBuilder();
            string sLine = string.Empty;
            while (sLine != null)
            {
                sLine = sr.ReadLine();
                if (Text.IsEmptyOrNull(sLine))
                {
                    continue;
                }
                // A line whose trimmed text starts with a single apostrophe is dropped, while one
                // starting with two apostrophes is kept. Code lines that carry a trailing comment
                // stay whole.
                if (sLine.Trim().StartsWith("'") && !sLine.Trim().StartsWith("''"))
                {
                    continue;
                }
                sb.Append(sLine).Append("\r\n");
            }
            sr.Close();

            // Rewrites the same file in place.
            Write(path, sb.ToString(), Encoding.Default);
        }

        /// <summary>
        /// 一次性读取指定文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static List<string> ReadPerLine(string file)
        {
            List<string> obj = new List<string>();
            StreamReader sr = null;
            try
            {
                // Lines are read as GBK.
                sr = new StreamReader(file, Encoding.GetEncoding("gbk"));
                string sLine = string.Empty;
                while (sLine != null)
                {
                    sLine = sr.ReadLine();
                    // Empty lines and lines starting with '#' are skipped. At end of file ReadLine
                    // returns null, which this test also skips, and the while condition then ends
                    // the loop.
                    if ((string.IsNullOrEmpty(sLine)) || (sLine.StartsWith("#"))){
						continue;
					}else if (sLine.StartsWith("end")){
						break;
					}
                    obj.Add(sLine);
                }
                sr.Close();
            }
            catch (Exception)
            {
                // Any failure, such as a missing file, returns null rather than an empty list.
                return null;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return obj;
        }


        /// <summary>
        /// 读文本文件
        /// </summary>
        public static string Read(string path)
        {
            // The reader is created outside the try, so a missing file throws to the caller. Only
            // errors while reading give an empty string.
            StreamReader sr = new StreamReader(path, Encoding.GetEncoding("gbk"));

            try
            {
                return sr.ReadToEnd();
            }
            catch (Exception)
            {
                return string.Empty;
            }
            finally
            {
                sr.Close();
            }
        }


        /// <summary>
        ///  计算文件夹中文件数
        /// </summary>
        public static int CountFolderFiles(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return 0;
            }

            string[] files = Directory.GetFiles(folder);
            // Counts only files directly inside folder, not those in subfolders. A missing folder
            // gives 0.
            return files == null ? 0 : files.Length;
        }

        public static int GetSaveFolder(string folder)
        {
            return 0;
        }
    }
}
