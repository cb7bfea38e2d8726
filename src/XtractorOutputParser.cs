using System;
using System.Linq;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// A class used to obtain specific values from the returned data from a response to model specific commands
    /// </summary>
    class XtractorOutputParser
    {
        public XtractorOutputParser()
        {
        }

        /// <summary>
        /// Used to get the radio type
        /// </summary>
        /// <param name="output">the command response</param>
        /// <returns>the radio type</returns>
        public ModelType GetPlatformType(string output)
        {
            ModelType mType = ModelType.Unknown;
            int modelIndex = output.IndexOf("Model");
            // A match at index 0 is not accepted, so the text must come before "Model".
            if (modelIndex > 0)
            {
                // This is the length up to the next CR; a missing CR gives a negative value and
                // the line is skipped.
                int endDataIndex = output.IndexOf('\r', modelIndex) - modelIndex;
                if (endDataIndex > 0)
                {
                    string modelData = output.Substring(modelIndex, endDataIndex);
                    // The value is the last space-separated word on the line, and only its first
                    // letter decides the type.
                    int valueStartIndex = modelData.LastIndexOf(" ") + 1;
                    // Throws when the line ends in a space, since the value is then empty.
                    string mString = modelData.Substring(valueStartIndex, 1).ToLower();
                    // Letters not listed here leave the type as Unknown.
                    if (mString == "m")
                    {
                        mType = ModelType.Mobile;
                    }
                    else if (mString == "h")
                    {
                        mType = ModelType.Portable;
                    }
                    else if (mString == "l")
                    {
                        mType = ModelType.Consolette;
                    }
                    else if (mString == "t")
                    {
                        mType = ModelType.TXM2000;
                    }
                }
            }
            return mType;
        }

        /// <summary>
        /// Get the serial number from the model data
        /// </summary>
        /// <param name="output">the output we got from the version command</param>
        /// <returns>the serial number</returns>
        public string GetSerialNumber(string output)
        {
            string sNum = "";
            int serialIndex = output.IndexOf("Serial Num");
            // Same rules as the model lookup: the label must not start the text and the line must
            // end with CR.
            if (serialIndex > 0)
            {
                int endSerIndex = output.IndexOf('\r', serialIndex) - serialIndex;
                if (endSerIndex > 0)
                {
                    string serData = output.Substring(serialIndex, endSerIndex);
                    int valueStartIndex = serData.LastIndexOf(" ") + 1;
                    // Everything after the last space on the line; empty when the line ends in a
                    // space.
                    sNum = serData.Substring(valueStartIndex);
                }
            }
            return sNum;
        }
    }
}
