/*
 * Holds the settings shared by all live imaging modes and saves part of them as text at format
 * version 3. Converter.SetConverterParameter reads iDepth, the screen sizes and bDuplex from it
 * and writes back iXStart through iYEnd. Setting steering through the Steering property raises
 * ConfigurationClass.SteeringChanged; loading writes the field directly and does not raise it.
 * Loading restores only the saved values and always turns bDuplex off.
 */
using System;

using Melvavel.Serialization;

namespace Ixsavio.Live
{
    /// <summary>
    /// Live Common parameters struct.
    /// </summary>
    public struct structCommonLive : ITextSerialize
    {
        public int iFocus;
        /// <summary>
        /// Converter uses this as the depth in millimetres of the whole image.
        /// </summary>
        public int iDepth;
        public byte bytFocusNumber;
        public byte bytDepthNumber;
        public Int16 shFrameRate;
        public bool bTgcReset;
        public sbyte sbytTgcNear;
        public sbyte sbytTgcMiddleNear;
        public sbyte sbytTgcMiddleFar;
        public sbyte sbytTgcFar;
        public sbyte sbytTgcGain;
        public Int16 shRefresh;
        /// <summary>
        /// Size of the image area on screen in pixels; Converter halves the height for duplex or
        /// the width for dual before building its lookup table.
        /// </summary>
        public int iXSizeImageScreen;
        public int iYSizeImageScreen;
        public int iXOffsetImageScreen;
        public int iYOffsetImageScreen;
        /// <summary>
        /// Written by Converter: start is the image position and end is position plus size; for
        /// example, a right-side dual image on a 384-wide screen gives iXStart 192 and iXEnd 384.
        /// </summary>
        public int iXStart;
        public int iXEnd;
        public int iYStart;
        public int iYEnd;
        public int iXOffsetGrayScale;
        public double dblPixelValue;
        /// <summary>
        /// Places the B image on top and the spectrogram below in ParametersFromUI and Converter;
        /// loading a file always clears it.
        /// </summary>
        public bool bDuplex;
        public int iHeightImage_OBSOLETE;
        public byte bytLogShapeNumber;
        public byte bytNoiseReject;
        public byte bytFrameAverageNumber;
        public byte bytBrightness; 
        /// <summary>
        /// Private so that changes go through Steering, which sets the change flag.
        /// </summary>
        private Int16 shSteering;

        /// <summary>
        /// A struct constructor must assign every field, hence one assignment per field.
        /// </summary>
        public structCommonLive(
            int iInitFocus, int iInitDepth, byte bytInitFocusNumber, byte bytInitDepthNumber, Int16 shInitFrameRate,               
            bool bInitTgcReset, sbyte sbytInitTgcNear, sbyte sbytInitTgcMiddleNear, 
            sbyte sbytInitTgcMiddleFar, sbyte sbytInitTgcFar, sbyte sbytInitTgcGain,                  
            Int16 shInitRefresh, Int16 shInitScrollSpeed, int iInitXSizeImageScreen, int iInitYSizeImageScreen, int iInitXOffsetImageScreen, int iInitYOffsetImageScreen, int iInitXStart, 
            int iInitXEnd, int iInitYStart, int iInitYEnd, int iInitXOffsetGrayScale, 
            double dblInitPixelValue, bool bInitDuplex, bool bInitDuplexBActive, int iInitHeightImage, byte bytInitLogShapeNumber, byte bytInitNoiseReject, byte bytInitFrameAverageNumber,
            byte bytInitBrightness, Int16 shInitSteering)
        {
            this.iFocus = iInitFocus;
            this.iDepth = iInitDepth;
            this.bytFocusNumber = bytInitFocusNumber;
            this.bytDepthNumber = bytInitDepthNumber;
            this.shFrameRate = shInitFrameRate;                      
            this.bTgcReset = bInitTgcReset;
            this.sbytTgcNear = sbytInitTgcNear;
            this.sbytTgcMiddleNear = sbytInitTgcMiddleNear;
            this.sbytTgcMiddleFar = sbytInitTgcMiddleFar;            
            this.sbytTgcFar = sbytInitTgcFar;
            this.sbytTgcGain = sbytInitTgcGain;                   
            this.shRefresh = shInitRefresh;
            this.iXSizeImageScreen = iInitXSizeImageScreen;
            this.iYSizeImageScreen = iInitYSizeImageScreen;
            this.iXOffsetImageScreen = iInitXOffsetImageScreen;
            this.iYOffsetImageScreen = iInitYOffsetImageScreen;
            this.iXStart = iInitXStart;            
            this.iXEnd = iInitXEnd;
            this.iYStart = iInitYStart;
            this.iYEnd = iInitYEnd;
            this.iXOffsetGrayScale = iInitXOffsetGrayScale;
            this.dblPixelValue = dblInitPixelValue;
            this.bDuplex = bInitDuplex;
            this.iHeightImage_OBSOLETE = 0;
            this.bytLogShapeNumber = bytInitLogShapeNumber;
            this.bytNoiseReject = bytInitNoiseReject;
            this.bytFrameAverageNumber = bytInitFrameAverageNumber;
            this.bytBrightness = bytInitBrightness;
            this.shSteering = shInitSteering;
        }

        public Int16 Steering
        {
            get { return shSteering; }
            // Sets the shared flag on every assignment, even when the value is unchanged.
            set { shSteering = value; ConfigurationClass.SteeringChanged = true; }
        }

        #region Serialization
        /// <summary>
        /// Fields not written here, such as iFocus, iDepth, the frame rate, the screen geometry and
        /// bDuplex, are not saved.
        /// </summary>
        public void TextSerialize(ISerializer serializer)
        {
            serializer.AddInteger("Version", 3);
            serializer.AddInteger("DepthNumber", bytDepthNumber);
            serializer.AddInteger("FocusNumber", bytFocusNumber);
            serializer.AddInteger("TgcNear", sbytTgcNear);
            serializer.AddInteger("TgcMiddleNear", sbytTgcMiddleNear);
            serializer.AddInteger("TgcMiddleFar", sbytTgcMiddleFar);
            serializer.AddInteger("TgcFar", sbytTgcFar);
            serializer.AddInteger("TgcGain", sbytTgcGain);
            serializer.AddInteger("Refresh", shRefresh);
            serializer.AddInteger("LogShapeNumber", bytLogShapeNumber);
            serializer.AddInteger("bytNoiseReject", bytNoiseReject);
            serializer.AddInteger("FrameAverageNumber", bytFrameAverageNumber);
            serializer.AddInteger("Brightness", bytBrightness);
            serializer.AddInteger("Steering", shSteering);
        }

        public void TextDeserialize(Element element, object context)
        {
            // Values are cast back to their field types, which keeps only the low bits in the
            // default unchecked context; for example, a stored 200 becomes -56 as an sbyte.
            int version = element.GetInteger("Version");

            this.bytDepthNumber = (byte)element.GetInteger("DepthNumber");
            this.bytFocusNumber = (byte)element.GetInteger("FocusNumber");
            this.sbytTgcNear = (sbyte)element.GetInteger("TgcNear");
            this.sbytTgcFar = (sbyte)element.GetInteger("TgcFar");
            this.sbytTgcGain = (sbyte)element.GetInteger("TgcGain");
            this.shRefresh = (short)element.GetInteger("Refresh");
            this.bDuplex = false;
            this.bytLogShapeNumber = (byte)element.GetInteger("LogShapeNumber");
            this.bytFrameAverageNumber = (byte)element.GetInteger("FrameAverageNumber");
            this.bytBrightness = (byte)element.GetInteger("Brightness");
            this.shSteering = (short)element.GetInteger("Steering");

            // Version 1 stored a single middle TGC value, which both middle bands receive.
            if (version == 1)
            {
                this.sbytTgcMiddleNear = (sbyte)element.GetInteger("sbytTgcMiddle");
                this.sbytTgcMiddleFar = (sbyte)element.GetInteger("sbytTgcMiddle");
            }

            if (version >= 2)
            {
                this.sbytTgcMiddleNear = (sbyte)element.GetInteger("TgcMiddleNear");
                this.sbytTgcMiddleFar = (sbyte)element.GetInteger("TgcMiddleFar");
            }

            // Files older than version 3 leave bytNoiseReject at whatever it held before the load.
            if (version >= 3)
            {
                this.bytNoiseReject = (byte)element.GetInteger("bytNoiseReject");
                // Rounds down to a multiple of 16: 37 gives 37/16 = 2, times 16 = 32, and 255
                // gives 240.
                this.bytNoiseReject = (byte)((255 & ((this.bytNoiseReject/ 16L)*16)));
            }
        }
        #endregion
    }
}
