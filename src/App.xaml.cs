/*
 * Runs startup checks before the main window appears: DrvInstUI.xml beside the executable, every
 * install file listed by XmlSetting, an OS build of at least 14393, a folder path free of "@", "%"
 * and ";", and a running print spooler. Each failed check shows a warning, calls Shutdown and
 * returns, so later checks are skipped. The last step takes a named mutex for single-instance use,
 * which Application_Exit releases. LogCtl and log are set here and later read by MainWindow.
 */
using System;
using System.ServiceProcess;
using System.Windows;
using System.Threading;
using System.IO;
using System.Runtime;

namespace DrvInst
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created in Application_Startup only after DrvInstUI.xml is found; MainWindow takes this
        /// instance and the log flag from App.Current.
        /// </summary>
        public LogControl LogCtl;
        public bool log = false;

        /// <summary>
        /// StartUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string filePath = System.Windows.Forms.Application.StartupPath;

            // Xml不在確認
            if (!File.Exists(Path.Combine(filePath, "DrvInstUI.xml")))
            {
                // The text is fixed in code here because no XmlSetting strings are loaded yet, and
                // nothing is logged since LogCtl does not exist at this point.
                System.Windows.Forms.MessageBox.Show("Could not find DrvInstUI.xml",
                    "Printer Driver Install",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                App.Current.Shutdown();
                return;
            }

            // LogControlスタートアップ
            LogCtl = new LogControl();

            // Load UIxml
            XmlSetting xml = new XmlSetting();
            // Indexes used below: errorInfo 0 to 3 are the messages for a missing file,
            // unsupported OS, bad path characters and stopped spooler; uiInfo 0 is the caption of
            // every box and uiInfo 1 the mutex name.
            String[] errorInfo = xml.getErrorMessage;
            String[] uiInfo = xml.getTitleUI;
            String[] exeInfo = xml.getInstallFile;
            String[] logInfo = xml.getLog;
            // Only the exact string "false" turns logging off; any other value, such as "False" or
            // "0", turns it on.
            if (logInfo[0] == "false")
            {
                // ログ出力しない
                log = false;
            }
            else
            {
                // ログ出力する
                log = true;
            }


            //
            // インストール対象ファイル不在確認
            //
            for (int i = 0; i < exeInfo.Length; i++)
            {
                // Stops at the first missing file; for a missing entry "a.inf", %FileName% in
                // errorInfo 0 becomes "a.inf".
                if (!File.Exists(Path.Combine(filePath, exeInfo[i])))
                {
                    System.Windows.Forms.MessageBox.Show(errorInfo[0].Replace("%FileName%", exeInfo[i]),
                        uiInfo[0],
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    App.Current.Shutdown();
                    if (log)
                        LogCtl.OutputDebugLog("App.xaml.cs : Fine not found : " + exeInfo[i]);
                    return;
                }
            }

            //
            // OSバージョンチェック
            //
            if (!IsWindows10Version1607OrGreater())
            {
                System.Windows.Forms.MessageBox.Show(errorInfo[1],
                    uiInfo[0],
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                App.Current.Shutdown();
                if (log)
                    LogCtl.OutputDebugLog("App.xaml.cs : OS not applicable");
                return;
            }

            //
            // フォルダパスに「@」「%」「;」が含まれるかチェック
            //
            if(filePath.IndexOf("@") >= 0 || filePath.IndexOf("%") >= 0 || filePath.IndexOf(";") >= 0)
            {
                // Any one of the three characters anywhere in the folder path blocks installation,
                // and the path is written to the log.
                System.Windows.Forms.MessageBox.Show(errorInfo[2],
                        uiInfo[0],
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                App.Current.Shutdown();
                if (log)
                {
                    LogCtl.OutputDebugLog("App.xaml.cs : File Path Character NG");
                    LogCtl.OutputDebugLog("App.xaml.cs :   FilePath : " + filePath);
                }
                return;
            }

            //
            // Spooler起動確認
            //
            if (!CheckSpooler())
            {
                // Only a spooler in the Running state passes; a stopped or still-starting spooler
                // shows errorInfo 3.
                System.Windows.Forms.MessageBox.Show(errorInfo[3],
                        uiInfo[0],
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                App.Current.Shutdown();
                if(log)
                    LogCtl.OutputDebugLog("App.xaml.cs : Spooler stopping");
                return;
            }

            // 二重起動防止
            mutex = new Mutex(false, uiInfo[1]);
            // A zero timeout makes this a non-blocking test: if another process already owns the
            // mutex named by uiInfo 1, this instance exits without any message.
            hasMutex = mutex.WaitOne(0, false);
            if (!hasMutex)
            {
                App.Current.Shutdown();
                return;
            }
        }


        /// <summary>
        /// Exit
        /// </summary>
        private Mutex mutex = null;
        /// <summary>
        /// Records whether WaitOne succeeded so Application_Exit releases only a mutex this process
        /// owns; mutex stays null if startup returned before the mutex step.
        /// </summary>
        private bool hasMutex = false;
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (mutex != null)
            {
                if (hasMutex)
                    mutex.ReleaseMutex();
                mutex.Close();
            }
        }


        /// <summary>
        /// イメージングドライバ適用可能かOS バージョンチェック
        /// Windows10 1607 以降のみに対応
        /// </summary>
        /// <returns></returns>
        private bool IsWindows10Version1607OrGreater()
        {
            int i;
            int buildNo = 0;

            // The major version must be 10 or higher, then the build 14393 or higher; 10.0.19045
            // passes, 10.0.10586 fails on the build, and 6.3.9600 fails on the major version
            // without the build being read.
            i = System.Environment.OSVersion.Version.Major;
            if(i >= 10)
            {
                // Windows10以降を対象
                buildNo = System.Environment.OSVersion.Version.Build;
                if(log)
                    LogCtl.OutputDebugLog("App.xaml.cs : OSBuildVersion : " + buildNo.ToString());
            }
            else
            {
                // メジャーバージョン10未満は対象外
                return false;
            }
            //１６０７未満対象外
            return (14393 <= buildNo);
        }


        /// <summary>
        /// Spooler起動確認
        /// </summary>
        /// <returns></returns>
        private bool CheckSpooler()
        {
            // The "." machine name means the local computer; the controller is disposed on both
            // return paths.
            using (ServiceController service = new ServiceController("spooler","."))
            {
                // Spooler起動中
                if (service.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
