/*
 * Fetches incident types for the given value and returns TypeDetails rows of id and name.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCType
    {

       
        public static async Task<List<TypeDetails>> GetJsonData(string location)
        {

            string URL = App.ServiceUrl + "GetINCType/" + location;
            List<TypeDetails> types;
            using (HttpClient client = new HttpClient())
            {
                // Whatever body the server sends, with any status code, is read and parsed as the
                // type list.
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                types = JsonConvert.DeserializeObject<List<TypeDetails>>(data);
            }

            return types;
        }
    }
}
