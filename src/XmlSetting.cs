/*
 * Loads the installer configuration from two XML files in the executable's directory.
 * DrvInstUI.xml supplies the string arrays for titles, screens, messages and log settings.
 * DrvInstSetup.xml supplies one WinInstSettingInfomation per printer. Everything is read once in
 * the constructor and the properties only return the stored arrays, so each new XmlSetting reads
 * the files from disk again. A missing file makes the matching results null rather than throwing.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Xml;

namespace DrvInst
{
    public class XmlSetting
    {
        string[] _Title;
        string[] _Main;
        string[] _Language;
        string[] _WinSec;
        string[] _Installing;
        string[] _InstComp;
        string[] _InstFile;
        string[] _Information;
        string[] _Error;
        string[] _Log;
        WinInstSettingInfomation[] _wininstsettinginfo;

        /// <summary>
        /// Each UIStRead call opens and scans the whole UI file again, once per section tag.
        /// </summary>
        public XmlSetting()
        {
            _Title = UIStRead("DipTitle");
            _Main = UIStRead("MainUI");
            _Language = UIStRead("LanguageUI");
            _WinSec = UIStRead("WinSecurityUI");
            _Installing = UIStRead("InstallingUI");
            _InstComp = UIStRead("InstallCompleteUI");
            _InstFile = UIStRead("InstallFile");
            _Information = UIStRead("InfoMessage");
            _Error = UIStRead("ErrMessage");
            _Log = UIStRead("Log");

            _wininstsettinginfo = getWinInstSettingXML();
        }


        /// <summary>
        /// The getters return the stored arrays themselves, so a caller that changes an element
        /// changes it for every other reader of this instance.
        /// </summary>
        public string[] getTitleUI
        {
            get { return _Title; }
        }

        public string[] getMainUI
        {
            get { return _Main; }
        }

        public string[] getLanguageUI {
            get { return _Language; }
        }

        public string[] getWinodwsSecurityUI {
            get { return _WinSec; }
        }

        public string[] getInstallingUI {
            get { return _Installing; }
        }

        public string[] getInstallCompleteUI {
            get { return _InstComp; }
        }

        public string[] getInstallFile {
            get { return _InstFile; }
        }

        public string[] getInformationMessage {
            get { return _Information; }
        }

        public string[] getErrorMessage {
            get { return _Error; }
        }

        public string[] getLog {
            get { return _Log; }
        }

        // ドライバーインストール設定情報クラスのフィールド値を返します。
        public WinInstSettingInfomation[] getWinInstSettingInfo
        {
            get { return _wininstsettinginfo; }
        }

        /// <summary>
        /// Collects the text of elements named TagName0, TagName1, and so on, in strict sequence.
        /// An element named exactly TagName empties the list and restarts the count, so if the
        /// section appears twice, the last one wins.
        /// </summary>
        private string[] UIStRead(string TagName)
        {
            ArrayList array = new ArrayList();
            int i = 0;

            // The path is built from the running process's main module, so the file is looked up
            // next to the executable, not in the working directory.
            string FilePath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "DrvInstUI.xml");

            // A missing file yields null, whereas a file that exists but lacks the section yields
            // an empty array.
            if (!File.Exists(FilePath))
            {
                return null;
            }

            //  XMLファイルよりTagNameのデータを探し、arrayに格納する
            XmlTextReader XmlTextRead = new XmlTextReader(FilePath);
            // With no resolver set, external DTDs and entity references are not fetched while
            // reading.
            XmlTextRead.XmlResolver = null;
            while (XmlTextRead.Read())
            {
                if (XmlTextRead.NodeType == XmlNodeType.Element)
                {
                    if (XmlTextRead.LocalName.Equals(TagName))
                    {
                        array = new ArrayList();
                        i = 0;
                    }
                    else if (XmlTextRead.LocalName.Equals(TagName + i.ToString()))
                    {
                        // ReadString returns the element's text content, and an empty element
                        // gives an empty string.
                        string s = XmlTextRead.ReadString();
                        array.Add(s);
                        i++;
                    }
                }
            }
            XmlTextRead.Close();

            return (string[])array.ToArray(typeof(string));
        }

        /// <summary>
        /// Builds one record per Printer0, Printer1, and so on, again in strict sequence. Each
        /// recognised child element is assigned by name to the current record.
        /// </summary>
        private WinInstSettingInfomation[] getWinInstSettingXML()
        {
            ArrayList array = new ArrayList();
            // This initial object absorbs any settings that appear before Printer0, and it is
            // never added to the result.
            WinInstSettingInfomation wisinfo = new WinInstSettingInfomation();
            int i = 0;

            string FilePath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "DrvInstSetup.xml");

            if (!File.Exists(FilePath))
            {
                return null;
            }

            XmlTextReader XmlTextRead = new XmlTextReader(FilePath);
            XmlTextRead.XmlResolver = null;
            // printer_flg marks a record that has been started but not yet added to the list.
            bool printer_flg = false;

            while (XmlTextRead.Read())
            {
                if (XmlTextRead.NodeType == XmlNodeType.Element)
                {
                    // This test comes first, so a PrinterN element in sequence always starts a new
                    // record. A Printer element out of sequence, such as Printer2 after Printer0,
                    // is not recognised, and its children overwrite fields of the current record.
                    if (XmlTextRead.LocalName.Equals("Printer" + i.ToString()))
                    {
                        wisinfo = new WinInstSettingInfomation();
                        printer_flg = true;
                        i++;
                    }
                    else if (XmlTextRead.LocalName.Equals("PrinterName"))
                    {
                        wisinfo.PrinterName = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("PnP"))
                    {
                        // Only the exact text "true" counts; "True" or "1" gives false.
                        if (XmlTextRead.ReadString() == "true")
                        {
                            wisinfo.PnP = true;
                        }
                        else
                        {
                            wisinfo.PnP = false;
                        }
                    }
                    else if (XmlTextRead.LocalName.Equals("VID"))
                    {
                        wisinfo.VID = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("PID"))
                    {
                        wisinfo.PID = XmlTextRead.ReadString();

                    }
                    else if (XmlTextRead.LocalName.Equals("USBInf"))
                    {
                        wisinfo.USBInf = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("LANInf"))
                    {
                        wisinfo.LANInf = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("LPTInf"))
                    {
                        wisinfo.LPTInf = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("COMInf"))
                    {
                        wisinfo.COMInf = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("PortMonitorName"))
                    {
                        wisinfo.PortMonitorName = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("DriverName"))
                    {
                        wisinfo.DriverName = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("COMDefault"))
                    {
                        wisinfo.COMDefault = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("LanguageSelect"))
                    {
                        if (XmlTextRead.ReadString() == "true")
                        {
                            wisinfo.LanguageSelect = true;
                        }
                        else
                        {
                            wisinfo.LanguageSelect = false;
                        }
                    }
                    else if (XmlTextRead.LocalName.Equals("Japanese"))
                    {
                        wisinfo.Japanese = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("English"))
                    {
                        wisinfo.English = XmlTextRead.ReadString();
                    }
                    else if(XmlTextRead.LocalName.Equals("French"))
                    {
                        wisinfo.French = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("German"))
                    {
                        wisinfo.German = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Italian"))
                    {
                        wisinfo.Italian = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Spanish"))
                    {
                        wisinfo.Spanish = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Bulgarian"))
                    {
                        wisinfo.Bulgarian = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Croatian"))
                    {
                        wisinfo.Croatian = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Czech"))
                    {
                        wisinfo.Czech = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Polish"))
                    {
                        wisinfo.Polish = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Russian"))
                    {
                        wisinfo.Russian = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Serbian"))
                    {
                        wisinfo.Serbian = XmlTextRead.ReadString();
                    }
                    else if (XmlTextRead.LocalName.Equals("Slovenian"))
                    {
                        wisinfo.Slovenian = XmlTextRead.ReadString();
                    }
                }
                else if (XmlTextRead.NodeType == XmlNodeType.EndElement)
                {
                    // The record is added at the first end tag the loop meets after its PrinterN
                    // element opens. The list holds a reference to the same object, so fields read
                    // after that point still land in it until the next PrinterN creates a new
                    // record.
                    if (printer_flg)
                    {
                        array.Add(wisinfo);   // 配列arrayに代入する
                        printer_flg = false;
                    }
                }
            }
            XmlTextRead.Close();

            // A file with no Printer0 element gives an empty array, while a missing file gives
            // null.
            return (WinInstSettingInfomation[])array.ToArray(typeof(WinInstSettingInfomation));   // キャストして返す
        }
    }
}
