using System;
using System.Globalization;
using System.IO;

/// <summary>
/// The tool's own error log: a text file in the temp folder, one entry per error. The workers
/// write to it, so entries are written one at a time.
/// </summary>
sealed class AppLog
{
    private static readonly AppLog instance = new AppLog();
    private readonly object sync = new object();
    private readonly string fileName = Path.Combine(Path.GetTempPath(), "DaldaLia.SupportTool.log");

    private AppLog()
    {
    }//end constructor

    public static AppLog Instance
    {
        get { return instance; }
    }//end property Instance

    public void Error(Exception e)
    {
        lock (sync)
            File.AppendAllText(fileName, DateTime.Now.ToString("o", CultureInfo.InvariantCulture) + " " + e + Environment.NewLine);
    }//end Error
}//end class AppLog
