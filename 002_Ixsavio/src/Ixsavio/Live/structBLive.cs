/*
 * Holds the B-mode live settings and writes them as text at format version 4. Reading sets the
 * newer fields to defaults first and then reads each one only when the stored version includes it.
 * bDual, bBBSide, bLeftRight and bUpDown drive the image halves in ParametersFromUI and the
 * orientation and layout in Converter.
 */
using System;

using Melvavel.Serialization;

namespace Ixsavio.Live
{
    /// <summary>
    /// B-mode Live variables
    /// </summary>
    public struct structBLive : ITextSerialize
    {
        public float fltFrequency;
        public byte bytFrequencyNumber;
        public bool bDual;
        public bool bBBSide;
        public bool bLeftRight;
        public bool bUpDown;
        public bool bBiopsy;
        public byte bytPowerNumber;
        public bool bCrossBeam;
        public bool bLargeImage;
        public int iCrossBeamAngle;
        public int iSmoothing2DUserLevel;

        /// <summary>
        /// Angle used when a file older than version 3 is read.
        /// </summary>
        private const int DEFAULT_CROSSBEAM_ANGLE = 5;

        #region Serialization
        public void TextSerialize(ISerializer serializer)
        {
            serializer.AddInteger("Version", 4);
            serializer.AddInteger("FrequencyNumber", bytFrequencyNumber);
            serializer.AddBool("Dual", this.bDual);
            serializer.AddBool("BBSide", this.bBBSide);
            serializer.AddBool("LeftRight", this.bLeftRight);
            serializer.AddBool("UpDown", this.bUpDown);
            serializer.AddInteger("PowerNumber", bytPowerNumber);
            serializer.AddBool("Biopsy", this.bBiopsy);
            serializer.AddBool("CrossBeam", bCrossBeam);
            serializer.AddBool("LargeImage", bLargeImage);
            serializer.AddInteger("CrossBeamAngle", this.iCrossBeamAngle);
            if (iSmoothing2DUserLevel != 0)
            {
                serializer.AddInteger("Smoothing2DUserLevel", this.iSmoothing2DUserLevel);
            }
        }

        /// <summary>
        /// fltFrequency is neither written nor read, so it keeps its value across a load.
        /// </summary>
        public void TextDeserialize(Element element, object context)
        {
            int version = element.GetInteger("Version");

            this.bytFrequencyNumber = (byte)element.GetInteger("FrequencyNumber");
            this.bDual = element.GetBool("Dual");
            this.bBBSide = element.GetBool("BBSide");
            this.bLeftRight = element.GetBool("LeftRight");
            this.bUpDown = element.GetBool("UpDown");
            this.bytPowerNumber = (byte)element.GetInteger("PowerNumber");
            // Defaults for the fields added after version 1, overwritten by the checks below; for
            // example, a version 2 file gets its Biopsy flag but CrossBeam false, LargeImage
            // false, angle 5 and smoothing 0.
            this.bBiopsy = false;
            this.bCrossBeam = false;
            this.bLargeImage = false;
            this.iCrossBeamAngle = DEFAULT_CROSSBEAM_ANGLE;
            this.iSmoothing2DUserLevel = 0;
            if (version >= 2)
            {
                this.bBiopsy = element.GetBool("Biopsy");
            }
            if (version >= 3)
            {
                this.bCrossBeam = element.GetBool("CrossBeam");
                this.bLargeImage = element.GetBool("LargeImage");
                this.iCrossBeamAngle = element.GetInteger("CrossBeamAngle");
            }
            if (version >= 4)
            {
                this.iSmoothing2DUserLevel = element.GetInteger("Smoothing2DUserLevel");
            }
        }
        #endregion
    }
}
