/*
 * Drives the PageToHtml Program through its static entry points: loading items from an XML config,
 * fetching pages to disk, toggling autostart in the registry, and the title-tick counter. For each
 * test, console output goes to a StringWriter so that messages can be asserted. Dispose restores
 * the console and deletes the temp folder. Config writes the XML file that GetDataList reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using PageToHtml;
using Xunit;

namespace valrevo.util.Tests
{
    public class PageToHtmlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        public PageToHtmlTests()
        {
            Directory.CreateDirectory(dir);
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Directory.Delete(dir, true);
        }

        private string Config(string autostart, string items)
        {
            string file = Path.Combine(dir, "renvaZa.Xml");
            // Each item is an element carried by attributes alone; the autostart flag sits on the
            // root.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<config autostart=\"" + autostart + "\">" + items + "</config>");
            return file;
        }

        [Fact]
        public void ItemsAreLoadedAndPagesSavedInGbk()
        {
            using (LocalServer server = new LocalServer())
            {
                string page = Path.Combine(dir, "index.html");
                // The first item points at a working GBK page, the second at a 404 path.
                List<ItemModel> items = Program.GetDataList(Config("0",
                    "<item url=\"" + server.Url + "gbk\" path=\"" + page + "\" time=\"60\" start=\"1\" />"
                    + "<item url=\"" + server.Url + "missing\" path=\"" + dir + "/missing.html\" time=\"5\" start=\"0\" />"));

                Assert.Equal(2, items.Count);
                Assert.Equal(server.Url + "gbk", items[0].url);
                Assert.Equal(page, items[0].path);
                Assert.Equal(60, items[0].time);
                Assert.Equal(1, items[0].start);
                Assert.Equal(0, items[1].start);

                // First saves the fetched page as GBK bytes. The file is then deleted, so the
                // timer handler must write it again.
                Program.First(items[0]);
                Assert.Equal(Encoding.GetEncoding("gbk").GetBytes(LocalServer.Page), File.ReadAllBytes(page));
                File.Delete(page);
                // The handler gets its item from the TaskTimer passed as sender, which is why Item
                // is set before the call.
                using (TaskTimer timer = new TaskTimer { Item = items[0] })
                {
                    Program.OnTimeEvenet(timer, null);
                }
                Assert.Equal(LocalServer.Page, File.ReadAllText(page, Encoding.GetEncoding("gbk")));

                // A failed download writes no file and prints a ×-marked line with the URL.
                Program.First(items[1]);
                Assert.False(File.Exists(items[1].path));
                Assert.Contains("[ × ]--->[ " + server.Url + "missing ] ... 网页下载失败", output.ToString());
            }
        }

        [Fact]
        public void AutostartSetsAndRemovesTheRunValue()
        {
            // SetAutoStart is private and static, so it is called by reflection with no arguments.
            // It acts on the autostart flag from the last GetDataList call.
            MethodInfo setAutoStart = typeof(Program).GetMethod("SetAutoStart", BindingFlags.NonPublic | BindingFlags.Static);
            string exe = typeof(Program).Assembly.Location;
            string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            // Makes sure the Run key exists before values are set and read under
            // HKEY_LOCAL_MACHINE.
            Registry.LocalMachine.CreateSubKey(key).Close();

            Program.GetDataList(Config("1", ""));
            setAutoStart.Invoke(null, null);
            // With autostart 1 the PageToHtml value holds the assembly path; with 0 it is removed.
            Assert.Equal(exe, Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + key, "PageToHtml", null));

            Program.GetDataList(Config("0", ""));
            setAutoStart.Invoke(null, null);
            Assert.Null(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + key, "PageToHtml", null));
        }

        [Fact]
        public void TitleTicksPrintTheBannerEvery300()
        {
            // TitleCount is static, so each case sets it first. Below 300 a tick just adds one and
            // prints nothing; at 300 it resets to 1 and prints the banner.
            Program.TitleCount = 1;
            Program.ChangeTitle(null, null);
            Assert.Equal(2, Program.TitleCount);
            Assert.Equal("", output.ToString());

            Program.TitleCount = 300;
            Program.ChangeTitle(null, null);
            Assert.Equal(1, Program.TitleCount);
            Assert.Contains("示例工作室 - 专业发布站程序制作", output.ToString());
        }
    }
}
