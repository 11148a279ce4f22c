using Ixsavio.Live;

namespace MELVAVEL.ReadClip
{
	/// <summary>
	/// Summary description for ProbeFileClass.
	/// </summary>
	public class ProbeFileClass
	{
		public ProbeFileClass()
		{
		}
		private static string ProbeFileNameToString(string name)
		{
			// The name must start with a backslash because it is joined directly onto the program
			// path.
			return Ixsavio.Program.ExePath + name;
		}

		public static string GetProbeFileName(ushort ushProbeID, bool factory)
		{
			switch(ushProbeID)
			{
				// Fantome 3 petites sondes a rec
				case ConstantLiveClass.ID_NOPROBE: return ProbeFileNameToString("\\No_Probe.txt");

				// Sonde Linear 7.38 MHz 16mm
				case ConstantLiveClass.ID_L738P: return ProbeFileNameToString("\\L738P.txt");

				// Sonde Linear 7.60 MHz 16mm
				case ConstantLiveClass.ID_L760P: return ProbeFileNameToString("\\L760P.txt");

				// Sonde Comulateur Endocavitaire 8.0 MHz 8mm  
				case ConstantLiveClass.ID_C360V: return ProbeFileNameToString("\\C360V.txt");
				
				// Sonde Plastique Convexe 6.14 MHz 40mm
				case ConstantLiveClass.ID_C614P: return ProbeFileNameToString("\\C614P.txt");

				// Sonde plastique Convexe Endocavitaire 6.4 MHz 17mm 
				case ConstantLiveClass.ID_E610P: return ProbeFileNameToString("\\E610P.txt");

				// Sonde Convexe 3.2 MHz 60mm
				case ConstantLiveClass.ID_C320A: return ProbeFileNameToString("\\C320A.txt");
				
				// Sonde Convexe 3.6 MHz 50mm
				case ConstantLiveClass.ID_C360A: return ProbeFileNameToString("\\C360A.txt");

				// Sonde Convexe 3.6 MHz 40mm
				case ConstantLiveClass.ID_C360R: return ProbeFileNameToString("\\C360R.txt");

				// Sonde Endocavitaire convexe 6.4 MHz
				case ConstantLiveClass.ID_E610A: return ProbeFileNameToString("\\E610A.txt");

				// Sonde Endocavitaire convexe 6.4 MHz
				case ConstantLiveClass.ID_E610R: return ProbeFileNameToString("\\E610R.txt");

				// Sonde Linear 8MHz 30 mm
				case ConstantLiveClass.ID_L3130B: return ProbeFileNameToString("\\L3130B.txt");

				// Sonde Linear 8MHz 25 mm
				case ConstantLiveClass.ID_L3180B: return ProbeFileNameToString("\\L3180B.txt");

				//Erreur de nom 
				default: return null;
			}
		}
	}
}
