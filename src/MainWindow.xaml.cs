using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.ServiceProcess;

namespace DrvInst
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts as true; nothing in this class assigns it otherwise.
        /// </summary>
        public bool _restart = true;
    }
}
