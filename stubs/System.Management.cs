// 替代品（stand-in）：WMI（System.Management）。Mono 没有实现 WMI，这里只有 PhysicalDevice
// 调用的成员，从 Linux 的 /proc、/sys 和网卡信息回答 Win32_Processor、Win32_BaseBoard 和
// Win32_NetworkAdapterConfiguration 三个查询。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    /// <summary>
    /// 一个WMI对象，按属性名取值
    /// </summary>
    public class ManagementObject
    {
        private Dictionary<string, object> props = new Dictionary<string, object>();

        internal ManagementObject(params object[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                props[(string)nameValues[i]] = nameValues[i + 1];
            }
        }

        public object this[string propertyName]
        {
            // An unknown property name gives null in this stub, whereas the real
            // ManagementBaseObject indexer throws a ManagementException.
            get { return props.TryGetValue(propertyName, out object value) ? value : null; }
        }
    }

    /// <summary>
    /// WMI对象集合
    /// </summary>
    public class ManagementObjectCollection : Collection<ManagementObject>
    {
    }

    /// <summary>
    /// 一个WMI类，从本机读取它的实例
    /// </summary>
    public class ManagementClass : IDisposable
    {
        private string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection result = new ManagementObjectCollection();
            if (path == "Win32_Processor")
            {
                //第一个处理器的识别行：x86为厂商、系列、型号、步进，Arm为实现者、变体、部件、修订
                string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
                string id = "";
                foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0))
                {
                    string[] pair = line.Split(new[] { ':' }, 2);
                    if (pair.Length == 2 && keys.Contains(pair[0].Trim()))
                    {
                        id += pair[1].Trim();
                    }
                }
                result.Add(new ManagementObject("ProcessorId", id));
            }
            else if (path == "Win32_BaseBoard")
            {
                string serial = readText("/sys/class/dmi/id/board_serial");
                result.Add(new ManagementObject("SerialNumber", serial.Length > 0 ? serial : readText("/etc/machine-id")));
            }
            else if (path == "Win32_NetworkAdapterConfiguration")
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                    // This stub lists only adapters that are up, not loopback and have a MAC, each
                    // with IPEnabled fixed to true; real WMI lists every adapter with its actual
                    // IPEnabled flag.
                    if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
                    {
                        result.Add(new ManagementObject("MACAddress", string.Join(":", mac.Select(b => b.ToString("X2"))), "IPEnabled", true));
                    }
                }
            }
            return result;
        }

        private static string readText(string file)
        {
            try
            {
                return File.ReadAllText(file).Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void Dispose()
        {
        }
    }
}
