/*
 * Builds clip files in the temporary folder for the viewer tests. Environment fills an
 * EnvironmentClass with fixed values that the tests later read back from labels, and Frames lays
 * out 8-bit frames. Write then stores the total block length, the blocks and the serialized
 * environment.
 */
using System;
using System.IO;
using System.Text;
using MELVAVEL.ReadClip;

namespace Melvavel.Tests
{
    /// <summary>
    /// Writes clips as the scanner saves them: the Int32 data length, the frames, then the
    /// environment string.
    /// </summary>
    static class Clip
    {
        /// <summary>
        /// Values written to ushHardCode; the tests use them to choose the probe.
        /// </summary>
        public const ushort C360A = 4352;
        public const ushort L738P = 2560;
        /// <summary>
        /// 128 lines by 384 rows, 49152 bytes per frame.
        /// </summary>
        public const int FrameSize = 128 * 384;

        public static EnvironmentClass Environment(USModeEnum mode, ushort hardCode)
        {
            EnvironmentClass env = new EnvironmentClass();
            env.bytUSHWMode = (byte)mode;
            env.ushHardCode = hardCode;
            env.frameRate = 25;
            env.strPresetName = "Abdomen";
            // The defaults are loaded before the hospital and user names are set, so they do not
            // overwrite those two values.
            env.settings.LoadDefaultSettings();
            env.settings.strHospitalName = "St Mary";
            env.settings.strUserName = "Dr Lee";
            env.patient.LastName = "Doe";
            env.patient.FirstName = "Jane";
            env.presetData.stCommonLive.sbytTgcGain = 12;
            return env;
        }

        /// <summary>
        /// Frames of 384 rows of 128 lines; value(frame, row, line).
        /// </summary>
        public static byte[] Frames(int count, Func<int, int, int, int> value)
        {
            byte[] data = new byte[count * FrameSize];
            for (int f = 0; f < count; f++)
                for (int row = 0; row < 384; row++)
                    for (int line = 0; line < 128; line++)
                        data[f * FrameSize + row * 128 + line] = (byte)value(f, row, line);
            return data;
        }

        /// <summary>
        /// B frames whose lines all hold 40 + 50 * frame (data line 127 is the black line).
        /// </summary>
        public static byte[] Frames(int count)
        {
            // Frames 0 to 3 hold 40, 90, 140 and 190.
            return Frames(count, (f, row, line) => line == 127 ? 0 : 40 + 50 * f);
        }

        public static string Write(string name, EnvironmentClass env, params byte[][] blocks)
        {
            // File.Create overwrites an earlier file of the same name, which lets the tests reuse
            // names.
            string path = Path.Combine(Path.GetTempPath(), name);
            StringBuilder sb = null;
            env.Serialize(ref sb);
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                int length = 0;
                // The length counts every block, not just the frames: Frames(2) plus a 192 x 384
                // half gives 98304 + 73728 = 172032.
                foreach (byte[] block in blocks)
                    length += block.Length;
                writer.Write(length);
                foreach (byte[] block in blocks)
                    writer.Write(block);
                // BinaryWriter.Write(string) puts a length prefix before the UTF-8 text.
                writer.Write(sb.ToString());
            }
            return path;
        }
    }
}
