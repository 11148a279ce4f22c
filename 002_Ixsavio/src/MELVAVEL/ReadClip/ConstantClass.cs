using System.Drawing;

using Ixsavio.FromUI;

namespace MELVAVEL.ReadClip
{
    /// <summary>
    /// Screen layout of the viewer window and its 8-bit palette.
    /// </summary>
    public static class ConstantClass
    {
        /// <summary>
        /// Image width in pixels: 384 (the 128 x 384 data), 504 for the large image.
        /// </summary>
        public static int XSizeImageScreen(bool large)
        {
            return large ? 504 : 384;
        }

        /// <summary>
        /// X of the image in the window; the colour scale sits 8 pixels left of it.
        /// </summary>
        public static int XUScineOff(bool large)
        {
            return large ? 8 : 128;
        }

        public static int XOffsetImage(bool large)
        {
            return XUScineOff(large);
        }

        /// <summary>
        /// Y of the image in the window.
        /// </summary>
        public static int YOffsetImage(bool large)
        {
            return 72;
        }

        public static int iXOffsetGrayScale(bool large)
        {
            return XUScineOff(large) - 8;
        }

        /// <summary>
        /// Entries 0 to 63 are a grey ramp (B, M and PW data shifted right by 2). Entries 64 to
        /// 127 are the colour-flow map: 64 + v / 2 for the 7-bit velocity v, so 64 to 95 go from
        /// slow to fast towards the probe (dark red to yellow) and 96 to 127 from fast to slow away
        /// from it (cyan to dark blue).
        /// </summary>
        public static readonly Color[] Color8Bits = BuildColor8Bits();

        private static Color[] BuildColor8Bits()
        {
            Color[] colors = new Color[128];
            for (int i = 0; i < 64; i++)
                colors[i] = Color.FromArgb(i * 255 / 63, i * 255 / 63, i * 255 / 63);
            for (int i = 0; i < 32; i++)
            {
                colors[64 + i] = Color.FromArgb(96 + i * 159 / 31, i * 8, 0);
                colors[96 + i] = Color.FromArgb(0, (31 - i) * 8, 255 - i * 159 / 31);
            }
            return colors;
        }

        /// <summary>
        /// B image area in bitmap pixels.
        /// </summary>
        public static Rectangle IMAGE_B_AREA
        {
            get { return ParametersFromUI.USImageBArea; }
        }

        /// <summary>
        /// PW strip in bitmap pixels: 128 rows from row 225.
        /// </summary>
        public static Rectangle IMAGE_PW_AREA
        {
            get { return ParametersFromUI.USImagePWClient; }
        }

        public static Rectangle US_IMAGE_PW_AREA
        {
            get { return ParametersFromUI.USImagePWClient; }
        }
    }
}
