using System.Drawing;
using Melvavel.Computing;

namespace MELVAVEL.ReadClip
{
    struct zoom_control
    {
        /// <summary>
        /// The display size
        /// </summary>
        public Size image_size;	// x & y width in pixels

        /// <summary>
        /// A single fixed-point factor applied to both axes.
        /// </summary>
        public FixFloat zoom;		// x & y zoom factor

        public Point position;	// x & y origin source pixel

        /// <summary>
        /// Row length of the source buffer, which may differ from image_size.Width.
        /// </summary>
        public int stride;
    };
}
