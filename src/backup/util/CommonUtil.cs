/*
 * Static helpers that check whether a process is running and read, write or delete named values
 * under subkeys of HKEY_LOCAL_MACHINE. The three registry methods share one pattern: open the
 * subkey, act only if it exists, dispose the handle, and log any exception instead of throwing.
 * Callers therefore see a null, a false or a silent no-op rather than an error.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace backup.util
{
    public class CommonUtil
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 判断进程处于运行状态
        /// </summary>
        /// <param name="pcsName"></param>
        /// <returns></returns>
        public static bool ProcessExist(String pcsName)
        {
            // GetProcessesByName matches the process name without its ".exe" extension, and one or
            // many matches both count as running.
            Process[] arrPro = Process.GetProcessesByName(pcsName);
            if (arrPro.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// 从注册表读取项值
        /// </summary>
        /// <param name="path">注册表路径</param>
        /// <param name="key">要读取的key</param>
        /// <returns>key值</returns>
        public static Object ReadRegister(String path, String key)
        {
            try
            {
                // The subkey is opened read-only. Null comes back when the subkey is missing, when
                // the value is absent, or after a logged exception, so callers cannot tell these
                // cases apart.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, false))
                {
                    if (rk != null) return rk.GetValue(key);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "读取注册表异常，" + e.Message + Environment.NewLine + e.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// 向注册表写入项值
        /// </summary>
        /// <param name="path">注册表路径</param>
        /// <param name="key">key</param>
        /// <returns>是否写入成功</returns>
        public static bool WriteRegister(String path, String key, Object value)
        {
            try
            {
                // The subkey is never created here, so a missing subkey gives false. Writing under
                // HKEY_LOCAL_MACHINE also needs write rights; without them the exception is logged
                // and false is returned.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, true))
                {
                    if (rk != null) { rk.SetValue(key, value); return true; }
                }
            }
            catch (Exception e)
            {
                log.Error(e, "写入注册表异常，" + e.Message + Environment.NewLine + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// 从注册表删除该项
        /// </summary>
        /// <param name="path">注册表路径</param>
        /// <param name="key">删除项</param>
        public static void DeleteRegisterValue(String path, String key)
        {
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, true))
                {
                    // DeleteValue throws when the value does not exist, and that case is caught
                    // and logged. A missing subkey returns quietly.
                    if (rk != null) rk.DeleteValue(key);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "删除注册表信息异常，" + e.Message + Environment.NewLine + e.StackTrace);
            }
        }
    }
}
