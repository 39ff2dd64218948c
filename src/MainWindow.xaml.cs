/*
 * Binds the register table to the data grid and starts a one-second DispatcherTimer whose ticks
 * run on the UI thread. Each tick samples the Value of the first row marked IsSelect into that
 * row's point history and redraws the curve on the canvas over a 60-second window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ModbusRTU
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //寄存器表
        private ObservableCollection<DataInfo> dataInfos = new ObservableCollection<DataInfo>();
        //当前绘制的行及其波形
        private DataInfo selectRow;
        /// <summary>
        /// Point history for selectRow; it is replaced rather than cleared when a different row
        /// becomes selected.
        /// </summary>
        private GriphMode griph;
        private DispatcherTimer timer = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();
            dataGrid.ItemsSource = dataInfos;
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        //每秒采样选中行的Value，绘制最近60秒的波形
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Only the first selected row is plotted. With none selected the tick does nothing, so
            // reselecting the same row continues its old history.
            DataInfo row = dataInfos.FirstOrDefault(d => d.IsSelect);
            if (row == null)
            {
                return;
            }
            if (row != selectRow)
            {
                selectRow = row;
                // The bitmap is cleared to black, so the curve needs a colour other than the default.
                griph = new GriphMode { MyColor = System.Drawing.Color.Lime };
            }
            // The sample is stored before the range check, so points keep accumulating even while
            // nothing can be drawn.
            ReceiveData sample = new ReceiveData { Data = row.Value };
            griph.MyPoints.Add(sample);

            // Clearing comes before the guard, so a bad range or a zero-size canvas leaves the
            // canvas blank instead of showing a stale curve.
            drawingCanvas.RemoveVisuals();
            // DrawImageTest1 divides by MaxValue - MinValue and needs a canvas with a size.
            if (row.MaxValue <= row.MinValue || (int)drawingCanvas.ActualWidth <= 0 || (int)drawingCanvas.ActualHeight <= 0)
            {
                return;
            }
            // A single timestamp bounds both ends, so the window is exactly 60 seconds wide.
            DateTime now = DateTime.Now;
            drawingCanvas.AddVisual(drawingCanvas.DrawImageTest1(griph, sample, now, now.AddSeconds(-60), row.MaxValue, row.MinValue));
        }

        private void LightTest_Click(object sender, RoutedEventArgs e)
        {
            new LightTest().Show();
        }
    }
}
