using System;
using System.IO;
using TelraDor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelraDor.Tests
{
    /// <summary>
    /// A new empty folder under the temporary folder, removed on Dispose. It sets
    /// CDataAccess.StartupPath to the folder of the test assembly, which holds the reference database.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            CDataAccess.StartupPath = AppDomain.CurrentDomain.BaseDirectory;
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrador-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public CDataAccess CreateCompanyFile(string Name = "Company.db5")
        {
            CDataAccess Access = CDataAccess.CreateDefaultDBAccessObject(Path, Name);
            Assert.NotNull(Access);
            return Access;
        }

        /// <summary>
        /// Disposes the company file and opens the file of that name in this folder again.
        /// </summary>
        public CDataAccess Reopen(CDataAccess Access, string Name = "Company.db5")
        {
            Access.Dispose();
            CDataAccess Reopened = CDataAccess.CreateDBAccessObject(Path, Name, true);
            Assert.NotNull(Reopened);
            return Reopened;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
