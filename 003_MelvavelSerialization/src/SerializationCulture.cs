/*
 * Shares one en-US culture for parsing floating-point text.
 */
using System.Globalization;

namespace Melvavel.Serialization
{
	//cultural help
	public class SerializationCulture
	{
		static private CultureInfo us=new CultureInfo("en-US");

		public static CultureInfo Floating
		{
			get { return us; }
		}
	}
}
