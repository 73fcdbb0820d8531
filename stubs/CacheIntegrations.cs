// Stand-in for GALREVAN.Framework's cache registration, which can't be had: an in-process memory cache.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.Framework.Cache.Integrations;

public static class CacheServiceCollectionExtensions
{
    public static IServiceCollection RegisterCacheComponents(this IServiceCollection services,
        IConfiguration configuration)
    {
        return services.AddMemoryCache();
    }
}
