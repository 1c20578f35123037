using System;
using System.IO;
using System.Text;

namespace backup.util
{
    /// <summary>
    /// 备份文件工具类
    /// </summary>
    public class BackupUtil
    {
        /// <summary>
        /// 合并目录与文件名
        /// </summary>
        /// <param name="dir">目录</param>
        /// <param name="name">文件名</param>
        /// <returns>完整路径</returns>
        public static String PathCombine(String dir, String name)
        {
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// 写入文本文件，已有文件被覆盖
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="text">文件内容</param>
        public static void writeFile(String path, String text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }
    }
}
