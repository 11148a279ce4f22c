namespace Ixsavio.Multilanguage {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringFormPatient {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringFormPatient() {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Ixsavio.Multilanguage.StringFormPatient", typeof(StringFormPatient).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string labeldoctorprescribtor {
            get {
                return ResourceManager.GetString("labeldoctorprescribtor", resourceCulture);
            }
        }
        internal static string strAge {
            get {
                return ResourceManager.GetString("strAge", resourceCulture);
            }
        }
        internal static string strApplication {
            get {
                return ResourceManager.GetString("strApplication", resourceCulture);
            }
        }
        internal static string strButSearch {
            get {
                return ResourceManager.GetString("strButSearch", resourceCulture);
            }
        }
        internal static string strByID {
            get {
                return ResourceManager.GetString("strByID", resourceCulture);
            }
        }
        internal static string strByName {
            get {
                return ResourceManager.GetString("strByName", resourceCulture);
            }
        }
        internal static string strDareofExam {
            get {
                return ResourceManager.GetString("strDareofExam", resourceCulture);
            }
        }
        internal static string strDay {
            get {
                return ResourceManager.GetString("strDay", resourceCulture);
            }
        }
        internal static string strDays {
            get {
                return ResourceManager.GetString("strDays", resourceCulture);
            }
        }
        internal static string strExamination {
            get {
                return ResourceManager.GetString("strExamination", resourceCulture);
            }
        }
        internal static string strExaminationReport {
            get {
                return ResourceManager.GetString("strExaminationReport", resourceCulture);
            }
        }
        internal static string strImageClip {
            get {
                return ResourceManager.GetString("strImageClip", resourceCulture);
            }
        }
        internal static string strIndication {
            get {
                return ResourceManager.GetString("strIndication", resourceCulture);
            }
        }
        internal static string strLabelAdress {
            get {
                return ResourceManager.GetString("strLabelAdress", resourceCulture);
            }
        }
        internal static string strLabelAnimalRace {
            get {
                return ResourceManager.GetString("strLabelAnimalRace", resourceCulture);
            }
        }
        internal static string strLabelAnimalType {
            get {
                return ResourceManager.GetString("strLabelAnimalType", resourceCulture);
            }
        }
        internal static string strLabelBirthDate {
            get {
                return ResourceManager.GetString("strLabelBirthDate", resourceCulture);
            }
        }
        internal static string strLabelComments {
            get {
                return ResourceManager.GetString("strLabelComments", resourceCulture);
            }
        }
        internal static string strLabelDoctor {
            get {
                return ResourceManager.GetString("strLabelDoctor", resourceCulture);
            }
        }
        internal static string strLabelExam {
            get {
                return ResourceManager.GetString("strLabelExam", resourceCulture);
            }
        }
        internal static string strLabelFirstName {
            get {
                return ResourceManager.GetString("strLabelFirstName", resourceCulture);
            }
        }
        internal static string strLabelID {
            get {
                return ResourceManager.GetString("strLabelID", resourceCulture);
            }
        }
        internal static string strLabelLastName {
            get {
                return ResourceManager.GetString("strLabelLastName", resourceCulture);
            }
        }
        internal static string strLabelMessageNoFile {
            get {
                return ResourceManager.GetString("strLabelMessageNoFile", resourceCulture);
            }
        }
        internal static string strLabelMessExamInProgress {
            get {
                return ResourceManager.GetString("strLabelMessExamInProgress", resourceCulture);
            }
        }
        internal static string strLabelNickName {
            get {
                return ResourceManager.GetString("strLabelNickName", resourceCulture);
            }
        }
        internal static string strLabelOwner {
            get {
                return ResourceManager.GetString("strLabelOwner", resourceCulture);
            }
        }
        internal static string strLabelPatient {
            get {
                return ResourceManager.GetString("strLabelPatient", resourceCulture);
            }
        }
        internal static string strLabelPatientList {
            get {
                return ResourceManager.GetString("strLabelPatientList", resourceCulture);
            }
        }
        internal static string strLabelPet {
            get {
                return ResourceManager.GetString("strLabelPet", resourceCulture);
            }
        }
        internal static string strLabelPhoneNumber {
            get {
                return ResourceManager.GetString("strLabelPhoneNumber", resourceCulture);
            }
        }
        internal static string strLabelProtocol {
            get {
                return ResourceManager.GetString("strLabelProtocol", resourceCulture);
            }
        }
        internal static string strLabelSex {
            get {
                return ResourceManager.GetString("strLabelSex", resourceCulture);
            }
        }
        internal static string strLabelType {
            get {
                return ResourceManager.GetString("strLabelType", resourceCulture);
            }
        }
        internal static string strLabelTypeExamOb1 {
            get {
                return ResourceManager.GetString("strLabelTypeExamOb1", resourceCulture);
            }
        }
        internal static string strLabelTypeExamOb2 {
            get {
                return ResourceManager.GetString("strLabelTypeExamOb2", resourceCulture);
            }
        }
        internal static string strLabelTypeExamOb3 {
            get {
                return ResourceManager.GetString("strLabelTypeExamOb3", resourceCulture);
            }
        }
        internal static string strLMP {
            get {
                return ResourceManager.GetString("strLMP", resourceCulture);
            }
        }
        internal static string strMeasurements {
            get {
                return ResourceManager.GetString("strMeasurements", resourceCulture);
            }
        }
        internal static string strMonth {
            get {
                return ResourceManager.GetString("strMonth", resourceCulture);
            }
        }
        internal static string strMonths {
            get {
                return ResourceManager.GetString("strMonths", resourceCulture);
            }
        }
        internal static string strOperator {
            get {
                return ResourceManager.GetString("strOperator", resourceCulture);
            }
        }
        internal static string strPatientData {
            get {
                return ResourceManager.GetString("strPatientData", resourceCulture);
            }
        }
        internal static string strPrescription {
            get {
                return ResourceManager.GetString("strPrescription", resourceCulture);
            }
        }
        internal static string strProtocol {
            get {
                return ResourceManager.GetString("strProtocol", resourceCulture);
            }
        }
        internal static string strRadbutSexFemale {
            get {
                return ResourceManager.GetString("strRadbutSexFemale", resourceCulture);
            }
        }
        internal static string strRadbutSexFeminin {
            get {
                return ResourceManager.GetString("strRadbutSexFeminin", resourceCulture);
            }
        }
        internal static string strRadbutSexMale {
            get {
                return ResourceManager.GetString("strRadbutSexMale", resourceCulture);
            }
        }
        internal static string strRadbutSexMasculin {
            get {
                return ResourceManager.GetString("strRadbutSexMasculin", resourceCulture);
            }
        }
        internal static string strYear {
            get {
                return ResourceManager.GetString("strYear", resourceCulture);
            }
        }
        internal static string strYears {
            get {
                return ResourceManager.GetString("strYears", resourceCulture);
            }
        }
    }
}
