/*
 * Checks the SharedRes program and its static reader/writer lock: one test runs the built program
 * and waits for its two output markers, one checks that a reader returns the latest write, and one
 * holds a read lock to show that another reader still gets in while a writer waits.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;

namespace SharedRes.Tests
{
    // One class, so the tests that share the static lock run in turn.
    public class SharedTests
    {
        [Fact]
        public void ProgramPrintsReadsAndWrites()
        {
            Process p = Process.Start(new ProcessStartInfo("dotnet", "SharedRes.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true
            });
            string output = "";
            Task reading = Task.Run(() =>
            {
                string line;
                // Reading stops once both markers have appeared, or when ReadLine returns null at
                // the end of the output.
                while (!(output.Contains("Чтение....") && output.Contains("Запись.....ok"))
                    && (line = p.StandardOutput.ReadLine()) != null)
                {
                    output += line;
                }
            });
            // The result of Wait is ignored, so a hang shows up as failed asserts below.
            reading.Wait(30000);
            // Passing true kills the whole process tree.
            p.Kill(true);
            Assert.Contains("Чтение....", output);
            Assert.Contains("Запись.....ok", output);
        }

        [Fact]
        public void ReaderGetsWhatWriterWrote()
        {
            SharedWriter w = new SharedWriter();
            w.Write("первая");
            Assert.Equal("первая", new SharedReader().Read());
            w.Write("вторая");
            Assert.Equal("вторая", new SharedReader().Read());
        }

        [Fact]
        public void ReadersShareTheLockAndWriterWaits()
        {
            Task write;
            Shared.rlock.WaitToRead();
            try
            {
                Assert.True(Task.Run(() => new SharedReader().Read()).Wait(5000));
                write = Task.Run(() => new SharedWriter().Write("после чтения"));
                // The writer must still be blocked after one second because this thread holds the
                // read lock.
                Assert.False(write.Wait(1000));
            }
            finally
            {
                // Releasing in finally keeps a failed assert from leaving the shared static lock
                // held for the other tests.
                Shared.rlock.DoneReading();
            }
            Assert.True(write.Wait(5000));
            Assert.Equal("после чтения", new SharedReader().Read());
        }
    }
}
