/*
 * Reads single registry values by a full path that includes the root key, and turns a missing key
 * or value into null or 0.
 */
using Microsoft.Win32;

namespace Win11EasyConfig
{
    /// <summary>
    /// 读取注册表，键为含根键的完整路径
    /// </summary>
    static class RegControl
    {
        /// <returns>字符串值，键或值不存在时为 null</returns>
        public static string GetKeyValueOfString(string key, string name)
        {
            // GetValue returns null when the subkey is missing, and returns the null default when
            // only the value is missing.
            object value = Registry.GetValue(key, name, null);
            return value == null ? null : value.ToString();
        }

        /// <returns>DWORD 值，不存在时为 0</returns>
        public static int GetKeyValueOfInt(string key, string name)
        {
            object value = Registry.GetValue(key, name, null);
            // Only a DWORD passes the type test, so a string such as "1" or a QWORD also gives 0.
            return value is int ? (int)value : 0;
        }
    }
}
