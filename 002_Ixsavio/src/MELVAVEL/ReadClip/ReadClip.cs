/*
 * Opens recorded clip files (.cine), single raw frames (.image) and plain JPEG or BMP pictures,
 * draws them in a form and can export the current view. Loading reads a 4-byte length L, then L
 * bytes of frame data, then a serialized environment string at offset L+4. The environment is
 * restored first; then, by the mode in Ixsavio.Program.USHWMode, B frames, CFM blocks, M or PW
 * spectrum lines or one dual half image are copied into byte arrays. ReadSequence turns the
 * current indices into pixels in the 8-bit indexed bmpDestCine, and DoRefresh copies that bitmap,
 * adds overlays, paints it and keeps the result in bmpDestImage for BuildBitmap and Save. Playback
 * runs on a background thread that advances the same indices the navigation buttons step and draws
 * under lockRefresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Ixsavio;
using Ixsavio.Live;
using Ixsavio.UIGraph;
using Ixsavio.UserInterface;

namespace MELVAVEL.ReadClip
{
    /// <summary>
    /// Form whose fields hold all playback state: the loaded arrays, the frame and spectrum
    /// indices, and the bitmaps that ReadSequence, DoRefresh and BuildBitmap pass from one to the
    /// next.
    /// </summary>
    public class ReadClip : Form
    {
        #region Globals
        /// <summary>
        /// EndsWith on these is case-sensitive, so both cases are listed for .jpg and .bmp, while
        /// .cine and .image match only in lower case.
        /// </summary>
        private const string strExtCBMP = ".BMP";
        private const string strExtBMP = ".bmp";
        private const string strExtALLBMP = "*.bmp";
        private const string strExtCJPG = ".JPG";
        private const string strExtJPG = ".jpg";
        private const string strExtALLJPG = "*.jpg";
        private const string strExtCLIP = ".cine";
        private const string strExtALLCLIP = "*.cine";
        private const string strExtRaw = ".image";
        private const string strExtALLRaw = "*.image";
        /// <summary>
        /// FileDialog.FilterIndex is 1-based, so the default iFilterOpen of 1 selects the cineloop
        /// entry here, while in the save filter, which has no cineloop entry, index 1 is JPEG.
        /// </summary>
        private readonly String strFilterOpen = "Cineloop Files (*.cine)|*.cine|Jpeg Images(*.JPG)|*.JPG|BMP Images(*.BMP)|*.BMP|Raw Images(*.image)|*.image";
        /// <summary>
        /// Remembers the filter index of the last successful open, so the next dialog starts on the
        /// same file type.
        /// </summary>
        private int iFilterOpen = 1;
        private readonly String strFilterSave = "Jpeg Images(*.JPG)|*.JPG|BMP Images(*.BMP)|*.BMP|Raw Images(*.image)|*.image";
        /// <summary>
        /// Remembers the filter index of the last save in the same way.
        /// </summary>
        private int iFilterSave = 1;
        /// <summary>
        /// Only a start value: ReadFileInfos recomputes it from the file length on every clip load,
        /// and it is the modulus used to wrap indices in ReadSequence and SlideDisplay.
        /// </summary>
        private int iNbOfItemsInCineloop = 124; //Number of SAMPLES when writing cineloops

        /// <summary>
        /// Byte sizes of the per-mode buffers, set in the constructor; iBDualSize is recomputed
        /// again when a file loads.
        /// </summary>
        private int iBSize;
        private int iBDualSize;
        private int iCFMSize;
        private int iMSize;
        private int iPWSize;

        /// <summary>
        /// Static so other classes can reach the loaded environment, the drawing helper and this
        /// form; ReadFileInfos and SaveFileInfos each replace environmentLoaded with a new instance
        /// on every call.
        /// </summary>
        public static EnvironmentClass environmentLoaded;
        public static DrawStaticClass DrawStatic;
        public static ReadClip ReadClipClass;

        /// <summary>
        /// Export layout: LABEL_SPACE_X widens the canvas for a label column right of the image,
        /// LABEL_SPACE_Y adds a header band above it, and LABEL_INTER_SPACE is the pitch between
        /// text rows. Y_IMAGE is the top of a JPEG or BMP, just under the 24-pixel menu strip.
        /// </summary>
        private const int LABEL_SPACE_X = 100;
        private const int LABEL_SPACE_Y = 40;
        private const int LABEL_INTER_SPACE = 20;
        private const int Y_IMAGE = 28;
        /// <summary>
        /// Times each playback step, so SlideShow can wait out the rest of the frame period after
        /// drawing.
        /// </summary>
        private Stopwatch sw = new Stopwatch();

        /// <summary>
        /// Picture from a .jpg or .bmp file; while it is set, DoRefresh draws it centered
        /// horizontally at X_IMAGE.
        /// </summary>
        private Bitmap bmpOpenFile;
        private int X_IMAGE = 0;
        /// <summary>
        /// 8-bit indexed frame buffer. ReadSequence, DrawSpectrum and DrawShades write into it,
        /// DoRefresh copies it, and ReadShades reads it back when a raw image is saved.
        /// </summary>
        private Bitmap bmpDestCine;
        public Bitmap bmpDepthScale;
        private Bitmap bmpDestGraphics;
        public Bitmap bmpDestColorScale;
        /// <summary>
        /// Last composed frame with overlays, replaced on every DoRefresh; BuildBitmap exports it
        /// and returns null while it is unset.
        /// </summary>
        private Bitmap bmpDestImage;
        private int iXDepthScale;
        private int iYDepthScale;
        private int iYTimeScale = 0;
        /// <summary>
        /// Current B frame: ReadSequence copies 49152 bytes into it (98304 with CrossBeam), and
        /// SaveFileInfos writes the same count back out, so its contents must survive between a
        /// draw and a save.
        /// </summary>
        private byte[] aiBSample = new byte[49536];
        /// <summary>
        /// Current CFM block; each frame fills 6144 bytes of it.
        /// </summary>
        private byte[] aiCfmSample = new byte[6336];
        private Bitmap bmpM_PW_Line;
        private int iXM_PW_Line;
        private int iYM_PW_Line;

        /// <summary>
        /// Palette for every 8-bit frame. Bitmap.Palette returns a copy, so entries set on this
        /// object reach a bitmap only when the object is assigned to it, as ReadFileInfos does for
        /// bmpDestCine.
        /// </summary>
        public ColorPalette Palette;

        /// <summary>
        /// strOpenFile also serves as the source file that SaveFileInfos copies the environment
        /// string from when it writes a raw image.
        /// </summary>
        public static string strOpenFile = null;
        public static string strSaveFile = null;
        /// <summary>
        /// Loaded clip payloads: B frames laid end to end, CFM blocks, M or PW spectrum lines, or
        /// one dual half image, depending on the mode.
        /// </summary>
        private byte[] abytBCineData;
        private byte[] abytBDualCineData;
        private byte[] abytCineCFMData;
        private byte[] abytCineMData;
        private byte[] abytCinePWData;
        /// <summary>
        /// Index of the last written slot of the loop. SlideDisplay counts from the slot after it,
        /// and FirstImage and LastImage jump relative to it.
        /// </summary>
        public static int iCineloopRawLast = 0;
        /// <summary>
        /// In B and CFM, iSlideNumber is the frame index; in M and PW it counts screen-widths of
        /// spectrum instead. iSpectrumNumber indexes spectrum lines, and iSpectrumFrameCounter is
        /// the column the next line is drawn into.
        /// </summary>
        private int iSlideNumber = 0;
        private int iSpectrumNumber = 0;
        private int iSpectrumFrameCounter = 0;
        /// <summary>
        /// Clearing bRunShow is what makes SlideShow's loop end; StartSequence also uses it to
        /// refuse a second thread.
        /// </summary>
        private bool bRunShow = false;
        private Thread trdSlideShow = null;
        public static short shFrameRate = 0;
        /// <summary>
        /// Result of the last BeginInvoke posted by DoDisplayCineloopCounter; the exit handler
        /// waits on it.
        /// </summary>
        private IAsyncResult ObjSlideDisplay = null;
        /// <summary>
        /// True only after a .cine clip loads; every navigation handler returns at once while it is
        /// false, so a single .image frame cannot be stepped.
        /// </summary>
        private bool bClipLoaded = false;
        protected Control ctrlParent;
        public static CFMBoxClass CFMBox;
        public static GraphGateClass graphGate;
        /// <summary>
        /// Serializes frame writing in SlideShow with composition in DoRefresh.
        /// </summary>
        private object lockRefresh = new object();
        #endregion

        #region GUI
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private PictureBox pboxMELVAVEL;
        private ToolStripMenuItem saveToolStripMenuItem;
        public Label labelHospital;
        public Label labelPatient;
        public Label labelName;
        private ToolStripMenuItem aboutToolStripMenuItem;
        public Label labelDate;
        public Label labelTime;
        public Label labelFrameRate;
        public Label labelProbeId;
        public Label labelPreset;
        public Label labelGain;
        public Label labelFreq;
        public Label labelPower;
        public Label labelDyn;
        public Label labelDepth;
        public Label labelCineloopCounter;
        public Label labelPWGain;
        public Label labelPWFreq;
        public Label labelPWPower;
        public Label labelPWPRF;
        public Label labelCFMGain;
        public Label labelCFMFreq;
        public Label labelCFMPRF;
        public Button butPrevious;
        public Button butPlay;
        public Button butNext;
        public Button butLast;
        public Button butFirst;
        #endregion

        /// <summary>
        /// Sizes buffers and screen positions from ConfigurationClass, so Configuration() runs
        /// before any ConstantClass size is read. Example: iBSize = 384*128*124 = 6094848 bytes,
        /// which is 124 frames of 49152, and iMSize = 192*384*4 = 294912.
        /// </summary>
        public ReadClip()
        {
            InitializeComponent();
            SetStyle(ControlStyles.ResizeRedraw, true);
            ConfigurationClass.Configuration();
            iBSize = 384 * 128 * 124;
            // With a screen width of 384 the dual half is 384*384/2 = 73728 bytes.
            iBDualSize = 384 * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2;
            iCFMSize = 6144 * 124;
            iMSize = 192 * 384 * 4;
            iPWSize = 128 * 384 * 4;
            abytBDualCineData = new byte[iBDualSize];
            abytCineCFMData = new byte[iCFMSize];
            abytCineMData = new byte[iMSize];
            abytCinePWData = new byte[iPWSize];

            // The depth scale sits just right of the image: the image's x offset plus its width.
            iXDepthScale = ConstantClass.XUScineOff(ConfigurationClass.LargeImage)
                         + ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);
            iYDepthScale = ConstantClass.YOffsetImage(ConfigurationClass.LargeImage);

            iXM_PW_Line = ConstantClass.XUScineOff(ConfigurationClass.LargeImage);
            iYM_PW_Line = ConstantClass.YOffsetImage(ConfigurationClass.LargeImage);

            graphGate = new GraphGateClass(ctrlParent);
            CFMBox = new CFMBoxClass(ctrlParent);

            DrawStatic = new DrawStaticClass(ctrlParent);

            // A throwaway 8bpp bitmap supplies a 256-entry palette, so Color8Bits must not be
            // longer than 256 or the loop runs past Entries.
            Bitmap bmp = new Bitmap(10, 10, PixelFormat.Format8bppIndexed);
            Palette = bmp.Palette;
            for (int i = 0; i < ConstantClass.Color8Bits.Length; ++i)
                Palette.Entries[i] = ConstantClass.Color8Bits[i];
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnOpen();
        }

        /// <summary>
        /// Loads the chosen file by its extension. Playback is stopped first, so the thread is not
        /// drawing into bitmaps that this open disposes and replaces.
        /// </summary>
        private void OnOpen()
        {
            if (bClipLoaded == true && bRunShow == true)
            {
                StopSequence();
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FilterIndex = iFilterOpen;
            dlg.Filter = strFilterOpen;
            dlg.RestoreDirectory = true;
            // Rebuilds Palette from a fresh bitmap before each open, with the same copy semantics
            // as in the constructor.
            Bitmap bmp = new Bitmap(ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 385, PixelFormat.Format8bppIndexed);
            Palette = bmp.Palette;
            for (int i = 0; i < ConstantClass.Color8Bits.Length; i++)
                Palette.Entries[i] = ConstantClass.Color8Bits[i];

            if (DialogResult.OK == dlg.ShowDialog())
            {
                // The flag is cleared before Abort, so the playback loop would also end on its
                // own.
                bRunShow = false;
                if (trdSlideShow != null)
                {
                    trdSlideShow.Abort();
                }

                strOpenFile = dlg.FileName;
                // Indices restart at zero for every file type; the cine branch overwrites them
                // after a successful load.
                iSlideNumber = 0;
                iSpectrumNumber = 0;
                iSpectrumFrameCounter = 0;

                // A name ending in upper-case .CINE or .IMAGE matches none of the branches below,
                // so nothing is loaded or cleared.
                if (strOpenFile != null && strOpenFile.EndsWith(ReadClip.strExtCLIP))
                {
                    iFilterOpen = dlg.FilterIndex;
                    DisposeBmps();
                    DrawStatic.DeleteLabels();
                    DrawStatic.ShowHideLabels(true);
                    DrawStatic.ShowHideButtons(true);
                    // Recreated empty, 8 pixels wide to fill the 8-pixel gap BuildBitmap leaves
                    // for it beside the image.
                    bmpDepthScale = new Bitmap(8, 385);

                    if (ReadFileInfos(strOpenFile, SaveType.CLIP) == true)
                    {
                        // Starts from whatever last-written slot the load left in
                        // iCineloopRawLast. FirstImage then moves B and CFM to the slot after it,
                        // while M and PW keep these indices.
                        iSlideNumber = iCineloopRawLast;
                        iSpectrumNumber = iCineloopRawLast;
                        iSpectrumFrameCounter = 0;

                        // The CFM conversion tables are computed before FirstImage draws the first
                        // frame through CFMLoopLUT.
                        if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                        {
                            CalculateTableClass.CfmConverterCalc(ConfigurationClass.stProbes.bLinear,
                                                                 ConfigurationClass.stCfmConverter,
                                                                 ConfigurationClass.stScanConverter);
                        }
                        FirstImage();
                    }
                }
                else if (strOpenFile != null
                            && (
                                    strOpenFile.EndsWith(ReadClip.strExtJPG)
                                       || strOpenFile.EndsWith(ReadClip.strExtCJPG)
                                       || strOpenFile.EndsWith(ReadClip.strExtBMP)
                                       || strOpenFile.EndsWith(ReadClip.strExtCBMP)
                                )
                        )
                {

                    // Each branch records dlg.FilterIndex, so the next open dialog starts on the
                    // filter used now.
                    if (strOpenFile.EndsWith(ReadClip.strExtJPG) || strOpenFile.EndsWith(ReadClip.strExtCJPG))
                    {
                        iFilterOpen = dlg.FilterIndex;
                    }
                    else if (strOpenFile.EndsWith(ReadClip.strExtBMP) || strOpenFile.EndsWith(ReadClip.strExtCBMP))
                    {
                        iFilterOpen = dlg.FilterIndex;
                    }

                    DisposeBmps();
                    // Labels and buttons are hidden because a plain picture carries no environment
                    // and no frames.
                    DrawStatic.ShowHideLabels(false);
                    DrawStatic.ShowHideButtons(false);
                    // Image.FromFile keeps the file open until the bitmap is disposed, which
                    // DisposeBmps does on the next open.
                    bmpOpenFile = (Bitmap)Image.FromFile(strOpenFile, false);
                    ReadClipClass.labelName.Text = strOpenFile;
                    Invalidate();
                }
                else if (strOpenFile != null && strOpenFile.EndsWith(ReadClip.strExtRaw))
                {
                    iFilterOpen = dlg.FilterIndex;
                    DisposeBmps();
                    DrawStatic.DeleteLabels();
                    DrawStatic.ShowHideLabels(true);
                    DrawStatic.ShowHideButtons(true);
                    bmpDepthScale = new Bitmap(8, 385);
                    // A single frame loads with bClipLoaded false, so the navigation buttons stay
                    // inert while it is shown.
                    ReadFileInfos(strOpenFile, SaveType.IMAGE);       //File image
                    Invalidate();

                }
            }
        }
        /// <summary>
        /// Composes the export image: the last composed frame at y = LABEL_SPACE_Y, the depth scale
        /// to its right and the label texts around them. With a 384 by 385 screen image the canvas
        /// is 384+8+100 = 492 wide and 385+40 = 425 high.
        /// </summary>
        private Bitmap BuildBitmap()
        {
            Bitmap FinalBmp = new Bitmap(
                        ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen + 8 + LABEL_SPACE_X,
                        ConfigurationClass.CurrentConfig.stCommonLive.iYSizeImageScreen + LABEL_SPACE_Y);
            Graphics GraphFinalBmp = Graphics.FromImage(FinalBmp);

            // After a JPEG or BMP open, DisposeBmps leaves bmpDestImage null and DoRefresh returns
            // before composing, so no export is built for such files.
            if (bmpDestImage == null)
            {
                GraphFinalBmp.Dispose();
                FinalBmp.Dispose();
                return null;
            }

            GraphFinalBmp.DrawImage(bmpDestImage, new Point(0, LABEL_SPACE_Y));
            GraphFinalBmp.DrawImage(bmpDepthScale, new Point(bmpDestImage.Width, LABEL_SPACE_Y));

            Font label_font = new Font("Tahoma", 8, FontStyle.Bold);
            SolidBrush STextBrush = new SolidBrush(Color.Silver);

            // The right column starts past the image and the depth scale. Rows are
            // LABEL_INTER_SPACE apart, and rows 4 and 9 are left empty as separators.
            int X_LABEL_RIGHT = ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen + 8;
            GraphFinalBmp.DrawString(labelHospital.Text, label_font, STextBrush, 0, 0);
            GraphFinalBmp.DrawString(labelPatient.Text, label_font, STextBrush, 0, LABEL_INTER_SPACE);

            GraphFinalBmp.DrawString(labelDate.Text, label_font, STextBrush, X_LABEL_RIGHT, 0);
            GraphFinalBmp.DrawString(labelTime.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE);
            GraphFinalBmp.DrawString(labelProbeId.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 2);
            GraphFinalBmp.DrawString(labelPreset.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 3);
            GraphFinalBmp.DrawString(labelGain.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 5);
            GraphFinalBmp.DrawString(labelFreq.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 6);
            GraphFinalBmp.DrawString(labelPower.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 7);
            GraphFinalBmp.DrawString(labelDyn.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 8);

                // Only the active mode's extra settings are written: rows 10 to 12 for CFM and
                // rows 10 to 13 for PW.
                if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                {
                    GraphFinalBmp.DrawString(labelCFMGain.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 10);
                    GraphFinalBmp.DrawString(labelCFMFreq.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 11);
                    GraphFinalBmp.DrawString(labelCFMPRF.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 12);
                }
                else if (Ixsavio.Program.USHWMode == USModeEnum.PW)
                {
                    GraphFinalBmp.DrawString(labelPWGain.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 10);
                    GraphFinalBmp.DrawString(labelPWFreq.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 11);
                    GraphFinalBmp.DrawString(labelPWPower.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 12);
                    GraphFinalBmp.DrawString(labelPWPRF.Text, label_font, STextBrush, X_LABEL_RIGHT, LABEL_INTER_SPACE * 13);
                }

                // The depth text goes on the last 20-pixel row of the canvas.
                GraphFinalBmp.DrawString(labelDepth.Text, label_font, STextBrush, X_LABEL_RIGHT, ConfigurationClass.CurrentConfig.stCommonLive.iYSizeImageScreen + LABEL_SPACE_Y - LABEL_INTER_SPACE);

            GraphFinalBmp.Dispose();
            label_font.Dispose();
            STextBrush.Dispose();

            return FinalBmp;
        }

        /// <summary>
        /// Stops playback, composes the export from bmpDestImage and writes it in the format picked
        /// by the file extension. The composite is built before the dialog, so a null result ends
        /// the save without asking for a name.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == true && bRunShow == true)
            {
                StopSequence();
            }
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = strFilterSave;
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = iFilterSave;

            bRunShow = false;
            if (trdSlideShow != null)
            {
                trdSlideShow.Abort();
            }
            Bitmap FinalBmp = BuildBitmap();

            if (FinalBmp == null) return;

            if (DialogResult.OK == dlg.ShowDialog())
            {
                strSaveFile = dlg.FileName;
                // The extension alone picks the format, not the filter index; a name with any
                // other extension writes nothing.
                if (strSaveFile != null && (strSaveFile.EndsWith(ReadClip.strExtJPG) || strSaveFile.EndsWith(ReadClip.strExtCJPG)))
                {
                    if (FinalBmp != null)
                    {
                        iFilterSave = dlg.FilterIndex;
                        FinalBmp.Save(strSaveFile, ImageFormat.Jpeg);
                    }
                }
                else if (strSaveFile != null && (strSaveFile.EndsWith(ReadClip.strExtBMP) || strSaveFile.EndsWith(ReadClip.strExtCBMP)))
                {
                    if (FinalBmp != null)
                    {
                        iFilterSave = dlg.FilterIndex;
                        FinalBmp.Save(strSaveFile, ImageFormat.Bmp);
                    }
                }
                else if (strSaveFile != null && strSaveFile.EndsWith(ReadClip.strExtRaw))
                {                        //File image
                    iFilterSave = dlg.FilterIndex;
                    // The raw export ignores FinalBmp and rebuilds the file from the current frame
                    // buffers and the environment in strOpenFile.
                    SaveFileInfos(strSaveFile, strOpenFile);       //File image
                }
            }
            FinalBmp.Dispose();
        }
        /******************************************************/
        private bool SaveFileInfos(string FiletoSave, string FileCine)
        {
            // Writes a single-frame .image file in the layout ReadFileInfos reads: a 4-byte length
            // L, L bytes of frame data, and at offset L+4 the environment string copied from the
            // open file followed by an empty string. L must match the data actually placed before
            // it, or the reader seeks to the wrong place for the environment.
            FileStream fsRead = null, fsWrite = null;
            BinaryReader BinReader = null;
            BinaryWriter BinWriter = null;
            bool bReturnType = false;
            int iXSize = 0;
            Int32 iLength = 0; // Length of the header & data

            environmentLoaded = new EnvironmentClass();

            const int EnvironmentOffset = 0;
            const int iLenghtSpin = 4;

            try
            {
                fsRead = new FileStream(FileCine, FileMode.Open, FileAccess.Read);
                BinReader = new BinaryReader(fsRead);

                // The source's header gives its data length; seeking past that data reaches the
                // BinaryWriter length-prefixed environment string, which is copied unchanged.
                byte[] LenghtRead = BinReader.ReadBytes(iLenghtSpin);
                int iLenght = BitConverter.ToInt32(LenghtRead, 0);

                fsRead.Seek(iLenght + iLenghtSpin, SeekOrigin.Begin);
                string deserialize = BinReader.ReadString();

                if (BinReader != null) BinReader.Close();
                if (fsRead != null) fsRead.Close();

                fsWrite = new FileStream(FiletoSave, FileMode.Create, FileAccess.Write);
                BinWriter = new BinaryWriter(fsWrite);

                // One B frame is 128*384 = 49152 bytes, doubled with CrossBeam.
                int iBSample = 49152;

                if (ConfigurationClass.CrossBeam)
                {
                    iBSample *= 2;
                }

                MemoryStream mWrite = new MemoryStream();

                iLength = 0;
                // Extra data per mode: CFM adds 6144 bytes, M and PW add 192 rows of screen width,
                // and a dual B image adds half the screen width times 384 rows. Example: CFM
                // without CrossBeam gives L = 6144 + 49152 = 55296.
                if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                {
                    iLength = 6144;
                }
                else if (Ixsavio.Program.USHWMode == USModeEnum.M || Ixsavio.Program.USHWMode == USModeEnum.PW)
                {
                    iLength = 192 * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);
                }
                else if (ConfigurationClass.CurrentConfig.stBLive.bDual)
                {
                    iLength = 384 * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2;
                }
                iLength += iBSample + EnvironmentOffset;
                LenghtRead = BitConverter.GetBytes(iLength);
                // BitConverter uses the machine's byte order, the same order that ToInt32 reads
                // back on load.
                fsWrite.Write(LenghtRead, 0, iLenghtSpin);

                fsWrite.Seek(EnvironmentOffset + iLenghtSpin, SeekOrigin.Begin);
                fsWrite.Write(aiBSample, 0, iBSample);
                if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                {
                    iXSize = 6144;
                    fsWrite.Write(aiCfmSample, 0, iXSize);
                }
                else if (Ixsavio.Program.USHWMode == USModeEnum.M || Ixsavio.Program.USHWMode == USModeEnum.PW)
                {
                    // The strip is read back from the bitmap below iYEnd as 192 rows of screen
                    // width. That is 192*384 = 73728 bytes, exactly iMSize/4, when the width is
                    // 384.
                    byte[] abytCine = new byte[iMSize / 4];

                    int iCineStart = (ConfigurationClass.CurrentConfig.stCommonLive.iYEnd + 1) * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);

                    ReadShades(iCineStart, abytCine, 0, ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 0, 192);
                    fsWrite.Write(abytCine, 0, iMSize / 4);
                }
                else if (ConfigurationClass.CurrentConfig.stBLive.bDual == true)
                {
                    abytBDualCineData = new byte[iBDualSize];

                    int iOff;
                    // The dual half sits at column XSize/2 unless bBBSide is set, in which case it
                    // sits at column 0; loading makes the same choice.
                    if (!ConfigurationClass.CurrentConfig.stBLive.bBBSide)
                    {
                        iOff = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2;
                    }
                    else
                    {
                        iOff = 0;
                    }

                    ReadShades(iOff, abytBDualCineData, ConfigurationClass.CurrentConfig.stCommonLive.iXStart,
                                                        ConfigurationClass.CurrentConfig.stCommonLive.iXEnd,
                                                        ConfigurationClass.CurrentConfig.stCommonLive.iYStart,
                                                        ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
                    fsWrite.Write(abytBDualCineData, 0, iBDualSize);
                }

                // Seeks to L+4 regardless of what was written, so the strings land where
                // ReadFileInfos looks for them.
                fsWrite.Seek(iLength + iLenghtSpin, SeekOrigin.Begin);
                BinWriter.Write(deserialize);
                BinWriter.Write(string.Empty);   // PatientId is empty
                bReturnType = true;
            }
            catch (Exception)
            {
                // Any exception, including an unreadable source file, reports a corrupted file and
                // returns false, and the finally block closes whichever streams were opened.
                FormMessage.ShowOkMessage(null, "strLabelMessageFileCorrupted", "");
                bReturnType = false;
            }
            finally
            {
                if (BinReader != null) BinReader.Close();
                if (fsRead != null) fsRead.Close();
                if (fsWrite != null) fsWrite.Close();
                if (BinWriter != null) BinWriter.Close();
            }
            return bReturnType;
        }

        /// <summary>
        /// 1-based position of the current item, counted from the slot after iCineloopRawLast. With
        /// 124 items and iCineloopRawLast = 10, slide 11 gives (11-10-1+124)%124+1 = 1 and slide 10
        /// gives 124. Adding iNbOfItemsInCineloop keeps the dividend non-negative for indices down
        /// to iCineloopRawLast + 1 - N. Other modes return 0.
        /// </summary>
        private int SlideDisplay
        {
            get
            {
                int iSD = 0;
                switch (Ixsavio.Program.USHWMode)
                {
                    case USModeEnum.B:
                    case USModeEnum.CFM:
                        iSD = (iSlideNumber - iCineloopRawLast - 1 + iNbOfItemsInCineloop)
                                % iNbOfItemsInCineloop
                                + 1;
                        break;
                    case USModeEnum.PW:
                    case USModeEnum.M:
                        iSD = (iSpectrumNumber - iCineloopRawLast - 1 + iNbOfItemsInCineloop)
                                % iNbOfItemsInCineloop
                                + 1;
                        break;
                }
                return iSD;
            }
        }
        /// <summary>
        /// Shows "position/count" in labelCineloopCounter. Called on SlideShow's thread, it posts
        /// itself to the UI thread with BeginInvoke. That thread holds lockRefresh at this point,
        /// and a blocking Invoke would wait on a UI thread that may itself be waiting for
        /// lockRefresh in DoRefresh.
        /// </summary>
        private void DoDisplayCineloopCounter(int iSlideDisplay)
        {
            int iNbOfItemsInCineloopDisplay = 0;

            switch (Ixsavio.Program.USHWMode)
            {
                case USModeEnum.B:
                case USModeEnum.CFM:
                    iNbOfItemsInCineloopDisplay = iNbOfItemsInCineloop;
                    break;
                case USModeEnum.PW:
                case USModeEnum.M:
                    iNbOfItemsInCineloopDisplay = iNbOfItemsInCineloop;
                    break;
            }

            if (InvokeRequired == true)
            {
                ObjSlideDisplay = BeginInvoke(new UpdateStatusDelegate(DoDisplayCineloopCounter), new object[] { iSlideDisplay });
            }
            else
            {
                labelCineloopCounter.Text = iSlideDisplay.ToString() + "/" + iNbOfItemsInCineloopDisplay.ToString();
            }
        }
        /// <summary>
        /// Loads a .cine clip or an .image frame. The length L locates the environment string at
        /// L+4, which is deserialized and restored before anything else. Only after that are
        /// ConfigurationClass and Program.USHWMode consulted to size and read the data section that
        /// starts right after the 4-byte header.
        /// </summary>
        private bool ReadFileInfos(string FiletoLoad, SaveType eType)
        {
            FileStream fs = null;
            BinaryReader BinReader = null;
            bool bReturnType = false;
            int iXSize = 0;

            environmentLoaded = new EnvironmentClass();

            const int EnvironmentOffset = 0;
            const int iLenghtSpin = 4;

            try
            {
                
                fs = new FileStream(FiletoLoad, FileMode.Open, FileAccess.Read);
                BinReader = new BinaryReader(fs);
           
                byte[] LenghtRead = BinReader.ReadBytes(iLenghtSpin);
                int iLenght = BitConverter.ToInt32(LenghtRead, 0);

                fs.Seek(iLenght + iLenghtSpin, SeekOrigin.Begin);
                string deserialize = BinReader.ReadString();

                environmentLoaded.Deserialize(deserialize, false);
                environmentLoaded.RestoreEnvironment(eType);

                // The B buffer is reallocated at iBSize on each load; a B section longer than that
                // makes fs.Read throw, which ends in the corrupted-file message.
                abytBCineData = new byte[iBSize];
                abytBCineData.Initialize();
                // A fresh 8bpp frame buffer 385 rows high, given the palette built in OnOpen.
                bmpDestCine = new Bitmap(ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage), 385, PixelFormat.Format8bppIndexed);
                bmpDestCine.Palette = Palette;
                if (eType == SaveType.CLIP)
                { // Cineloop

                    iYTimeScale = ConstantClass.YOffsetImage(ConfigurationClass.LargeImage) + ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE + 1;

                    // The dual half is half the screen width by 384 rows, for example 384/2*384 =
                    // 73728 bytes.
                    iBDualSize = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2 * 384;

                    DrawStatic.WriteLabels();
                    DrawStatic.CreateSideGraphics();
                    DrawStatic.DrawColorScale(Ixsavio.Program.USHWMode);
                    LoopLutClass.InitRectBMP();

                    // B clip: the data is N frames of 49152 bytes (98304 with CrossBeam),
                    // optionally followed by one dual half. Example: L = 124*49152 = 6094848 gives
                    // N = 124.
                    if (Ixsavio.Program.USHWMode == USModeEnum.B)  //Only B mode
                    {
                        int iPosRead = iLenght;
                        if (ConfigurationClass.CurrentConfig.stBLive.bDual)
                        {
                            iPosRead -= iBDualSize;
                        }

                        iNbOfItemsInCineloop = iPosRead / 49152;
                        if (ConfigurationClass.CrossBeam)
                        {
                            iNbOfItemsInCineloop = iPosRead / 98304;
                        }
                        iXSize = iPosRead;
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                    {
                        // CFM clip: each frame contributes 49152 B bytes and 6144 CFM bytes,
                        // stored as all B frames followed by all CFM blocks. N is therefore
                        // L/55296 and the B part is N*49152 bytes.
                        iNbOfItemsInCineloop = iLenght / 55296;
                        iXSize = iNbOfItemsInCineloop * 49152;
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.M || Ixsavio.Program.USHWMode == USModeEnum.PW)
                    {
                        // M and PW clips begin with four B frames, 128*384*4 = 196608 bytes.
                        iXSize = 128 * 384 * 4;
                    }

                    fs.Seek(EnvironmentOffset + iLenghtSpin, SeekOrigin.Begin);
                    fs.Read(abytBCineData, 0, iXSize);

                    if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                    {
                        abytCineCFMData.Initialize();
                        // Reads up to iCFMSize, 124 blocks of 6144 bytes, directly after the B
                        // frames.
                        fs.Read(abytCineCFMData, 0, iCFMSize);
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.M)
                    {
                        abytCineMData.Initialize();
                        int iOff = 128 * 384 * 4;
                        // M spectrum lines are 192 bytes each: L = 196608 + 294912 gives N =
                        // 294912/192 = 1536.
                        iNbOfItemsInCineloop = (iLenght - iOff) / (384 / 2);
                        iXSize = iNbOfItemsInCineloop * 384 / 2;

                        fs.Read(abytCineMData, 0, iMSize);
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.PW)
                    {
                        abytCinePWData.Initialize();
                        int iOff = 128 * 384 * 4;
                        // PW lines are 384/3 = 128 bytes each: L = 196608 + 196608 gives N =
                        // 196608/128 = 1536.
                        iNbOfItemsInCineloop = (iLenght - iOff) / (384 / 3);
                        iXSize = iNbOfItemsInCineloop * 384 / 3;

                        fs.Read(abytCinePWData, 0, iPWSize);
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.B && ConfigurationClass.CurrentConfig.stBLive.bDual == true)
                    {
                        // The dual half follows the B frames and is painted into bmpDestCine once,
                        // here at load.
                        abytBDualCineData = new byte[iBDualSize];
                        fs.Read(abytBDualCineData, 0, iBDualSize);

                        int iOff;
                        if (!ConfigurationClass.CurrentConfig.stBLive.bBBSide)
                        {
                            iOff = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2;
                        }
                        else
                        {
                            iOff = 0;
                        }

                        DrawShades(iOff, abytBDualCineData, ConfigurationClass.CurrentConfig.stCommonLive.iXStart,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iXEnd,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iYStart,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
                    }
                    // Only a clip load enables the navigation buttons.
                    bClipLoaded = true;
                }
                else if (eType == SaveType.IMAGE)
                { // Raw Image
                    // A raw image holds one B frame of 49152 bytes (twice that with CrossBeam),
                    // followed by the mode's extra block as SaveFileInfos wrote it.
                    int iXImage = 128 * 384;

                    iYTimeScale = ConstantClass.YOffsetImage(ConfigurationClass.LargeImage) + ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE + 1;

                    DrawStatic.WriteLabels();
                    DrawStatic.CreateSideGraphics();
                    DrawStatic.DrawColorScale(Ixsavio.Program.USHWMode);
                    LoopLutClass.InitRectBMP();

                    fs.Seek(EnvironmentOffset + iLenghtSpin, SeekOrigin.Begin);

                    if (ConfigurationClass.CrossBeam)
                    {
                        aiBSample = new byte[99072];
                        fs.Read(aiBSample, 0, iXImage * 2);             // For X-Beam image is 2 times the size of the Non X-Beam...
                    }
                    else
                    {
                        aiBSample = new byte[49536];
                        fs.Read(aiBSample, 0, iXImage);
                    }

                    LoopLutClass.LoopLUT(ref bmpDestCine, aiBSample);
                    if (Ixsavio.Program.USHWMode == USModeEnum.M || Ixsavio.Program.USHWMode == USModeEnum.PW)
                    {
                        // The M or PW strip is iMSize/4 = 73728 bytes, drawn as 192 rows from the
                        // row below iYEnd.
                        int iOff = iMSize / 4;

                        abytCineMData.Initialize();
                        fs.Read(abytCineMData, 0, iOff);

                        // The strip is drawn starting at the row just below iYEnd. The offset is
                        // the row count times the row width, as in playback.
                        int iCineStart = (ConfigurationClass.CurrentConfig.stCommonLive.iYEnd + 1) * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);
                        DrawShades(iCineStart, abytCineMData, 0, ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage),
                            0, 192);
                    }
                    else if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                    {
                        // One CFM block of 32*192 = 6144 bytes, read into aiCfmSample rather than
                        // into the clip array.
                        int iX = 32 * 192;
                        abytCineCFMData.Initialize();
                        fs.Read(aiCfmSample, 0, iX);

                        CalculateTableClass.CfmConverterCalc(ConfigurationClass.stProbes.bLinear, ConfigurationClass.stCfmConverter, ConfigurationClass.stScanConverter);
                        LoopLutClass.CFMLoopLUT(ref bmpDestCine, aiCfmSample);
                    }
                    else if (ConfigurationClass.CurrentConfig.stBLive.bDual == true)
                    {
                        iBDualSize = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2 * 384;
                        abytBDualCineData = new byte[iBDualSize];
                        abytBDualCineData.Initialize();
                        fs.Read(abytBDualCineData, 0, iBDualSize);

                        int iOff;
                        if (!ConfigurationClass.CurrentConfig.stBLive.bBBSide)
                        {
                            iOff = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) / 2;
                        }
                        else
                        {
                            iOff = 0;
                        }

                        DrawShades(iOff, abytBDualCineData, ConfigurationClass.CurrentConfig.stCommonLive.iXStart,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iXEnd,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iYStart,
                                                            ConfigurationClass.CurrentConfig.stCommonLive.iYEnd);
                    }
                    bClipLoaded = false;
                }
                else
                {
                    // Unknown type: returns false without changing bClipLoaded.
                    return bReturnType;
                }
                bReturnType = true;

            }
            catch (Exception)
            {
                // A short or malformed file reaches here as any exception, and the form is left
                // without a playable clip.
                FormMessage.ShowOkMessage(null, "strLabelMessageFileCorrupted", "");
                bClipLoaded = false;
            }
            finally
            {
                if (BinReader != null) BinReader.Close();
                if (fs != null) fs.Close();
            }
            return bReturnType;
        }
        /// <summary>
        /// Draws the item selected by the indices into bmpDestCine, wrapping the indices first,
        /// then repaints through DoRefresh. B and CFM draw frame iSlideNumber. M and PW draw one
        /// spectrum column per call and can redraw a stored B frame when the column counter returns
        /// to 0.
        /// </summary>
        private void ReadSequence()
        {
            if (bmpDestCine == null) return;

            if (Ixsavio.Program.USHWMode == USModeEnum.B || Ixsavio.Program.USHWMode == USModeEnum.CFM)
            {
                // Wraps in both directions, so stepping past the end gives frame 0 and stepping
                // back from 0 gives N-1.
                if (iSlideNumber >= iNbOfItemsInCineloop)
                {
                    iSlideNumber = 0;
                }
                if (iSlideNumber < 0)
                {
                    iSlideNumber = iNbOfItemsInCineloop - 1;
                }

                // CrossBeam frames are twice as long, so the frame starts at iSlideNumber*98304.
                if (ConfigurationClass.CrossBeam)
                {
                    aiBSample = new byte[99072];
                    int iS = iSlideNumber * 128 * 384 * 2;
                    for (int i = 0; i < 98304; i++)
                    {
                        aiBSample[i] = abytBCineData[iS++];
                    }
                }
                else
                {
                    aiBSample = new byte[49536];
                    int iS = iSlideNumber * 128 * 384;
                    for (int i = 0; i < (128 * 384); i++)
                    {
                        aiBSample[i] = abytBCineData[iS++];
                    }
                }
                LoopLutClass.LoopLUT(ref bmpDestCine, aiBSample);
            }

            if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
            {
                // The CFM block for the same slide, at iSlideNumber*6144 in the CFM array, is
                // drawn after the B frame just converted.
                int iStart = iSlideNumber * 32 * 192;
                for (int i = 0; i < 6144; i++)
                {
                    aiCfmSample[i] = abytCineCFMData[iStart++];
                }
                LoopLutClass.CFMLoopLUT(ref bmpDestCine, aiCfmSample);
            }

            if (Ixsavio.Program.USHWMode == USModeEnum.M)
            {
                // Wrapping the line index also resets the column, so a new pass starts at the left
                // edge.
                if (iSpectrumNumber >= iNbOfItemsInCineloop)
                {
                    iSpectrumNumber = 0;
                    iSpectrumFrameCounter = 0;
                }
                if (iSpectrumNumber < 0)
                {
                    iSpectrumNumber = iNbOfItemsInCineloop - 1;
                }

                int iSideMax;
                if (iNbOfItemsInCineloop == 0)
                {
                    iSideMax = 1;
                }
                else
                {
                    // Number of screen-widths the lines span. With 1536 lines and a width of 384,
                    // 1535/384+1 = 4, the same as the four B frames stored in such a clip.
                    iSideMax = (iNbOfItemsInCineloop - 1) / ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) + 1;
                }

                if (iSlideNumber > iSideMax - 1)
                {
                    iSlideNumber = 0;
                }
                if (iSlideNumber < 0)
                {
                    iSlideNumber = iSideMax - 1;
                }

                // Keeps the column counter within the screen width, wrapping both ways.
                if (iSpectrumFrameCounter > ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage)-1)
                {
                    iSpectrumFrameCounter = 0;
                }
                if (iSpectrumFrameCounter < 0)
                {
                    iSpectrumFrameCounter = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) - 1;
                }

                /* X Prime Modulo */
                if (ConfigurationClass.Settings.shRefresh != 0)
                {
                    // At the start of each pass, the B frame for iSlideNumber is redrawn when
                    // iSlideNumber is a multiple of shRefresh; with shRefresh = 2 that is passes 0
                    // and 2. A zero shRefresh is skipped above, which avoids a modulo by zero.
                    if (iSpectrumFrameCounter == 0)
                    {
                        if (iSlideNumber % ConfigurationClass.Settings.shRefresh == 0)
                        {
                            int iOff = iSlideNumber * 128 * 384;
                            aiBSample.Initialize();
                            for (int i = 0; i < (128 * 384); ++i)
                            {
                                aiBSample[i] = abytBCineData[iOff++];
                            }
                            LoopLutClass.LoopLUT(ref bmpDestCine, aiBSample);
                        }
                    }
                }

                // The strip starts on the row after iYEnd. The offset is a plain byte count from
                // Scan0, so it lands on that row only when the bitmap stride equals the screen
                // width.
                int iOff1 = (ConfigurationClass.CurrentConfig.stCommonLive.iYEnd + 1) * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);

                DrawSpectrum(iOff1, 192, abytCineMData);
                // iSlideNumber moves on to the next B frame only once the column has wrapped back
                // to 0.
                if (iSpectrumFrameCounter == 0)
                { 
                    iSlideNumber+=1;
                }
            }

            if (Ixsavio.Program.USHWMode == USModeEnum.PW)
            {
                if (iSpectrumNumber >= iNbOfItemsInCineloop)
                {
                    iSpectrumNumber = 0;
                    iSpectrumFrameCounter = 0;
                }
                if (iSpectrumNumber < 0)
                {
                    iSpectrumNumber = iNbOfItemsInCineloop - 1;
                }

                int iSideMax;
                if (iNbOfItemsInCineloop == 0)
                {
                    iSideMax = 1;
                }
                else
                {
                    iSideMax = (iNbOfItemsInCineloop - 1) / ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage) + 1;
                }

                if (iSlideNumber > iSideMax - 1)
                {
                    iSlideNumber = 0;
                }

                if (iSlideNumber < 0)
                {
                    iSlideNumber = iSideMax - 1;
                }

                // PW keeps the column within 0..383 rather than the screen width.
                if (iSpectrumFrameCounter > 383)
                {
                    iSpectrumFrameCounter = 0;
                }
                if (iSpectrumFrameCounter < 0)
                {
                    iSpectrumFrameCounter = 383;
                }

                /* X Prime Modulo */
                if (ConfigurationClass.Settings.shRefresh != 0)
                {
                    if (iSpectrumFrameCounter == 0)
                    {
                        if (iSlideNumber % ConfigurationClass.Settings.shRefresh == 0)
                        {
                            int iOff = iSlideNumber * 128 * 384;
                            aiBSample.Initialize();
                            for (int i = 0; i < (128 * 384); ++i)
                            {
                                aiBSample[i] = abytBCineData[iOff++];
                            }
                            LoopLutClass.LoopLUT(ref bmpDestCine, aiBSample);
                        }
                    }
                }

                // The PW strip starts 33 rows below iYEnd and is 128 rows tall.
                int iOff1 = (ConfigurationClass.CurrentConfig.stCommonLive.iYEnd + 33) * ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);

                DrawSpectrum(iOff1, 128, abytCinePWData);
                if (iSpectrumFrameCounter == 0)
                {
                    iSlideNumber += 1;
                }
            }
            // Repaints in every mode, even when only one column changed.
            DoRefresh();
        }

        /// <summary>
        /// Writes one spectrum line as a vertical column at x = iSpectrumFrameCounter, starting
        /// iOff bytes into the locked bitmap and stepping one stride per row. Line n starts at
        /// n*iSpectrumSize in abytRaw. Each value is shifted right by 2, so 0..255 maps to palette
        /// indices 0..63; for example 200 becomes 50.
        /// </summary>
        private unsafe void DrawSpectrum(int iOff, int iSpectrumSize, byte[] abytRaw)
        {
            int i;
            byte bVal;
            BitmapData bits = bmpDestCine.LockBits(LoopLutClass.rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            byte* p1 = (byte*)bits.Scan0;
            p1 += iOff;

            p1 += iSpectrumFrameCounter;

            int j = iSpectrumNumber * iSpectrumSize;
            for (i = 0; i < iSpectrumSize; ++i)
            {
                bVal = abytRaw[j++];
                *p1 = (byte)(bVal >> 2);
                p1 += bits.Stride;
            }
            bmpDestCine.UnlockBits(bits);
        }
        /// <summary>
        /// Copies a block from abytRaw into bmpDestCine row by row: rows iYstart to iYend-1, each
        /// iXend - iXstart bytes long and written starting at column iOff. The X range sets only
        /// the width, not the destination column. abytRaw is consumed contiguously from index 0, so
        /// it needs (iYend-iYstart)*(iXend-iXstart) bytes.
        /// </summary>
        private unsafe void DrawShades(int iOff, byte[] abytRaw, int iXstart, int iXend, int iYstart, int iYend)
        {
            int i, j;
            byte bVal;
            int index = 0;

            BitmapData bits = bmpDestCine.LockBits(LoopLutClass.rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            for (j = iYstart; j < iYend; ++j)
            {
                byte* p1 = (byte*)bits.Scan0;
                p1 += (j * bits.Stride + iOff);

                for (i = iXstart; i < iXend; ++i)
                {
                    bVal = abytRaw[index++];
                    *p1 = bVal;
                    p1++;
                }
            }
            bmpDestCine.UnlockBits(bits);
        }
        /// <summary>
        /// The inverse of DrawShades: reads the same block out of bmpDestCine into abytRaw in the
        /// same order. A buffer saved with it therefore reloads with DrawShades at the same iOff
        /// and ranges.
        /// </summary>
        private unsafe void ReadShades(int iOff, byte[] abytRaw, int iXstart, int iXend, int iYstart, int iYend)
        {
            int i, j;
            byte bVal;
            int index = 0;

            BitmapData bits = bmpDestCine.LockBits(LoopLutClass.rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            for (j = iYstart; j < iYend; ++j)
            {
                byte* p1 = (byte*)bits.Scan0;
                p1 += (j * bits.Stride + iOff);

                for (i = iXstart; i < iXend; ++i)
                {
                    bVal = *p1;
                    abytRaw[index++] = bVal;
                    p1++;
                }
            }
            bmpDestCine.UnlockBits(bits);
        }
        /// <summary>
        /// Starts the playback thread with a per-step delay in milliseconds. For B and CFM it is
        /// 1000/frame rate with integer division; for example 25 gives 40 ms, and a frame rate of 0
        /// throws here. M and PW draw one column per step, so the rate is spread over the screen
        /// width and rounded: 20*1000/384 + 0.5 = 52.58, which the cast truncates to 52.
        /// </summary>
        private void StartSequence()
        {
            if (bRunShow == true)
            {
                return;
            }

            bRunShow = true;

            trdSlideShow = new Thread(SlideShow);
            if (Ixsavio.Program.USHWMode == USModeEnum.B || Ixsavio.Program.USHWMode == USModeEnum.CFM)
            {
                shFrameRate = (short)(1000 / ConfigurationClass.CurrentConfig.stCommonLive.shFrameRate);
            }
            else
            {
                iSlideNumber = 0;
                shFrameRate = (short)(ConfigurationClass.CurrentConfig.stCommonLive.shFrameRate * 1000
                                        / (float)ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen
                                        + 0.5
                                     );
            }
            trdSlideShow.Start(shFrameRate);
        }

        /// <summary>
        /// Clears the flag and waits up to 2 seconds for SlideShow to leave its loop; if the thread
        /// has not ended by then, the method returns anyway.
        /// </summary>
        private void StopSequence()
        {
            if (bRunShow == true)
            {
                bRunShow = false;
                trdSlideShow.Join(2000);
            }
        }
        /// <summary>
        /// M and PW step the line and the column together, drawing the next line in the next
        /// column; B and CFM step the frame.
        /// </summary>
        private void NextImage()
        {
            StopSequence();

            if (Ixsavio.Program.USHWMode == USModeEnum.PW || Ixsavio.Program.USHWMode == USModeEnum.M)
            {
                iSpectrumNumber += 1;
                iSpectrumFrameCounter += 1;
            }
            else
            {
                iSlideNumber += 1;
            }
            ReadSequence();
        }
        /// <summary>
        /// For M and PW no index changes, so ReadSequence redraws at the current position.
        /// </summary>
        private void PreviousImage()
        {
            StopSequence();

            if (Ixsavio.Program.USHWMode != USModeEnum.PW && Ixsavio.Program.USHWMode != USModeEnum.M)
                iSlideNumber -= 1;

            ReadSequence();
        }
        /// <summary>
        /// B and CFM jump to the slot after iCineloopRawLast, which SlideDisplay shows as 1; M and
        /// PW redraw where they are.
        /// </summary>
        private void FirstImage()
        {
            StopSequence();

            if (Ixsavio.Program.USHWMode != USModeEnum.PW && Ixsavio.Program.USHWMode != USModeEnum.M)
                iSlideNumber = iCineloopRawLast + 1;

            ReadSequence();
        }
        /// <summary>
        /// B and CFM jump to slot iCineloopRawLast, which SlideDisplay shows as N.
        /// </summary>
        private void LastImage()
        {
            StopSequence();

            if (Ixsavio.Program.USHWMode != USModeEnum.PW && Ixsavio.Program.USHWMode != USModeEnum.M)
                iSlideNumber = iCineloopRawLast;

            ReadSequence();
        }
        /// <summary>
        /// Paints through CreateGraphics, so drawing happens at call time, whether the call comes
        /// from ReadSequence or from the Paint handler.
        /// </summary>
        private void DoRefresh()
        {
            Graphics GraphDraw;
            // These locals hide the field of the same name; the field is not touched here.
            Bitmap bmpDestGraphics;
            Bitmap bmpUSImage;

            // DoRefresh runs on both the UI thread and the slide-show thread. The lock keeps one
            // composition at a time, and the slide-show thread writes each frame under it too, so
            // that a half-written frame is not drawn.
            lock (lockRefresh)
            {
                GraphDraw = CreateGraphics();

                if (bmpOpenFile != null)
                {
                    // Centers the picture horizontally; a picture wider than the form is pinned at
                    // x = 0.
                    X_IMAGE = (this.Size.Width - bmpOpenFile.Width) / 2;
                    if (X_IMAGE < 0) X_IMAGE = 0;
                    GraphDraw.DrawImage(bmpOpenFile, X_IMAGE, Y_IMAGE);
                }

                if (bmpDestCine == null)
                {
                    GraphDraw.Dispose();
                    return;
                }

                // Clones bmpDestCine under its own lock, so the composition below works only on
                // copies.
                lock (bmpDestCine)
                {
                    bmpDestGraphics = (Bitmap)bmpDestCine.Clone();
                }

                // new Bitmap(Image) gives a 32-bit ARGB copy, which Graphics can draw on, unlike
                // the 8-bit indexed source.
                bmpUSImage = new Bitmap(bmpDestGraphics);
                DrawStatic.UpdateUSGraphics(ref bmpUSImage);

                if (bmpUSImage != null)
                {
                    GraphDraw.DrawImage(bmpUSImage, ConstantClass.XUScineOff(ConfigurationClass.LargeImage), ConstantClass.YOffsetImage(ConfigurationClass.LargeImage));
                }

                if (bClipLoaded == true)
                {
                    DoDisplayCineloopCounter(SlideDisplay);
                }

                // This keeps a copy of the last composed frame for export, until the next refresh
                // replaces and releases it.
                if (bmpDestImage != null) bmpDestImage.Dispose();
                bmpDestImage = new Bitmap(bmpUSImage);
            }
            // The working copies are released after the lock, while bmpDestImage keeps its own
            // copy.
            bmpUSImage.Dispose();
            bmpDestGraphics.Dispose();
            GraphDraw.Dispose();
        }
        /// <summary>
        /// Playback loop: advance the index, draw under lockRefresh, then spin until shFr
        /// milliseconds have passed since the step began or the flag is cleared. ReadSequence calls
        /// DoRefresh, which takes lockRefresh again; Monitor locks are re-entrant on the same
        /// thread, so this does not block. A step that takes longer than shFr starts the next step
        /// at once.
        /// </summary>
        private void SlideShow(object FrameRateMilliSeconds)
        {
            short shFr = (short)FrameRateMilliSeconds;
            while (bRunShow == true)
            {
                sw.Reset();
                sw.Start();

                if (Ixsavio.Program.USHWMode == USModeEnum.B || Ixsavio.Program.USHWMode == USModeEnum.CFM)
                {
                    iSlideNumber += 1;
                }
                else
                {
                    iSpectrumNumber += 1;
                    iSpectrumFrameCounter++;
                }
                // The frame is written under the lock that DoRefresh composes under, so a repaint
                // never reads it half-written.
                lock (lockRefresh)
                {
                    ReadSequence();
                }

                // Busy-waits, checking bRunShow on each pass, so a stop takes effect within the
                // current frame period.
                do
                {
                    // Empty Loop
                } while ((sw.ElapsedMilliseconds <= shFr) && (bRunShow == true));
                sw.Stop();
            }

        }
        /// <summary>
        /// Releases every frame and picture bitmap and nulls the fields, so DoRefresh and
        /// BuildBitmap treat them as absent; it then clears the form to the background color.
        /// </summary>
        private void DisposeBmps()
        {
            if (bmpDestCine != null)
            {
                bmpDestCine.Dispose();
                bmpDestCine = null;
            }
            if (bmpDestColorScale != null)
            {
                bmpDestColorScale.Dispose();
                bmpDestColorScale = null;
            }
            if (bmpDepthScale != null)
            {
                bmpDepthScale.Dispose();
                bmpDepthScale = null;
            }
            if (bmpOpenFile != null)
            {
                bmpOpenFile.Dispose();
                bmpOpenFile = null;
            }
            if (bmpDestImage != null)
            {
                bmpDestImage.Dispose();
                bmpDestImage = null;
            }
            DoClear();
        }
        private void DoClear()
        {
            Graphics g = CreateGraphics();
            // The same dark gray as the form's BackColor, (32, 32, 32).
            g.Clear(Color.FromArgb(32, 32, 32));
            g.Dispose();
        }
        /// <summary>
        /// EndInvoke waits for the last posted counter update to run before the form closes.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sw.Stop();
            if (ObjSlideDisplay != null) EndInvoke(ObjSlideDisplay);
            if (trdSlideShow != null)
            {
                trdSlideShow.Abort();
            }
            Close();
        }

        /// <summary>
        /// Redraws the color scale and side graphics before the frame, each through its own
        /// CreateGraphics.
        /// </summary>
        private void ReadClip_Paint(object sender, PaintEventArgs e)
        {
            DoColorScale();
            DrawStatic.CreateSideGraphics();
            DoRefresh();
        }

        /// <summary>
        /// Each navigation handler ignores clicks unless a clip is loaded, and gives focus back to
        /// the form afterwards.
        /// </summary>
        private void butFirst_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == false)
                return;

            FirstImage();
            this.Focus();
        }

        private void butPrevious_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == false)
                return;

            PreviousImage();
            this.Focus();
        }

        /// <summary>
        /// Toggles playback on bRunShow, so a second click stops it.
        /// </summary>
        private void butPlay_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == false)
                return;

            if (bRunShow == true)
            {
                StopSequence();
            }
            else
            {
                StartSequence();
            }
            this.Focus();
        }

        private void butNext_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == false)
                return;

            NextImage();
            this.Focus();
        }

        private void butLast_Click(object sender, EventArgs e)
        {
            if (bClipLoaded == false)
                return;

            LastImage();
            this.Focus();
        }

        /// <summary>
        /// Stops playback with the 2-second join, if a playback thread was ever created.
        /// </summary>
        private void ReadClip_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (trdSlideShow != null)
            {
                StopSequence();
            }
        }
        /// <summary>
        /// Opens the About window without blocking this form.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm frmAbout = new AboutForm();
            frmAbout.Show();
        }

        /// <summary>
        /// Draws bmpDestColorScale at the grayscale x offset when it is set; DisposeBmps clears it
        /// on each open.
        /// </summary>
        public void DoColorScale()
        {
            Graphics GraphDraw = CreateGraphics();
            if (bmpDestColorScale != null)
            {
                GraphDraw.DrawImage(bmpDestColorScale, ConstantClass.iXOffsetGrayScale(ConfigurationClass.LargeImage), ConstantClass.YOffsetImage(ConfigurationClass.LargeImage));
            }
            GraphDraw.Dispose();
        }
        /// <summary>
        /// Draws the M/PW line bitmap and then the graphics bitmap at the image origin, so the
        /// second lies over the first.
        /// </summary>
        public void DrawOverLines()
        {
            Graphics GraphDraw = CreateGraphics();
            if (ReadClipClass.bmpM_PW_Line != null)
            {
                GraphDraw.DrawImage(bmpM_PW_Line, iXM_PW_Line, iYM_PW_Line);
            }
            if (ReadClipClass.bmpDestGraphics != null)
            {
                GraphDraw.DrawImage(bmpDestGraphics, iXM_PW_Line, iYM_PW_Line);
            }
            GraphDraw.Dispose();
        }
        /// <summary>
        /// Draws the depth scale at the right edge of the image, at the position fixed in the
        /// constructor.
        /// </summary>
        public void DrawRightScale()
        {
            Graphics GraphDraw = CreateGraphics();
            if (bmpDepthScale != null)
            {
                GraphDraw.DrawImage(bmpDepthScale, iXDepthScale, iYDepthScale);
            }
            GraphDraw.Dispose();
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Releases the designer container; the frame bitmaps are released by DisposeBmps on each
        /// open.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout on a 642 by 526 client area: the menu strip, the five navigation buttons
        /// in one row at y = 474, the settings labels in a column at x = 537 (535 for depth), and
        /// the Paint and FormClosed handlers that drive repainting and stopping.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadClip));
            this.butPrevious = new System.Windows.Forms.Button();
            this.butPlay = new System.Windows.Forms.Button();
            this.butNext = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelFrameRate = new System.Windows.Forms.Label();
            this.labelProbeId = new System.Windows.Forms.Label();
            this.labelPreset = new System.Windows.Forms.Label();
            this.labelGain = new System.Windows.Forms.Label();
            this.labelFreq = new System.Windows.Forms.Label();
            this.labelPower = new System.Windows.Forms.Label();
            this.labelDyn = new System.Windows.Forms.Label();
            this.labelDepth = new System.Windows.Forms.Label();
            this.butLast = new System.Windows.Forms.Button();
            this.butFirst = new System.Windows.Forms.Button();
            this.labelCineloopCounter = new System.Windows.Forms.Label();
            this.labelPWGain = new System.Windows.Forms.Label();
            this.labelPWFreq = new System.Windows.Forms.Label();
            this.labelPWPower = new System.Windows.Forms.Label();
            this.labelPWPRF = new System.Windows.Forms.Label();
            this.labelCFMGain = new System.Windows.Forms.Label();
            this.labelCFMFreq = new System.Windows.Forms.Label();
            this.labelCFMPRF = new System.Windows.Forms.Label();
            this.pboxMELVAVEL = new System.Windows.Forms.PictureBox();
            this.labelHospital = new System.Windows.Forms.Label();
            this.labelPatient = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxMELVAVEL)).BeginInit();
            this.SuspendLayout();
            // 
            // butPrevious
            // 
            this.butPrevious.BackColor = System.Drawing.Color.DimGray;
            this.butPrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butPrevious.ForeColor = System.Drawing.Color.LightYellow;
            this.butPrevious.Location = new System.Drawing.Point(144, 474);
            this.butPrevious.Name = "butPrevious";
            this.butPrevious.Size = new System.Drawing.Size(112, 24);
            this.butPrevious.TabIndex = 4;
            this.butPrevious.Text = "Previous";
            this.butPrevious.UseVisualStyleBackColor = false;
            this.butPrevious.Click += new System.EventHandler(this.butPrevious_Click);
            // 
            // butPlay
            // 
            this.butPlay.BackColor = System.Drawing.Color.DimGray;
            this.butPlay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butPlay.ForeColor = System.Drawing.Color.LightYellow;
            this.butPlay.Location = new System.Drawing.Point(264, 474);
            this.butPlay.Name = "butPlay";
            this.butPlay.Size = new System.Drawing.Size(112, 24);
            this.butPlay.TabIndex = 2;
            this.butPlay.Text = "Play/Stop";
            this.butPlay.UseVisualStyleBackColor = false;
            this.butPlay.Click += new System.EventHandler(this.butPlay_Click);
            // 
            // butNext
            // 
            this.butNext.BackColor = System.Drawing.Color.DimGray;
            this.butNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butNext.ForeColor = System.Drawing.Color.LightYellow;
            this.butNext.Location = new System.Drawing.Point(384, 474);
            this.butNext.Name = "butNext";
            this.butNext.Size = new System.Drawing.Size(112, 24);
            this.butNext.TabIndex = 3;
            this.butNext.Text = "Next";
            this.butNext.UseVisualStyleBackColor = false;
            this.butNext.Click += new System.EventHandler(this.butNext_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(642, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(97, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDate.ForeColor = System.Drawing.Color.Silver;
            this.labelDate.Location = new System.Drawing.Point(537, 25);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(0, 13);
            this.labelDate.TabIndex = 6;
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTime.ForeColor = System.Drawing.Color.Silver;
            this.labelTime.Location = new System.Drawing.Point(537, 39);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(0, 13);
            this.labelTime.TabIndex = 7;
            // 
            // labelFrameRate
            // 
            this.labelFrameRate.AutoSize = true;
            this.labelFrameRate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFrameRate.ForeColor = System.Drawing.Color.Silver;
            this.labelFrameRate.Location = new System.Drawing.Point(537, 54);
            this.labelFrameRate.Name = "labelFrameRate";
            this.labelFrameRate.Size = new System.Drawing.Size(0, 13);
            this.labelFrameRate.TabIndex = 8;
            // 
            // labelProbeId
            // 
            this.labelProbeId.AutoSize = true;
            this.labelProbeId.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProbeId.ForeColor = System.Drawing.Color.Silver;
            this.labelProbeId.Location = new System.Drawing.Point(537, 81);
            this.labelProbeId.Name = "labelProbeId";
            this.labelProbeId.Size = new System.Drawing.Size(0, 13);
            this.labelProbeId.TabIndex = 10;
            // 
            // labelPreset
            // 
            this.labelPreset.AutoSize = true;
            this.labelPreset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreset.ForeColor = System.Drawing.Color.Silver;
            this.labelPreset.Location = new System.Drawing.Point(537, 95);
            this.labelPreset.Name = "labelPreset";
            this.labelPreset.Size = new System.Drawing.Size(0, 13);
            this.labelPreset.TabIndex = 11;
            // 
            // labelGain
            // 
            this.labelGain.AutoSize = true;
            this.labelGain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGain.ForeColor = System.Drawing.Color.Silver;
            this.labelGain.Location = new System.Drawing.Point(537, 116);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(0, 13);
            this.labelGain.TabIndex = 12;
            // 
            // labelFreq
            // 
            this.labelFreq.AutoSize = true;
            this.labelFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFreq.ForeColor = System.Drawing.Color.Silver;
            this.labelFreq.Location = new System.Drawing.Point(537, 130);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new System.Drawing.Size(0, 13);
            this.labelFreq.TabIndex = 13;
            // 
            // labelPower
            // 
            this.labelPower.AutoSize = true;
            this.labelPower.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPower.ForeColor = System.Drawing.Color.Silver;
            this.labelPower.Location = new System.Drawing.Point(537, 144);
            this.labelPower.Name = "labelPower";
            this.labelPower.Size = new System.Drawing.Size(0, 13);
            this.labelPower.TabIndex = 14;
            // 
            // labelDyn
            // 
            this.labelDyn.AutoSize = true;
            this.labelDyn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDyn.ForeColor = System.Drawing.Color.Silver;
            this.labelDyn.Location = new System.Drawing.Point(537, 158);
            this.labelDyn.Name = "labelDyn";
            this.labelDyn.Size = new System.Drawing.Size(0, 13);
            this.labelDyn.TabIndex = 15;
            // 
            // labelDepth
            // 
            this.labelDepth.AutoSize = true;
            this.labelDepth.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDepth.ForeColor = System.Drawing.Color.Silver;
            this.labelDepth.Location = new System.Drawing.Point(535, 448);
            this.labelDepth.Name = "labelDepth";
            this.labelDepth.Size = new System.Drawing.Size(0, 13);
            this.labelDepth.TabIndex = 16;
            // 
            // butLast
            // 
            this.butLast.BackColor = System.Drawing.Color.DimGray;
            this.butLast.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butLast.ForeColor = System.Drawing.Color.LightYellow;
            this.butLast.Location = new System.Drawing.Point(504, 474);
            this.butLast.Name = "butLast";
            this.butLast.Size = new System.Drawing.Size(112, 24);
            this.butLast.TabIndex = 17;
            this.butLast.Text = "Last";
            this.butLast.UseVisualStyleBackColor = false;
            this.butLast.Click += new System.EventHandler(this.butLast_Click);
            // 
            // butFirst
            // 
            this.butFirst.BackColor = System.Drawing.Color.DimGray;
            this.butFirst.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butFirst.ForeColor = System.Drawing.Color.LightYellow;
            this.butFirst.Location = new System.Drawing.Point(24, 474);
            this.butFirst.Name = "butFirst";
            this.butFirst.Size = new System.Drawing.Size(112, 24);
            this.butFirst.TabIndex = 18;
            this.butFirst.Text = "First";
            this.butFirst.UseVisualStyleBackColor = false;
            this.butFirst.Click += new System.EventHandler(this.butFirst_Click);
            // 
            // labelCineloopCounter
            // 
            this.labelCineloopCounter.AutoSize = true;
            this.labelCineloopCounter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCineloopCounter.ForeColor = System.Drawing.Color.Silver;
            this.labelCineloopCounter.Location = new System.Drawing.Point(537, 424);
            this.labelCineloopCounter.Name = "labelCineloopCounter";
            this.labelCineloopCounter.Size = new System.Drawing.Size(0, 13);
            this.labelCineloopCounter.TabIndex = 19;
            // 
            // labelPWGain
            // 
            this.labelPWGain.AutoSize = true;
            this.labelPWGain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPWGain.ForeColor = System.Drawing.Color.Silver;
            this.labelPWGain.Location = new System.Drawing.Point(537, 209);
            this.labelPWGain.Name = "labelPWGain";
            this.labelPWGain.Size = new System.Drawing.Size(0, 13);
            this.labelPWGain.TabIndex = 20;
            // 
            // labelPWFreq
            // 
            this.labelPWFreq.AutoSize = true;
            this.labelPWFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPWFreq.ForeColor = System.Drawing.Color.Silver;
            this.labelPWFreq.Location = new System.Drawing.Point(537, 223);
            this.labelPWFreq.Name = "labelPWFreq";
            this.labelPWFreq.Size = new System.Drawing.Size(0, 13);
            this.labelPWFreq.TabIndex = 21;
            // 
            // labelPWPower
            // 
            this.labelPWPower.AutoSize = true;
            this.labelPWPower.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPWPower.ForeColor = System.Drawing.Color.Silver;
            this.labelPWPower.Location = new System.Drawing.Point(537, 237);
            this.labelPWPower.Name = "labelPWPower";
            this.labelPWPower.Size = new System.Drawing.Size(0, 13);
            this.labelPWPower.TabIndex = 22;
            // 
            // labelPWPRF
            // 
            this.labelPWPRF.AutoSize = true;
            this.labelPWPRF.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPWPRF.ForeColor = System.Drawing.Color.Silver;
            this.labelPWPRF.Location = new System.Drawing.Point(537, 251);
            this.labelPWPRF.Name = "labelPWPRF";
            this.labelPWPRF.Size = new System.Drawing.Size(0, 13);
            this.labelPWPRF.TabIndex = 23;
            // 
            // labelCFMGain
            // 
            this.labelCFMGain.AutoSize = true;
            this.labelCFMGain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCFMGain.ForeColor = System.Drawing.Color.Silver;
            this.labelCFMGain.Location = new System.Drawing.Point(537, 314);
            this.labelCFMGain.Name = "labelCFMGain";
            this.labelCFMGain.Size = new System.Drawing.Size(0, 13);
            this.labelCFMGain.TabIndex = 24;
            // 
            // labelCFMFreq
            // 
            this.labelCFMFreq.AutoSize = true;
            this.labelCFMFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCFMFreq.ForeColor = System.Drawing.Color.Silver;
            this.labelCFMFreq.Location = new System.Drawing.Point(537, 328);
            this.labelCFMFreq.Name = "labelCFMFreq";
            this.labelCFMFreq.Size = new System.Drawing.Size(0, 13);
            this.labelCFMFreq.TabIndex = 25;
            // 
            // labelCFMPRF
            // 
            this.labelCFMPRF.AutoSize = true;
            this.labelCFMPRF.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCFMPRF.ForeColor = System.Drawing.Color.Silver;
            this.labelCFMPRF.Location = new System.Drawing.Point(537, 342);
            this.labelCFMPRF.Name = "labelCFMPRF";
            this.labelCFMPRF.Size = new System.Drawing.Size(0, 13);
            this.labelCFMPRF.TabIndex = 26;
            // 
            // pboxMELVAVEL
            // 
            this.pboxMELVAVEL.Image = ((System.Drawing.Image)(resources.GetObject("pboxMELVAVEL.Image")));
            this.pboxMELVAVEL.Location = new System.Drawing.Point(4, 28);
            this.pboxMELVAVEL.Name = "pboxMELVAVEL";
            this.pboxMELVAVEL.Size = new System.Drawing.Size(83, 28);
            this.pboxMELVAVEL.TabIndex = 29;
            this.pboxMELVAVEL.TabStop = false;
            // 
            // labelHospital
            // 
            this.labelHospital.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelHospital.ForeColor = System.Drawing.Color.Silver;
            this.labelHospital.Location = new System.Drawing.Point(120, 25);
            this.labelHospital.Name = "labelHospital";
            this.labelHospital.Size = new System.Drawing.Size(392, 14);
            this.labelHospital.TabIndex = 31;
            // 
            // labelPatient
            // 
            this.labelPatient.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelPatient.ForeColor = System.Drawing.Color.Silver;
            this.labelPatient.Location = new System.Drawing.Point(120, 39);
            this.labelPatient.Name = "labelPatient";
            this.labelPatient.Size = new System.Drawing.Size(392, 14);
            this.labelPatient.TabIndex = 33;
            // 
            // labelName
            // 
            this.labelName.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelName.ForeColor = System.Drawing.Color.LightYellow;
            this.labelName.Location = new System.Drawing.Point(21, 508);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(595, 14);
            this.labelName.TabIndex = 34;
            // 
            // ReadClip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.ClientSize = new System.Drawing.Size(642, 526);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelPatient);
            this.Controls.Add(this.labelHospital);
            this.Controls.Add(this.pboxMELVAVEL);
            this.Controls.Add(this.labelCFMPRF);
            this.Controls.Add(this.labelCFMFreq);
            this.Controls.Add(this.labelCFMGain);
            this.Controls.Add(this.labelPWPRF);
            this.Controls.Add(this.labelPWPower);
            this.Controls.Add(this.labelPWFreq);
            this.Controls.Add(this.labelPWGain);
            this.Controls.Add(this.labelCineloopCounter);
            this.Controls.Add(this.butFirst);
            this.Controls.Add(this.butLast);
            this.Controls.Add(this.labelDepth);
            this.Controls.Add(this.labelDyn);
            this.Controls.Add(this.labelPower);
            this.Controls.Add(this.labelFreq);
            this.Controls.Add(this.labelGain);
            this.Controls.Add(this.labelPreset);
            this.Controls.Add(this.labelProbeId);
            this.Controls.Add(this.labelFrameRate);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.butNext);
            this.Controls.Add(this.butPlay);
            this.Controls.Add(this.butPrevious);
            this.Controls.Add(this.menuStrip1);
            this.Name = "ReadClip";
            this.Text = "ReadClip";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ReadClip_Paint);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReadClip_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxMELVAVEL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// Matches DoDisplayCineloopCounter's signature, so that method can post itself to the UI
        /// thread through BeginInvoke.
        /// </summary>
        private delegate void UpdateStatusDelegate(int iValue);
    }
}
