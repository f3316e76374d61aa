/*
 * Fetches the full status record of one incident by id and returns the JSON array as
 * EntityINCStatus items.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCStatus
    {
        public static async Task<List<EntityINCStatus>> GetJsonData(string incid)
        {
            List<EntityINCStatus> statuses;
            string URL = App.ServiceUrl + "GetINCStatus/" + incid;

            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();
                
                // The result stays a list even for one id; an empty array comes back as an empty
                // list.
                statuses = JsonConvert.DeserializeObject<List<EntityINCStatus>>(data);
            }
            return statuses;
        }
    }
}
