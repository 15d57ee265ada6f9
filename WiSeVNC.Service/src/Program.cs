using System;
using System.ServiceProcess;
using System.Diagnostics;
static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static void Main(string[] args)
    {
        int ExitStatus = 0;

        try
        {
            // Applied before ServiceBase.Run, so the settings are in place when the service
            // starts.
            ContractHostManager.GetInstance().ApplyArguments(args);
            // load the service.
            ServiceBase.Run(new WindowsServiceHost());
        }
        catch
        {
            System.Diagnostics.EventLog.WriteEntry(DefaultValues.Text32(),
                string.Format(DefaultValues.Text11(), DefaultValues.Text24()));
            ExitStatus = -1;
        }
        finally
        {
            // Runs on both paths, so the exit code is always ExitStatus: 0 once Run returns, -1
            // after any exception.
            Environment.Exit(ExitStatus);
        }
    }
}
