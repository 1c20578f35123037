/*
 * Points Mono's registry at a temporary folder named after the process before any key is opened,
 * and clears the product key tree before each test.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace backup.util.Tests
{
    /// <summary>
    /// 使用注册表的测试：在第一次访问注册表之前，把Mono的注册表指向临时目录，每个测试前清空授权信息
    /// </summary>
    public abstract class RegistryTest
    {
        static RegistryTest()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "backup-util-registry-" + Process.GetCurrentProcess().Id));
        }

        protected RegistryTest()
        {
            // false makes a missing tree no error.
            Registry.LocalMachine.DeleteSubKeyTree(VerifyUtil.REG_PATH, false);
        }
    }
}
