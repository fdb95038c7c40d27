// Stand-in for FFImageLoading.Forms: CachedImage shows its Source like a plain Image (no cache headless).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
