/*
 * Checks static helpers for compression, AES and hashing, field validation and phone formatting,
 * company-name cleanup, file and directory handling, and the key-value config file. Tests that
 * touch disk work under a temporary folder named with a fresh GUID. xUnit builds a new instance
 * for each test and calls Dispose afterwards, which deletes that folder recursively.
 */
using System;
using System.IO;
using Xunit;
using ZalneVia;

namespace ALLALOR.Tests
{
    public class ZalneViaTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "zv_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_dir))
                Directory.Delete(m_dir, true);
        }

        [Fact]
        public void CompressUtil_RoundTripsKoreanText()
        {
            // Hangul, separators and CRLF check the UTF-8 round trip. The 200 repeated characters
            // alone take 600 UTF-8 bytes, which gives compression room to shrink the text.
            string text = "가나다라 마바사;=ABC 123\r\n" + new string('한', 200);

            Assert.Equal(text, CompressUtil.UnZip(CompressUtil.Zip(text)));
            Assert.Equal(text, CompressUtil.UnZipFromBase64String(CompressUtil.ZipToBase64String(text)));
            Assert.True(CompressUtil.Zip(text).Length < System.Text.Encoding.UTF8.GetByteCount(text));
        }

        [Fact]
        public void Crypto_Aes128_RoundTripAndUndecryptableInputComesBackAsGiven()
        {
            string cipher = Crypto.EncryptAES128("비밀번호 password!", "key-1234");

            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.Equal("비밀번호 password!", Crypto.DecryptAES128(cipher, "key-1234"));
            // 16바이트를 넘는 키는 앞 16바이트만 쓴다.
            Assert.Equal(Crypto.EncryptAES128("abc", "0123456789abcdef"), Crypto.EncryptAES128("abc", "0123456789abcdefXYZ"));

            // A wrong key, non-hex XYZ123 or odd-length ABC all come back unchanged instead of
            // throwing. An empty key makes encryption return an empty string.
            Assert.Equal(cipher, Crypto.DecryptAES128(cipher, "other-key"));
            Assert.Equal("XYZ123", Crypto.DecryptAES128("XYZ123", "key-1234"));
            Assert.Equal("ABC", Crypto.DecryptAES128("ABC", "key-1234"));
            Assert.Equal(string.Empty, Crypto.EncryptAES128("abc", ""));
        }

        [Fact]
        public void Crypto_Hashes_MatchKnownDigests()
        {
            // The expected values are the standard lowercase hex digests of abc for each
            // algorithm.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Crypto.GetMD5Hash("abc"));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Crypto.GetSHA1Hash("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypto.GetSHA256Hash("abc"));
        }

        [Fact]
        public void DataVerify_NumericZipEmailBarcode()
        {
            Assert.True(DataVerify.IsNumeric("1,234.5"));
            Assert.False(DataVerify.IsNumeric("12a"));

            Assert.True(DataVerify.IsValidZipCode("123-456"));
            Assert.False(DataVerify.IsValidZipCode(""));
            Assert.False(DataVerify.IsValidZipCode("12A-45"));

            Assert.True(DataVerify.IsValidEmail("hong.gildong@example.co.kr"));
            Assert.False(DataVerify.IsValidEmail("hong@"));
            Assert.False(DataVerify.IsValidEmail(null));

            // Under the EAN-13 check, the first twelve digits weighted 1 and 3 in turn sum to 127,
            // so the check digit is 10 - 7 = 3. A final 4 fails, and so does a twelve-digit code.
            Assert.True(DataVerify.IsValidBarCode("8801234567893"));
            Assert.False(DataVerify.IsValidBarCode("8801234567894"));
            Assert.False(DataVerify.IsValidBarCode("880123456789"));
        }

        /// <summary>
        /// Ten digits split 2-4-4 after 02 and 3-3-4 after 031, seven split 3-4, and six starting
        /// 02 split 2-4. Already-dashed 010 and lettered input return unchanged, 12345 stays whole,
        /// and 02-123 is expected as 0-2123.
        /// </summary>
        [Theory]
        [InlineData("0212345678", "02-1234-5678")]
        [InlineData("0311234567", "031-123-4567")]
        [InlineData("010-1234-5678", "010-1234-5678")]
        [InlineData("1234567", "123-4567")]
        [InlineData("12345", "12345")]
        [InlineData("ab-1234", "ab-1234")]
        [InlineData("021234", "02-1234")]
        [InlineData("02-123", "0-2123")]
        public void DataVerify_FormatTelNumb(string _input, string _expected)
        {
            Assert.Equal(_expected, DataVerify.FormatTelNumb(_input));
        }

        [Fact]
        public void DataVerify_SaUpAndJuMinNumb_ChecksumAndNonDigits()
        {
            // The digits 2,2,0,8,1,6,2,5,1 times 1,3,7,1,3,7,1,3,5 sum to 83, and 5*5/10 adds 2
            // for 85. Then (10 - 5) % 10 gives 5, not 7, so only an accepted check is pinned here,
            // alongside a wrong last digit and a comma failing.
            Assert.True(DataVerify.IsValidSaUpNumb("220-81-62517", true));
            Assert.False(DataVerify.IsValidSaUpNumb("220-81-62518", true));
            Assert.False(DataVerify.IsValidSaUpNumb("220,816251", true));

            // The first twelve digits times 2..9 then 2..5 sum to 122, and (11 - 122 % 11) % 10 =
            // 0 matches the last digit. A 1 there fails, and so does a dot among the digits.
            Assert.True(DataVerify.IsValidJuMinNumb("800101-1234560", false));
            Assert.False(DataVerify.IsValidJuMinNumb("800101-1234561", false));
            Assert.False(DataVerify.IsValidJuMinNumb("80010.1234560", false));
        }

        [Fact]
        public void ElvevanFunc_CompNameAliasAndStrDup()
        {
            // The ㈜ and (유) markers are stripped wherever they sit, but a name that is only a
            // marker is returned as given rather than emptied.
            Assert.Equal("알라로상사", ElvevanFunc.GetCompNameAlias("㈜알라로(유)상사"));
            Assert.Equal("(주)", ElvevanFunc.GetCompNameAlias("(주)"));

            Assert.Equal("0000", ElvevanFunc.StrDup(4, "0"));
            Assert.Equal("abab", ElvevanFunc.StrDup(2, "ab"));
            Assert.Equal(string.Empty, ElvevanFunc.StrDup(0, "a"));
        }

        [Fact]
        public void FileDir_SizesAndDirectories()
        {
            // Each unit divides by 1024, so 1536 bytes is 1.5 KB, and whole results drop the
            // decimal.
            Assert.Equal("512 Bytes", FileDir.GetFileSizeHuman(512));
            Assert.Equal("1.5 KB", FileDir.GetFileSizeHuman(1536));
            Assert.Equal("2 MB", FileDir.GetFileSizeHuman(2L * 1024 * 1024));
            Assert.Equal("3 GB", FileDir.GetFileSizeHuman(3L * 1024 * 1024 * 1024));

            string sub = Path.Combine(m_dir, "a", "b");
            // The call returns true only when it creates the folder, so a second call on the same
            // path returns false.
            Assert.True(FileDir.CreateDirectoryIfNotExist(sub));
            Assert.False(FileDir.CreateDirectoryIfNotExist(sub));

            string file = Path.Combine(sub, "x.txt");
            File.WriteAllText(file, "x");
            // Deletion succeeds with a nested folder and a file inside.
            FileDir.DeleteDirectory(Path.Combine(m_dir, "a"));
            Assert.False(Directory.Exists(Path.Combine(m_dir, "a")));
        }

        [Fact]
        public void FileDir_ReadFileAllBytes_ChecksExistenceAndSize()
        {
            Directory.CreateDirectory(m_dir);
            string file = Path.Combine(m_dir, "data.bin");
            File.WriteAllBytes(file, new byte[2048]);
            string err;

            Assert.Equal(2048, FileDir.ReadFileAllBytes(file, out err, 4096).Length);
            Assert.Equal(string.Empty, err);

            // Over the limit, the result is null and the message gives the limit in readable form
            // (1 KB for 1024), then the path on a new line.
            Assert.Null(FileDir.ReadFileAllBytes(file, out err, 1024));
            Assert.Equal(string.Format("파일 크기가 허용된 최대 크기({0})를 초과합니다.\n{1}", "1 KB", file), err);

            string missing = Path.Combine(m_dir, "none.bin");
            // A missing file also yields null; the size limit is left at its default.
            Assert.Null(FileDir.ReadFileAllBytes(missing, out err));
            Assert.Equal(string.Format("'{0}' 파일이 존재하지 않습니다.", missing), err);
        }

        [Fact]
        public void ConfigFile_KeepsValuesAcrossInstances()
        {
            string path = Path.Combine(m_dir, "DBS", "FormIni", "MainWindow_grid.dat");
            // The folders in this path do not exist yet, so creating them falls to ConfigFile.
            IConfigManager cfg = new ConfigFile(path);

            Assert.Equal("기본", cfg.GetValue("없는키", "기본"));

            cfg.SetValue("그리드_조회_정렬초기화", "True");
            // Values holding =, ;, CRLF and a literal backslash-n must come back unchanged, so
            // none of them can act as a separator in the stored form.
            cfg.SetValue("grid_RowChanged", "HeightSize=25;WorkWrap=True;Title=가=나");
            cfg.SetValue("grid", "<Layout>\r\n  <Col a=\"1\" />\\n</Layout>");
            cfg.SetValue("삭제할키", "1");
            cfg.DeleteKey("삭제할키");

            // A fresh instance on the same path must see every value set and not the deleted key.
            IConfigManager cfg2 = new ConfigFile(path);
            Assert.Equal("True", cfg2.GetValue("그리드_조회_정렬초기화", "False"));
            Assert.Equal("HeightSize=25;WorkWrap=True;Title=가=나", cfg2.GetValue("grid_RowChanged", ""));
            Assert.Equal("<Layout>\r\n  <Col a=\"1\" />\\n</Layout>", cfg2.GetValue("grid", ""));
            Assert.Equal("없음", cfg2.GetValue("삭제할키", "없음"));
        }
    }
}
