// Stand-in for WPFLocalizeExtension's LocExtension.GetLocalizedValue: looks "<assembly>:<dictionary>:<key>"
// up in that loaded assembly's "<dictionary>" resources for the culture given, else the current UI culture.
using System;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace WPFLocalizeExtension.Extensions
{
    public class LocExtension
    {
        /// <summary>
        /// The target is ignored in this stub; WPFLocalizeExtension uses it to resolve the resource
        /// provider.
        /// </summary>
        public static T GetLocalizedValue<T>(string key, CultureInfo culture, object target)
        {
            var parts = key.Split(':');
            if (parts.Length != 3) return default(T);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            var resourceName = assembly?.GetManifestResourceNames()
                .FirstOrDefault(name => name.EndsWith("." + parts[1] + ".resources", StringComparison.Ordinal));
            if (resourceName == null) return default(T);
            try
            {
                var value = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly)
                    .GetObject(parts[2], culture ?? CultureInfo.CurrentUICulture);
                return value is T found ? found : default(T);
            }
            catch (MissingManifestResourceException)
            {
                return default(T);
            }
        }
    }
}
