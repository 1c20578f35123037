/*
 * Licenses the program on this machine by reading hardware identifiers, turning them into a
 * 30-character machine code, and recording one of three license kinds under an HKEY_LOCAL_MACHINE
 * key, with every stored value passed through CryptUtil.Encrypt. The static constructor fills the
 * CPU, board and MAC lists in ConstConfig, and readMachineInfo derives the code shown for this
 * machine from them. RegisterTrail, RegisterCode or RegisterUKey write the license kind and
 * expiry, and verifyRegisterInfo and updateLastUsedTime later decrypt and check them. The
 * per-device code lists used for matching are built lazily and shared through ConstConfig. All
 * registry writes need write access to HKEY_LOCAL_MACHINE.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.Text;
using System.Globalization;
using backup.license;

namespace backup.util
{
    public class VerifyUtil
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        //用在Windows系统注册表中，存放软件使用到期日
        public static string REG_PATH = @"SOFTWARE\DREG";
        /// <summary>
        /// Subkey joined to REG_PATH with a backslash by every registry method. The four names
        /// below are values inside it: type holds the license kind, available the expiry (for kind
        /// 2, the whole 38-character decrypted registration code), update the last write time, and
        /// code the machine code.
        /// </summary>
        public static string REG_APP_NAME = "GAPP01";
        public static string REG_APP_KEY_CODE = "code";
        public static string REG_APP_KEY_UPDATE = "update";
        public static string REG_APP_KEY_TYPE = "type";
        public static string REG_APP_KEY_AVALIABLE = "available";

        /// <summary>
        /// 首次使用时读取一次本机硬件信息
        /// </summary>
        static VerifyUtil()
        {
            // Runs once before any member is first used, so the ConstConfig device lists exist
            // before readMachineInfo or genAllMachineCode read them.
            RefreshDeviceInfo();
        }

        /// <summary>
        /// Takes the first CPU entry, the first board entry and a preferred MAC, and returns their
        /// interleaved 30-character code from genMachineCode.
        /// </summary>
        public static string readMachineInfo()
        {
            string cpuInfo = null;
            if (ConstConfig.cpuInfos.Count > 0)
            {
                cpuInfo = ConstConfig.cpuInfos[0];
            }
            string mbInfo = null;
            if (ConstConfig.mbInfos.Count > 0)
            {
                mbInfo = ConstConfig.mbInfos[0];
            }
            string macInfo = null;
            if (ConstConfig.macInfos.Count > 0)
            {
                foreach(string tmp in ConstConfig.macInfos)
                {
                    //优先取xx-25-90这样以网卡厂商ID开头的网卡MAC地址
                    if (!tmp.StartsWith("00"))
                    {
                        macInfo = tmp;
                        break;
                    }
                }
                // Every address began with "00", so the first one is used.
                if (macInfo == null)
                {
                    macInfo = ConstConfig.macInfos[0];
                }
            }

            return genMachineCode(cpuInfo, mbInfo, macInfo);
        }

        /// <summary>
        /// For positions 0 to 9 it appends one character each from the CPU, board and MAC strings,
        /// in that order. The output therefore reads cpu0 mb0 mac0 cpu1 mb1 mac1 and so on, which
        /// RegisterCode and verifyRegisterInfo split back apart with i % 3.
        /// </summary>
        private static string genMachineCode(string cpuInfo, string mbInfo, string macInfo)
        {
            StringBuilder sb = new StringBuilder();

            var cpuChars = cpuInfo.ToList();
            var mbChars = mbInfo.ToList();
            var macChars = macInfo.ToList();
            for (int i = 0; i < 10; i++)
            {
                // At each position, a single character that is not a letter or digit is removed
                // before reading, which drops separators. For "AB-CD-EF", the dash at index 2 is
                // removed so index 2 reads 'C', the dash then at index 4 is removed so index 4
                // reads 'E', and the MAC segment becomes "ABCDEF0000".
                if (cpuChars.Count > i && !char.IsLetterOrDigit(cpuChars[i]))
                {
                    cpuChars.RemoveAt(i);
                }
                if (mbChars.Count > i && !char.IsLetterOrDigit(mbChars[i]))
                {
                    mbChars.RemoveAt(i);
                }
                if(macChars.Count > i && !char.IsLetterOrDigit(macChars[i]))
                {
                    macChars.RemoveAt(i);
                }
                // A string shorter than the position contributes '0', so each segment is always 10
                // characters and the whole code is 30.
                if (cpuChars.Count > i)
                {
                    sb.Append(cpuChars[i]);
                }
                else
                {
                    sb.Append('0');
                }
                if (mbChars.Count > i)
                {
                    sb.Append(mbChars[i]);
                }
                else
                {
                    sb.Append('0');
                }
                if (macChars.Count > i)
                {
                    sb.Append(macChars[i]);
                }
                else
                {
                    sb.Append('0');
                }
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Applies the same per-position cleanup and '0' padding to every entry of each device
        /// list, giving one 10-character code per CPU, board and adapter. A registration code then
        /// matches if any installed device matches, not only the devices readMachineInfo picked.
        /// </summary>
        private static void genAllMachineCode()
        {
            StringBuilder sb = new StringBuilder();
            foreach(string tmp in ConstConfig.cpuInfos)
            {
                var chars = tmp.ToList();
                for (int i = 0; i < 10; i++)
                {
                    if (chars.Count > i && !char.IsLetterOrDigit(chars[i]))
                    {
                        chars.RemoveAt(i);
                    }
                    if (chars.Count > i)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        sb.Append('0');
                    }
                }
                ConstConfig.cpuCodes.Add(sb.ToString());
                // The builder is reused across entries, so it is cleared after each code is
                // stored.
                sb.Clear();
            }

            foreach(string tmp in ConstConfig.mbInfos)
            {
                var chars = tmp.ToList();
                for (int i = 0; i < 10; i++)
                {
                    if (chars.Count > i && !char.IsLetterOrDigit(chars[i]))
                    {
                        chars.RemoveAt(i);
                    }
                    if (chars.Count > i)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        sb.Append('0');
                    }
                }
                ConstConfig.mbCodes.Add(sb.ToString());
                sb.Clear();
            }

            foreach (string tmp in ConstConfig.macInfos)
            {
                var chars = tmp.ToList();
                for (int i = 0; i < 10; i++)
                {
                    if (chars.Count > i && !char.IsLetterOrDigit(chars[i]))
                    {
                        chars.RemoveAt(i);
                    }
                    if (chars.Count > i)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        sb.Append('0');
                    }
                }
                ConstConfig.macCodes.Add(sb.ToString());
                sb.Clear();
            }
        }

        

        /// <summary>
        /// Starts a seven-day trial only when neither the type value nor the expiry value exists,
        /// so a machine that has held any license kind cannot start a trial again. CreateSubKey
        /// opens the key, or creates it if missing. validateTime stays MinValue when the trial is
        /// refused.
        /// </summary>
        public static bool RegisterTrail(out DateTime validateTime)
        {
            validateTime = DateTime.MinValue;
            using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(REG_PATH + @"\" + REG_APP_NAME))
            {
                if (reg.GetValue(REG_APP_KEY_TYPE) != null || reg.GetValue(REG_APP_KEY_AVALIABLE) != null)
                {
                    log.Error("已经注册过试用版或正式版，不能再注册试用版");
                    return false;
                }
                else
                {
                    //试用版类型编码为1
                    reg.SetValue(REG_APP_KEY_TYPE, CryptUtil.Encrypt("1"));
                    // Only the yyyyMMdd part is stored, so the expiry is a calendar day seven days
                    // from now.
                    validateTime = DateTime.Now + new TimeSpan(7, 0, 0, 0);
                    reg.SetValue(REG_APP_KEY_AVALIABLE, CryptUtil.Encrypt( validateTime.ToString("yyyyMMdd")));
                }
            }
            return true;
        }

        /// <summary>
        /// 注册机器密码
        /// </summary>
        /// <param name="mCode"></param>
        /// <param name="regCode"></param>
        /// <param name="validateTime"></param>
        /// <returns></returns>
        public static bool RegisterCode(string mCode, string regCode, out DateTime validateTime)
        {
            validateTime = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(regCode))
            {
                log.Error("注册码为空");
                return false;
            }
            // Decrypted with ConstConfig.publicKey. A usable result is 38 characters: the
            // 30-character interleaved machine code followed by an 8-character yyyyMMdd expiry.
            string check = RSAUtil.DecryptString(regCode, ConstConfig.publicKey);
            if (check.Length != 38)
            {
                log.Error("注册码无效");
                return false;
            }

            //将得到的前30位字符依次轮流拆分为三段
            List<char>[] tmpArray = new List<char>[3] { new List<char>(), new List<char>(), new List<char>() };
            char[] key = check.ToCharArray();
            for (int i = 0; i < 30; i++)
            {
                tmpArray[i % 3].Add(key[i]);
            }
            // Index i % 3 reverses genMachineCode's interleaving, so list 0 collects the CPU
            // characters, list 1 the board and list 2 the MAC, each 10 long.
            string cpuStr = new string(tmpArray[0].ToArray());
            string mbStr = new string(tmpArray[1].ToArray());
            string macStr = new string(tmpArray[2].ToArray());
            string dateStr = check.Substring(30);
            log.Debug("解析后的字符串为："+ cpuStr + ", " + mbStr + ", " +  macStr +", " + dateStr);
            // The per-device code lists are filled lazily, on the first registration attempt or
            // code verification in this process.
            if(ConstConfig.cpuCodes.Count == 0 && ConstConfig.mbCodes.Count == 0 && ConstConfig.macCodes.Count == 0)
            {
                genAllMachineCode();
            }
            // Each segment must either be ten '0' characters, which skips that device, or appear
            // in its code list. All three being ten '0' characters is refused, so at least one
            // real device must match. Example: CPU found, board all '0', MAC found gives
            // acceptance.
            if ((cpuStr.Equals("0000000000") || ConstConfig.cpuCodes.Contains(cpuStr))
                && (mbStr.Equals("0000000000") || ConstConfig.mbCodes.Contains(mbStr))
                && (macStr.Equals("0000000000") || ConstConfig.macCodes.Contains(macStr))
                && !(cpuStr.Equals("0000000000") && mbStr.Equals("0000000000") && macStr.Equals("0000000000")))
            {
                // dateStr must be exactly yyyyMMdd; ParseExact throws otherwise, and the exception
                // leaves this method.
                validateTime = DateTime.ParseExact(dateStr, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                // The code is accepted until a full day past the stored date has begun, so it is
                // still accepted at any time on the expiry day itself.
                if (validateTime.AddDays(1) < DateTime.Now)
                {
                    log.Error("已超过注册有效期，有效期至" + dateStr);
                    return false;
                }

                //注册编码saas为2
                using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(REG_PATH + @"\" + REG_APP_NAME))
                {
                    // mCode is stored apart from the full decrypted code so that
                    // verifyRegisterInfo can require the first 30 characters of the code to equal
                    // it. The update value is written here as yyyyMMdd.
                    reg.SetValue(REG_APP_KEY_TYPE, CryptUtil.Encrypt("2"));
                    reg.SetValue(REG_APP_KEY_CODE, CryptUtil.Encrypt(mCode));
                    reg.SetValue(REG_APP_KEY_AVALIABLE, CryptUtil.Encrypt(check));
                    reg.SetValue(REG_APP_KEY_UPDATE, CryptUtil.Encrypt(DateTime.Now.ToString("yyyyMMdd")));
                }
                return true;
            }
            // On a mismatch, the expected segments and every local device code are logged, the
            // lists as JSON, for comparison.
            log.Error("期望的硬件信息：" + cpuStr + "," + mbStr + "," + macStr + ",但是实际值为：" +
                Newtonsoft.Json.JsonConvert.SerializeObject(ConstConfig.cpuCodes) + ", " 
                + Newtonsoft.Json.JsonConvert.SerializeObject(ConstConfig.mbCodes) + ", "
                + Newtonsoft.Json.JsonConvert.SerializeObject(ConstConfig.macCodes));
            return false;
        }

        /// <summary>
        /// 写入使用U盾的注册信息
        /// </summary>
        /// <param name="validTill"></param>
        /// <param name="currentTime"></param>
        /// <returns></returns>
        public static bool RegisterUKey(out DateTime validTill, out DateTime currentTime)
        {
            // Both outputs stay MinValue if the dongle cannot be read. The dongle's own clock, not
            // the system clock, is stored as the update date.
            validTill = DateTime.MinValue;
            currentTime = DateTime.MinValue;
            LicenseInfo lInfo = new LicenseInfo();
            if (!DongleUtil.getLicenseInfo(1, lInfo))
            {
                log.Debug("读取密码盾异常");
                return false;
            }
            log.Debug("读取密码盾成功，写入注册信息");
            validTill = lInfo.LicenseEndTime;
            currentTime = lInfo.LockClock;
            // Unlike RegisterTrail, this overwrites any existing license kind without checking.
            using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(REG_PATH + @"\" + REG_APP_NAME))
            {
                //ukey类型编码为3
                reg.SetValue(REG_APP_KEY_TYPE, CryptUtil.Encrypt("3"));
                reg.SetValue(REG_APP_KEY_UPDATE, CryptUtil.Encrypt(currentTime.ToString("yyyyMMdd")));
                reg.SetValue(REG_APP_KEY_AVALIABLE, CryptUtil.Encrypt(validTill.ToString("yyyyMMdd")));
            }

            return true;
        }

        /// <summary>
        /// 验证是否使用注册码
        /// </summary>
        /// <param name="validTill">授权到期日</param>
        /// <param name="currentTime">设备当前时间</param>
        /// <returns></returns>
        public static bool verifyRegisterInfo(out DateTime validTill, out DateTime currentTime)
        {
            validTill = DateTime.MinValue;
            currentTime = DateTime.MinValue;
            int type = 0;
            // The key is opened writable although this method only reads. A missing key fails
            // verification.
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(REG_PATH + @"\" + REG_APP_NAME, true))
            {
                if (reg == null)
                {
                    log.Error("未读取到有效的注册信息，验证注册信息失败！");
                    return false;
                }
                // The decrypted type selects the check: 1 for the trial, 2 for code registration,
                // 3 for the dongle; any other value fails.
                type = int.Parse(CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_TYPE)));
                if (type == 1)
                {
                    var available = CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_AVALIABLE));
                    validTill = DateTime.ParseExact(available, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    currentTime = DateTime.Now;
                    // On the yyyyMMdd integers, today + 1 > expiry is the same as today >= expiry,
                    // so verification fails from the stored expiry day onward.
                    if (int.Parse(DateTime.Now.ToString("yyyyMMdd")) + 1 > int.Parse(available))
                    {
                        log.Error("试用版已到期。");
                        return false;
                    }
                }
                else if (type == 2)
                {
                    string mCode = CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_CODE));
                    string checkCode = CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_AVALIABLE));
                    validTill = DateTime.ParseExact(checkCode.Substring(30), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    currentTime = DateTime.Now;
                    // The stored mCode must equal the first 30 characters of the stored
                    // registration code, which ties the two values together.
                    if (!mCode.Equals(checkCode.Substring(0, 30)))
                    {
                        log.Error("注册信息无效。");
                        return false;
                    }
                    if (int.Parse(DateTime.Now.ToString("yyyyMMdd")) + 1 > int.Parse(checkCode.Substring(30)))
                    {
                        log.Error("注册版已到期。");
                        return false;
                    }

                    //与机器密码进行校验，要求硬件型号未发生变更。
                    List<char>[] tmpArray = new List<char>[3] { new List<char>(), new List<char>(), new List<char>() };
                    char[] key = mCode.ToCharArray();
                    for (int i = 0; i < 30; i++)
                    {
                        tmpArray[i % 3].Add(key[i]);
                    }
                    string cpuStr = new string(tmpArray[0].ToArray());
                    string mbStr = new string(tmpArray[1].ToArray());
                    string macStr = new string(tmpArray[2].ToArray());
                    if (ConstConfig.cpuCodes.Count == 0 && ConstConfig.mbCodes.Count == 0 && ConstConfig.macCodes.Count == 0)
                    {
                        genAllMachineCode();
                    }
                    // This is the same acceptance rule as RegisterCode, written as nested checks:
                    // each segment is all '0' or present in its list, and the three are not all
                    // '0'.
                    if (cpuStr.Equals("0000000000") || ConstConfig.cpuCodes.Contains(cpuStr))
                    {
                        if (mbStr.Equals("0000000000") || ConstConfig.mbCodes.Contains(mbStr))
                        {
                            if (macStr.Equals("0000000000") || ConstConfig.macCodes.Contains(macStr))
                            {
                                if (!(cpuStr.Equals("0000000000") && mbStr.Equals("0000000000") && macStr.Equals("0000000000")))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    log.Error("注册设备码不正确，注册信息无效");
                    return false;
                }
                else if (type == 3)
                {
                    //验证密码盾是否有效,是否被相应的服务器更新时间了
                    LicenseInfo lInfo = new LicenseInfo();
                    if (!DongleUtil.getLicenseInfo(1, lInfo))
                    {
                        log.Debug("读取密码盾异常");
                        return false;
                    }
                    log.Debug("读取密码盾成功，写入注册信息");
                    validTill = lInfo.LicenseEndTime;
                    currentTime = lInfo.LockClock;
                    // Compares the dongle's license end with the dongle's own clock, so the system
                    // clock plays no part.
                    if (validTill >= currentTime)
                    {
                        return true;
                    }
                    else
                    {
                        log.Error("U盾注册已经过期");
                        return false;
                    }
                }
                else
                {
                    log.Error("无法获取有效的注册信息！");
                    return false;
                }
            }
            // Reached only by an unexpired trial; every other branch returns inside the using
            // block.
            return true;
        }

        /// <summary>
        /// Replaces the ConstConfig device lists with fresh reads from PhysicalDevice. It does not
        /// clear the derived code lists, which genAllMachineCode fills only while all three are
        /// empty.
        /// </summary>
        private static void RefreshDeviceInfo()
        {
            log.Debug("开始更新系统硬件信息");
            ConstConfig.cpuInfos = PhysicalDevice.getCPUInfo();
            ConstConfig.mbInfos = PhysicalDevice.getMainBoardInfo();
            ConstConfig.macInfos = PhysicalDevice.getMacByWMI();
        }

        /// <summary>
        /// Writes each string on its own line to ConstConfig.registeInfo under the application base
        /// directory. Failures are logged, not thrown.
        /// </summary>
        private static void writeCryptFile(string[] cryptText)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (string str in cryptText)
                {
                    sb.Append(str).Append(Environment.NewLine);
                }
                BackupUtil.writeFile(BackupUtil.PathCombine(System.Threading.Thread.GetDomain().BaseDirectory, ConstConfig.registeInfo), sb.ToString());
            }
            catch (Exception e)
            {
                log.Error(e, "写入注册信息失败，" + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        /// <summary>
        /// Returns the file's lines, or null when the file does not exist or reading fails.
        /// </summary>
        public static string[] readCryptFile()
        {
            try
            {
                var filePath = BackupUtil.PathCombine(System.Threading.Thread.GetDomain().BaseDirectory, ConstConfig.registeInfo);
                if (System.IO.File.Exists(filePath))
                {
                    return System.IO.File.ReadAllLines(filePath);
                }
                return null;
            }
            catch (Exception e)
            {
                log.Error(e, "读取注册信息失败，" + e.Message + Environment.NewLine + e.StackTrace);
                return null;
            }
        }

        private static DateTime getLastOpenDate(string[] regInfos)
        {
            // The current time serves as the floor for the stored last-open time.
            return getLastOpenDate(regInfos, DateTime.Now);
        }

        /// <summary>
        /// 解析存储的最后一次时间
        /// </summary>
        /// <param name="regInfos"></param>
        /// <param name="lastUsed"></param>
        /// <returns></returns>
        private static DateTime getLastOpenDate(string[] regInfos, DateTime lastUsed)
        {
            if (regInfos != null && regInfos.Length != 0)
            {
                string tmp = CryptUtil.Decrypt(regInfos[0]);
                DateTime lastOpen = DateTime.ParseExact(tmp, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                if(lastUsed < lastOpen)
                {
                    lastUsed = lastOpen;
                }
            }
            return lastUsed;
        }

        /// <summary>
        /// 解析存储的授权到期时间
        /// </summary>
        /// <param name="regInfos"></param>
        /// <returns></returns>
        private static DateTime getValidateTime(string[] regInfos)
        {
            if (regInfos != null && regInfos.Length > 1)
            {
                string tmp = CryptUtil.Decrypt(regInfos[1]);
                return DateTime.ParseExact(tmp, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 更新最后一次打开应用程序时间，防止他人恶意修改注册表的系统时间
        /// </summary>
        /// <returns>
        /// 1,表示试用版验证时间正常
        /// 2，表示注册版、saas验证时间正常
        /// 3，表示试用版到期，或注册表出现错误
        /// 4，表示注册版、saas时间到期
        /// </returns>
        public static int updateLastUsedTime(out DateTime regTime)
        {
            // regTime receives the stored expiry. For type 2 it is read from character 30 onward
            // of the stored code, and for every other type the available value is a bare date.
            regTime = DateTime.MinValue;
            try
            {
                using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(REG_PATH + @"\" + REG_APP_NAME, true))
                {
                    // The type is compared as a string here, so type 3 and any unexpected value
                    // fall to the final else branch.
                    string type = CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_TYPE));
                    if ("1".Equals(type))
                    {
                        regTime = DateTime.ParseExact(CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_AVALIABLE)), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                        // Stamps the current time, to the second, into update, replacing the
                        // yyyyMMdd value written by the Register methods.
                        reg.SetValue(REG_APP_KEY_UPDATE, CryptUtil.Encrypt(DateTime.Now.ToString("yyyyMMddHHmmss")));
                        // Expired once a full day past the stored date has begun. With expiry day
                        // D, any time on D still returns 1, and D + 1 returns 3.
                        if (regTime.AddDays(1) < DateTime.Now)
                        {
                            return 3;
                        }
                        return 1;
                    }
                    else if ("2".Equals(type))
                    {
                        //注册版、saas
                        regTime = DateTime.ParseExact(CryptUtil.Decrypt(reg.GetValue(REG_APP_KEY_AVALIABLE).ToString()).Substring(30), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        // Type 3 and any other value land here.
                        regTime = DateTime.ParseExact(CryptUtil.Decrypt((string)reg.GetValue(REG_APP_KEY_AVALIABLE)), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    }
                    reg.SetValue(REG_APP_KEY_UPDATE, CryptUtil.Encrypt(DateTime.Now.ToString("yyyyMMddHHmmss")));
                    // Uses the same one-day grace as the trial branch, giving 4 once the day after
                    // the expiry has begun and 2 before that.
                    if (regTime.AddDays(1) < DateTime.Now)
                    {
                        return 4;
                    }
                    return 2;
                }
            }
            catch (Exception e)
            {
                log.Error(e, "更新软件最后一次使用时间异常，" + e.Message + Environment.NewLine + e.StackTrace);
            }
            // Reached only after an exception; for example, a missing key leaves reg null. The
            // caller then receives the trial-expired-or-error code.
            return 3;
        }

    }
}
