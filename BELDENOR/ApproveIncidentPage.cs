using Xamarin.Forms;

namespace BELDENOR
{
    // Approve Incidents/Obs. menu: set a target, take action, close safely.
    public class ApproveIncidentPage : TabbedPage
    {
        public ApproveIncidentPage()
        {
            Title = "Approve Incidents/Obs.";
            // Tabs appear in the order they are added; the ACTIONED tab hosts IncidentClosedPage.
            Children.Add(new IncidentUnactionedPage { Title = "UNACTIONED" });
            Children.Add(new IncidentPendingPage { Title = "PENDING" });
            Children.Add(new IncidentClosedPage { Title = "ACTIONED" });
        }
    }
}
