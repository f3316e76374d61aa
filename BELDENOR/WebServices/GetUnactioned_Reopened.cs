/*
 * Fetches incidents from the GetINCunactioned endpoint for an employee and role, filtered by
 * plant, department and location, as EntityUnactioned_Reopened rows.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetUnactioned_Reopened
    {

       
        public static async Task<List<EntityUnactioned_Reopened>> GetJsonData(string Empid, string Role, string Plant, string Dept, string Location)
        {

            // Five segments only, with no priority value sent; e.g. "E1", "R", "2", "5", "9" give
            // "GetINCunactioned/E1/R/2/5/9".
            string URL = App.ServiceUrl + "GetINCunactioned/" + Empid + "/" + Role + "/" + Plant + "/" + Dept + "/" + Location;
            List<EntityUnactioned_Reopened> incidents;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                incidents = JsonConvert.DeserializeObject<List<EntityUnactioned_Reopened>>(data);
            }

            return incidents;
        }
    }
}
