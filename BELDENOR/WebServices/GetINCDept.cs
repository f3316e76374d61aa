/*
 * Fetches departments for the given value with one GET and returns them as DeptDetails rows.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCDept
    {

       
        public static async Task<List<DeptDetails>> GetJsonData(string location)
        {

            string URL = App.ServiceUrl + "GetINCDept/" + location;
            List<DeptDetails> depts;
            using (HttpClient client = new HttpClient())
            {
                // The client is disposed when the using block ends, after the body has been fully
                // read into a string.
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                depts = JsonConvert.DeserializeObject<List<DeptDetails>>(data);
            }

            return depts;
        }
    }
}
