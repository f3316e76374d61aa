/*
 * Fetches plant-level incident counts for an employee, role, incident type and priority, returning
 * the same EntityGetINCPlantwise shape used for department and overall totals.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCPlantwise
    {

       
        public static async Task<List<EntityGetINCPlantwise>> GetJsonData(string Empid,string Role,string Inctype,string Priority)
        {

            // Unlike GetINCDeptwise there is no plant segment: four values in the order Empid,
            // Role, Inctype, Priority.
            string URL = App.ServiceUrl + "GetINCPlantwise/" + Empid + "/" + Role+ "/" + Inctype + "/" + Priority;
            List<EntityGetINCPlantwise> plantTotals;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                plantTotals = JsonConvert.DeserializeObject<List<EntityGetINCPlantwise>>(data);
            }

            return plantTotals;
        }
    }
}
