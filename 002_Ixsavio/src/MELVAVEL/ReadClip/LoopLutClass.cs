/*
 * Converts raw ultrasound line data into 8-bit indexed Bitmap pixels. It uses the global
 * configuration, the CalculateTableClass lookup tables and Converter.aiLutScan. The public LoopLUT
 * chooses one of four paths according to zoom and cross-beam mode. The unzoomed paths write
 * straight into the locked bitmap. The zoomed paths first fill a Shade array, and ZoomIt then
 * resamples it with 8.8 fixed-point interpolation. CFMLoopLUT decodes colour-flow bytes into a
 * static table at half resolution and draws each valid cell as a 2x2 block. The static rect sets
 * the locked area; the unzoomed paths lock with it without setting it, so InitRectBMP or a zoom or
 * CFM call must run first.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Melvavel.Filtering2D;

using Ixsavio.Live;

//#############################################################################################
namespace MELVAVEL.ReadClip {
    /// <summary>
    /// Summary description for LoopLutClass.
    /// </summary>
    class LoopLutClass {
        //#############################################################################
        //#############################################################################
        //  METHODS
        //#############################################################################
        //#############################################################################

        public LoopLutClass() {
        }

        //###########################################################################################################
        // Method:
        // 
        //###########################################################################################################
        public static void LoopLUT(ref Bitmap bmpDest, byte[] abytRaw) {
            // A zoom is active only when iZoomActive equals exactly 1. Every path gets the same
            // drawing bounds from CurrentConfig.stCommonLive.
            if (ConfigurationClass.stZoom.iZoomActive == 1) {
                if (ConfigurationClass.CrossBeam)
                    LoopLUTCrossBeamZoom(ref bmpDest, abytRaw, ConfigurationClass.CurrentConfig.stCommonLive.iXStart, ConfigurationClass.CurrentConfig.stCommonLive.iXEnd, ConfigurationClass.CurrentConfig.stCommonLive.iYStart, ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
                else
                    LoopLUTZoom(ref bmpDest, abytRaw, ConfigurationClass.CurrentConfig.stCommonLive.iXStart, ConfigurationClass.CurrentConfig.stCommonLive.iXEnd, ConfigurationClass.CurrentConfig.stCommonLive.iYStart, ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
            }
            else {
                if (ConfigurationClass.CrossBeam)
                    LoopCrossBeamLUT(ref bmpDest, abytRaw, ConfigurationClass.CurrentConfig.stCommonLive.iXStart, ConfigurationClass.CurrentConfig.stCommonLive.iXEnd, ConfigurationClass.CurrentConfig.stCommonLive.iYStart, ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
                else
                    LoopLUT(ref bmpDest, abytRaw, ConfigurationClass.CurrentConfig.stCommonLive.iXStart, ConfigurationClass.CurrentConfig.stCommonLive.iXEnd, ConfigurationClass.CurrentConfig.stCommonLive.iYStart, ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
            }
        }

        //-----------------------------------------------------------------------------
        // Method: BuildChessboard
        // 
        //-----------------------------------------------------------------------------
        private static void BuildChessboard(byte[] data, int width, int height, bool stripe) {
            int i, j;
            byte col1 = 0;
            byte col2 = col1;
            // Fills the buffer in 4x4 blocks, so indices stay within each row and the buffer only
            // when width and height are multiples of 4.
            for (j = 0; j < height; j += 4) {
                for (i = 0; i < width; i += 4) {
                    for (int ii = 0; ii < 4; ii++) {
                        for (int jj = 0; jj < 4; jj++) {
                            data[i + ii + (j + jj) * width] = col2;
                        }
                    }
                    // Blocks alternate along a band between 0 and 127+i, and the byte cast wraps:
                    // i=4 gives 131, i=132 gives 3.
                    col2 = (col2 == 0) ? (byte)(127 + i) : (byte)0;
                }
                // With stripe set, every band starts with 0, so the bands repeat and form vertical
                // stripes. Without it, the starting colour flips between bands and gives a
                // chessboard.
                if (!stripe)
                    col1 = (col1 == 0) ? (byte)127 : (byte)0;
                col2 = col1;
            }
            // Add a black border on the right of the image
            for (j = 0; j < height; j++) {
                // Sets the last pixel of each row to 0.
                data[(j + 1) * width - 1] = 0;
            }
        }

        //-----------------------------------------------------------------------------
        // Method: InitRectBMP
        // 
        //-----------------------------------------------------------------------------
        public static void InitRectBMP() {
            // Sets the shared lock rectangle: screen-image width by 385 rows.
            rect = new Rectangle(0, 0, ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 385);
        }

        //-----------------------------------------------------------------------------
        // Method: ClampToImage
        // 
        //-----------------------------------------------------------------------------
        private static void ClampToImage(ref int start, ref int end, int limit) {
            // Afterwards 0 <= start <= limit and start <= end <= limit. For example, start=-5,
            // end=900 and limit=640 become 0 and 640. An inverted range becomes empty.
            if (start < 0) start = 0;
            if (start > limit) start = limit;
            if (end > limit) end = limit;
            if (end < start) end = start;
        }

        //-----------------------------------------------------------------------------
        // Method: PutCfmPixel
        // 
        //-----------------------------------------------------------------------------
        unsafe private static void PutCfmPixel(byte* p, byte* pBase, byte* pEnd, byte value) {
            // Writes only when p falls inside [pBase, pEnd), so drawing outside the locked bitmap
            // is skipped.
            if (p >= pBase && p < pEnd)
                *p = value;
        }

        //-----------------------------------------------------------------------------
        // Method: LoopLUT
        // 
        //-----------------------------------------------------------------------------
        unsafe private static void LoopLUT(ref Bitmap bmpDest, byte[] abytRaw, int iXstart, int iXend, int iYstart, int iYend) {
            int i, j;
            byte byteF, byteF2, byteftmp;
            short intXL, intfp;

            BitmapData bmpDestData = bmpDest.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            // Clamping to the locked bitmap keeps the pointer writes below inside the buffer.
            ClampToImage(ref iXstart, ref iXend, bmpDestData.Width);
            ClampToImage(ref iYstart, ref iYend, bmpDestData.Height);

            // Mode M or 2D : Note that PRE is 1 byte longer than XSizeImageScreen() ( 128 versus 127 )
            // No zoom apply...
            for (j = iYstart; j < iYend; j++) {
                byte* ptr1 = (byte*)bmpDestData.Scan0;
                // Each row starts from Scan0 and uses Stride, not the image width, because locked
                // rows can be padded.
                ptr1 += j * bmpDestData.Stride + iXstart;
                for (i = iXstart; i < iXend; i++) {
                    // x1 gives the integer source sample and fp gives a fraction out of 256 for
                    // this screen pixel. Source row j starts at j*PRE in the raw buffer.
                    intXL = CalculateTableClass.x1[i, j];
                    intfp = CalculateTableClass.fp[i, j];
                    byteF = abytRaw[intXL + j * CalculateTableClass.PRE];
                    byteF2 = abytRaw[intXL + 1 + j * CalculateTableClass.PRE];
                    // The >>10 scales the interpolated sample down by 4. For example, F=200,
                    // F2=100 and fp=64 give (192*200+64*100)>>10 = 44800>>10 = 43.
                    byteftmp = (byte)(((256 - intfp) * byteF + intfp * byteF2) >> 10);
                    *ptr1 = byteftmp;
                    ptr1++;
                }
            }

            // Filter 1x then blur image
            int iBlur = ConfigurationClass.GetLissage2D();
            if (iBlur > 0) {
                Size size = new Size(iXend - iXstart, iYend - iYstart);
                // The filter works in place on the same sub-rectangle, passing the same pointer as
                // source and destination with the bitmap stride.
                System.IntPtr startPtr = (System.IntPtr)((byte*)bmpDestData.Scan0 + iYstart * bmpDestData.Stride + iXstart);
                Filtering2D.Filter2DImage(startPtr, startPtr, size, bmpDestData.Stride, (uint)iBlur);
            }
            bmpDest.UnlockBits(bmpDestData);
        }

        //-----------------------------------------------------------------------------
        // Method: LoopCrossBeamLUT
        // 
        //-----------------------------------------------------------------------------
        unsafe private static void LoopCrossBeamLUT(ref Bitmap bmpDest, byte[] data, int iXstart, int iXend, int iYstart, int iYend) {
            int index = 0;
            byte i;
            byte[] aiLut = Converter.aiLutScan;

            BitmapData bmpDestData = bmpDest.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            ClampToImage(ref iXstart, ref iXend, bmpDestData.Width);
            ClampToImage(ref iYstart, ref iYend, bmpDestData.Height);
            // index is not reset per row, so aiLut must hold four bytes for every pixel of the
            // clamped area, in row order.
            for (int j = iYstart; j < iYend; j++) {
                byte* ptr1 = (byte*)bmpDestData.Scan0;
                ptr1 += j * bmpDestData.Stride + iXstart;
                for (int i2 = iXstart; i2 < iXend; i2++) {
                    // Each entry is a left offset, a left fraction, a right offset and a right
                    // fraction. Raw rows are 256 bytes, and neighbouring samples of one beam are 2
                    // bytes apart.
                    int f = aiLut[index + 1];
                    int b = data[j * 128 * 2 + aiLut[index]];
                    int b2 = data[j * 128 * 2 + aiLut[index] + 2];
                    // The beam is b*256 plus (b2-b)*f. For example, b=100, b2=120 and f=128 give
                    // 25600+2560 = 28160.
                    int iLeftBeam = ((b2 - b) * f + (b << 8));

                    f = aiLut[index + 3];
                    b = data[j * 128 * 2 + aiLut[index + 2]];
                    b2 = data[j * 128 * 2 + aiLut[index + 2] + 2];
                    int iRightBeam = ((b2 - b) * f + (b << 8));

                    // An offset equal to a sentinel marks that beam as black, so only the other
                    // beam is used (>>10). When both beams are present they are summed and shifted
                    // by 11, which averages them at the same quarter scale.
                    if (aiLut[index] == CROSSBEAM_LEFT_BLACK)
                        i = (byte)(iRightBeam >> (8 + 2));
                    else if (aiLut[index + 2] == CROSSBEAM_RIGHT_BLACK)
                        i = (byte)(iLeftBeam >> (8 + 2));
                    else
                        i = (byte)((iRightBeam + iLeftBeam) >> (8 + 3));

                    *ptr1 = i;
                    ptr1++;
                    index += 4;
                }
            }
            bmpDest.UnlockBits(bmpDestData);
        }

        //-----------------------------------------------------------------------------
        // Method: LoopLUTCrossBeamZoom
        // 
        //-----------------------------------------------------------------------------
        private static void LoopLUTCrossBeamZoom(ref Bitmap bmpDest, byte[] data, int iXstart, int iXend, int iYstart, int iYend) {
            int index = 0;
            byte[] aiLut = Converter.aiLutScan;
            // Shade is indexed [x, y] and holds 384 rows. ZoomIt reads from it with the zoom
            // offsets.
            byte[,] Shade = new byte[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];


            // These bounds are not clamped here, and index runs on across rows as in
            // LoopCrossBeamLUT.
            for (int j = iYstart; j < iYend; j++) {
                for (int i = iXstart; i < iXend; i++) {
                    int f = aiLut[index + 1];
                    int b = data[j * 128 * 2 + aiLut[index]];
                    int b2 = data[j * 128 * 2 + aiLut[index] + 2];
                    int iLeftBeam = ((b2 - b) * f + (b << 8));

                    f = aiLut[index + 3];
                    b = data[j * 128 * 2 + aiLut[index + 2]];
                    b2 = data[j * 128 * 2 + aiLut[index + 2] + 2];
                    int iRightBeam = ((b2 - b) * f + (b << 8));

                    if (aiLut[index] == CROSSBEAM_LEFT_BLACK)
                        Shade[i, j] = (byte)(iRightBeam >> 10);
                    else if (aiLut[index + 2] == CROSSBEAM_RIGHT_BLACK)
                        Shade[i, j] = (byte)(iLeftBeam >> 10);
                    else
                        Shade[i, j] = (byte)((iLeftBeam + iRightBeam) >> 11);

                    index += 4;
                }
            }
            // The pixel values only scale the source down by 4. ZoomIt then places and resamples
            // them.
            ZoomIt(ref bmpDest, Shade);
        }


        //-----------------------------------------------------------------------------
        // Method: LoopLUTZoom
        // 
        //-----------------------------------------------------------------------------
        private static void LoopLUTZoom(ref Bitmap bmpDest, byte[] abytRaw, int iXstart, int iXend, int iYstart, int iYend) {
            // The zoom path sets the shared rect itself before ZoomIt locks the bitmap.
            rect = new Rectangle(0, 0, ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 385);
            int i, j;
            byte byteF, byteF2;
            short intXL, intfp;
            byte[,] Shade = new byte[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];

            for (j = iYstart; j < iYend; j++) {
                for (i = iXstart; i < iXend; i++) {
                    intXL = CalculateTableClass.x1[i, j];
                    intfp = CalculateTableClass.fp[i, j];
                    byteF = abytRaw[intXL + j * CalculateTableClass.PRE];
                    byteF2 = abytRaw[intXL + 1 + j * CalculateTableClass.PRE];
                    // Uses the same interpolation and quarter scaling as the unzoomed LoopLUT, but
                    // stores into Shade instead of the bitmap and applies no blur filter.
                    Shade[i, j] = (byte)(((256 - intfp) * byteF + intfp * byteF2) >> 10);
                }
            }
            ZoomIt(ref bmpDest, Shade);

        }

        //-----------------------------------------------------------------------------
        // Method: ZoomIt
        // 
        //-----------------------------------------------------------------------------
        unsafe private static void ZoomIt(ref Bitmap bmpDest, byte[,] Shade) {
            int i, j, intTemp;
            BitmapData bmpDestData = bmpDest.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            byte[,] tampon = new byte[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 384];
            int XSize = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);
            int AngleFixed, AngleFixed2;
            int[] A_f16_0 = new int[ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage)];
            float Zoom = ConfigurationClass.stZoom.fltZoom;

            // Holds each screen coordinate divided by the zoom, in 8.8 fixed point. With Zoom=2
            // and i=3 the entry is 384: source position 1 with fraction 128.
            for (i = 0; i < XSize; i++)
                A_f16_0[i] = (int)(i / Zoom * 256f);

            // The vertical pass uses the table by row up to 383, so it relies on XSize being at
            // least 384. Only the first XSize/Zoom columns are filled, starting at iZoomX.
            for (j = 0; j < 384; j++) {
                AngleFixed = A_f16_0[j] >> 8;
                AngleFixed2 = (A_f16_0[j] & 0x000000FF);
                for (i = 0; i < (int)(XSize / Zoom); i++) {
                    // Blends Shade rows iZoomY+n and iZoomY+n+1 with the fraction. The >>8 keeps
                    // the scale of the Shade values.
                    tampon[i, j] = (byte)(((256 - AngleFixed2) * Shade[ConfigurationClass.stZoom.iZoomX + i, ConfigurationClass.stZoom.iZoomY + AngleFixed] + AngleFixed2 * Shade[ConfigurationClass.stZoom.iZoomX + i, ConfigurationClass.stZoom.iZoomY + AngleFixed + 1]) >> 8);
                }
            }
            // The horizontal pass blends tampon columns n and n+1 for every screen column and
            // writes all 384 rows through Stride.
            for (j = 0; j < 384; j++) {
                byte* ptr1 = (byte*)bmpDestData.Scan0;
                ptr1 += j * bmpDestData.Stride;
                for (i = 0; i < XSize; i++) {
                    AngleFixed = A_f16_0[i] >> 8;
                    AngleFixed2 = (A_f16_0[i] & 0x000000FF);
                    byte t1 = tampon[AngleFixed, j];
                    byte t2 = tampon[AngleFixed + 1, j];
                    intTemp = (((256 - AngleFixed2) * t1 + AngleFixed2 * t2) >> 8);
                    *ptr1 = (byte)intTemp;
                    ptr1++;
                }
            }

            bmpDest.UnlockBits(bmpDestData);
        }

        //#############################################################################
        //#############################################################################
        //  FIELDS
        //#############################################################################
        //#############################################################################
        public static Rectangle rect;
        /// <summary>
        /// Sentinel offsets in aiLutScan that mark the left or right beam as black.
        /// </summary>
        private const int CROSSBEAM_LEFT_BLACK = 254;
        private const int CROSSBEAM_RIGHT_BLACK = 255;
        /// <summary>
        /// Half-resolution CFM scratch tables indexed [column, row], shared by every call and reset
        /// at the start of CFMLoopLUT. RawCfmTable holds a palette index or -1, and iValid holds a
        /// validity weight from 0 to 128.
        /// </summary>
        private static int[,] RawCfmTable = new int[194, 198];
        private static int[,] iValid = new int[194, 198];

        //#############################################################################
        //#############################################################################
        //  CFM
        //#############################################################################
        //#############################################################################

        //###########################################################################################################
        // Method:
        // 
        //###########################################################################################################
        public static void CFMLoopLUT(ref Bitmap bmpDest, byte[] abytRaw) {
            // Uses the colour box bounds and filter flag from ConfigurationClass.stCfmConverter,
            // which UpdateScanConverter installs from a restored environment in CFM mode.
            CFMLoopLUT(ref bmpDest, abytRaw, ConfigurationClass.stCfmConverter.iCfmXStart, ConfigurationClass.stCfmConverter.iCfmXEnd, ConfigurationClass.stCfmConverter.iCfmYStart, ConfigurationClass.stCfmConverter.iCfmYEnd, ConfigurationClass.stCfmConverter.iFilterEnabled);
        }

        //-----------------------------------------------------------------------------
        // Method: CFMLoopLUT
        // 
        //-----------------------------------------------------------------------------
        unsafe private static void CFMLoopLUT(ref Bitmap bmpDest, byte[] abytRaw, int iCfmXstart, int iCfmXend, int iCfmYstart, int iCfmYend, int iFilterEnabled) {
            short intXL, intfp;
            int i, j, iCol, iRow;
            byte tempB;
            int iValue = 0;
            byte b1, b2, bColor;

            rect = new Rectangle(0, 0, ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 385);

            BitmapData bmpDestData = bmpDest.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            // The box start offset uses the screen-image width as the row length.
            int iStart = iCfmYstart * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) + iCfmXstart;
            byte* pBase = (byte*)bmpDestData.Scan0;
            byte* pEnd = pBase + bmpDestData.Stride * bmpDestData.Height;
            byte* ptr1 = (byte*)bmpDestData.Scan0;
            ptr1 += iStart;

            // Every cell is reset first, so cells outside the current box read as no colour and no
            // validity in the filter below.
            for (j = 0; j < 198; j++) {
                for (i = 0; i < 194; i++) {
                    RawCfmTable[i, j] = 96;                     // Black/White NO color
                    iValid[i, j] = 0;

                }
            }

            // Screen pixels are stepped by 2 in each direction, so each table cell covers a 2x2
            // area. CFM raw rows are 32 bytes long.
            for (j = iCfmYstart, iRow = 0; j < iCfmYend; j += 2, iRow++)                 // for y dimension
            {
                for (i = iCfmXstart, iCol = 0; i < iCfmXend; i += 2, iCol++)                     // for x dimension
                {
                    intXL = CalculateTableClass.x1Cfm[iCol, iRow];
                    intfp = CalculateTableClass.fpCfm[iCol, iRow];
                        
                    // A table position of 0 marks a pixel outside the colour data; -1 keeps it
                    // from being drawn.
                    if( intXL == 0) {
                        RawCfmTable[iCol, iRow] = -1;
                        iValid[iCol, iRow] = 0;
                    } else {
                        b1 = abytRaw[intXL + iRow * 32];
                        b2 = abytRaw[intXL + 1 + iRow * 32];

                        // Bit 7 of each byte is a validity flag, so the blend gives 0 to 128. Two
                        // valid samples give 128; one valid sample with fp=64 gives (192*128)>>8 =
                        // 96.
                        iValue = ((256 - intfp) * (b1 & 128) + intfp * (b2 & 128)) >> 8;
                        iValid[iCol, iRow] = iValue;
                        
                        short siTemp = (short)(b1 & 127);
                        short siTemp2 = (short)(b2 & 127);
                        short DopplerVelocity;

                        // The 7-bit velocity wraps, so a jump of more than 64 is unwrapped by 128
                        // before blending and wrapped back into 0..127. For example, 120 and 5
                        // with fp=128 become 120 and 133, which blend to 126 instead of 62.
                        if ((siTemp2 - siTemp) < -64) {
                            siTemp2 += 128;
                            DopplerVelocity = (short)(((256 - intfp) * siTemp + intfp * siTemp2) >> 8);
                            if (DopplerVelocity > 127)
                                DopplerVelocity -= 128;
                        } else if ((siTemp2 - siTemp) > 64) {
                            siTemp2 -= 128;
                            DopplerVelocity = (short)(((256 - intfp) * siTemp + intfp * siTemp2) >> 8);
                            if (DopplerVelocity < 0)
                                DopplerVelocity += 128;
                        } else
                            DopplerVelocity = (short)(((256 - intfp) * siTemp + intfp * siTemp2) >> 8);

                        tempB = (byte)DopplerVelocity;

                        // Halving and adding 64 maps velocity 0..127 onto indices 64..127;
                        // velocity 126 becomes 127.
                        tempB >>= 1;
                        tempB += 64;	// Pour etre couleurs...

                        RawCfmTable[iCol, iRow] = tempB & 127;

                    }
                }
            }
            ptr1 += ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) * 3;	// Shift 3 pixel lines down
 
            // Drawing starts at table row 3 and column 1, so the 3x7 neighbourhood below never
            // uses a negative index.
            for (j = 0, iRow = 3; j < iCfmYend - iCfmYstart; j += 2, iRow++) {
                for (i = 0, iCol = 1; i < iCfmXend - iCfmXstart; i += 2, iCol++) {
					if( RawCfmTable[iCol, iRow] !=-1 ) {
						if( iFilterEnabled == 1) {
							// This sums 21 weights of up to 128 each and divides by 128. For
							// example, 11 fully valid cells give 1408>>7 = 11, which passes the
							// threshold of 10.
							iValue = (  iValid[iCol-1, iRow-3] + iValid[iCol, iRow-3] + iValid[iCol+1, iRow-3] +
										iValid[iCol-1, iRow-2] + iValid[iCol, iRow-2] + iValid[iCol+1, iRow-2] +
										iValid[iCol-1, iRow-1] + iValid[iCol, iRow-1] + iValid[iCol+1, iRow-1] +
										iValid[iCol-1, iRow]   + iValid[iCol, iRow]   + iValid[iCol+1, iRow]   +
										iValid[iCol-1, iRow+1] + iValid[iCol, iRow+1] + iValid[iCol+1, iRow+1] +
										iValid[iCol-1, iRow+2] + iValid[iCol, iRow+2] + iValid[iCol+1, iRow+2] +
										iValid[iCol-1, iRow+3] + iValid[iCol, iRow+3] + iValid[iCol+1, iRow+3] ) >> 7;
							if( iValue > 10) 
							{
								bColor = (byte)RawCfmTable[iCol, iRow];
								// Each cell is painted as a 2x2 block on this line and the next,
								// with writes that would leave the bitmap skipped.
								PutCfmPixel(ptr1, pBase, pEnd, bColor);
								PutCfmPixel(ptr1+ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), pBase, pEnd, bColor);
								ptr1 = ptr1 + 1;
								PutCfmPixel(ptr1, pBase, pEnd, bColor);
								PutCfmPixel(ptr1+ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), pBase, pEnd, bColor);
							} else
								ptr1 = ptr1 + 1;

						} else {
							// Without the filter, the weight must reach 128 to give 1. That
							// happens only when both source samples are valid and it passes the >
							// 0.5 test.
							iValue = iValid[iCol, iRow] >> 7;
							if( iValue > 0.5) 
							{
								bColor = (byte)RawCfmTable[iCol, iRow];
								PutCfmPixel(ptr1, pBase, pEnd, bColor);
								PutCfmPixel(ptr1+ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), pBase, pEnd, bColor);
								ptr1 = ptr1 + 1;
								PutCfmPixel(ptr1, pBase, pEnd, bColor);
								PutCfmPixel(ptr1+ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), pBase, pEnd, bColor);
							} else
								ptr1 = ptr1 + 1;
						}
					} else
						ptr1 = ptr1 + 1;

                    // Every branch advances the pointer by 2 per cell in total, so columns stay
                    // aligned whether or not a cell is drawn.
                    ptr1 = ptr1 + 1;
                }
				// For an even box width, the row has advanced by the width. This step moves the
				// pointer to the box's left edge two lines further down.
				ptr1 += ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage)*2 - iCfmXend + iCfmXstart;
            }
            bmpDest.UnlockBits(bmpDestData);
        }

    }
}
