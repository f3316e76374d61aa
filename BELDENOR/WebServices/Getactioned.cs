/*
 * Fetches incidents from the GetINCactioned endpoint for an employee and role, filtered by plant,
 * department, location and priority, and returns EntityActioned rows.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class Getactioned
    {

       
        public static async Task<List<EntityActioned>> GetJsonData(string Empid, string Role, string Plant,string Dept, string Location, string Priority)
        {

            string URL = App.ServiceUrl + "GetINCactioned/" + Empid + "/" + Role + "/" + Plant + "/" + Dept + "/" + Location + "/" + Priority;
            List<EntityActioned> incidents;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                // A JSON null body yields null here, and the caller receives that null rather than
                // an empty list.
                incidents = JsonConvert.DeserializeObject<List<EntityActioned>>(data);
            }

            return incidents;
        }
    }
}
