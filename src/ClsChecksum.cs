using System;
using System.Text;
using System.Security.Cryptography;

namespace CysaZo
{
    /// <summary>
    /// CRC-32 as a HashAlgorithm, plus a 16-bit CRC and an HMAC-SHA256 token that together give
    /// two-letter signatures.
    /// </summary>
    class ClsChecksum : HashAlgorithm
    {

        /// <summary>
        /// Default CRC-32 polynomial.
        /// </summary>
        public const uint DefaultPolynomial = 0xedb88320;

        /// <summary>
        /// Default CRC-32 seed.
        /// </summary>
        public const uint DefaultSeed = 0xffffffff;

        private uint _hash;
        private uint _seed;
        private uint[] _table;

        /// <summary>
        /// HMAC-SHA256 of str under key, as Base64, reduced by crc16 to two letters. Any exception,
        /// such as a null str, yields "-1" instead.
        /// </summary>
        public string GetSignatur(string key, string str)
        {
            string result = "-1";
            try
            {
                string s = CreateToken(str, key);
                // Base64 of a 32-byte HMAC is always 44 characters, so crc16 never sees an empty
                // string here and returns 0 to 0xFFFF.
                int sum = crc16(s);
                result = GetTwoLetterSignaturInt(sum);
            }
            catch (Exception)
            {
                             
            }
            return result;
        }

        /// <summary>
        /// Writes val as two base-52 digits, lowest first, so only val modulo 2704 shows. Example:
        /// 1000 gives 1000 % 52 = 12 ("m") and 1000 / 52 = 19 ("t"), so "mt".
        /// </summary>
        private string GetTwoLetterSignaturInt(int val)
        {
            string result = "  ";
            uint intin = (uint)val;
            try
            {
                // a) % modulo 52
                // b) / Division
                result = OneLetterCode(intin % 52) + OneLetterCode((intin / 52) % 52);
            }
            catch (Exception)
            {
                return "  ";
            }
            return result;
        }

        /// <summary>
        /// 0 to 25 map to 'a' to 'z', 26 to 51 to 'A' to 'Z'; callers keep val below 52 with % 52.
        /// </summary>
        private string OneLetterCode(uint val)
        {
            string result = "";
            if (val >= 26)
            {
                result = Chr(Ord("A") + val - 26);      // Then code as upper-case
            }
            else
            {
                result = Chr(Ord("a") + val); // Else code as lower-case
            }
            return result.ToString();
        }

        /// <summary>
        /// Convert.ToChar needs a string of exactly one character, otherwise it throws.
        /// </summary>
        public uint Ord(string val)
        {
            char byteval = Convert.ToChar(val);
            return byteval;
        }

        public string Chr(uint val)
        {
            return new string((char)val, 1);
        }

        /// <summary>
        /// Encoding.Default is the machine's ANSI code page, so non-ASCII text can hash differently
        /// on another machine. Returns eight lower-case hex digits.
        /// </summary>
        public string CRC32OfString(string s)
        {
            ClsChecksum crc32 = new ClsChecksum();
            byte[] buffer = System.Text.Encoding.Default.GetBytes(s);
            byte[] hashBytes = crc32.ComputeHash(buffer);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            { 
                // append each byte as a 2-digit hex value to a stringbuilder 
                sb.Append(hashBytes[i].ToString("x2")); 
            }
            return sb.ToString();
        }

        /// <summary>
        /// Constructs a CRC-32 hash algorithm using the default polynomial.
        /// </summary>
        public ClsChecksum()
        {
            // Table and seed must be set before Initialize, which copies _seed into the running
            // value.
            _table = InitializeTable(DefaultPolynomial);
            _seed = DefaultSeed;            
            Initialize();
        }

        /// <summary>
        /// This constructor allows setting the polynomial and seed for this CRC-32 hash algorithm.
        /// </summary>
        /// <param name="polynomial">CRC-32 polynomial (specified in reflected form).</param>
        /// <param name="seed">Initial value for this CRC-32 hash algorithm.</param>
        public ClsChecksum(uint polynomial, uint seed)
        {
            _table = InitializeTable(polynomial);
            _seed = seed;
            Initialize();
        }

        /// <summary>
        /// Initializes an implementation of the HashAlgorithm class.
        /// </summary>
        public override void Initialize()
        {
            _hash = _seed;
        }

        /// <summary>
        /// Core hash computation function.
        /// It is used by the base class.
        /// </summary>
        /// <param name="buffer">Array of bytes</param>
        /// <param name="start">Starting index within the array</param>
        /// <param name="length">Length of data within the array</param>
        protected override void HashCore(byte[] buffer, int start, int length)
        {
            _hash = CalculateHash(_table, _hash, buffer, start, length);
        }

        /// <summary>
        /// Return computed CRC32 hash.
        /// It returns valid information only after all the data blocks have been processed.
        /// </summary>
        /// <returns>Byte array containing computed CRC32 hash.</returns>
        protected override byte[] HashFinal()
        {
            // Most significant byte first, so the hex text reads like the number: 0x1234ABCD
            // becomes "1234abcd".
            byte[] hash = UInt32ToBigEndianBytes(~_hash);
            HashValue = hash;
            return hash;
        }

        /// <summary>
        /// Return the size of hash produced by this class (in bits).
        /// </summary>
        public override int HashSize
        { 
            get 
            { 
                return 32; 
            } 
        }

        /// <summary>
        /// Computes a CRC-32 of the buffer with the given polynomial and seed.
        /// </summary>
        public uint Compute(uint polynomial, uint seed, byte[] buffer)
        {
            return ~CalculateHash(InitializeTable(polynomial), seed, buffer, 0, buffer.Length);
        }

        /*
         * private support functions 
        */

        private uint[] InitializeTable(uint polynomial)
        {
            // Reflected table: each byte is shifted right through eight rounds, XORing the
            // polynomial when the low bit is 1. With the default polynomial entry 1 is 0x77073096.
            uint[] createTable = new uint[256];
            for (int i = 0; i < 256; i++)
            {
                uint entry = (uint)i;
                for (int j = 0; j < 8; j++)
                {
                    if ((entry & 1) == 1)
                    {
                        entry = (entry >> 1) ^ polynomial;
                    }
                    else
                    {
                        entry = entry >> 1;
                    }
                }
                createTable[i] = entry;
            }

            return createTable;
        }

        private uint CalculateHash(uint[] table, uint seed, byte[] buffer, int start, int size)
        {
            uint hash = seed;
            for (int i = start; i < start + size; i++)
            {
                // & binds tighter than ^, so the index is buffer[i] ^ (hash & 0xff), always 0 to
                // 255.
                hash = (hash >> 8) ^ table[buffer[i] ^ hash & 0xff];
            }
            // The running value, not yet complemented, so further blocks can continue it; with the
            // default seed and polynomial, ASCII "123456789" gives 0xCBF43926 after the final
            // complement.
            return hash;
        }

        private byte[] UInt32ToBigEndianBytes(uint x)
        { 
            return new byte[] { 
				(byte)((x >> 24) & 0xff),
				(byte)((x >> 16) & 0xff),
				(byte)((x >> 8) & 0xff), 
				(byte)(x & 0xff)
			}; 
        }

        /// <summary>
        /// Returns -1 for an empty string, otherwise 0 to 0xFFFF. Only the low 8 bits of each char
        /// count, so characters differing only above 0xFF give the same result.
        /// </summary>
        public int crc16(string val)
        {
            int crc16 = -1;
            int sCrc = 0;

            if (val.Length != 0)
            {
                for (int i = 0; i < val.Length; i++)
                {
                    sCrc = crc16calc(sCrc, (byte)val[i]);
                }

                crc16 = sCrc;
            }
            return crc16;
        }

        /// <summary>
        /// Bit by bit, low bit first. For 16-bit values the first branch equals (sCrc &gt;&gt; 1) ^
        /// 0x8408, the reflected form of polynomial 0x1021, starting from 0 with no final XOR.
        /// </summary>
        private int crc16calc(int sCrc, int bByte)
        {
            for (int i = 0; i < 8; i++)
            {
                if (((sCrc & 1) ^ (bByte & 1)) != 0)
                {
                    sCrc = (((sCrc ^ 0x810) >> 1) | 0x8000);
                }
                else
                {
                    sCrc = (((sCrc >> 1) & 0x7fff));
                }
                bByte >>= 1;
            }
            return sCrc;
        }


        /// <summary>
        /// A null secret becomes an empty key. ASCII encoding turns every non-ASCII character into
        /// '?', so texts differing only there give the same token.
        /// </summary>
        public string CreateToken(string message, string secret)
        {
            secret = secret ?? "";

            ASCIIEncoding encoding = new ASCIIEncoding();

            byte[] keyByte = encoding.GetBytes(secret);
            byte[] messageBytes = encoding.GetBytes(message);

            using (var hmacsha256 = new HMACSHA256(keyByte))
            {
                byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashmessage);
            }
        }
    }
}
