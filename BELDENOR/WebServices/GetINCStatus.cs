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
            var FaultList = new List<EntityINCStatus>();
            string URL = App.ServiceUrl + "GetINCStatus/" + incid;

            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();
                
                FaultList = JsonConvert.DeserializeObject<List<EntityINCStatus>>(data);
            }
            return FaultList;
        }
    }
}
