/*
 * Wraps a native DICOM library through P/Invoke. It builds DICOM images from a screen area or a
 * BMP file, reads and writes their string attributes, saves them and sends them to a remote node
 * for echo, store or print, and it also offers network diagnostics. Each public operation creates
 * native handles, runs its steps while the result code stays 0, captures the native error text on
 * failure, then releases every handle. The captured text sits in one static field shared by all
 * callers, so GetLastErrorString returns the latest failure's message until another operation
 * clears it.
 */
using System;
using System.Runtime.InteropServices;
using Melvavel.Serialization;
using System.Drawing;
using System.IO;
using System.Collections;

namespace Melvavel.Dicom
{
////////////////////////////////////////////////////////////////////
	public class DicomNode
	{
		public	string	CallingAE;
		public	string	CalledAE;
		public	string	HostName;
		public	int		Port;
		//
		public DicomNode()
		{
		}
	}

////////////////////////////////////////////////////////////////////
	public class DICOMCE
	{
		public const int DEBUG_LEVEL	= 2;
		public const int SILENT_LEVEL	= 7;

		/// <summary>
		/// Fixed char counts of the AE-title and host-name arrays in dicom_node_t; HOSTNAME_SIZE
		/// also sizes the buffer GenerateUID reads into.
		/// </summary>
		private const int AE_SIZE = 17;
		private const int HOSTNAME_SIZE = 65;
		/// <summary>
		/// Error text cached by SetLocalError; while null, GetLastErrorString asks the native
		/// library instead.
		/// </summary>
		private static string strLastErrorString = null;

		/// <summary>
		/// Starting value for handles before creation; the release calls below run on every path,
		/// including when creation failed.
		/// </summary>
		public const uint INVALID_HANDLE = 0xffffffff;


		//////////////////////////////////////////////////
		public enum MELVAVEL_ADAPTER_QUERY
		{
			MELVAVEL_GET_MEDIA_CONNECT_STATUS	= 1,
			MELVAVEL_GET_HARDWARE_STATUS			= 2,
			MELVAVEL_GET_XMIT_OK					= 3,
			MELVAVEL_GET_RCV_OK					= 4,
			MELVAVEL_GET_XMIT_ERROR				= 5,
			MELVAVEL_GET_RCV_ERROR				= 6,
			MELVAVEL_GET_RCV_CRC_ERROR			= 7,
			MELVAVEL_GET_RCV_OVERRUN				= 8,
			MELVAVEL_GET_XMIT_UNDERRUN			= 9,
			MELVAVEL_GET_PERMANENT_ADDRESS		= 10,
			MELVAVEL_GET_CURRENT_ADDRESS			= 11,
			MELVAVEL_GET_RCV_NO_BUFFER			= 12,
			MELVAVEL_GET_FRAME_ALIGNMENT_ERROR	= 13
		}

		//////////////////////////////////////////////////
		public enum image_type_t
		{
			BMP		= 0,
			JPEG	= 1
		}

		//////////////////////////////////////////////////
		public enum compression_t
		{
			NoCompression			= 0 ,
			RleCompression			= 1 ,
			JpegLSCompression		= 2 ,
			JpegLSLosslessCompression = 3
		}        


		//////////////////////////////////////////////////
		public enum interpretation_t
		{
			Palette		= 0 ,
			RGB			= 1 ,
			Monochrome	= 2
		}


		//////////////////////////////////////////////////
		public enum node_type_t
		{
			Unknown		= 0 ,
			Store		= 1 ,
			Print		= 2
		}

		//////////////////////////////////////////////////
		public enum orientation_t
		{
			Portrait		= 0 ,
			Landscape		= 1
		}
		
		// Attributs constants des images US.
		private static readonly Attribut[] IMAGE_CONST_ATTRIBUTS = new Attribut[]{
			new Attribut("Modality", "US"),
			new Attribut("Manufacturer", "MELVAVEL"),
			new Attribut("ManufacturerModelName", "Exago"),
			new Attribut("ImageType", "DERIVED\\PRIMARY"),
			new Attribut("PixelAspectRatio", "1\\1")
		};
		/// <summary>
		/// SpecificCharacterSet values: in DICOM, ISO_IR 100 names Latin-1 and ISO_IR 192 names
		/// UTF-8.
		/// </summary>
		private static readonly Attribut[] LATIN_CHAR_SET = new Attribut[]{
			new Attribut("SpecificCharacterSet", "ISO_IR 100") };
		private static readonly Attribut[] LATIN_CHINESE_CHAR_SET = new Attribut[]{
			new Attribut("SpecificCharacterSet", "ISO_IR 192") };

		//////////////////////////////////////////////////
		public enum CallbackStoreStatus
		{
			SAVING = 0,
			DONE,
			ERROR,
			NO_DICOM_ID
		}
		/// <summary>
		/// Handed to the store callback with NO_DICOM_ID; the callback sets Ok to keep the file and
		/// may set ID to fill the empty PatientID. Left at its defaults, the file is skipped.
		/// </summary>
		public class NoDicomIdContext
		{
			public string	Name;		// patient's name
			public string	ID;			// id will be returned
			public bool		Ok;			// false will discard this file
			public NoDicomIdContext(string name)
			{
				Name = name;
				ID = null;
				Ok = false;
			}
		}
		/// <summary>
		/// context is null for every status except NO_DICOM_ID, where it is a NoDicomIdContext.
		/// </summary>
		public delegate void CallbackStore(string file, CallbackStoreStatus status, object context);

		//////////////////////////////////////////////////
		public struct dicom_node_t
		{
			public int		scp_port;
			/// <summary>
			/// ByValArray embeds each array inline in the marshalled struct with exactly SizeConst
			/// elements, so each array must have that length; copy below guarantees it.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=AE_SIZE)]
			public char[]	calling_ae;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=AE_SIZE)]
			public char[]	called_ae;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=HOSTNAME_SIZE)]
			public char[]	scp_name;
			public node_type_t	type_of_node;

			/// <summary>
			/// Always allocates a fresh array of dest_size and copies at most dest_size chars;
			/// shorter text leaves trailing zero chars. For example, "STORESCP" in a 17-char array
			/// fills 8 chars and leaves 9 zeros. A null source throws on ToCharArray, so every
			/// DicomNode string must be set.
			/// </summary>
			private static void copy(ref char[] dest, string source, int dest_size)
			{
				dest = new char[dest_size];
				char[] sourceChars = source.ToCharArray();
				Array.Copy(sourceChars, dest, Math.Min(dest.Length, sourceChars.Length));
			}
			public dicom_node_t(DicomNode node, node_type_t type)
			{
				scp_port = node.Port;
				// The arrays are set to null first so each field is definitely assigned before
				// being passed by ref to copy, as a struct constructor requires.
				scp_name = null;
				calling_ae = null;
				called_ae = null;
				copy(ref scp_name, node.HostName, HOSTNAME_SIZE);
				copy(ref calling_ae, node.CallingAE, AE_SIZE);
				copy(ref called_ae, node.CalledAE, AE_SIZE);
				type_of_node = type;
			}
		}
		//////////////////////////////////////////////////
		public class Attribut : ITextSerialize
		{
			private const string VERSION	= "V";
			private const int	VER			= 1;
			private const string NAME		= "Name";
			private const string VALUE		= "Value";

			public string Name;
			public object Value;

			public Attribut()
			{
				this.Name = null;
				this.Value = null;
			}
			public Attribut(string name, string value)
			{
				this.Name = name;
				this.Value = value;
			}
			public void TextSerialize(ISerializer serializer)
			{
				serializer.AddInteger(VERSION, VER);
				serializer.AddString(NAME, Name);
				// Value must be non-null here: a null Value throws NullReferenceException from
				// GetType before the type check runs.
				if(Value.GetType() != typeof(string))
				{
					throw new Exception("Value of DICOM attribut: only type string is assumed [TODO]");
				}
				serializer.AddString(VALUE, Value.ToString());
			}
			public void TextDeserialize(Element element, object context)
			{
				// The version number is read and discarded, so any stored version is accepted.
				element.GetInteger(VERSION);
				Name = element.GetString(NAME);
				Value = element.GetString(VALUE);
			}
		}

		//////////////////////////////////////////////////
		#region DLL CE
		[DllImport("Dicomce.dll", EntryPoint="DICOMGetVersion", CharSet=CharSet.Unicode)]
		public static extern int DICOMGetVersion(out uint version, out uint release);
		//
		[DllImport("Dicomce.dll", EntryPoint="DICOMLog", CharSet=CharSet.Unicode)]
		public static extern int DICOMLog(int level, string fulllogname);
		//
		[DllImport("Dicomce.dll", EntryPoint="DICOMNetInfo")]
		private static extern int __DICOMNetInfo(sbyte[] buffer, int size, uint __reserved__);
		/// <summary>
		/// IntPtr overload so DICOMNetInfo can pass IntPtr.Zero with size 0 and use the return
		/// value as the buffer size.
		/// </summary>
		[DllImport("Dicomce.dll", EntryPoint="DICOMNetInfo")]
		private static extern int __DICOMNetInfo(IntPtr buffer, int size, uint __reserved__);
		//
		[DllImport("Dicomce.dll", EntryPoint="DICOMPing")]
		private static extern int __DICOMPing(int nr_args, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPStr, SizeParamIndex=0)] string[] args, sbyte[] buffer, int size);


		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageCreate")]
		public static extern int DICOMImageCreate(
			compression_t			compression,
			interpretation_t		interpretation,
            [MarshalAs(UnmanagedType.SysUInt)]
			out uint			    handle
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMOpenImage", CharSet=CharSet.Unicode)]
		public static extern int DICOMOpenImage(
			[In,MarshalAs(UnmanagedType.LPWStr)]
			string	fullname,
			[MarshalAs(UnmanagedType.SysUInt)]	out	uint		handle
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageInsertImage", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageInsertImage(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[In,MarshalAs(UnmanagedType.LPWStr)]
				string		wimage,
			image_type_t	img_type
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageInsertScreen", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageInsertScreen(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			int	x,
			int	y,
			int	width,
			int	height
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageInsertString", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageInsertString(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[In,MarshalAs(UnmanagedType.LPWStr)]
			string				wname,
			[In,MarshalAs(UnmanagedType.LPWStr)]
			string				wvalue
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageGetString", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageGetString(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[In,MarshalAs(UnmanagedType.LPWStr)]
			string				wname,
			[Out,MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]
				sbyte [] wvalue,
			ref int len
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageSave", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageSave(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[In,MarshalAs(UnmanagedType.LPWStr)]
				string fullname
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageRelease")]
		public static extern int DICOMImageRelease(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMLastError")]
		public static extern int DICOMLastError(
			[MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPStr, SizeParamIndex=1)]
			sbyte[] buffer, int size);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMImageInsertUID", CharSet=CharSet.Unicode)]
		public static extern int DICOMImageInsertUID(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[In,MarshalAs(UnmanagedType.LPWStr)]
			string wname);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMGenerateUID")]
		private static extern int DICOMGenerateUID(
			[MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPStr, SizeParamIndex=1)]
				sbyte[]	uid,
			int size);
		//
		//
		// SCP - SCU APIs ///////////////////////////////////////////////////
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMScuCreate")]
		public static extern int DICOMScuCreate(
			[In,MarshalAs(UnmanagedType.Struct)]
			ref dicom_node_t	node,
			[MarshalAs(UnmanagedType.SysUInt)]	out	uint handle);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMScuEcho")]
		public static extern int DICOMScuEcho(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMScuStore")]
		public static extern int DICOMScuStore(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[MarshalAs(UnmanagedType.SysUInt)]	uint		image);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMScuPrint")]
		public static extern int DICOMScuPrint(
			[MarshalAs(UnmanagedType.SysUInt)]	uint		handle,
			[MarshalAs(UnmanagedType.SysUInt)]	uint		image,
			orientation_t	orientation
			);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMScuRelease")]
		public static extern int DICOMScuRelease(
			[MarshalAs(UnmanagedType.SysUInt)]	uint handle);
		//
		//
		//
		// MELVAVEL INTERFACE APIs ///////////////////////////////////////////////

		public struct NIC_STATISTICS 
		{
			/// <summary>
			/// Marshalled in declaration order as a sequential struct, so field order and types
			/// must match the native structure exactly.
			/// </summary>
			public uint Size;
			public IntPtr __unused;
			public uint DeviceState;
			public uint MediaType;
			public uint MediaState;
			public uint PhysicalMediaType;
			public uint LinkSpeed;
			public ulong PacketsSent;
			public ulong PacketsReceived;
			public uint InitTime;
			public uint ConnectTime;
			public ulong BytesSent;
			public ulong BytesReceived;
			public ulong DirectedBytesReceived;
			public ulong DirectedPacketsReceived;
			public uint PacketsReceiveErrors;
			public uint PacketsSendErrors;
			public uint ResetCount;
			public uint MediaSenseConnectCount;
			public uint MediaSenseDisconnectCount;
		};

		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMRebindInterface")]
		public static extern int DICOMRebindInterface();
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMGetInterfaceStats", SetLastError=true)]
		public static extern int DICOMGetInterfaceStats([Out, MarshalAs(UnmanagedType.Struct)] out NIC_STATISTICS nic_stats);
		//
		[DllImport("DICOMCE.DLL", EntryPoint="DICOMGetInterfaceStatValue", SetLastError=true)]
		public static extern int DICOMGetInterfaceStatValue(out ulong value, MELVAVEL_ADAPTER_QUERY query);
		#endregion

		//////////////////////////////////////////////////
		#region CLASS EXTENSION
		public static compression_t ParseEnumCompression(string senum)
		{
			// Case-insensitive parse; null or an unknown name falls back to NoCompression. For
			// example "rlecompression" gives RleCompression, and "2" gives JpegLSCompression
			// because Enum.Parse also accepts numeric strings.
			try
			{
				if(senum != null) return (compression_t)Enum.Parse(typeof(compression_t), senum, true);
			}
			catch{}
			return compression_t.NoCompression;
		}
		/// <summary>
		/// Same parse-with-fallback scheme as above, defaulting to Palette.
		/// </summary>
		public static interpretation_t ParseEnumInterpretation(string senum)
		{
			try
			{
				if(senum != null) return (interpretation_t)Enum.Parse(typeof(interpretation_t), senum, true);
			}
			catch{}
			return interpretation_t.Palette;
		}
		public static orientation_t ParseEnumOrientation(string senum)
		{
			try
			{
				if(senum != null) return (orientation_t)Enum.Parse(typeof(orientation_t), senum, true);
			}
			catch{}
			return orientation_t.Portrait;
		}

		public static int DICOMNetInfo(out string info, uint format)
		{
			unsafe
			{
				// The first call passes no buffer and returns the size needed; the second fills a
				// buffer of that size, read as a zero-terminated byte string. The second call's
				// result is not checked and 0 is always returned.
				int size = __DICOMNetInfo(IntPtr.Zero, 0, format);
				sbyte[] buffer = new sbyte[size];
				__DICOMNetInfo(buffer, buffer.Length, format);
				fixed(sbyte* pBuffer = buffer)
				info = new string(pBuffer);
			}
			return 0;
		}
		public static int DICOMPing(string command, out string info)
		{
			unsafe
			{
				// Builds an argv-style array with "ping" first and empty pieces dropped: "-n 2
				// host" becomes ping, -n, 2, host, so nr_args is 4.
				string[] nargs = command.Split(new char[] {' '});
				ArrayList al = new ArrayList();
				al.Add("ping");
				foreach(string arg in nargs) if(arg.Length > 0) al.Add(arg);
				nargs = (string[])al.ToArray(typeof(string));
				//
				sbyte[] buffer = new sbyte[8096];
				int result = __DICOMPing(nargs.Length, nargs, buffer, buffer.Length);
				// Only a positive native result counts as success and becomes 0; zero or a
				// negative value leaves info as "ERROR:" plus that code and returns the code.
				if(result > 0)
				{
					fixed(sbyte* pBuffer = buffer)
					info = new string(pBuffer);
					result = 0;
				}
				else info = "ERROR:" + result;
				return result;
			}
		}

		private static void ClearLocalError()
		{
			strLastErrorString = null;
		}
		private static void SetLocalError()
		{
			// Captures the native error text right away so later native calls cannot overwrite it
			// before the caller reads it; an error cached by an earlier failure is dropped first.
			ClearLocalError();
			strLastErrorString = GetLastErrorString();
		}

		public static string GetLastErrorString()
		{
			// Cached text wins, so a failed operation's message survives later native calls until
			// ClearLocalError runs.
			if(strLastErrorString != null) return strLastErrorString;
			//
			unsafe
			{
				// Reads at most 1024 bytes of native error text as a zero-terminated string.
				sbyte[] buffer = new sbyte[1024];
				DICOMLastError(buffer, buffer.Length);
				fixed(sbyte* p = buffer)
				return new string(p);
			}
		}
		public static string GenerateUID()
		{
			unsafe
			{
				// Buffer of HOSTNAME_SIZE (65) bytes; forcing the last byte to 0 caps the string
				// at 64 characters even if the native side fills the buffer. The native return
				// code is ignored.
				sbyte[] bytes = new sbyte[HOSTNAME_SIZE];
				DICOMGenerateUID(bytes, bytes.Length);
				string strUid = null;
				bytes[bytes.Length-1] = 0;
				fixed(sbyte* p = bytes)
					strUid = new string(p);
				return strUid;
			}
		}
		public static string GetValueString(uint handle, string name)
		{
			unsafe
			{
				string strValue = null;
				int len = 0;
				// Two-step read: a null buffer asks for the value length, then a buffer of that
				// length is filled. The last byte is forced to 0, so len 10 yields at most 9
				// characters. Either call failing gives null, which StoreDicomFiles treats
				// differently from an empty string.
				if(DICOMImageGetString(handle, name, null, ref len) == 0)
				{
					sbyte[] bytes = new sbyte[len];
					if(DICOMImageGetString(handle, name, bytes, ref len) == 0)
					{
						bytes[bytes.Length-1] = 0;
						fixed(sbyte* p = bytes)
							strValue = new string(p);
					}
				}
				return strValue;
			}
		}
		#endregion

		#region DICOMCE METHODS
		public static string Version
		{
			get
			{
				ClearLocalError();
				uint release, version;
				int code = DICOMGetVersion(out version, out release);
				if(code == 0)
					return string.Format(@"{0}.{1}.{2}.{3}", version>>16, version&0xffff, release>>16, release&0xffff);
				else
					return GetLastErrorString();
			}
		}

		//
		// DICOM US IMAGE SPECIFIC /////////////////////////////////
		// USE *ONLY* THESE FUNCTIONS TO KEEP THE SAME US IMAGE FORMAT
		// FOR ALL DICOM EXPORTS
		//
		private static int InsertAttributs(uint us_image, Attribut[] attributs)
		{
			// A null array inserts nothing and succeeds. Otherwise insertion stops at the first
			// non-zero native result and returns it, leaving earlier attributes in place; a
			// non-string value throws.
			if(attributs == null) return 0;
			foreach(Attribut attr in attributs)
			{
				if(attr.Value.GetType() != typeof(string))
				{
					throw new Exception("Value of DICOM attribut: only type string is assumed [TODO]");
				}
				int res = DICOMImageInsertString(us_image, attr.Name, attr.Value.ToString());
				if(res != 0) return res;
			}
			return 0;
		}
		private static int InsertUSImageAttributs(uint us_image, Attribut[] attributs, Attribut[] others)
		{
			return 0;
		}
		//
		//
		private static int ImageCreate(object source, compression_t compression, interpretation_t interpretation, out uint us_image)
		{
			// The source's type picks the image content: null takes a 640×480 screen area at the
			// origin, a Rectangle takes that screen area, and a string is read as a BMP file path.
			// Anything else throws.
			int res = DICOMImageCreate(compression, interpretation, out us_image);
			if(res == 0)
			{
				if(source == null)
				{
					res = DICOMImageInsertScreen(us_image, 0, 0, 640, 480);
				}
				else if(source.GetType() == typeof(Rectangle))
				{
					Rectangle screen = (Rectangle)source;
					res = DICOMImageInsertScreen(us_image, screen.Left, screen.Top, screen.Width, screen.Height);
				}
				else if(source.GetType() == typeof(string))
				{
					res = DICOMImageInsertImage(us_image, (string)source, image_type_t.BMP);
				}
				else
				{
					throw new Exception("Invalid object for DICOMCE.ImageCreate");
				}
			}
			return res;
		}
		private static int ImageCreate(object source, interpretation_t interpretation, out uint us_image)
		{
			// Uncompressed variant without attributes, used by Print.
			return ImageCreate(source, compression_t.NoCompression, interpretation, out us_image);
		}
		private static int ImageCreate(object source, compression_t compression, interpretation_t interpretation, Attribut[] attributs, out uint us_image)
		{
			// Attributes are added only if the image was created, and that step's result becomes
			// the return code.
			int res = ImageCreate(source, compression, interpretation, out us_image);
			if(res == 0)
			{
				res = InsertUSImageAttributs(us_image, attributs, null);
			}
			return res;
		}
		/// <summary>
		/// Convert a BMP image to a DICOM file. The result is stored in dicom file.
		/// </summary>
		/// <param name="bmp">Input full name bmp</param>
		/// <param name="dicom">Output full name dicom</param>
		/// <returns></returns>
		public static bool BmpToDicom(string bmp, string dicom, compression_t compression,
			interpretation_t interpretation, Attribut[] attributs)
		{
			// Clears any earlier cached error so a success here is not followed by stale text.
			ClearLocalError();
			uint handle = INVALID_HANDLE;
			int result = ImageCreate(bmp, compression, interpretation, attributs, out handle);
			if(result == 0)
			{
				result = DICOMImageSave(handle, dicom);
			}
			if(result != 0) SetLocalError();
			// Released on every path, whatever the outcome of creation and saving.
			DICOMImageRelease(handle);
			//
			return result == 0;
		}
		//
		// SCU APIs ////////////////////////////////////////////////
		//
		public static bool Echo(DicomNode node)
		{
			// Echo uses node type Unknown; the SCU handle is released whether or not the echo
			// succeeded.
			dicom_node_t dicom_node = new dicom_node_t(node, node_type_t.Unknown);
			uint hScu;
			int result = DICOMScuCreate(ref dicom_node, out hScu);
			if(result == 0) result = DICOMScuEcho(hScu);
			if(result != 0) SetLocalError();
			DICOMScuRelease(hScu);
			return result == 0;
		}
		/// <summary>
		/// Store a bmp file or a screen area on the store node.
		/// </summary>
		public static bool Store(DicomNode node, /* can be Rectangle or a file name */object source,
			compression_t compression, interpretation_t interpretation, Attribut[] attributs)
		{
			dicom_node_t dicom_node = new dicom_node_t(node, node_type_t.Store);
			uint hScu = INVALID_HANDLE;
			uint usImage = INVALID_HANDLE;
			int result = DICOMScuCreate(ref dicom_node, out hScu);
			if(result == 0)
			{
				result = ImageCreate(source, compression, interpretation, attributs, out usImage);
				if(result == 0) result = DICOMScuStore(hScu, usImage);
			}
			if(result != 0) SetLocalError();
			DICOMImageRelease(usImage);
			DICOMScuRelease(hScu);
			// Any non-negative native result is reported as success, though a positive one still
			// captures the error text above.
			return result >= 0;
		}
		/// <summary>
		/// Sends the files over one SCU handle in array order, reporting SAVING and then DONE or
		/// ERROR per file through the optional callback. The loop stops at the first negative
		/// result. When delete is set, a file is deleted only after a non-negative store, and
		/// delete failures are ignored. Returns true when the last result is non-negative.
		/// </summary>
		public static bool StoreDicomFiles(DicomNode node, FileInfo[] dicom_files,
			CallbackStore callback, bool delete)
		{
			dicom_node_t dicom_node = new dicom_node_t(node, node_type_t.Store);
			uint hScu = INVALID_HANDLE;
			int result = DICOMScuCreate(ref dicom_node, out hScu);
			if(result == 0)
			{
				foreach(FileInfo file in dicom_files)
				{
					uint usImage = INVALID_HANDLE;
					if(callback != null)
						callback(file.Name, CallbackStoreStatus.SAVING, null);
					result = DICOMOpenImage(file.FullName, out usImage);
					if(result == 0)
					{
						// check id
						string id = GetValueString(usImage, "PatientID");
						// A PatientID that cannot be read aborts the whole transfer: result is
						// forced to -1, so the callback reports ERROR.
						if(id == null)
						{
							// invalid
							result = -1;
							SetLocalError();
							DICOMImageRelease(usImage);
							if(callback != null)
								callback(file.Name, result<0?CallbackStoreStatus.ERROR:CallbackStoreStatus.DONE, null);
							break;
						}
						else if(id.Length == 0)
						{
							// An empty PatientID goes to the callback for a decision; with no
							// callback the file is stored with the empty ID.
							if(callback != null)
							{
								string name = GetValueString(usImage, "PatientName");
								NoDicomIdContext context = new NoDicomIdContext(name);
								callback(file.Name, CallbackStoreStatus.NO_DICOM_ID, context);
								// A declined file is released and skipped, with no DONE or ERROR
								// callback and no deletion.
								if(!context.Ok)
								{
									DICOMImageRelease(usImage);
									continue;
								}
								// complement
								if(context.ID != null)
									DICOMImageInsertString(usImage, "PatientID", context.ID);
							}
						}
						//
						result = DICOMScuStore(hScu, usImage);
						DICOMImageRelease(usImage);
					}
					// An image that does not open is not sent, so it fails like a failed store.
					else if(result > 0) result = -result;
					if(callback != null)
						callback(file.Name, result<0?CallbackStoreStatus.ERROR:CallbackStoreStatus.DONE, null);
					// Positive store results keep the loop going and allow deletion; only negative
					// ones stop it.
					if(result < 0) break;
					if(delete) try{file.Delete();}catch{}
				}
			}
			// result holds the last file's outcome, or the SCU creation code if no handle was
			// made; an empty file array leaves it at 0.
			if(result != 0) SetLocalError();
			DICOMScuRelease(hScu);
			return result >= 0;
		}

		public static bool Print(DicomNode node, /* can be Rectangle or a file name */object source,
			interpretation_t interpretation, orientation_t orientation)
		{
			// Print sends an uncompressed image without extra attributes in the given orientation,
			// with the same release and return rules as Store.
			dicom_node_t dicom_node = new dicom_node_t(node, node_type_t.Print);
			uint hScu = INVALID_HANDLE;
			uint usImage = INVALID_HANDLE;
			int result = DICOMScuCreate(ref dicom_node, out hScu);
			if(result == 0)
			{
				result = ImageCreate(source, interpretation, out usImage);
				if(result == 0) result = DICOMScuPrint(hScu, usImage, orientation);
			}
			if(result != 0) SetLocalError();
			DICOMImageRelease(usImage);
			DICOMScuRelease(hScu);
			return result >= 0;
		}
		#endregion
	}
}
