/*
 * Checks how LogControl chooses and enables its log files. Each test writes a settings file whose
 * Log section names a.log and b.log, clears both logs and builds a LogControl. It then reads the
 * lines back with their timestamps stripped.
 */
using System;
using System.IO;
using System.Linq;
using DrvInst;
using Xunit;

public class LogControlTests
{
    static string Path0 = Path.Combine(XmlSettingTests.Dir, "a.log");
    static string Path1 = Path.Combine(XmlSettingTests.Dir, "b.log");

    /// <summary>
    /// The logs are deleted first so each test starts with none, and the flag text goes straight
    /// into Log0 so tests can vary it.
    /// </summary>
    static LogControl Start(string flag)
    {
        File.Delete(Path0);
        File.Delete(Path1);
        XmlSettingTests.Write("DrvInstUI.xml", "<Log><Log0>" + flag + "</Log0><Log1>30</Log1><Log2>a.log</Log2><Log3>b.log</Log3></Log>");
        return new LogControl();
    }

    // The texts of a log file, each line checked for its timestamp.
    static string[] Lines(string path)
    {
        if (!File.Exists(path))
            return new string[0];
        return File.ReadAllLines(path).Select(l =>
        {
            Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}:\d{3}:", l);
            // The matched stamp is 24 characters (10 for the date, a space, 12 for the time, and a
            // closing colon), so this keeps only the logged text.
            return l.Substring(24);
        }).ToArray();
    }

    [Fact]
    public void LinesGoToTheFirstFileThenTheSecondThenTheOlderOneAnew()
    {
        LogControl log = Start("true");

        // Each line is 26 bytes, so a file is full at its second line.
        log.OutputDebugLog("1");
        log.OutputDebugLog("2");
        log.OutputDebugLog("3");
        log.OutputDebugLog("4");
        Assert.Equal(new[] { "1", "2" }, Lines(Path0));
        Assert.Equal(new[] { "3", "4" }, Lines(Path1));

        // Backdating b.log makes it the older of two full files, so the next line restarts b.log
        // rather than a.log.
        File.SetLastWriteTime(Path1, DateTime.Now.AddHours(-1));
        log.OutputDebugLog("5");
        Assert.Equal(new[] { "1", "2" }, Lines(Path0));
        Assert.Equal(new[] { "5" }, Lines(Path1));
    }

    [Fact]
    public void OnlyTheExactTextTrueTurnsLoggingOn()
    {
        // The capitalised text leaves logging off, so neither file is created and Lines returns
        // empty for both.
        LogControl log = Start("True");

        log.OutputDebugLog("1");

        Assert.Empty(Lines(Path0));
        Assert.Empty(Lines(Path1));
    }
}
