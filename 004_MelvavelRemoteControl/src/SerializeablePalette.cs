using Melvavel.Serialization;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// This class provides RGB palette serialization as text
	/// </summary>
	public class SerializeablePalette:ITextSerialize
	{
		const string PALETTE_ID = "palette";

		/// <summary>
		/// Null until one of the constructors or TextDeserialize fills it; Colors then returns
		/// null.
		/// </summary>
		SerializeableRgb[] palette;

		/// <summary>
		/// Creator for deserialization...
		/// </summary>
		public SerializeablePalette()
		{
		}

		/// <summary>
		/// Serializeable Creator
		/// </summary>
		/// <param name="colors">[Color] Palette values</param>
		public SerializeablePalette(System.Drawing.Color[] colors)
		{
			palette = new SerializeableRgb[colors.Length];
			for(int i=0; i < palette.Length; i++)
				palette[i] = new SerializeableRgb(colors[i]);
		}

		#region ITextSerialize implementation

		public void TextSerialize(ISerializer serializer)
		{
			// Entries of a structure need a name, and TextDeserialize reads the list back by it.
			serializer.AddStructureList(PALETTE_ID, palette);
		}

		public void TextDeserialize(Element element, object context)
		{
			palette =(SerializeableRgb[]) element.GetStructureList(PALETTE_ID, typeof(SerializeableRgb));
		}

		#endregion

		#region Colors

		/// <summary>
		/// Builds a new Color array on every get, so changing the returned array leaves the stored
		/// palette as it was.
		/// </summary>
		public System.Drawing.Color[] Colors
		{
			get
			{
				if(palette == null)
					return null;
				System.Drawing.Color[] colors = new System.Drawing.Color[palette.Length];
				for(int i=0; i < colors.Length; i++)
					colors[i] = palette[i].Value;
				return colors;
			}
		}

		#endregion
	}
}
