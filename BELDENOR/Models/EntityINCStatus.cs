/*
 * Two incident views filled from JSON: EntityINCStatus, the full record GetINCStatus returns for
 * one incident across its open, target, action and INC_SCLOSED stages, and EntityINCTotalStatus,
 * the slimmer row GetINCTotalStatus lists. Both carry the stage flags INC_IS_CREATED,
 * INC_IS_TARGETED, INC_IS_ACTION and INC_IS_SCLOSED as strings, and both build a display header
 * from plant, department and open header.
 */
namespace BELDENOR.Models
{
    public class EntityINCStatus
    {
        public string INC_ID { get; set; }
        public string INC_PLANT { get; set; }
        public string INC_DEPT { get; set; }
        public string INC_LOCATION { get; set; }
        public string INC_TYPE { get; set; }
        public string INC_CAUSE { get; set; }
        public int INC_SEVERITY { get; set; }
        public string INC_DESC { get; set; }
        public string INC_OCCUR_DATETIME { get; set; }
        public string INC_OPEN_DATETIME { get; set; }
        public string INC_OPEN_EMPNAME { get; set; }
        public string INC_IMMIDIATE_ACTION_DESC { get; set; }
        public string INC_TARGET_DATETIME { get; set; }
        public string INC_OPEN_HEADER { get; set; }
        public string INC_OPEN_LANDMARK { get; set; }
        public string INC_TARGET_EMPNAME { get; set; }
        /// <summary>
        /// Has no setter, so JSON never fills it; e.g. plant "P2", department "Paint" and header
        /// "Spill" give "P2 / Paint / Spill", and a null part becomes empty text.
        /// </summary>
        public string GETHEADER
        {
            get
            {
                return string.Format("{0} / {1} / {2}", INC_PLANT, INC_DEPT, INC_OPEN_HEADER);
            }

        }
        public string INC_ACTION_DATETIME { get; set; }
        public string INC_ACTION_EMPNAME { get; set; }
        public string INC_ACTION_ACTUAL_CAUSE { get; set; }
        public string INC_SCLOSED_DATETIME { get; set; }
        public string INC_SCLOSED_TYPE { get; set; }
        public string INC_SCLOSED_CAUSE { get; set; }
        /// <summary>
        /// This severity is text while INC_SEVERITY is an int, so comparing the two needs a parse
        /// first.
        /// </summary>
        public string INC_SCLOSED_SEVERTY { get; set; }
        public string INC_SCLOSED_EMPNAME { get; set; }
        public string INC_IS_CREATED { get; set; }
        public string INC_IS_TARGETED { get; set; }
        public string INC_IS_ACTION { get; set; }
        public string INC_IS_SCLOSED { get; set; }
    }
    public class EntityINCTotalStatus
    {
        public string INC_ID { get; set; }
        public string INC_PLANT { get; set; }
        public string INC_DEPT { get; set; }
        public int INC_SEVERITY { get; set; }
        public string INC_OPEN_DATETIME { get; set; }
        public string INC_OPEN_EMPNAME { get; set; }
        public string INC_OPEN_HEADER { get; set; }
        /// <summary>
        /// Same format as GETHEADER above, built from this row's plant, department and open header.
        /// </summary>
        public string GETHEADER
        {
            get
            {
                return string.Format("{0} / {1} / {2}", INC_PLANT, INC_DEPT, INC_OPEN_HEADER);
            }
            
        }

        public string INC_IS_CREATED { get; set; }
        public string INC_IS_TARGETED { get; set; }
        public string INC_IS_ACTION { get; set; }
        public string INC_IS_SCLOSED { get; set; }
    }
}
