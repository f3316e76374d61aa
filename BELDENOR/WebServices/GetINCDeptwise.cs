/*
 * Asks the service for department-level incident counts filtered by employee, plant, role,
 * incident type and priority, returning EntityGetINCPlantwise rows.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDENOR.Models
{
    public class GetINCDeptwise
    {

       
        public static async Task<List<EntityGetINCPlantwise>> GetJsonData(string Empid,string Plantid,string Role,string Inctype,string Priority)
        {

            // Five values form the path in this fixed order; e.g. "E1", "3", "R", "T", "P" give
            // "GetINCDeptwise/E1/3/R/T/P", and an empty value leaves a double slash.
            string URL = App.ServiceUrl + "GetINCDeptwise/" + Empid + "/" + Plantid + "/" + Role+ "/" + Inctype + "/" + Priority;
            List<EntityGetINCPlantwise> deptTotals;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();

                deptTotals = JsonConvert.DeserializeObject<List<EntityGetINCPlantwise>>(data);
            }

            return deptTotals;
        }
    }
}
