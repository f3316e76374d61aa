/*
 * Models behind incident capture: INCCategories and INCHeader are plain lookup rows from
 * GetINCCategory and GetINCHeader, while Incidents and Incidentsnearby carry sqlite-net attributes
 * so they can be stored in a local SQLite table. Incidents holds one report being composed,
 * keeping both display names and ids for plant, department, location, incident type and cause,
 * with photo and position data as text.
 */
using SQLite;

namespace BELDENOR.Models
{
    public class INCCategories
    {
        public int INC_PLANTid { get; set; }
        public string INC_PLANT { get; set; }
    }
    public class INCHeader
    {
        public int INC_Headerid { get; set; }
        public string INC_Header { get; set; }
    
}
    public class Incidents
    {
        /// <summary>
        /// sqlite-net fills Id with the next number when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string livephoto { get; set; }
        public string Date { get; set; }
        public string draftlat { get; set; }
        public string draftlong { get; set; }
        public string Category { get; set; }
        public string Plant { get; set; }
        public string Dept { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// These ids are stored as strings next to the names above, unlike the int ids in the
        /// lookup models.
        /// </summary>
        public string Plantid { get; set; }
        public string Deptid { get; set; }
        public string Locationid { get; set; }
        public string Landmark { get; set; }
        public string INCDATE { get; set; }
        public string Incident { get; set; }
        public string Cause { get; set; }
        public string Severity { get; set; }
        public string Incidentid { get; set; }
        public string Causeid { get; set; }
        public string Header { get; set; }
        public string Description { get; set; }
        public string LeftsideImage { get; set; }
        public string RightsideImage { get; set; }
    }
    public class Incidentsnearby
    {
        /// <summary>
        /// The same auto-numbered key as Incidents, so each nearby incident gets its own row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string IncidentHeader { get; set; }
        public string IncidentPlant { get; set; }
        public string IncidentDept { get; set; }
        public string IncidentLocation { get; set; }
        public string Incidentlat { get; set; }
        public string Incidentlong { get; set; }
    }
}
