/*
 * Entity Framework Core context for the stock-quantity snapshot table, with provider and
 * connection taken wholly from the injected options.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.SWarehouse.ExtendEntities;

namespace GALREVAN.SWarehouse.ExtendDB;

public class WarehouseExtendDbContext : DbContext
{
    public WarehouseExtendDbContext(DbContextOptions<WarehouseExtendDbContext> options) : base(options)
    {
    }

    public DbSet<ETLReportStockQuant> ETLReportStockQuants { get; set; } = null!;
}
