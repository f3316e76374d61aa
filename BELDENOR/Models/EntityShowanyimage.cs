/*
 * Wraps one image value returned by GetAnyImageDetails, held as a string.
 */
namespace BELDENOR.Models
{
    public class EntityShowanyimage
    {
        public string INC_IMAGE { get; set; }

    }
}
