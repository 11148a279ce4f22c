/*
 * Tests for opening .bmp pictures and .image raw frames and for saving, each run on a fresh
 * ReadClip form from Viewer.Start that Dispose closes. OpenB writes and opens a B clip through
 * Clip. Saved files are read back from the temporary folder and checked by size, pixels and bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using MELVAVEL.ReadClip;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// Pictures and raw frames: File › Open of .jpg, .bmp and .image, File › Save.
    /// </summary>
    [Collection("Viewer")]
    public class FileTests : IDisposable
    {
        readonly ReadClip form = Viewer.Start();

        public void Dispose()
        {
            form.Close();
        }

        static string Temp(string name)
        {
            return Path.Combine(Path.GetTempPath(), name);
        }

        // a B clip whose frame f holds 40 + 50 * f on every line
        string OpenB(EnvironmentClass env, int frames)
        {
            // Every call rewrites file.cine, and the open must succeed before a test goes on.
            string path = Clip.Write("file.cine", env, Clip.Frames(frames));
            Assert.True(Viewer.OpenClip(form, path));
            return path;
        }

        [Fact]
        public void V9_PictureIsShownCentredWithoutTheClipControls()
        {
            // A clip is opened first, so the test can check that the picture replaces it.
            OpenB(Clip.Environment(USModeEnum.B, Clip.C360A), 2);
            string path = Temp("picture.bmp");
            using (Bitmap picture = new Bitmap(200, 100))
            {
                using (Graphics g = Graphics.FromImage(picture))
                    g.Clear(Color.FromArgb(200, 40, 40));
                picture.Save(path, ImageFormat.Bmp);
            }
            Viewer.OpenPicture(form, path);

            // X_IMAGE must centre the 200-pixel picture: on a 600-pixel form that is (600 - 200) /
            // 2 = 200.
            Assert.Equal((form.Size.Width - 200) / 2, (int)Viewer.Get(form, "X_IMAGE"));
            // The pixel is read from the screen at the form's horizontal centre, 50 rows (half the
            // picture's height) below row 28.
            Point centre = form.PointToScreen(new Point(form.Size.Width / 2, 28 + 50));
            using (Bitmap screen = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(screen))
                    g.CopyFromScreen(centre, Point.Empty, new Size(1, 1));
                Assert.Equal(Color.FromArgb(200, 40, 40).ToArgb(), screen.GetPixel(0, 0).ToArgb());
            }
            Assert.False(form.labelGain.Visible);
            Assert.False(form.labelCineloopCounter.Visible);
            Assert.False(form.butPlay.Visible);
            Assert.Equal(path, form.labelName.Text);
            // nothing of the clip shown before is left to save
            Assert.False(Viewer.Save(form, Temp("after-picture.jpg")));
        }

        [Fact]
        public void V10_RawImageShowsItsFrameWithNavigationOff()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            env.presetData.stBLive.bDual = true;
            byte[] frame = Clip.Frames(1, (f, row, line) => line == 127 ? 0 : 120);
            Viewer.OpenImage(form, Clip.Write("dual.image", env, frame, Enumerable.Repeat((byte)30, 192 * 384).ToArray()));

            Bitmap shown = Viewer.Shown(form);
            Assert.Equal(ConstantClass.Color8Bits[30], shown.GetPixel(100, 300));
            Assert.Equal(ConstantClass.Color8Bits[30], shown.GetPixel(288, 300));
            // A raw image reads FR:0, and Next leaves the counter empty.
            Assert.Equal("FR:0", form.labelFrameRate.Text);
            form.butNext.PerformClick();
            Assert.Equal("", form.labelCineloopCounter.Text);

            env = Clip.Environment(USModeEnum.M, Clip.C360A);
            // The second block here is the M strip. Its byte 50 is expected as palette entry 50,
            // not as Grey(50).
            byte[] strip = Enumerable.Repeat((byte)50, 192 * 384).ToArray();
            Viewer.OpenImage(form, Clip.Write("m.image", env, frame, strip));
            shown = Viewer.Shown(form);
            Assert.Equal(ConstantClass.Color8Bits[30], shown.GetPixel(150, 100));
            Assert.Equal(ConstantClass.Color8Bits[50], shown.GetPixel(150, 300));
        }

        [Fact]
        public void V11_SavedPictureHoldsTheFrameTheScaleAndTheLabels()
        {
            OpenB(Clip.Environment(USModeEnum.B, Clip.C360A), 2);
            Assert.True(Viewer.Save(form, Temp("saved.bmp")));
            Assert.True(Viewer.Save(form, Temp("saved.jpg")));

            using (Bitmap saved = new Bitmap(Temp("saved.bmp")))
            {
                // The width is the 384-pixel image plus an 8-pixel column and a 100-pixel label
                // column. The height is 384 rows plus a 40-row band above, giving 492 x 424.
                Assert.Equal(new Size(384 + 8 + 100, 384 + 40), saved.Size);
                // Frame 1's value of 90 sits at image row 300, which is row 340 of the saved
                // picture.
                Assert.Equal(ConstantClass.Color8Bits[90 >> 2].ToArgb(), saved.GetPixel(192, 40 + 300).ToArgb());
                // The 8-pixel column starting at x 384 is Silver at row 240.
                Assert.Equal(Color.Silver.ToArgb(), saved.GetPixel(384, 40 + 200).ToArgb());
                // the right-hand label column: date, time, probe, preset, B labels
                int[] textRows = Enumerable.Range(0, 180).Where(y => Enumerable.Range(392, 100).Any(x => saved.GetPixel(x, y).GetBrightness() > 0.5f)).ToArray();
                Assert.Contains(5, textRows);
                Assert.Contains(105, textRows);
                Assert.DoesNotContain(85, textRows);
            }
            // Only the JPEG's size is checked, since JPEG compression alters pixel values.
            using (Bitmap saved = new Bitmap(Temp("saved.jpg")))
                Assert.Equal(new Size(492, 424), saved.Size);
        }

        [Fact]
        public void V12_SavedRawImageOpensAgainWithTheSameFrame()
        {
            OpenB(Clip.Environment(USModeEnum.B, Clip.C360A), 3);
            // Next moves to frame 2, which holds 140, as the byte check below confirms.
            form.butNext.PerformClick();
            // A copy is kept because the shown bitmap is disposed when the viewer changes frame,
            // as the navigation test checks.
            Bitmap before = new Bitmap(Viewer.Shown(form));
            Assert.True(Viewer.Save(form, Temp("saved.image")));

            byte[] saved = File.ReadAllBytes(Temp("saved.image"));
            Assert.Equal(Clip.FrameSize, BitConverter.ToInt32(saved, 0));
            Assert.All(saved.Skip(4).Take(Clip.FrameSize).Select((b, i) => i % 128 == 127 ? b == 0 : b == 140), Assert.True);

            Viewer.OpenImage(form, Temp("saved.image"));
            Bitmap after = Viewer.Shown(form);
            // Every seventh pixel in both directions of the 384 x 384 area must match after
            // reopening.
            for (int y = 0; y < 384; y += 7)
                for (int x = 0; x < 384; x += 7)
                    Assert.Equal(before.GetPixel(x, y), after.GetPixel(x, y));
        }
    }
}
