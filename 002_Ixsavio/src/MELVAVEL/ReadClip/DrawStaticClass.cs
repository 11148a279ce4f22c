/*
 * Fills the on-screen labels and draws the scale and overlay graphics for a recorded ultrasound
 * clip that is being played back. It reads the clip's patient and preset data from the static
 * ReadClip.environmentLoaded, and the acquisition parameters from ConfigurationClass.
 * Ixsavio.Program.USHWMode decides which mode-specific labels and graphics are produced.
 * WriteLabels sets the text of the static ReadClipClass labels. CreateSideGraphics repaints the
 * shared bmpDepthScale bitmap and then hands it to ReadClipClass.DrawRightScale. UpdateUSGraphics
 * draws the per-mode overlays (biopsy guide, M line, CFM box, PW gate, scales) onto a frame bitmap
 * that the caller passes in.
 */
namespace MELVAVEL.ReadClip
{
    #region USING DIRECTIVES

    using System;
    using System.Windows.Forms;
    
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Resources;
    using System.Globalization;
    using System.Text;
   
    using Ixsavio.Biopsy;
    using Ixsavio.UserInterface;
    using Ixsavio.Settings;
    using Ixsavio.Live;
    using Ixsavio.Multilanguage;
    using static MELVAVEL.ReadClip.ReadClip;

    #endregion    
    
    /// <summary>
    /// Holds no clip data of its own apart from the biopsy manager and the parent control: every
    /// property and drawing method reads static state from ReadClip, ReadClipClass and
    /// ConfigurationClass, so the values shown reflect whatever configuration is loaded at the
    /// moment of the call.
    /// </summary>
    public class DrawStaticClass
    {
        #region CONSTANT

        /// <summary>
        /// The glyph string that DrawFocus draws in the Webdings font to mark the focal depth on
        /// the depth scale.
        /// </summary>
        private const string strFocusMarker = "3";

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Comes straight from the environment stored with the opened clip, not from the live
        /// configuration; DrawCommonMode puts it into labelPreset.
        /// </summary>
        public string PresetName
        {
            get
            {
                return ReadClip.environmentLoaded.strPresetName;
            }
        }

        /// <summary>
        /// The acquisition time stored with the clip; DrawCommonMode formats it into the time and
        /// date labels.
        /// </summary>
        public DateTime DateTimeOfClip
        {
            get
            {
                return ReadClip.environmentLoaded.dateTime;
            }
        }

        public string HospitalName
        {
            get
            {
                return ReadClip.environmentLoaded.settings.strHospitalName;
            }
        }

        public string UserName
        {
            get
            {
                return ReadClip.environmentLoaded.settings.strUserName;
            }
        }

        /// <summary>
        /// The path of the currently opened clip file as held by ReadClip; DrawIDZone shows it in
        /// labelName.
        /// </summary>
        public string FileName
        {
            get
            {
                return ReadClip.strOpenFile;
            }
        }

        public string PatientLastName
        {
            get
            {
                // A clip without a patient record yields an empty string, so the label text built
                // in DrawIDZone never dereferences a null patient.
                if (ReadClip.environmentLoaded.patient != null)
                {
                    return ReadClip.environmentLoaded.patient.LastName;
                }
                else
                {
                    return "";
                }
            }
        }

        public string PatientFirstName
        {
            get
            {
                // A missing patient and a null first name both give an empty string, so DrawIDZone
                // only needs to tell an empty first name from a filled one.
                if (ReadClip.environmentLoaded.patient != null)
                {
                    // the first name may be missing
                    if (ReadClip.environmentLoaded.patient.FirstName != null)
                    {
                        return ReadClip.environmentLoaded.patient.FirstName;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string PatientID
        {
            get
            {
                // The patient GUID is returned as the identifier, and an empty string when no
                // patient record is loaded.
                if (ReadClip.environmentLoaded.patient != null)
                {
                    return ReadClip.environmentLoaded.patient.GUID;
                }
                else
                {
                    return "";
                }
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param Name="parent">Parent Control</param>
        public DrawStaticClass(Control parent)
        {
            // The parent control is kept before the biopsy manager is built, because the manager
            // is constructed from it.
            this.ctrlParent = parent;
            //we create the biopsy manager to use the draw function
            this.manageBiopsy = new ManageBiopsyClass(this.ctrlParent);
        }
        #endregion

        #region VARIABLE ZONE

        /// <summary>
        /// Created once per instance; DrawBiopsyLines asks it for CurrentBiopsy each time a B-mode
        /// frame is decorated.
        /// </summary>
        protected ManageBiopsyClass manageBiopsy;
        /// <summary>
        /// The control passed to the constructor, which is then handed on to ManageBiopsyClass.
        /// </summary>
        protected Control ctrlParent;

        #endregion
        #region PUBLIC METHODES
        /// <summary>
        /// Display all texts of the 3 zone
        /// </summary>        
        public void WriteLabels()
        {
            // B-mode labels are always written; at most one Doppler zone follows. A mode other
            // than CFM or PW (B or M, for example) writes no Doppler labels and leaves their
            // previous text in place.
            this.DrawBModeZone();
            //only one doppler mode at once
            if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
            {
                this.DrawCFMModeZone();
            }
            else if (Ixsavio.Program.USHWMode == USModeEnum.PW)
            {
                this.DrawPWModeZone();
            }

            // The ID zone and the common zone are written after the mode zones and do not depend
            // on them.
            this.DrawIDZone();
            this.DrawCommonMode();
        }
        /// <summary>
        /// Hide all texts of the 3 zone
        /// </summary>
        public void DeleteLabels()
        {
            // Only clears the text; visibility is left unchanged, and ShowHideLabels is the
            // separate call for that.
            ReadClipClass.labelGain.Text = "";
            ReadClipClass.labelFreq.Text = "";
            ReadClipClass.labelPower.Text = "";
            ReadClipClass.labelDyn.Text = "";
            ReadClipClass.labelPWGain.Text = "";
            ReadClipClass.labelPWFreq.Text = "";
            ReadClipClass.labelPWPower.Text = "";
            ReadClipClass.labelPWPRF.Text = "";
            ReadClipClass.labelCFMGain.Text = "";
            ReadClipClass.labelCFMFreq.Text = "";
            ReadClipClass.labelCFMPRF.Text = "";
            ReadClipClass.labelPatient.Text = "";
            ReadClipClass.labelHospital.Text = "";
            ReadClipClass.labelName.Text = "";
            ReadClipClass.labelFrameRate.Text = "";
            ReadClipClass.labelProbeId.Text = "";
            ReadClipClass.labelPreset.Text = "";
            ReadClipClass.labelCineloopCounter.Text = "";
        }

        /// <summary>
        /// Show or hide all labels
        /// </summary>
        /// <param Name="bShow"></param>
        public void ShowHideLabels(bool bShow)
        {
            //all labels are here                        
            ReadClipClass.labelGain.Visible = bShow;
            // Visibility is toggled label by label on the static ReadClipClass controls, so the
            // same instances are shared by every DrawStaticClass object.
            ReadClipClass.labelFreq.Visible = bShow;
            ReadClipClass.labelPower.Visible = bShow;
            ReadClipClass.labelDyn.Visible = bShow;
            ReadClipClass.labelPWGain.Visible = bShow;
            ReadClipClass.labelPWFreq.Visible = bShow;
            ReadClipClass.labelPWPower.Visible = bShow;
            ReadClipClass.labelPWPRF.Visible = bShow;
            ReadClipClass.labelCFMGain.Visible = bShow;
            ReadClipClass.labelCFMFreq.Visible = bShow;
            ReadClipClass.labelCFMPRF.Visible = bShow;
            ReadClipClass.labelPatient.Visible = bShow;
            ReadClipClass.labelFrameRate.Visible = bShow;
            ReadClipClass.labelHospital.Visible = bShow;
            ReadClipClass.labelProbeId.Visible = bShow;
            ReadClipClass.labelPreset.Visible = bShow;
            ReadClipClass.labelCineloopCounter.Visible = bShow;
            ReadClipClass.labelDate.Visible = bShow;
            ReadClipClass.labelTime.Visible = bShow;
            ReadClipClass.labelDepth.Visible =bShow;
            ReadClipClass.labelHospital.Visible = bShow;
            
        }

        /// <summary>
        /// Show or hide buttons
        /// </summary>
        public void ShowHideButtons(bool bShow)
        {
            // The five playback navigation buttons are shown or hidden together.
            ReadClipClass.butFirst.Visible = bShow;
            ReadClipClass.butLast.Visible = bShow;
            ReadClipClass.butNext.Visible = bShow;
            ReadClipClass.butPlay.Visible = bShow;
            ReadClipClass.butPrevious.Visible = bShow;
        }


        /// <summary>
        /// Write the labels of the B mode
        /// </summary>
        public void DrawBModeZone()
        {
            // Each label is the localized caption for the current culture followed by the value,
            // with nothing in between, so any separator must be part of the resource string.
            ResourceManager rm = StringBModeZone.ResourceManager;
            CultureInfo ci = Ixsavio.Program.CurrentCulture;

            // Gain : dB
            string strDB = rm.GetString("strGain", ci);
            // The common TGC gain is shown as a whole number, with no unit appended here.
            String strValue = ConfigurationClass.CurrentConfig.stCommonLive.sbytTgcGain.ToString("0");
            ReadClipClass.labelGain.Text = strDB + strValue;

            // Frequency
            strDB = rm.GetString("strFreq", ci);
            // The configuration stores only an index; the text shown is the probe's frequency
            // string at that index, so the index must stay within the bounds of astrFrequency.
            strValue = ConfigurationClass.stProbes.astrFrequency[ConfigurationClass.CurrentConfig.stBLive.bytFrequencyNumber];

            // B mode frequency label
            ReadClipClass.labelFreq.Text = strDB + strValue;

            //Power mode emmission
            strDB = rm.GetString("strPwr", ci);
            // The power setting is shown the same way: bytPowerNumber picks an entry of the
            // probe's astrTxVoltage strings.
            strValue = ConfigurationClass.stProbes.astrTxVoltage[ConfigurationClass.CurrentConfig.stBLive.bytPowerNumber];

            // Power label
            ReadClipClass.labelPower.Text = strDB + strValue;

            // dyn label
            strDB = rm.GetString("strDyn", ci);
            // The dynamic-range label shows the probe's log-shape string selected by
            // bytLogShapeNumber from the common live settings.
            strValue = ConfigurationClass.stProbes.astrRxLogShape[ConfigurationClass.CurrentConfig.stCommonLive.bytLogShapeNumber];
            ReadClipClass.labelDyn.Text = strDB + strValue;
        }

        /// <summary>
        /// Write labels of the PW mode
        /// </summary>
        public void DrawPWModeZone()
        {
            // The PW and CFM zones share the StringDopplerModeZone resources, so both use the same
            // caption keys.
            ResourceManager rm = StringDopplerModeZone.ResourceManager;
            CultureInfo ci = Ixsavio.Program.CurrentCulture;

            // gain of the PW mode
            string strDB = rm.GetString("strGain", ci);
            // NB : R(Gain)*1,536/10 is next use as /6.55 = 0,15625 --> bit count resolution : 1,536 dByte

            String strValue = (0.15625f * (ConfigurationClass.CurrentConfig.stPWDLive.sbytGain + ConfigurationClass.stProbes.aiPwdRxTgcaStart[ConfigurationClass.CurrentConfig.stPWDLive.bytFrequencyNumber])).ToString() + "dB";
            // The displayed gain is 0.15625 times the sum of the PW gain and the probe's TGCA
            // start for the chosen PW frequency. For example, a gain of 10 plus a start of 22
            // gives 32 × 0.15625 = 5, shown as "5dB"; the float is formatted with the current
            // thread culture.
            ReadClipClass.labelPWGain.Text = strDB + strValue;

            // frequency of the PW mode
            strDB = rm.GetString("strFreq", ci);
            // The same bytFrequencyNumber that picked the TGCA start for the gain also selects the
            // PW frequency string.
            strValue = ConfigurationClass.stProbes.astrPwdFrequency[ConfigurationClass.CurrentConfig.stPWDLive.bytFrequencyNumber];
            ReadClipClass.labelPWFreq.Text = strDB + strValue;

            strDB = rm.GetString("strPwr", ci);
            strValue = ConfigurationClass.stProbes.astrPwdTxVoltage[ConfigurationClass.CurrentConfig.stPWDLive.bytPowerNumber];

            // power label
            ReadClipClass.labelPWPower.Text = strDB + strValue;

            // prf label
            strDB = rm.GetString("strPRF", ci);
            // Unlike CFM, the PW PRF is a float stored directly in the live settings and is not
            // looked up in a table.
            strValue = ConfigurationClass.CurrentConfig.stPWDLive.fltPrf.ToString() + "Hz";
            ReadClipClass.labelPWPRF.Text = strDB + strValue;
        }

        /// <summary>
        /// Write labels of the CF mode
        /// </summary>
        public void DrawCFMModeZone()
        {
            ResourceManager rm = StringDopplerModeZone.ResourceManager;
            CultureInfo ci = Ixsavio.Program.CurrentCulture;

            // gain of the CF mode
            string strDB = rm.GetString("strGain", ci);
            // NB : R(Gain)*1,536/10 is next use as /6.55 = 0,15625 --> bit count resolution : 1,536 dByte
            String strValue = (0.15625f * (ConfigurationClass.CurrentConfig.stCFMLive.sbytGain + ConfigurationClass.stProbes.aiCfmRxTgcaStart[ConfigurationClass.CurrentConfig.stCFMLive.bytFrequencyNumber])).ToString() + "dB";
            // Computed like the PW gain, but using the CFM gain and aiCfmRxTgcaStart indexed by
            // the CFM frequency number.
            ReadClipClass.labelCFMGain.Text = strDB + strValue;

            // frequency of the CF mode
            strDB = rm.GetString("strFreq", ci);
            strValue = ConfigurationClass.stProbes.astrCfmFrequency[ConfigurationClass.CurrentConfig.stCFMLive.bytFrequencyNumber];
            ReadClipClass.labelCFMFreq.Text = strDB + strValue;

            // prf label
            strDB = rm.GetString("strPRF", ci);
            // The CFM PRF is looked up in the fixed ConstantLiveClass.afltCFMPRFFrequency table by
            // bytPrfNumber, then suffixed with "Hz".
            strValue = ConstantLiveClass.afltCFMPRFFrequency[ConfigurationClass.CurrentConfig.stCFMLive.bytPrfNumber].ToString() + "Hz";
            ReadClipClass.labelCFMPRF.Text = strDB + strValue;
        }

        /// <summary>
        /// Write the modes that are common to all
        /// </summary>
        public void DrawCommonMode()
        {
            DateTime dR;
            DateTime dNEW = this.DateTimeOfClip;
            // Rebuilding the DateTime from year down to second drops sub-second ticks, so the
            // formatted time only carries whole seconds.
            dR = new DateTime(dNEW.Year, this.DateTimeOfClip.Month, this.DateTimeOfClip.Day, this.DateTimeOfClip.Hour, this.DateTimeOfClip.Minute, this.DateTimeOfClip.Second);

            // Both forms are formatted with the current culture; in the 12-hour form, "tt"
            // produces that culture's AM/PM designator.
            String strTime24 = dR.ToString("HH:mm");
            String strTime12 = dR.ToString("hh:mm tt");
            // A time-format setting other than T24H or T12H matches no case and leaves labelTime
            // as it was.
            switch (ConfigurationClass.Settings.eTimeFormat)
            {
                case ConstantSettingsClass.enumTimeFormat.T24H:
                    ReadClipClass.labelTime.Text = strTime24;
                    break;
                case ConstantSettingsClass.enumTimeFormat.T12H:
                    ReadClipClass.labelTime.Text = strTime12;
                    break;
            }

            // The invariant culture makes the "/" in these patterns print as a literal slash
            // whatever the user's culture, so only the field order changes between the three
            // forms.
            String strDate1 = this.DateTimeOfClip.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
            String strDate2 = this.DateTimeOfClip.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
            String strDate3 = this.DateTimeOfClip.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
            // As with the time, an unlisted date format leaves labelDate unchanged.
            switch (ConfigurationClass.Settings.eDateFormat)
            {
                case ConstantSettingsClass.enumDateFormat.YYYYMMDD:
                    ReadClipClass.labelDate.Text = strDate1;
                    break;
                case ConstantSettingsClass.enumDateFormat.DDMMYYYY:
                    ReadClipClass.labelDate.Text = strDate2;
                    break;
                case ConstantSettingsClass.enumDateFormat.MMDDYYYY:
                    ReadClipClass.labelDate.Text = strDate3;
                    break;
            }            

            string strFrameRateLabel = String.Empty;
            // Only B and CFM frames show a frame rate, as "FR:" plus shFrameRate; in any other
            // mode the label is set to empty, which clears the value from a previous clip.
            if ((Ixsavio.Program.USHWMode == USModeEnum.B) || Ixsavio.Program.USHWMode == USModeEnum.CFM)
            {
                strFrameRateLabel = "FR:" + ConfigurationClass.CurrentConfig.stCommonLive.shFrameRate.ToString();
            }            
            ReadClipClass.labelFrameRate.Text = strFrameRateLabel;
            ReadClipClass.labelProbeId.Text = ConfigurationClass.stProbes.strProbeName;            
            ReadClipClass.labelPreset.Text = this.PresetName;
            // Depth is shown in millimetres, and the label is forced visible here even if
            // ShowHideLabels(false) hid it earlier.
            ReadClipClass.labelDepth.Text = ConfigurationClass.CurrentConfig.stCommonLive.iDepth.ToString() + "mm";
            ReadClipClass.labelDepth.Visible = true;
        }

        /// <summary>
        ///  Write the ID zone
        /// </summary>
        public void DrawIDZone()
        {
            // patient name
            if (this.PatientFirstName != null && this.PatientFirstName.Length != 0)
            {
                // With a first name the label reads "First Last"; without one, only the last name
                // is shown, so no leading space appears.
                ReadClipClass.labelPatient.Text = this.PatientFirstName + " " + this.PatientLastName;
            }
            else
            {
                ReadClipClass.labelPatient.Text = this.PatientLastName;
            }

            String strRight = String.Empty;
            // The hospital and user names are taken from the current ConfigurationClass.Settings,
            // not from the HospitalName and UserName properties of the loaded clip.
            String strHospitalName = ConfigurationClass.Settings.strHospitalName;
            String strUserName = ConfigurationClass.Settings.strUserName;
            // Both names are joined with " / "; if only one is non-empty it is shown alone, and if
            // both are empty the label is cleared.
            if (strHospitalName != "" && strUserName != "")
            {
                strRight = strHospitalName + " / " + strUserName;
            }
            else if (strHospitalName != "")
            {
                strRight = strHospitalName;
            }
            else if (strUserName != "")
            {
                strRight = strUserName;
            }
            ReadClipClass.labelHospital.Text = strRight;
                      
            // file name
            ReadClipClass.labelName.Text = this.FileName;
        }

        /// <summary>
        /// Create the colorscale
        /// </summary>        
        public unsafe void DrawColorScale(USModeEnum eUSHWMode)
        {
            Rectangle imageBound;

            //1. create a 8bits bitmap for the colorscale
            ReadClipClass.bmpDestColorScale = new Bitmap(8, 385, PixelFormat.Format8bppIndexed);
            // The bitmap is 8 bits per pixel indexed, so each byte written below is a palette
            // index into ReadClipClass.Palette, not a colour value.
            ReadClipClass.bmpDestColorScale.Palette = ReadClipClass.Palette;
            imageBound = new Rectangle(0, 0, 8, 384);
            // Only the top 384 rows of the 385-row bitmap are locked and written.
            BitmapData bmpDestData = ReadClipClass.bmpDestColorScale.LockBits(imageBound, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            int k;
            // Default scale (not CFM): it starts at index 63, steps down by 64/32 = 2 every 384/32
            // = 12 rows, and reaches 0 near the bottom. CFM: it starts at 64, steps up by 1 every
            // 192/64 = 3 rows over 192 rows, and the Math.Min caps it at 127.
            int r = 63;
            int imgHeight = 384;
            int steps = -1;
            int Nb_color = 32;

            // CFM MODE
            if (eUSHWMode == USModeEnum.CFM)
            {
                r = 64;
                Nb_color = 64;
                imgHeight = 192;
                steps = 1;
            }
            // The number of rows per colour band, computed in integer division: 12 for the default
            // case and 3 for CFM.
            int ratio = imgHeight / Nb_color;

            for (int i = 0; i < imgHeight; i++)
            {
                //get the pointer on the first pixel of the line i
                byte* p;
                // The start of row i is Scan0 plus i times Stride, because GDI+ may pad each row
                // beyond its 8 pixels.
                p = (byte*)bmpDestData.Scan0;
                p += i * bmpDestData.Stride;

                for (k = 0; k < 8; k++)
                {
                    // All 8 pixels of a row get the same index, so the scale shows horizontal
                    // bands.
                    p[0] = (byte)r;
                    p++;
                }

                // The index is updated after row i is written, so row 0 keeps the starting value
                // and each later band begins one row after a multiple of ratio.
                if (i % ratio == 0)
                {
                    // Once a downward step would go below zero the index is clamped at 0, and an
                    // upward CFM step stops at 127, the last colour-flow entry.
                    if (r >= 64 / Nb_color)
                    {
                        // Traced for the default case: row 0 is 63, rows 1 to 12 are 61, rows 13
                        // to 24 are 59, and so on. When the value before a step is below 2 it
                        // drops to 0 and stays there to the last row.
                        r = Math.Min(r + steps * 64 / Nb_color, 127);
                    }
                    else
                    {
                        r = 0;
                    }
                }
            }
            // The bits must be unlocked before DoColorScale uses the bitmap.
            ReadClipClass.bmpDestColorScale.UnlockBits(bmpDestData);
            ReadClipClass.DoColorScale();
        }

        public void UpdateUSGraphics(ref Bitmap bmpDest)
        {
            // Each mode draws only its own overlays on the frame passed in; modes not listed draw
            // nothing.
            switch (Ixsavio.Program.USHWMode)
            {
                case USModeEnum.B:
                    this.DrawBiopsyLines(ref bmpDest);
                    break;
                case USModeEnum.M:
                    this.DrawTimeScale(ref bmpDest);                    
                    this.DrawMModeLine(ref bmpDest, ConfigurationClass.CurrentConfig.stMLive.iLinePosition);
                    break;
                case USModeEnum.CFM:
                    this.UpdateCFMBox(ref bmpDest);
                    break;
                case USModeEnum.PW:
                    this.UpdateGate(ref bmpDest);
                    this.DrawTimeScale(ref bmpDest);
                    this.DrawBaseline(ref bmpDest);
                    this.DrawTimeFunctionLimits(ref bmpDest);                    
                    break;
            }
        }

        /// <summary>
        /// Create the graphics on the right of the image
        /// </summary>        
        public void CreateSideGraphics()
        {   
            // DrawDepthScale clears bmpDepthScale before drawing, so it has to run first; the
            // focus marker and the mode-specific scales are then drawn on top of it.
            this.DrawDepthScale();
            this.DrawFocus();
            switch (Ixsavio.Program.USHWMode)
            {
                case USModeEnum.M:
                    this.DrawMmodeDepthScale();
                    break;
                case USModeEnum.PW:
                    this.DrawFrequencyScale();
                    break;                
                case USModeEnum.CFM:                  
                    break;
                
            }

            // Called last, so the right-hand scale is shown only after every mark has been drawn
            // onto bmpDepthScale.
            ReadClipClass.DrawRightScale();
        }

        /// <summary>
        /// Display the depth scale            
        /// </summary>
        public void DrawDepthScale()
        {
            // Without a depth-scale bitmap there is nothing to draw on, and every later step would
            // need it.
            if (ReadClipClass.bmpDepthScale == null)
            {
                // if no depth scale exist, no need to go further
                return;
            }

            Graphics graph;
            // the scale begins from the top left corner of the image
            int x = 0;
            int y = 0;
            int iRefDepth;
            int depth = ConfigurationClass.CurrentConfig.stCommonLive.iDepth;
            int SizeSmallMark = 3;
            int SizeBigMark = 6;

            Pen Stylo = new Pen(ConstantInterfaceClass.COLORSCALE);            
            // Spacing between marks in pixels, 10 divided by PixelValue; for example, PixelValue
            // 0.25 gives a mark every 40 pixels.
            float fAdd = (float)(10d / ConfigurationClass.PixelValue);
            // If the spacing exceeds 385 pixels no second mark could fit, so nothing is drawn; the
            // pen is disposed because the early return skips the disposal at the end.
            if (fAdd > 385f)
            {
                // marks too far apart
                Stylo.Dispose();
                return;
            }

            // With y fixed at 0, the lowest row any mark may reach is simply the image height.
            int iDimY = ConfigurationClass.HeightImage + y;

            // computing for the first line
            int iCur_Ref_x = 0;
            int iCur_Ref_y = 0;
            int SegCross_Y2 = 0;
            int iCur_limit_y = 0;
            CalculateTableClass.GetLine(63, ref iCur_Ref_x, ref iCur_Ref_y, ref SegCross_Y2, ref iCur_limit_y);

            iRefDepth = iCur_Ref_y;
            // drawing
            graph = Graphics.FromImage(ReadClipClass.bmpDepthScale);
            // Clearing to dark grey wipes the previous scale, the focus marker and any M-mode or
            // PW marks before redrawing.
            graph.Clear(Color.FromArgb(32,32,32));            
            // trace un trait vertical
            graph.DrawLine(Stylo, x, y, x, iDimY);

            // draw depth symbol              
            int iCountD = 0;
            float fltTop;
            int yMark;
            // Both branches draw the same marks, one pass downward from the anchor and one pass
            // upward; bUpDown only swaps which pass runs first, and so which marks the shared
            // counter makes long.
            if (!ConfigurationClass.CurrentConfig.stBLive.bUpDown)
            {                
                fltTop = iRefDepth;
                yMark = iRefDepth;
                // Every fifth mark counted by iCountD is 6 pixels long and the others are 3 pixels
                // long.
                while (yMark <= iDimY)
                {
                    if (iCountD % 5 == 0 || iCountD == 0)
                    {
                        // graduation grande   
                        graph.DrawLine(Stylo, x, yMark, x + SizeBigMark, yMark);    
                    }
                    else
                    {
                        // petit tiret
                        graph.DrawLine(Stylo, x, yMark, x + SizeSmallMark, yMark);
                    }
                    iCountD++;
                    fltTop += fAdd;
                    // Positions accumulate in a float and are rounded at each step so spacing
                    // errors do not add up. With an anchor of 20 and a spacing of 12.5, the
                    // downward marks fall at 20, 32, 44, 57 and so on.
                    yMark = (int)(fltTop - 0.5);
                }
                // The upward pass restarts at the anchor, so that row gets a second mark, and
                // iCountD is not reset, so the long-mark pattern continues from the count reached
                // going down.
                fltTop = iRefDepth;
                yMark = iRefDepth;                
                // Going up, the rounding uses +0.5. With an anchor of 20 and a spacing of 12.5,
                // the marks fall at 20 and then 8, stopping once a position falls above row 0.
                while (yMark >= y)
                {
                    if (iCountD % 5 == 0)
                    {
                        // graduation grande                        
                        graph.DrawLine(Stylo, x, yMark, x + SizeBigMark, yMark);
                    }
                    else
                    {
                        // petit tiret
                        graph.DrawLine(Stylo, x, yMark, x + SizeSmallMark, yMark);
                    }
                    iCountD++;
                    fltTop -= fAdd;
                    yMark = (int)(fltTop + 0.5);                    
                }            
            }
            else
            {
                // Reversed orientation: the upward pass runs first, so the marks above the anchor
                // take the first positions in the long-mark count.
                fltTop = iRefDepth;
                yMark = iRefDepth;
                while (yMark >= y)
                {
                    if (iCountD % 5 == 0)
                    {
                        // graduation grande
                        graph.DrawLine(Stylo, x, yMark, x + SizeBigMark, yMark);
                    }
                    else
                    {
                        // petit tiret
                        graph.DrawLine(Stylo, x, yMark, x + SizeSmallMark, yMark);
                    }
                    iCountD++;
                    fltTop -= fAdd;
                    yMark = (int)(fltTop + 0.5);
                }
                fltTop = iRefDepth;
                yMark = iRefDepth;
                while (yMark <= iDimY)
                {
                    if (iCountD % 5 == 0)
                    {
                        // graduation grande
                        graph.DrawLine(Stylo, x, yMark, x + SizeBigMark, yMark);                                                
                    }
                    else
                    {
                        // petit tiret
                        graph.DrawLine(Stylo, x, yMark, x + SizeSmallMark, yMark);
                    }                      
                    iCountD++;
                    fltTop += fAdd;
                    yMark = (int)(fltTop - 0.5);
                }
            }
            Stylo.Dispose();
            graph.Dispose();
            // the focus section is in another procedure
        }

        /// <summary>
        /// Draw an mmode depth scale under the image
        /// </summary>
        public void DrawMmodeDepthScale()
        {
            if (ReadClipClass.bmpDepthScale == null)
            {
                // if no depth scale exist, no need to go further
                return;
            }
            
            // the scale begins at the normal position plus 1 line of the height of the image
            int x = 0;
            // The M-mode scale starts one row below the height stored in iHeightImage_OBSOLETE and
            // does not clear the bitmap, so it adds to what DrawDepthScale already drew.
            int y_alt = ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE + 1;
            int depth = ConfigurationClass.CurrentConfig.stCommonLive.iDepth;
            // drawing
            Pen myPen = new Pen(ConstantInterfaceClass.COLORSCALE);
            // Same 10 / PixelValue spacing as the B-mode depth scale, but with no upper limit
            // check here.
            float fAdd = (float)(10d / ConfigurationClass.PixelValue);

            int imgHeight = ConfigurationClass.HeightImage + y_alt;
            Graphics myGraph = Graphics.FromImage(ReadClipClass.bmpDepthScale);
            
            myGraph.DrawLine(myPen, x, y_alt, x, imgHeight);
            // draw depth symbol
            int iCount = 0;

            float fltTop = y_alt;
            int i;
            if (!ConfigurationClass.CurrentConfig.stBLive.bUpDown)
            {                
                // The body overwrites i, and the loop's i++ then adds one more. With a start of
                // 301 and a spacing of 12.5, the marks fall at 301, 314, 326 and so on.
                for (i = y_alt; i <= imgHeight; i++)
                {
                    if (iCount % 5 == 0)
                    {
                        // big marking  
                        myGraph.DrawLine(myPen, x, i, x + 6, i);
                    }
                    else
                    {
                        // small marking
                        myGraph.DrawLine(myPen, x, i, x + 3, i);
                    }
                    iCount++;
                    fltTop += fAdd;
                    i = (int)(fltTop - 0.5);
                }
            }
            else
            {                
                // The reversed scale runs from the bottom row upward; after the body sets i, the
                // loop's i-- takes one more row off.
                fltTop = imgHeight;
                for (i = imgHeight; i >= y_alt; i--)
                {
                    if (iCount % 5 == 0)
                    {
                        // graduation grande  
                        myGraph.DrawLine(myPen, x, i, x + 6, i);
                    }
                    else
                    {
                        // petit tiret
                        myGraph.DrawLine(myPen, x, i, x + 3, i);
                    }
                    iCount++;
                    fltTop -= fAdd;
                    i = (int)(fltTop + 0.5);
                }
            }      
            myPen.Dispose();      
            myGraph.Dispose();
        }

        /// <summary>
        /// Display the focus
        /// </summary>
        public void DrawFocus()
        {
            if (ReadClipClass.bmpDepthScale == null)
            {
                // if no depth scale exist, no need to go further
                return;
            }
            
            Graphics myGraph = Graphics.FromImage(ReadClipClass.bmpDepthScale);
            // put the focus mark on the depth scale
            int x = 0;
            // The focus depth and the image depth are in the same unit, so their ratio places the
            // marker proportionally along the anchor line.
            int iFocusPos = ConfigurationClass.CurrentConfig.stCommonLive.iFocus;
            int depth = ConfigurationClass.CurrentConfig.stCommonLive.iDepth;
            int y = 0;
            int yFocus = 0;

            //the focus position depend on the x, y of the beginning
            int Cur_Ref_x = 0;
            int Cur_Ref_y = 0;
            int SegCross_Y2 = 0;
            int Cur_limit_y = 0;
            CalculateTableClass.GetLine(63, ref Cur_Ref_x, ref Cur_Ref_y, ref SegCross_Y2, ref Cur_limit_y);            
            y += Cur_Ref_y;
            
            // computing the rise of the focus on a the scale
            if (!ConfigurationClass.CurrentConfig.stBLive.bUpDown)
            {
                yFocus = y + (int)(iFocusPos * Math.Abs(Cur_limit_y - Cur_Ref_y) / (float)depth);

                // A focus that would fall below the image leaves no marker; Graphics is disposed
                // before the early return.
                if (yFocus > (ConfigurationClass.HeightImage + y))
                {
                    myGraph.Dispose();
                    return;
                }
            }
            else
            {
                int iTemp = ConfigurationClass.HeightImage + y;
                // With the image flipped, the same offset is measured upward from the bottom edge
                // of the image, HeightImage plus the anchor.
                yFocus = iTemp - (int)(iFocusPos * Math.Abs(Cur_limit_y - Cur_Ref_y) / (float)depth);

                // That gives a lower limit equal to the anchor row; a marker above it is not
                // drawn.
                if (yFocus < (iTemp - ConfigurationClass.HeightImage))
                {
                    myGraph.Dispose();
                    return;
                }
            }

            // brush to draw focus marker
            // repère marqueur
            Brush myBrushFocusMarker = new SolidBrush(ConstantInterfaceClass.COLORFOCUSMARKER);
            Font myFontMarker = new Font("webdings", 11, FontStyle.Regular);
            // The glyph is drawn 3 pixels right of the scale line and 9 pixels above the computed
            // row.
            myGraph.DrawString(strFocusMarker, myFontMarker, myBrushFocusMarker, x + 3, yFocus - 9);
            myBrushFocusMarker.Dispose();
            myFontMarker.Dispose();
            myGraph.Dispose();
        }
        
        /// <summary>
        /// Display the frequency scale
        /// </summary>
        public void DrawFrequencyScale()
        {
            if (ReadClipClass.bmpDepthScale == null)
            {
                // if no depth scale exist, no need to go further
                return;
            }
            
            Graphics myGraph = Graphics.FromImage(ReadClipClass.bmpDepthScale);

            // the scale begins at the normal position plus 1 line of the height of the image plus 2 lines of the height of the image time function
            int x = 0;
            // The PW frequency scale starts 33 rows below the height stored in
            // iHeightImage_OBSOLETE.
            int y = ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE + 33;
            
            int iBaselineNumber = ConfigurationClass.CurrentConfig.stPWDLive.bytBaselineNumber;
                        
            // draw frequency marks
            Pen myPen = new Pen(ConstantInterfaceClass.COLORSCALE);
            // A fixed 128-pixel vertical axis, independent of the PRF or the baseline.
            myGraph.DrawLine(myPen, x, y, x, y + 128);

            int iBaselinePosition = ConfigurationClass.PWBaseline;
                    
            // Ticks every 16 pixels from 0 to 128 inclusive give nine 3-pixel marks.
            for (int i = 0; i <= 128; i+= 16)
            {
                int y_temp = y + i;
                myGraph.DrawLine(myPen, x, y_temp, x + 3, y_temp);
            }
            myPen.Dispose();
            myGraph.Dispose();
        }
        
        /// <summary>
        /// Display the time function limits
        /// </summary>
        public void DrawTimeFunctionLimits(ref Bitmap bmpDest)
        {
            if (bmpDest == null)
            {
                return;
            }
            
            Graphics myGraph = Graphics.FromImage(bmpDest);

            int BaseLine = ConfigurationClass.CurrentConfig.stPWDLive.bytBaselineNumber;
            // The full-scale Doppler value, taken as a magnitude; the baseline then splits it into
            // the parts shown above and below.
            float fltPositiveValue = Math.Abs(ConfigurationClass.FullPWScaleY());
            // Each baseline step moves an eighth of the scale. Full scale 2000 with baseline 2
            // gives -500 here and 1500 on the next line; the 1500 is printed above the area as
            // "1500Hz" and the -500 below it.
            float fltPositiveLimit = -fltPositiveValue * (BaseLine * 0.125f);
            float fltNegativeLimit = fltPositiveValue + fltPositiveLimit;
            // These flags are set before any inversion or unit change. Baseline 0 makes the lower
            // value zero, so nothing is printed below the area; baseline 8 makes the upper value
            // zero, so nothing is printed above it.
            bool bPositiveLimit = Math.Abs(fltNegativeLimit) > 0.0001f;
            bool bNegativeLimit = Math.Abs(fltPositiveLimit) > 0.0001f;
            string unit = "Hz";
            string strFormat = "0";

            // Inversion only swaps the signs; it does not move the labels or change which ones are
            // drawn.
            if (ConfigurationClass.CurrentConfig.stPWDLive.bInvert)
            {
                fltNegativeLimit = -fltNegativeLimit;
                fltPositiveLimit = -fltPositiveLimit;
            }

            // When an angle is applied, the scale is a velocity: values of 1 or more are printed
            // in m/s with one decimal; smaller values are multiplied by 100 and printed as whole
            // cm/s.
            if (ConfigurationClass.PWAngleUsed)
            {
                if (fltPositiveValue >= 1)
                {
                    // A scale above 100 in this unit ends the method without drawing either label.
                    if (fltPositiveValue > 100)
                    {
                        myGraph.Dispose();
                        return;
                    }
                    unit = "m/s";
                    strFormat = "0.0";
                }
                else    // cm/s
                {
                    unit = "cm/s";
                    fltNegativeLimit *= 100.0f;
                    fltPositiveLimit *= 100.0f;
                }
            }

            // first set the limits            
            Font myFont = new Font("Tahoma", 8, FontStyle.Regular);
            Brush myBrush = new SolidBrush(System.Drawing.Color.Silver);
            if (bPositiveLimit)
            {
                // The upper label is right-aligned one pixel inside the right edge of
                // US_IMAGE_PW_AREA and sits just above its top edge; the width and height are
                // rounded up so the text never overlaps the area.
                string strPositiveLimit = fltNegativeLimit.ToString(strFormat) + unit;
                SizeF strPositiveSize = myGraph.MeasureString(strPositiveLimit, myFont);   
                int x_pos = ConstantClass.US_IMAGE_PW_AREA.Right - 1 - (int)Math.Ceiling(strPositiveSize.Width);
                int y_pos = ConstantClass.US_IMAGE_PW_AREA.Top - 1 - (int)Math.Ceiling(strPositiveSize.Height);
                myGraph.DrawString(strPositiveLimit, myFont, myBrush, x_pos, y_pos);
            }
            if (bNegativeLimit)
            {
                string strNegativeLimit = fltPositiveLimit.ToString (strFormat) + unit;
                SizeF strNegativeSize = myGraph.MeasureString(strNegativeLimit, myFont);   
                int x_pos = ConstantClass.US_IMAGE_PW_AREA.Right - 1 - (int)Math.Ceiling(strNegativeSize.Width);
                // The lower label uses the same right alignment and starts one pixel below the
                // bottom edge of the area.
                int y_pos = ConstantClass.US_IMAGE_PW_AREA.Bottom + 1;
                myGraph.DrawString(strNegativeLimit, myFont, myBrush, x_pos, y_pos);
            }
            myFont.Dispose();
            myBrush.Dispose();
            myGraph.Dispose();
        }
        
        /// <summary>
        /// Display the time scale
        /// </summary>
        public void DrawTimeScale(ref Bitmap bmpDest)
        {
            if (bmpDest== null)
            {
                // if no bitmap exist, no need to go further
                return;
            }

            Graphics myGraph = Graphics.FromImage(bmpDest);
                              
            int x = 0;
            int y = ConfigurationClass.CurrentConfig.stCommonLive.iHeightImage_OBSOLETE + 1; // le y de l'echelle sera situe a 1 ligne au dessous de l'image
            
            // drawing
            Pen myPen = new Pen(ConstantInterfaceClass.COLORSCALE);

            // spead scale in time
            float fAdd = (float)ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen / Ixsavio.Live.ConfigurationClass.Settings.shScrollSpeed;
            // The axis runs the screen width of the image, one row below it, and ticks hang 3
            // pixels down from it. Tick spacing is that width divided by shScrollSpeed.
            myGraph.DrawLine(myPen, x, y, x + ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen, y);
            float fltTop = x;
            int i;      
            // The body resets i and the loop's i++ adds one. With a width of 400 and a speed of 4,
            // the spacing is 100 and ticks fall at 0, 100, 200, 300 and 400.
            for (i = x; i <= x + ConfigurationClass.CurrentConfig.stCommonLive.iXSizeImageScreen; i++)
            { 
                myGraph.DrawLine(myPen, i, y, i, y + 3);
                fltTop += fAdd;
                i = (int)(fltTop - 0.5);                
            }
            myPen.Dispose();
            myGraph.Dispose();
        }
        
        /// <summary>
        /// Display the base line on the spectral screen
        /// </summary>
        public void DrawBaseline(ref Bitmap bmpDest)
        {
            if (bmpDest == null)
            {
                return;
            }

            Graphics myGraph = Graphics.FromImage(bmpDest);
            Pen myPen = new Pen(ConstantInterfaceClass.COLORBASELINE);
            // The row comes from ConfigurationClass.PWBaselineY, and the line spans from x = 0
            // across the width of IMAGE_PW_AREA.
            int y_pos = ConfigurationClass.PWBaselineY;
            myGraph.DrawLine(myPen, 0, y_pos, ConstantClass.IMAGE_PW_AREA.Width, y_pos);
            myPen.Dispose();
            myGraph.Dispose();
        }
        
        /// <summary>
        /// Create the m mode line
        /// </summary>
        /// <param Name="bmpDest">outputBitmap</param>
        /// <param Name="iLinePosition">line position</param>
        public void DrawMModeLine(ref Bitmap bmpDest, int iLinePosition)
        {
            if (bmpDest == null)
            {
                return;
            }

            Graphics myGraph = Graphics.FromImage(bmpDest);
            Pen myPen = new Pen(ConstantInterfaceClass.COLORLINE_M_PWD);

            // compute line coord
            int Cur_Ref_x = 0;
            int Cur_Ref_y = 0;
            int SegCross_Y2 = 0;
            int Cur_limit_y = 0;

            // GetLine fills the start point (Cur_Ref_x, Cur_Ref_y); SegCross_Y2 and Cur_limit_y
            // are then passed to DrawLine as the x and y of the end point.
            CalculateTableClass.GetLine(iLinePosition, ref Cur_Ref_x, ref Cur_Ref_y, ref SegCross_Y2, ref Cur_limit_y);

            //  draw on clip
            myGraph.DrawLine(myPen, Cur_Ref_x, Cur_Ref_y, SegCross_Y2, Cur_limit_y);
            myPen.Dispose();
            myGraph.Dispose();
        }

        /// <summary>
        /// Update the position of the gate
        /// </summary>
        public void UpdateGate(ref Bitmap bmpDest)
        {
            if (bmpDest == null)
            {
                return;
            }

            Graphics myGraph = Graphics.FromImage(bmpDest);
            
            // gate is only displayed in PW mode
            ReadClip.graphGate.Visible = true;
            // The gate is given its position, size, line, probe geometry, pixel scale, steering
            // and angle from the current PW settings before Draw, so each frame shows the values
            // now in the configuration.
            ReadClip.graphGate.UpdateParametersGate(ConfigurationClass.CurrentConfig.stPWDLive.iGatePosition, ConfigurationClass.CurrentConfig.stPWDLive.iGateSize, ConfigurationClass.CurrentConfig.stPWDLive.iLinePosition, ConfigurationClass.stProbes.bLinear, ConfigurationClass.PixelValue, ConfigurationClass.CurrentConfig.stCommonLive.Steering, ConfigurationClass.CurrentConfig.stPWDLive.shAngle);
            ReadClip.graphGate.Draw(myGraph);
            myGraph.Dispose();
        }

        /// <summary>
        /// Update the position of the CFM box
        /// </summary>
        public void UpdateCFMBox(ref Bitmap bmpDest)
        {
            if (bmpDest == null)
            {
                return;
            }

            Graphics myGraph = Graphics.FromImage(bmpDest);
            
            // CFM Box is only displayed in CF mode
            ReadClip.CFMBox.Visible = true;
            // The CFM box is initialized from the full CFM live settings and the probe geometry
            // before drawing, just as the gate is in PW.
            ReadClip.CFMBox.InitParametersCFMBox(ConfigurationClass.CurrentConfig.stCFMLive, ConfigurationClass.stProbes.bLinear, ConfigurationClass.PixelValue);
            ReadClip.CFMBox.Draw(myGraph);
            myGraph.Dispose();
        }

        /// <summary>
        /// Computing & drwaing the biopsy lines
        /// </summary>
        public void DrawBiopsyLines(ref Bitmap bmpDest)
        {
            // Unlike the other overlay methods, this one has no null check on bmpDest.
            Graphics myGraph = Graphics.FromImage(bmpDest);

            // the biopsy lines must be computed only in B mode
            Region myRegion = new Region(ConstantClass.IMAGE_B_AREA);
            // Clipping to IMAGE_B_AREA keeps the guide lines inside the B image even if they
            // extend beyond it.
            myGraph.Clip = myRegion;
            // The guide is drawn only when biopsy is switched on in the B settings and the manager
            // has a current biopsy.
            if ((ConfigurationClass.CurrentConfig.stBLive.bBiopsy) && manageBiopsy.CurrentBiopsy != null)
            {
                // the guide is flipped within the image it is drawn on
                BiopsyClass.SetUSRectangle(ConstantClass.IMAGE_B_AREA);
                // SetUSRectangle is given IMAGE_B_AREA just before this Draw call, so the guide's
                // geometry is set for this image area when it is drawn.
                manageBiopsy.CurrentBiopsy.Draw(myGraph);
            }
        }
        #endregion
    }
}
