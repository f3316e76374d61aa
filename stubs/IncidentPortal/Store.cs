// Stand-in for the BELDENOR incident portal (MyRESTService.svc + AndroidPutApi/handler1.ashx), not the real server.
using System.Text.Json;
using SQLite;

namespace IncidentPortal;

public class Plant { [PrimaryKey] public int Id { get; set; } public string Name { get; set; } }
public class Category { [PrimaryKey] public int Id { get; set; } public string Name { get; set; } }
public class Header { [PrimaryKey] public int Id { get; set; } public string Name { get; set; } }
public class Dept { [PrimaryKey] public int Id { get; set; } public int PlantId { get; set; } public string Name { get; set; } }
public class Location { [PrimaryKey] public int Id { get; set; } public int PlantId { get; set; } public int DeptId { get; set; } public string Name { get; set; } }
public class IncType { [PrimaryKey] public int Id { get; set; } public string Name { get; set; } }
public class Cause { [PrimaryKey] public int Id { get; set; } public int TypeId { get; set; } public string Name { get; set; } }

public class User
{
    [PrimaryKey] public string UserId { get; set; }
    public string Password { get; set; }
    public string Kind { get; set; }   // EMPLOYEE or ASSOCIATE
    public string Role { get; set; }
    public int PlantId { get; set; }
    public int DeptId { get; set; }
    public int LocationId { get; set; }
    public int Priority { get; set; }
    public string Name { get; set; }
    public string Mailid { get; set; }
}

public static class States
{
    public const string Created = "CREATED", Targeted = "TARGETED", Actioned = "ACTIONED",
        SClosed = "SCLOSED", Reopened = "REOPENED", Rejected = "REJECTED";
}

public class Incident
{
    [PrimaryKey, AutoIncrement] public int Seq { get; set; }
    [Indexed] public string Id { get; set; }
    public string State { get; set; }
    public int CategoryId { get; set; }
    public int PlantId { get; set; }
    public int DeptId { get; set; }
    public int LocationId { get; set; }
    public int TypeId { get; set; }
    public int CauseId { get; set; }
    public int Severity { get; set; }
    public string Header { get; set; }
    public string Description { get; set; }
    public string Landmark { get; set; }
    public string Lat { get; set; }
    public string Long { get; set; }
    public string OccurDate { get; set; }
    public DateTime OpenedAt { get; set; }
    public string OpenEmpId { get; set; }
    public string OpenEmpName { get; set; }
    public string OpenEmail { get; set; }
    public string Image1 { get; set; }
    public string Image2 { get; set; }
    public string ImmediateAction { get; set; }
    public bool SelfClosed { get; set; }
    public string ResDeptId { get; set; }
    public string ResLocId { get; set; }
    public string TargetDate { get; set; }
    public string TargetEmpId { get; set; }
    public string TargetEmpName { get; set; }
    public string TargetEmail { get; set; }
    public DateTime? ActionAt { get; set; }
    public string ActionEmpId { get; set; }
    public string ActionEmpName { get; set; }
    public string ActionEmail { get; set; }
    public string ActionDeptId { get; set; }
    public string ActionLocId { get; set; }
    public string ActionActualCause { get; set; }
    public string ActionDesc { get; set; }
    public string ActionImage { get; set; }
    public DateTime? SClosedAt { get; set; }
    public string SClosedEmpId { get; set; }
    public string SClosedEmpName { get; set; }
    public string SClosedEmail { get; set; }
    public string SClosedDesc { get; set; }
    public string SClosedImage { get; set; }
    public int SClosedTypeId { get; set; }
    public int SClosedCauseId { get; set; }
    public int SClosedSeverity { get; set; }
    public string LastRemarks { get; set; }
    public string LastRemarksBy { get; set; }
}

// Shape of seed.json: master lists and users as stored, incidents with dates relative to today.
public class SeedIncident
{
    public string State { get; set; }
    public int CategoryId { get; set; }
    public int PlantId { get; set; }
    public int DeptId { get; set; }
    public int LocationId { get; set; }
    public int TypeId { get; set; }
    public int CauseId { get; set; }
    public int Severity { get; set; }
    public string Header { get; set; }
    public string Description { get; set; }
    public string Landmark { get; set; }
    public string Lat { get; set; }
    public string Long { get; set; }
    public int OpenedDaysAgo { get; set; }
    public string OpenEmpId { get; set; }
    public string Image1 { get; set; }
    public string Image2 { get; set; }
    public string ImmediateAction { get; set; }
    public int? TargetInDays { get; set; }
    public string TargetEmpId { get; set; }
    public string ActionEmpId { get; set; }
    public string ActionDesc { get; set; }
    public string ActionActualCause { get; set; }
    public string ActionImage { get; set; }
    public string SClosedEmpId { get; set; }
}

public class SeedFile
{
    public List<Plant> Plants { get; set; }
    public List<Category> Categories { get; set; }
    public List<Header> Headers { get; set; }
    public List<Dept> Depts { get; set; }
    public List<Location> Locations { get; set; }
    public List<IncType> Types { get; set; }
    public List<Cause> Causes { get; set; }
    public List<User> Users { get; set; }
    public List<SeedIncident> Incidents { get; set; }
}

public class Store
{
    public readonly SQLiteConnection Db;
    public readonly object Gate = new object();

    public Store(string path)
    {
        Db = new SQLiteConnection(path);
        Db.CreateTable<Plant>(); Db.CreateTable<Category>(); Db.CreateTable<Header>(); Db.CreateTable<Dept>();
        Db.CreateTable<Location>(); Db.CreateTable<IncType>(); Db.CreateTable<Cause>(); Db.CreateTable<User>();
        Db.CreateTable<Incident>();
        if (Db.Table<Plant>().Count() == 0 && Db.Table<Incident>().Count() == 0)
            Seed(Path.Combine(AppContext.BaseDirectory, "seed.json"));
    }

    void Seed(string file)
    {
        var seed = JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(file));
        Db.RunInTransaction(() =>
        {
            Db.InsertAll(seed.Plants); Db.InsertAll(seed.Categories); Db.InsertAll(seed.Headers);
            Db.InsertAll(seed.Depts); Db.InsertAll(seed.Locations); Db.InsertAll(seed.Types);
            Db.InsertAll(seed.Causes); Db.InsertAll(seed.Users);
            var now = DateTime.Now;
            foreach (var s in seed.Incidents)
            {
                var opened = s.OpenedDaysAgo == 0 ? now : now.Date.AddDays(-s.OpenedDaysAgo).AddHours(10);
                var later = s.OpenedDaysAgo == 0 ? now : opened.AddHours(2);
                var opener = Db.Find<User>(s.OpenEmpId);
                var inc = new Incident
                {
                    State = s.State, CategoryId = s.CategoryId, PlantId = s.PlantId, DeptId = s.DeptId,
                    LocationId = s.LocationId, TypeId = s.TypeId, CauseId = s.CauseId, Severity = s.Severity,
                    Header = s.Header, Description = s.Description, Landmark = s.Landmark, Lat = s.Lat, Long = s.Long,
                    OccurDate = Fmt(opened.AddHours(-1)), OpenedAt = opened, OpenEmpId = s.OpenEmpId,
                    OpenEmpName = opener?.Name, OpenEmail = opener?.Mailid, Image1 = s.Image1, Image2 = s.Image2,
                    ImmediateAction = s.ImmediateAction ?? "", SelfClosed = !string.IsNullOrEmpty(s.ImmediateAction),
                };
                if (s.TargetInDays != null)
                {
                    var t = Db.Find<User>(s.TargetEmpId);
                    inc.TargetDate = opened.Date.AddDays(s.TargetInDays.Value).ToString("MM/dd/yyyy");
                    inc.TargetEmpId = s.TargetEmpId; inc.TargetEmpName = t?.Name; inc.TargetEmail = t?.Mailid;
                }
                if (s.ActionEmpId != null)
                {
                    var a = Db.Find<User>(s.ActionEmpId);
                    inc.ActionAt = later; inc.ActionEmpId = s.ActionEmpId; inc.ActionEmpName = a?.Name;
                    inc.ActionEmail = a?.Mailid; inc.ActionDesc = s.ActionDesc; inc.ActionActualCause = s.ActionActualCause;
                    inc.ActionImage = s.ActionImage;
                }
                if (s.SClosedEmpId != null)
                {
                    var c = Db.Find<User>(s.SClosedEmpId);
                    inc.SClosedAt = later; inc.SClosedEmpId = s.SClosedEmpId; inc.SClosedEmpName = c?.Name;
                    inc.SClosedEmail = c?.Mailid; inc.SClosedTypeId = s.TypeId; inc.SClosedCauseId = s.CauseId;
                    inc.SClosedSeverity = s.Severity;
                }
                AddIncident(inc);
            }
        });
    }

    // Inserts and gives the incident its BELDENOR-nnnn id from the row number.
    public void AddIncident(Incident inc)
    {
        Db.Insert(inc);
        inc.Id = "BELDENOR-" + inc.Seq.ToString("D4");
        Db.Update(inc);
    }

    public static string Fmt(DateTime? d) => d == null ? "" : d.Value.ToString("dd/MMM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);

    public int MasterRowCount() =>
        Db.Table<Plant>().Count() + Db.Table<Category>().Count() + Db.Table<Header>().Count() + Db.Table<Dept>().Count()
        + Db.Table<Location>().Count() + Db.Table<IncType>().Count() + Db.Table<Cause>().Count();
}
