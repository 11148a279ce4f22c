/*
 * Pairs a display rectangle with a scale rectangle, each stored as a location point and a size.
 */
using System.Drawing;
namespace MELVAVEL.ReadClip
{
    /// <summary>
    /// Layout size metrics
    /// </summary>
    struct rectangle
    {
        public Point location;
        public Size size;
    };
    
    struct set_display
    {
        public rectangle display;
        public rectangle scale;
    };
}
