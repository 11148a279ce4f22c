/*
 * Formats names, dates, times and ages as DICOM value strings, and exposes string IDs. It can also
 * filter an attribute array using a control file stored at a fixed path. The nested DicomControl
 * text-serializes a version number, a list of excluded attribute names and a list of replacement
 * attributes. FilterAttributes loads that file on every call, first drops excluded attributes by
 * name, and then swaps in replacements with a matching name. DumpAttributes writes an attribute
 * array to a dump file in the same format.
 */
using System;
using Melvavel.Serialization;
using System.IO;
using System.Collections;
using static Melvavel.Dicom.DICOMCE;

namespace Melvavel.Dicom
{
    class DicomUtils
    {
        public const string STORE_SCP_ERROR_LOCAL_SAVE_ID = "StoreSCPErrorLocalSave";
        public const string DICOM_SAVE_ERROR_ID = "DicomSaveError";
        public const string DICOM_SAVE_OK_ID = "DicomSaveOK";
        public const string DICOM_STORE_ERROR_ID = "DicomStoreError";
        public const string DICOM_STORE_DONE_DELETE_ID = "DicomStoreOKDelete";
        public const string DICOM_STORE_OK_ID = "DicomStoreOK";
        public const string DICOM_TITLE_ID = "DICOM";
        public const string DICOM_PRINT_ERROR_ID = "DicomPrintError";
        public const string PRINT_SCP_NO_ECHO_ID = "PrintSCPNoEcho";
        const string DICOM_CONTROL_FILE = @"\Nand Flash\DICOM_CONTROL.txt";
        const string DICOM_DUMP_FILE = @"\Nand Flash\DICOM_DUMP.txt";

        /// <summary>
        /// The same type is used for the control file that is read and for the dump file that is
        /// written.
        /// </summary>
        class DicomControl : ITextSerialize
        {
            const string VERSION = "V";
            const int VER = 1;
            const string DICOM = "DICOM";
            const string EXCLUDEDS = "excludeds";
            const string REPLACEDS = "replaceds";
            public string[] excludeds;
            public Attribut[] replaceds;
            public DicomControl()
            {
            }
            public DicomControl(string[] ex, Attribut[] rep)
            {
                excludeds = ex;
                replaceds = rep;
            }
            /// <summary>
            /// Names are compared with exact, case-sensitive string equality.
            /// </summary>
            public bool IsExcluded(string name)
            {
                if (excludeds == null || excludeds.Length == 0) return false;
                foreach (string ex in excludeds)
                {
                    if (ex == name) return true;
                }
                return false;
            }
            /// <summary>
            /// The first replacement whose Name matches is returned. Any later duplicates are never
            /// used.
            /// </summary>
            public Attribut Replaced(string name)
            {
                if (replaceds == null || replaceds.Length == 0) return null;
                foreach (Attribut a in replaceds)
                {
                    if (a.Name == name) return a;
                }
                return null;
            }
            /// <summary>
            /// Returns false when the file cannot be built into an element tree, and in that case
            /// the fields keep their current values.
            /// </summary>
            public bool Deserialize(string file)
            {
                TextDeserializer d = new TextDeserializer(file);
                Element root;
                if (d.Build() == true)
                {
                    root = d.GetElement();
                    TextDeserialize(root, this);
                    return true;
                }
                return false;
            }
            public bool Serialize(string file)
            {
                // The StreamWriter creates or overwrites the file. The method returns true
                // whenever no exception is thrown.
                using (StreamWriter w = new StreamWriter(file))
                {
                    TextSerializer s = new TextSerializer(DICOM, w);
                    s.Serialize(this, SerializedType.STRUCTURE, true);
                }
                return true;
            }
            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(VERSION, VER);
                if (excludeds != null) serializer.AddStringList(EXCLUDEDS, excludeds);
                if (replaceds != null) serializer.AddStructureList(REPLACEDS, replaceds);
            }
            public void TextDeserialize(Element element, object context)
            {
                // The version is read, but its value is not checked against VER.
                element.GetInteger(VERSION);
                excludeds = element.GetStringList(EXCLUDEDS);
                replaceds = (Attribut[])element.GetStructureList(REPLACEDS, typeof(Attribut));
            }
        }
        public static string PersonNameString(string first, string last)
        {
            if (last == null) last = "";
            if (first == null) first = "";
            // Follows the DICOM person-name layout, which puts the family name first and separates
            // the components with '^'. A null name part becomes empty, for example "^John".
            return (last + "^" + first);
        }
        public static string DateString(DateTime d)
        {
            return d.ToString("yyyyMMdd");
        }
        public static string TimeString(DateTime t)
        {
            return t.ToString("HHmmss");
        }
        /// <summary>
        /// Produces a DICOM age string of three digits plus a unit. For 20 days it returns "020D".
        /// For 100 days the month count is 10*100/305 = 3, giving "003M". For 800 days it returns
        /// "002Y". A birth date in the future returns an empty string.
        /// </summary>
        public static string AgeString(DateTime birth)
        {
            TimeSpan d;
            d = DateTime.Now - birth;
            if (d.Days < 0)
                return string.Empty;
            if (d.Days < 30)
                return (d.Days.ToString("000") + "D");
            if (d.Days < 365)
                return ((10 * d.Days / 305).ToString("000") + "M");
            return ((d.Days / 365).ToString("000") + "Y");
        }
        static void DumpAttributes(Attribut[] attributes)
        {
            DicomControl dc = new DicomControl(null, attributes);
            // The excluded list is null, so only the attributes are written to the dump file.
            dc.Serialize(DICOM_DUMP_FILE);
        }
        static DicomControl LoadDicomControl()
        {
            // A new DicomControl is returned even when deserialization fails. Its fields are then
            // null, so FilterAttributes returns the input unchanged.
            if (File.Exists(DICOM_CONTROL_FILE))
            {
                DicomControl dc = new DicomControl();
                dc.Deserialize(DICOM_CONTROL_FILE);
                return dc;
            }
            return null;
        }
        static Attribut[] FilterAttributes(Attribut[] attributes)
        {
            DicomControl dc = LoadDicomControl();
            if (dc == null) return attributes;
            if (dc.excludeds == null && dc.replaceds == null) return attributes;

            if (dc.excludeds != null)
            {
                // Attributes that are not excluded keep their original order in the new array.
                ArrayList al = new ArrayList();
                foreach (Attribut a in attributes)
                {
                    if (!dc.IsExcluded(a.Name)) al.Add(a);
                }
                attributes = (Attribut[])al.ToArray(typeof(Attribut));
            }
 
            if (dc.replaceds != null)
            {
                // Replacement happens in place in the array, which at this point is the original
                // input array if no exclusion list was given. The replacement objects are the ones
                // from the control file, so they are shared rather than copied.
                for (int i = 0; i < attributes.Length; i++)
                {
                    Attribut replaced = dc.Replaced(attributes[i].Name);
                    if (replaced != null) attributes[i] = replaced;
                }
            }

            return attributes;
        }
    }
}
