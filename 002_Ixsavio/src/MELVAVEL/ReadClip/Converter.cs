using System;

using System.Runtime.InteropServices;

using Melvavel.Computing;
using Ixsavio.Live;

namespace MELVAVEL.ReadClip
{
	/// <summary>
	/// Wrapper for scan_geometry structure defined in 
	/// ScannerReadClip.h. 
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct scan_geometry
	{
		/// <summary>
		/// Filled by Init with the marshalled size of the struct, which the native side receives
		/// with the geometry.
		/// </summary>
		private int					_struct_size;
		public FixFloat				probe_width;	// Azimutal width of the image in mm
		public FixFloat				probe_center;  // Radial position of the center of the probe in mm
		public PointFx				data_position; // Input data position of the top-left image pixel (line in, sample in)
		public System.Drawing.Size	data_size;	   // Image input data size (lines, samples)
		public FixFloat				data_depth;	   // Complete input data depth in mm (can be less than actual image depth if the data does not cover all the image).
		public System.Drawing.Point image_position;// Data position in the output image (top-left corner).
		public System.Drawing.Size  image_size;	   // Size of the conversion output image (width, height).
		public FixFloat				image_depth;   // Overall image depth in mm.
		public ScanOrientation		orientation;   // Orientation flag (see definition).
		public float				angle;
		public float				virtual_lens;
		public GeometryFlags		flags;		   // Option flags (see definition).

		/// <summary>
		/// Must be called before passing the struct to native code so the size field is set.
		/// </summary>
		public void Init()
		{
			_struct_size = Marshal.SizeOf(this.GetType());
		}
	};

	public class Converter
	{
		[DllImport("ScannerReadClip.dll", SetLastError = true)]
		private static extern int BuildScanConverter(ref scan_geometry geometry, byte[] lutscan);

		[DllImport("ScannerReadClip.dll", SetLastError = true)]
		private static extern int SetZoom(ref zoom_control control, byte[] lutscan);

		public static byte[] aiLutScan;

		#region ExternalMethods
		/// <summary>
		/// Builds the scan conversion lookup table into aiLutScan from the preset and probe and
		/// writes the resulting image bounds back into config; only linear probes are handled,
		/// others return false before the table is built.
		/// </summary>
		public static bool SetConverterParameter(PresetDataClass config, ref structProbes probe)
		{
			scan_geometry sg = new scan_geometry();
			
			sg.Init();  // zero the scan_geometry and setup _struct_size correctly.

			sg.orientation = ScanOrientation.ORIENTATION_STANDARD;

			if (config.stBLive.bLeftRight)
			{
				sg.orientation |= ScanOrientation.ORIENTATION_RIGHT;
			}
			if (config.stBLive.bUpDown)
			{
				sg.orientation |= ScanOrientation.ORIENTATION_BOTTOM;
			}

			sg.flags = (GeometryFlags)0;

			if (ConfigurationClass.CrossBeam)
			{
				sg.flags |= GeometryFlags.FLAGS_LUT_CROSSBEAM_LEFT;
				sg.flags |= GeometryFlags.FLAGS_LUT_CROSSBEAM_RIGHT;
				sg.flags |= GeometryFlags.FLAGS_LUT_CROSSBEAM_HARD;
				sg.flags |= GeometryFlags.FLAGS_LUT_CROSSBEAM_TRUNCATE;
				sg.angle = ConfigurationClass.CrossBeamAngle;
				sg.virtual_lens = ConfigurationClass.stProbes.VirtualLensThickness;
			}

			float fltDepth = config.stCommonLive.iDepth;        // The depth in mm of the entire image, spanning from just behind the head of the probe.
			float fltProbePitch = probe.Pitch;

			// Image data width.
			float fltImageDataWidthMM = 0.0f;
			// For linear and curved arrays we still use single element traverse to generate
			// the image.
			float fltElementTraverseMM = 0.0f;		// The traverse of a single element during the scan.
			float fltVirtualLensThicknessMM = 0.0f;		// The constant lens thickness corresponding to the virtual single element.
			// For linear:
			float imageLinesInput = Ixsavio.FromUI.ParametersFromUI.NB_OF_LINES - 1.0f;
			if (probe.bLinear)
			{
				// Traverse of virtual single element.
				fltElementTraverseMM = fltProbePitch * imageLinesInput + fltVirtualLensThicknessMM;

				// Image width in mm.
				fltImageDataWidthMM = fltElementTraverseMM;

				sg.probe_width = FixFloat.FromFloat(fltImageDataWidthMM);
				// Negative infinity marks a probe with no radial centre, as for a flat linear
				// array.
				sg.probe_center = FixFloat.NegativeInfinity;
			}

			// Image depth in mm.
			float fltImageDepth = fltDepth;

			// Height [pixels] of the image area on screen.
			int nImageHeightOnScreenPixels = config.stCommonLive.iYSizeImageScreen;
			int nImageWidthOnScreenPixels = config.stCommonLive.iXSizeImageScreen;

			// The output data height [pixels] before conversion.
			int nImageDataHeightPixels = Ixsavio.Live.ConfigurationClass.PreconvertedValidDataHeightInPixels;

			sg.image_position.X = 0;
			sg.image_position.Y = 0;

			// Duplex halves the height; dual is only applied when duplex is off.
			if (config.stCommonLive.bDuplex)
			{
				nImageHeightOnScreenPixels /= 2;
			}
			else if (config.stBLive.bDual)
			{
				nImageWidthOnScreenPixels /= 2;
				if (config.stBLive.bBBSide)
				{
					// The right-hand dual image is drawn at x offset of half the screen width.
					sg.image_position.X = nImageWidthOnScreenPixels;
				}
				sg.flags |= GeometryFlags.FLAGS_LUT_BDUAL;
			}

			sg.image_size.Width = nImageWidthOnScreenPixels;
			sg.image_size.Height = nImageHeightOnScreenPixels;

			// Important: The valid area of the image in mm.
			float fltImageValidAreaLength_mm = fltImageDepth * nImageHeightOnScreenPixels / nImageDataHeightPixels;

			sg.image_depth = FixFloat.FromFloat(fltImageValidAreaLength_mm);

			// The computed image bounds are written back into the caller's preset.
			config.stCommonLive.iXStart = sg.image_position.X;
			config.stCommonLive.iYStart = sg.image_position.Y;
			config.stCommonLive.iXEnd = sg.image_position.X + sg.image_size.Width;
			config.stCommonLive.iYEnd = sg.image_position.Y + sg.image_size.Height;

			sg.data_depth = FixFloat.FromFloat(fltDepth);

			// Input is 128 lines by 384 samples, doubled to 256 lines when cross-beam interleaves
			// two steering directions.
			sg.data_size = new System.Drawing.Size(128, 384);
			if (ConfigurationClass.CrossBeam)
			{
				sg.data_size = new System.Drawing.Size(256, 384);
			}

			sg.data_position.Y = new FixFloat(0);
	
			// The width [mm] of a single beam is:
			float fltBeamWidth_mm = fltImageValidAreaLength_mm / (sg.image_size.Height - 1);

			// The width [pixels] of the virtual single beam before compensation:
			float fltImageDataWidthPixels = (float)(sg.image_size.Width - 1.0f) / 2.0f;
			
			if (probe.bLinear) // pitch compensation for linear probes
			{
				// Compensation in mm!
				fltImageDataWidthPixels -= (fltElementTraverseMM / 2.0f) / fltBeamWidth_mm;
			}
			else
			{
                return false;
            }

			sg.data_position.X = FixFloat.FromFloat(fltImageDataWidthPixels);

			System.GC.Collect();
			
			// Four bytes per output pixel; width 384 and height 384 give 589,824 bytes.
			Converter.aiLutScan = new byte[sg.image_size.Width * sg.image_size.Height * 4];
			
			return BuildScanConverter(ref sg, aiLutScan) == 0;
		}

		public static bool SetDisplayAndScale()
		{
			System.Drawing.Rectangle rectScanArea = Ixsavio.FromUI.ParametersFromUI.ScanRectangle;
			System.Drawing.Rectangle rectGrayArea = Ixsavio.FromUI.ParametersFromUI.GrayScaleRectangle;

			System.Drawing.Point usImagePos = rectScanArea.Location;
			System.Drawing.Size usImagesize = rectScanArea.Size;

			System.Drawing.Point grayImagePos = rectGrayArea.Location;
			System.Drawing.Size grayImageSize = rectGrayArea.Size;

            return true;
		}

        /// <summary>
        /// Builds the zoom table for the current B-mode client size; a zero zoom value turns zoom
        /// off; true only when the native call returns 0.
        /// </summary>
        public static bool SetZoom(ref structZoom zoom)
        {
            zoom_control zoomControl = new zoom_control();

			zoomControl.image_size = Ixsavio.FromUI.ParametersFromUI.USImageBClient.Size;
			// Row stride in pixels passed to the native side, independent of the image width.
			zoomControl.stride = 640;

            if (zoom.iZoomActive != 0)
            {
                zoomControl.position = new System.Drawing.Point(zoom.iZoomX, zoom.iZoomY);
                zoomControl.zoom = FixFloat.FromFloat(zoom.fltZoom);
            }
            else
            {
                zoomControl.zoom = new FixFloat(0);
            }

            System.GC.Collect();
            // One byte per pixel of the B-mode client area.
            byte[] aiLutZoom = new byte[zoomControl.image_size.Width * zoomControl.image_size.Height];
            return (SetZoom(ref zoomControl, aiLutZoom) == 0);
        }

        #endregion
		
	}
}
