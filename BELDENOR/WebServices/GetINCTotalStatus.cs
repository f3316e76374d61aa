/*
 * Fetches the incident summary list for an employee and role, narrowed by plant, department,
 * location and priority, and returns EntityINCTotalStatus rows with their stage flags.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCTotalStatus
    {
        public static async Task<List<EntityINCTotalStatus>> GetJsonData(string Empid, string Role, string Plant, string Dept, string Location, string Priority)
        {
            List<EntityINCTotalStatus> statuses;
            // Six values are joined in a fixed order; e.g. "E1", "R", "2", "5", "9", "P" produce
            // "GetINCTotalStatus/E1/R/2/5/9/P".
            string URL = App.ServiceUrl + "GetINCTotalStatus/" + Empid + "/" + Role + "/" + Plant + "/" + Dept + "/" + Location + "/" + Priority;

            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();
                
                statuses = JsonConvert.DeserializeObject<List<EntityINCTotalStatus>>(data);
            }
            return statuses;
        }
    }
    
}
