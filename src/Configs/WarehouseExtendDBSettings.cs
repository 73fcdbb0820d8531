/*
 * Gives the warehouse-extension database configuration section its own type, reusing all
 * DBSettings members.
 */
using GALREVAN.Framework.Common.Configs;

namespace GALREVAN.SWarehouse.ExtendBusiness.Configs;

public class WarehouseExtendDBSettings : DBSettings
{
    public WarehouseExtendDBSettings()
    {
    }
}
