using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace FTPUpdater
{
    #region internal static class LoadResoureDll
    /// <summary>
    /// Loads the DLLs embedded in the program, so that it runs without them beside it.
    /// </summary>
    internal static class LoadResoureDll
    {
        #region public static void RegistDLL(string iPattern)
        /// <summary>
        /// Registers an AssemblyResolve handler that loads a requested assembly from the embedded
        /// resources whose names match iPattern, where '*' stands for any run of characters.
        /// </summary>
        public static void RegistDLL(string iPattern)
        {
            Assembly tmpAssembly = Assembly.GetExecutingAssembly();
            Regex tmpRegex = new Regex("^" + Regex.Escape(iPattern).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);

            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string tmpName = new AssemblyName(args.Name).Name + ".dll";

                foreach (string tmpResName in tmpAssembly.GetManifestResourceNames())
                {
                    if (!tmpRegex.IsMatch(tmpResName) || !tmpResName.EndsWith(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    using (Stream tmpStream = tmpAssembly.GetManifestResourceStream(tmpResName))
                    using (MemoryStream tmpMemory = new MemoryStream())
                    {
                        tmpStream.CopyTo(tmpMemory);
                        return Assembly.Load(tmpMemory.ToArray());
                    }
                }

                return null;
            };
        }
        #endregion
    }
    #endregion
}
