/*
 * Reversibly encrypts strings with DES and returns Base64 text, using a key and IV built from the
 * ASCII bytes of the ConstConfig strings. Decrypt reverses Encrypt only when both use the same
 * ConstConfig values. MD5Encrypt is separate and one-way: it produces a salted hash for comparing
 * passwords.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace backup.util
{
	/// <summary>
	/// 加密工具类
	/// </summary>
    public class CryptUtil
    {
        /// <summary>
        /// Encrypt
        /// </summary>
        /// <param name="cleartext">原文</param>
        /// <returns>密文</returns>
        public static String Encrypt(String cleartext)
        {
            if (cleartext == null) return String.Empty;

            SymmetricAlgorithm des = new DESCryptoServiceProvider();
            // DES keys and IVs must be 8 bytes, so these strings must encode to exactly 8 ASCII
            // bytes or the setter throws, and Encrypt does not catch that.
            des.Key = Encoding.ASCII.GetBytes(ConstConfig.cryptKey.ToCharArray());
            des.IV = Encoding.ASCII.GetBytes(ConstConfig.cryptIV.ToCharArray());
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(cs);
            sw.Write(cleartext);
            // Disposing the writer flushes it and closes the CryptoStream, which writes the final
            // padded block. MemoryStream.ToArray still works on a closed stream, so it must come
            // after this step.
            sw.Dispose();
            cs.Dispose();
            byte[] ciphertext = ms.ToArray();
            ms.Dispose();
            des.Clear();

            // The output is always a whole number of 8-byte blocks, so even an empty string yields
            // one block, which is 12 Base64 characters.
            return Convert.ToBase64String(ciphertext);
        }


        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="ciphertext">密文</param>
        /// <returns>原文</returns>
        public static String Decrypt(String ciphertext)
        {
            String cleartext = String.Empty;
            try
            {
                if (ciphertext == null) return cleartext;

                SymmetricAlgorithm des = new DESCryptoServiceProvider();
                des.Key = Encoding.ASCII.GetBytes(ConstConfig.cryptKey.ToCharArray());
                des.IV = Encoding.ASCII.GetBytes(ConstConfig.cryptIV.ToCharArray());

                MemoryStream ms = new MemoryStream(Convert.FromBase64String(ciphertext));
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Read);
                StreamReader sr = new StreamReader(cs);
                cleartext = sr.ReadToEnd();
                sr.Dispose();
                cs.Dispose();
                ms.Dispose();
                des.Clear();
            }
            catch (Exception e)
            {
                // Bad Base64, a wrong key and corrupted padding all surface as this one exception,
                // with the cause kept as the inner exception.
                throw new Exception("密钥错误,数据包解密失败.", e);
            }
            return cleartext;
        }

        /// <summary>
        /// MD5 Encrypt
        /// </summary>
        /// <param name="password">加密前密码</param>
        /// <returns>加密过的密码</returns>
        public static String MD5Encrypt(String password)
        {
            String salt = "!@#?><";
            // The salt is prepended before UTF-8 encoding, so a null password hashes just the
            // salt. The 16-byte MD5 digest becomes a 24-character Base64 string.
            Byte[] pwdHash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(salt + password));

            return Convert.ToBase64String(pwdHash);
        }
    }
}
