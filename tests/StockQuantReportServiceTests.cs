/*
 * Integration tests for the stock-quantity report service and its DI registration. The
 * WarehouseDatabase fixture rebuilds one database per test class and runs the SQL script. Tests
 * seed raw "StockQuants" rows, call InsertDataStockQuantsReport to rebuild an application's
 * snapshot, then read it through ETLReportStockQuants or the grouped report methods. The database
 * is shared across a class's tests, so each test only inspects rows of its own application id.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.SWarehouse.ExtendBusiness.StockQuant.Report;
using GALREVAN.SWarehouse.ExtendDB;
using GALREVAN.SWarehouse.ExtendEntities;
using Xunit;

namespace GALREVAN.SWarehouse.ExtendBusiness.Tests;

/// <summary>
/// This is a fresh database on the PostgreSQL that stubs/postgres.sh starts in place of SQL Server.
/// </summary>
public class WarehouseDatabase
{
    private readonly DbContextOptions<WarehouseExtendDbContext> _options = new DbContextOptionsBuilder<WarehouseExtendDbContext>()
        .UseNpgsql("Host=localhost;Username=postgres;Password=postgres;Database=warehouse_extend_tests").Options;

    public WarehouseDatabase()
    {
        using var dbContext = NewContext();
        // Dropping before creating discards tables and rows from an earlier run, so each fixture
        // starts empty.
        dbContext.Database.EnsureDeleted();
        dbContext.Database.EnsureCreated();
        // The script runs after EnsureCreated so its objects join the fresh schema, and it must be
        // in the test output directory.
        dbContext.Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ReportStockQuant.sql")));
    }

    public WarehouseExtendDbContext NewContext() => new(_options);

    /// <summary>
    /// ExecuteSql sends interpolation holes as parameters instead of splicing them into the text,
    /// so values need no quoting.
    /// </summary>
    public void Execute(FormattableString sql)
    {
        using var dbContext = NewContext();
        dbContext.Database.ExecuteSql(sql);
    }
}

public class RegistrationTests
{
    [Fact]
    public void RegistersServiceContextAndCache()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["WarehouseExtendDBSettings:ConnectionString"] = "Server=localhost;Database=Warehouse;Trusted_Connection=True"
        }).Build();
        using var provider = new ServiceCollection().RegisterWarehouseExtendComponents(configuration).BuildServiceProvider();
        using var scope = provider.CreateScope();

        Assert.IsType<StockQuantReportService>(scope.ServiceProvider.GetRequiredService<IStockQuantReportService>());
        var dbContext = scope.ServiceProvider.GetRequiredService<WarehouseExtendDbContext>();
        // Only the provider and connection-string parsing are checked, and no connection is opened
        // here.
        Assert.True(dbContext.Database.IsSqlServer());
        Assert.Equal("Warehouse", dbContext.Database.GetDbConnection().Database);
        Assert.NotNull(scope.ServiceProvider.GetService<IMemoryCache>());
    }
}

public class StockQuantReportServiceTests : IClassFixture<WarehouseDatabase>
{
    /// <summary>
    /// Locations are static and shared by all tests, while each test instance gets a fresh
    /// application id, so other tests' rows never match.
    /// </summary>
    private static readonly Guid Shelf = Guid.NewGuid(), Bin = Guid.NewGuid();
    private readonly WarehouseDatabase _database;
    private readonly Guid _applicationId = Guid.NewGuid();

    public StockQuantReportServiceTests(WarehouseDatabase database)
    {
        _database = database;
    }

    /// <summary>
    /// The INSERT has no column list, so values must follow the table's column order; ObjectName is
    /// derived, e.g. "O1" becomes "Object O1".
    /// </summary>
    private void AddStockQuant(string objectId, string objectCode, Guid locationId, string locationName, decimal quantity,
        Guid? applicationId = null) => _database.Execute($"""
            INSERT INTO "StockQuants" VALUES ({applicationId ?? _applicationId}, {objectId}, {"Object " + objectId},
                {objectCode}, {locationId}, {locationName}, {quantity})
            """);

    private StockQuantReportService Service() => new(_database.NewContext());

    private List<ETLReportStockQuant> Snapshot(Guid applicationId)
    {
        using var dbContext = _database.NewContext();
        return dbContext.ETLReportStockQuants.Where(x => x.ApplicationId == applicationId).OrderBy(x => x.ObjectId).ToList();
    }

    [Fact]
    public async Task RefreshStoresTheProcedureRows()
    {
        AddStockQuant("O1", "C1", Shelf, "Shelf", 2);
        // Two rows for the same object and location: the snapshot holds one row with 2 + 3.5 =
        // 5.5.
        AddStockQuant("O1", "C1", Shelf, "Shelf", 3.5m);
        AddStockQuant("O2", "C2", Bin, "Bin", 1);

        await Service().InsertDataStockQuantsReport(_applicationId);

        Assert.Equal([("O1", "Object O1", "C1", Shelf, "Shelf", 5.5m), ("O2", "Object O2", "C2", Bin, "Bin", 1m)],
            Snapshot(_applicationId).Select(x => (x.ObjectId, x.ObjectName, x.ObjectCode, x.LocationId, x.LocationName, x.Quantity)));
    }

    [Fact]
    public async Task RefreshReplacesOnlyThatApplicationsRows()
    {
        var other = Guid.NewGuid();
        AddStockQuant("O1", "C1", Shelf, "Shelf", 2);
        AddStockQuant("O1", "C1", Shelf, "Shelf", 7, other);
        await Service().InsertDataStockQuantsReport(other);

        await Service().InsertDataStockQuantsReport(_applicationId);
        // Refreshing twice still leaves a single row of 2, so a refresh replaces the application's
        // rows instead of appending.
        await Service().InsertDataStockQuantsReport(_applicationId);
        Assert.Equal(2, Assert.Single(Snapshot(_applicationId)).Quantity);

        _database.Execute($"""DELETE FROM "StockQuants" WHERE "ApplicationId" = {_applicationId}""");
        // With its source rows gone the refresh leaves the snapshot empty, while the other
        // application's row of 7 stays.
        await Service().InsertDataStockQuantsReport(_applicationId);
        Assert.Empty(Snapshot(_applicationId));
        Assert.Equal(7, Assert.Single(Snapshot(other)).Quantity);
    }

    [Fact]
    public async Task ReportByObjectGroupsPerObjectInObjectIdOrder()
    {
        // The procedure returns rows in location order, so O2 (in the Bin) comes back first.
        AddStockQuant("O2", "C2", Bin, "Bin", 1);
        AddStockQuant("O1", "C1", Shelf, "Shelf", 2);
        AddStockQuant("O1", "C1", Guid.NewGuid(), "Yard", 3);
        // Object O1 with a second code C9 forms its own group: C1 sums Shelf 2 + Yard 3 = 5 over
        // two details, C9 holds 4.
        AddStockQuant("O1", "C9", Shelf, "Shelf", 4);
        var service = Service();
        await service.InsertDataStockQuantsReport(_applicationId);

        var groups = (await service.GetAllStockQuantsReportByObject(_applicationId)).ToList();

        Assert.Equal(["O1", "O1", "O2"], groups.Select(x => x.ObjectId));
        Assert.Equal([("C1", 2, 5m), ("C2", 1, 1m), ("C9", 1, 4m)],
            groups.Select(x => (x.ObjectCode, x.Details.Count, x.Details.Sum(d => d.Quantity))).Order());
    }

    [Fact]
    public async Task ReportByLocationGroupsPerLocationIdAndName()
    {
        AddStockQuant("O1", "C1", Shelf, "Shelf", 2);
        AddStockQuant("O2", "C2", Shelf, "Shelf", 3);
        // The same location id with a different name is grouped apart, so Shelf holds O1 and O2 (2
        // + 3 = 5) and Top shelf holds 1.
        AddStockQuant("O3", "C3", Shelf, "Top shelf", 1);
        AddStockQuant("O1", "C1", Bin, "Bin", 4);
        var service = Service();
        // Before any refresh the report is empty although source rows exist, since it reads the
        // snapshot table.
        Assert.Empty(await service.GetAllStockQuantsReportByLocation(_applicationId));
        await service.InsertDataStockQuantsReport(_applicationId);

        var groups = await service.GetAllStockQuantsReportByLocation(_applicationId);

        Assert.Equal([("Bin", 1, 4m), ("Shelf", 2, 5m), ("Top shelf", 1, 1m)],
            groups.Select(x => (x.LocationName, x.Details.Count, x.Details.Sum(d => d.Quantity))).Order());
    }
}
