/*
 * One map marker from GETMAPCoordinates: incident id, header, latitude and longitude as strings,
 * plus three status flags also kept as strings.
 */
namespace BELDENOR.Models
{
   public class EntityGetMAPCoordinates
    {
        public string INC_ID { get; set; }
        public string INC_OPEN_HEADER { get; set; }
        public string INC_LAT { get; set; }
        public string INC_LONG { get; set; }
        public string IS_CREATED { get; set; }
        public string IS_ACTION { get; set; }
        public string IS_SCLOSED { get; set; }
    }
}
