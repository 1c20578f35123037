// 替代品（stand-in）：USB 密码盾读取程序。此处没有密码盾，所以总是返回 false，不填写任何信息。
namespace backup.license
{
    /// <summary>
    /// 密码盾读取工具的替代品：没有连接密码盾，从不通过验证
    /// </summary>
    public class DongleUtil
    {
        /// <summary>
        /// 读取密码盾中的授权信息
        /// </summary>
        /// <param name="licenseId">授权编号</param>
        /// <param name="info">读取成功时填写的授权信息</param>
        /// <returns>没有密码盾，总是false</returns>
        public static bool getLicenseInfo(int licenseId, LicenseInfo info)
        {
            return false;
        }
    }
}
