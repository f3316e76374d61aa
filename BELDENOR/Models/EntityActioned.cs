/*
 * An incident row returned by both Getactioned and GetSClosed, with dates and flags carried as
 * strings and severity as an int.
 */
namespace BELDENOR.Models
{
    public class EntityActioned
    {
        public string INC_ID { get; set; }
        public string INC_PLANT { get; set; }
        public string INC_DEPT { get; set; }
        public string INC_LOCATION { get; set; }
        public string INC_OPEN_LANDMARK { get; set; }
        public string INC_TYPE { get; set; }
        public string INC_CAUSE { get; set; }
        public string INC_OPEN_HEADER { get; set; }
        public string INC_DESC { get; set; }
        public int INC_SEVERITY { get; set; }
        /// <summary>
        /// Date and time values stay as text in whatever format the service sends; nothing in this
        /// class parses them.
        /// </summary>
        public string INC_OCCUR_DATETIME { get; set; }
        public string INC_OPEN_DATETIME { get; set; }
        public string INC_OPEN_EMPNAME { get; set; }
        public string INC_TARGET_DATE { get; set; }
        public string INC_ACTION_DATETIME { get; set; }
        public string INC_ACTION_EMPNAME { get; set; }
        /// <summary>
        /// Has no setter, so JSON never fills it; it is computed on each read, e.g. plant "P1",
        /// department "Assembly" and header "Leak" give "P1 / Assembly / Leak", and a null part
        /// shows as empty text between the slashes.
        /// </summary>
        public string INC_HEADER
        {
            get
            {
                return string.Format("{0} / {1} / {2}", INC_PLANT, INC_DEPT, INC_OPEN_HEADER);
            }
        }
        public string INC_ACTION_DESC { get; set; }
        public string IS_SELFCLOSED { get; set; }
        public string IS_TARGETMISSED { get; set; }
        public string IS_TARGEDEXCEED { get; set; }
    }

}
