/*
 * Holds the stock report rows that share one object id, name and code, built by the object-grouped
 * report read.
 */
using GALREVAN.SWarehouse.ExtendEntities;

namespace GALREVAN.SWarehouse.ExtendBusiness.Models;

public class StockQuantReportByObjectResponseModel
{
    public string ObjectId { get; set; } = null!;
    public string ObjectName { get; set; } = null!;
    public string ObjectCode { get; set; } = null!;
    public List<ETLReportStockQuant> Details { get; set; } = null!;
}
