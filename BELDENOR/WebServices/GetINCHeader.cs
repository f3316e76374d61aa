/*
 * Fetches incident header choices for the given value and returns them as INCHeader id and text
 * pairs.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCHeader
    {

       
        public static async Task<List<INCHeader>> GetJsonData(string location)
        {

            string URL = App.ServiceUrl + "GetINCHeader/" + location;
            List<INCHeader> headers;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                // The body must be a JSON array; a JSON object or other shape makes
                // deserialization throw.
                headers = JsonConvert.DeserializeObject<List<INCHeader>>(data);
            }

            return headers;
        }
    }
}
