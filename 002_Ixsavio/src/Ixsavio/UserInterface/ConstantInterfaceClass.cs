/*
 * Holds the user interface's shared enums, drawing colours, timing constants, date and unit format
 * strings, bitmap resource names and separator characters, plus one static helper that draws a
 * list border. Everything is static or const, so callers read the values straight off the class
 * and there is no instance state. The colours are plain static fields rather than constants, so an
 * assignment made by any caller is seen by every later reader. DrawListBorder uses only its own
 * arguments and none of the constants.
 */
using System;
using System.Drawing;

namespace Ixsavio.UserInterface
{
    public class ConstantInterfaceClass
    {
        /// <summary>
        /// Each parameter enum starts at invalid = -1, so the real entries count up from zero: here
        /// Gain is 0 and Smoothing is 7, and only the non-negative values can serve as an array
        /// index.
        /// </summary>
        public enum ParameterB {
            invalid = -1,
            Gain,
            Freq,
            Zoom,
            Dynamic,
            Power,
            FAvg,
            Bright,
            Smoothing,
        }
        public enum ParameterCFM {
            invalid = -1,
            Gain,
            Freq,
            PRF,
            Multiligne,
            Persistence,
            Power,
            WF,
            Reject,
            PacketSize,
            NbCycles,
            SpatialFilter,
            MinVelocity,
            PowerRatio,
        }
        public enum ParameterPW {
            invalid = -1,
            Gain,
            Freq,
            Power,
            PRF,
            WF,
            GateSize,
            Angle,
            TxVoltage,
        }
        public enum enumOverMenu {
            NOOVER,
            BTGC,
            BFOCUS,
            BFREQ,
            BZOOM,
            PRESET,
            PWPRETRACE,
            PWFREQ,
            MTGC,
            CFMPRETRACE,
            CFMFREQ
        }
        public enum enumPresetFileExt {
            FACTORY,
            USER,
        }
        public enum enumPresetMenu {
            LOAD,
            SAVE,
            RENAME,
            DELETE,
        }
        public enum enumReportMenu {
            REPORT,
            PATIENTLIST,
            IMAGEVIEW,
        }
        /// <summary>
        /// Members count up from BLIVE = 0, so ALLLIVE is 12; inserting a member shifts the value
        /// of every member after it.
        /// </summary>
        public enum enumScreen {
            BLIVE = 0,
            PWDLIVE,
            CFMLIVE,
            MLIVE,
            PATIENT,
            PROBE,
            SETTINGS,
            MEASURES,
            REPORT,
            REVIEW,
            PROTOCOL,
            FREEZE,
            ALLLIVE,
        }
        public enum enumTcStep {
            STEP0 = 0,
            STEP1,
            STEP2,
        }
        static public Color COLORSCALE = Color.Silver;
        static public Color COLORFOCUSMARKER = Color.Silver;
        static public Color COLORBORDERFOCUSMARKER = Color.DimGray;
        static public Color COLORERASEPANELSCAN = Color.Black;
        /// <summary>
        /// FromArgb(32, 32, 32) gives an opaque dark grey with equal red, green and blue.
        /// </summary>
        static public Color COLORERASECONTOUR = Color.FromArgb(32, 32, 32);
        static public Color COLORLINE_M_PWD = Color.Red;
        static public Color COLORPRFMARKER = Color.Silver;
        static public Color COLORBASELINE = Color.Silver;
        static public Color COLORCFMBOX = Color.Gold;
        static public Color COLORCFMBOXMOVING = Color.White;
        static public Color COLORCFMBOXSIZING = Color.White;
        static public Color COLORGATE = Color.Gold;
        static public Color COLORGATEMOVING = Color.White;
        static public Color COLORGATESIZING = Color.White;
        public const int XSCALE = 512;              // width in pixels of the bi-color scale
        public const int LENGTHMARKER = 3;          // length in pixels of the marker of the scale
        public const int YSCALESTEP = 10;
        public const int MAX_PIXEL_STEP = 385;
        public const string strMm = "mm";
        public const int DEPTHMARKEROFFSET = -9;
        public const int NUMBEROFFREQSTEP = 8;
        public const int PRFMARKERSIZE = 8;
        public const int PRFMARKEROFFSET = -6;
        public const int FOCUSMARKERSIZE = 11;
        public const int FOCUSMARKEROFFSET = -9;
        public const int OVER_SWEEP_Y = 1;
        public const int OVER_SWEEP_Y_PWDMODE = 33;
        public const int FREQUENCY_SCALE_DEPTH = 128;
        /// <summary>
        /// Timing values are multiples of SECOND (1000), which is declared further down; a C#
        /// constant may refer to one declared later, so TIMETICK is 20000 and DATETICK is 60000.
        /// </summary>
        public const int TIMETICK = 20*SECOND;
        public const int DATETICK = 60*SECOND;
        public const string strYMD = "yyyy/MM/dd";
        public const string strDMY = "dd/MM/yyyy";
        public const string strMDY = "MM/dd/yyyy";
        public const string strHM = "HH:mm";
        /// <summary>
        /// In .NET custom date formats, lower-case hh is the 12-hour clock and tt the AM/PM
        /// designator, while the HH in strHM and strHMS is the 24-hour clock.
        /// </summary>
        public const string strHMT = "hh:mm tt";
        public const string strHMS = "HH:mm:ss";
        public const string strHMST = "hh:mm:ss tt";
        private const int SECOND=1000;
        public const int BATTERYTICK = 5*SECOND;
        public const int DECONNEXIONPROBETICK = SECOND;
        public const string strMHz = "MHz";
        public const string strHz = "Hz";
        public const string strDb = "dB";
        public const string strPercent = "%";
        public const string strX = "x";

        public const string strBmpBlank = "Ixsavio.BMP.pBoxTCBlank.bmp";
        public const string strBmpMeasureBCFMTC1 = "Ixsavio.BMP.pBoxTCCaliperCrossCircle.bmp";
        public const string strBmpMeasureBCFMTC2 = "Ixsavio.BMP.pBoxTCCaliperCross.bmp";
        public const string strBmpMeasureBCFMTC3 = "Ixsavio.BMP.pBoxTCCaliperXshape.bmp";
        public const string strBmpMeasureBCFMTC4 = "Ixsavio.BMP.pBoxTCArea.bmp";
        /// <summary>
        /// Holds the same name as strBmpBlank, so both constants select the same bitmap.
        /// </summary>
        public const string strBmpMeasureBCFMTC5 = "Ixsavio.BMP.pBoxTCBlank.bmp";

        // position depth value on scale in B mode
        public const short LABELDEPTHSTART_DOWN_Y = 40;
        public const short LABELDEPTHSTART_UP_Y = 420;
        public const short LABELDEPTHSTART_DUPLEX_UP_Y = 230;

        // number of day to add in ddMMyyyy format
        public const short WEEKCONVERT = 7;

        // identify the first element of list
        public const short FIRSTELEMENT = 0;
        public const short NOITEMSSELECTED = -1;

        // identify empty item
        public const short EMPTY = 0;

        public const int NBFIELDSOFDATE = 3;

        public const ushort ONEWORD = 1;
        public const ushort TWOWORDS = 2;
        public const string strAntiSlash = @"\";
        /// <summary>
        /// This one is null rather than an empty string, so calling a member on it throws
        /// NullReferenceException.
        /// </summary>
        public const string strMessageNoMessage = null;
        public const string STRSTRINGNULL = "";
        public const string STRSTRINGMINUS = "-";
        public const Char CHSLASH = '/';
        public const Char CHSTAR = '*';
        public const char CHTWOPOINT = ':';
        public const char CHNOTCOMMA = ';';
        public const char CHQUESTIONMARK = '?';
        public const char CHQUOTATIONMARK = '\"';
        public const char CHINFERIOR = '<';
        public const char CHSUPERIOR = '>';
        public const char CHOR = '|';
        public const Char CHANTISLASH = '\\';
        public const Char CHSPACE = ' ';
        // Draw the border for list of measures and protocols
        static public void DrawListBorder(Rectangle rect, Graphics g, Color color)
        {
            // Rectangle is a struct passed by value, so these edits change only the local copy.
            // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking each side by one
            // keeps the outline inside the caller's bounds.
            rect.Width-=1;
            rect.Height-=1;
            Pen borderpen = new Pen(color,3.0F);
            // The 3-pixel pen is centred on the outline, so the rectangle is inset by (3 - 1) / 2
            // = 1 on each side, and because the width is fixed at 3 this branch is always taken.
            // For a 100 by 50 rectangle: it becomes 99 by 49 after the trim, then (1, 1, 97, 47),
            // whose stroke spans x 0 to 99 and y 0 to 49.
            if (borderpen.Width>1) rect.Inflate(-((int)(borderpen.Width)-1)/2, -((int)(borderpen.Width)-1)/2);
            g.DrawRectangle(borderpen,rect);
            // The pen holds a GDI+ handle, so it is disposed once the outline is drawn.
            borderpen.Dispose();
        }
    }
}
