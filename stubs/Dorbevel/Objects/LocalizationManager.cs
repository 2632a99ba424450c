// Stand-in for the maker's library (Dorbevel): localized strings from a program's resources.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Reads strings from the resources named by (base name, assembly) in the current UI culture.
    /// </summary>
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();

        /// <summary>
        /// The string of key in CultureInfo.CurrentUICulture.
        /// </summary>
        public static string GetString(string key, Pair<string, Assembly> resourceKey)
        {
            ResourceManager manager;
            string cacheKey = resourceKey.First + "," + resourceKey.Second.FullName;
            lock (_managers)
            {
                if (!_managers.TryGetValue(cacheKey, out manager))
                {
                    manager = new ResourceManager(resourceKey.First, resourceKey.Second);
                    _managers.Add(cacheKey, manager);
                }
            }
            return manager.GetString(key, CultureInfo.CurrentUICulture);
        }
    }
}
