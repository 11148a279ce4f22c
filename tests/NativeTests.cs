/*
 * Draws synthetic B-mode clips in the viewer and reads the shown frame back as palette indexes.
 * The tests check where each scan line lands, how cross-beam steering mixes two images, and what
 * 2D smoothing does to a sharp edge. Each test builds a clip with Clip, opens it through
 * Viewer.OpenClip, then samples one row of the composed bitmap.
 */
using System;
using System.Drawing;
using System.Linq;
using Ixsavio.Live;
using MELVAVEL.ReadClip;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// Clips that the native stand-ins draw: linear probe, cross-beam, 2D smoothing.
    /// </summary>
    [Collection("Viewer")]
    public class NativeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts its own window, and Dispose
        /// closes it.
        /// </summary>
        readonly ReadClip form = Viewer.Start();

        public void Dispose()
        {
            form.Close();
        }

        // palette indexes of a row of the shown frame
        int[] Row(int y)
        {
            Bitmap shown = Viewer.Shown(form);
            // A pixel whose colour is not in the palette maps to -1.
            return Enumerable.Range(0, 384).Select(x => Array.FindIndex(ConstantClass.Color8Bits, p => p.ToArgb() == shown.GetPixel(x, y).ToArgb())).ToArray();
        }

        static byte[] Lines(Func<int, int> value)
        {
            return Clip.Frames(2, (f, row, line) => line == 127 ? 0 : value(line));
        }

        [Fact]
        public void V6_LinearProbeClipShowsEachLineUnderItsLine()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.L738P);
            Assert.True(Viewer.OpenClip(form, Clip.Write("linear.cine", env, Lines(line => 2 * line))));

            foreach (int line in new[] { 10, 63, 120 })
                Assert.InRange(Row(200)[CalculateTableClass.iX0[line]], line / 2 - 1, line / 2 + 1);
            Assert.Equal(0, Row(200)[5]);
            Assert.Equal(0, Row(200)[380]);
            Assert.Equal("L738P", form.labelProbeId.Text);
            Assert.Equal("40mm", form.labelDepth.Text);
        }

        [Fact]
        public void V6_CrossBeamClipBlendsTheTwoSteeredImages()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.L738P);
            env.presetData.stBLive.bCrossBeam = true;
            env.presetData.stBLive.iCrossBeamAngle = 10;
            // left-steered lines at even places of a data row hold 100, right-steered ones 200
            byte[] data = new byte[2 * 2 * Clip.FrameSize];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i % 256 >= 254 ? 0 : i % 2 == 0 ? 100 : 200);
            Assert.True(Viewer.OpenClip(form, Clip.Write("crossbeam.cine", env, data)));

            // The middle column mixes both images: (100 + 200) / 2 = 150, shown as 150 / 4 = 37.
            Assert.Equal(300 / 8, Row(200)[192]);
            int[] bottom = Row(383);
            int[] image = bottom.Where(i => i > 0).ToArray();
            // On the last row the two images part, so the leftmost drawn pixel holds only
            // left-steered data and the rightmost only right-steered.
            Assert.Equal(100 / 4, image.First());
            Assert.Equal(200 / 4, image.Last());
            Assert.Contains(300 / 8, image);
            Assert.True(image.Length > Row(0).Count(i => i > 0) + 20, "the steered images do not spread with depth");
        }

        [Fact]
        public void V6_SmoothingBlursTheDrawnImage()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.L738P);
            byte[] edge = Lines(line => line < 63 ? 0 : 200);
            Assert.True(Viewer.OpenClip(form, Clip.Write("sharp.cine", env, edge)));
            int[] sharp = Row(200);

            env.presetData.stBLive.iSmoothing2DUserLevel = 2;
            Assert.True(Viewer.OpenClip(form, Clip.Write("smoothed.cine", env, edge)));
            int[] smoothed = Row(200);

            int x63 = CalculateTableClass.iX0[63];
            // Far past the edge the full 200 shows as 50; well before it the value stays 0.
            Assert.Equal(50, smoothed[CalculateTableClass.iX0[100]]);
            Assert.Equal(0, smoothed[CalculateTableClass.iX0[30]]);
            Assert.True(smoothed.Count(i => i > 0 && i < 50) > sharp.Count(i => i > 0 && i < 50) + 4, "no blur across the edge");
            // Blurring spreads values without changing their total by more than 40.
            Assert.Equal(sharp.Sum(), smoothed.Sum(), 40.0);
            Assert.InRange(smoothed[x63], 10, 40);
        }
    }
}
