/*
 * A plant row from GetINCPlants: numeric id and plant name.
 */
namespace BELDENOR.Models
{
	public class PlantDetails
	{
        public int INC_PLANTid { get; set; }
        public string INC_PLANT { get; set; }

    }
}
