/*
 * Holds a set of integer and float settings for a Cfm converter and saves them as named text
 * values through the Melvavel serializer. TextSerialize writes a "Version" number and then every
 * field under its own name, and TextDeserialize reads that number first to decide which named
 * values the stored data has.
 */
using System;
using Melvavel.Serialization;
using System.Windows.Forms;

namespace Ixsavio.Live
{
    public struct structCfmConverter : ITextSerialize
    {
        public int iCfmXStart;
        public int iCfmXEnd;
        public int iCfmYStart;
        public int iCfmYEnd;
        public int iCfmTopLeftX;
        public int iCfmTopRightX;
        public float fltSteering;
        public float fltY0;
        public int iFilterEnabled;
        public int iBoxLinePosition;
        public int iBoxNbOfLines;
        public float fltCfmStart;

        /// <summary>
        /// All fields start at zero except iFilterEnabled, which starts at 1. A struct made with
        /// default or without this constructor has iFilterEnabled at 0.
        /// </summary>
        public structCfmConverter(int i)
        {
            iCfmXEnd = 0; 
            iCfmXStart = 0;
            iCfmYEnd = 0;
            iCfmYStart = 0;
            iCfmTopLeftX = 0;
            iCfmTopRightX = 0;
            fltSteering = 0.0f;
            fltY0 =0.0f;
            iFilterEnabled = 1;
            iBoxLinePosition = 0;
            iBoxNbOfLines = 0;
            fltCfmStart = 0.0f;
        }

        #region ITextSerialize Members

        /// <summary>
        /// Version 2 marks data that includes fltCfmStart. Each key string must match the one read
        /// in TextDeserialize, or that value will not load.
        /// </summary>
        public void TextSerialize(ISerializer serializer)
        {
            serializer.AddInteger("Version", 2);
            serializer.AddInteger("iCfmXEnd", this.iCfmXEnd);
            serializer.AddInteger("iCfmXStart", this.iCfmXStart);
            serializer.AddInteger("iCfmYEnd", this.iCfmYEnd);
            serializer.AddInteger("iCfmYStart", this.iCfmYStart);
            serializer.AddInteger("iCfmTopLeftX", this.iCfmTopLeftX);
            serializer.AddInteger("iCfmTopRightX", this.iCfmTopRightX);
            serializer.AddFloat("fltSteering", this.fltSteering);
            serializer.AddFloat("fltY0", this.fltY0);
            serializer.AddInteger("iFilterEnabled", this.iFilterEnabled);
            serializer.AddInteger("iBoxLinePosition", this.iBoxLinePosition);
            serializer.AddInteger("iBoxNbOfLines", this.iBoxNbOfLines);
            serializer.AddFloat("fltCfmStart", this.fltCfmStart);
        }

        public void TextDeserialize(Element element, object context)
        {
            int iVersion = element.GetInteger("Version");
            // Version 1 data has every field except fltCfmStart. A version of 0 or below skips
            // this block, so those fields keep whatever values the struct already held.
            if (iVersion >= 1)
            {
                this.iCfmXEnd = element.GetInteger("iCfmXEnd");
                this.iCfmXStart = element.GetInteger("iCfmXStart");
                this.iCfmYEnd = element.GetInteger("iCfmYEnd");
                this.iCfmYStart = element.GetInteger("iCfmYStart");
                this.iCfmTopLeftX = element.GetInteger("iCfmTopLeftX");
                this.iCfmTopRightX = element.GetInteger("iCfmTopRightX");
                this.fltSteering = element.GetFloat("fltSteering");
                this.fltY0 = element.GetFloat("fltY0");
                this.iFilterEnabled = element.GetInteger("iFilterEnabled");
                this.iBoxLinePosition = element.GetInteger("iBoxLinePosition");
                this.iBoxNbOfLines = element.GetInteger("iBoxNbOfLines");
            }
            // The reset means version 1 data loads with fltCfmStart at 0 rather than a leftover
            // value. For example, reading Version 1 after Version 2 data with fltCfmStart 3.5
            // leaves it at 0.
            this.fltCfmStart = 0.0f;
            if (iVersion >= 2)
            {
                this.fltCfmStart = element.GetFloat("fltCfmStart");
            }
        }
        #endregion
    }
}
