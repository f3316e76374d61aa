/*
 * Looks up an employee by name over HTTP and collapses the returned JSON list into one
 * CarryEmployee.
 */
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
            List<CarryEmployee> employees;
            string URL = App.ServiceUrl + "GetEmployee/" + empname;
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(URL);
                HttpContent content = response.Content;
                string data = await content.ReadAsStringAsync();
                
                employees = JsonConvert.DeserializeObject<List<CarryEmployee>>(data);
            }
            CarryEmployee result = new CarryEmployee();
            // Each pass overwrites the same object, so the last list entry wins: two matches leave
            // only the second one's number, name and mail. An empty list returns an object with
            // all fields null, and a null list throws here.
            foreach (CarryEmployee employee in employees)
            {
                result.EmployeeNo = employee.EmployeeNo;
                result.Name = employee.Name;
                result.Mailid = employee.Mailid;
            }
            
            return result;
        }
    }
}
