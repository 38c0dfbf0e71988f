/*
 * Notice dialog whose text, image and button label come from MainWindow.WinSecurityUI. The ok
 * field becomes true only when the OK button closes the dialog; closing it any other way leaves ok
 * false.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DrvInst
{
    public partial class WinSecurity : Window
    {
        string[] DipTitleUI;
        string[] WinSecurityUI;
        public bool ok = false;

        public WinSecurity(MainWindow mainWindow)
        {
            InitializeComponent();
            ResizeMode = ResizeMode.NoResize;

            DipTitleUI = mainWindow.DipTitleUI;
            WinSecurityUI = mainWindow.WinSecurityUI;

            var image = new BitmapImage();

            image.BeginInit();
            // WinSecurityUI needs three entries: [0] message, [1] button label, [2] image file
            // under /Resources/.
            image.UriSource = new Uri("/Resources/" + WinSecurityUI[2], UriKind.Relative);
            image.EndInit();

            Image_WinSecrity.Source = image;

        }

        private void WindowsSecurity_Loaded(object sender, RoutedEventArgs e)
        {
            WindowsSecurity.Title = DipTitleUI[0];
            Label1.Content = WinSecurityUI[0];
            Button_OK.Content = WinSecurityUI[1];

            // Briefly setting Topmost pulls the dialog to the front without keeping it above other
            // windows.
            Topmost = true;
            Focus();
            Topmost = false;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            ok = true;
            Close();
        }
    }
}
