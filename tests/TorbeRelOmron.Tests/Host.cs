using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorbeRel.OmronCore;
using TorbeRel.OmronView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRel.OmronTests
{
    /// <summary>
    /// Joins the two controls as a COM host does: a form holding the view, the view given the core,
    /// and the core connected to the stand-in sensor on this machine. Records the core's events.
    /// </summary>
    sealed class Host : IDisposable
    {
        public const string SensorIp = "127.0.0.1";
        public readonly OmronFQ2Control Core = new OmronFQ2Control();
        public readonly OmronViewControl View = new OmronViewControl();
        public readonly Form Form = new Form();
        public readonly List<string> Events = new List<string>();
        public readonly List<(ulong stamp, int stat, float x, float y, float angle, float correlation)> Updates = new List<(ulong, int, float, float, float, float)>();
        /// <summary>A new folder for the test's files, with a trailing separator.</summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public Host(bool connect = true)
        {
            Form.Controls.Add(View);
            Form.Show();
            Application.DoEvents();
            View.Init((OmronFQ2Control)Core.getControlInstance());
            Core.OnProcessStarted += () => Events.Add("started");
            Core.OnProcessClosed += () => Events.Add("closed");
            Core.OnErrorOccured += errorKind => Events.Add("error " + errorKind);
            Core.OnMeasureDataUpdate += (stamp, stat, x, y, angle, correlation) => Updates.Add((stamp, stat, x, y, angle, correlation));
            Directory.CreateDirectory(Folder);
            if (connect) {
                Assert.Equal(0, Core.connect(SensorIp));
            }
        }

        /// <summary>Stores the next result of measure item 1, assigning the item when needed.</summary>
        public void SetMark(int stat, double correlation, double x, double y, double angle)
        {
            if (Core.measureItemCount() == 0) {
                Assert.Equal(1, Core.assignMeasureItem("Search"));
            }
            Assert.Equal(0, Core.setMeasureItemData(1, 0, stat));
            Assert.Equal(0, Core.setMeasureItemData(1, 1, correlation));
            Assert.Equal(0, Core.setMeasureItemData(1, 2, x));
            Assert.Equal(0, Core.setMeasureItemData(1, 3, y));
            Assert.Equal(0, Core.setMeasureItemData(1, 4, angle));
        }

        /// <summary>The crosshair overlay and the part of it that is shown.</summary>
        public Control CrossHairs { get { return View.Controls["crossHairsControl1"]; } }

        public RectangleF Overlay()
        {
            using (Graphics g = CrossHairs.CreateGraphics()) {
                return CrossHairs.Region.GetBounds(g);
            }
        }

        public static Bitmap ReadBitmap(string fileName)
        {
            return new Bitmap(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        public void Dispose()
        {
            Form.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
