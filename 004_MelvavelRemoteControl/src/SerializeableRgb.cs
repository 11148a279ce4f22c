/*
 * Wraps a Color for the text serializer, writing its red, green and blue channels as the integers
 * "r", "g" and "b" and rebuilding the color from them; alpha is not stored.
 */
using System.Drawing;
using Melvavel.Serialization;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// Summary description for SerializeableRgb.
	/// </summary>
	class SerializeableRgb : ITextSerialize
	{
		private Color color;

		public SerializeableRgb()
		{
			color = Color.Black;
		}
		public SerializeableRgb(Color _color)
		{
			color = _color;
		}
		
		public void TextSerialize(ISerializer serializer)
		{
			serializer.AddInteger("r",color.R);
			serializer.AddInteger("g",color.G);
			serializer.AddInteger("b",color.B);
		}

		public void TextDeserialize(Element element, object context)
		{
			int r = element.GetInteger("r");
			int g = element.GetInteger("g");
			int b = element.GetInteger("b");
			// The rebuilt color is opaque; Color.FromArgb throws for any channel outside 0 to 255.
			color = Color.FromArgb(r,g,b);
		}

		public Color Value{get {return color;}}
	}
}
