/*
 * Recovers text encrypted with an RSA private key by doing the raw public-key step by hand. The
 * XML key is parsed only for its modulus and exponent, and the Base64 input is cut into
 * modulus-sized blocks. Each block is raised to e mod n and stripped of its PKCS#1 type 1 padding,
 * then the payloads are joined and read as UTF-8. Bad input, a wrong key or any exception gives an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace backup.util
{
    /// <summary>
    /// RSA工具类
    /// </summary>
    public class RSAUtil
    {
        /// <summary>
        /// 用公钥解密私钥加密的字符串（PKCS#1 v1.5，逐块解密）
        /// </summary>
        /// <param name="cipherText">Base64编码的密文</param>
        /// <param name="publicKey">XML格式的公钥</param>
        /// <returns>原文，密文无效时返回空字符串</returns>
        public static String DecryptString(String cipherText, String publicKey)
        {
            try
            {
                RSAParameters param;
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(publicKey);
                    param = rsa.ExportParameters(false);
                }
                BigInteger n = toBigInteger(param.Modulus);
                BigInteger e = toBigInteger(param.Exponent);
                int blockSize = param.Modulus.Length;
                byte[] data = Convert.FromBase64String(cipherText);
                // Input must be whole blocks: with a 1024-bit key blockSize is 128, so 128 or 256
                // bytes pass and 100 bytes return empty.
                if (data.Length == 0 || data.Length % blockSize != 0)
                {
                    return String.Empty;
                }
                List<byte> result = new List<byte>();
                for (int pos = 0; pos < data.Length; pos += blockSize)
                {
                    BigInteger c = toBigInteger(data.Skip(pos).Take(blockSize).ToArray());
                    if (c >= n)
                    {
                        return String.Empty;
                    }
                    //还原为定长的大端字节块：00 01 FF...FF 00 原文
                    byte[] m = BigInteger.ModPow(c, e, n).ToByteArray();
                    byte[] block = new byte[blockSize];
                    // ToByteArray is little-endian without leading zeros, so bytes fill from the
                    // end, and the block's leading 00, missing from m, stays as the array's zero.
                    for (int i = 0; i < blockSize && i < m.Length; i++)
                    {
                        block[blockSize - 1 - i] = m[i];
                    }
                    int sep = 2;
                    while (sep < blockSize && block[sep] == 0xFF)
                    {
                        sep++;
                    }
                    // A valid block is 00 01, then at least eight FF bytes (so sep is 10 or more),
                    // then a 00 before the payload.
                    if (block[0] != 0 || block[1] != 1 || sep < 10 || sep >= blockSize || block[sep] != 0)
                    {
                        return String.Empty;
                    }
                    result.AddRange(block.Skip(sep + 1));
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 大端字节转为非负整数
        /// </summary>
        private static BigInteger toBigInteger(byte[] bigEndian)
        {
            return new BigInteger(bigEndian.Reverse().Concat(new byte[] { 0 }).ToArray());
        }
    }
}
