using Xamarin.Forms;

namespace BELDENOR
{
    // Raise Incident/Obs. menu: a new entry, and the drafts saved on this phone.
    public class RaiseIncidentPage : TabbedPage
    {
        /// <summary>
        /// New entry is the first tab, so it opens by default, with drafts beside it.
        /// </summary>
        public RaiseIncidentPage()
        {
            Title = "Raise Incident/Obs.";
            Children.Add(new IncidentEntryPage { Title = "NEW ENTRY" });
            Children.Add(new DraftIncidentsPage { Title = "DRAFTS" });
        }
    }
}
