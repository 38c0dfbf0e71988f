/*
 * Checks how XmlSetting reads DrvInstUI.xml and DrvInstSetup.xml from the executable's folder.
 * Each test writes these files through Write or copies the shipped ones, then builds a new
 * XmlSetting and inspects its arrays. The files are shared on disk, so each test overwrites or
 * deletes them before reading, and the assembly attribute stops the tests running at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using DrvInst;
using Xunit;

// The tests share the executable's folder, where XmlSetting and LogControl read their files.
[assembly: Xunit.v3.Parallelization(Mode = Xunit.Sdk.ParallelMode.None)]

public class XmlSettingTests
{
    internal static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

    internal static void Write(string name, string body)
    {
        // Every settings file gets the same declaration and Root element, so callers pass only the
        // inner sections.
        File.WriteAllText(Path.Combine(Dir, name), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root>" + body + "</Root>");
    }

    [Fact]
    public void ShippedSettingsHoldEveryIndexTheCodeReads()
    {
        File.Copy(Path.Combine(Dir, "shipped", "DrvInstUI.xml"), Path.Combine(Dir, "DrvInstUI.xml"), true);
        File.Copy(Path.Combine(Dir, "shipped", "DrvInstSetup.xml"), Path.Combine(Dir, "DrvInstSetup.xml"), true);

        XmlSetting xml = new XmlSetting();

        Assert.Equal(2, xml.getTitleUI.Length);
        Assert.Equal(3, xml.getMainUI.Length);
        Assert.Equal(3, xml.getWinodwsSecurityUI.Length);
        Assert.Equal(2, xml.getInstallingUI.Length);
        Assert.Equal(4, xml.getInstallCompleteUI.Length);
        Assert.Equal(4, xml.getErrorMessage.Length);
        Assert.Contains("%FileName%", xml.getErrorMessage[0]);
        Assert.Equal(4, xml.getLog.Length);
        // This throws, and so fails the test, unless the second log value is a whole number.
        long.Parse(xml.getLog[1]);
        // The first printer's USB driver file must be among the files to install.
        Assert.Contains(xml.getWinInstSettingInfo[0].USBInf, xml.getInstallFile);

        // The dialogs load the named images from the assembly's resources.
        using (Stream s = typeof(XmlSetting).Assembly.GetManifestResourceStream("DrvInst.g.resources"))
        {
            string[] keys = new ResourceReader(s).Cast<System.Collections.DictionaryEntry>().Select(d => (string)d.Key).ToArray();
            // Image names from the settings are lower-cased to match resource keys stored under
            // resources/.
            Assert.Contains("resources/" + xml.getWinodwsSecurityUI[2].ToLowerInvariant(), keys);
            Assert.Contains("resources/" + xml.getInstallingUI[1].ToLowerInvariant(), keys);
        }
    }

    [Fact]
    public void TablesAreReadInOrderUpToAGapAndRestartAtARepeatedTag()
    {
        Write("DrvInstUI.xml",
            "<DipTitle><DipTitle0>old0</DipTitle0><DipTitle1>old1</DipTitle1></DipTitle>" +
            "<MainUI><MainUI0>m0</MainUI0><MainUI1>m1</MainUI1><MainUI3>m3</MainUI3></MainUI>" +
            "<DipTitle><DipTitle0>new0</DipTitle0></DipTitle>");

        XmlSetting xml = new XmlSetting();

        // MainUI3 is dropped because no MainUI2 comes before it, and the second DipTitle section
        // replaces the first rather than adding to it.
        Assert.Equal(new[] { "m0", "m1" }, xml.getMainUI);
        Assert.Equal(new[] { "new0" }, xml.getTitleUI);
    }

    [Fact]
    public void PrinterEntriesAreReadInOrderWithTheirFields()
    {
        Write("DrvInstSetup.xml",
            "<Printer0><PrinterName>P0</PrinterName><PnP>true</PnP><VID>04B8</VID><PID>0E28</PID><USBInf>usb.inf</USBInf>" +
            "<LANInf>lan.inf</LANInf><DriverName>D0</DriverName><LanguageSelect>true</LanguageSelect><English>true</English></Printer0>" +
            "<Printer1><PrinterName>P1</PrinterName><PnP>True</PnP><LanguageSelect>yes</LanguageSelect></Printer1>");

        WinInstSettingInfomation[] info = new XmlSetting().getWinInstSettingInfo;

        Assert.Equal(2, info.Length);
        Assert.Equal(new[] { "P0", "04B8", "0E28", "usb.inf", "lan.inf", "D0", "true" },
            new[] { info[0].PrinterName, info[0].VID, info[0].PID, info[0].USBInf, info[0].LANInf, info[0].DriverName, info[0].English });
        Assert.True(info[0].PnP && info[0].LanguageSelect);
        // A missing language field reads as the text false. PnP and LanguageSelect accept only the
        // exact text true, so True and yes give false.
        Assert.Equal("false", info[0].Japanese);
        Assert.Equal("P1", info[1].PrinterName);
        Assert.False(info[1].PnP || info[1].LanguageSelect);
    }

    [Fact]
    public void MissingFilesGiveNull()
    {
        File.Delete(Path.Combine(Dir, "DrvInstUI.xml"));
        File.Delete(Path.Combine(Dir, "DrvInstSetup.xml"));

        XmlSetting xml = new XmlSetting();

        // With neither file present, the arrays stay null rather than empty.
        Assert.Null(xml.getTitleUI);
        Assert.Null(xml.getWinInstSettingInfo);
    }
}
