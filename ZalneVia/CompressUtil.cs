/*
 * Compresses strings into raw Deflate bytes and back, with Base64 wrappers so the compressed data
 * can travel as text. Zip and UnZip are inverses, and ZipToBase64String and UnZipFromBase64String
 * simply wrap them.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;


namespace ZalneVia
{
    public static class CompressUtil
    {
        /// <summary>
        /// 문자열을 Deflate 형식의 바이너리로 압축합니다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] Zip(string str)
        {
            using (var output = new MemoryStream())
            {
                // The writer and deflate stream must be disposed before ToArray so that the last
                // compressed block is flushed; ToArray still works on the closed MemoryStream.
                // Encoding.UTF8 makes the writer emit a byte order mark, which the UTF-8 reader in
                // UnZip strips.
                using (var deflate = new DeflateStream(output, CompressionMode.Compress))
                using (var writer = new StreamWriter(deflate, Encoding.UTF8))
                    writer.Write(str);

                return output.ToArray();
            }
        }

        public static string ZipToBase64String(string str)
        {
            return Convert.ToBase64String(Zip(str));
        }

        /// <summary>
        /// Deflate 바이너리를 문자열로 압축 해제합니다.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string UnZip(byte[] input)
        {
            // The input must be raw Deflate data with no zlib or gzip header; anything else makes
            // the read throw.
            using (var inputStream = new MemoryStream(input))
            using (var deflate = new DeflateStream(inputStream, CompressionMode.Decompress))
            using (var reader = new StreamReader(deflate, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public static string UnZipFromBase64String(string input)
        {
            return UnZip(Convert.FromBase64String(input));
        }
    }
}
