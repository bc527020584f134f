/*
 * Console program that periodically downloads configured web pages and saves each one as a local
 * file. Main starts a one-second timer that alternates the window title, then reads items from an
 * XML file next to the executable. It sets or clears a Windows Run-key autostart entry from the
 * config's autostart attribute. For every item with start = 1, it starts a TaskTimer carrying that
 * item and fetches the page once right away. Each timer tick runs OnTimeEvenet, which downloads
 * the item's url through Crawler.DownLoad and overwrites its path through FileHelper.Write under a
 * lock on the item.
 */
using System;
using System.Collections.Generic;
using valrevo.util;
using System.Timers;
using Microsoft.Win32;
using System.Xml;
using System.Reflection;
using System.IO;

namespace PageToHtml
{
    class Program
    {
        /// <summary>
        /// 标题栏数
        /// </summary>
        public static int TitleCount = 1;

        /// <summary>
        /// 自动启动
        /// </summary>
        public static int AutoStart = 0;

        static void Main(string[] args)
        {
            // This timer only drives ChangeTitle. Its Elapsed handler runs on pool threads while
            // Main carries on.
            System.Timers.Timer timer = new System.Timers.Timer();

            //设置定时间隔(毫秒为单位)
            timer.Interval = 1000;

            //设置执行一次（false）还是一直执行(true)
            timer.AutoReset = true;

            //超时处理
            timer.Elapsed += new System.Timers.ElapsedEventHandler(ChangeTitle);

            //开启定时器
            timer.Start();



            Console.ForegroundColor = ConsoleColor.Green;
            // These console calls sit outside the try, so an exception from them ends Main.
            Console.SetBufferSize(120, 500);
            Console.SetWindowSize(120, 33);
            Console.WriteLine("============================================================");
            Console.WriteLine("==           示例工作室发布站广告自动更新器 1.0           ==");
            Console.WriteLine("==        官方网站: Http://Www.demo-studio.example        ==");
            Console.WriteLine("==                    客服QQ: 12345678                    ==");
            // Draws a 60-character rule over about three seconds (60 × 50 ms).
            for (int i = 0; i < 60; i++)
            {
                Console.Write("=");
                System.Threading.Thread.Sleep(50);
            }
            Console.WriteLine("");

            try
            {
                // The config file is looked up in the application's base directory.
                string f = AppDomain.CurrentDomain.BaseDirectory + "renvaZa.Xml";
                List<ItemModel> itlist = GetDataList(f);
                // An empty list only prints a message and waits for Enter, after which execution
                // continues with an empty loop. A missing or malformed file makes Load throw, and
                // the catch below reports it.
                if (itlist.Count == 0)
                {
                    Console.WriteLine("配置文件[ " + f + " ]加载失败");
                    Console.ReadLine();
                }

                // Runs after GetDataList because that call sets AutoStart from the config.
                SetAutoStart();

                foreach (ItemModel item in itlist)
                {
                    if (item.start != 1) { continue; }

                    TaskTimer t = new TaskTimer();
                    // time is in seconds, so 60 becomes 60000 ms. A time of 0 or less makes
                    // Interval throw ArgumentException, and the catch below reports it, so the
                    // remaining items are never scheduled.
                    t.Interval = item.time * 1000; //设置定时间隔(毫秒为单位)
                    t.Elapsed += new System.Timers.ElapsedEventHandler(OnTimeEvenet);//给定时器添加事件
                    t.AutoReset = true;//设置执行一次（false）还是一直执行(true)
                    t.Item = item;
                    t.Start();

                    Console.WriteLine("--------------------------------------------------------");
                    Console.WriteLine("[ 已添加 ] ...... " + item.url);
                    // The timer starts before this first fetch, so a short interval can fire while
                    // First is still running. Both paths lock the same item around the write.
                    First(item);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.ReadLine();
            }

            // Keeps the process alive so that the timers keep running until Enter is pressed.
            Console.ReadLine();
        }

        /// <summary>
        /// 标题栏循环更换
        /// </summary>
        public static void ChangeTitle(object obj, ElapsedEventArgs e)
        {
            // The parity of TitleCount picks which of the two titles is shown on each tick.
            if (TitleCount % 2 == 0)
                Console.Title = "★★★[ 网页生成中, 请勿关闭窗口 ]☆☆☆";
            else
                Console.Title = "☆☆☆[  示例工作室, Www.demo-studio.example  ]★★★";

            TitleCount++;

            // About every 300 ticks (roughly five minutes at a one-second interval), the banner is
            // printed again and the count restarts at 1.
            if (TitleCount > 300)
            {
                Console.WriteLine("============================================================");
                Console.WriteLine("==             示例工作室 - 专业发布站程序制作            ==");
                Console.WriteLine("==        官方网站: Http://Www.demo-studio.example        ==");
                Console.WriteLine("==                    客服QQ: 12345678                    ==");
                Console.WriteLine("============================================================");
                TitleCount = 1;
            }
        }


        public static void OnTimeEvenet(object obj, ElapsedEventArgs e)
        {
            // The sender is the TaskTimer that fired, which carries the item it was started with.
            TaskTimer t = (TaskTimer)obj;                   //obj是Timer

            string url = t.Item.url;                        //目标页面
            string path = t.Item.path;                      //需要之存下来的html文件路径

            //抓取html
            var content = Crawler.DownLoad(url);

            Console.WriteLine("--------------------------------------------------------------------------------------------------");
            // An empty string covers both a failed download and an empty page, and nothing is
            // written in either case.
            if (string.IsNullOrEmpty(content))
            {
                Console.WriteLine("[ × ]--->[ " + url + " ] ... 网页下载失败");
                return;
            }
            // Elapsed runs on pool threads. A slow download can overlap the next tick, so writes to
            // the same item's path take turns.
            lock (t.Item)
            {
                // Overwrites path on every tick through the two-argument Write, which encodes as
                // GBK and creates parent folders as needed.
                FileHelper.Write(path, content);            //需要之存下来的html文件路径
            }
            Console.WriteLine("[ 已生成 ]--->[ " + t.Item.url + " ]--->[ " + t.Item.path + " ]");
            Console.WriteLine("[ " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ][ 生成间隔 " + t.Item.time + " 秒 ] ... ");
        }


        /// <summary>
        /// 设置开机自动启动
        /// </summary>
        private static void SetAutoStart()
        {
            RegistryKey rKey = null;
            try
            {
                string strPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string strSoftName = Path.GetFileNameWithoutExtension(strPath);

                //获取该程序集的可执行文件的路径

                //打开注册表中相应的键 rKey
                rKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

                // AutoStart 1 registers the executable's full path under its file name without
                // extension. Any other value removes that entry, and passing false to DeleteValue
                // keeps it from throwing when the entry is absent.
                if (AutoStart == 1)
                {
                    //添加一个子键    设置键值
                    rKey.SetValue(strSoftName, strPath);
                }
                else
                {
                    //删除一个子键    设置键值
                    rKey.DeleteValue(strSoftName, false);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (rKey != null) { rKey.Close(); }
            }
        }


        /// <summary>
        /// 首次抓取
        /// </summary>
        public static void First(ItemModel task)
        {
            // Does the same download and save as OnTimeEvenet for a single item, but synchronously
            // on Main's thread before Main moves on to the next item.
            string url = task.url;                          //目标页面
            string path = task.path;                        //需要之存下来的html文件路径

            //抓取html
            var content = Crawler.DownLoad(url);

            Console.WriteLine("--------------------------------------------------------------------------------------------------");

            if (string.IsNullOrEmpty(content))
            {
                Console.WriteLine("[ × ]--->[ " + task.url + " ] ... 网页下载失败");
                return;
            }

            // Locks the same ItemModel instance as OnTimeEvenet, so this write and a timer write
            // for the item do not overlap.
            lock (task)
            {
                FileHelper.Write(path, content);
            }
            Console.WriteLine("[ 已生成 ]--->[ " + task.url + " ]--->[ " + task.path + " ]");
            Console.WriteLine("[ " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ][ 生成间隔 " + task.time + " 秒 ] ... ");
        }


        /// <summary>
        /// 获取数据队列
        /// </summary>
        /// <param name="XmlFile"></param>
        /// <returns></returns>
        public static List<ItemModel> GetDataList(string XmlFile)
        {
            List<ItemModel> items = new List<ItemModel>();
            XmlDocument xmlDoc = new XmlDocument();
            // Load throws for a missing or malformed file, and this method does not catch it.
            xmlDoc.Load(XmlFile);

            XmlNode RootNode = xmlDoc.SelectSingleNode("/config");
            if (RootNode != null)
            {
                // A missing autostart attribute makes the indexer return null, so .Value throws.
                // Without a config root, AutoStart keeps its current value.
                AutoStart = Text.ToInt32( RootNode.Attributes["autostart"].Value);
            }

            XmlNodeList xnl = xmlDoc.SelectNodes("/config/item");
            foreach (XmlNode xn in xnl)
            {
                // All four attributes are required on every item, because a missing one throws and
                // ends the whole load.
                string url = xn.Attributes["url"].Value;
                string path = xn.Attributes["path"].Value;
                int time = Text.ToInt32(xn.Attributes["time"].Value);
                int start = Text.ToInt32(xn.Attributes["start"].Value);
                items.Add(new ItemModel { url = url, path = path, time = time, start = start });
            }
            return items;
        }
    }

    /// <summary>
    /// One configured page: url is the page to fetch, path is the file to write, time is the
    /// refresh interval in seconds, and start = 1 enables scheduling.
    /// </summary>
    public class ItemModel
    {
        private string _url;
        private string _path;
        private int _time;
        private int _start;

        /// <summary>
        /// 网址
        /// </summary>
        public string url { get { return _url; } set { _url = value; } }

        /// <summary>
        /// 生成路径
        /// </summary>
        public string path { get { return _path; } set { _path = value; } }

        /// <summary>
        /// 更新时间间隔
        /// </summary>
        public int time { get { return _time; } set { _time = value; } }

        /// <summary>
        /// 是否启用开关
        /// </summary>
        public int start { get { return _start; } set { _start = value; } }
    }

    /// <summary>
    /// TaskTimer是一个继承Timer的类,只是增加了标识ID和任务实体
    /// </summary>
    public class TaskTimer : Timer
    {
        /// <summary>
        /// Main sets Item before Start, so the Elapsed handler always finds it. Main never sets ID.
        /// </summary>
        private int _id;
        private ItemModel _item;

        /// <summary>
        /// ID也可以随机生成或者不要这个字段
        /// </summary>
        public int ID { get { return _id; } set { _id = value; } }

        /// <summary>
        /// 任务的实体
        /// </summary>
        public ItemModel Item { get { return _item; } set { _item = value; } }
    }
}
