/*
 * Holds the constants the patient code shares: image and clip file extensions with their search
 * patterns, storage folder paths, the report file name, a background colour and the comment-window
 * line count.
 */
using System.Drawing;

namespace Ixsavio.Patient
{
	/// <summary>
	/// La classe constante Patient.
	/// </summary>
	public class ConstantPatientClass
	{
		// ext Image
		public const string strExtBMP  = ".bmp";
		public const string strExtALLBMP  = "*.bmp";
		public const string strExtJPG  = ".jpg";
		public const string strExtALLJPG  = "*.jpg";
		public const string strExtRawImage  = ".image";
		public const string strExtALLImage  = "*.image";
		public const string DICOM_EXTENSION  = ".dcm";
		// ext Image
		public const string strExtCLIP  = ".cine";
		public const string strExtALLCLIP  = "*.cine";

		// directory
		public const string FLASH  = "\\NAND Flash";
		public const string USB  = "\\Hard Disk";
		public const string PATIENTS  = "\\Patients";
		public const string IMAGES  = "\\Images";
		/// <summary>
		/// Constant concatenation giving the path \NAND Flash\Patients; the USB and image paths are
		/// built the same way.
		/// </summary>
		public const string FLASH_PATIENTS  = FLASH + PATIENTS;
		public const string USB_PATIENTS  = USB + PATIENTS;
		public const string FLASH_IMAGES  = FLASH + IMAGES;
		public const string USB_IMAGES  = USB + IMAGES;

		/// <summary>
		/// Static rather than const because Color is not a compile-time constant type, so this
		/// value can be reassigned at run time.
		/// </summary>
		public static Color BACKCOLOR= Color.Silver;
		public const string strFileReport  = "Report.txt";

		// taille de la fenetre les commentaires
		public const ushort USHMAXLINECOMMENT = 5;
	
	}
}
