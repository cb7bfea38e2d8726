using System;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// A exception class for the Xtractor model
    /// </summary>
    class XtractorException : Exception
    {
        /// <summary>
        /// Constructor for the XtractorException Class
        ///  (created so we can see real exception type thrown easily)
        /// </summary>
        /// <param name="info">the message to log for the exception</param>
        public XtractorException(string info) : base(info) {}
    }
}
