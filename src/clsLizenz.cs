/*
 * Implements the RC4 stream cipher for license strings: RC4ini derives the 256-byte permutation s
 * from the password, and EnCrypt and DeCrypt each run the keystream over the data, XORing byte by
 * byte. EnCrypt turns the text into bytes with Encoding.Default and returns uppercase hex. DeCrypt
 * reads that hex back and decodes with the same encoding, so DeCrypt(pwd, EnCrypt(pwd, text))
 * returns text when the encoding can represent it. Because every call changes the instance field
 * s, each public method begins with RC4ini, and concurrent calls on one instance would interleave
 * their changes to s.
 */
using System;
using System.IO;
using System.Text;
using System.Management;
using System.Linq;
using System.Security.Cryptography;

namespace CysaZo
{
    /// <summary>
    /// Stream-Verschlüsselung nach RC4: 
    /// http://de.wikipedia.org/wiki/RC4
    /// </summary>
    public class clsLizenz
    {
        // Klassenglobale Member
        private byte[] s = new byte[256];
        /// <summary>
        /// The password bytes repeated to fill 256 entries, so "abc" becomes a, b, c, a, b, c and
        /// so on. Only key scheduling reads this array.
        /// </summary>
        private byte[] kep = new byte[256];

        public clsLizenz()
        {
            
        }

        //////////////////////////////////
        // ***** Private Methoden ***** //
        ////////////////////////////////
        /// <summary>
        /// initialisiert die S- und kep-Box
        /// </summary>
        /// <param name="pwd">Passwort</param>
        private void RC4ini(string pwd)
        {
            byte tmp; // tmp-Byte für Vertauschung der S-Box Werte

            // Umwandeln des Passwortes in ein Bytearray
            
            byte[] key = Encoding.Default.GetBytes(pwd);

            // S- und kep-Box initialisieren
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                // An empty password leaves key with length 0, and the modulo then throws
                // DivideByZeroException.
                kep[i] = key[i % key.GetLength(0)];
            }

            // Zufällige Vertauschung der S-Box
            int j = 0;
            // Key scheduling: j adds s[i] and the key byte modulo 256, so it stays in 0..255, and
            // each swap keeps s a permutation of 0..255.
            for (int i = 0; i < 256; i++)
            {
                j = (j + s[i] + kep[i]) % 256;
                tmp = s[i];
                s[i] = s[j]; //Austausch der Werte
                s[j] = tmp;
            }
        }

        /// <summary>
        /// Pseudo-Generator (Datenbyte und Keystream XOR-verknüpfen)
        /// </summary>
        /// <param name="plainbyte">übergebenes Byte</param>
        /// <returns>verknüpftes Byte</returns>
        private byte EnDeCryptByte(byte plainbyte)
        {
            int i = 0, j = 0;

            /*
             * pseudo-generator (xor data with keystream)
             */
            i = (i + 1) % 256;
            j = (j + s[i]) % 256;

            byte tmp = s[i];
            s[i] = s[j]; // swap bytes
            s[j] = tmp;

            byte keystreambyte = s[(s[i] + s[j]) % 256];

            return plainbyte = (byte)(plainbyte ^ keystreambyte);
        }

        /// <summary>
        /// Two uppercase digits per byte without separators, high nibble first, so 0xA5 gives "A5".
        /// </summary>
        private string ByteArrayToHexString(Byte[] Bytes)
        {
            var Result = new StringBuilder(Bytes.Length * 2);
            string HexAlphabet = "0123456789ABCDEF";

            foreach (byte B in Bytes)
            {
                Result.Append(HexAlphabet[(int)(B >> 4)]);
                Result.Append(HexAlphabet[(int)(B & 0xF)]);
            }

            return Result.ToString();
        }

        private byte[] HexStringToByteArray(String Hex)
        {
            byte[] Bytes = new byte[Hex.Length / 2];
            int[] HexValue = new int[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

            int i = 0;
            for (int i2 = 0; i2 < Hex.Length; i2 += 2)
            {
                // A character minus '0' indexes HexValue: '0' to '9' hit the first ten entries,
                // and since 'A' - '0' is 17, 'A' to 'F' hit entries 17 to 22. ToUpper lets
                // lowercase digits map the same way. An odd-length string throws when reading
                // Hex[i2 + 1].
                Bytes[i] = (byte)(HexValue[Char.ToUpper(Hex[i2 + 0]) - '0'] << 4 | HexValue[Char.ToUpper(Hex[i2 + 1]) - '0']);
                i++;
            }

            return Bytes;
        }

        private string ByteArrayToString(byte[] arr)
        {
            System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();

            return Encoding.Default.GetString(arr);
        }

        public string ConvertHexToString(String HexValue)
        {
            string StrValue = "";

            while (HexValue.Length > 0)
            {
                StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
                HexValue = HexValue.Substring(2, HexValue.Length - 2);
            }

            return StrValue;
        }

        //////////////////////////////////
        // ***** Public  Methoden ***** //
        ////////////////////////////////
        public string EnCrypt(string pwd, string data)
        {
            // i and j start at 0 on each call, so the keystream depends only on pwd, and the same
            // password and text always give the same hex.
            int i = 0, j = 0;
            string output;

            RC4ini(pwd);

            // data in Bytearray wandeln
            byte tmp;
            byte[] datain = Encoding.Default.GetBytes(data);

            for (int n = 0; n < datain.GetLength(0); n++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;

                tmp = s[i];
                s[i] = s[j]; //Austausch der Werte
                s[j] = tmp;

                byte keystreambyte = s[(s[i] + s[j]) % 256];
                // XOR is its own inverse, which is why DeCrypt runs the identical loop.
                datain[n] ^= keystreambyte;
            }

            // Array in HexString umwandeln für Ausgabe
            return output = ByteArrayToHexString(datain);
        }

        public string DeCrypt(string pwd, string code)
        {
            int i = 0, j = 0;
            string output = string.Empty;

            RC4ini(pwd);

            //bytearray erstellen
            byte[] codeData = new byte[code.Length / 2 - 1];

            // code in Bytearray wandeln
            code = code.ToUpper();
            // Two hex characters make one byte, so "1F3A" gives {0x1F, 0x3A}.
            codeData = HexStringToByteArray(code);

            // decode and xor data
            byte tmp;
            for (int n = 0; n < codeData.GetLength(0); n++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;

                tmp = s[i];
                s[i] = s[j]; //Austausch der Werte
                s[j] = tmp;

                byte keystreambyte = s[(s[i] + s[j]) % 256];
                codeData[n] ^= keystreambyte;
            }
            // Decoded with Encoding.Default, the encoding EnCrypt used, so a wrong password yields
            // garbled text rather than an error.
            return output = ByteArrayToString(codeData);
        }
    }
}
