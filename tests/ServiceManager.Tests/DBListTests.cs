/*
 * Drives the real screens through the list of database settings and checks up to three places: the
 * panels on the list screen, the config file, and, when a Host is running, the service's task
 * table read through a LocalService. Each test calls Ui.Reset first. OpenList seeds Config.DBList
 * with one setting per id, with server "server-" plus the id and name "db-" plus the id, saves it
 * and opens the list screen.
 */
using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Service;
using ServiceManager.Extra;
using ServiceManager.UI;
using ServiceManager.UI.UControl;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace ServiceManager.Tests
{
    public class DBListTests
    {
        private static UCSettingPanel[] Panels(FrmMain main)
        {
            return Ui.Find<Panel>(main, "pnlList").Controls.OfType<UCSettingPanel>().ToArray();
        }

        /// <summary>
        /// The settings are saved before the window opens, so the list reads them when first shown;
        /// called with no ids, it opens an empty list.
        /// </summary>
        private static FrmMain OpenList(params string[] ids)
        {
            foreach (string id in ids)
            {
                Config.DBList.Add(new DBSetting { Id = id, DBServer = "server-" + id, DBName = "db-" + id });
            }
            Config.Save();
            FrmMain main = Ui.OpenMain();
            Ui.Click(main, "btnDBList");
            return main;
        }

        private static void Edit(Control root, string server, string name)
        {
            Ui.Find<UTextBox>(root, "txtDBServer").Text = server;
            Ui.Find<UTextBox>(root, "txtDBName").Text = name;
            Ui.Click(root, "btnConfirm");
        }

        [Fact]
        public void AddedThenEditedSettingShowsInTheListAndIsSaved()
        {
            Ui.Reset();
            using (FrmMain main = OpenList())
            {
                Ui.Click(main, "btnAdd");
                // The spaces around sql01 check that btnConfirm_Click trims; the title then shows
                // plain sql01.
                Edit(Ui.Find<FrmDBSetting>(main, "FrmDBSetting"), " sql01 ", "shop");
                Assert.Empty(main.Controls.Find("FrmDBSetting", true));
                UCSettingPanel panel = Assert.Single(Panels(main));
                Assert.Equal("sql01", Ui.Text(panel, "lblTitle"));
                // The panel draws its border on the paint event's graphics and leaves it usable.
                using (Bitmap bitmap = new Bitmap(panel.Width, panel.Height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { new PaintEventArgs(graphics, panel.ClientRectangle) });
                    graphics.DrawLine(Pens.Black, 0, 0, 1, 0);
                    // The pixel at x 1 on the bottom row lies on the panel's border, away from the
                    // test's line along the top row, so only the panel's painting can color it.
                    Assert.Equal(Color.FromArgb(204, 204, 204).ToArgb(), bitmap.GetPixel(1, panel.Height - 1).ToArgb());
                }

                Ui.Click(panel, "btnModify");
                FrmDBSetting form = Ui.Find<FrmDBSetting>(main, "FrmDBSetting");
                Assert.Equal("shop", Ui.Text(form, "txtDBName"));
                Edit(form, "sql01", "shop2");
                // Editing changes the existing panel in place rather than building a new one.
                Assert.Same(panel, Assert.Single(Panels(main)));
                Assert.Equal("shop2", Ui.Text(panel, "lblName"));
            }
            using (FileStream file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.KZ.config")))
            {
                DBSetting saved = Assert.Single(((Config.ConfigData)new XmlSerializer(typeof(Config.ConfigData)).Deserialize(file)).DBList);
                // A new DBSetting starts with SyncTimeInterval 0 and only ucSetting.Save writes
                // intervals, so the 30 here is what the untouched settings control saved.
                Assert.Equal(new[] { "sql01", "shop2", "30" }, new[] { saved.DBServer, saved.DBName, saved.SyncTimeInterval.ToString() });
            }
        }

        [Fact]
        public void EmptyServerOrNameIsReportedAndCancelAddsNothing()
        {
            Ui.Reset();
            using (FrmMain main = OpenList())
            {
                Ui.Click(main, "btnAdd");
                FrmDBSetting form = Ui.Find<FrmDBSetting>(main, "FrmDBSetting");
                // A blank server fails first. The form stays open because btnConfirm_Click returns
                // before Close, so the same form takes the second try.
                Edit(form, " ", "shop");
                Assert.Equal("请输入数据库服务器！", Ui.Text(form, "lblMsg"));
                Edit(form, "sql01", "");
                Assert.Equal("请输入数据库名称！", Ui.Text(form, "lblMsg"));
                Ui.Click(form, "btnCancel");
                Assert.Empty(main.Controls.Find("FrmDBSetting", true));
                Assert.Empty(Panels(main));
                // Nothing is added, because Config.DBList.Add runs only after validation passes.
                Assert.Empty(Config.DBList);
            }
        }

        [Fact]
        public void WithoutServiceSwitchAndDeleteShowItsMessageAndChangeNothing()
        {
            Ui.Reset();
            using (FrmMain main = OpenList("a"))
            {
                UCSettingPanel panel = Assert.Single(Panels(main));
                string message = Assert.Single(Ui.Answer(DialogResult.OK, () => Ui.Click(panel, "pnlSwitchBtn")));
                // The prefix is the start of the text LocalService.Call returns for a call that
                // fails.
                Assert.StartsWith("无法连接服务", message);
                Assert.False(panel.SwitchOn);

                Assert.Single(Ui.Answer(DialogResult.OK, () => Ui.Click(panel, "btnDelete")));
                Assert.Single(Panels(main));
                Assert.Single(Config.DBList);
            }
        }

        [Fact]
        public void WithServiceSwitchEditAndDeleteReachIt()
        {
            Ui.Reset();
            LocalService service = DataContext.Create().LocalService;
            using (new Host())
            using (FrmMain main = OpenList("a"))
            {
                UCSettingPanel panel = Assert.Single(Panels(main));
                Ui.Click(panel, "pnlSwitchBtn");
                Assert.True(panel.SwitchOn);
                Assert.False(Assert.Single(service.GetTaskInfo().TaskInfoList).Stop);
                Ui.Click(panel, "pnlSwitchBtn");
                Assert.False(panel.SwitchOn);
                // Switching off keeps the task in the host's table and only marks it stopped.
                Assert.True(Assert.Single(service.GetTaskInfo().TaskInfoList).Stop);

                // A switched-off setting is edited without the service; a switched-on one is
                // pushed to it, which here no longer holds the task and says so.
                service.CancelTask("a");
                Ui.Click(panel, "btnModify");
                Assert.Empty(Ui.Answer(DialogResult.OK, () => Edit(Ui.Find<FrmDBSetting>(main, "FrmDBSetting"), "s", "n")));
                // Switching on again is needed so that the second edit takes the pushed path the
                // comment above describes.
                Ui.Click(panel, "pnlSwitchBtn");
                service.CancelTask("a");
                Ui.Click(panel, "btnModify");
                Assert.Single(Ui.Answer(DialogResult.OK, () => Edit(Ui.Find<FrmDBSetting>(main, "FrmDBSetting"), "s", "n2")));

                // Restores the task, so the empty table checked below shows that the delete
                // reached the service.
                service.StartTask(Config.DBList[0]);
                Ui.Click(panel, "btnDelete");
                Assert.Empty(Panels(main));
                Assert.Empty(Config.DBList);
                Assert.Empty(service.GetTaskInfo().TaskInfoList);
            }
        }

        [Fact]
        public void ReopenedListSwitchesOnTheTasksTheServiceRuns()
        {
            Ui.Reset();
            using (new Host())
            {
                DataContext.Create().LocalService.StartTask(new DBSetting { Id = "b" });
                ServiceMonitor.Start();
                // The monitor must report b before OpenList, so the list, built when first shown,
                // already sees the task running.
                Assert.True(Ui.Until(() => ServiceMonitor.GetRunningTasks().Any(t => t.ID == "b")));
                using (FrmMain main = OpenList("a", "b"))
                {
                    // Ordering by Id makes a then b the expected order, whatever order the panels
                    // were added in.
                    Assert.Equal(new[] { false, true }, Panels(main).OrderBy(p => ((DBSetting)p.Tag).Id).Select(p => p.SwitchOn));
                }
            }
        }
    }
}
