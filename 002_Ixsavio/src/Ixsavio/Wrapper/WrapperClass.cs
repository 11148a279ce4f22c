using System.Drawing;
using System.Windows.Forms;

namespace Ixsavio.Wrapper
{
	public class WrapperClass
	{
		/// <summary>
		/// Moves the mouse cursor to the screen point (x, y).
		/// </summary>
		public static void SetCursorPos(int x, int y)
		{
			Cursor.Position = new Point(x, y);
		}
	}
}
