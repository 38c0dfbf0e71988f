/*
 * Final dialog of the install flow. The constructor takes the result, strings and logging settings
 * from the MainWindow passed in. When loaded, the dialog shows a success or failure message. When
 * it closes, it can open the Windows printer settings page. The MainWindow must already have its
 * UI arrays filled, because Loaded indexes them directly.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace DrvInst
{
    public partial class InstallComplete : Window
    {
        string[] DipTitleUI;
        /// <summary>
        /// DipTitleUI[0] is the window title. InstallCompleteUI needs at least four entries: [0]
        /// success text, [1] checkbox label, [2] button label, [3] failure text.
        /// </summary>
        string[] InstallCompleteUI;
        private bool result_inst;
        private bool restart_flg;
        private bool pnp_flg;
        private MainWindow mW;

        LogControl LogCtl;
        private bool bllog;

        public InstallComplete(MainWindow mainWindow)
        {
            InitializeComponent();
            ResizeMode = ResizeMode.NoResize;

            mW = mainWindow;
            DipTitleUI = mainWindow.DipTitleUI;
            InstallCompleteUI = mainWindow.InstallCompleteUI;

            // This is a snapshot taken at construction, so later changes to MainWindow.result_inst
            // do not reach this window.
            result_inst = mainWindow.result_inst;
            restart_flg = mainWindow.restart_flg;
            pnp_flg = mainWindow.pnp_flg;

            LogCtl = mainWindow.LogCtl;
            bllog = mainWindow.bllog;
        }

        private void InstComp_Loaded(object sender, RoutedEventArgs e)
        {
            Title = DipTitleUI[0];

            // On failure the checkbox is hidden and unchecked, so the Closing handler cannot open
            // the settings page. Hidden still keeps the checkbox's layout space.
            if (result_inst)
            {
                Label1.Content = InstallCompleteUI[0];

                CheckBox_PrinterFolder.Visibility = Visibility.Visible;
                CheckBox_PrinterFolder.Content = InstallCompleteUI[1];
                CheckBox_PrinterFolder.IsChecked = false;
            }
            else
            {
                Label1.Content = InstallCompleteUI[3];

                CheckBox_PrinterFolder.Visibility = Visibility.Hidden;
                CheckBox_PrinterFolder.Content = InstallCompleteUI[1];
                CheckBox_PrinterFolder.IsChecked = false;
            }

            Button_OK.Content = InstallCompleteUI[2];

            // Raising Topmost and then clearing it brings the dialog in front of other windows
            // once, without pinning it there.
            Topmost = true;
            Focus();
            Topmost = false;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// This handler runs both for the OK button and for the title-bar close, so either way a
        /// checked box opens the printer settings.
        /// </summary>
        private void InstComp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(CheckBox_PrinterFolder.IsChecked == true){
                try
                {
                    // The ms-settings URI is handed to the shell. Any exception is caught and only
                    // logged, so a failure here does not stop the window from closing.
                    Process.Start("ms-settings:printers");

                    if (bllog)
                    {
                        LogCtl.OutputDebugLog("InstallComplete.xaml.cs : InstComp_Closing()");
                        LogCtl.OutputDebugLog("InstallComplete.xaml.cs :   printer&scanner Success");
                    }
                }
                catch (Exception ex)
                {
                    if (bllog)
                    {
                        LogCtl.OutputDebugLog("InstallComplete.xaml.cs : InstComp_Closing()");
                        LogCtl.OutputDebugLog("InstallComplete.xaml.cs :   printer&scanner Fail");
                        LogCtl.OutputDebugLog("InstallComplete.xaml.cs :     Message" + ex.Message);
                    }
                }
            }
        }

        private void PCReboot() {
            try
            {
                System.Diagnostics.Process.Start("shutdown", "/r /f /t 0");

                if (bllog)
                {
                    LogCtl.OutputDebugLog("InstallComplete.xaml.cs : PCReboot()");
                    LogCtl.OutputDebugLog("InstallComplete.xaml.cs :   Shutdown Success");
                }
            }
            catch (Exception ex)
            {
                if (bllog)
                {
                    LogCtl.OutputDebugLog("InstallComplete.xaml.cs : PCReboot()");
                    LogCtl.OutputDebugLog("InstallComplete.xaml.cs :   Shutdown Fail");
                    LogCtl.OutputDebugLog("InstallComplete.xaml.cs :     Message : " + ex.Message);
                }
            }
        }
    }
}
