/*
 * Keeps string settings in a dictionary loaded once from a UTF-8 file of Key=Value lines, and
 * rewrites the whole file after each SetValue or successful DeleteKey. Values are escaped on save
 * so that line breaks and backslashes fit on one line, and unescaped on load. A missing file
 * starts empty; keys are case-sensitive and a later duplicate line overrides an earlier one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZalneVia
{
    /// <summary>
    /// 설정값을 파일에 'Key=Value' 한 줄씩 저장하는 설정 관리자.
    /// 값을 바꿀 때마다 파일에 기록하므로 다음 실행에도 그대로 남는다.
    /// </summary>
    public class ConfigFile : IConfigManager
    {
        private readonly string m_filePath;
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        public ConfigFile(string _filePath)
        {
            m_filePath = _filePath;

            if (!File.Exists(m_filePath))
                return;

            foreach (string line in File.ReadAllLines(m_filePath, Encoding.UTF8))
            {
                // 첫 번째 '=' 앞은 Key, 뒤는 Value ('=' 는 Key 에 쓰지 않는다)
                int ipo = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped; a value may contain '=', so
                // "a=b=c" gives key a and value b=c.
                if (ipo <= 0)
                    continue;

                m_values[line.Substring(0, ipo)] = Unescape(line.Substring(ipo + 1));
            }
        }

        public string GetValue(string key, string defaultValue)
        {
            string value;
            if (m_values.TryGetValue(key, out value))
                return value;

            return defaultValue;
        }

        public void SetValue(string key, string value)
        {
            // Null is stored as empty text, so GetValue then returns "" rather than the default.
            m_values[key] = value ?? string.Empty;
            Save();
        }

        public void DeleteKey(string key)
        {
            if (m_values.Remove(key))
                Save();
        }

        private void Save()
        {
            // GetFullPath comes first so a bare file name still yields a directory, the current
            // one, to create.
            string dir = Path.GetDirectoryName(Path.GetFullPath(m_filePath));
            FileDir.CreateDirectoryIfNotExist(dir);

            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> item in m_values)
            {
                sb.Append(item.Key).Append('=').Append(Escape(item.Value)).Append("\r\n");
            }

            File.WriteAllText(m_filePath, sb.ToString(), Encoding.UTF8);
        }

        // 값 안의 줄바꿈은 한 줄에 담기 위해 \n, \r 로 바꾸어 저장한다.
        private static string Escape(string _value)
        {
            // Backslashes are doubled first so a literal backslash-n in a value, as in C:\new, is
            // saved as C:\\new and reads back unchanged rather than as a line break.
            return _value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string _value)
        {
            StringBuilder sb = new StringBuilder(_value.Length);
            for (int i = 0; i < _value.Length; i++)
            {
                // A backslash before any other character yields that character, so \\ gives one
                // backslash, and a lone trailing backslash is kept.
                if (_value[i] == '\\' && i + 1 < _value.Length)
                {
                    i++;
                    if (_value[i] == 'n')
                        sb.Append('\n');
                    else if (_value[i] == 'r')
                        sb.Append('\r');
                    else
                        sb.Append(_value[i]);
                }
                else
                {
                    sb.Append(_value[i]);
                }
            }
            return sb.ToString();
        }
    }
}
