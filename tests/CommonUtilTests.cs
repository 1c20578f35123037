/*
 * Checks CommonUtil's process lookup against a real sleep process, and its registry helpers
 * against the temporary registry that RegistryTest sets up. A value written to an existing key
 * must read back and be gone after deletion. Writing under a missing key must neither throw nor
 * create the key, and reading there gives null.
 */
using Microsoft.Win32;
using System.Diagnostics;
using Xunit;

namespace backup.util.Tests
{
    public class CommonUtilTests : RegistryTest
    {
        [Fact]
        public void ProcessExistFindsRunningProcessOnly()
        {
            using (Process p = Process.Start("sleep", "30"))
            {
                try
                {
                    Assert.True(CommonUtil.ProcessExist("sleep"));
                    Assert.False(CommonUtil.ProcessExist("no-such-process-4711"));
                }
                finally
                {
                    // Kill ends the 30-second sleep even if an assertion fails.
                    p.Kill();
                }
            }
        }

        [Fact]
        public void RegisterValueIsWrittenReadAndDeleted()
        {
            string path = VerifyUtil.REG_PATH + @"\test";
            Registry.LocalMachine.CreateSubKey(path).Dispose();
            CommonUtil.WriteRegister(path, "k", "v");
            Assert.Equal("v", CommonUtil.ReadRegister(path, "k"));
            CommonUtil.DeleteRegisterValue(path, "k");
            Assert.Null(CommonUtil.ReadRegister(path, "k"));

            string missing = VerifyUtil.REG_PATH + @"\missing";
            CommonUtil.WriteRegister(missing, "k", "v");
            Assert.Null(Registry.LocalMachine.OpenSubKey(missing));
            Assert.Null(CommonUtil.ReadRegister(missing, "k"));
        }
    }
}
