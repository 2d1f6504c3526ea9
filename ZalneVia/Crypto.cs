/*
 * Encrypts and decrypts strings with AES-128 (output as hex text) and DES (output as Base64), and
 * computes MD5, SHA-1 and SHA-256 digests as lowercase hex. The AES methods turn a string key into
 * exactly 16 bytes themselves, while the DES string overloads ASCII-encode the key and hand it to
 * byte-array versions that require 8 bytes. Each encrypt method must be paired with its own
 * decrypt method and the same key. On failure the AES decrypt returns its input unchanged, whereas
 * the DES methods show a message box and return null.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Xml.Serialization;
using System.Windows;

namespace ZalneVia
{
    public static class Crypto
    {
        /// <summary>
        /// <para>128비트 키의 128비트 블록 AES 알고리즘으로 암호화</para>
        /// </summary>
        /// <param name="_plainText">평문</param>
        /// <param name="_key">키</param>
        /// <returns></returns>
        public static string EncryptAES128(string _plainText, string _key)
        {
            // A null or empty plaintext or key yields an empty string rather than an exception.
            if ((_plainText == null) || (_plainText.Length <= 0))
                return string.Empty;

            if ((_key == null) || (_key.Length <= 0))
                return string.Empty;

            byte[] encrypted;
            StringBuilder str_builder;

            using (Aes aesAlg = Aes.Create())
            {
                // The key becomes its UTF-8 bytes copied into a 16-byte zero-filled array. For
                // example, "abc" gives 61 62 63 followed by 13 zero bytes, and a 20-byte key is
                // cut to its first 16 bytes. Multi-byte characters count per byte, so a Hangul
                // character takes 3 of the 16 bytes.
                byte[] keyByte = Encoding.UTF8.GetBytes(_key);
                byte[] key128 = new byte[16];
                Int32 len = keyByte.Length;

                if (len > key128.Length)
                {
                    len = key128.Length;
                }
                Array.Copy(keyByte, key128, len);

                aesAlg.Key = key128;
                // The IV is fixed, so the same text and key always give the same ciphertext;
                // DecryptAES128 must set the identical IV.
                aesAlg.IV = new byte[16];

                // Aes.Create defaults to CBC mode with PKCS7 padding, so the output is a multiple
                // of 16 bytes. For example, a 5-character ASCII plaintext becomes 16 bytes, which
                // is 32 hex characters.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(_plainText);
                        }
                        // This runs after the writer's using block, because disposing the writer
                        // also closes the CryptoStream, which writes the final padded block;
                        // reading earlier would miss it.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            str_builder = new StringBuilder();

            foreach (byte b in encrypted)
            {
                // "X2" writes two uppercase hex digits per byte, and DecryptAES128 accepts either
                // letter case.
                str_builder.Append(b.ToString("X2"));
            }

            return str_builder.ToString();
        }


        /// <summary>
        /// <para>128비트 키의 128비트 블록 AES 알고리즘으로 복호화</para>
        /// </summary>
        /// <param name="_cipherText">암호문</param>
        /// <param name="_key">키</param>
        /// <returns></returns>
        public static string DecryptAES128(string _cipherText, string _key)
        {
            if ((_cipherText== null) || (_cipherText.Length <= 0))
                return string.Empty;

            if ((_key == null) || (_key.Length <= 0))
                return string.Empty;

            // Text of odd length, or containing any non-hex character, cannot have come from
            // EncryptAES128, so it is returned as is. Callers therefore cannot tell passed-through
            // text from decrypted text.
            if (_cipherText.Length % 2 != 0)
                return _cipherText;

            for (int i = 0; i < _cipherText.Length; i++)
            {
                char c = _cipherText[i];
                if ((c < '0' || c > '9') && (c < 'a' || c > 'f') && (c < 'A' || c > 'F'))
                    return _cipherText;
            }

            string decryptedText = null;

            using (Aes aesAlg = Aes.Create())
            {
                byte[] keyByte = Encoding.UTF8.GetBytes(_key);
                byte[] key128 = new byte[16];
                Int32 len = keyByte.Length;

                if (len > key128.Length)
                {
                    len = key128.Length;
                }
                Array.Copy(keyByte, key128, len);
                
                aesAlg.Key = key128;
                aesAlg.IV = new byte[16];

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Each pair of hex characters becomes one byte, e.g. "0A" becomes 10.
                var bytes = new byte[_cipherText.Length / 2];


                for (int i = 0; i < _cipherText.Length; i += 2)
                {
                    bytes[i / 2] = Convert.ToByte(_cipherText.Substring(i, 2), 16);
                }

                // The inner catch covers failures inside ReadToEnd, and the outer catch covers the
                // exception thrown at disposal. Both return the original cipher text, as does a
                // byte count that is not a multiple of 16.
                try
                {
                using (MemoryStream msDecrypt = new MemoryStream(bytes))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            try
                            {
                                decryptedText = srDecrypt.ReadToEnd();
                            }
                            catch(Exception ex)
                            {
                                return _cipherText;
                            }
                        }
                    }
                }
                }
                catch (CryptographicException)
                {
                    // 키가 다르면 패딩이 맞지 않아, 스트림을 닫을 때(Dispose)도 예외가 난다.
                    return _cipherText;
                }
            }

            return decryptedText;
        }

        /// <summary>
        /// The same 8 bytes serve as both key and IV. A key of any other length throws before the
        /// try block, so that error is never shown in a message box.
        /// </summary>
        public static string EncryptDES(string plain_text, byte[] deskey)
        {
            DESCryptoServiceProvider desprovider = null;
            MemoryStream memstream = null;
            CryptoStream cry_stream = null;
            StreamWriter str_writer = null;

            if (string.IsNullOrEmpty(plain_text))
                return string.Empty;
            if (deskey.Length != 8)
                throw new Exception("Invalid key. Key length must be 8 byte.");

            try
            {
                desprovider = new DESCryptoServiceProvider();
                memstream = new MemoryStream();       

                cry_stream = new CryptoStream(memstream, desprovider.CreateEncryptor(deskey, deskey)
                                                        , CryptoStreamMode.Write);

                // Encode plain_text string.
                str_writer = new StreamWriter(cry_stream);
                str_writer.Write(plain_text);
                str_writer.Flush();
                // The writer must be flushed first so its buffered characters reach the crypto
                // stream, then FlushFinalBlock writes the padded last block. GetBuffer can be
                // longer than the data, which is why the Base64 conversion is limited to
                // memstream.Length.
                cry_stream.FlushFinalBlock();
                str_writer.Flush();

                // Convert memory stream to base64 string.
                return Convert.ToBase64String(memstream.GetBuffer(), 0, Convert.ToInt32(memstream.Length));
            }
            catch (Exception ex)
            {
                // Any failure shows the exception text and returns null, so callers must handle
                // null as well as an empty string.
                MessageBox.Show(ex.Message);
                return null;
            }
            finally
            {
                // Streams are disposed outermost first; disposing the writer already closes the
                // inner streams, and calling Dispose again on a closed stream has no effect.
                if (str_writer != null) str_writer.Dispose();
                if (cry_stream != null) cry_stream.Dispose();
                if (memstream != null) memstream.Dispose();
                if (desprovider != null) desprovider.Dispose();
            }
        }


        public static string EncryptDES(string plain_text, string deskey)
        {
            // ASCII turns any non-ASCII character into '?', and the key string must be exactly 8
            // characters to pass the length check.
            return EncryptDES(plain_text, Encoding.ASCII.GetBytes(deskey));
        }

        public static string DecryptDES(string cypher_text, byte[] deskey)
        {
            DESCryptoServiceProvider desprovider = null;
            MemoryStream memstream = null;
            CryptoStream cry_stream = null;
            StreamReader str_reader = null;

            if (string.IsNullOrEmpty(cypher_text))
                return string.Empty;
            if (deskey.Length != 8)
                throw new Exception("Invalid key. Key length must be 8 byte.");

            try
            {
                desprovider = new DESCryptoServiceProvider();
                // Text that is not valid Base64 throws here, and the catch below turns that into a
                // message box and a null result.
                memstream = new MemoryStream(Convert.FromBase64String(cypher_text));

                cry_stream = new CryptoStream(memstream, desprovider.CreateDecryptor(deskey, deskey), 
                                              CryptoStreamMode.Read);

                // The reader's default UTF-8 decoding matches the writer's default encoding in
                // EncryptDES.
                str_reader = new StreamReader(cry_stream);

                //decoding to string-mode
                return str_reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
            finally
            {
                if (str_reader != null) str_reader.Dispose();
                if (cry_stream != null) cry_stream.Dispose();
                if (memstream != null) memstream.Dispose();
                if (desprovider != null) desprovider.Dispose();
            }
        }

        public static string DecryptDES(string cypher_text, string deskey)
        {
            return DecryptDES(cypher_text, Encoding.ASCII.GetBytes(deskey));
        }

        /// <summary>
        /// Returns the 16-byte digest of the UTF-8 bytes as 32 lowercase hex characters.
        /// </summary>
        public static string GetMD5Hash(string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2").ToLower());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Returns the 20-byte digest of the UTF-8 bytes as 40 lowercase hex characters.
        /// </summary>
        public static string GetSHA1Hash(string input)
        {
            SHA1CryptoServiceProvider sha1Hasher = new SHA1CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = sha1Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2").ToLower());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Hashes the UTF-8 bytes, giving 64 lowercase hex characters.
        /// </summary>
        public static string GetSHA256Hash(string _input)
        {
            return GetSHA256Hash(_input, Encoding.UTF8);
        }

        /// <summary>
        /// The encoding decides the bytes that are hashed, so non-ASCII text hashes differently
        /// under different encodings.
        /// </summary>
        public static string GetSHA256Hash(string _input, Encoding _encode)
        {
            StringBuilder sBuilder = new StringBuilder();

            // Convert the input string to a byte array and compute the hash.
            var sha256 = SHA256.Create();
            byte[] data = sha256.ComputeHash(_encode.GetBytes(_input));


            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2").ToLower());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }

}
