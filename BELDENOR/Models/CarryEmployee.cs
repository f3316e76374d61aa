/*
 * Plain data holders with string properties only: an employee record that GetINCEmployee and
 * GetINCEmployeename fill from JSON, a name and value pair, and a flat validation record keyed by
 * incident and employee ids.
 */
namespace BELDENOR.Models
{
	public class CarryEmployee
	{
        public string EmployeeNo { get; set; }
        public string Mailid { get; set; }
        public string Name { get; set; }
    }
    public class CarryResult
    {
        public string NAME { get; set; }
        public string VALUE { get; set; }

    }

    public class CarrySOFvalidation
    {  
        public string INCIDENTID { get; set; }
        public string EMPID { get; set; }
        public string EMPNAME { get; set; }
        public string EMAILID { get; set; }
        public string COMMENT { get; set; }
        /// <summary>
        /// VDATETIME is kept as text rather than a DateTime, so nothing here parses or checks its
        /// format.
        /// </summary>
        public string VDATETIME { get; set; }
        public string STATUS { get; set; }
        public string ACTIONCAUSE { get; set; }
        public string ACTIONTYPE { get; set; }
        public string SEVERITY { get; set; }
        public string ACTIONDESC { get; set; }
        public string ACTIONIMAGE { get; set; }
    }
}
