/*
 * A plant-scoped department entry: its plant id, its own id and its name.
 */
namespace BELDENOR.Models
{
    public class EntityGetINCDept
    {
        public int INC_PLANTid { get; set; }
        public int INC_DEPTid { get; set; }
        public string INC_DEPT { get; set; }
    }
}
