// Stand-in for GALREVAN.Framework's DBSettings, which can't be had: the settings base class with its connection string.
namespace GALREVAN.Framework.Common.Configs;

public class DBSettings
{
    public string ConnectionString { get; set; } = null!;
}
