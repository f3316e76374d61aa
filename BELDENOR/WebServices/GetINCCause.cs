/*
 * Fetches incident causes for the given value and deserializes the JSON array into CauseDetails,
 * each tied to a type by INC_Typeid.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCCause
    {

       
        public static async Task<List<CauseDetails>> GetJsonData(string location)
        {

            string URL = App.ServiceUrl + "GetINCCause/" + location;
            List<CauseDetails> causes;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                // A JSON null body gives a null list, not an empty one, so callers must check
                // before iterating.
                causes = JsonConvert.DeserializeObject<List<CauseDetails>>(data);
            }

            return causes;
        }
    }
}
