using System;

namespace backup.license
{
    /// <summary>
    /// 密码盾中的授权信息
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// 授权到期时间
        /// </summary>
        public DateTime LicenseEndTime { get; set; }

        /// <summary>
        /// 密码盾内部时钟
        /// </summary>
        public DateTime LockClock { get; set; }
    }
}
