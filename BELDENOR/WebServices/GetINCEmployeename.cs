/*
 * Fetches employee matches synchronously with WebClient and parses them into CarryEmployee items;
 * GetData wraps the raw JSON download that GetJsonData does.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDENOR.Models
{
    public class GetINCEmployeename
    {

        public static string GetJsonData(string empname)
        {

            string URL = App.ServiceUrl + "GetINCEmployee/" + empname;

            // DownloadString blocks the calling thread until the whole response arrives; this
            // calls the GetINCEmployee endpoint, not GetEmployee.
            return new WebClient().DownloadString(URL);


        }

        public static List<CarryEmployee> GetData(string empname)
        {
            var employees = JsonConvert.DeserializeObject<List<CarryEmployee>>(GetJsonData(empname));

            return employees;
        }
    }
}
