/*
 * Resolves design-time names: a name starting with @ is looked up, without the @, in the first
 * embedded resource set whose name ends in .Properties.Resources.resources; other names pass
 * through unchanged.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 设计时名称的本地化：以“@”开头的名称是程序集Properties.Resources中的资源键，其余名称原样返回。
    /// </summary>
    public static class DesignResourceHelper
    {
        private const string ResourcesSuffix = ".Properties.Resources.resources";

        /// <summary>
        /// Returns null when the assembly has no Properties.Resources or no string under the key.
        /// </summary>
        public static string GetString(Assembly assembly, string name)
        {
            if (string.IsNullOrEmpty(name) || !name.StartsWith("@"))
            {
                return name;
            }
            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(ResourcesSuffix));
            if (resourceName == null)
            {
                return null;
            }
            // Drops the .resources extension to get the ResourceManager base name, e.g.
            // X.Properties.Resources.resources becomes X.Properties.Resources.
            string baseName = resourceName.Substring(0, resourceName.Length - ".resources".Length);
            return new ResourceManager(baseName, assembly).GetString(name.Substring(1));
        }
    }
}
