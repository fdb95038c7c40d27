using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// The user cancelled reading a nameplate photo.
    /// </summary>
    public class OcrProcessCancelledException : Exception
    {
        public OcrProcessCancelledException() : base("The OCR process was cancelled.") { }
    }
}
