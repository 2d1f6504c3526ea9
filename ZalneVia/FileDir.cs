/*
 * Wraps common file-system tasks: creating a directory when it is absent, deleting a directory
 * tree, reading a file's size, version and bytes, and formatting a size for display. Failures are
 * reported either with a message box plus a sentinel result (-1 or an empty string), or, in
 * ReadFileAllBytes, through an error string and a null result.
 */
using System;
using System.Windows;
using System.IO;
using System.Diagnostics;

namespace ZalneVia
{
	public static class FileDir
	{
        /// <summary>
        /// 경로가 없으면 생성한다.
        /// </summary>
        /// <param name="dirPath"></param>
        public static bool CreateDirectoryIfNotExist(string dirPath)
        {
            // dirPath 경로가 존재하지 않으면 생성한다.
            if (!Directory.Exists(dirPath))
            {
                // Returns true only when this call created the directory; an existing directory
                // gives false.
                Directory.CreateDirectory(dirPath);
                return true;
            }
            return false;
        }

        public static long GetFileSize(string filePath)
        {
            // -1 marks a missing or unreadable file, which keeps it distinct from a real 0-byte
            // file.
            if (File.Exists(filePath) == false)
                return -1;

            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                return fileInfo.Length;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n" + filePath, "GetFileSize Error");
                return -1;
            }
        }

        public static string GetFileSizeHuman(long nbytes)
        {
            string sizeView = "0 Bytes";

            // Sizes use 1024-based steps, and "##.##" keeps up to two decimals with no trailing
            // zeros. For example, 1536 gives "1.5 KB", 1048576 gives "1 MB", and -1 falls through
            // to "-1 Bytes".
            if (nbytes >= 1024 * 1024 * 1024)
            {
                sizeView = string.Format("{0:##.##}", nbytes / 1024.0 / 1024.0 / 1024.0) + " GB";
            }
            else if (nbytes >= 1024 * 1024)
            {
                sizeView = string.Format("{0:##.##}", nbytes / 1024.0 / 1024.0) + " MB";
            }
            else if (nbytes >= 1024)
            {
                sizeView = string.Format("{0:##.##}", nbytes / 1024.0) + " KB";
            }
            else
            {
                sizeView = nbytes.ToString() + " Bytes";
            }
            return sizeView;
        }


        /// <summary>
        /// 파일 버전을 가져온다.
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static string GetFileVersion(string sFilePath)
        {
            try
            {
                // FileVersion can be null when the file has no version resource.
                return FileVersionInfo.GetVersionInfo(sFilePath).FileVersion;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "";
            }
        }

        public static void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // Attributes are reset to Normal so that read-only files can be deleted.
                // Subdirectories are then removed depth-first, which leaves the directory empty
                // for the non-recursive delete at the end.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
        }


        /// <summary>
        /// A _maxFileSize of 0 means no limit. An empty _errMessage means success; otherwise the
        /// message is set and null is returned.
        /// </summary>
        public static byte[] ReadFileAllBytes(string _filePath, out string _errMessage, long _maxFileSize = 0)
        {
            // if (err == string.Empty) then ok
            _errMessage = string.Empty;

            if (!File.Exists(_filePath))
            {
                _errMessage = string.Format(Properties.Resources.Str015, _filePath);
                return null;
            }

            if (_maxFileSize != 0)
            {
                FileInfo info = new FileInfo(_filePath);

                // Files larger than the limit are rejected, and the message shows the limit in
                // human-readable form.
                if (info.Length > _maxFileSize || info.Length < 0)
                {
                    _errMessage = string.Format(Properties.Resources.Str016, GetFileSizeHuman(_maxFileSize), _filePath);
                    return null;
                }
            }

            return File.ReadAllBytes(_filePath);
        }

    }
}
