/*
 * Fetches locations for the given value by HTTP GET and returns them as LocationDetails, each
 * carrying plant, department and location ids.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCLocation
    {

       
        public static async Task<List<LocationDetails>> GetJsonData(string location)
        {

            // The endpoint name is appended straight after App.ServiceUrl with no separator added.
            string URL = App.ServiceUrl + "GetINCLocation/" + location;
            List<LocationDetails> locations;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                locations = JsonConvert.DeserializeObject<List<LocationDetails>>(data);
            }

            return locations;
        }
    }
}
