// Stand-in for the BELDENOR incident portal (MyRESTService.svc + AndroidPutApi/handler1.ashx), not the real server.
using System.Globalization;
using System.Text.Json;

namespace IncidentPortal;

// POST /AndroidPutApi/handler1.ashx: {"interface":"RestAPI","method":"M","parameters":{...}} -> {"Status":"...","Message":"..."}
public static class Handler
{
    class Failed : Exception { public Failed(string m) : base(m) { } }

    public static Dictionary<string, string> Handle(Store store, string body)
    {
        try
        {
            string method; Dictionary<string, string> p;
            try
            {
                using var doc = JsonDocument.Parse(body);
                var root = doc.RootElement;
                method = root.GetProperty("method").GetString();
                p = new Dictionary<string, string>();
                foreach (var prop in root.GetProperty("parameters").EnumerateObject())
                    p[prop.Name] = prop.Value.ValueKind switch
                    {
                        JsonValueKind.String => prop.Value.GetString(),
                        JsonValueKind.Null => null,
                        _ => prop.Value.GetRawText(),
                    };
            }
            catch (Exception e) when (e is JsonException or KeyNotFoundException or InvalidOperationException or ArgumentException)
            {
                return Answer("Failed", "Unknown_method");
            }
            string message = method switch
            {
                "ZLOGIN_AD_BELDENOR" => Login(store, p),
                "BELDENOR_UPLOADING_INCIDENT_DATA" => Upload(store, p),
                "BELDENOR_REJECTINGING_INCIDENT_DATA" => Step(store, p, "INC_ID", new[] { States.Created, States.Reopened }, States.Rejected, i =>
                {
                    i.LastRemarks = Get(p, "REMARKS"); i.LastRemarksBy = Get(p, "EMP_ID");
                }),
                "BELDENOR_UPDATING_TARGET_DATE" => Step(store, p, "INC_ID", new[] { States.Created, States.Reopened }, States.Targeted, i =>
                {
                    i.TargetDate = Get(p, "INC_TARGET_DATE"); i.TargetEmpId = Get(p, "INC_TARGET_ASSIGN_EMPID");
                    i.TargetEmpName = Get(p, "INC_TARGET_ASSIGN_EMPNAME"); i.TargetEmail = Get(p, "INC_TARGET_ASSIGN_EMAIL");
                }),
                "BELDENOR_UPDATING_ACTION_DETAILS" => Step(store, p, "INC_ID", new[] { States.Targeted }, States.Actioned, i =>
                {
                    i.ActionEmpId = Get(p, "INC_ACTION_EMPID"); i.ActionEmpName = Get(p, "INC_ACTION_EMPNAME");
                    i.ActionEmail = Get(p, "INC_ACTION_EMAIL"); i.ActionDeptId = Get(p, "INC_ACTION_DEPT_ID");
                    i.ActionLocId = Get(p, "INC_ACTION_LOCATION_ID"); i.ActionActualCause = Get(p, "INC_ACTION_ACTUAL_CAUSE");
                    i.ActionDesc = Get(p, "INC_ACTION_DESC"); i.ActionImage = Get(p, "INC_ACTION_IMAGE"); i.ActionAt = DateTime.Now;
                }),
                "BELDENOR_UPDATING_SCLOSED_DETAILS" => Step(store, p, "INC_ID", new[] { States.Actioned }, States.SClosed, i =>
                {
                    int type = Id(Get(p, "INC_SCLOSED_TYPE"), store.Db.Find<IncType>, "Type");
                    int cause = Id(Get(p, "INC_SCLOSED_CAUSE"), store.Db.Find<Cause>, "Cause");
                    if (store.Db.Find<Cause>(cause).TypeId != type) throw new Failed("Cause_not_of_type");
                    if (!int.TryParse(Get(p, "INC_SCLOSED_SEVERTY"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int sev))
                        throw new Failed("Invalid_Severity");
                    i.TypeId = i.SClosedTypeId = type; i.CauseId = i.SClosedCauseId = cause; i.Severity = i.SClosedSeverity = sev;
                    i.SClosedImage = Get(p, "INC_SCLOSE_IMAGE"); i.SClosedEmpId = Get(p, "INC_SCLOSED_EMPID");
                    i.SClosedEmpName = Get(p, "INC_SCLOSED_EMPNAME"); i.SClosedEmail = Get(p, "INC_SCLOSED_EMAIL");
                    i.SClosedDesc = Get(p, "INC_SCLOSED_DESC"); i.SClosedAt = DateTime.Now;
                }),
                "BELDENOR_REOPENED_INCIDENT_DATA" => Step(store, p, "INC_ID", new[] { States.Actioned }, States.Reopened, i =>
                {
                    Get(p, "EMP_NAME"); Get(p, "EMP_EMAIL");
                    i.LastRemarks = Get(p, "REMARKS"); i.LastRemarksBy = Get(p, "EMP_ID");
                    i.SelfClosed = false;
                }),
                _ => throw new Failed("Unknown_method"),
            };
            return Answer("Success", message);
        }
        catch (Failed f)
        {
            return Answer("Failed", f.Message);
        }
    }

    static Dictionary<string, string> Answer(string status, string message)
    {
        foreach (var c in new[] { ",", ":", "{", "}", "\"" }) message = message.Replace(c, " ");
        return new Dictionary<string, string> { ["Status"] = status, ["Message"] = message };
    }

    static string Get(Dictionary<string, string> p, string name) =>
        p.TryGetValue(name, out var v) && v != null ? v : throw new Failed("Missing_" + name);

    // Parses an id and checks it against a master list.
    static int Id<T>(string text, Func<object, T> find, string what) where T : class =>
        int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) && find(id) != null
            ? id : throw new Failed("Invalid_" + what);

    static string Login(Store store, Dictionary<string, string> p)
    {
        string id = Get(p, "UserId"), password = Get(p, "Password");
        var u = store.Db.Find<User>(id);
        if (u == null || u.Password != password) throw new Failed("Invalid_Credentials");
        string head = $"Welcome_{u.Role}_{u.PlantId}_{u.DeptId}_{u.LocationId}_{u.Priority}";
        return u.Kind == "ASSOCIATE" ? $"{head}_{u.Name}_{u.Mailid}_{store.MasterRowCount()}" : $"{head}_{store.MasterRowCount()}";
    }

    static string Upload(Store store, Dictionary<string, string> p)
    {
        int plant = Id(Get(p, "INC_PLANT"), store.Db.Find<Plant>, "Plant");
        int dept = Id(Get(p, "INC_DEPT"), store.Db.Find<Dept>, "Dept");
        int loc = Id(Get(p, "INC_LOCATION"), store.Db.Find<Location>, "Location");
        int type = Id(Get(p, "INC_TYPE"), store.Db.Find<IncType>, "Type");
        int cause = Id(Get(p, "INC_CAUSE"), store.Db.Find<Cause>, "Cause");
        if (store.Db.Find<Dept>(dept).PlantId != plant) throw new Failed("Dept_not_in_plant");
        if (store.Db.Find<Location>(loc).DeptId != dept) throw new Failed("Location_not_in_dept");
        if (store.Db.Find<Cause>(cause).TypeId != type) throw new Failed("Cause_not_of_type");
        string categoryName = Get(p, "INC_CATEGORY").Trim();
        var category = store.Db.Table<Category>().ToList()
            .FirstOrDefault(c => string.Equals(c.Name, categoryName, StringComparison.OrdinalIgnoreCase));
        string immediate = Get(p, "INC_IMIDIATE");
        var inc = new Incident
        {
            State = immediate.Length > 0 ? States.Actioned : States.Created,
            CategoryId = category?.Id ?? 0, PlantId = plant, DeptId = dept, LocationId = loc, TypeId = type, CauseId = cause,
            Severity = int.TryParse(Get(p, "INC_SEVERITY"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int sev) ? sev : 0,
            Header = Get(p, "INC_HEADER"), Description = Get(p, "INC_DESC"), Landmark = Get(p, "INC_LMARK"),
            Lat = Get(p, "INC_LAT"), Long = Get(p, "INC_LONG"), OccurDate = Get(p, "INC_DATE"), OpenedAt = DateTime.Now,
            OpenEmpId = Get(p, "EMPID"), OpenEmpName = Get(p, "EMPNAME"), OpenEmail = Get(p, "EMAILID"),
            Image1 = Get(p, "INC_TKIMAGE"), Image2 = Get(p, "INC_UPIMAGE"), ImmediateAction = immediate,
            ResDeptId = Get(p, "INC_RES_DEPT"), ResLocId = Get(p, "INC_RES_LOC"),
        };
        if (immediate.Length > 0)
        {
            inc.SelfClosed = true; inc.ActionAt = inc.OpenedAt; inc.ActionDesc = immediate;
            inc.ActionEmpId = inc.OpenEmpId; inc.ActionEmpName = inc.OpenEmpName; inc.ActionEmail = inc.OpenEmail;
        }
        store.AddIncident(inc);
        return inc.Id;
    }

    // Moves an incident from one of the given states to the next, after the change has checked its parameters.
    static string Step(Store store, Dictionary<string, string> p, string idParam, string[] from, string to, Action<Incident> change)
    {
        string id = Get(p, idParam);
        var inc = store.Db.Table<Incident>().Where(i => i.Id == id).FirstOrDefault() ?? throw new Failed("Unknown_incident");
        if (!from.Contains(inc.State)) throw new Failed("Incident_is_" + inc.State);
        change(inc);
        inc.State = to;
        store.Db.Update(inc);
        return "Updated";
    }
}
