/*
 * Pins CryptUtil and the two data classes built on it. Mixed Chinese and ASCII text must
 * round-trip, and null must map to an empty string in both directions. Base64 that CryptUtil did
 * not produce must raise exactly Exception, with the message checked here. DirectoriesPair must
 * hold the login name and password in encrypted form and decrypt them in its Get methods.
 * ConfigChangeInfo must keep its name/value pairs in insertion order through a Json.NET round
 * trip.
 */
using Newtonsoft.Json;
using System;
using Xunit;

namespace backup.util.Tests
{
    public class CryptUtilTests
    {
        [Fact]
        public void EncryptRoundTripsAndDecryptRefusesForeignText()
        {
            string cipher = CryptUtil.Encrypt("备份 backup 123");
            Assert.NotEqual("备份 backup 123", cipher);
            Assert.Equal("备份 backup 123", CryptUtil.Decrypt(cipher));
            Assert.Equal("", CryptUtil.Encrypt(null));
            Assert.Equal("", CryptUtil.Decrypt(null));
            Exception e = Assert.Throws<Exception>(() => CryptUtil.Decrypt("bm90IGEgY2lwaGVy"));
            Assert.Equal("密钥错误,数据包解密失败.", e.Message);
        }

        [Fact]
        public void MD5EncryptHashesSaltedPassword()
        {
            Assert.Equal("juzPL6gTbPXTvVTSJYX+jg==", CryptUtil.MD5Encrypt("secret"));
        }

        [Fact]
        public void DirectoriesPairKeepsLoginEncrypted()
        {
            DirectoriesPair pair = new DirectoriesPair(@"C:\src", @"\\nas\dst", true);
            Assert.Equal(@"C:\src", pair.SourceDirectory);
            Assert.Equal(@"\\nas\dst", pair.TargetDirectory);
            Assert.Equal("是", pair.DirectoryClone);
            Assert.Equal("否", new DirectoriesPair("a", "b").DirectoryClone);

            pair.SetTargetDirLoginName("admin");
            pair.SetTargetDirLoginPwd("p@ss");
            // Comparing against a fresh Encrypt call holds only if encryption gives the same
            // output for the same input every time.
            Assert.Equal(CryptUtil.Encrypt("admin"), pair.TargetDirLoginName);
            Assert.Equal(CryptUtil.Encrypt("p@ss"), pair.TargetDirLoginPwd);
            Assert.Equal("admin", pair.GetTargetDirLoginName());
            Assert.Equal("p@ss", pair.GetTargetDirLoginPwd());
        }

        [Fact]
        public void ConfigChangesKeepOrderThroughJson()
        {
            ConfigChangeInfo info = new ConfigChangeInfo();
            info.addChangeContent("SourceDirectory", "/data");
            info.addChangeContent("TargetDirectory", "/backup");

            ConfigChangeInfo copy = JsonConvert.DeserializeObject<ConfigChangeInfo>(JsonConvert.SerializeObject(info));
            var list = copy.getChangeContentList();
            Assert.Equal(2, list.Count);
            Assert.Equal(new[] { "SourceDirectory", "/data" }, list[0].ConvertAll(o => o.ToString()));
            Assert.Equal(new[] { "TargetDirectory", "/backup" }, list[1].ConvertAll(o => o.ToString()));
        }
    }
}
