/*
 * A department row from GetINCDept, tied to its plant by INC_PLANT_ID.
 */
namespace BELDENOR.Models
{
	public class DeptDetails
	{
        public int INC_PLANT_ID { get; set;}
        public int INC_DEPT_ID { get; set; }
        public string INC_DEPT { get; set; }

    }
}
