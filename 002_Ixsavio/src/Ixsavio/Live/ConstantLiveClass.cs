using System;
using System.Drawing.Imaging;

namespace Ixsavio.Live
{
	public class ConstantLiveClass
	{
		#region const

		#region TransmitFocus

		/// <summary>
		/// Transmit Focus 1
		/// </summary>
		public const int DEPTH1 = 0;

		/// <summary>
		/// Transmit Focus 2
		/// </summary>
		public const int DEPTH2 = 1;

		/// <summary>
		/// Transmit Focus 3
		/// </summary>
		public const int DEPTH3 = 2;

		/// <summary>
		/// Transmit Focus 4
		/// </summary>
		public const int DEPTH4 = 3;

        /// <summary>
        /// Transmit Focus 5
        /// </summary>
        public const int DEPTH5 = 4;

        /// <summary>
        /// Transmit Focus 6
        /// </summary>
        public const int DEPTH6 = 5;

		/// <summary>
		/// Tramsit Focus Maximum
		/// </summary>
        public const int MAXDEPTH = 6; 
		
		#endregion

		#region TransmitFocusDepth

		/// <summary>
		/// Transmit Focus 1
		/// </summary>
		public const int FOCUS1 = 0;

		/// <summary>
		/// Transmit Focus 2
		/// </summary>
		public const int FOCUS2 = 1;

		/// <summary>
		/// Transmit Focus 3
		/// </summary>
		public const int FOCUS3 = 2;

		/// <summary>
		/// Transmit Focus 4
		/// </summary>
		public const int FOCUS4 = 3;

		/// <summary>
		/// Transmit Focus 5
		/// </summary>
		public const int FOCUS5 = 4;

		/// <summary>
		/// Transmit Focus Maximum
		/// </summary>
		public const int MAXTXFOCUS = 5;

		#endregion

		#region TransmitFrequency

		/// <summary>
		/// Transmit Frequency 1
		/// </summary>
		public const int FREQ1 = 0;

		/// <summary>
		/// Transmit Frequency 2
		/// </summary>
		public const int FREQ2 = 1;

		/// <summary>
		/// Transmit Frequency 3
		/// </summary>
		public const int FREQ3 = 2;

		/// <summary>
		/// Transmit Frequency Maximum
		/// </summary>
		public const int MAXFREQUENCY = 3;

		#endregion

		#region Zoom

		/// <summary>
		/// Zoom 1
		/// </summary>
		public const float ZOOM1 = 1.5f;

		/// <summary>
		/// Zoom 2
		/// </summary>
		public const float ZOOM2 = 2f;

		/// <summary>
		/// Zoom 3
		/// </summary>
		public const float ZOOM3 = 3f;

		
		/// <summary>
		/// index zoom 1
		/// </summary>
		public const int IND_ZOOM1 = 0;

		/// <summary>
		/// index zoom 2
		/// </summary>
		public const int IND_ZOOM2 = 1;

		/// <summary>
		/// index zoom 3
		/// </summary>
		public const int IND_ZOOM3 = 2;
		
		/// <summary>
		/// Zoom ON
		/// </summary>
		public const int ZOOM_ON = 1;

		/// <summary>
		/// Zoom OFF
		/// </summary>
		public const int ZOOM_OFF = 0;

		#endregion

		#region TX Power

		/// <summary>
		/// Number of transmit voltage patterns
		/// </summary>
		public const int MAX_TX_VOLT_PATTERN = 4;

		/// <summary>
		/// Power 1
		/// </summary>
		public const int POWER1 = 0;

		/// <summary>
		/// Power 2
		/// </summary>
		public const int POWER2 = 1;

		/// <summary>
		/// Power 3
		/// </summary>
		public const int POWER3 = 2;

		/// <summary>
		/// Power 4
		/// </summary>
		public const int POWER4 = 3;

		#endregion

		#region Averaging

		/// <summary>
		/// Maximum Frame Averaging
		/// </summary>
		public const int MAX_FRAME_AVERAGE = 4;

		/// <summary>
		/// Minimum Frame Averaging
		/// </summary>
		public const int MIN_FRAME_AVERAGE = 0;

		/// <summary>
		/// Frame Averaging 1
		/// </summary>
		public const int AVERAGE1 = 0;

		/// <summary>
		/// Frame Averaging 2
		/// </summary>
		public const int AVERAGE2 = 1;

		/// <summary>
		/// Frame Averaging 3
		/// </summary>
		public const int AVERAGE3 = 2;

		/// <summary>
		/// Frame Averaging 4
		/// </summary>
		public const int AVERAGE4 = 3;
		
		#endregion

		#region Field

		/// <summary>
		/// Maximum step 
		/// </summary>
		public const int FRAMESTEP = 1;

		/// <summary>
		/// No Frame Averaging
		/// </summary>
		public const int NOFRAMEAVERAGING = 255;
		
		#endregion
		
		#region SteppingOfFunction

		/// <summary>
		/// Maximum step for 8 bits
		/// </summary>
		public const int MAXSTEPBYTE = 0xff;

		/// <summary>
		/// Minimum step for 8 bits
		/// </summary>
		public const int MINSTEPBYTE = 0x00;

		/// <summary>
		/// Maximum step for 8 bits
		/// </summary>
		public const int MAXSTEPSBYTE = 0x7F;

		/// <summary>
		/// Minimum step for 8 bits
		/// </summary>
		public const int MINSTEPSBYTE = -128;

		/// <summary>
		/// Maximum step for power
		/// </summary>
		public const int MAXBPOWER = 3;

		/// <summary>
		/// Minimum step for power
		/// </summary>
		public const int MINBPOWER = 0;

		/// <summary>
		/// Power step
		/// </summary>
		public const int POWERSTEP = 1;

		/// <summary>
		/// Brightness step for TGC slider
		/// </summary>
		public const int BRIGHTNESSSTEP = 8;

		/// <summary>
		/// TGC Slider Step
		/// </summary>
		public const int TGCSTEP = 8;

		#endregion

		#region TimeGainCompensation
		
		/// <summary>
		/// Maximum digital TGC value sent to the hardware
		/// </summary>
		public const int MAXDIGTGC = 120;

		/// <summary>
		/// Minimum digital TGC value sent to the hardware
		/// </summary>
		public const int MINDIGTGC = -120;

        /// <summary>
        /// Tgc Modification IXSAVIO3851   correspond sur la vu ducapteur à 60 dB et à 8192 - 180 = 8012
        /// On accepte encore jusqu'à -180.
        /// On impose une valeur mini à  -120 pour que l'image soit visible
        /// </summary>
        public const int RANGE_DIGTGC = MAXDIGTGC - MINDIGTGC;   // = 240

		/// <summary>
		/// Maximum digital TGC value Displayed on UI
		/// </summary>
		public const int MAXDIGTGC_UI = 120;

		/// <summary>
		/// Minimum digital TGC value Displayed On UI
		/// </summary>
		public const int MINDIGTGC_UI = -120;


		/// <summary> TGC Modification IXSAVIO3851, 
		/// nb de segment max sur le TGC considérée par le beamformer
		/// </summary>
		public const int MAX_RX_TGC_SEGMENT = 9;

		/// <summary>
		/// The TGC segment table size follows MAX_RX_TGC_SEGMENT, so both change together.
		/// </summary>
		public const int IND_RX_TGC_SEG_SIZE = MAX_RX_TGC_SEGMENT;
		/// <summary>
		/// 8192 = 2^13, so TGC indexes are 13-bit fixed point. A value of 4096 stands for one half.
		/// </summary>
		public const int TGC_RES = 8192;  // index resolution TGC  Fixed point 13 bits => IND_RX_SAMPLE_WIDTH
        /// <summary>
        /// Count of the TGC_NEAR/MIDDLE/FAR_LIMIT indexes 0..2, so it must stay one past the last
        /// of them.
        /// </summary>
        public const int MAX_RX_TGC_LIMT = 3;
        public const int TGC_NEAR_LIMIT = 0;
        public const int TGC_MIDDLE_LIMIT = 1;
        public const int TGC_FAR_LIMIT = 2;
		
		/// <summary>
		/// Nb TGC commands
		/// </summary>
		public const int NR_TGC = 4;

		#endregion

		#region Miscellaneous

		/// <summary>
		/// Bad M and TI Values
		/// </summary>
		public const float BAD_MI_TI_VALUES = 0f;//undefined value

		#endregion

		#endregion

		#region typedef

		/// <summary>
		/// Defins which Power calculation is done ind function of mechanical index
		/// </summary>
		public enum PrfSettingMode
		{
			/// <summary>
			/// MANUAL = 0 and AUTO = 1 by implicit numbering.
			/// </summary>
			MANUAL,
			AUTO
		}

		#endregion

		#region pwd const
		public const int PWDPRF = 0;
		public const int PWDBASELINE = 1;
		public const int PWDINVERT = 2;
		public const int PWDVOLUME = 3;
		public const int PWDWALLFILTER = 4;
		public const int PWDPOWER = 5;
		public const int PWDDEMODFREQ = 6;
		public const int PWDREADSPECTRUM = 7;
		public const int PWDTIMESCALE = 8;
		public const int PWDGATEPOSITION = 9;
		public const int PWDGATESIZE = 10;
		public const int PWDGAIN = 11;

		public const int PRFSTEP = 1;
		public const int PWDMAXPRF = 7;
		public const int PWDMINPRF = 1;
        public const int PWD_MAX_PRF_PATTERN = 6;

		public const int PRF1 = 0;
		public const int PRF2 = 1;
		public const int PRF3 = 2;
		public const int PRF4 = 3;
		public const int PRF5 = 4;
		public const int PRF6 = 5;
		

		public const int FILTERSTEP = 1;
		public const int MAXFILTER = 2;
		public const int MINFILTER = 0;

		public const int PWDPOWERSTEP = 1;
		public const int MAXPWDPOWER = 3;
		public const int MINPWDPOWER = 0;

		public const int ANATGC_ZERO = 128;
		/// <summary>
		/// 0.15625 = 40/256, so the full gain range 0..255 maps to about 0..39.8 dB. For example,
		/// 128 * 0.15625 = 20 dB.
		/// </summary>
		public const float PWD_GAIN_TO_DB = 0.15625f;
		/// <summary>
		/// Sixteen steps of 16 span the 0..255 range.
		/// </summary>
		public const int PWDGAINSTEP = 16;
		public const int MAXPWDGAIN_OLD = 7;
		/// <summary>
		/// MAXPWDGAIN_OLD = 7 is the last index of afltPWDGain (8 entries, 3 dB apart). MAXPWDGAIN
		/// covers the 0..255 byte scale.
		/// </summary>
		public const int MAXPWDGAIN = 255;
		public const int MINPWDGAIN = 0;
		
		public const int BASELINESTEP = 1;
		public const int MAXBASELINE = 8;
		public const int MINBASELINE = 0;

		public const int PWDFREQUENCYSTEP = 1;
		public const int MAXPWDFREQUENCY = 3;
		public const int MINPWDFREQUENCY = 0;

		
		public const int PWDVOLUMESTEP = 1;
		public const int MAXPWDVOLUME = 15;
		public const int MINPWDVOLUME = 0;
		public const int DEFAULT_PWD_VOLUME = 7;

		public const int PWD_INIT_GATE_POSITION = 45;
		public const int PWD_INIT_ANGLE = 60;

		/// <summary>
		/// Warning band 60..120 lies outside the PI2MIN..PI2MAX band of 80..100.
		/// </summary>
		public const int PI2MINWARNING = 60;
		public const int PI2MAXWARNING = 120;

        public const int PWD_ANGLE_MAX = 180;
        public const int PWD_ANGLE_MIN = 0;
        public const int PWD_ANGLE_STEP = 10;
		/// <summary>
		/// Declared short while the neighbouring limits are int; comparisons promote it to int.
		/// </summary>
		public const short PI2MIN = 80;
		public const short PI2MAX = 100;
		
		public const int PWD_MAX_GATE_SIZE = 10;
		public const int PWD_MIN_GATE_SIZE = 1;
		public const int GATE_STEP = 1;
        public const int PWD_MAX_GATE_PATTERN = 6;

		public const int PWD_MIN_PULSE = 2;
		public const int PWD_MAX_PULSE = 15;

		public const int PWD_VOLTAGE = 806400; //traduction de 96 à 200V

        public const int MAX_PMAX = 3154176;
        public const int PW_INIT_BURST = 3;

        public const int MAX_HVMAX = 83;
        public const int MIN_HVMAX = 25;

        /// <summary>
        /// Slope and offset for a linear conversion to a hardware voltage byte. Results must be
        /// clamped to MAX_HW_VOLTAGE (255).
        /// </summary>
        public const float VP_SLOPE = 2.070707f;
        public const byte VP_OFFSET = 82;
        public const byte MAX_HW_VOLTAGE = 255;

		/// <summary>
		/// Nine entries, so valid indexes run from MINBASELINE to MAXBASELINE (0..8).
		/// </summary>
		public static int[] aiBaseline = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
		public static float[] afltPWDGain = new float[] { 0f, 3f, 6f, 9f, 12f, 15f, 18f, 21f };
		/// <summary>
		/// Three entries, matching the MINFILTER..MAXFILTER range of 0..2.
		/// </summary>
		public static float[] afltWallFilter = new float[] { 50f, 100f, 200f };
		/// <summary>
		/// Index 0 is a placeholder, so indexes PWDMINPRF..PWDMAXPRF (1..7) select 2000..16000 Hz.
		/// Neighbouring entries differ by a factor of about sqrt(2).
		/// </summary>
		public static float[] afltPWDPRFFrequency = new float[] { 0f, 2000f, 2828f, 4000f, 5657f, 8000f, 11313f, 16000f };
		#endregion

		#region Steering
		public const int INIT_STEERING = 0;
		public const int STEERINGSTEP = 5;
		public const int MAXSTEERING = 15;
		public const int MINSTEERING = -15;
		#endregion Steering

		#region #defineIxsavio

		#region CfmConst
		public const int STARTCFM = 1;
		public const int STOPCFM = 0;

		public const int MAXCFMFREQUENCY = 3;
		public const int CFMFREQUENCYSTEP = 1;
		public const int MINCFMFREQUENCY = 0;
        public const int CFM_MAX_PRF_PATTERN = 6;
		
		//new format from the previous 
		public const int CFM_INIT_DISPLAY = 128;
		public const int CFM_INIT_PACKETSIZE = 1;
		public const int CFM_INIT_MULITILINE = 0;
		public const int CFM_INIT_LINECOLOR = 2;
		public const int CFM_INIT_LINEINDECFACTOR = 1;
		public const int CFM_INIT_PERSISTENCE = 0;
		public const int CFM_INIT_SENSITIVITY = 0;
		public const int CFM_INIT_BURST = 5;
		public const int CFM_MAX_THRESHOLDFILTER = 3;
		//ADD for Shift of Box Data
		public const int CFM_BOX_POSITION_SHIFT_VALUE = 256;

		
		public const int CFM_INIT_BOX_POSITION = 32;

		// param multiline non utilisé
		public const int CFM_INIT_BOX_NB_OF_LINES = 64;		
		public const int CFM_MIN_LINE_POSITION = 0;
		public const int CFM_MAX_LINE_POSITION = 126;
		
		public const int CFM_MAX_NBLINE_BOX = 58;
		public const int CFM_MIN_NBLINE_BOX = 6;

		public const int CFM_MINSAMPLE_NB = 96;

		/// <summary>
		/// Maximum Pixel size on large format.
		/// </summary>
		public const int CFM_MAX_LARGE_PIXEL_SIZE = 192;

		public const int FSRF_HIGH = 30000000;
		public const int FSRF_LOW = 15000000;

		
		
		public const float CFM_GAIN_TO_DB = 0.15625f;
		public const int CFMGAINSTEP = 16;
		public const int CFMMAXGAIN = 255;
		public const int CFMMINGAIN = 0;

		public const int CFMDATAINSAMPLINGRATIO = 0;	//not used
		public const int CFMPACKETSIZE = 1;
		public const int CFMMULTILINE = 2;
		public const int CFMLINECOLOR = 3;
		public const int CFMPRF = 4;
		public const int CFMROISTART = 5;	//not used
		public const int CFMLINEINDECFACTOR = 6;
		public const int CFMPERSISTENCE = 7;
		public const int CFMSENSITIVITY = 8;
		public const int CFMINVERSION = 9;
		public const int CFMTHRESHOLDFILTER = 10;
		public const int CFMWALLFILTER = 11;
		public const int CFMGAIN = 12;
		public const int CFMDEMODFREQ = 13;
		public const int CFMTHRESHOLD = 14;
		public const int CFMLPF = 15;
		public const int CFMMULTILINEPRF = 16;
		
		public const int CFMSETBURST = 0;
		public const int CFMSETPACKETSIZE = 1;
		public const int CFMSETSENSITIVITY = 2;
		public const int CFMSETWALLFILTER = 3;
		public const int CFMSETTHVELOCITY = 4;
		public const int CFMSETTHPOWERRATIO = 5;
		public const int CFMSETTHTURBULENCE = 6;
		public const int CFMSETTHPOWERAC = 7;
		public const int CFMSETTHPOWERHPF = 8;
		public const int CFMSETLPFBW = 9;
		public const int CFMSETLPFDELAY = 10;
		public const int CFMSETPRF = 11;
		public const int CFMSETMULTILIGNE = 12;
		public const int CFMSETPERSISTENCE = 13;
		
		/// <summary>
		/// Count of the CFMSET* indexes 0..13, so it must stay one past CFMSETPERSISTENCE.
		/// </summary>
		public const int CFMSETMAXSETTING = 14;
		public const int CFMSETMAXINDEX = 4;

		public const int CFMINITBURST = 5;
		public const int CFMINITPACKETSIZE = 1;
		public const int CFMINITSENSITIVITY = 2;
		public const int CFMINITWALLFILTER = 0;
		public const int CFMINITTHVELOCITY = 5;
		public const int CFMINITTHPOWERRATIO = 8;
		public const int CFMINITTHTURBULENCE = 0;
		public const int CFMINITTHPOWERAC = 0;
		public const int CFMINITTHPOWERHPF = 9;

		public const int CFMINITLPFBW = 320476702;  //new FIR filter 320476702   
		public const int CFMINITLPFDELAY = 27;

		public const string strFileCfmSettings = @"\Nand Flash\CfmSettings.melvavel";
		public const int CFMMAXPRF = 9;
		public const int CFMMINPRF = 1;

		public const int CFMWFSTEP = 1;
		public const int CFMMAXWF = 7;
		public const int CFMMINWF = 1;

		public const int CFMPOWERSTEP = 1;
		public const int MAXCFMPOWER = 3;
		public const int MINCFMPOWER = 0;

		public const int CFMBURSTSTEP = 1;
		public const int MINCFMBURST = 0;

		public const int CFMTHPWRRATIOSTEP = 1;
		public const int MINCFMTHPWRRATIO = 0;

		public const int CFMPACKETSIZESTEP = 1;
		public const int MAXCFMPACKETSIZE = 2;
		public const int MINCFMPACKETSIZE = 0;

		public const int CFMPERSISTENCESTEP = 1;
		public const int MAXCFMPERSISTENCE = 7;
		public const int MINCFMPERSISTENCE = 0;

		public const int CFMTHVELOCITYSTEP = 1;
		public const int MINCFMTHVELOCITY = 0;

		public const int CFMMULTILINESTEP = 1;
		public const	int MAXCFMMULTILINE = 3;
		public const int MINCFMMULTILINE = 0;

		public const int CFMSENSITIVITYSTEP = 1;
		public const int MAXCFMSENSITIVITY = 3;
		public const int MINCFMSENSITIVITY = 1;

		/// <summary>
		/// Index 0 is unused, and CFMMINPRF..CFMMAXPRF (1..9) select 500..16000 Hz. The array
		/// length must stay CFMMAXPRF + 1.
		/// </summary>
		public static float[] afltCFMPRFFrequency = new float[] { 0f, 500f, 1000f, 2000f, 2828f, 4000f, 5657f, 8000f, 11313f, 16000f };
		/// <summary>
		/// Three burst lengths. Any index into this array must be 0..2.
		/// </summary>
		public static int[] ai_CFM_BURST = new int[] { 2, 5, 7 };
		/// <summary>
		/// Sixteen rows of three columns. Row index and column index must stay within these bounds
		/// when reading the table.
		/// </summary>
		public static int[,] ai_CFM_LPFBW = new int[,]
		{
			{ 7, 5, 4 },
			{ 7, 5, 4 },
			{ 7, 5, 4 },
			{ 6, 4, 3 },
			{ 5, 3, 3 },
			{ 5, 3, 2 },
			{ 5, 3, 2 },
			{ 4, 2, 1 },
			{ 4, 2, 1 },
			{ 4, 2, 1 },
			{ 3, 1, 1 },
			{ 3, 1, 0 },
			{ 3, 1, 0 },
			{ 3, 1, 0 },
			{ 3, 1, 0 },
			{ 3, 1, 0 }
		};
		/// <summary>
		/// Five entries each for the threshold tables. Indexes above 4 throw.
		/// </summary>
		public static int[] CFM_ARRAY_POWERRATIO = new int[] { 0, 4, 8, 14, 20 };
		public static int[] CFM_ARRAY_MINVELOCITY = new int[] { 2, 4, 6, 8, 10 };
		#endregion

		#region Doppler Power

        /// <summary>
        /// DP mode off.
        /// </summary>
        public const int POWER_DOPPLER_OFF = 0;

        /// <summary>
        /// DP mode on.
        /// </summary>
        public const int POWER_DOPPLER_ON = 1;
		#endregion

        #region Probes

        public const int CONNECTORPROBE1 = 0;
        public const int CONNECTORPROBE2 = 1;
        /// <summary>
        /// Count of the connector indexes 0 and 1.
        /// </summary>
        public const int MAXCONNECTORPROBES = 2;

        #region Probe Id
        /// <summary>
        /// Probe IDs hold the model code in the high byte with a low byte of zero, which is the
        /// form ReadableProbeCode produces.
        /// </summary>
        public const int ID_NOPROBE = 0x0000;
        public const string NAME_NOPROBE = "No_Probe";

        public const int ID_L738P = 0x0a00;
        public const string NAME_L738P = "L738P";

        public const int ID_L760P = 0x0c00;
        public const string NAME_L760P = "L760P";

        public const int ID_C360V = 0x0300;
        public const string NAME_C360V = "C360V";


        public const int ID_E610P = 0x0700;
        public const string NAME_E610P = "E610P";

        public const int ID_C614P = 0x0800;
        public const string NAME_C614P = "C614P";

        public const int ID_C320A = 0x1400;
        public const string NAME_C320A = "C320A";

        public const int ID_C360A = 0x1100;
        public const string NAME_C360A = "C360A";

        public const int ID_C360R = 0x1900;
        public const string NAME_C360R = "C360R";

        public const int ID_E610A = 0x1300;
        public const string NAME_E610A = "E610A";

        public const int ID_E610R = 0x1a00;
        public const string NAME_E610R = "E610R";

        public const int ID_L3130B = 0x2300;
        public const string NAME_L3130B = "L3130B";

        public const int ID_L3180B = 0x2400;
        public const string NAME_L3180B = "L3180B";

		#endregion

		#endregion

		#region Brightness

		public const int MIDDLEBRIGHTNESS = 128;

		#endregion

		#region BB

		public const bool BB_LEFT = false;
		public const bool BB_RIGHT = true;

		#endregion

		#region MMODE

		/// <summary>
		/// First value of M line position
		/// </summary>
		public const int M_MIN_LINE_POSITION = 0;

		/// <summary>
		/// Last value of M line position
		/// </summary>
		public const int M_MAX_LINE_POSITION = 126;

		/// <summary>
		/// Middle value of M line position
		/// </summary>
		public const int M_INIT_LINE_POSITION = 63;

		/// <summary>
		/// Step for mouse in Geometry mode
		/// </summary>
		public const int MOUSE_STEP = 3;

        #endregion

        #region miscellaneous

        #region scan loop
		public const int RUNSCANLOOP = 1;
		public const int STOPSCANLOOP = 0;
		#endregion
		
		#region state for cine

		public const byte SAVED_CINELOOP = 1;
		public const byte UNSAVED_CINELOOP = 0;
		
		/// <summary>
		/// number of raw image keet fot a NAND Flash setting. allow to make Circular buffer
		/// </summary>
		public const int RAWIMAGE_NUMBER = 124;

		/// <summary>
		/// go to first image
		/// </summary>
		public const int CINE_FIRST = 0;

		/// <summary>
		/// go to previous image
		/// </summary>
		public const int CINE_PREVIOUS = 1;

		/// <summary>
		/// play cineloop
		/// </summary>
		public const int CINE_PLAY = 2;

		/// <summary>
		/// suspend cineloop
		/// </summary>
		public const int CINE_PAUSE = 3;

		/// <summary>
		/// go to next image
		/// </summary>
		public const int CINE_NEXT = 4;

		/// <summary>
		/// go to the last image
		/// </summary>
		public const int CINE_LAST = 5;

		public const int SWEEPLINE_NUMBER = 1536;

		/// <summary>
		/// The cine commands form blocks of six per mode, starting at 6 * mode (CINE_MMODE 1 gives
		/// 6..11, CINE_PWMODE 2 gives 12..17, CINE_CFMMODE 3 gives 18..23). The offsets within a
		/// block match CINE_FIRST..CINE_LAST.
		/// </summary>
		public const int CINE_M_FIRST = 6;
		public const int CINE_M_PREVIOUS = 7;
		public const int CINE_M_PLAY = 8;
		public const int CINE_M_PAUSE = 9;
		public const int CINE_M_NEXT = 10;
		public const int CINE_M_LAST = 11;

		public const int CINE_PW_FIRST = 12;
		public const int CINE_PW_PREVIOUS = 13;
		public const int CINE_PW_PLAY = 14;
		public const int CINE_PW_PAUSE = 15;
		public const int CINE_PW_NEXT = 16;
		public const int CINE_PW_LAST = 17;

		public const int CINE_CFM_FIRST = 18;
		public const int CINE_CFM_PREVIOUS = 19;
		public const int CINE_CFM_PLAY = 20;
		public const int CINE_CFM_PAUSE = 21;
		public const int CINE_CFM_NEXT = 22;
		public const int CINE_CFM_LAST = 23;

		/// <summary>
		/// A mode times 6 plus a command offset 0..5 gives the CINE_* command above.
		/// </summary>
		public const int CINE_BMODE = 0;
		public const int CINE_MMODE = 1;
		public const int CINE_PWMODE = 2;
		public const int CINE_CFMMODE = 3;

		#endregion

		#region SaveImage
		public const int SAVE_IMAGE_BMP = 0;
		public const int SAVE_IMAGE_RAW = 1;
        public const int READ_IMAGE_RAW = 2;
		#endregion


		#region StoreBG
		public const int STORE_BG = 1;
		public const int RESTORE_BG = 0;
		#endregion


        /// <summary>
        /// Values are implicit from BMP = 0, so reordering members changes the stored integers: BMP
        /// 0, JPG 1, AVI 2, RAW 3, DICOM 4.
        /// </summary>
        public enum enumImageFormat : int
        {
            BMP = 0,
            JPG,
            AVI,
            RAW,
            DICOM 
        }

        /// <summary>
        /// Returns BMP for a null string and for any name that does not match an enumImageFormat
        /// member, so callers never get an exception. The match is case-sensitive, so "jpg" falls
        /// back to BMP.
        /// </summary>
        public static ConstantLiveClass.enumImageFormat ParseEnumImageFormat(string str)
        {
            ConstantLiveClass.enumImageFormat imageFormat;

            if (str != null)
            {
                try
                {
                    // Enum.Parse also accepts a numeric string such as "7" and casts it without a
                    // range check, so the result can lie outside the declared members.
                    imageFormat = (ConstantLiveClass.enumImageFormat)Enum.Parse(typeof(ConstantLiveClass.enumImageFormat),
                                    str, false);
                }
                catch
                {
                    imageFormat = ConstantLiveClass.enumImageFormat.BMP;
                }
            }
            else
            {
                return ConstantLiveClass.enumImageFormat.BMP;
            }

            return imageFormat;
        }


        #region logicaldrive
        /// <summary>
		/// Internal media
		/// </summary>
		public const string FLASH = @"\NAND Flash";	// Nand Flash

		/// <summary>
		/// Micro Hard disk
		/// </summary>
		public const string HDD =  @"\NAND Flash";  // Nand Flash

		/// <summary>
		/// USB support
		/// </summary>
		public const string USB =  @"\Hard Disk";
		#endregion

		#region Refactory

        /// <summary>
        /// Implicit values 0..2 after Nothing = 0.
        /// </summary>
        public enum enumTestFactory : int
        {
            Nothing = 0,
            Scanning,
            OneLine
        }
		#endregion

		#region temporaryDirectory
		public const string TEMP_DIR = @"\Temp";
		#endregion



		// Header index

		public const int PROBEID_OFFSET = 0;
		public const int xxx_OFFSET = 1;

        #region utilite
        /// <summary>
        /// The float cast of Math.PI is kept before dividing, so DEG_RAD carries float precision
        /// even though it is declared double.
        /// </summary>
        private const float PI = (float)(Math.PI);
        public const double DEG_RAD = PI / 180.0;


        /// <summary>
        /// Implicit values 0..3. Inserting a member shifts every later value.
        /// </summary>
        public enum eClipTransfert : int
        {
             READ_CLIP = 0,
             SAVE_CLIP,
             READ_CLIP_PACKET,
             SAVE_CLIP_PACKET
         }

		public static int ReadableProbeCode(ushort code)
		{
			// Swaps the two bytes of the code, so a raw 0x000A reads as 0x0A00 and matches
			// ID_L738P. The result always fits in 16 bits, because the ushort is widened to int
			// before shifting.
			return ((code >> 8) | ((code & 0xff) << 8));
		}
		#endregion

        #endregion


		#region Rx beam former
		/// <summary>
		/// MAX_RX_FOCUS is max(MAX_RX_LINE_NB, MAX_RX_LINE_NB_CFM) = MAX_RX_LINE_NB
		/// Since we don't support more focus than lines.
		/// </summary>
		public const int MAX_RX_FOCUS = 512;

        // Hack for very low res screen 
        /// <summary>
        /// Value used by User IHM  must be <=  MAX_RX_FOCUS
        /// </summary>
        public const int MAX_RX_FOCUS_LOADED = MAX_RX_FOCUS - 2; // 510

		/// <summary>
		/// Value fixed for B mode
		/// 
		/// Max Aperture for RF hardware, must be <= MAX_RX_FOCUS
		/// </summary>
		public const int MAX_RX_APERTURE = 128; // here use only 126 for odd probe

        // Hack for very low resolution screen, if IXSAVIO3 needs MAX_RX_APERTURE  change IHM resolution
        public const int MAX_RX_APERTURE_LOADED = MAX_RX_APERTURE - 2; // 126  

		/// <summary>
		/// Depend on specified probe.  
		/// </summary>
		public const int MAX_PIEZO_PER_PROBE = 128;

		/// <summary>
		/// Only one lens on the probe
		/// </summary>
		public const int MAX_PIEZO_PER_LENS = 32;

		public const int MAX_RX_DELAY = 255;
		#endregion

		#region  TxGen
		public const int MAX_TX_DELAY = 255;

		public const int MIN_TX_DELAY = 0;
        #endregion

        #region BeamFormer general
		/// <summary>
		/// Beamformer convention shift right to get 13 precision fixed point from integer 
		/// </summary>
		public const int CONV_SHIFT = 8192;  // was CONV_MULT ; division by CONV_SHIFT = shift right 13 
		// 1/ c = 1/1540 = 6.49E-4 = 5,316086 = 43583 / 8192
		// 1/ fs = 1/ 60E6 = 1.6667E-8 = 136,5333 = 1118497 / 8192


		public const int ACQ_FREQ = 60000000;
		
		public const int SPEEDOFSOUND = 1540;

		public const int MAX_SAMPLE_DEPTH_HF = 8192; // 13 bits

		public const int MAX_SAMPLE_DEPTH_LF = 16384; // 14 bits

		public const int MAX_RX_KA_GAIN = 255;
		public const int MIN_RX_KA_GAIN = 0;

		public const float MM_TO_M = 0.001f;
		public const float M_TO_MM = 1000;

		public const byte HIGH_FREQ = 1;

		// index of array for transmit frequency depending of mode
		public const byte INDEX_CFM = 126;
		public const byte INDEX_PWD = 127;
		#endregion

		#region BPF
		public const int MAX_RX_BPF_DEPTH = 128;
		/// <summary>
		/// Two less than MAX_RX_BPF_DEPTH, following the same pattern as the other _LOADED limits.
		/// </summary>
		public const int MAX_RX_BPF_DEPTH_LOADED = 126;
		public const int MAX_RX_BPF_COEF = 12;
		public const int MAX_RX_BPF_COEF_WIDTH = 16;
		public const int MAX_RX_BPF_FILTER = 14;
		#endregion

		#region LogShapes
	
		/// <summary>
		/// MAX_RX_LOG_SHAPE_PATTERN (8) is the count of the LOG_SHAPE1..8 indexes 0..7.
		/// </summary>
		public const int MAX_RX_LOG_SHAPE = 7;
		public const int MAX_RX_LOG_SHAPE_PATTERN = 8;
		public const int MIN_RX_LOG_SHAPE_PATTERN = 0;
		public const int DYNAMICSTEP = 1;

		/// <summary>
		/// Count of the LOG_DYNAMIC..LOG_SATURATION parameter indexes 0..4.
		/// </summary>
		public const int MAX_RX_LOG_SHAPE_PARAM = 5;

		public const int LOG_SHAPE1 = 0;
		public const int LOG_SHAPE2 = 1;
		public const int LOG_SHAPE3 = 2;
		public const int LOG_SHAPE4 = 3;
		public const int LOG_SHAPE5 = 4;
		public const int LOG_SHAPE6 = 5;
		public const int LOG_SHAPE7 = 6;
		public const int LOG_SHAPE8 = 7;

        public const int LOG_DYNAMIC = 0;
        public const int LOG_FOOT = 1;
        public const int LOG_JUNCTION = 2;
        public const int LOG_ATTENUATION = 3;
        public const int LOG_SATURATION = 4;

		// ranges 

		public const int LOG_SHIFT_B1 = 6;
		/// <summary>
		/// Scale factor for the first log-shape parameter; dividing by LOG_MULT_B1 equals a right
		/// shift of LOG_SHIFT_B1 bits.
		/// </summary>
		public const int LOG_MULT_B1 = 1 << LOG_SHIFT_B1;   // 2^6 = 64

		public const int LOG_SHIFT_B2 = 15;
		public const int LOG_MULT_B2 = 1 << LOG_SHIFT_B2;  // 2^15 = 32768

/////////////////// MOD shift to be compted in HDL to be coherent with
		// order 4 and CIC  (W4 = 64*32768/1024= 2048

		public const int LOG_SHIFT_B3 = LOG_SHIFT_B2;
		/// <summary>
		/// B3 and B4 share B2's shift, so changing LOG_SHIFT_B2 rescales all three together.
		/// </summary>
		public const int LOG_MULT_B3 = 1 << LOG_SHIFT_B3;

		public const int LOG_SHIFT_B4 = LOG_SHIFT_B2;
		public const int LOG_MULT_B4 = 1 << LOG_SHIFT_B4;

		public const int LOG_SHIFT_B5 = 0;
		/// <summary>
		/// A shift of 0 gives a multiplier of 1, so this parameter is used unscaled.
		/// </summary>
		public const int LOG_MULT_B5 = 1 << LOG_SHIFT_B5;

		public const int LOG_NOISEREJECT_STEP = 16;
		public const int LOG_NOISEREJECT_MAX = 240;

		#endregion


		#region RxSequencer

		public const int DEFAULT_RXSAMPLEREND = 383;
		/// <summary>
		/// Equals (383 - 1) / 2 = 191, so both values change together.
		/// </summary>
		public const int DEFAULT_HALF_RXSAMPLEREND = 191;

        public const int MAX_SEQHLINESTART = 127;
        public const int MAX_RXSAMPLERINC = 127;
        public const int MAX_RXSAMPLERSTART = 127;

		public const int INIT_SEQCOEFAVERAGE = 128;
		
		public const int MAX_CFMSEQHLINESTART = 32;
		public const int MAX_CFMRXSAMPLERINC = 32;
		public const int MAX_CFMRXSAMPLERSTART = 32;
		#endregion

		#region Transmit
		 /// <summary>
		 /// Indented differently from the rest of the region; the value is used as given.
		 /// </summary>
		 public const int CFM_OFFSET_POSITION = 2;

		public const int BMODE_BURST = 0;
        public const int PWDMODE_BURST = 15;
		
        public const int BMODE_DSMOD = 255;

        public const int PWDMODE_DSMOD = 200;
        
        public const int MAX_DSMOD = 255;
        public const int MIN_DSMOD = 85;
		#endregion
		#endregion

        #region calcul  temps tche

        public const float SCANCONVERTERTIME = 0.02034174f;  // 512x512
		public const float TRANSFERFPGAMEMORY = 0.000618f;
        public const float BEAMFORMERTIMEHIGH = 0.0018f;
        public const float BEAMFORMERTIMELOW = 0.0035f;

		public const float TRANSFERCFMFPGAMEMORY = 3.8625e-05f;
        public const float CFMSCANCONVERTERTIME = 0.032f;
        public const float PRFMAXBEAMFORMERTIMEHIGH = 7.26e-6f;
        public const float PRFMAXBEAMFORMERTIMELOW = 20.55e-6f;
        public const float PRFMAXMUX = 2.3e-6f;
        public const float PRFMAXONOFFMUX = 5.0e-6f;
        #endregion
        
        /// <summary>
        /// Count of the auto-select parameter indexes INDEXOFFREQUENCY (0) and INDEXOFFOCUS (1).
        /// </summary>
        public const short MAXPARAMETERSAUTOSELCT = 2;
        public const byte INDEXOFFREQUENCY = 0;
        public const byte INDEXOFFOCUS = 1;

        #region PA filter const

        public const int DEFAULT_LISSAGE2D_USER = 0;
        
        #endregion  PA

        #region const Phased Array
        public const int PHASED_ARRAY_NR_VIRTUAL_LINE = 127;
        /// <summary>
        /// Integer division: 127 / 2 = 63, so the central line is index 63 of 0..126.
        /// </summary>
        public const int PHASED_ARRAY_VIRTUAL_CENTRAL_LINE = PHASED_ARRAY_NR_VIRTUAL_LINE / 2;
        /// <summary>
        /// Stores 127 / 2 + 1 = 64 lines, which covers the central line and one half of the
        /// symmetric fan.
        /// </summary>
        public const int PHASED_ARRAY_NR_STORED_LINE = PHASED_ARRAY_NR_VIRTUAL_LINE / 2 + 1;
        #endregion

	}
}
