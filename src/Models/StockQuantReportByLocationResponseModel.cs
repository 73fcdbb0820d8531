/*
 * Holds the stock report rows that share one location id and name, built by the location-grouped
 * report read.
 */
using GALREVAN.SWarehouse.ExtendEntities;

namespace GALREVAN.SWarehouse.ExtendBusiness.Models;

public class StockQuantReportByLocationResponseModel
{
    public Guid LocationId { get; set; }
    public string LocationName { get; set; } = null!;
    public List<ETLReportStockQuant> Details { get; set; } = null!;
}
