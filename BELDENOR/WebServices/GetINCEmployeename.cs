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

            return new WebClient().DownloadString(URL).Replace("\"", "'").ToString();


        }

        public static List<CarryEmployee> GetData(string location)
        {
            var FaultList = JsonConvert.DeserializeObject<List<CarryEmployee>>(GetJsonData(location));
            ObservableCollection<CarryEmployee> FaultListVar = new ObservableCollection<CarryEmployee>();

            return FaultList;
        }
    }
}
