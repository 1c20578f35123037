/*
 * Pins VerifyUtil on an emptied registry, covering the 30-character machine code and how it is
 * built, and the seven-day trial. It also covers refusal of blank, foreign and dongle
 * registrations, trial verification, last-used updates and reading registe.dat from the base
 * directory. Foreign codes come from encryptWithPrivateKey with a freshly generated key, so their
 * padding is valid but the signer is wrong. They must be refused without creating the application
 * key.
 */
using backup.license;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace backup.util.Tests
{
    public class VerifyUtilTests : RegistryTest
    {
        private const string AppKey = @"SOFTWARE\DREG\GAPP01";

        [Fact]
        public void MachineCodeIsThirtyCharactersOfThisMachine()
        {
            string code = VerifyUtil.readMachineInfo();
            Assert.Equal(30, code.Length);
            Assert.Equal(code, VerifyUtil.readMachineInfo());
            // The code starts with the first character of the first CPU entry that readMachineInfo
            // leaves in ConstConfig.cpuInfos.
            Assert.Equal(ConstConfig.cpuInfos[0][0], code[0]);
        }

        [Fact]
        public void MachineCodeInterleavesPadsAndPrefersVendorMac()
        {
            VerifyUtil.readMachineInfo();
            List<string> cpu = ConstConfig.cpuInfos, mb = ConstConfig.mbInfos, mac = ConstConfig.macInfos;
            try
            {
                ConstConfig.cpuInfos = new List<string> { "ABC" };
                ConstConfig.mbInfos = new List<string> { "12" };
                ConstConfig.macInfos = new List<string> { "00:AA", "XY" };
                // Each source is padded with 0 to ten characters and the three are interleaved by
                // position, with XY expected over 00:AA. ABC0000000, 1200000000 and XY00000000
                // give A1X, B2Y, C00, then 21 zeros.
                Assert.Equal("A1XB2YC00" + new string('0', 21), VerifyUtil.readMachineInfo());
                ConstConfig.macInfos = new List<string> { "00:AA", "00:BB" };
                // When every MAC starts with 00, the first one is used without colons, so 00AA
                // supplies 0, 0, A as each triple's third character.
                Assert.StartsWith("A10B20C0A", VerifyUtil.readMachineInfo());
            }
            finally
            {
                ConstConfig.cpuInfos = cpu;
                ConstConfig.mbInfos = mb;
                ConstConfig.macInfos = mac;
            }
        }

        [Fact]
        public void TrialIsRegisteredOnceForSevenDays()
        {
            Assert.True(VerifyUtil.RegisterTrail(out DateTime end));
            Assert.Equal(DateTime.Today.AddDays(7), end.Date);
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(AppKey))
            {
                Assert.Equal("1", CryptUtil.Decrypt((string)reg.GetValue("type")));
                Assert.Equal(end.ToString("yyyyMMdd"), CryptUtil.Decrypt((string)reg.GetValue("available")));
            }
            Assert.False(VerifyUtil.RegisterTrail(out DateTime again));
        }

        [Fact]
        public void RegisterCodeRefusesBlankAndForeignCodes()
        {
            string mCode = VerifyUtil.readMachineInfo();
            Assert.False(VerifyUtil.RegisterCode(mCode, " ", out DateTime end));
            // A year-long code for this machine signed with an unrelated key, so only the signer
            // is wrong.
            string foreign = encryptWithPrivateKey(new RSACryptoServiceProvider(1024).ExportParameters(true), mCode + DateTime.Today.AddYears(1).ToString("yyyyMMdd"));
            Assert.False(VerifyUtil.RegisterCode(mCode, foreign, out end));
            Assert.Null(Registry.LocalMachine.OpenSubKey(AppKey));
        }

        [Fact]
        public void RSAUtilDecryptsWithMatchingPublicKeyOnly()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
            string text = "A1XB2YC00" + new string('0', 21) + "20991231";
            string code = encryptWithPrivateKey(rsa.ExportParameters(true), text);
            Assert.Equal(text, RSAUtil.DecryptString(code, rsa.ToXmlString(false)));
            // The product public key must not verify it, and bad Base64 must give an empty string
            // rather than throw.
            Assert.Equal("", RSAUtil.DecryptString(code, ConstConfig.publicKey));
            Assert.Equal("", RSAUtil.DecryptString("not base64!", rsa.ToXmlString(false)));
        }

        [Fact]
        public void DongleRegistrationIsRefusedWithoutDongle()
        {
            Assert.False(VerifyUtil.RegisterUKey(out DateTime till, out DateTime now));
            Assert.Null(Registry.LocalMachine.OpenSubKey(AppKey));
        }

        [Fact]
        public void VerifyAcceptsTrialUntilItsEndOnly()
        {
            Assert.False(VerifyUtil.verifyRegisterInfo(out DateTime till, out DateTime now));
            VerifyUtil.RegisterTrail(out DateTime end);
            Assert.True(VerifyUtil.verifyRegisterInfo(out till, out now));
            Assert.Equal(end.Date, till);
        }

        [Fact]
        public void LastUsedTimeIsUpdatedForTrial()
        {
            // With no registration updateLastUsedTime returns 3; after a trial it returns 1 and
            // reports the trial end date.
            Assert.Equal(3, VerifyUtil.updateLastUsedTime(out DateTime regTime));
            VerifyUtil.RegisterTrail(out DateTime end);
            Assert.Equal(1, VerifyUtil.updateLastUsedTime(out regTime));
            Assert.Equal(end.Date, regTime);
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(AppKey))
            {
                Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), CryptUtil.Decrypt((string)reg.GetValue("update")));
            }
        }

        [Fact]
        public void CryptFileIsReadFromBaseDirectory()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConstConfig.registeInfo);
            File.Delete(path);
            Assert.Null(VerifyUtil.readCryptFile());
            File.WriteAllLines(path, new[] { "first", "second" });
            try
            {
                Assert.Equal(new[] { "first", "second" }, VerifyUtil.readCryptFile());
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// 用测试自己生成的私钥按PKCS#1 v1.5加密一块
        /// </summary>
        private static string encryptWithPrivateKey(RSAParameters key, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            int k = key.Modulus.Length;
            // For a 128-byte modulus and the 38-byte text used above, bytes 0 and 1 are 00 01,
            // bytes 2 to 88 stay FF, byte 89 is 00 and the text fills bytes 90 to 127. Text longer
            // than k minus 11 bytes would leave too few FF bytes for DecryptString.
            byte[] block = Enumerable.Repeat((byte)0xFF, k).ToArray();
            block[0] = 0;
            block[1] = 1;
            block[k - data.Length - 1] = 0;
            Array.Copy(data, 0, block, k - data.Length, data.Length);
            byte[] c = BigInteger.ModPow(toBigInteger(block), toBigInteger(key.D), toBigInteger(key.Modulus)).ToByteArray();
            byte[] cipher = new byte[k];
            // The little-endian result is written from the end to form a fixed-length big-endian
            // block, with any sign byte dropped by i < k.
            for (int i = 0; i < k && i < c.Length; i++)
            {
                cipher[k - 1 - i] = c[i];
            }
            return Convert.ToBase64String(cipher);
        }

        private static BigInteger toBigInteger(byte[] bigEndian)
        {
            return new BigInteger(bigEndian.Reverse().Concat(new byte[] { 0 }).ToArray());
        }
    }
}
