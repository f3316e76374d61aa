/*
 * Fetches overall incident counts for an employee, role and priority as EntityGetINCPlantwise
 * rows, the same shape the plant and department breakdowns use.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCTotals
    {

       
        public static async Task<List<EntityGetINCPlantwise>> GetJsonData(string Empid, string Role, string Priority)
        {

            // Only three path segments, Empid, Role and Priority, with no plant, department or
            // type filter.
            string URL = App.ServiceUrl + "GetINCTotals/" + Empid + "/" + Role + "/" + Priority;
            List<EntityGetINCPlantwise> totals;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                totals = JsonConvert.DeserializeObject<List<EntityGetINCPlantwise>>(data);
            }

            return totals;
        }
    }
}
