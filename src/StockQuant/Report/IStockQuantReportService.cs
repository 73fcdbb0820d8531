/*
 * Contract for a per-application stock-quantity report: one call refreshes the stored snapshot,
 * and two reads return that snapshot grouped by object or by location.
 */
using GALREVAN.SWarehouse.ExtendBusiness.Models;

namespace GALREVAN.SWarehouse.ExtendBusiness.StockQuant.Report
{
    public interface IStockQuantReportService
    {
        Task<IEnumerable<StockQuantReportByObjectResponseModel>> GetAllStockQuantsReportByObject(Guid applicationId);
        Task<IEnumerable<StockQuantReportByLocationResponseModel>> GetAllStockQuantsReportByLocation(Guid applicationId);
        Task InsertDataStockQuantsReport(Guid applicationId);
    }
}
