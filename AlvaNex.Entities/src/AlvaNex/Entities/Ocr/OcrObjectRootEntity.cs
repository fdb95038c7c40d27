using System.Collections.Generic;

namespace AlvaNex.Entities.Ocr
{
    /// <summary>
    /// Text read from an image: regions of lines of words.
    /// </summary>
    public class OcrObjectRootEntity
    {
        public List<OcrRegionEntity> Regions { get; set; } = new List<OcrRegionEntity>();
    }

    public class OcrRegionEntity
    {
        public List<OcrLineEntity> Lines { get; set; } = new List<OcrLineEntity>();
    }

    public class OcrLineEntity
    {
        public List<OcrWordEntity> Words { get; set; } = new List<OcrWordEntity>();
    }

    public class OcrWordEntity
    {
        public string Text { get; set; }
    }
}
