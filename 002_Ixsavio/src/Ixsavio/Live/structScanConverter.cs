/*
 * Plain data holder for integer bounds, direction flags and float parameters, with no behaviour of
 * its own; nothing here computes with these values.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ixsavio.Live
{
	/// <summary>
	/// Summary description for ScanConverter.
	/// </summary>
	public struct structScanConverter
	{
		public int	iXStart;
		public int	iXEnd ;
		public int	iYStart;
		public int	iYEnd;
		public int	iSwing;
		public bool bLinear;
		public bool bLeftRight;	
		public bool	bUpDown;
		public float fltHalfOfAngle;
		public float fltXOffset;
		public float fltY0;
		public float fltIncTheta;
		public float fltStart;
		public float fltLinearStep;
		/// <summary>
		/// The int argument is ignored; the constructor only sets every field to zero or false,
		/// since a C# struct constructor must assign all fields before it returns.
		/// </summary>
		public structScanConverter(int i)
		{
			bLinear			= false;
			bLeftRight		= false;
			bUpDown			= false;
			iXEnd			= 0;
			iXStart			= 0;
			iYEnd			= 0;
			iSwing			= 0;
			iYStart			= 0;
			fltHalfOfAngle	= 0;
			fltXOffset		= 0;
			fltY0 			= 0;
			fltIncTheta		= 0;
			fltStart		= 0;
			fltLinearStep	= 0;

		}

	}
}
