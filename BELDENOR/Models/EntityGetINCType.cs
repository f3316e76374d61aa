/*
 * Holds a plant id and a department name as they arrive from JSON.
 */
namespace BELDENOR.Models
{
    public class EntityGetINCType
    {
        public int INC_PLANTid { get; set; }
        public string INC_DEPT { get; set; }

    }
}
