namespace GALREVAN.SWarehouse.ExtendEntities;

/// <summary>
/// This is one snapshot row: the quantity of an object at a location, for an application.
/// </summary>
public class ETLReportStockQuant
{
    public Guid Id { get; set; }
    public Guid ApplicationId { get; set; }
    public string ObjectId { get; set; } = null!;
    public string ObjectName { get; set; } = null!;
    public string ObjectCode { get; set; } = null!;
    public Guid LocationId { get; set; }
    public string LocationName { get; set; } = null!;
    public decimal Quantity { get; set; }
}
