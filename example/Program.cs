// Example host program: one command per job, calling the parts as a host would and printing what came back.
using System;
using System.IO;
using System.Linq;
using FunctionalExtensions;
using NORBETRA.Portation;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            switch (args.FirstOrDefault())
            {
                case "store" when args.Length > 2:
                    return Store(args[1], args.Skip(2).ToArray());
                default:
                    Console.WriteLine("usage: Example.exe store <file> <id>=<value>...");
                    return 2;
            }
        }

        private static int Print(string what, Result result)
        {
            Console.WriteLine(result.IsSuccess ? $"{what}: ok" : $"{what}: failed: {result.Error}");
            return result.IsSuccess ? 0 : 1;
        }

        private static int Store(string file, string[] pairs)
        {
            var portation = new ConfigurationPortation { Version = "1.0" };
            foreach (var pair in pairs.Select(p => p.Split(new[] { '=' }, 2)))
                portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = int.Parse(pair[0]), Value = pair.ElementAtOrDefault(1) });

            var failed = 0;
            foreach (var gzip in new[] { false, true })
            {
                var path = gzip ? file + ".gz" : file + ".xml";
                failed += Print("save " + path, FileStore.Instance.XmlSerialize(portation, path, gzip));
                var loaded = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path, gzip);
                failed += Print("load " + path, loaded);
                if (loaded.IsSuccess)
                    foreach (var item in loaded.Value.ConfigurationPortationItems)
                        Console.WriteLine($"  {item.Id} = {item.Value}");
            }

            var export = file + ".csv";
            var exported = FileStore.Instance.SemiColonSeparated(portation, export);
            failed += Print("export " + export, exported);
            if (exported.IsSuccess) Console.WriteLine("  " + File.ReadAllText(export));
            return failed == 0 ? 0 : 1;
        }
    }
}
