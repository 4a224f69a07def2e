using System;
using System.IO;

namespace Logger.Tests
{
    /// <summary>A temporary folder removed at the end of a test.</summary>
    sealed class TestDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "logger-tests-" + Guid.NewGuid().ToString("N"));
        public TestDir() { Directory.CreateDirectory(Path); }
        public void Dispose() { try { Directory.Delete(Path, true); } catch { } }
    }
}
