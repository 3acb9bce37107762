using System;
using System.IO;

// The settings paths are static, so the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EPPProLib.Tests
{
    /// <summary>
    /// A temporary settings folder holding copies of the settings files shipped beside
    /// EPPProLib.dll; the library's static paths are pointed at it, never at the real Documents.
    /// </summary>
    internal sealed class SettingsFolder : IDisposable
    {
        public readonly string Path;

        public SettingsFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EPPProLibTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            string shipped = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string name in new[] { PPProDataClass.xmlFileName, HatchStyleDataClass.xmlFileName })
            {
                File.Copy(System.IO.Path.Combine(shipped, name), System.IO.Path.Combine(Path, name));
            }
            PPProDataClass.allPath = Path;
            PPProDataClass.fileAllPath = System.IO.Path.Combine(Path, PPProDataClass.xmlFileName);
            HatchStyleDataClass.allPath = Path;
            HatchStyleDataClass.fileAllPath = System.IO.Path.Combine(Path, HatchStyleDataClass.xmlFileName);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
