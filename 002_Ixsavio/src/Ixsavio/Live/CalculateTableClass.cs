/*
 * Builds lookup tables that map each screen pixel to a pair of neighbouring beam lines and a
 * weight out of 256, and records the start and end point of each of the 127 beam lines for
 * drawing. UpdateScanConverter reallocates the shared tables. For cross-beam or linear probes it
 * fills them from the external converter's byte table. In every case it then calls ScanConverter,
 * which sets the display window and stores the geometry, and computes the tables through
 * ScanConverterCalc only in the other case. CfmConverterCalc uses that stored geometry to fill a
 * separate half-resolution pair of tables for a sub-box of lines. Arc, run through UpdateArcTable,
 * fills the per-line end points and visible range that GetLine and GetPointsTopBottomLineX read.
 * All results sit in public static arrays, so every caller sees one copy and each update
 * overwrites the previous one.
 */
using System;
using Ixsavio.Live;
using MELVAVEL.ReadClip;

namespace Ixsavio.Live
{
    /// <summary>
    /// Holds only static state and static methods; the constructor does nothing, so instances carry
    /// no data of their own.
    /// </summary>
    public class CalculateTableClass
    {
        /// <summary>
        /// Count of beam lines; every per-line array is sized by it, and the value itself is
        /// written into the pixel tables as the marker for a pixel that lies outside all lines.
        /// </summary>
        private const int NumberLines = 127;
        /// <summary>
        /// Bytes per data row: one per beam line, 128 lines for 127 line steps.
        /// </summary>
        public const int PRE = 128;

        /// <summary>
        /// Per-line start point (X0, Y0) and end point (X1, Y1) in screen pixels, indexed 0 to 126
        /// and written only by Arc.
        /// </summary>
        public static int[] iX0 = new int[NumberLines], iY0 = new int[NumberLines], iX1 = new int[NumberLines], iY1 = new int[NumberLines];
        /// <summary>
        /// First visible line and its mirror on the far side; Arc resets both before each
        /// computation, so stale values from an earlier probe do not survive.
        /// </summary>
        public static int iStartLinePosition = 0, iEndLinePosition = (NumberLines - 1);
        /// <summary>
        /// Set by ScanConverter: fltPixelValue is depth units per image row, and fltY0 is the
        /// number of rows between the sector apex and the top image row.
        /// </summary>
        private static float fltY0, fltPixelValue;
        /// <summary>
        /// Scratch per-line arrays reused by the calculators; their contents only mean something
        /// during the call that fills them.
        /// </summary>
        private static float[] fltSample = new float[NumberLines], fltRange = new float[NumberLines], fltTanTheta = new float[NumberLines];
        /// <summary>
        /// Fixed-point scratch arrays scaled by 4096 (12 fractional bits), used by the sector
        /// branch of ScanConverterCalc.
        /// </summary>
        private static int[] iShiftRange = new int[NumberLines], iShiftTanTheta = new int[NumberLines], iShiftSample = new int[NumberLines], iTable = new int[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage)];
        /// <summary>
        /// Pixel tables indexed [column, row]: x1 holds the lower of the two bracketing lines (127
        /// when none), and fp holds how far the pixel lies past that line toward the next, in
        /// 256ths.
        /// </summary>
        public static short[,] x1 = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384], fp = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
        /// <summary>
        /// Same layout for the colour sub-box, filled by CfmConverterCalc at half resolution and
        /// indexed from the box's own origin rather than from the screen.
        /// </summary>
        public static short[,] x1Cfm = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384], fpCfm = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];

        public CalculateTableClass()
        {
        }

        /// <summary>
        /// Sets the image window (written back through the ref bounds) and the scan geometry in
        /// stScan from the display mode and probe type, and, when bCalc is true, also builds x1 and
        /// fp through ScanConverterCalc.
        /// </summary>
        public static void ScanConverter(int iDepth, float fltAngle, float fltRadius, ref int iXStart, ref int iXEnd, ref int iYStart, ref int iYEnd, bool bDuplex, bool bUpDown, bool bBBmode, bool bBBSide, bool bLinear, bool bLeftRight, ref structScanConverter stScan, bool bCalc)
        {
            // Always zero here, so the single-view centre is exactly half the screen width.
            int iXOffset = 0;
            // With a 640-pixel width: iXOffsetA and iRadiusA are 320, iRadiusB is 160, and
            // iRadiusC is 160 for the left half or 480 for the right half.
            int iXOffsetA = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 2 + iXOffset;
            int iRadiusA = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 2;
            int iRadiusB = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 4;
            int iRadiusC;
            if (bBBSide == false)
                iRadiusC = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 4 + iXOffset;
            else
                iRadiusC = 3 * ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 4 + iXOffset;

            int iRadius = 0, iSwing = 0, iMaxNumberSample = 0;
            float fltXOffset;
            // Single view uses the full height and 384 sample rows; duplex keeps the full width
            // but only the top half of the height and 192 rows.
            if (bDuplex == false)
            {
                if (bBBmode == false)
                {
                    iXStart = 0;
                    iXEnd = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen;
                    iYStart = 0;
                    iYEnd = ConfigurationClass.CurrentConfig.stCommonLive.iYSizeImageScreen;
                    iRadius = iXOffsetA;
                    iSwing = iRadiusA;
                    fltXOffset = iRadius;
                }
                else
                {
                    iYStart = 0;
                    iYEnd = ConfigurationClass.CurrentConfig.stCommonLive.iYSizeImageScreen;
                    iRadius = iRadiusC;
                    iSwing = iRadiusB;
                    // The right half starts at the screen centre; either way the window is 2 *
                    // iSwing wide, so at 640 pixels it is 0 to 320 or 320 to 640.
                    if (bBBSide == false)
                    {
                        iXStart = 0;
                        fltXOffset = iRadius;
                    }
                    else
                    {
                        iXStart = iXOffsetA;
                        fltXOffset = iRadius;
                    }
                    iXEnd = iXStart + 2 * iSwing;
                }
                iMaxNumberSample = 384;
            }
            else
            {
                iXStart = 0;
                iXEnd = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen;
                iYStart = 0;
                iYEnd = ConfigurationClass.CurrentConfig.stCommonLive.iYSizeImageScreen / 2;
                iRadius = iXOffsetA;
                iSwing = iRadiusA;
                iMaxNumberSample = 192;

                fltXOffset = iRadius;
            }

            // The stored geometry is what CfmConverterCalc reads later, so this must run before
            // any colour-box calculation.
            stScan.bLinear = bLinear;
            stScan.bLeftRight = bLeftRight;
            stScan.bUpDown = bUpDown;
            stScan.iXEnd = iXEnd;
            stScan.iXStart = iXStart;
            stScan.iYEnd = iYEnd;
            stScan.iYStart = iYStart;
            stScan.iSwing = iSwing;
            if (bLinear == false)
            {
                // Angles go straight to Math.Cos and Math.Tan, so AngleGeo and Pitch are taken as
                // radians; Pitch is the angle step between adjacent lines.
                float fltHalfOfAngle = (float)(ConfigurationClass.stProbes.AngleGeo / 2);
                float fltIncTheta = (float)ConfigurationClass.stProbes.Pitch;

                // Height of the outer line ends below the apex; the image spans from there down to
                // depth plus radius on the centre line. Radius 40, half-angle 0.5 rad and depth
                // 100 give 35.1, a row size of (100 + 40 - 35.1) / 384 = 0.273, and fltY0 of about
                // 128.6 rows.
                float fltRadiusXY0 = (float)((float)fltRadius * (float)Math.Cos(fltHalfOfAngle));
                fltPixelValue = (iDepth + fltRadius - fltRadiusXY0) / iMaxNumberSample;
                fltY0 = fltRadiusXY0 / fltPixelValue;

                stScan.fltHalfOfAngle = fltHalfOfAngle;
                stScan.fltXOffset = fltXOffset;
                stScan.fltY0 = fltY0;
                stScan.fltIncTheta = fltIncTheta;
                stScan.fltStart = 0.0f;
                stScan.fltLinearStep = 0.0f;
                // When bCalc is false the tables have already come from the external converter, so
                // only the geometry is stored.
                if (bCalc == true)
                    ScanConverterCalc(stScan.fltStart, bLinear, fltHalfOfAngle, iYStart, iYEnd, fltY0, iXStart, iXEnd, iSwing, fltXOffset, fltIncTheta, stScan.fltLinearStep, bUpDown, bLeftRight);
            }
            else
            {
                // Linear probes have parallel lines, so the row size is depth over rows and the
                // line spacing in pixels is the pitch divided by that size.
                fltPixelValue = (float)iDepth / iMaxNumberSample;
                float fltLinearStep = ConfigurationClass.stProbes.Pitch / fltPixelValue;
                float fltStart = iRadius - ConfigurationClass.stProbes.RadiusImage / (2 * fltPixelValue);

                fltStart = iRadius - fltLinearStep * (63);
                stScan.fltHalfOfAngle = 0.0f;
                stScan.fltXOffset = fltXOffset;
                stScan.fltY0 = 0.0f;
                stScan.fltIncTheta = 0.0f;
                stScan.fltStart = fltStart;
                stScan.fltLinearStep = fltLinearStep;
                if (bCalc == true)
                    ScanConverterCalc(fltStart, bLinear, stScan.fltHalfOfAngle, iYStart, iYEnd, stScan.fltY0, iXStart, iXEnd, iSwing, fltXOffset, stScan.fltIncTheta, fltLinearStep, bUpDown, bLeftRight);
            }
            return;
        }

        ///////////////////
        // ARC FUNCTIONS //
        ///////////////////
        public static void Arc(int iDepth, byte bHighFreq, bool bDuplex, bool bUpDown, bool bBBmode, bool bBBSide, bool bLinear, ref double dblPixelValue, ref int iHeightPixelImage)
        {
            // Arc computes the start and end point of every beam line, clips sector rays at the
            // half-width, and returns the size of an image row and the row count through its ref
            // parameters.
            int iXOffset = 0;
            double dblXCenter, dblXCenter2, dblDepthPixel;
            double dblAngle, dblRadius, dblRadiusXY0;
            double dblXTmp;
            int iHeight;
            int[] iSwing = new int[NumberLines], iSpeedSoundScaled = new int[NumberLines];

            // Reset so the loops below can detect the first off-screen line by testing for zero.
            iStartLinePosition = 0;
            iEndLinePosition = (NumberLines - 1);
            if (bDuplex == false)
            {
                if (bBBmode == false)
                {
                    // dblXCenter is the half-width used as the horizontal clip limit, and
                    // dblXCenter2 is the x origin of the lines; in dual mode the origin moves to
                    // the centre of the left or right quarter.
                    dblXCenter = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 2.0);
                    dblXCenter2 = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 2.0) + iXOffset;
                }
                else
                {
                    if (bBBSide == false)
                        dblXCenter2 = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 4.0) + iXOffset;
                    else
                        dblXCenter2 = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 4.0) + ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / 2 + iXOffset;

                    dblXCenter = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 4.0);
                }
                // Row count: 384 for a single image, 192 for duplex.
                iHeight = 384;
            }
            else
            {
                dblXCenter = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 2.0);
                dblXCenter2 = ((ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen - 1) / 2.0) + iXOffset;
                iHeight = 192;
            }
            iHeightPixelImage = iHeight;

            if (bLinear == false)
            {
                dblAngle = (ConfigurationClass.stProbes.AngleGeo) / 2;
                dblRadiusXY0 = ConfigurationClass.stProbes.RadiusImage * Math.Cos(dblAngle); // Calcul de Y0
                // Same sector geometry as ScanConverter, but it uses the probe's RadiusImage in
                // double precision.
                dblPixelValue = (iDepth + ConfigurationClass.stProbes.RadiusImage - dblRadiusXY0) / iHeight;
            }
            else
            {
                dblAngle = 0.0;
                dblRadiusXY0 = 0.0;
                dblPixelValue = (double)iDepth / iHeight;
            }
            dblRadius = (dblRadiusXY0 / dblPixelValue);

            // Bottom of the image in rows, used as the far end of each sector ray.
            dblXTmp = iHeight;

            int iLineNumber = NumberLines;

            int iLineNumber0;
            int iLineNumber1;
            double dblA;
            double dblL;
            double dblSin = 0.0, dblCos = 0.0;
            double dblRadiusAngle = 0.0, dblRadiusX = 0.0, dblRadiusY = 0.0;
            double dblHeightAngle, dblHeightX;

            // Sets the pixel size relative to a speed-of-sound step, clamped to at least one step,
            // then scales it by 8192 for fixed point. Speed 1540 gives a step of 5.13e-5; a 0.273
            // row size becomes 2.73e-4, a ratio of 5.32, or about 43,580 after scaling.
            dblA = ConfigurationClass.stProbes.iSpeedOfSound * 2 / 60000000F;
            dblL = dblPixelValue * 0.001F;
            if (dblL < dblA) dblL = dblA;

            // Without the high-frequency flag the step is doubled, so the ratio halves and is
            // floored at 0.5 instead of 1.
            if (bHighFreq == 0x01)
                dblL = dblL / dblA;
            else
                dblL = dblL / (dblA * 2);
            dblL = dblL * 8192;
            double dblTmp;

            if (bLinear == true)
            {
                // Linear lines are vertical and spread RadiusImage wide over 126 gaps, so the
                // spacing is that width in pixels divided by 126.
                dblDepthPixel = (double)(ConfigurationClass.stProbes.RadiusImage / dblPixelValue);
                dblRadiusAngle = dblDepthPixel / (NumberLines - 1);
                iLineNumber0 = (iLineNumber - 1) / 2;
                iLineNumber1 = iLineNumber0;
                for (int iX = (iLineNumber / 2), iXmirror = 0; iXmirror <= iX; iXmirror++)
                {
                    iX0[iLineNumber0] = (int)(dblXCenter2 + (dblRadiusAngle * iXmirror) + 0.5);
                    iY0[iLineNumber0] = 0;
                    iX1[iLineNumber0] = iX0[iLineNumber0];
                    iY1[iLineNumber0] = iHeight;
                    iSwing[iLineNumber0] = 0;
                    iSpeedSoundScaled[iLineNumber0] = (int)(dblL + 0.5);

                    iX0[iLineNumber1] = (int)(dblXCenter2 - (dblRadiusAngle * iXmirror) + 0.5);
                    iY0[iLineNumber1] = iY0[iLineNumber0];
                    iX1[iLineNumber1] = iX0[iLineNumber1];
                    iY1[iLineNumber1] = iY1[iLineNumber0];
                    iSwing[iLineNumber1] = iSwing[iLineNumber0];
                    iSpeedSoundScaled[iLineNumber1] = iSpeedSoundScaled[iLineNumber0];
                    if (iX0[iLineNumber1] <= 0 && iStartLinePosition == 0)
                        iStartLinePosition = iLineNumber1 + 1;

                    iLineNumber0 += 1;
                    iLineNumber1 -= 1;
                }
            }
            else
            {
                // The apex sits above the image at y = -radiusXY0 / pixel size, and dblRadiusXX is
                // the probe radius in pixels, so each line starts on the probe arc.
                double dblXCenter0 = dblXCenter2;
                double dblYCenter = -(dblRadiusXY0 / dblPixelValue);
                double dblRadiusXX = (ConfigurationClass.stProbes.RadiusImage / dblPixelValue) + 0.5;

                iLineNumber0 = (iLineNumber - 1) / 2;
                iLineNumber1 = iLineNumber0;
                double dblRadiusXABS;
                for (int iX = (iLineNumber / 2), iXmirror = 0; iXmirror <= iX; iXmirror++)
                {
                    // Each pair of mirror lines sits iXmirror angle steps either side of the
                    // centre line.
                    dblAngle = (iXmirror * ConfigurationClass.stProbes.Pitch);
                    dblSin = Math.Sin(dblAngle);
                    dblCos = Math.Cos(dblAngle);
                    dblHeightAngle = dblRadiusXX * dblSin;
                    dblHeightX = dblRadiusXX * dblCos;
                    // The end point is the apex-to-bottom distance rotated by the line angle, so
                    // line ends lie on an arc that touches the bottom row only on the centre line.
                    dblRadiusX = (dblXTmp - dblYCenter) * dblSin;
                    dblRadiusY = (dblXTmp - dblYCenter) * dblCos;

                    // Scales the speed value by 1 / cos, so it grows as the line leans further
                    // from vertical.
                    dblTmp = dblL / dblCos;

                    // Test if pixel is outside max radius
                    // if trye replace output pixel to the max radius of active array beam.
                    dblRadiusXABS = Math.Abs(dblRadiusX);
                    // An end point beyond the half-width is slid back along its own ray to the
                    // clip limit: an excess of 20 pixels on a ray with |tan| = 0.5 lifts the end
                    // by 40 rows.
                    if (dblRadiusXABS > dblXCenter)
                    {
                        // correction pour point a l'exterieur
                        dblRadiusY = dblRadiusY - ((dblRadiusXABS - dblXCenter) / Math.Abs(dblSin / dblCos));
                        dblRadiusX = dblXCenter;
                    }

                    // Adding 0.5 before the int cast rounds positive coordinates to the nearest
                    // pixel; the mirror line reuses the same y values.
                    iX0[iLineNumber0] = (int)(dblXCenter0 + dblHeightAngle + 0.5);
                    iY0[iLineNumber0] = (int)(dblYCenter + dblHeightX + 0.5);
                    iX1[iLineNumber0] = (int)(dblXCenter0 + dblRadiusX + 0.5);
                    iY1[iLineNumber0] = (int)(dblYCenter + dblRadiusY + 0.5);
                    iSwing[iLineNumber0] = 0;
                    iSpeedSoundScaled[iLineNumber0] = (int)(dblTmp + 0.5);

                    iX0[iLineNumber1] = (int)(dblXCenter0 - dblHeightAngle + 0.5);
                    iY0[iLineNumber1] = iY0[iLineNumber0];
                    iX1[iLineNumber1] = (int)(dblXCenter0 - dblRadiusX + 0.5);
                    iY1[iLineNumber1] = iY1[iLineNumber0];
                    iSwing[iLineNumber1] = iSwing[iLineNumber0];
                    iSpeedSoundScaled[iLineNumber1] = iSpeedSoundScaled[iLineNumber0];
                    if (iX0[iLineNumber1] <= 0 && iStartLinePosition == 0)
                        iStartLinePosition = iLineNumber1 + 1;

                    iLineNumber0 += 1;
                    iLineNumber1 -= 1;
                }
            }

            // The visible range is symmetric, so the last visible line mirrors the first.
            iEndLinePosition = (NumberLines - 1) - iStartLinePosition;
        }

        private static void ScanConverterCalc(float fltStart, bool bLinear, float fltHalfOfAngle, int iYStart, int iYEnd, float fltY0, int iXStart, int iXEnd, int iSwing, float fltXOffset, float fltIncTheta, float fltLinearStep, bool bUpDown, bool bLeftRight)
        {
            int iYSample, iXM, iXP;
            int iValue1, iValue1Tmp;
            float fltTheta, fltIter;
            int iLineNumber, iLineNumberP, iIndexShift;
            float fltSampleT = fltStart;

            x1.Initialize();
            fp.Initialize();
            // A fresh zeroed array each call, so nothing carries over from earlier calls.
            iTable = new int[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage)];
            if (bLinear == false)
            {
                fltTheta = -fltHalfOfAngle;

                for (iLineNumber = 0; iLineNumber < 64; iLineNumber++)
                {
                    // Tangent of each left-half line angle, starting from the left edge of the
                    // sector, stored as 12-bit fixed point.
                    iShiftTanTheta[iLineNumber] = (int)(Math.Tan(fltTheta) * 4096);
                    fltTheta += fltIncTheta;
                }

                // iY0 here is a local row count from the apex to the window's first row; iX0 is
                // the centre column where the left half ends.
                int iY0 = (int)(iYStart + fltY0);
                int iX0 = iXStart + iSwing;
                int iOffset = (int)(fltXOffset * 4096); // position 1 over 1
                int iDistanceBetweenXandXM = (iSwing) * 2;

                // iShiftSample holds each line's x position at the current row in 4096ths, and
                // iShiftRange the gap from each line to the next, which the weight divides by.
                iShiftSample[0] = iY0 * iShiftTanTheta[0] + iOffset;
                for (iLineNumber = 1; iLineNumber < 64; iLineNumber++)
                {
                    iShiftSample[iLineNumber] = iY0 * iShiftTanTheta[iLineNumber] + iOffset;
                    iShiftRange[iLineNumber - 1] = (iShiftSample[iLineNumber] - iShiftSample[iLineNumber - 1]);
                }

                for (iYSample = iYStart; iYSample < iYEnd; iYSample++)
                {
                    iXM = (iXStart + iDistanceBetweenXandXM - 1);
                    iXP = iXStart;
                    while (((iXP << 12) < iShiftSample[0]) && iXP < iX0)
                    {
                        fp[iXP, iYSample] = 0;
                        x1[iXP, iYSample] = NumberLines;

                        fp[iXM, iYSample] = 0;
                        x1[iXM, iYSample] = NumberLines;

                        iXP += 1;
                        iXM -= 1;
                    }

                    iLineNumber = 0;
                    // Columns only increase along a row, so the line search resumes from the
                    // previous line instead of restarting at zero.
                    while (iXP < iX0)
                    {
                        iValue1Tmp = (iXP << 12);
                        for (; iValue1Tmp >= iShiftSample[iLineNumber + 1]; iLineNumber++)
                        {
                        }

                        // Weight in 256ths: a column a quarter of the way from a line to the next
                        // gets 64.
                        fp[iXP, iYSample] = (short)(((iValue1Tmp - iShiftSample[iLineNumber]) * 256) / iShiftRange[iLineNumber]);
                        x1[iXP, iYSample] = (short)(iLineNumber);

                        fp[iXM, iYSample] = (short)(256 - fp[iXP, iYSample]);
                        x1[iXM, iYSample] = (short)(-iLineNumber + (NumberLines - 2));

                        iXP += 1;
                        iXM -= 1;
                    }
                    // Moving down one row adds each line's tangent to its x, keeping the positions
                    // incremental rather than recomputed from the apex.
                    iShiftSample[0] += iShiftTanTheta[0];
                    for (iLineNumber = 1; iLineNumber < 64; iLineNumber++)
                    {
                        iShiftSample[iLineNumber] += iShiftTanTheta[iLineNumber];
                        iShiftRange[iLineNumber - 1] = (iShiftSample[iLineNumber] - iShiftSample[iLineNumber - 1]);
                    }
                }
            }
            else
            {
                // Lines with negative x are set to -1 and counted, so the column search below
                // starts at the first line on screen.
                iLineNumberP = 0;
                for (iXP = 0; iXP < ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage); iXP++)
                    iTable[iXP] = 0;

                for (iLineNumber = 0; iLineNumber < NumberLines; iLineNumber++)
                {
                    if (fltSampleT >= 0)
                        fltSample[iLineNumber] = fltSampleT;
                    else
                    {
                        fltSample[iLineNumber] = -1;
                        iLineNumberP += 1;
                    }
                    fltSampleT += fltLinearStep;
                }

                // Only the left half of the window is searched, against beam lines up to 64, and
                // each result is mirrored about fltXOffset.
                iXP = iXStart;
                for (; iXP < (iXStart + iSwing); iXP++)
                {
                    iValue1 = 0;
                    iIndexShift = NumberLines;
                    for (iLineNumber = iLineNumberP; iLineNumber <= 63; iLineNumber += 1)
                    {
                        if (fltSample[iLineNumber] <= iXP && fltSample[iLineNumber + 1] > iXP)
                        {
                            fltIter = (float)(iXP - fltSample[iLineNumber]) / (fltSample[iLineNumber + 1] - fltSample[iLineNumber]);
                            iValue1 = (int)(fltIter * 256);
                            iIndexShift = iLineNumber;
                            break;
                        }
                    }
                    // Linear lines are vertical, so a column's line and weight do not depend on
                    // the row; row 0 is computed once and copied to the rows below.
                    fp[iXP, 0] = (short)iValue1;
                    x1[iXP, 0] = (short)iIndexShift;

                    // Mirror column about the centre: xm = 2 * offset - 1 - xp, so with offset 320
                    // column 0 maps to 639.
                    iXM = (int)(-iXP + 2 * fltXOffset - 1);
                    // A column outside every line keeps the marker and zero weight on its mirror
                    // too.
                    if (iIndexShift == NumberLines)
                    {
                        fp[iXM, 0] = 0;
                        x1[iXM, 0] = (short)iIndexShift;
                    }
                    else
                    {
                        fp[iXM, 0] = (short)(256 - iValue1);
                        x1[iXM, 0] = (short)(-iIndexShift + (NumberLines - 2));
                    }
                }

                iIndexShift = 1;
                for (iYSample = iYStart + 1; iYSample < iYEnd; iYSample++)
                {
                    for (iXP = iXStart; iXP < (iXStart + iSwing * 2); iXP++)
                    {
                        fp[iXP, iIndexShift] = fp[iXP, 0];
                        x1[iXP, iIndexShift] = x1[iXP, 0];
                    }
                    iIndexShift++;
                }
            }

            // Full-size scratch copies, because flipping in place would overwrite source cells
            // before they are read.
            short[,] x1Tmp = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
            short[,] fpTmp = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];

            // Vertical flip reverses the rows within the window only; cells outside the window
            // keep their values.
            if (bUpDown == true)
            {
                int iYSampleM = iYEnd - 1; ;
                // up and down
                for (iYSample = iYStart; iYSample < iYEnd; iYSample++)
                {
                    for (iXP = iXStart; iXP < iXEnd; iXP++)
                    {
                        x1Tmp[iXP, iYSample] = x1[iXP, iYSampleM];
                        fpTmp[iXP, iYSample] = fp[iXP, iYSampleM];
                    }
                    iYSampleM -= 1;
                }
                for (iYSample = iYStart; iYSample < iYEnd; iYSample++)
                {
                    for (iXP = iXStart; iXP < iXEnd; iXP++)
                    {
                        x1[iXP, iYSample] = x1Tmp[iXP, iYSample];
                        fp[iXP, iYSample] = fpTmp[iXP, iYSample];
                    }
                }
            }
            // Horizontal flip reverses the columns within the window; the stored line indexes move
            // with the pixels without being renumbered.
            if (bLeftRight == true)
            {
                iXM = iXEnd;
                for (iYSample = iYStart; iYSample < iYEnd; iYSample++)
                {
                    for (iXP = iXStart, iXM = (iXEnd - 1); iXP < iXEnd; iXP++, iXM--)
                    {
                        x1Tmp[iXP, iYSample] = x1[iXM, iYSample];
                        fpTmp[iXP, iYSample] = fp[iXM, iYSample];
                    }
                }
                for (iYSample = iYStart; iYSample < iYEnd; iYSample++)
                {
                    for (iXP = iXStart; iXP < iXEnd; iXP++)
                    {
                        x1[iXP, iYSample] = x1Tmp[iXP, iYSample];
                        fp[iXP, iYSample] = fpTmp[iXP, iYSample];
                    }
                }
            }
        }


        /// <summary>
        /// Builds half-resolution tables for a colour box spanning lines iBoxLinePosition to
        /// iBoxLinePosition + iBoxNbOfLines - 1, using every second line, row and column; x1Cfm
        /// holds the pair index counted from the box's first line, and a pixel with no bracketing
        /// pair gets 0 for both values.
        /// </summary>
        public static void CfmConverterCalc(bool bLinear, structCfmConverter stCfm, structScanConverter stScan)
        {
            int iYP, iXSample, iYSample, iXM;
            int iValue1;
            float fltTheta;
            int iLineNumber, iLineNumberP, iIndexShift, iIndexShiftP;
            float fltValue1Tmp;

            float fltSampleT = stCfm.fltCfmStart;
            int iCfmLineP = stCfm.iBoxLinePosition;
            // The last line of the box, inclusive.
            int iCfmLineM = stCfm.iBoxLinePosition + stCfm.iBoxNbOfLines - 1;

            if (bLinear == false)
            {
                // Lines outside the box stay at -1 so they never bracket a pixel.
                for (iIndexShift = 0; iIndexShift < NumberLines; iIndexShift++)
                    fltSample[iIndexShift] = -1;

                fltTheta = -stScan.fltHalfOfAngle;

                for (iIndexShift = 0; iIndexShift < NumberLines; iIndexShift++)
                {
                    // Floating-point tangents for all 127 lines, using the angle origin and step
                    // that ScanConverter stored.
                    fltTanTheta[iIndexShift] = (float)Math.Tan(fltTheta);
                    fltTheta += stScan.fltIncTheta;
                }
                // Calculate Sample per Line power of two
                iYP = 0;
                for (iYSample = stCfm.iCfmYStart; iYSample < stCfm.iCfmYEnd; iYSample += 2)
                {
                    for (iLineNumber = iCfmLineP; iLineNumber <= iCfmLineM; iLineNumber += 2)
                    {
                        // Each box line's x at this row, measured from the apex through
                        // stCfm.fltY0 and centred on the stored x offset.
                        fltSample[iLineNumber] = (iYSample + stCfm.fltY0) * fltTanTheta[iLineNumber] + stScan.fltXOffset;
                    }
                    iXM = 0;
                    for (iXSample = stCfm.iCfmXStart; iXSample < stCfm.iCfmXEnd; iXSample += 2)
                    {
                        iLineNumberP = 0;
                        iValue1 = 0;
                        iIndexShift = 0;
                        for (iLineNumber = iCfmLineP; iLineNumber + 2 <= iCfmLineM; iLineNumber += 2)
                        {
                            // The test reads line iLineNumber + 2, so the pair stops at the box's
                            // last line and never reads past the box.
                            if (fltSample[iLineNumber] <= iXSample && fltSample[iLineNumber + 2] > iXSample)
                            {
                                fltValue1Tmp = (iXSample - fltSample[iLineNumber]) / (fltSample[iLineNumber + 2] - fltSample[iLineNumber]);
                                iValue1 = (int)(fltValue1Tmp * 256);
                                iLineNumberP = iIndexShift;
                                break;
                            }
                            iIndexShift += 1;
                        }
                        // Output columns and rows count from 0 at the box corner, one per two
                        // screen pixels.
                        fpCfm[iXM, iYP] = (short)iValue1;
                        x1Cfm[iXM, iYP] = (short)iLineNumberP;

                        iXM += 1;
                    }
                    iYP += 1;
                }
            }
            else
            {
                for (iIndexShift = 0; iIndexShift < NumberLines; iIndexShift++)
                    fltSample[iIndexShift] = -1;

                for (iXM = 0; iXM < ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage); iXM++)
                    iTable[iXM] = 0;

                // Moves the start to the box's first line so each box line gets start + n * step.
                fltSampleT += iCfmLineP * stScan.fltLinearStep;
                for (iLineNumber = iCfmLineP; iLineNumber <= iCfmLineM; iLineNumber += 1)
                {
                    fltSample[iLineNumber] = fltSampleT;
                    fltSampleT += stScan.fltLinearStep;
                }

                // Calculate Sample per Line power of two
                iIndexShiftP = 0;
                iYP = 0;
                for (iYSample = stCfm.iCfmYStart; iYSample < stCfm.iCfmYEnd; iYSample += 2)
                {
                    // Steering slants the lines: row pair k shifts every line by 2k *
                    // tan(steering), so with tan 0.25 the fifth row pair is shifted 2 pixels.
                    float fltDelta = iIndexShiftP * (float)Math.Tan(stCfm.fltSteering);
                    iIndexShiftP += 2;
                    iXM = 0;
                    for (iXSample = stCfm.iCfmXStart; iXSample < stCfm.iCfmXEnd; iXSample += 2)
                    {
                        iLineNumberP = 0;
                        iValue1 = 0;
                        iIndexShift = 0;
                        for (iLineNumber = iCfmLineP; iLineNumber + 2 <= iCfmLineM; iLineNumber += 2)
                        {
                            if (fltSample[iLineNumber] + fltDelta <= iXSample && fltSample[iLineNumber + 2] + fltDelta > iXSample)
                            {
                                // The shift is the same for both lines, so the gap in the divisor
                                // uses the unshifted positions.
                                fltValue1Tmp = (iXSample - (fltSample[iLineNumber] + fltDelta)) / (fltSample[iLineNumber + 2] - fltSample[iLineNumber]);
                                iValue1 = (int)(fltValue1Tmp * 256);
                                iLineNumberP = iIndexShift;
                                break;
                            }
                            iIndexShift += 1;
                        }
                        fpCfm[iXM, iYP] = (short)iValue1;
                        x1Cfm[iXM, iYP] = (short)iLineNumberP;
                        iXM += 1;
                    }
                    iYP += 1;
                }
            }
        }

        /// <summary>
        /// Reallocates all four tables as zeroed arrays before refilling them, so cells outside the
        /// new window read as 0.
        /// </summary>
        public static void UpdateScanConverter(bool bDuplex)
        {
            x1 = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
            fp = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
            x1Cfm = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
            fpCfm = new short[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];

            bool bCalc = true;
            // Must be stored before ComputeScanConverter, which reads the duplex flag from the
            // configuration to choose how many rows to fill.
            ConfigurationClass.CurrentConfig.stCommonLive.bDuplex = bDuplex;
            if (ConfigurationClass.CrossBeam == true || ConfigurationClass.stProbes.bLinear == true)
            {
                bCalc = false;
                // Fills x1 and fp from the converter first; ScanConverter then runs with bCalc
                // false, setting only the window and geometry and leaving these tables alone.
                ComputeScanConverter(ConfigurationClass.CurrentConfig, ref ConfigurationClass.stProbes);
            }
            // The window bounds and stScanConverter are passed by ref, so the configuration
            // receives the new window directly; the dual flag feeds ScanConverter's bBBmode
            // argument.
            ScanConverter(ConfigurationClass.CurrentConfig.stCommonLive.iDepth, ConfigurationClass.stProbes.AngleGeo,
                ConfigurationClass.stProbes.RadiusImage, ref ConfigurationClass.CurrentConfig.stCommonLive.iXStart,
                ref ConfigurationClass.CurrentConfig.stCommonLive.iXEnd,
                ref ConfigurationClass.CurrentConfig.stCommonLive.iYStart,
                ref ConfigurationClass.CurrentConfig.stCommonLive.iYEnd, bDuplex,
                ConfigurationClass.CurrentConfig.stBLive.bUpDown,
                ConfigurationClass.CurrentConfig.stBLive.bDual,
                ConfigurationClass.CurrentConfig.stBLive.bBBSide,
                ConfigurationClass.stProbes.bLinear,
                ConfigurationClass.CurrentConfig.stBLive.bLeftRight,
                ref ConfigurationClass.stScanConverter, bCalc);
        }
        /// <summary>
        /// Asks the converter to set up from the preset and probe, then copies its byte table into
        /// x1 and fp; a failed setup only shows a message, and the copy still runs.
        /// </summary>
        private static void ComputeScanConverter(PresetDataClass config, ref structProbes probe)
        {
            bool success = MELVAVEL.ReadClip.Converter.SetConverterParameter(config, ref probe);
            if (success == false)
            {
                System.Windows.Forms.MessageBox.Show("Scan converter error", "Exago clip Reader",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }

            try
            {
                byte[] ScanLut = MELVAVEL.ReadClip.Converter.aiLutScan;
                // One table entry per pixel; dual mode fills one half of the width (the right half
                // when bBBSide is set), and duplex fills only the top half of the rows.
                int WidthLUT = x1.GetLength(0);
                int HeightLUT = x1.GetLength(1);

                int offsety = 0;
                if (config.stBLive.bDual)
                {
                    WidthLUT /= 2;
                    if (config.stBLive.bBBSide)
                    {
                        offsety = WidthLUT;
                    }
                }
                else if (config.stCommonLive.bDuplex)
                {
                    HeightLUT /= 2;
                }

                // The byte table is read row by row, four bytes per pixel, so it must hold at
                // least width * height * 4 bytes.
                int id = 0;
                for (int j = 0; j < HeightLUT; j += 1)
                {
                    for (int i = 0; i < WidthLUT; i += 1)
                    {
                        int index = i + offsety;
                        // Each field is a little-endian 16-bit value: bytes 0x05 and 0x01 give 5 +
                        // 256 = 261.
                        int lutX1 = ScanLut[id + 0] + ScanLut[id + 1] * 256;
                        int lutFp = ScanLut[id + 2] + ScanLut[id + 3] * 256;
                        if (lutX1 == 127)  // x1 == 127 is not accepted, so fp must be 0 in this case
                        {
                            lutFp = 0;
                        }

                        CalculateTableClass.x1[index, j] = (short)lutX1;
                        CalculateTableClass.fp[index, j] = (short)lutFp;
                        id += 4;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Internal error in ComputeScanConverter :" + ex.Message, "Exago Read Clip",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Selects the high-frequency flag for the current frequency number and writes the row size
        /// and row count that Arc returns back into the configuration.
        /// </summary>
        public static void UpdateArcTable(bool bDuplex)
        {
            Arc(ConfigurationClass.CurrentConfig.stCommonLive.iDepth,
                ConfigurationClass.stProbes.abytHighFrequency[ConfigurationClass.CurrentConfig.stBLive.bytFrequencyNumber],
                bDuplex,
                ConfigurationClass.CurrentConfig.stBLive.bUpDown,
                ConfigurationClass.CurrentConfig.stBLive.bDual,
                ConfigurationClass.CurrentConfig.stBLive.bBBSide,
                ConfigurationClass.stProbes.bLinear,
                ref ConfigurationClass.CurrentConfig.stCommonLive.dblPixelValue,
                ref ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE);
        }

        /// <summary>
        /// No range check: iLinePosition must be 0 to 126, and the values are only valid after Arc
        /// has run.
        /// </summary>
        public static void GetLine(int iLinePosition, ref int iX00, ref int iY00, ref int iX10, ref int iY10)
        {
            iX00 = CalculateTableClass.iX0[iLinePosition];
            iY00 = CalculateTableClass.iY0[iLinePosition];
            iX10 = CalculateTableClass.iX1[iLinePosition];
            iY10 = CalculateTableClass.iY1[iLinePosition];
        }

        /// <summary>
        /// Returns the top and bottom screen points of one beam line for drawing a marker over the
        /// image.
        /// </summary>
        public static void GetPointsTopBottomLineX(int iLineX, ref System.Drawing.Point ptTop, ref System.Drawing.Point ptBottom)
        {
            int iX00 = 0, iY00 = 0, iX10 = 0, iY10 = 0;
            short iSteering = 0;

            // Find Point on top and bottom from Pos line
            GetLine(iLineX, ref iX00, ref iY00, ref iX10, ref iY10);

            // Steering Correction for middle position.
            if (ConfigurationClass.stProbes.bLinear)
            {
                // Steering is in degrees, and the factor converts it to radians; the bottom point
                // moves sideways by the line height times the tangent, so 10 degrees over 384 rows
                // moves it 68 pixels.
                iSteering = ConfigurationClass.CurrentConfig.stCommonLive.Steering;
                iX10 = (int)(0.5 + iX10 + (iY10 - iY00) * Math.Tan(iSteering * 0.017453293F));
            }

            // Find second point with steering correction
            ptTop = new System.Drawing.Point(iX00, iY00);
            ptBottom = new System.Drawing.Point(iX10, iY10);
        }

        /// <summary>
        /// Expresses the line as x = dblPente * y + dblConstante, with x as a function of y so that
        /// vertical lines have a finite slope.
        /// </summary>
        public static void CalculateLineEquation(System.Drawing.Point pt1, System.Drawing.Point pt2, ref double dblPente, ref double dblConstante)
        {
            dblPente = 0;
            // When both points share a Y value the slope stays 0, so the result is x = pt2.X.
            if (pt1.Y - pt2.Y != 0)
                dblPente = (pt1.X - pt2.X) / (double)(pt1.Y - pt2.Y);

            // Example: points (10, 0) and (30, 100) give a slope of (10 - 30) / (0 - 100) = 0.2
            // and a constant of 30 - 0.2 * 100 = 10.
            dblConstante = pt2.X - dblPente * pt2.Y;
        }
    }
}
