/*
 * Shows the start screen of the driver installer and drives the install sequence from its buttons.
 * The constructor takes the logger and log flag from App and loads the screen strings and file
 * list from XmlSetting. Button_Install_Click opens WinSecurity, Installing and InstallComplete in
 * turn, passing this window so they can use its public strings and flags, and runs DriverInstall
 * off the UI thread. DriverInstall calls pnputil for each listed file and sets restart_flg, while
 * result_inst holds its overall outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace DrvInst
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public bool _restart = true;

        public string[] DipTitleUI;
        public string[] WinSecurityUI;
        public string[] InstallingUI;
        public string[] InstallCompleteUI;
        string[] MainUI;
        string[] InstallFile;

        public LogControl LogCtl;
        public bool bllog;

        /// <summary>
        /// Set by the install; read by InstallComplete.
        /// </summary>
        public bool result_inst = false;
        /// <summary>
        /// Becomes true when any pnputil run reports 3010 and is never reset here, so one such file
        /// is enough.
        /// </summary>
        public bool restart_flg = false;
        /// <summary>
        /// True when at least one WinInstSettingInfomation entry has PnP set; stays false when
        /// getWinInstSettingInfo is null or empty.
        /// </summary>
        public bool pnp_flg = false;

        /// <summary>
        /// 各画面のUI文字列とログ設定を読み込む
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // App.Application_Startup で準備したログ
            App app = (App)System.Windows.Application.Current;
            LogCtl = app.LogCtl;
            bllog = app.log;

            // Load UIxml
            XmlSetting xml = new XmlSetting();
            DipTitleUI = xml.getTitleUI;
            MainUI = xml.getMainUI;
            WinSecurityUI = xml.getWinodwsSecurityUI;
            InstallingUI = xml.getInstallingUI;
            InstallCompleteUI = xml.getInstallCompleteUI;
            InstallFile = xml.getInstallFile;

            // PnP 設定のプリンタがあるか (DrvInstSetup.xml 不在時は null)
            if (xml.getWinInstSettingInfo != null)
            {
                foreach (WinInstSettingInfomation info in xml.getWinInstSettingInfo)
                {
                    if (info.PnP)
                        pnp_flg = true;
                }
            }
        }

        /// <summary>
        /// Loaded
        /// </summary>
        private void MainDisp_Loaded(object sender, RoutedEventArgs e)
        {
            MainDisp.Title = DipTitleUI[0];
            TextBlock1.Text = MainUI[0];
            Button_Install.Content = MainUI[1];
            Button_Cancel.Content = MainUI[2];
        }

        /// <summary>
        /// Install ボタン: WinSecurity → Installing → InstallComplete の順に表示し、終了する
        /// </summary>
        private async void Button_Install_Click(object sender, RoutedEventArgs e)
        {
            if (bllog) LogCtl.OutputDebugLog("MainWindow.xaml.cs : Button_Install_Click()");

            WinSecurity winSecurity = new WinSecurity(this);
            winSecurity.ShowDialog();
            // Nothing is installed unless the security dialog set ok; otherwise this window stays
            // open and enabled.
            if (!winSecurity.ok)
                return;

            // インストール中は本画面を操作させない
            IsEnabled = false;
            Installing installing = new Installing(this);
            installing.Show();
            // UIスレッドを空けてアニメーションを動かす
            result_inst = await Task.Run(() => DriverInstall());
            installing.Close();

            InstallComplete installComplete = new InstallComplete(this);
            installComplete.ShowDialog();
            // The main window closes after the completion dialog whatever result_inst is, so a
            // failed install cannot be retried from here.
            Close();
        }

        /// <summary>
        /// Cancel ボタン: インストールせずに終了
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// InstallFile の各INFを pnputil でインストール
        /// 0 は成功、3010 は再起動が必要な成功、それ以外は失敗
        /// </summary>
        private bool DriverInstall()
        {
            string filePath = System.Windows.Forms.Application.StartupPath;
            if (bllog) LogCtl.OutputDebugLog("MainWindow.xaml.cs : DriverInstall()");

            try
            {
                foreach (string inf in InstallFile)
                {
                    // The full path is quoted so a folder containing spaces reaches pnputil as one
                    // argument.
                    ProcessStartInfo psi = new ProcessStartInfo("pnputil", "/add-driver \"" + Path.Combine(filePath, inf) + "\" /install");
                    psi.UseShellExecute = false;
                    psi.CreateNoWindow = true;

                    using (Process p = Process.Start(psi))
                    {
                        p.WaitForExit();

                        if (bllog) LogCtl.OutputDebugLog("MainWindow.xaml.cs :   " + inf + " : ExitCode " + p.ExitCode.ToString());

                        // Exit codes 0 then 3010 give true with restart_flg set; 0 then 5 returns
                        // false at once and any later files are not attempted.
                        if (p.ExitCode == 3010)
                            restart_flg = true;
                        else if (p.ExitCode != 0)
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for example when pnputil cannot be started; the install then counts as
                // failed.
                if (bllog)
                {
                    LogCtl.OutputDebugLog("MainWindow.xaml.cs :   Install Fail");
                    LogCtl.OutputDebugLog("MainWindow.xaml.cs :     Message : " + ex.Message);
                }
                return false;
            }
            // An empty InstallFile list also reaches here and counts as success.
            return true;
        }
    }
}
