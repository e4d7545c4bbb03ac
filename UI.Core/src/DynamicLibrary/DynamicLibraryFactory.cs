/*
 * Builds a dynamic assembly for a configuration's version and hardware version in the temp folder,
 * loads it, and then creates model and view-model objects from its exported types by class name.
 * One shared instance holds a cache of loaded assemblies keyed by file path. It also holds the
 * assembly most recently loaded or taken from that cache, which GetModel and GetViewModel both
 * read, so CreateAndLoadDynamicLibrary or Load must succeed before either of them is called.
 */
using FunctionalExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Jalterex.WPF.Base;

namespace UI.Core.DynamicLibrary
{
    //https://msdn.microsoft.com/en-us/library/hh335963.aspx
    public class DynamicLibraryFactory
    {
        //singleton
        public static DynamicLibraryFactory Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from each creating one; the
            // field is volatile so other threads see the write.
            get
            {
                if (_instance == null)
                    lock (SyncObject)
                    {
                        if (_instance == null)
                            _instance = new DynamicLibraryFactory();
                    }
                return _instance;
            }
        }

        private string GetAssemblyPath(string assemblyVersion, string hwversion)
        {
            // A new Guid makes each path unique, so repeated builds never collide in the temp
            // folder or as dictionary keys; every ':' in the formatted name becomes '_' because
            // ':' is not valid in a Windows file name.
            string dynamicLibAssemblyName = string.Format(Vars.DynamicLibraryOutputFormat, assemblyVersion, hwversion, Guid.NewGuid()).Replace(":","_");
            return Path.Combine(Path.GetTempPath(), dynamicLibAssemblyName);
        }

        #region public methods
        public Result CreateAndLoadDynamicLibrary(Config.Configuration configuration)
        {
            string dynamicLibraryPath = GetAssemblyPath(configuration.Version, configuration.HwVersion);

            // Cache lookup matches "Jalterex.Dynamic.Version.HwVersion." inside the stored path,
            // with ':' replaced the same way as in the file name, so the Guid part is ignored and
            // a key such as "1.2" does not match a path holding "11.2".
            var existingAssembly =
            _assemblies.FirstOrDefault(a => a.Key.Contains(string.Format("Jalterex.Dynamic.{0}.{1}.", configuration.Version, configuration.HwVersion).Replace(":", "_"))).Value;
            // On a cache hit the cached assembly is only made current; nothing is built or loaded
            // again.
            if (existingAssembly != default(Assembly))
            {
                _currentAssembly = existingAssembly;
                return Result.Ok();
            }

            // Load runs only if building the library succeeded; a failed build result is returned
            // as it is.
            return MvvmBuilder
                       .MvvmBuilderCore
                       .CreateBindableBaseLibrary(configuration, dynamicLibraryPath)
                       .OnSuccess(() => Load(dynamicLibraryPath));
        }

        public Result Load(string dynamicLibraryPath)
        {
            try
            {
                // The assembly is loaded by the name read from the file's manifest; any exception
                // from reading or loading it, or from adding a duplicate key, is turned into a
                // failed Result carrying its message.
                _currentAssembly = Assembly.Load(AssemblyName.GetAssemblyName(dynamicLibraryPath));
                _assemblies.Add(dynamicLibraryPath, _currentAssembly);
                return Result.Ok();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        public Result<Model> GetModel(string className)
        {
            // Matching uses the simple type name, so the first exported type with that name is
            // taken whatever its namespace.
            var type = _currentAssembly
                .GetExportedTypes()
                .FirstOrDefault(t => t.Name == className);

            if (type == default(Type))
                return Result.Fail<Model>("Class not found");

            // Uses the type's parameterless constructor; a type without one makes Activator throw
            // instead of returning a failed Result.
            dynamic obj = Activator.CreateInstance(type);
            if (obj == null)
                return Result.Fail<Model>("Can't create instance");

            return Result.Ok<Model>(obj);
        }

        public Result<ViewModel> GetViewModel(string className, object[] args)
        {
            var type = _currentAssembly
                .GetExportedTypes()
                .FirstOrDefault(t => t.Name == className);

            if (type == default(Type))
                return Result.Fail<ViewModel>("Class not found");

            // args are matched against the type's public constructors; if none fits, Activator
            // throws instead of returning a failed Result.
            dynamic obj = Activator.CreateInstance(type, args);
            if (obj == null)
                return Result.Fail<ViewModel>("Can't create instance");

            return Result.Ok<ViewModel>(obj);
        }

        #endregion

        #region private things

        /// <summary>
        /// Keyed by the full assembly file path, which includes the Guid, so lookups by version go
        /// through a substring match on the key.
        /// </summary>
        private readonly Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();


        //singleton - variables
        private static volatile DynamicLibraryFactory _instance;
        private static readonly object SyncObject = new object();
        /// <summary>
        /// Set by Load and by cache hits, and stays null until one of them succeeds.
        /// </summary>
        private Assembly _currentAssembly;
        #endregion

    }

}
