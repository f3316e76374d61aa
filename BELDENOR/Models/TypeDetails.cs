/*
 * An incident type row from GetINCType: numeric id and type name.
 */
namespace BELDENOR.Models
{
	public class TypeDetails
	{
        public int INC_Typeid { get; set; }
        public string INC_Type { get; set; }

    }
}
