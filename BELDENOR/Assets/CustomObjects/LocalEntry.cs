using Xamarin.Forms;

namespace BELDENOR.Assets.CustomObjects
{
    /// <summary>
    /// An Entry with an Image name; this class itself draws nothing.
    /// </summary>
    public class LocalEntry : Entry
    {
        // Name of the icon drawn at the start of the entry.
        public string Image { get; set; }
    }
}
