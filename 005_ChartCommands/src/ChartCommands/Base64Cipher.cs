/*
 * Encrypts and decrypts strings with the default symmetric algorithm, keyed by the class's key and
 * iv fields, and carries the ciphertext as Base64 text. Encrypt narrows each char to one byte,
 * encrypts, then Base64-encodes; Decrypt undoes these steps in reverse order.
 */
using System.Web;
using System.Security.Cryptography;
using System.IO;
using System.Data.Sql;
using System.Data.SqlClient;
namespace ChartCommands
{
    class Base64Cipher
    {
        #region Encrypt Decrypt
        /// <summary>
        /// Maps each byte to the char with the same code, so 0x41 becomes 'A'.
        /// </summary>
        string ToString(byte[] I) {
            string R = StringDecoder.Decode("");
            foreach (byte n in I)
                R += (char)n;
            return R;
        }
        byte[] ToByteArray(string O) {
            byte[] R = new byte[O.Length];
            int i = 0;
            foreach (char x in O)
                R[i++] = (byte)x;
            return R;
        }
        byte[] key = new byte[32];
        byte[] iv = new byte[16];//秘钥


        //加密
        public string Encrypt(string input) {
            MemoryStream m = new MemoryStream(1024);
            MemoryStream m2 = new MemoryStream(1024);
            byte[] b = ToByteArray(input);
            SymmetricAlgorithm sa = SymmetricAlgorithm.Create();
            CryptoStream cs = new CryptoStream(m, sa.CreateEncryptor(key, iv), CryptoStreamMode.Write);
            CryptoStream cs2 = new CryptoStream(m2, new ToBase64Transform(), CryptoStreamMode.Write);
            cs.Write(b, 0, b.Length);
            // Closing flushes the final padded block into m, so the whole ciphertext exists before
            // Base64 encoding starts.
            cs.Close();
            cs2.Write(m.ToArray(), 0, m.ToArray().Length);
            cs2.Close();
            return ToString(m2.ToArray());
        }
        //解密
        public string Decrypt(string input) {
            MemoryStream m = new MemoryStream(1024);
            MemoryStream m2 = new MemoryStream(1024);
            byte[] b = ToByteArray(input);
            SymmetricAlgorithm sa = SymmetricAlgorithm.Create();
            CryptoStream cs = new CryptoStream(m, sa.CreateDecryptor(key, iv), CryptoStreamMode.Write);
            CryptoStream cs2 = new CryptoStream(m2, new FromBase64Transform(), CryptoStreamMode.Write);
            cs2.Write(b, 0, b.Length);
            // Base64 decoding must complete first, because the decryptor needs the raw ciphertext
            // bytes.
            cs2.Close();
            cs.Write(m2.ToArray(), 0, m2.ToArray().Length);
            cs.Close();
            return ToString(m.ToArray());
        }
        #endregion
    }
}
