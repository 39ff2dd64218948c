/*
 * At startup, makes a Logs folder next to the entry assembly if needed and sends all Console
 * output to a new text file there, named by the start time.
 */
using System.Windows;
using System.IO;
using System;
using System.Reflection;

namespace ModbusRTU
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        //记录日志
        private void Application_Startup_1(object sender, StartupEventArgs e)
        {
            string uri = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);//当前文件目录
            string logPath = System.IO.Path.Combine(uri, "Logs");//日志文件目录
            if (!System.IO.Directory.Exists(logPath)) //文件夹不存在
            {
                System.IO.Directory.CreateDirectory(logPath);//创建文件夹
            }
            String path = System.IO.Path.Combine(logPath, String.Format("{0}_Log.txt", DateTime.Now.ToString("yyyyMMdd HH-mm-ss")));
            // AutoFlush pushes each Console write to the file at once; FileShare.Read lets the log
            // be read meanwhile.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            Console.SetOut(new StreamWriter(fs) { AutoFlush = true });

        }
    }
}
