/*
 * Shared constants for both ends of the remote control link: the two TCP ports, frame sizes, the
 * command and value strings of the text protocol, the data header size, and enums for commands,
 * image formats and compression. GetCommandCode turns a received command string into a CommandEnum
 * through an exact switch. It keeps each recognised string in a Hashtable, so repeat lookups skip
 * the switch. The wire text is each constant's value, which in several cases differs from its
 * name, such as PWD_FREQUENCY sending "PWD_FREQ".
 */
using System.Collections;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// Summary description for CommonConstantes.
	/// </summary>
	public class CommonConstantes
	{
		/// <summary>
		/// temporaire
		/// </summary>
		public const int TCP_TEST_PORT = 49152;
		/// <summary>
		/// Data connection port, one above the test port; CommandListener connects to it and
		/// DataReceiver listens on it.
		/// </summary>
		public const int DATA_PORT     = 49153;

		
		/// <summary>
		/// 512*288 = 147456 bytes.
		/// </summary>
		public const int	EXAGO_IMAGE_SIZE = 512*288; 
		/// <summary>
		/// The sizes below are truncated fractions of EXAGO_IMAGE_SIZE: 110592, 92160, 73728, 36864
		/// and 18432 bytes for 0.75, 0.625, 0.5, 0.25 and 0.125.
		/// </summary>
		public const int	EXAGO_COMPRESSED_SIZE_I       = (int)(0.75*EXAGO_IMAGE_SIZE);			
		public const int	EXAGO_COMPRESSED_SIZE_II      = (int)(0.625*EXAGO_IMAGE_SIZE);
		public const int    EXAGO_COMPRESSED_SIZE_III     = (int)(0.5*EXAGO_IMAGE_SIZE);
		public const int	EXAGO_COMPRESSED_SIZE_SMOOTHED= (int)(0.25*EXAGO_IMAGE_SIZE);
		public const int	EXAGO_COMPRESSED_SIZE_SMOOTHED4= (int)(0.125*EXAGO_IMAGE_SIZE);
		/// <summary>
		/// (4*128)*96 = 49152 bytes, independent of the image size above.
		/// </summary>
		public const int	EXAGO_DATA_SIZE = (4*128)*96; 

		public const string TEST_TEMP_NAME     = "PROBE_TEMP_TEST1.0";
		public const string TEST_MITI_NAME     = "PROBE_MITI_TEST1.0";
		public const string TEST_TCAPTURE_NAME = "PROBE_TCAPTURE1.0";
		public const string TEST_PROFIL_NAME   = "PROBE_PROFIL1.0";


		/// <summary>
		/// Command names; ConvertToEnum compares the received text with these values, not with the
		/// constant names.
		/// </summary>
		public const string TEST        = "TEST";
		public const string PROBE       = "PROBE";
		public const string USMODE      = "USMODE";
		public const string POWER       = "POWER";
		
		public const string FREQUENCY   = "FREQUENCY";
		public const string DEPTH       = "DEPTH";
		public const string FOCUS       = "FOCUS";
		public const string PWD_FREQUENCY = "PWD_FREQ";
		public const string CFM_FREQUENCY = "CFM_FREQ";
		public const string PWD_PRF     = "PWD_PRF";
	    public const string CFM_PRF     = "CFM_PRF";
		public const string B_HARMONIC	= "B_HARMONIC";
		/// <summary>
		/// Sent as "FOV", not "B_FOV".
		/// </summary>
		public const string B_FOV		= "FOV";
		public const string B_WIDE_BAND = "WIDE_BAND";
		public const string HARMONIC_STATE = "HARMONIC_STATE";
		public const string GATE_POSITION = "GATE_POS";
		public const string GATE_SIZE   = "GATE_SIZE";
		public const string GATE        = "GATE";
		public const string PWD_HIGHPRF = "PWD_HIGH_PRF";
		public const string PWD_DUPLEX  = "PWD_DUPLEX";
		public const string PWD_SIMPLEX = "PWD_SIMPLEX";
		public const string PWD_CFM_TRIPLEX = "PWD_CFM_TRIPLEX";
		public const string PWD_TDI     = "PWD_TDI";
		public const string PWD_LINE    = "PWD_LINE";
		public const string PWD_BURST	= "PWD_BURST";
		public const string BOX_POSITION = "BOX_POS";
		public const string BOX_SIZE    = "BOX_SIZE";
		public const string BOX         = "BOX";
		public const string CFM_BURST   = "CFM_BURST";
		public const string CFM_MULTILINE = "CFM_MULTILINE";
		public const string CFM_ENSEMBLE_SIZE = "CFM_ENS_SIZE";
		public const string FREEZE      = "FREEZE";
	    public const string UNFREEZE    = "UNFREEZE";
		public const string MI_TI		= "MITI";
		public const string MI_TI_K		= "MITI_K";
		public const string FRAME_RATE  = "FR";
		public const string NR_ELEMENT  = "NR_ELEM";
		public const string SCAN        = "SCAN";
		public const string SCAN_RLE    = "SCAN_RLE";
		/// <summary>
		/// Lowercase argument values; ConvertToEnum does not map them.
		/// </summary>
		public const string value_ON      = "on";
		public const string value_OFF	  = "off";
	    public const string value_ON6     = "on6";
		public const string value_ON4     = "on4";
		public	const string value_ON_SMOOTHED = "onS";
		public const string value_ON_SMOOTHED4 = "onS4";
		public const string value_ON_DATA = "onDATA";
	    public const string PALETTE       = "PALETTE";
		public const string LUT           = "LUT";
		public const string ALIVE         = "ALIVE";

		/// <summary>
		/// Data header length: byte 0 is the message code, byte 2 the compression, and bytes 4 to 7
		/// a little-endian length, as read by DataReceiver.DataNoWait.
		/// </summary>
		public const int    HEADER_SIZE    = 8;

		public	const string POWER_MODE   = "POWER_MODE";
		public const string value_MODEL   = "model";
		public const string value_CONSTANTE = "constante";

		public const string VOLT_MAX      ="VMAX";

		public const string OK       = "OK";
		public const string ERROR    = "ERROR";

		public const string CLOSE    = "CLOSE";

		/// <summary>
		/// undefined is last and is returned for any unmatched string. Some members differ from the
		/// string constants: PWD_TDI maps to PWD_TDI_SIMPLEX and MI_TI to MITI.
		/// </summary>
		public enum CommandEnum {TEST,PROBE,USMODE,FREEZE,UNFREEZE,POWER,POWER_MODE,CLOSE,VOLT_MAX,MITI,MITI_K,NR_ELEMENT,FRAME_RATE,ALIVE,
								 FREQUENCY,DEPTH,FOCUS,B_HARMONIC,B_FOV,B_WIDE_BAND,
								 PWD_FREQUENCY,PWD_PRF,GATE_POSITION,GATE_SIZE,GATE,PWD_BURST,PWD_HIGH_PRF,
								 PWD_SIMPLEX,PWD_DUPLEX,PWD_CFM_TRIPLEX,PWD_TDI_SIMPLEX,
								 CFM_FREQUENCY,CFM_PRF,
								 CFM_MULTILINE,CFM_BURST,BOX_POSITION,BOX_SIZE,BOX,CFM_ENSEMBLE_SIZE,
								 HARMONIC_STATE,SCAN,PALETTE,SCAN_RLE,PWD_LINE,LUT,undefined};

		public enum ImageExagoFormat {NORMAL,_6_BITS,_4_BITS,SMOOTHED,SMOOTHED4,DATA};
		/// <summary>
		/// NONE is 0 and RLE is 1, the values carried in header byte 2.
		/// </summary>
		public enum Compression {NONE,RLE};

		/// <summary>
		/// Created on the first lookup; holds only strings that matched a command.
		/// </summary>
		private static Hashtable	hashCommand;

	    public static CommandEnum GetCommandCode(string scommand)
		{
			CommandEnum rv=CommandEnum.undefined;

			// The initial capacity of 45 is only a sizing hint, and the table grows as needed.
			if(hashCommand==null) hashCommand = new Hashtable(45);
			// A null command makes the Hashtable lookup throw ArgumentNullException.
			object result = hashCommand[scommand];
			if(result!=null)
			{
				// already caomputed
				return (CommandEnum) result;
			}

			rv = ConvertToEnum(scommand);
			// Unknown strings are not cached, so each one runs the switch again.
			if(rv!=CommandEnum.undefined)
			{
				// store for future use
				hashCommand[scommand] = rv;
			}

			return rv; 
		}

		private static CommandEnum ConvertToEnum(string command)
		{
			// A C# switch on a string compares ordinally, so "test" or "TEST " does not match
			// TEST.
			switch(command)
			{
				case TEST:
					return CommandEnum.TEST;
				case PROBE:
					return CommandEnum.PROBE;
				case USMODE:
					return CommandEnum.USMODE;
				case FREEZE:
					return CommandEnum.FREEZE;
				case UNFREEZE:
					return CommandEnum.UNFREEZE;
				case POWER:
					return CommandEnum.POWER;
				case POWER_MODE:
					return CommandEnum.POWER_MODE;
				case CLOSE:
					return CommandEnum.CLOSE;
				case VOLT_MAX:
					return CommandEnum.VOLT_MAX;
				case MI_TI:
					return CommandEnum.MITI;
				case MI_TI_K:
					return CommandEnum.MITI_K;
				case FRAME_RATE:
					return CommandEnum.FRAME_RATE;
				case NR_ELEMENT:
					return CommandEnum.NR_ELEMENT;
				case ALIVE:
					return CommandEnum.ALIVE;
				case FREQUENCY:
					return CommandEnum.FREQUENCY;
				case DEPTH:
					return CommandEnum.DEPTH;
				case FOCUS:
					return CommandEnum.FOCUS;
				case B_HARMONIC:
					return CommandEnum.B_HARMONIC;
				case B_FOV:
					return CommandEnum.B_FOV;
				case B_WIDE_BAND:
					return CommandEnum.B_WIDE_BAND;
				case PWD_FREQUENCY:
					return CommandEnum.PWD_FREQUENCY;
				case PWD_PRF:
					return CommandEnum.PWD_PRF;
				case GATE_POSITION:
					return CommandEnum.GATE_POSITION;
				case GATE_SIZE:
					return CommandEnum.GATE_SIZE;
				case GATE:
					return CommandEnum.GATE;
				case PWD_BURST:
					return CommandEnum.PWD_BURST;
				case PWD_HIGHPRF:
					return CommandEnum.PWD_HIGH_PRF;
				case PWD_DUPLEX:
					return CommandEnum.PWD_DUPLEX;
				case PWD_SIMPLEX:
					return CommandEnum.PWD_SIMPLEX;
				case PWD_CFM_TRIPLEX:
					return CommandEnum.PWD_CFM_TRIPLEX;
				case PWD_TDI:
					return CommandEnum.PWD_TDI_SIMPLEX;
				case PWD_LINE:
					return CommandEnum.PWD_LINE;
				case CFM_FREQUENCY:
					return CommandEnum.CFM_FREQUENCY;
				case CFM_PRF:
					return CommandEnum.CFM_PRF;
				case CFM_MULTILINE:
					return CommandEnum.CFM_MULTILINE;
				case CFM_BURST:
					return CommandEnum.CFM_BURST;
				case BOX_POSITION:
					return CommandEnum.BOX_POSITION;
				case BOX_SIZE:
					return CommandEnum.BOX_SIZE;
				case BOX:
					return CommandEnum.BOX;
				case CFM_ENSEMBLE_SIZE:
					return CommandEnum.CFM_ENSEMBLE_SIZE;
				case HARMONIC_STATE:
					return CommandEnum.HARMONIC_STATE;
				case SCAN:
					return CommandEnum.SCAN;
				case PALETTE:
					return CommandEnum.PALETTE;
				case SCAN_RLE:
					return CommandEnum.SCAN_RLE;
				case LUT:
					return CommandEnum.LUT;
				default :
					return CommandEnum.undefined;
			}
		}
	}
}
