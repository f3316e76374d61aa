// Stand-in for the BELDENOR incident portal (MyRESTService.svc + AndroidPutApi/handler1.ashx), not the real server.
using System.Globalization;

namespace IncidentPortal;

public static class PortalServer
{
    const string B = "/JsonWebservice/MyRESTService.svc/";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        string dbPath = builder.Configuration["db"];
        bool temp = string.IsNullOrEmpty(dbPath);
        if (temp) dbPath = Path.Combine(Path.GetTempPath(), "incidentportal-" + Guid.NewGuid().ToString("N") + ".db");
        var store = new Store(dbPath);

        var app = builder.Build();
        app.Lifetime.ApplicationStopped.Register(() =>
        {
            lock (store.Gate) store.Db.Close();
            if (temp) try { File.Delete(dbPath); } catch (IOException) { }
        });

        // Master lists; the last segment is always the literal BELDENORTotal and is not used.
        app.MapGet(B + "GetINCplant/{x}", (string x) => Read(store, s => s.Db.Table<Plant>().OrderBy(p => p.Id).ToList()
            .Select(p => new { INC_PLANTid = p.Id, INC_PLANT = p.Name }).ToList()));
        app.MapGet(B + "GetINCCategory/{x}", (string x) => Read(store, s => s.Db.Table<Category>().OrderBy(p => p.Id).ToList()
            .Select(c => new { INC_PLANTid = c.Id, INC_PLANT = c.Name }).ToList()));
        app.MapGet(B + "GetINCHeader/{x}", (string x) => Read(store, s => s.Db.Table<Header>().OrderBy(p => p.Id).ToList()
            .Select(h => new { INC_Headerid = h.Id, INC_Header = h.Name }).ToList()));
        app.MapGet(B + "GetINCDept/{x}", (string x) => Read(store, s => s.Db.Table<Dept>().OrderBy(p => p.Id).ToList()
            .Select(d => new { INC_PLANT_ID = d.PlantId, INC_DEPT_ID = d.Id, INC_DEPT = d.Name }).ToList()));
        app.MapGet(B + "GetINCLocation/{x}", (string x) => Read(store, s => s.Db.Table<Location>().OrderBy(p => p.Id).ToList()
            .Select(l => new { INC_PLANTid = l.PlantId, INC_Deptid = l.DeptId, INC_Locid = l.Id, INC_Location = l.Name }).ToList()));
        app.MapGet(B + "GetINCType/{x}", (string x) => Read(store, s => s.Db.Table<IncType>().OrderBy(p => p.Id).ToList()
            .Select(t => new { INC_Typeid = t.Id, INC_Type = t.Name }).ToList()));
        app.MapGet(B + "GetINCCause/{x}", (string x) => Read(store, s => s.Db.Table<Cause>().OrderBy(p => p.Id).ToList()
            .Select(c => new { INC_Typeid = c.TypeId, INC_Causeid = c.Id, INC_Cause = c.Name }).ToList()));

        // Users.
        app.MapGet(B + "GetEmployee/{id}", (string id) => Read(store, s => s.Db.Table<User>().Where(u => u.UserId == id).ToList()
            .Select(u => new { EmployeeNo = u.UserId, Name = u.Name, Mailid = u.Mailid }).ToList()));
        app.MapGet(B + "GetINCEmployee/{text}", (string text) => Read(store, s => s.Db.Table<User>().OrderBy(u => u.UserId).ToList()
            .Where(u => u.UserId == text || (u.Name ?? "").Contains(text, StringComparison.OrdinalIgnoreCase))
            .Select(u => new { EmployeeNo = u.UserId, Name = u.Name, Mailid = u.Mailid }).ToList()));

        // Incident lists.
        app.MapGet(B + "GetINCTotalStatus/{emp}/{role}/{plant}/{dept}/{loc}/{priority}",
            (string emp, string role, string plant, string dept, string loc, string priority) => Read(store, s =>
            {
                var n = new Names(s);
                return Live(s).Where(i => InScope(i, role, plant, dept, loc, priority) || i.OpenEmpId == emp)
                    .Select(i => new
                    {
                        INC_ID = i.Id, INC_PLANT = n.Plant(i.PlantId), INC_DEPT = n.Dept(i.DeptId), INC_SEVERITY = i.Severity,
                        INC_OPEN_DATETIME = Store.Fmt(i.OpenedAt), INC_OPEN_EMPNAME = i.OpenEmpName, INC_OPEN_HEADER = i.Header,
                        INC_IS_CREATED = Stage(i, 0), INC_IS_TARGETED = Stage(i, 1), INC_IS_ACTION = Stage(i, 2), INC_IS_SCLOSED = Stage(i, 3),
                    }).ToList();
            }));
        app.MapGet(B + "GetINCunactioned/{emp}/{role}/{plant}/{dept}/{loc}",
            (string emp, string role, string plant, string dept, string loc) => Read(store, s =>
            {
                var n = new Names(s);
                return Live(s).Where(i => (i.State == States.Created || i.State == States.Reopened) && InScope(i, role, plant, dept, loc, "0"))
                    .Select(i => new
                    {
                        INC_NAME = i.Id, INC_PLANT = n.Plant(i.PlantId), INC_DEPT = n.Dept(i.DeptId), INC_LOCATION = n.Loc(i.LocationId),
                        INC_TYPE = n.Type(i.TypeId), INC_CAUSE = n.Cause(i.CauseId), INC_OPEN_HEADER = i.Header, INC_DESC = i.Description,
                        INC_SEVERITY = i.Severity, INC_OCCUR_DATETIME = i.OccurDate, INC_OPEN_EMPNAME = i.OpenEmpName,
                        INC_OPEN_DATETIME = Store.Fmt(i.OpenedAt), IS_SELFCLOSED = YesNo(i.SelfClosed),
                        IS_TARGETED = YesNo(!string.IsNullOrEmpty(i.TargetDate)), IS_TARGEDEXCEED = YesNo(TargetExceeded(i)),
                    }).ToList();
            }));
        app.MapGet(B + "GetINCactioned/{emp}/{role}/{plant}/{dept}/{loc}/{priority}",
            (string emp, string role, string plant, string dept, string loc, string priority) => Read(store, s =>
                ActionRows(s, Live(s).Where(i => i.State == States.Targeted && (InScope(i, role, plant, dept, loc, priority) || i.TargetEmpId == emp)))));
        app.MapGet(B + "GetINCSClosed/{emp}/{role}/{plant}/{dept}/{loc}/{priority}",
            (string emp, string role, string plant, string dept, string loc, string priority) => Read(store, s =>
                ActionRows(s, Live(s).Where(i => i.State == States.Actioned && InScope(i, role, plant, dept, loc, priority)))));

        app.MapGet(B + "GetINCStatus/{id}", (string id) => Read(store, s =>
        {
            var n = new Names(s);
            return s.Db.Table<Incident>().Where(i => i.Id == id).ToList().Select(i => new
            {
                INC_ID = i.Id, INC_PLANT = n.Plant(i.PlantId), INC_DEPT = n.Dept(i.DeptId), INC_LOCATION = n.Loc(i.LocationId),
                INC_TYPE = n.Type(i.TypeId), INC_CAUSE = n.Cause(i.CauseId), INC_SEVERITY = i.Severity, INC_DESC = i.Description,
                INC_OCCUR_DATETIME = i.OccurDate, INC_OPEN_DATETIME = Store.Fmt(i.OpenedAt), INC_OPEN_EMPNAME = i.OpenEmpName,
                INC_IMMIDIATE_ACTION_DESC = i.ImmediateAction, INC_TARGET_DATETIME = i.TargetDate ?? "", INC_OPEN_HEADER = i.Header,
                INC_OPEN_LANDMARK = i.Landmark, INC_TARGET_EMPNAME = i.TargetEmpName ?? "", INC_ACTION_DATETIME = Store.Fmt(i.ActionAt),
                INC_ACTION_EMPNAME = i.ActionEmpName ?? "", INC_ACTION_ACTUAL_CAUSE = i.ActionActualCause ?? "",
                INC_SCLOSED_DATETIME = Store.Fmt(i.SClosedAt), INC_SCLOSED_TYPE = i.SClosedAt == null ? "" : n.Type(i.SClosedTypeId),
                INC_SCLOSED_CAUSE = i.SClosedAt == null ? "" : n.Cause(i.SClosedCauseId),
                INC_SCLOSED_SEVERTY = i.SClosedAt == null ? "" : i.SClosedSeverity.ToString(CultureInfo.InvariantCulture),
                INC_SCLOSED_EMPNAME = i.SClosedEmpName ?? "",
                INC_IS_CREATED = Stage(i, 0), INC_IS_TARGETED = Stage(i, 1), INC_IS_ACTION = Stage(i, 2), INC_IS_SCLOSED = Stage(i, 3),
            }).ToList();
        }));

        app.MapGet(B + "GetINCAnyImage/{id}/{kind}", (string id, string kind) => Read(store, s =>
        {
            var i = s.Db.Table<Incident>().Where(x => x.Id == id).FirstOrDefault();
            string img = i == null ? null : kind switch
            {
                "INC_IMAGE1" => i.Image1, "INC_IMAGE2" => i.Image2, "INC_ACTION_IMAGE" => i.ActionImage, _ => null,
            };
            return string.IsNullOrEmpty(img) ? new List<object>() : new List<object> { new { INC_IMAGE = img } };
        }));

        app.MapGet(B + "GetINCCoordinates/{user}/{role}", (string user, string role) => Read(store, s =>
            Live(s).Where(i => RealPosition(i.Lat, 90) && RealPosition(i.Long, 180)).Select(i => new
            {
                INC_ID = i.Id, INC_OPEN_HEADER = i.Header, INC_LAT = i.Lat, INC_LONG = i.Long,
                IS_CREATED = YesNo(Rank(i) >= 0), IS_ACTION = YesNo(Rank(i) >= 2), IS_SCLOSED = YesNo(Rank(i) >= 3),
            }).ToList()));

        // Dashboard counts (role and priority are not used for filtering).
        app.MapGet(B + "GetINCTotals/{period}/{role}/{priority}", (string period, string role, string priority) => Read(store, s =>
            Counts(InPeriod(s, period), s.Db.Table<Plant>().OrderBy(p => p.Id).ToList().Select(p => (p.Id, p.Name)), i => i.PlantId)));
        app.MapGet(B + "GetINCPlantwise/{period}/{role}/{category}/{priority}", (string period, string role, string category, string priority) =>
            Read(store, s => Counts(InPeriod(s, period).Where(i => i.CategoryId == Int(category)),
                s.Db.Table<Plant>().OrderBy(p => p.Id).ToList().Select(p => (p.Id, p.Name)), i => i.PlantId)));
        app.MapGet(B + "GetINCDeptwise/{period}/{deptid}/{role}/{category}/{priority}",
            (string period, string deptid, string role, string category, string priority) => Read(store, s =>
            {
                int dept = Int(deptid);
                return Counts(InPeriod(s, period).Where(i => i.CategoryId == Int(category) && i.DeptId == dept),
                    s.Db.Table<Location>().Where(l => l.DeptId == dept).OrderBy(l => l.Id).ToList().Select(l => (l.Id, l.Name)), i => i.LocationId);
            }));

        app.MapPost("/AndroidPutApi/handler1.ashx", async (HttpRequest req) =>
        {
            string body = await new StreamReader(req.Body).ReadToEndAsync();
            lock (store.Gate) return Results.Json(Handler.Handle(store, body));
        });
        return app;
    }

    static IResult Read<T>(Store s, Func<Store, T> query)
    {
        lock (s.Gate) return Results.Json(query(s));
    }

    class Names
    {
        readonly Dictionary<int, string> plants, depts, locs, types, causes;
        public Names(Store s)
        {
            plants = s.Db.Table<Plant>().ToList().ToDictionary(x => x.Id, x => x.Name);
            depts = s.Db.Table<Dept>().ToList().ToDictionary(x => x.Id, x => x.Name);
            locs = s.Db.Table<Location>().ToList().ToDictionary(x => x.Id, x => x.Name);
            types = s.Db.Table<IncType>().ToList().ToDictionary(x => x.Id, x => x.Name);
            causes = s.Db.Table<Cause>().ToList().ToDictionary(x => x.Id, x => x.Name);
        }
        static string Get(Dictionary<int, string> d, int id) => d.TryGetValue(id, out var v) ? v : "";
        public string Plant(int id) => Get(plants, id);
        public string Dept(int id) => Get(depts, id);
        public string Loc(int id) => Get(locs, id);
        public string Type(int id) => Get(types, id);
        public string Cause(int id) => Get(causes, id);
    }

    static List<Incident> Live(Store s) =>
        s.Db.Table<Incident>().Where(i => i.State != States.Rejected).OrderByDescending(i => i.Seq).ToList();

    static int Int(string v) => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;

    static bool InScope(Incident i, string role, string plant, string dept, string loc, string priority)
    {
        if (Int(priority) >= 14) return true;
        if (string.Equals(role, "SAFOFFICER", StringComparison.OrdinalIgnoreCase)) return i.PlantId == Int(plant);
        if (string.Equals(role, "HOD", StringComparison.OrdinalIgnoreCase)) return i.PlantId == Int(plant) && i.DeptId == Int(dept);
        return i.PlantId == Int(plant) && i.DeptId == Int(dept) && i.LocationId == Int(loc);
    }

    // 0 created/reopened, 1 targeted, 2 actioned, 3 safety-closed, -1 rejected.
    static int Rank(Incident i) => i.State switch
    {
        States.Targeted => 1, States.Actioned => 2, States.SClosed => 3, States.Rejected => -1, _ => 0,
    };

    static string Stage(Incident i, int stage) => Rank(i) >= stage ? "Green" : "White";
    static string YesNo(bool b) => b ? "YES" : "NO";

    static DateTime? Target(Incident i) =>
        DateTime.TryParse(i.TargetDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : null;

    // Target date set, passed, and no action yet.
    static bool TargetExceeded(Incident i) => Rank(i) is 0 or 1 && Target(i) is DateTime t && DateTime.Today > t;

    // Action came (or is still missing) after the target date.
    static bool TargetMissed(Incident i) => Target(i) is DateTime t && (i.ActionAt?.Date ?? DateTime.Today) > t;

    static bool RealPosition(string v, double limit) =>
        double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && Math.Abs(d) <= limit && v.Trim() != "7007007";

    static object ActionRows(Store s, IEnumerable<Incident> incidents)
    {
        var n = new Names(s);
        return incidents.Select(i => new
        {
            INC_ID = i.Id, INC_PLANT = n.Plant(i.PlantId), INC_DEPT = n.Dept(i.DeptId), INC_LOCATION = n.Loc(i.LocationId),
            INC_OPEN_LANDMARK = i.Landmark, INC_TYPE = n.Type(i.TypeId), INC_CAUSE = n.Cause(i.CauseId), INC_OPEN_HEADER = i.Header,
            INC_DESC = i.Description, INC_SEVERITY = i.Severity, INC_OCCUR_DATETIME = i.OccurDate,
            INC_OPEN_DATETIME = Store.Fmt(i.OpenedAt), INC_OPEN_EMPNAME = i.OpenEmpName, INC_TARGET_DATE = i.TargetDate ?? "",
            INC_ACTION_DATETIME = Store.Fmt(i.ActionAt), INC_ACTION_EMPNAME = i.ActionEmpName ?? "", INC_ACTION_DESC = i.ActionDesc ?? "",
            IS_SELFCLOSED = YesNo(i.SelfClosed), IS_TARGETMISSED = YesNo(TargetMissed(i)), IS_TARGEDEXCEED = YesNo(TargetExceeded(i)),
        }).ToList();
    }

    static IEnumerable<Incident> InPeriod(Store s, string period)
    {
        var today = DateTime.Today;
        Func<DateTime, bool> f = (period ?? "").ToUpperInvariant() switch
        {
            "CURRENT" => d => d.Date == today,
            "MONTH" => d => d.Year == today.Year && d.Month == today.Month,
            "YEAR" => d => d.Year == today.Year,
            _ => d => false,
        };
        return Live(s).Where(i => f(i.OpenedAt));
    }

    static object Counts(IEnumerable<Incident> incidents, IEnumerable<(int Id, string Name)> groups, Func<Incident, int> key)
    {
        var list = incidents.ToList();
        return groups.Select(g => (g.Name, Items: list.Where(i => key(i) == g.Id).ToList()))
            .Where(g => g.Items.Count > 0)
            .Select(g => new
            {
                INC_PLANT = g.Name, TOTAL = g.Items.Count, REPORTED = g.Items.Count,
                PENDING = g.Items.Count(i => Rank(i) is 0 or 1), ACTION = g.Items.Count(i => Rank(i) == 2),
                CLOSED = g.Items.Count(i => Rank(i) == 3),
            }).ToList();
    }
}
