using System;
using System.Data;
using System.IO;
using Informant.Viewer.Examples;
using Informant.Viewer.Volume;

namespace Informant.Viewer.Tests
{
    /// <summary>
    /// Fresh volume files in the temporary folder, made through DataBase.CreateVolume.
    /// </summary>
    static class TestVolume
    {
        public static string NewFile()
        {
            return Path.Combine(Path.GetTempPath(), "informant-" + Guid.NewGuid().ToString("N") + ".vol");
        }

        /// <summary>
        /// The README's sample volume.
        /// </summary>
        public static DataBase Sample()
        {
            string file = NewFile();
            SampleVolume.Write(file);
            return DataBase.CreateInstance(file);
        }
    }
}
