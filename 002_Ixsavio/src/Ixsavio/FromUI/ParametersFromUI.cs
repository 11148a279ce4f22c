/*
 * Computes the on-screen rectangles for ultrasound images from one layout choice, USImageUI, and
 * from the live configuration. ScanRectangle picks the standard or large screen area. The
 * gray-scale strip, the image client area and its halves are derived from it. USImageBClient uses
 * ConfigurationClass.CurrentConfig to choose the half used in dual or duplex mode. The PW and M
 * spectrogram areas come from the fixed duplex rectangle in every layout, and Converter reads
 * ScanRectangle, GrayScaleRectangle and USImageBClient.
 */
using System.Drawing;


namespace Ixsavio.FromUI
{
	public class ParametersFromUI
	{
		public const int NB_OF_SAMPLES = 384;
		public const int NB_OF_LINES = 127;
        public const int PHASED_ARRAY_VIRTUAL_LINES = 127;
		
		// Rectangles of regions where US image is drawn
        private static readonly Rectangle STANDARD_IMAGE_CLIENT = new Rectangle(0, 0, 384, 384);
        /// <summary>
        /// Screen area of the standard layout; ScanRectangle returns it for Standard and for the
        /// not-initialized value.
        /// </summary>
        private static readonly Rectangle STANDARD_IMAGE = new Rectangle(128, 48, 384, 384);
        /// <summary>
        /// Bottom half of the 384x384 client area; the PW and M spectrogram rectangles start from
        /// it.
        /// </summary>
        private static readonly Rectangle STANDARD_DUPLEX_AREA = new Rectangle(0, 192, 384, 192);

        private static readonly Rectangle LARGE_IMAGE_CLIENT = new Rectangle(0, 0, 504, 384);
        /// <summary>
        /// Large layout: it starts 120 pixels further left than the standard one and is 120 pixels
        /// wider, with the same height.
        /// </summary>
        private static readonly Rectangle LARGE_IMAGE = new Rectangle(8, 48, 504, 384);

		// For arrow keys check which key in KeyEventArgs
		public const int KEYUP	 = 38;
		public const int KEYDOWN = 40;
		public const int KEYLEFT = 37;  
		public const int KEYRIGHT= 39;  

        /// <summary>
        /// Until this is set, ScanRectangle's default branch gives the standard geometry.
        /// </summary>
        public static USImageUIFormat USImageUI = USImageUIFormat.__NotInitialized__;

        public enum USImageUIFormat
        {
            Standard,
            Large,
            __NotInitialized__
        }

        private const int STANDARD_SCAN_X = 128;
        private const int STANDARD_SCAN_Y = 48;
        private const int STANDARD_SCAN_WIDTH = 384;
        private const int STANDARD_SCAN_HEIGHT = 384;

        private const int LARGE_SCAN_X = 8;
        private const int LARGE_SCAN_Y = 48;
        private const int LARGE_SCAN_WIDTH = 504;
        private const int LARGE_SCAN_HEIGHT = 384;
        
        private const int GRAY_SCALE_WIDTH = 8;

        private const int LOGO_MARGIN = 8;

        /// <summary>
        /// Large returns (8, 48, 504, 384); Standard and __NotInitialized__ return (128, 48, 384,
        /// 384).
        /// </summary>
        static public Rectangle ScanRectangle
        {
            get 
            {
                switch (USImageUI)
                {
                    case USImageUIFormat.Standard:
                    default:
                        return STANDARD_IMAGE;
                    case USImageUIFormat.Large:
                        return LARGE_IMAGE;
                }
            }
        }

        /// <summary>
        /// An eight-pixel strip just left of the scan area, with the same top and height: standard
        /// gives (120, 48, 8, 384) and large gives (0, 48, 8, 384).
        /// </summary>
        static public Rectangle GrayScaleRectangle
        {
            get 
            {
                Rectangle sr = Ixsavio.FromUI.ParametersFromUI.ScanRectangle;
                Point loc = sr.Location;
                Size size = sr.Size;

                loc.X -= GRAY_SCALE_WIDTH;
                size.Width = GRAY_SCALE_WIDTH;

                return new Rectangle(loc.X, loc.Y, size.Width, size.Height);
            }
        }

        #region Bmode images

        /// <summary>
        /// Scan origin plus client offset; for example, the right side of a standard dual image is
        /// at (128+192, 48) = (320, 48).
        /// </summary>
        static public Point USImageBScreenLocation
        {
            get 
            {
                Rectangle scanRect = Ixsavio.FromUI.ParametersFromUI.ScanRectangle;
                Point ret = scanRect.Location;
                Point clientLoc = USImageBClient.Location;
                ret.Offset(clientLoc.X, clientLoc.Y);
                return ret;
            }
        }

        static private Rectangle USImageDualLeftClient
        {
            get
            {
                Rectangle r = USImageClient;
                // Integer halving: standard gives (0, 0, 192, 384) and large gives (0, 0, 252,
                // 384).
                r.Width /= 2;
                return r;
            }
        }
        static private Rectangle USImageDualRightClient
        {
            get
            {
                Rectangle r = USImageClient;
                // The right half starts where the left half ends: standard gives (192, 0, 192,
                // 384).
                int x = r.Width / 2;
                r.X = x;
                r.Width = x;
                return r;
            }
        }
        static public Rectangle USImageTopClient
        {
            get
            {
                Rectangle r = USImageClient;
                // Standard layout gives (0, 0, 384, 192).
                r.Height /= 2;
                return r;
            }
        }
        static public Rectangle USImageBottomClient
        {
            get
            {
                Rectangle r = USImageClient;
                // Standard layout gives (0, 192, 384, 192).
                int y = r.Height / 2;
                r.Y = y;
                r.Height = y;
                return r;
            }
        }

        /// <summary>
        /// The scan area's size placed at origin (0, 0), which is the coordinate space all the
        /// client rectangles share.
        /// </summary>
        static public Rectangle USImageClient
        {
            get
            {
                Rectangle sr = Ixsavio.FromUI.ParametersFromUI.ScanRectangle;
                Size size = sr.Size;

                return new Rectangle(0, 0, size.Width, size.Height);
            }
        }

        static public Rectangle USImageBClient
        {
            get
            {
                // Dual is checked before duplex, so with both set the B image takes the left or
                // right half, not the top half; bBBSide selects the right half.
                if (Ixsavio.Live.ConfigurationClass.CurrentConfig.stBLive.bDual)
                {
                    if (Ixsavio.Live.ConfigurationClass.CurrentConfig.stBLive.bBBSide)
                    {
                        return USImageDualRightClient;
                    }
                    else
                    {
                        return USImageDualLeftClient;
                    }
                }
                if (Ixsavio.Live.ConfigurationClass.CurrentConfig.stCommonLive.bDuplex)
                {
                    return USImageTopClient;
                }
                return USImageClient; 
            }
        }

        /// <summary>
        /// Like USImageBClient but ignores dual mode, so in dual mode it returns the full client
        /// area.
        /// </summary>
        static public Rectangle USImageBArea
        {
            get
            {
                if (Ixsavio.Live.ConfigurationClass.CurrentConfig.stCommonLive.bDuplex)
                {
                    return USImageTopClient;
                }
                return USImageClient;
            }
        }
        #endregion
        #region Spectrogram image PW
        static public Rectangle USImagePWScreen
        {
            get
            {
                // Adds the scan origin: standard gives (128, 273, 384, 128) and large gives (8,
                // 273, 384, 128).
                Rectangle r = USImagePWClient;
                Rectangle sr = Ixsavio.FromUI.ParametersFromUI.ScanRectangle;
                r.X += sr.X;
                r.Y += sr.Y;
                return r;
            }
        }

        static public Rectangle USImagePWClient
        {
            get 
            {
                Rectangle r = USImagePWArea;
                // Starting from (0, 192, 384, 192), Y becomes 192 + 48 - 15 = 225 and the height
                // becomes 128, giving (0, 225, 384, 128) in either layout.
                r.Y += STANDARD_SCAN_Y - 15;
                r.Height = STANDARD_SCAN_X;
                return r;
            }
        }

		static public Rectangle USImagePWArea
        {
            get 
            {
                return STANDARD_DUPLEX_AREA;
            }
        }
        #endregion

        #region Spectrogram image M
        static public Rectangle USImageMClient
        {
            get
            {
                // Drops the first row of the duplex area, giving (0, 193, 384, 191).
                Rectangle r = USImageMArea;
                r.Y += 1;
                r.Height -= 1;
                return r;
            }
        }
        static public Rectangle USImageMArea
        {
            get { return STANDARD_DUPLEX_AREA; }
        }
        #endregion

        /// <summary>
        /// Top-right corner of the scan area with an 8-pixel margin, in client coordinates; a 64x32
        /// logo in the standard layout lands at (312, 8).
        /// </summary>
        static public Point LogoTopLocation(Size logo_size)
        {
            Rectangle sr = ScanRectangle;
            Size size = sr.Size;
            return new Point(size.Width - logo_size.Width - LOGO_MARGIN, LOGO_MARGIN);
        }

        static public Point LogoBottomLocation(Size logo_size)
        {
            Rectangle sr = ScanRectangle;
            Size size = sr.Size;
            // Same x as LogoTopLocation, placed 8 pixels above the bottom edge: a 64x32 logo in
            // the standard layout lands at (312, 344).
            return new Point(size.Width - logo_size.Width - LOGO_MARGIN, size.Height - logo_size.Height - LOGO_MARGIN);
        }
	}
}
