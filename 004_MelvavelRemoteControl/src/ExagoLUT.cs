/*
 * Stores an integer lookup table together with a type number and two sizes, and writes them to and
 * reads them from the Melvavel text serializer under named keys. Each size is wrapped in a nested
 * serializable structure holding width and height entries.
 */
using System.Drawing;
using Melvavel.Serialization;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// This class provides lookup table serialization as text
	/// </summary>
	public class ExagoLUT: ITextSerialize
	{
		const string LUT_ID  = "lut";
		const string LUTTYPE_ID  = "type";
		const string DATASIZE_ID  = "data_size";
		const string IMAGESIZE_ID = "image_size";

		public int[] LUT;
		public int LUTType;
		
		SerialSize sizeData;
		SerialSize sizeImage;		

		/// <summary>
		/// Reads through sizeData, so it needs the three-argument constructor or TextDeserialize to
		/// have run first.
		/// </summary>
		public System.Drawing.Size DataSize {
			get { return sizeData.Size; }
		}

		public System.Drawing.Size ImageSize {
			get { return sizeImage.Size; }
		}

		public ExagoLUT()
		{}

		/// <summary>
		/// LUTType is not set here and stays 0 until assigned.
		/// </summary>
		public ExagoLUT(int [] lut, System.Drawing.Size data_size, System.Drawing.Size image_size)
		{
			LUT = lut;
			sizeImage = new SerialSize(image_size);
			sizeData = new SerialSize(data_size);
		}

		private class SerialSize : ITextSerialize
		{
			const string WIDTH_ID  = "w";
			const string HEIGHT_ID = "h";
			public Size Size;

			public SerialSize()
			{}

			public SerialSize(Size _size)
			{
				Size = _size;
			}

			#region ITextSerialize implementation
			// Serializer
			public void TextSerialize(ISerializer serializer)
			{
				serializer.AddInteger(WIDTH_ID,Size.Width);
				serializer.AddInteger(HEIGHT_ID,Size.Height);
			}

			// Deserializer
			public void TextDeserialize(Element element, object context)
			{
				// Size is a field, not a property, so Width and Height can be set in place.
				Size.Width = element.GetInteger(WIDTH_ID);
				Size.Height = element.GetInteger(HEIGHT_ID);
			}
			#endregion
		}

		#region ITextSerialize implementation
		// Serializer
		public void TextSerialize(ISerializer serializer)
		{
			serializer.AddInteger(LUTTYPE_ID,LUTType);
			serializer.AddStructure(DATASIZE_ID,sizeData);
			serializer.AddStructure(IMAGESIZE_ID,sizeImage);
			serializer.AddIntegerList(LUT_ID,LUT);

		}

		// Deserializer
		public void TextDeserialize(Element element, object context)
		{
			// Entries are fetched by key, so this order need not match TextSerialize.
			LUT = element.GetIntegerList(LUT_ID);
			LUTType = element.GetInteger(LUTTYPE_ID);
			sizeData = (SerialSize)element.GetStructure(DATASIZE_ID, typeof(SerialSize));
			sizeImage = (SerialSize)element.GetStructure(IMAGESIZE_ID, typeof(SerialSize));
		}

		#endregion
	}
}
