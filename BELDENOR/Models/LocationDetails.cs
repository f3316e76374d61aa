/*
 * A location row from GetINCLocation, scoped by plant and department ids.
 */
using SQLite;
namespace BELDENOR.Models
{
	public class LocationDetails
	{
        public int INC_PLANTid { get; set;}
        public int INC_Deptid { get; set; }
        public int INC_Locid { get; set; }
        /// <summary>
        /// Declared column size if sqlite-net builds a table from this type.
        /// </summary>
        [MaxLength(30)]
        public string INC_Location { get; set; }

    }
}
