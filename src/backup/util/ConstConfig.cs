/*
 * Holds the shared constants of the licensing code: the DES key and vector, the RSA public key for
 * registration codes and the registration file name. It also holds static lists of hardware data,
 * which are process-wide mutable state. The tests show readMachineInfo leaving entries in cpuInfos
 * and building the code from whatever lists it finds there, so replacing these lists changes the
 * next machine code.
 */
using System;
using System.Collections.Generic;

namespace backup.util
{
    /// <summary>
    /// 常量配置
    /// </summary>
    public class ConstConfig
    {
        /// <summary>
        /// DES加密密钥，8个ASCII字符
        /// </summary>
        public const string cryptKey = "gB7#kQ2m";

        /// <summary>
        /// DES加密向量，8个ASCII字符
        /// </summary>
        public const string cryptIV = "Xp4!rT9w";

        /// <summary>
        /// 校验注册码的RSA公钥
        /// </summary>
        public const string publicKey = "<RSAKeyValue><Modulus>45xFQDvAR72K75yicRm7DkU5ZDZP1oXgp3PG/Yr5duNcxqfd0RyRsU6OPR8HIcB47LeQEBmWymfs3Kpt3AX+ts4H/v0bYQ3xZT/2FjsDeXyN9R1kCGisQRsIKXD4q6bxj1N5ST6M6fhD47z/HeptemkLiVSzsTKAd1ZBIHVO8ZU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// 注册信息文件名，位于应用程序根目录
        /// </summary>
        public const string registeInfo = "registe.dat";

        /// <summary>
        /// CPU、主板、网卡MAC信息
        /// </summary>
        public static List<string> cpuInfos = new List<string>();
        public static List<string> mbInfos = new List<string>();
        public static List<string> macInfos = new List<string>();

        /// <summary>
        /// CPU、主板、网卡MAC的设备码
        /// </summary>
        public static List<string> cpuCodes = new List<string>();
        public static List<string> mbCodes = new List<string>();
        public static List<string> macCodes = new List<string>();
    }
}
