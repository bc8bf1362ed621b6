/*
 * Reads the running program's executable file in one piece and returns an MD5 digest of it as a
 * hex string. There is no caching, so each call reads the file again.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace CysaZo
{
    public class clsExecutingHash
    {
        public clsExecutingHash()
        {
        }

        public string GetExecutingFileHash()
        {
            return MD5(GetSelfBytes());
        }


        private string MD5(byte[] input)
        {
            // The bytes pass through an ASCII string first, so every byte above 0x7F becomes '?'
            // and the digest is taken over that converted text.
            return MD5(Encoding.ASCII.GetString(input));
        }

        private string MD5(string input)
        {
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            byte[] inputBytes = Encoding.Default.GetBytes(input);
            // BitConverter writes uppercase pairs separated by dashes; removing the dashes leaves
            // 32 hex digits.
            return System.BitConverter.ToString(MD5.ComputeHash(inputBytes)).Replace("-", "");
        }

        private byte[] GetSelfBytes()
        {
            FileStream fs = File.OpenRead(Application.ExecutablePath);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            return bytes;
        }
    }
}
