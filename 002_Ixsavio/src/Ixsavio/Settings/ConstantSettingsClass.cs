/*
 * Holds constants and enums for device settings, plus helpers that map auto-freeze delays to and
 * from list indexes and parse stored enum names with fallbacks. Auto-freeze uses one of two delay
 * tables, chosen by Domain.IsVeterinary. AutoFreezeIndex turns a stored delay into an index, and
 * AutoFreeze turns an index back into a delay. CheckAutoFreeze chains the two, so a stored delay
 * that is not in the table becomes a valid one.
 */
using System;

namespace Ixsavio.Settings
{
	public class ConstantSettingsClass
	{
		public ConstantSettingsClass()
		{
		}
		public enum enumTimeClock
		{
			AM,
			PM
		}
		public const short NOTFOUND = -1;
		public const string STRSTRINGNULL = "";
		public const short SCROLLSPEED1 = 2;
		public const short SCROLLSPEED2 = 4;
		public const short SCROLLSPEED3 = 6;
		public const short REFRESH1 = 1;
		public const short REFRESH2 = 2;
		public const short REFRESH3 = 4;
		public const short REFRESHNEVER = 0;
		public const short CLIPLENGHT1 = 1;
		public const short CLIPLENGHT2 = 2;
		public const short CLIPLENGHT3 = 3;

		/// <summary>
		/// Veterinary delays, picked by index; in that domain any index outside this table means
		/// never (-1).
		/// </summary>
		static readonly Int16[] AUTO_FREEZE_DELAYS = new Int16[]   { 5, 10, 15 };
        static readonly Int16[] HUMAN_AUTO_FREEZE_DELAYS = new Int16[]   { 5, 15, 30 };
		/// <summary>
		/// Points at the last entry, so the human-domain default delay is 30.
		/// </summary>
		static readonly int HUMAN_AUTO_FREEZE_DEFAULT_INDEX = HUMAN_AUTO_FREEZE_DELAYS.Length-1;
        const int VETO_AUTO_FREEZE_DEFAULT_INDEX = -1;

		const short AUTOFREEZEDELAYNEVER = -1;
		/// <summary>
		/// Delay values are in minutes; multiplying by this gives milliseconds, e.g. 15 × 60000 =
		/// 900000 ms.
		/// </summary>
		public const int AUTOFREEZE_DELAY_UNIT_MS = 1000* 60;

		/// <summary>
		/// For an out-of-range index, -1 included, the veterinary domain gives never (-1), while
		/// the human domain gives never only in factory mode and otherwise gives the 30 default.
		/// </summary>
		public static short AutoFreeze(int index)
		{
			if (Ixsavio.Domains.Domain.IsVeterinary)
			{
				if (index >= 0 && index < AUTO_FREEZE_DELAYS.Length)
					return AUTO_FREEZE_DELAYS[index];
				return AUTOFREEZEDELAYNEVER;
			}
			if (index >= 0 && index < HUMAN_AUTO_FREEZE_DELAYS.Length)
				return HUMAN_AUTO_FREEZE_DELAYS[index];
			if (Program.FactoryMode)
				return AUTOFREEZEDELAYNEVER;
			return AutoFreezeDefault;
		}

		/// <summary>
		/// Linear search of the active domain's table. In the veterinary domain, -1 and unknown
		/// values map to -1. In the human domain, an unknown value such as 7 maps to index 2, but
		/// -1 in factory mode stays -1.
		/// </summary>
		public static int AutoFreezeIndex(short time)
		{
			if (Ixsavio.Domains.Domain.IsVeterinary)
			{
				if (time == AUTOFREEZEDELAYNEVER)
					return VETO_AUTO_FREEZE_DEFAULT_INDEX;
				for (int i = 0; i < AUTO_FREEZE_DELAYS.Length; i++)
				{
					if (time == AUTO_FREEZE_DELAYS[i])
						return i;
				}
				return VETO_AUTO_FREEZE_DEFAULT_INDEX;
			}
			if (Program.FactoryMode && time == AUTOFREEZEDELAYNEVER)
				return -1;
			for (int i = 0; i < HUMAN_AUTO_FREEZE_DELAYS.Length; i++)
			{
				if (time == HUMAN_AUTO_FREEZE_DELAYS[i])
					return i;
			}
			return HUMAN_AUTO_FREEZE_DEFAULT_INDEX;
		}

		/// <summary>
		/// Normalises a stored delay, e.g. human 7 → index 2 → 30, and factory-mode -1 → -1 → -1.
		/// </summary>
		public static short CheckAutoFreeze(short time)
		{
			return AutoFreeze(AutoFreezeIndex(time));
		}

		public static short AutoFreezeDefault
		{
			get
			{
				if (Ixsavio.Domains.Domain.IsVeterinary)
					return AUTOFREEZEDELAYNEVER;
				return HUMAN_AUTO_FREEZE_DELAYS[HUMAN_AUTO_FREEZE_DEFAULT_INDEX];
			}
		}

		public const short SLEEPDELAY1 = 5;
		public const short SLEEPDELAY2 = 10;
		public const short SLEEPDELAY3 = 15;
		public const short SLEEPDELAYNEVER = -1;
		public const int SLEEP_DELAY_UNIT_MS = 1000 * 60;
		
		public const short POWEROFFDELAY1 = 15;
		public const short POWEROFFDELAY2 = 30;
		public const short POWEROFFDELAY3 = 45;
		public const short POWEROFFDELAY4 = 60;
		public const int POWEROFF_DELAY_UNIT_MS = 1000 * 60;


		public const string SETTING_DIR = "\\NAND Flash\\Settings";
		public const string SETTING_FILE = "\\NAND Flash\\Settings\\MainSettings.usr";

		public enum enumArea
		{
			ELLIPSE,
			TRACE
		}
		public enum enumLanguage
		{
			ENGLISH,
			FRENCH,
			SPANISH,
			ITALIAN,
			SLOVAQUE,
			TCHEQUE,
			RUSSE,
			ALLEMAND,
			PORTUGUES,
			CHINOIS,
			ROMANA
		}
		/// <summary>
		/// Case-sensitive name match; null or an unrecognised name falls back to ENGLISH instead of
		/// throwing. The three parsers below follow the same pattern, each with its own fallback.
		/// </summary>
		public static enumLanguage ParseEnumLanguage(string str)
		{
			if (str == null)
				return enumLanguage.ENGLISH;
			try
			{
				return (enumLanguage)Enum.Parse(typeof(enumLanguage), str, false);
			}
			catch
			{
				return enumLanguage.ENGLISH;
			}
		}
		public enum enumPIdentification
		{
			NAME,
			ID
		}		
		public static enumPIdentification ParseEnumPIdentification(string str)
		{
			if (str == null)
				return enumPIdentification.NAME;
			try
			{
				return (enumPIdentification)Enum.Parse(typeof(enumPIdentification), str, false);
			}
			catch
			{
				return enumPIdentification.NAME;
			}
		}
		public enum enumDateFormat
		{
			YYYYMMDD,
			DDMMYYYY,
			MMDDYYYY
		}
		/// <summary>
		/// The fallback here is DDMMYYYY, not the enum's first member.
		/// </summary>
		public static enumDateFormat ParseEnumDateFormat(string str)
		{
			if (str == null)
				return enumDateFormat.DDMMYYYY;
			try
			{
				return (enumDateFormat)Enum.Parse(typeof(enumDateFormat), str, false);
			}
			catch
			{
				return enumDateFormat.DDMMYYYY;
			}
		}
		public enum enumTimeFormat
		{
			T24H,
			T12H
		}
		public static enumTimeFormat ParseEnumTimeFormat(string str)
		{
			if (str == null)
				return enumTimeFormat.T24H;
			try
			{
				return (enumTimeFormat)Enum.Parse(typeof(enumTimeFormat), str, false);
			}
			catch
			{
				return enumTimeFormat.T24H;
			}
		}
		public const string strAM = "AM";
		public const string strPM = "PM";
	}
}
