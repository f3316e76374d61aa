/*
 * Downloads the category list for the given value with one HTTP GET and returns it deserialized as
 * INCCategories items.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCCategory
    {

       
        public static async Task<List<INCCategories>> GetJsonData(string location)
        {

            // The parameter named location is the only path segment after GetINCCategory/.
            string URL = App.ServiceUrl + "GetINCCategory/" + location;
            List<INCCategories> categories;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                categories = JsonConvert.DeserializeObject<List<INCCategories>>(data);
            }

            return categories;
        }
    }
}
