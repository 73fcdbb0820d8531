using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.SWarehouse.ExtendBusiness.StockQuant.Report;
using GALREVAN.SWarehouse.ExtendDB;
using Xunit;

namespace GALREVAN.SWarehouse.ExtendBusiness.Tests;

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
        Assert.True(dbContext.Database.IsSqlServer());
        Assert.Equal("Warehouse", dbContext.Database.GetDbConnection().Database);
        Assert.NotNull(scope.ServiceProvider.GetService<IMemoryCache>());
    }
}
