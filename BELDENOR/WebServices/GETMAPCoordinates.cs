/*
 * Fetches map markers for a user and role with one HTTP GET and deserializes the JSON body into
 * EntityGetMAPCoordinates items.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
namespace BELDENOR.Models
{
    public class GETMAPCoordinates
    {
        public static async Task<List<EntityGetMAPCoordinates>> GetJsonData(string Username,string Role)
        {

            // Username and Role become raw path segments, so a value holding '/' or reserved
            // characters changes the route.
            string URL = App.ServiceUrl + "GetINCCoordinates/" + Username + "/" + Role;
            List<EntityGetMAPCoordinates> coordinates;
            using (HttpClient client = new HttpClient())
            {
                // Any body the server returns, whatever its status code, goes on to
                // deserialization.
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                coordinates = JsonConvert.DeserializeObject<List<EntityGetMAPCoordinates>>(data);
            }

            return coordinates;
        }
    }
}
