/*
 * Code-behind for the LightTest window; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ModbusRTU
{
    /// <summary>
    /// LightTest.xaml 的交互逻辑
    /// </summary>
    public partial class LightTest : Window
    {
        public LightTest()
        {
            InitializeComponent();
        }
    }
}
