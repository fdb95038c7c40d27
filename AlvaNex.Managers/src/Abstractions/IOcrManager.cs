/*
 * Reads text from image bytes into OCR regions, can be cancelled, and tracks whether OCR use was
 * confirmed.
 */
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Entities.Ocr;

namespace AlvaNex.Managers.Abstractions
{
    public interface IOcrManager
    {
        bool CanCaptureImage { get; }

        Task<OcrObjectRootEntity> ReadTextOnImage(byte[] byteData, CancellationToken cancellationToken);

        bool DidOcrWasUsed();

        void ConfirmOcrUsed();
    }
}
