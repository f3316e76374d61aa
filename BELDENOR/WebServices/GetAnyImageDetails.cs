/*
 * Requests the images of one incident for a given image type by HTTP GET and returns the JSON
 * array as EntityShowanyimage items.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetAnyImageDetails
    {
        public static async Task<List<EntityShowanyimage>> GetJsonData(string Incidentid, string Imagetype)
        {

            // Both values are appended as unescaped path segments, e.g. "12" and "1" give
            // "GetINCAnyImage/12/1" after the service prefix.
            string URL = App.ServiceUrl + "GetINCAnyImage/" + Incidentid +"/"+Imagetype;
            List<EntityShowanyimage> images;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                images = JsonConvert.DeserializeObject<List<EntityShowanyimage>>(data);
            }

            return images;
        }
    }
}
