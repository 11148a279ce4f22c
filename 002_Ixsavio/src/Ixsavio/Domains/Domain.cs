using System;

using Context;

namespace Ixsavio.Domains
{
	/// <summary>
	/// The domain the device works in; the current one is the device context's.
	/// </summary>
	public class Domain
	{
		public enum DomainEnum
		{
			HUMAN,
			VETERINARY
		}

		/// <summary>
		/// Unknown text gives the default domain of a new device context, VETERINARY.
		/// </summary>
		public static DomainEnum ParseEnumDomain(string str)
		{
			if (str == null)
				return DomainEnum.VETERINARY;
			try
			{
				return (DomainEnum)Enum.Parse(typeof(DomainEnum), str, false);
			}
			catch
			{
				return DomainEnum.VETERINARY;
			}
		}

		public static DomainEnum CurrentDomain
		{
			get
			{
				if (DeviceContextClass.CurrentContext == null)
					return DomainEnum.VETERINARY;
				return DeviceContextClass.CurrentContext.DeviceDomain;
			}
		}

		public static bool IsVeterinary
		{
			get { return CurrentDomain == DomainEnum.VETERINARY; }
		}
	}
}
