/*
 * Fetches the plant list for the given value and returns PlantDetails rows of id and name.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCPlants
    {

       
        public static async Task<List<PlantDetails>> GetJsonData(string location)
        {

            // The route segment is spelled GetINCplant, lowercase and singular, and the service
            // path must match it exactly.
            string URL = App.ServiceUrl + "GetINCplant/" + location;
            List<PlantDetails> plants;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                plants = JsonConvert.DeserializeObject<List<PlantDetails>>(data);
            }

            return plants;
        }
    }
}
