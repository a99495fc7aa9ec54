/*
 * Exercises Cmd through a POSIX shell. RunCmd must return each command's output on one instance,
 * and must return within ten seconds after 200000 bytes go to the error stream. RunProgram must
 * get sh to run the given script, shown by the file it writes appearing within about five seconds
 * of polling.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SelvaVan;
using Xunit;

namespace TelroDex.Tests
{
    public class CmdTests
    {
        [Fact]
        public void RunCmdReturnsTheOutputOfEachCommand()
        {
            Cmd cmd = new Cmd();
            Assert.Equal("hi", cmd.RunCmd("echo hi").Trim());
            Assert.Equal("again", cmd.RunCmd("echo again").Trim());
        }

        [Fact]
        public async Task RunCmdReturnsWhenTheCommandWritesMuchToItsErrors()
        {
            Task<string> run = Task.Run(() => new Cmd().RunCmd("head -c 200000 /dev/zero >&2; echo done"));
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
            Assert.Equal("done", (await run).Trim());
        }

        [Fact]
        public void RunProgramHandsTheProgramItsInput()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            new Cmd().RunProgram("sh", "echo made > " + file);
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }
    }
}
