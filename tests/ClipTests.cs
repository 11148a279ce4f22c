/*
 * Viewer tests write clips with Clip, open them in a ReadClip form through Viewer, and check the
 * shown bitmap pixel by pixel along with the label texts; further tests cover serialization of
 * environments, probes and presets. xUnit builds a new instance for each test, so every test gets
 * a fresh form from Viewer.Start, which Dispose closes. The Viewer collection keeps these classes
 * from running in parallel. That matters because they share static state such as
 * ReadClip.environmentLoaded and ConfigurationClass, and one test changes the thread culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ixsavio.Live;
using Ixsavio.UserInterface;
using MELVAVEL.ReadClip;
using Xunit;

namespace Melvavel.Tests
{
    [Collection("Viewer")]
    public class ClipTests : IDisposable
    {
        readonly ReadClip form = Viewer.Start();

        public void Dispose()
        {
            form.Close();
        }

        /// <summary>
        /// Drops the two low bits to reach the 64-entry grey ramp: 90 &gt;&gt; 2 = 22, so Grey(90)
        /// is entry 22.
        /// </summary>
        static Color Grey(int data)
        {
            return ConstantClass.Color8Bits[data >> 2];
        }

        /// <summary>
        /// Compares with ToArgb because Color equality also compares names, so Color.Gold would
        /// never equal a colour read back by GetPixel. Points come out row by row, from the top.
        /// </summary>
        static List<Point> Pixels(Bitmap bmp, Color color)
        {
            List<Point> found = new List<Point>();
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb())
                        found.Add(new Point(x, y));
            return found;
        }

        [Fact]
        public void V2_BClipIsConvertedAndLabelled()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            Assert.True(Viewer.OpenClip(form, Clip.Write("b.cine", env, Clip.Frames(3))));

            Bitmap shown = Viewer.Shown(form);
            // 90 is the value of frame 1 (40 + 50 * 1), so the image labelled 1/3 is frame 1 and
            // not frame 0. The point (2, 2) lies outside the sector and stays black.
            Assert.Equal(Grey(90), shown.GetPixel(192, 300));
            Assert.Equal(Grey(90), shown.GetPixel(100, 380));
            Assert.Equal(Grey(0), shown.GetPixel(2, 2));
            Assert.Equal("1/3", form.labelCineloopCounter.Text);
            // Gain12 comes from sbytTgcGain set in Clip.Environment; frequency, power, dynamic
            // range and depth are not set there.
            Assert.Equal("Gain12", form.labelGain.Text);
            Assert.Equal("Freq3.6MHz", form.labelFreq.Text);
            Assert.Equal("Pwr100%", form.labelPower.Text);
            Assert.Equal("Dyn.48dB", form.labelDyn.Text);
            Assert.Equal("120mm", form.labelDepth.Text);
            Assert.Equal("FR:25", form.labelFrameRate.Text);
            Assert.Equal("C360A", form.labelProbeId.Text);
            Assert.Equal("Abdomen", form.labelPreset.Text);
            Assert.Equal("Jane Doe", form.labelPatient.Text);
            Assert.Equal("St Mary / Dr Lee", form.labelHospital.Text);
            // The expected date is formatted with the invariant culture, so it does not depend on
            // the machine's date settings.
            Assert.Equal(ReadClip.environmentLoaded.dateTime.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), form.labelDate.Text);
            // depth scale and grey scale
            Assert.Equal(ConstantInterfaceClass.COLORSCALE.ToArgb(), form.bmpDepthScale.GetPixel(0, 200).ToArgb());
            // The grey scale puts the brightest entry on the top row and entry 0 on row 383.
            Assert.Equal(ConstantClass.Color8Bits[63], form.bmpDestColorScale.GetPixel(0, 0));
            Assert.Equal(ConstantClass.Color8Bits[0], form.bmpDestColorScale.GetPixel(0, 383));
        }

        [Fact]
        public void V2_DualRightImageKeepsTheFrozenHalf()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            // With bDual and bBBSide the live frame is drawn on the right. The frozen half's bytes
            // are compared as palette indices: 30 is expected as Color8Bits[30], not Grey(30).
            env.presetData.stBLive.bDual = true;
            env.presetData.stBLive.bBBSide = true;
            byte[] frozenHalf = Enumerable.Repeat((byte)30, 192 * 384).ToArray();
            // The frozen half, 192 x 384 bytes, follows the frames as a second block. It is not
            // counted as a frame, so the counter still reads 1/2.
            Assert.True(Viewer.OpenClip(form, Clip.Write("dual.cine", env, Clip.Frames(2), frozenHalf)));

            Bitmap shown = Viewer.Shown(form);
            Assert.Equal(ConstantClass.Color8Bits[30], shown.GetPixel(100, 300));
            Assert.Equal(Grey(90), shown.GetPixel(288, 300));
            Assert.Equal("1/2", form.labelCineloopCounter.Text);
        }

        /// <summary>
        /// Each call rewrites biopsy.cine with env as it stands at that moment, so flags set before
        /// earlier calls carry over.
        /// </summary>
        List<Point> Guide(EnvironmentClass env, params byte[][] blocks)
        {
            Assert.True(Viewer.OpenClip(form, Clip.Write("biopsy.cine", env, blocks)));
            // The guide is found by its Gold pixels.
            List<Point> guide = Pixels(Viewer.Shown(form), Color.Gold);
            Assert.NotEmpty(guide);
            return guide;
        }

        [Fact]
        public void V2_BiopsyGuideFollowsTheFlipAndTheDualSide()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            env.presetData.stBLive.bBiopsy = true;
            List<Point> guide = Guide(env, Clip.Frames(1));

            env.presetData.stBLive.bUpDown = true;
            List<Point> flipped = Guide(env, Clip.Frames(1));
            // A vertical flip maps row y to about 383 - y, so the mean row must lie within 2 of
            // 383 minus the unflipped mean. For a mean of 100 that is 281 to 285.
            Assert.InRange(flipped.Average(p => p.Y), 381 - guide.Average(p => p.Y), 385 - guide.Average(p => p.Y));
            Assert.InRange(flipped.Average(p => p.X), guide.Average(p => p.X) - 2, guide.Average(p => p.X) + 2);

            // on the right-hand dual image the guide moves with the image, half the width right
            env.presetData.stBLive.bUpDown = false;
            // bUpDown is cleared first, so only the dual shift is measured. A zeroed 192 x 384
            // half is passed as the second block of the dual clip.
            env.presetData.stBLive.bDual = true;
            List<Point> right = Guide(env, Clip.Frames(1), new byte[192 * 384]);
            // The mean column must move 96 ± 2 pixels right while the mean row stays within 2.
            Assert.InRange(right.Average(p => p.X), guide.Average(p => p.X) + 94, guide.Average(p => p.X) + 98);
            Assert.InRange(right.Average(p => p.Y), guide.Average(p => p.Y) - 2, guide.Average(p => p.Y) + 2);
        }

        [Fact]
        public void V3_CfmColoursTheBoxOverTheBImage()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.CFM, Clip.C360A);
            env.presetData.stCFMLive.iBoxLinePosition = 48;
            env.presetData.stCFMLive.iBoxNbOfLines = 32;
            env.presetData.stCFMLive.iBoxPosition = 20 * 256;
            env.presetData.stCFMLive.iBoxSize = 40;
            env.presetData.stCFMLive.sbytGain = 32;
            // the scanner saves the colour area with the clip: the rows that the box arcs enclose
            env.RestoreEnvironment(SaveType.CLIP);
            // ConfigurationClass is read only after RestoreEnvironment has been called for this
            // environment.
            structScanConverter scan = ConfigurationClass.stScanConverter;
            // The top-arc radius is RadiusImage plus 20 mm, and the bottom arc lies 40 mm further
            // out; each mm value is divided by PixelValue.
            double radiusTop = (ConfigurationClass.stProbes.RadiusImage + 20) / ConfigurationClass.PixelValue;
            double radiusBottom = radiusTop + 40 / ConfigurationClass.PixelValue;
            // The outer box lines sit about 16 lines off the middle of the 128 lines. There the
            // bottom arc reaches only radiusBottom * cos(16 * fltIncTheta) in depth, and iCfmYEnd
            // stops at that row so colour rows stay within both arcs. Both row limits are taken
            // relative to fltY0.
            double edge = Math.Cos(16 * scan.fltIncTheta);
            env.memStCFMConverter = new structCfmConverter(0);
            env.memStCFMConverter.iCfmXStart = 0;
            env.memStCFMConverter.iCfmXEnd = 384;
            // Rounding up keeps the first colour row from lying above the top arc.
            env.memStCFMConverter.iCfmYStart = (int)Math.Ceiling(radiusTop - scan.fltY0);
            env.memStCFMConverter.iCfmYEnd = (int)(radiusBottom * edge - scan.fltY0);
            env.memStCFMConverter.fltY0 = scan.fltY0;
            env.memStCFMConverter.iBoxLinePosition = 48;
            env.memStCFMConverter.iBoxNbOfLines = 32;
            // every colour sample valid, velocity 20 towards the probe
            byte[] colour = Enumerable.Repeat((byte)(128 | 20), 2 * 6144).ToArray();
            Assert.True(Viewer.OpenClip(form, Clip.Write("cfm.cine", env, Clip.Frames(2), colour)));

            Bitmap shown = Viewer.Shown(form);
            List<Point> flow = Pixels(shown, ConstantClass.Color8Bits[64 + 10]);
            List<Point> box = Pixels(shown, ConstantInterfaceClass.COLORCFMBOX);
            Assert.True(flow.Count > 1000, flow.Count + " colour pixels");
            // Each colour pixel needs box-outline pixels to its left and right on its row, and
            // above and below on its column. In other words, it must lie inside the drawn outline.
            Assert.All(flow, p => Assert.True(
                box.Any(b => b.Y == p.Y && b.X < p.X) && box.Any(b => b.Y == p.Y && b.X > p.X)
                && box.Any(b => b.X == p.X && b.Y < p.Y) && box.Any(b => b.X == p.X && b.Y > p.Y), "colour outside the box at " + p));
            // Row 20 at the centre is above the box, so frame 1's grey shows there.
            Assert.Equal(Grey(90), shown.GetPixel(192, 20));
            Assert.Equal("Gain15dB", form.labelCFMGain.Text);
            Assert.Equal("Freq2.0MHz", form.labelCFMFreq.Text);
            Assert.Equal("PRF2000Hz", form.labelCFMPRF.Text);
            // In CFM mode the top of the colour scale is entry 64, the first colour-flow entry,
            // instead of the white end of the grey ramp.
            Assert.Equal(ConstantClass.Color8Bits[64], form.bmpDestColorScale.GetPixel(0, 0));
        }

        [Fact]
        public void V3_CfmBoxReachesTheLastLine()
        {
            foreach (ushort probe in new[] { Clip.C360A, Clip.L738P })
            {
                EnvironmentClass env = Clip.Environment(USModeEnum.CFM, probe);
                env.presetData.stCFMLive.iBoxLinePosition = 94;
                env.presetData.stCFMLive.iBoxNbOfLines = 33;
                env.RestoreEnvironment(SaveType.CLIP);
                env.memStCFMConverter = new structCfmConverter(0);
                // Only the X end, a Y end of 200 and the origin values are set. The test asks only
                // that some colour is drawn.
                env.memStCFMConverter.iCfmXEnd = 384;
                env.memStCFMConverter.iCfmYEnd = 200;
                env.memStCFMConverter.fltY0 = ConfigurationClass.stScanConverter.fltY0;
                env.memStCFMConverter.fltCfmStart = ConfigurationClass.stScanConverter.fltStart;
                env.memStCFMConverter.iBoxLinePosition = 94;
                env.memStCFMConverter.iBoxNbOfLines = 33;
                byte[] colour = Enumerable.Repeat((byte)(128 | 20), 2 * 6144).ToArray();
                Assert.True(Viewer.OpenClip(form, Clip.Write("cfm-edge.cine", env, Clip.Frames(2), colour)));
                Assert.NotEmpty(Pixels(Viewer.Shown(form), ConstantClass.Color8Bits[64 + 10]));
            }
        }

        // samples of the M or PW strip: sample n holds 20 + 7 * (n % 20)
        static byte[] Samples(int count, int size)
        {
            // Each sample fills size bytes, and the values cycle every 20 samples: sample 0 is 20,
            // sample 1 is 27, sample 19 is 153 and sample 21 is 27 again.
            byte[] data = new byte[count * size];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(20 + 7 * (i / size % 20));
            return data;
        }

        [Fact]
        public void V4_MModeDrawsTheLineTheStripAndItsTimeScale()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.M, Clip.C360A);
            // 500 samples of 192 bytes follow the 4 frames as the strip block.
            Assert.True(Viewer.OpenClip(form, Clip.Write("m.cine", env, Clip.Frames(4), Samples(500, 192))));
            form.butNext.PerformClick();

            Bitmap shown = Viewer.Shown(form);
            // After one Next the B image at (150, 100) holds 40, a value only frame 0 has.
            Assert.Equal(Grey(40), shown.GetPixel(150, 100));
            // The M line must cross row 100 within one pixel of column 192.
            Assert.Contains(Pixels(shown, ConstantInterfaceClass.COLORLINE_M_PWD), p => p.Y == 100 && Math.Abs(p.X - 192) <= 1);
            // Each strip column holds one sample: columns 0 and 1 show samples 0 and 1 (20 and
            // 27), and column 2 is still black.
            Assert.Equal(Grey(20), shown.GetPixel(0, 300));
            Assert.Equal(Grey(27), shown.GetPixel(1, 300));
            Assert.Equal(Grey(0), shown.GetPixel(2, 300));
            // The time-scale pixels sit just under row 192, at rows 193 and 195.
            Assert.Equal(ConstantInterfaceClass.COLORSCALE.ToArgb(), shown.GetPixel(50, 193).ToArgb());
            Assert.Equal(ConstantInterfaceClass.COLORSCALE.ToArgb(), shown.GetPixel(96, 195).ToArgb());
            Assert.Equal(ConstantInterfaceClass.COLORSCALE.ToArgb(), form.bmpDepthScale.GetPixel(0, 300).ToArgb());
            // In M mode the frame-rate label is empty.
            Assert.Equal("", form.labelFrameRate.Text);
        }

        [Fact]
        public void V5_PWDrawsTheGateTheSpectrumAndItsLabels()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.PW, Clip.C360A);
            env.presetData.stPWDLive.sbytGain = 32;
            env.presetData.stPWDLive.iGatePosition = 30;
            env.presetData.stPWDLive.iGateSize = 5;
            // PW samples are 128 bytes each.
            Assert.True(Viewer.OpenClip(form, Clip.Write("pw.cine", env, Clip.Frames(4), Samples(500, 128))));

            Bitmap shown = Viewer.Shown(form);
            // Column 0 shows sample 0 at rows 240 and 350 of the spectrum, while column 1 is still
            // black.
            Assert.Equal(Grey(20), shown.GetPixel(0, 240));
            Assert.Equal(Grey(20), shown.GetPixel(0, 350));
            Assert.Equal(Grey(0), shown.GetPixel(1, 240));
            List<Point> gate = Pixels(shown, ConstantInterfaceClass.COLORGATE);
            Assert.NotEmpty(gate);
            // Every gate pixel must lie in rows 0 to 192 and within 11 pixels of column 192.
            Assert.All(gate, p => Assert.True(p.Y <= 192 && Math.Abs(p.X - 192) < 12, "gate off line 63 at " + p));
            // The baseline row is read from ConfigurationClass.PWBaselineY after the clip has been
            // opened.
            Assert.Equal(ConstantInterfaceClass.COLORBASELINE.ToArgb(), shown.GetPixel(200, ConfigurationClass.PWBaselineY).ToArgb());
            // An sbytGain of 32 reads Gain15dB here, as it does for the CFM gain above.
            Assert.Equal("Gain15dB", form.labelPWGain.Text);
            Assert.Equal("Freq2.0MHz", form.labelPWFreq.Text);
            Assert.Equal("Pwr100%", form.labelPWPower.Text);
            Assert.Equal("PRF4000Hz", form.labelPWPRF.Text);
            Assert.Equal(ConstantInterfaceClass.COLORSCALE.ToArgb(), form.bmpDepthScale.GetPixel(0, 300).ToArgb());
        }

        [Fact]
        public void V7_ButtonsStepThroughTheClip()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            // With iCineloopLast at 1, counter n shows frame (n + 1) mod 4. So 1/4 is frame 2
            // (140), 3/4 is frame 0 and 4/4 is frame 1.
            env.iCineloopLast = 1;
            Assert.True(Viewer.OpenClip(form, Clip.Write("nav.cine", env, Clip.Frames(4))));
            // the first image is the one after the last recorded frame
            Assert.Equal("1/4", form.labelCineloopCounter.Text);
            Assert.Equal(Grey(140), Viewer.Shown(form).GetPixel(192, 300));

            // Next on 4/4 wraps to 1/4, and First on 1/4 stays there. The frames array lists the
            // frame expected after each step, following the mapping above.
            Button[] steps = { form.butNext, form.butNext, form.butPrevious, form.butLast, form.butNext, form.butFirst };
            string[] counters = { "2/4", "3/4", "2/4", "4/4", "1/4", "1/4" };
            int[] frames = { 3, 0, 3, 1, 2, 2 };
            for (int i = 0; i < steps.Length; i++)
            {
                Bitmap shown = Viewer.Shown(form);
                // The bitmap taken before the click must be disposed by the step. A disposed GDI+
                // Bitmap throws ArgumentException when Width is read.
                steps[i].PerformClick();
                // the frame shown before is released, not left to the collector
                Assert.Throws<ArgumentException>(() => shown.Width);
                // Pending UI messages are processed before the label and the new frame are read.
                Application.DoEvents();
                Assert.Equal(counters[i], form.labelCineloopCounter.Text);
                Assert.Equal(Grey(40 + 50 * frames[i]), Viewer.Shown(form).GetPixel(192, 300));
            }
        }

        [Fact]
        public void V8_PlayRunsTheClipUntilStopped()
        {
            EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
            Assert.True(Viewer.OpenClip(form, Clip.Write("play.cine", env, Clip.Frames(4))));

            HashSet<string> seen = new HashSet<string>();
            form.butPlay.PerformClick();
            // Messages are pumped for up to 10 s until all four counters have been seen. Only the
            // set of counters is checked, not the order they came in.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (seen.Count < 4 && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                seen.Add(form.labelCineloopCounter.Text);
            }
            form.butPlay.PerformClick();
            Assert.Equal(new[] { "1/4", "2/4", "3/4", "4/4" }, seen.OrderBy(t => t));

            // One more pump lets any tick queued before the stop run, so the counter read next is
            // the one playback stopped on. It must then stay unchanged for 300 ms.
            Application.DoEvents();
            string stopped = form.labelCineloopCounter.Text;
            clock.Restart();
            while (clock.ElapsedMilliseconds < 300)
                Application.DoEvents();
            Assert.Equal(stopped, form.labelCineloopCounter.Text);
        }

        [Fact]
        public void V15_CorruptClipShowsTheMessageAndTheViewerGoesOn()
        {
            List<string> message = new List<string>();
            // A WinForms Timer ticks on the UI thread, so it can answer a message box raised while
            // OpenClip runs. It collects the label texts from each FormMessage's controls and
            // their children, then clicks the first visible button.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (FormMessage box in Application.OpenForms.OfType<FormMessage>().ToList())
                {
                    IEnumerable<Control> controls = box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c }));
                    message.AddRange(controls.OfType<Label>().Select(l => l.Text));
                    box.Controls.OfType<Button>().First(b => b.Visible).PerformClick();
                }
            };
            answer.Start();
            string corrupt = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "corrupt.cine");
            // Seven bytes: a four-byte length, then three data bytes and no environment string.
            System.IO.File.WriteAllBytes(corrupt, new byte[] { 0x40, 0x42, 0x0F, 0, 1, 2, 3 });
            Assert.False(Viewer.OpenClip(form, corrupt));
            answer.Stop();
            Assert.Contains("File corrupted", message);
            Assert.Contains("Information", message);

            // A valid clip opened after the failure must still load and count its frames.
            Assert.True(Viewer.OpenClip(form, Clip.Write("after.cine", Clip.Environment(USModeEnum.B, Clip.C360A), Clip.Frames(2))));
            Assert.Equal("1/2", form.labelCineloopCounter.Text);
        }

        [Fact]
        public void V2_ClipEnvironmentWrittenUnderADayFirstCultureReadsBack()
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // en-GB writes dates day first. The original culture is restored in finally, so later
            // tests in the collection run under it.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                EnvironmentClass env = Clip.Environment(USModeEnum.B, Clip.C360A);
                StringBuilder written = null, read = null;
                env.Serialize(ref written);
                EnvironmentClass copy = new EnvironmentClass();
                // Only the patient part is compared, by serializing both patients again.
                copy.Deserialize(written.ToString(), false);
                env.patient.Serialize(ref written);
                copy.patient.Serialize(ref read);
                Assert.Equal(written.ToString(), read.ToString());
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void V2_ProbeFileKeepsItsSteeringFix()
        {
            structProbes probe = new structProbes(6);
            // The probe is loaded by its hard code. iSteeringFix is then changed, written to a
            // file and read back through TextDeserializer.
            Assert.True(probe.Deserialize(Clip.C360A));
            probe.iSteeringFix = 7;
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "probe.txt");
            Assert.True(probe.Serialize(path));
            Melvavel.Serialization.TextDeserializer file = new Melvavel.Serialization.TextDeserializer(path);
            Assert.True(file.Build());
            probe.TextDeserialize(file.GetElement(), null);
            Assert.Equal(7, probe.iSteeringFix);
        }

        [Fact]
        public void V2_OldPresetPWGainIsRescaledBeforeItIsCutAndTheCfmHpfThresholdKept()
        {
            PresetDataClass preset = new PresetDataClass();
            preset.stPWDLive.sbytGain = 5;
            preset.stCFMLive.iThresholdPowerHPF = 77;
            StringBuilder sb = null;
            preset.Serialize(ref sb);
            // the same preset as version 2 wrote it, with a gain of 0 to 7
            string text = sb.ToString();
            int pw = text.IndexOf("stPWDLive");
            // Regex.Replace with a count of 1 changes only the first Version=3 after stPWDLive.
            // The PW section is thereby marked as version 2, while the text before it keeps
            // version 3.
            text = text.Substring(0, pw) + new System.Text.RegularExpressions.Regex("Version=3").Replace(text.Substring(pw), "Version=2", 1);

            PresetDataClass old = new PresetDataClass();
            old.Deserialize(text, false);
            // The old gain of 5 must come back as 80, and the CFM HPF threshold must stay 77.
            Assert.Equal(80, old.stPWDLive.sbytGain);
            Assert.Equal(77, old.stCFMLive.iThresholdPowerHPF);
        }
    }
}
