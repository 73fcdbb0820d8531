/*
 * Keeps and serves a per-application stock-quantity report table. InsertDataStockQuantsReport
 * replaces the application's stored rows with the output of the ReportStockQuant stored procedure.
 * Both reads filter that table through GetAllStockQuantsReport, sort in the database, load the
 * rows and group them in memory, so they only see what the last insert stored.
 */
using Dapper;
using Microsoft.EntityFrameworkCore;
using GALREVAN.SWarehouse.ExtendBusiness.Models;
using GALREVAN.SWarehouse.ExtendDB;
using GALREVAN.SWarehouse.ExtendEntities;
using System.Data;

namespace GALREVAN.SWarehouse.ExtendBusiness.StockQuant.Report
{
    public class StockQuantReportService : IStockQuantReportService
    {
        private readonly WarehouseExtendDbContext _dbContext;

        public StockQuantReportService(WarehouseExtendDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Grouping runs in memory after ToListAsync. The key includes name and code, so one
        /// ObjectId with two different names forms two groups. Example: rows (A,'Bolt'),
        /// (A,'Bolt'), (B,'Nut') give two groups, and A holds two details.
        /// </summary>
        public virtual async Task<IEnumerable<StockQuantReportByObjectResponseModel>> GetAllStockQuantsReportByObject(Guid applicationId)
        {
            return (await GetAllStockQuantsReport(applicationId).OrderBy(x => x.ObjectId).ToListAsync())
                .GroupBy(x =>
                new
                {
                    x.ObjectId,
                    x.ObjectName,
                    x.ObjectCode
                }).Select(x => new StockQuantReportByObjectResponseModel
                {
                    ObjectId = x.Key.ObjectId,
                    ObjectCode = x.Key.ObjectCode,
                    ObjectName = x.Key.ObjectName,
                    Details = x.ToList()
                });
        }

        /// <summary>
        /// Uses the same pattern keyed on location id and name. With no stored rows the result is
        /// empty, not null.
        /// </summary>
        public virtual async Task<IEnumerable<StockQuantReportByLocationResponseModel>> GetAllStockQuantsReportByLocation(Guid applicationId)
        {
            return (await GetAllStockQuantsReport(applicationId).OrderBy(x => x.LocationId).ToListAsync())
                .GroupBy(x =>
                new
                {
                    x.LocationId,
                    x.LocationName
                }).Select(x => new StockQuantReportByLocationResponseModel
                {
                    LocationId = x.Key.LocationId,
                    LocationName = x.Key.LocationName,
                    Details = x.ToList()
                });
        }

        public virtual async Task InsertDataStockQuantsReport(Guid applicationId)
        {
            // Dapper runs the procedure on the context's connection with ApplicationId as its
            // parameter. It maps each result column onto an ETLReportStockQuant property by name.
            IEnumerable<ETLReportStockQuant> etlReportStockQuants = await _dbContext.Database.GetDbConnection()
                                                                    .QueryAsync<ETLReportStockQuant>("ReportStockQuant",
                                                                    new { ApplicationId = applicationId },
                                                                    commandType: CommandType.StoredProcedure);

            var historyData = _dbContext.ETLReportStockQuants
                .Where(x => x.ApplicationId == applicationId);
            // The remove and the add are only tracked here. SaveChangesAsync then deletes the old
            // rows and inserts the new ones in one save.
            _dbContext.ETLReportStockQuants.RemoveRange(historyData);
            _dbContext.ETLReportStockQuants.AddRange(etlReportStockQuants);

            await _dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Returns an unexecuted query so callers can add ordering before it reaches the database.
        /// </summary>
        protected IQueryable<ETLReportStockQuant> GetAllStockQuantsReport(Guid applicationId)
        {
            return _dbContext.ETLReportStockQuants
                .Where(x => x.ApplicationId == applicationId);
        }
    }
}
