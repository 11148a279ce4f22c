/*
 * Checks the fixed-point types against hand-worked raw values: FixFloat keeps ten fraction bits,
 * so 1.0 is raw 1024, and OFixFloat puts 0.5 at raw 1 << 29. Each case compares the raw Value or
 * an equal FixFloat, so any change of scale or rounding fails exactly.
 */
using Melvavel.Computing;
using Xunit;

namespace Melvavel.Tests
{
    public class FixFloatTests
    {
        static FixFloat Fx(float f)
        {
            return FixFloat.FromFloat(f);
        }

        [Fact]
        public void F1_Arithmetic()
        {
            // 1.5 is raw 1536, 2.25 raw 2304: 1536 * 2304 >> 10 = 3456 = 3.375
            Assert.Equal(3456, (Fx(1.5f) * Fx(2.25f)).Value);
            // (3 << 10 << 10) / 2048 = 1536 = 1.5
            Assert.Equal(1536, (FixFloat.FromInt(3) / FixFloat.FromInt(2)).Value);
            // 3.5 - 0.5: dividing by a plain int keeps the scale, so the difference is exactly 3.
            Assert.Equal(FixFloat.FromInt(3), FixFloat.FromInt(7) / 2 - FixFloat.FromInt(1) / 2);
            Assert.Equal(2048, FixFloat.Sqrt(FixFloat.FromInt(4)).Value);
            Assert.Equal(3072, FixFloat.Sqrt(FixFloat.FromInt(9)).Value);
            // large input takes the long path: sqrt(10000) = 100
            Assert.Equal(FixFloat.FromInt(100), FixFloat.Sqrt(FixFloat.FromInt(10000)));
            // A negative input gives zero rather than an error.
            Assert.Equal(0, FixFloat.Sqrt(FixFloat.FromInt(-4)).Value);
            Assert.Equal(3, Fx(2.5f).Round());
            // Halves round toward positive: 2.5 goes to 3, but -2.5 goes to -2, not -3.
            Assert.Equal(-2, Fx(-2.5f).Round());
            Assert.Equal(2, Fx(2.49f).Round());
            // Raw -512 is -0.5, and Floor goes down to -1.
            Assert.Equal(-1, new FixFloat(-512).Floor());
            Assert.Equal("1.500", Fx(1.5f).ToString());
        }

        [Fact]
        public void F1_NegativeConversionsAndQuarterTurns()
        {
            Assert.Equal(-1024, Fx(-1f).Value);
            Assert.Equal("-1.000", Fx(-1f).ToString());
            Assert.Equal(-2560, Fx(-2.5f).Value);
            Assert.Equal(-(1 << 29), OFixFloat.FromDouble(-0.5).Value);
            Assert.Equal(1 << 29, OFixFloat.FromDouble(0.5).Value);
            // ToQuart counts quarter turns: pi/2 is one and -pi is minus two.
            Assert.Equal(FixFloat.FromInt(1), FixFloat.ToQuart((float)(System.Math.PI / 2)));
            Assert.Equal(FixFloat.FromInt(-2), FixFloat.ToQuart((float)-System.Math.PI));
            Assert.Equal(1.0f, FixFloat.ToRadian(FixFloat.ToMilliQuart(1.0f)), 2);
        }
    }
}
