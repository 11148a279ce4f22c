using System;
using System.Globalization;
using Ixsavio.Live;
using System.IO;
using MELVAVEL.ReadClip;


namespace Ixsavio
{
    static class Program
    {
        // Application trace method
        // Format YYMMDD in order to treat the list in the good order
        private const string TRACE_PATH = @"\Nand Flash\Trace"; /**< Directory of the trace files */

        private static string strExePath = "."; /**< Path of executable file */
        private static string strExe = "?"; /**< Name of executable */
        public static string ExePath
        {
            get { return strExePath; }
        }
        private static void SplitExePath(string path)
        {
            // The directory of the executable and its file name, whatever the separator of the
            // host.
            string fullpath = Path.GetFullPath(path);
            strExePath = Path.GetDirectoryName(fullpath);
            strExe = Path.GetFileName(fullpath);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            SplitExePath(System.Windows.Forms.Application.ExecutablePath);

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            MELVAVEL.ReadClip.ReadClip.ReadClipClass = new MELVAVEL.ReadClip.ReadClip();
            System.Windows.Forms.Application.Run(MELVAVEL.ReadClip.ReadClip.ReadClipClass);
        }

        public static CultureInfo CurrentCulture
        {
            get { return ConfigurationClass.Settings.ciCurrentCulture; }
        }

        private static bool bFactoryMode = false;
        public static bool FactoryMode
        {
            get { return bFactoryMode; }
            set { bFactoryMode = value; }
        }
        /**< This method creates a file in NAND Flash and writes information in it, the name of the file is the date [YYMMDD]
         *   It is stored in TRACE_PATH
         *   Call :
         *   Ixsavio.Program.Trace("Writing", "Test"); */
        /// <summary>
        /// Method to write in the Trace file
        /// Parameters :
        /// - Title
        /// - Value to write
        /// </summary>
        public static void Trace(string title, string text)
        {
            // The flash storage may be protected, errors are ignored
            try
            {
                /**< Name of file, one file per day */
                /** Format YYMMDD in order to treat the list in the good order */
                string filename = DateTime.Now.ToString("[yyMMdd]") + ".txt";

                string path = TRACE_PATH + "\\" + filename; /**< FILE to WRITE */


                if (!Directory.Exists(TRACE_PATH))
                {
                    Directory.CreateDirectory(TRACE_PATH);
                }

                FileInfo fi = new FileInfo(path);
                // Exists is read before this call opens the file in append mode, which creates
                // it, so it reports whether the file was there beforehand and the header is
                // written only once per new file.
                bool bNewFile = !fi.Exists;
                using (StreamWriter sw = new StreamWriter(path, true))
                {
                    if (bNewFile)
                    {
                        sw.WriteLine(" TRACE : " + System.DateTime.Today.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());
                        sw.WriteLine(" EXAGO V : ");
                        sw.WriteLine();
                    }
                    // Writing of TITLE : Trace
                    sw.WriteLine(title + " : " + text);
                    sw.WriteLine();
                }
            }
            catch
            {
                    
            }
        }


        public static USModeEnum USHWMode = USModeEnum.B;
    }
}
