/*
 * Holds one patient's or animal's record and converts it to and from the Melvavel text
 * serialization format. Serialize writes the fields through TextSerialize to a file or a new
 * StringBuilder. Deserialize builds an Element from a file path or from text, then fills the same
 * instance through TextDeserialize. Both methods use the same string keys. Dates are stored as
 * invariant short dates, and a version number decides whether dateLMP is read.
 */
using System;
using Melvavel.Serialization;


namespace MELVAVEL.ReadClip
{
	/// <summary>
	/// Classe de gestion d'un patient
	/// </summary> 
	public class PatientClass : ITextSerialize
	{
		private const string S_VERSION = "version";
		private const string S_PATIENT = "Patient";
		private const string PATIENT_FILE = "patient.patient"; // Nom du fichier par défaut de sérialization

        public enum PatientType 
		{
			PATIENT	= 0,
			PET,
		};

        public enum enumSex
        {
            FEMALE = 0,
            MALE,
        };

		/// <summary>
		/// Unknown or null names fall back to PATIENT rather than throwing. This keeps a stored
		/// ePatientType that does not parse from stopping deserialization.
		/// </summary>
		public static PatientType ParseEnumPatientType(string str)
		{
			try
			{
				return (PatientType)Enum.Parse (typeof(PatientType), str);
			}
			catch
			{
				return PatientType.PATIENT;
			}
		}

        /// <summary>
        /// Both dates start at DateTime.Now. strID stays null, so a new patient is serialized
        /// without an strID key.
        /// </summary>
        public PatientClass(string name, PatientType eType, bool bInterne)
        {
            strLastName = name;
            ePatientType = eType;
            bInternal = bInterne;
            strGUID = "";
            strFirstName = "";
			strAddress="";
			strPhoneNumber="";
			shSex= 0;
			dateBirthDate=DateTime.Now;
			strDoctorReferent="";
			strComments="";
			strNickName="";
			strAnimal="";
			strRace="";
			dateLMP = DateTime.Now;
        }

        /// <summary>
        /// Permet de cloner
        /// </summary>
        public PatientClass Clone()
        {
            // on copie les valeurs du parent: MemberwiseClone shares strings and copies DateTime
            // values and enums.
            return (PatientClass)this.MemberwiseClone();
        }

        #region Variables membres

        /// <summary>
        /// Null until TextDeserialize reads one. TextSerialize writes it only when it is non-null.
        /// </summary>
        private string strID;

        private bool bInternal;
        private string strGUID;
		private string strLastName = "";
        private string strFirstName = "";
        private string strAddress = "";
        private string strPhoneNumber = "";
        private short shSex;
        private DateTime dateBirthDate;
        private string strDoctorReferent = "";
        private string strComments = "";
        private PatientType ePatientType;
        private string strNickName;
        private string strAnimal;
        private string strRace;
        private DateTime dateLMP;
        #endregion

		#region "Accesseurs"

		public string GUID 
		{
			get{return strGUID;}
			set{strGUID = value;}
		}

		public string LastName 
		{
			get{return strLastName;}
			set{strLastName = value;}
		}

		public string FirstName 
		{
			get{return strFirstName;}
			set{strFirstName = value;}
		}

		public string Address 
		{
			get{return strAddress;}
			set{strAddress = value;}
		}

		public string PhoneNumber 
		{
			get{return strPhoneNumber;}
			set{strPhoneNumber = value;}
		}

		/// <summary>
		/// Read-only here: apart from the constructor, only TextDeserialize changes the type.
		/// </summary>
		public PatientType TYPE 
		{
			get{return ePatientType;}
		}

        public string NickName
        {
            get{return strNickName;}
            set{strNickName = value;}
        }

        public string Animal
        {
            get{return strAnimal;}
            set{strAnimal = value;}
        }

		#endregion

		#region Publiques
		/// <summary>
		/// Désérialize la classe
		/// </summary>
		public bool Deserialize(string serialized, bool bFile)
		{ 
			TextDeserializer desDeserializer;

			// When bFile is true, serialized is passed on as the TextDeserializer argument for a
			// file. Otherwise the string itself is read as serialized text through a StringReader.
			if(true == bFile)
			{
				desDeserializer = new TextDeserializer(serialized);
			}
			else
			{
				System.IO.StringReader streamTextSerialized = new System.IO.StringReader(serialized);     
				desDeserializer = new TextDeserializer(streamTextSerialized);     
			}

			if( true == desDeserializer.Build() )
			{    
				Element elParent = desDeserializer.GetElement();				
				TextDeserialize(elParent,this);
			}
			else
			{
				// A failed Build leaves every field unchanged. Exceptions raised inside
				// TextDeserialize, such as an unparsable date, are not caught here.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sérialize la classe
		/// </summary>
		public bool Serialize(string file)
		{            
			// The writer is closed also if serialization throws; the file is overwritten when it
			// exists.
			using (System.IO.StreamWriter writer = new System.IO.StreamWriter(file))
			{
				TextSerializer serializer = new TextSerializer(S_PATIENT, writer);
				serializer.Serialize(this, SerializedType.STRUCTURE, true);
			}

			// Always true: failures show up as exceptions, not as a false result.
			return true;
		}

		public bool Serialize(ref System.Text.StringBuilder sbSettings)
		{
			// The caller's builder is replaced rather than appended to, so any previous content is
			// not included.
			sbSettings = new System.Text.StringBuilder();

			System.IO.StringWriter writer = new System.IO.StringWriter(sbSettings);

			TextSerializer serializer = new TextSerializer(S_PATIENT, writer);
			serializer.Serialize(this, SerializedType.STRUCTURE, true);
			writer.Close();

			return true;
		}

		#endregion

		#region Interface TextSerialize implementation

		/// <summary>
		/// Méthode de sérialization du patient
		/// </summary>
		/// <param name="serializer">Sérialiseur</param>
		public void TextSerialize(ISerializer serializer)
		{            
			//version
			serializer.AddInteger("S_VERSION", 3);
			// The keys are literal strings; "S_VERSION" is written as-is, not the value of the
			// S_VERSION constant. TextDeserialize reads the same literals, so renaming one here
			// requires the same change there.
			serializer.AddString("strLastName",strLastName.ToString()); 
            serializer.AddString("strFirstName",strFirstName);
			serializer.AddString("ePatientType",ePatientType.ToString());
			serializer.AddString("strAddress",strAddress);
			serializer.AddString("strPhoneNumber",strPhoneNumber);
			serializer.AddString("strGUID",strGUID);
			serializer.AddInteger("shSex",shSex);
			// Dates are written in the invariant culture, which TextDeserialize parses with.
			serializer.AddString("dateBirthDate",dateBirthDate.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
			serializer.AddString("strDoctorReferent",strDoctorReferent);
			serializer.AddString("strComments",strComments);
            serializer.AddString("strNickName",strNickName);
            serializer.AddString("strAnimal",strAnimal);
            serializer.AddString("strRace",strRace);
            serializer.AddString("dateLMP",dateLMP.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
			if(null!=strID)
			{
				serializer.AddString("strID",strID);
			}    
		}
	    
		/// <summary>
		/// Méthode de désérialization du patient
		/// </summary>
		/// <param name="element">Elément serialisé</param>
		/// <param name="context">Contexte</param>
		public void TextDeserialize(Element element, object context)
		{	
			int version;
			// The version only decides whether dateLMP is present. Records below 2 have no dateLMP
			// key, and today's date is substituted.
			version = element.GetInteger("S_VERSION");
			strLastName = element.GetString("strLastName");
			strFirstName = element.GetString("strFirstName");
			ePatientType = ParseEnumPatientType(element.GetString("ePatientType"));
			strAddress = element.GetString("strAddress");
			strPhoneNumber = element.GetString("strPhoneNumber");
			strGUID = element.GetString("strGUID");
			// The stored integer is kept as-is; enumSex maps 0 to FEMALE and 1 to MALE, but no
			// range check is made.
			shSex = (short)element.GetInteger("shSex");
			dateBirthDate = DateTime.Parse(
				element.GetString("dateBirthDate"), 
				System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
			strDoctorReferent = element.GetString("strDoctorReferent");
			strComments = element.GetString("strComments");
			strNickName = element.GetString("strNickName");
			strAnimal = element.GetString("strAnimal");
			strRace = element.GetString("strRace");
			if (version >= 2)
			{
				dateLMP = DateTime.Parse(
					element.GetString("dateLMP"),
					System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
			}
			else
			{
				dateLMP = DateTime.Today;
			}
            // strID is written only when it is non-null. So this read passes null as a second
            // argument, unlike the one-argument reads used for the keys that are always written.
            strID = element.GetString("strID", null); 
		}
		#endregion Interface TextSerialize implementation
	}
}
