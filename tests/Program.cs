// The test executable's entry point: xunit's own, after one warm-up.
static class Program
{
    static int Main(string[] args)
    {
        // Under Mono 6.8 the runner's exit watchdog may start the first timer while the runtime shuts
        // down, and Mono aborts; a timer started here first avoids that.
        System.Threading.Tasks.Task.Delay(1).Wait();
        return Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
    }
}
