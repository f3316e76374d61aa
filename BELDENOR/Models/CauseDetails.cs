/*
 * A cause row from GetINCCause, linked to its incident type by INC_Typeid.
 */
namespace BELDENOR.Models
{
	public class CauseDetails
	{
        public int INC_Typeid { get; set; }
        public int INC_Causeid { get; set; }
        public string INC_Cause { get; set; }

    }
}
