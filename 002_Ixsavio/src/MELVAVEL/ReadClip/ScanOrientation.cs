using System;
namespace MELVAVEL.ReadClip
{
    /// <summary>
    /// With Flags, RIGHT | BOTTOM gives 0x03; STANDARD is 0 and so cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum ScanOrientation
    {
	    /// <summary>
	    /// Indicates standard 'straight' orientation with 0 degrees rotation
	    /// </summary>
	    ORIENTATION_STANDARD = 0x00,

	    /// <summary>
	    /// Indicates rotation right orientation, 90 degrees with respect to standard orientation
	    /// </summary>
	    ORIENTATION_RIGHT = 0x01,

	    /// <summary>
	    /// Indicates inverted 180 degree rotation with respect to standard orientation
	    /// </summary>
	    ORIENTATION_BOTTOM = 0x02
    }
}
