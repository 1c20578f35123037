/*
 * Reads hardware identifiers through WMI. Each public getter names a WMI class and property and
 * hands them to getWMIValues, which walks the instances in the order WMI returns them and collects
 * their trimmed, non-null values. Only the MAC query filters instances, keeping adapters whose
 * IPEnabled flag is true.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace backup.util
{
    /// <summary>
    /// 通过WMI读取本机硬件信息
    /// </summary>
    public class PhysicalDevice
    {
        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        /// <returns>每个CPU一项</returns>
        public static List<string> getCPUInfo()
        {
            return getWMIValues("Win32_Processor", "ProcessorId", false);
        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        /// <returns>每块主板一项</returns>
        public static List<string> getMainBoardInfo()
        {
            return getWMIValues("Win32_BaseBoard", "SerialNumber", false);
        }

        /// <summary>
        /// 获取已启用IP的网卡MAC地址
        /// </summary>
        /// <returns>每块网卡一项</returns>
        public static List<string> getMacByWMI()
        {
            return getWMIValues("Win32_NetworkAdapterConfiguration", "MACAddress", true);
        }

        /// <summary>
        /// 按WMI给出的顺序读取某类对象的一个属性
        /// </summary>
        private static List<string> getWMIValues(string wmiClass, string propName, bool ipEnabledOnly)
        {
            List<string> values = new List<string>();
            using (ManagementClass mc = new ManagementClass(wmiClass))
            {
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    // The IPEnabled flag is read only when filtering is asked for, so the CPU and
                    // board queries never touch that property.
                    if (ipEnabledOnly && !(bool)mo["IPEnabled"])
                    {
                        continue;
                    }
                    // Null values are skipped, so the list can be shorter than the instance count,
                    // or empty.
                    if (mo[propName] != null)
                    {
                        values.Add(mo[propName].ToString().Trim());
                    }
                }
            }
            return values;
        }
    }
}
