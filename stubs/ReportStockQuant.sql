-- Stand-in for the warehouse database, which this library does not own: its stock quants and the
-- procedure ReportStockQuant, as a PostgreSQL function returning an application's quantities per object and
-- location, in location order.
CREATE TABLE "StockQuants" (
    "ApplicationId" uuid,
    "ObjectId" text,
    "ObjectName" text,
    "ObjectCode" text,
    "LocationId" uuid,
    "LocationName" text,
    "Quantity" numeric
);

CREATE FUNCTION ReportStockQuant("ApplicationId" uuid)
RETURNS TABLE ("ApplicationId" uuid, "ObjectId" text, "ObjectName" text, "ObjectCode" text,
               "LocationId" uuid, "LocationName" text, "Quantity" numeric)
LANGUAGE sql AS $$
    SELECT q."ApplicationId", q."ObjectId", q."ObjectName", q."ObjectCode", q."LocationId", q."LocationName",
           SUM(q."Quantity")
    FROM "StockQuants" q
    WHERE q."ApplicationId" = $1
    GROUP BY q."ApplicationId", q."ObjectId", q."ObjectName", q."ObjectCode", q."LocationId", q."LocationName"
    ORDER BY q."LocationName"
$$;
