/*
 * Gives each test its own folder under the temp path, created on construction and deleted with all
 * its contents on Dispose; PathOf builds paths inside it.
 */
using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A new folder for each test, deleted after it.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests from sharing a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        protected TempFolder()
        {
            Directory.CreateDirectory(folder);
        }

        protected string PathOf(string name)
        {
            return Path.Combine(folder, name);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
