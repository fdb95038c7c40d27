/*
 * Nests regions, lines and words; the text is held only by each word, so rebuilding a line means
 * walking all three lists.
 */
using System.Collections.Generic;

namespace AlvaNex.DataContracts.Response
{
    /// <summary>
    /// OCR answer: regions of lines of words.
    /// </summary>
    public class OcrObjectRootResponseContract
    {
        /// <summary>
        /// None of the lists has an initial value, so each stays null unless it is set.
        /// </summary>
        public List<OcrRegionContract> Regions { get; set; }
    }

    public class OcrRegionContract
    {
        public List<OcrLineContract> Lines { get; set; }
    }

    public class OcrLineContract
    {
        public List<OcrWordContract> Words { get; set; }
    }

    public class OcrWordContract
    {
        public string Text { get; set; }
    }
}
