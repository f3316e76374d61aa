/*
 * Per-row incident counts shared by GetINCPlantwise, GetINCDeptwise and GetINCTotals; INC_PLANT
 * labels the row and the rest are integer tallies.
 */
namespace BELDENOR.Models
{
   public class EntityGetINCPlantwise
    {
        public string INC_PLANT { get; set; }
        public int TOTAL { get; set; }
        public int ACTION { get; set; }
        public int PENDING { get; set; }
        public int REPORTED { get; set; }
        public int CLOSED { get; set; }
    }
}
