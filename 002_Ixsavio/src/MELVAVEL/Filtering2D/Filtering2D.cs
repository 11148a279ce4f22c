/*
 * Declares a native 2D filter that writes a filtered copy of a source image buffer into a target
 * buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Melvavel.Filtering2D
{
	class	Filtering2D
	{
		[DllImport("Filtering2D.dll", SetLastError=true)]
		public static extern int Filter2DImage(IntPtr target_image, IntPtr source_image, Size size, int screen_stride, uint mode_level);
	}
}
