using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
namespace BELDENOR.Models
{
    public class GetINCEmployee
    {
        public static async Task<CarryEmployee> GetJsonData(string empname)
        {
            var FaultList = new List<CarryEmployee>();
            string URL = App.ServiceUrl + "GetEmployee/" + empname;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();
                
                FaultList = JsonConvert.DeserializeObject<List<CarryEmployee>>(data);
            }
            CarryEmployee oCarryEmployee = new CarryEmployee();
            foreach (CarryEmployee oCarryEmployeeresult in FaultList)
            {
                oCarryEmployee.EmployeeNo = oCarryEmployeeresult.EmployeeNo;
                oCarryEmployee.Name = oCarryEmployeeresult.Name;
                oCarryEmployee.Mailid = oCarryEmployeeresult.Mailid;
            }
            
            return oCarryEmployee;
        }
    }
}
