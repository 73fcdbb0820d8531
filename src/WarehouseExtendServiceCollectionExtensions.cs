/*
 * Registers the cache components, the SQL Server warehouse-extension DbContext and the stock
 * report service. It reads the connection string from the WarehouseExtendDBSettings configuration
 * section.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Cache.Integrations;
using GALREVAN.SWarehouse.ExtendBusiness.Configs;
using GALREVAN.SWarehouse.ExtendBusiness.StockQuant.Report;
using GALREVAN.SWarehouse.ExtendDB;

namespace GALREVAN.SWarehouse.ExtendBusiness;

public static class WarehouseExtendServiceCollectionExtensions
{
    public static IServiceCollection RegisterWarehouseExtendComponents(this IServiceCollection services,
        IConfiguration configuration)
    {
        services.RegisterCacheComponents(configuration);

        var dbSettings = configuration.GetSection("WarehouseExtendDBSettings").Get<WarehouseExtendDBSettings>();

        // add DB context
        services.AddDbContext<WarehouseExtendDbContext>(x =>
        {
            x.UseSqlServer(dbSettings.ConnectionString);
        }, ServiceLifetime.Transient, ServiceLifetime.Scoped);

        // Service
        services.AddScoped<IStockQuantReportService, StockQuantReportService>();

        return services;
    }
}
