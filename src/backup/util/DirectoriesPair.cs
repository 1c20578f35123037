/*
 * Describes one backup entry: a source directory, a target directory, whether to clone the
 * source's directory structure, and login credentials for the target. The credential properties
 * hold ciphertext from CryptUtil. The Get/Set method pairs convert to and from plain text, so
 * plain values should go through those methods rather than the properties.
 */
using System;

namespace backup.util
{
	/// <summary>
	/// 备份目录-双录组对象
	/// </summary>
	public class DirectoriesPair
	{

		/// <summary>
		/// 备份源目录
		/// </summary>
		public String SourceDirectory { get; set; }

		/// <summary>
		/// 备份目的地目录
		/// </summary>
		public String TargetDirectory {get; set;}
        
        /// <summary>
        /// 目录克隆
        /// </summary>
        public String DirectoryClone
        {
            get
            {
                // This is the display form of DirClone: "是" for true and "否" for false.
                if (!this.DirClone)
                    return "否";
                else
                    return "是";
            }
        }

        /// <summary>
        /// 是否克隆源目录结构
        /// </summary>
        public bool DirClone { get; set; }

        /// <summary>
        /// 备份目录登陆
        /// </summary>
        public String TargetDirLoginName { get; set; }
       
        /// <summary>
        /// 备份目录登陆密码
        /// </summary>
        public String TargetDirLoginPwd { get; set; }


		/// <summary>
		/// 构造方法
		/// </summary>
        public DirectoriesPair()
        {

		}

        /// <summary>
        /// 目录双录组对象构造方法
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="tgtDir"></param>
        public DirectoriesPair(String srcDir, String tgtDir)
            : this(srcDir, tgtDir, false)
        {
        }

        /// <summary>
        /// 目录双录组对象构造方法,需指定是否克隆目录信息
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="tgtDir"></param>
        public DirectoriesPair(String srcDir, String tgtDir,bool dirClone)
        {
            this.SourceDirectory = srcDir;
            this.TargetDirectory = tgtDir;
            this.DirClone = dirClone;
        }

        public String GetTargetDirLoginName()
        {
            // A null stored name returns an empty string. A stored value that Encrypt did not
            // produce makes Decrypt throw.
            return CryptUtil.Decrypt(this.TargetDirLoginName);
        }

        public void SetTargetDirLoginName(String value)
        {
            this.TargetDirLoginName = CryptUtil.Encrypt(value);
        }

        public String GetTargetDirLoginPwd()
        {
            return CryptUtil.Decrypt(this.TargetDirLoginPwd);
        }

        public void SetTargetDirLoginPwd(String value)
        {
            // Encrypting null stores an empty string rather than null.
            this.TargetDirLoginPwd = CryptUtil.Encrypt(value);
        }
    }
}
