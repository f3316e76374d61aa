/*
 * Button whose BorderRadius reads and writes the built-in CornerRadius.
 */
using Xamarin.Forms;

namespace BELDENOR.Assets.CustomObjects
{
    public class LocalButton : Button
    {
        public int BorderRadius
        {
            get { return CornerRadius; }
            set { CornerRadius = value; }
        }
    }
}
