using System;
using MjWpfControls;
using Xunit;

namespace ALLALOR.Tests
{
    public class MjWpfControlsTests
    {
        [Fact]
        public void GMod_ConvertsSafely()
        {
            Assert.Equal(1234.5, GMod.ConvertToDouble("1,234.5"));
            Assert.Equal(2.5, GMod.ConvertToDouble(2.5m));
            Assert.Equal(0, GMod.ConvertToDouble(DBNull.Value));
            Assert.Equal(0, GMod.ConvertToDouble(null));
            Assert.Equal(0, GMod.ConvertToDouble("숫자아님"));

            Assert.Equal(12.5f, GMod.ConvertToFloat("12.5"));
            Assert.Equal(0f, GMod.ConvertToFloat(""));

            Assert.Equal(3, GMod.ConvertToInt("3"));
            Assert.Equal(3, GMod.ConvertToInt(2.5));
            Assert.Equal(0, GMod.ConvertToInt(DBNull.Value));
        }

        [Fact]
        public void SizeChangeType_RowHeightIsTheCallersHeightSize()
        {
            // 그리드 메뉴는 HeightSize 로 크기 창을 열고, 크기 창은 RowHeight 로 범위(20~99)를 검사한다.
            Assert.Equal(SizeChangeType.HeightSize, SizeChangeType.RowHeight);
            Assert.NotEqual(SizeChangeType.FontSize, SizeChangeType.RowHeight);
        }
    }
}
