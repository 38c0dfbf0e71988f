/*
 * Progress window shown during installation. Once its native handle exists, it removes the
 * title-bar close button. It then shows a text and an image named in MainWindow.InstallingUI.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DrvInst
{
    public partial class Installing : Window
    {
        #region Win32 API

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x00080000;

        #endregion

        string[] InstallingUI;
        string[] DipTitleUI;

        /// <summary>
        /// OnSourceInitialized is the first point where the HWND exists. Clearing WS_SYSMENU from
        /// the GWL_STYLE bits removes the system menu and, with it, the close button.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Windowのハンドルを取得
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // ウィンドウのスタイルを取得
            int windowStyle = GetWindowLong(hwnd, GWL_STYLE);

            // ウィンドウのスタイルから WS_SYSMENU を除外し
            // ×ボタンを無効化する
            windowStyle &= ~WS_SYSMENU;

            // ウィンドウスタイルを変更を反映する
            SetWindowLong(hwnd, GWL_STYLE, windowStyle);
        }

        public Installing(MainWindow mainWindow)
        {
            InitializeComponent();

            DipTitleUI = mainWindow.DipTitleUI;
            InstallingUI = mainWindow.InstallingUI;

            // InstallingUI[0] is the message text and InstallingUI[1] names an image file under
            // /Resources/, read through the application's resource stream.
            Bitmap bmp = new Bitmap(Application.GetResourceStream(new Uri("/Resources/" + InstallingUI[1], UriKind.Relative)).Stream);

            this.uxProgress.Image = bmp;

            InstallingDisp.Title = DipTitleUI[0];
            TextBlock1.Text = InstallingUI[0];

            Topmost = true;
            Focus();
            Topmost = false;
        }
    }
}
