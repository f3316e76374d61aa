/*
 * A plant entry pairing a numeric plant id with its display name.
 */
namespace BELDENOR.Models
{
    public class EntityGetINCPlants
    {
        public int INC_PLANTid { get; set; }
        public string INC_PLANT { get; set; }
    }
}
