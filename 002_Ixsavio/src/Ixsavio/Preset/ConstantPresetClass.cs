/*
 * Holds the default preset settings as compile-time constants; the class keeps no state, so
 * callers read the constants directly and the empty constructor sets nothing.
 */
namespace Ixsavio.Preset
{
	/// <summary>
	/// Summary description for ConstantPresetClass.
	/// </summary>
	/// 
	public class ConstantPresetClass
	{
        /// <summary>
        /// Being const, each value is copied into calling assemblies at build time, so a change
        /// here only reaches them once they are rebuilt.
        /// </summary>
        public const byte DEFAULTLOGSHAPE = 2;
        public const byte DEFAULTDEPTH = 2;
        public const byte DEFAULTBPOWER = 3;
        public const byte DEFAULTPWPOWER = 3;
        public const byte DEFAULTDYNAMIC = 3;
        /// <summary>
        /// The gain and TGC defaults are sbyte, so they allow signed values from -128 to 127,
        /// unlike the byte settings.
        /// </summary>
        public const sbyte DEFAULTTGCGAIN = 0;
        public const sbyte DEFAULTTGCNEAR = 0;
        public const sbyte DEFAULTTGCMIDDLENEAR = 0;
        public const sbyte DEFAULTTGCMIDDLEFAR = 0;
        public const sbyte DEFAULTTGCFAR = 0;
        public const byte DEFAULTPWDGATESIZE = 1;
        public const sbyte DEFAULTPWDGAIN = 0;
        public const byte DEFAULTPWDVOLUME = 128;
        public const byte DEFAULTPRF = 3;
        public const byte DEFAULTBASELINE = 4;
        public const byte DEFAULTPWDFILTER = 1;
        public const byte DEFAULTPWDFREQUENCY = 0;
        public const sbyte DEFAULTCFMGAIN = 0;
        public const byte DEFAULTCFMFREQUENCY = 0;
        public const byte DEFAULTCFMPOWER = 3;
        public const byte DEFAULTCFMPRF = 3;
        public const byte DEFAULTCFMFILTER = 1;
        public const byte DEFAULTFREQUENCY = 1;
        public const byte DEFAULTFOCUS = 1;

		public ConstantPresetClass()
		{
		}
	}
}
