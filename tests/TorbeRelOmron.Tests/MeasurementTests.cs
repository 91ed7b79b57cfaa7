/*
 * Runs measurements on a connected Host, with item 1 filled through SetMark, and checks the
 * updates the Host collects. The first measure after connecting raises no update, and each later
 * one raises exactly one, giving stat, x, y, angle and correlation as floats. Each update's stamp
 * reads as a UTC yyyyMMddHHmmss time. When a log directory is set, the stamp also names the
 * snapshot file written for that update.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TorbeRel.OmronTests
{
    public class MeasurementTests
    {
        [Fact]
        public void EachMeasurementAfterTheFirstRaisesOneUpdateWithItsValues()
        {
            using (Host host = new Host()) {
                host.SetMark(1, 0.9, 100, 60, 30);
                Assert.Equal(0, host.Core.measure());
                // The first measurement raises nothing, so the values arrive with the second.
                Assert.Empty(host.Updates);
                Assert.Equal(0, host.Core.measure());
                var update = Assert.Single(host.Updates);
                // Parsing the stamp's decimal digits as UTC time to the second lets the test bound
                // its age to 10 seconds.
                DateTime stamp = DateTime.ParseExact(update.stamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                Assert.InRange((DateTime.UtcNow - stamp).TotalSeconds, 0, 10);
                Assert.Equal((1, 100f, 60f, 30f, 0.9f), (update.stat, update.x, update.y, update.angle, update.correlation));

                // imageUpdate succeeds but adds no update.
                Assert.Equal(0, host.Core.imageUpdate());
                Assert.Single(host.Updates);
            }
        }

        [Fact]
        public void AResultThatIsNotFiveNumbersGivesStatMinusOneAndZeros()
        {
            using (Host host = new Host()) {
                host.SetMark(1, 0.9, 100, 60, 30);
                host.Core.measure();
                // Both later measurements report stat -1 and zeros. The first has text in field 2,
                // and the second has a fresh item with only field 0 set.
                Assert.Equal(0, host.Core.setMeasureItemData(1, 2, "left"));
                host.Core.measure();
                Assert.Equal(0, host.Core.deleteMeasureItem(1));
                Assert.Equal(1, host.Core.assignMeasureItem("Search"));
                Assert.Equal(0, host.Core.setMeasureItemData(1, 0, 1));
                host.Core.measure();
                Assert.Equal(new[] { (-1, 0f, 0f, 0f, 0f), (-1, 0f, 0f, 0f, 0f) }, host.Updates.ConvertAll(u => (u.stat, u.x, u.y, u.angle, u.correlation)));
            }
        }

        [Fact]
        public void AfterASystemResetAMeasurementRaisesOneUpdate()
        {
            using (Host host = new Host()) {
                host.SetMark(1, 0.9, 100, 60, 30);
                host.Core.measure();
                Assert.Equal(0, host.Core.systemReset());
                // systemReset raises "closed" and then "started". The measure before it raised
                // nothing, so the single update comes from the one after the reset.
                Assert.Equal(new[] { "started", "closed", "started" }, host.Events);
                host.Core.measure();
                Assert.Single(host.Updates);
            }
        }

        [Fact]
        public void AStoredImageOrAnImageFileIsMeasuredAgain()
        {
            using (Host host = new Host()) {
                host.SetMark(1, 0.9, 100, 60, 30);
                host.Core.measure();
                Assert.Equal(0, host.Core.saveImage(0, host.Folder + "image.bmp"));
                // Index 0 is the stored image. Measuring it again, and measuring the saved file,
                // each add one update, for 2.
                Assert.Equal(0, host.Core.reMeasure(0));
                Assert.Equal(0, host.Core.reMeasure(host.Folder + "image.bmp"));
                Assert.Equal(2, host.Updates.Count);

                // A stored-image index with no image is refused with a code other than -1000. A
                // missing file gives -1000, and neither one adds an update.
                int refusal = host.Core.reMeasure(3);
                Assert.True(refusal < 0 && refusal != -1000);
                Assert.Equal(-1000, host.Core.reMeasure(host.Folder + "missing.bmp"));
                Assert.Equal(2, host.Updates.Count);
            }
        }

        [Fact]
        public void EachReportedMeasurementWritesAnAnnotatedSnapshot()
        {
            using (Host host = new Host()) {
                // The first measurement writes no snapshot, in line with its missing update.
                host.Core.setLogDirectory(host.Folder);
                host.SetMark(1, 0.9, 188, 120, 0);
                host.Core.measure();
                Assert.Empty(Directory.GetFiles(host.Folder));
                host.Core.measure();
                Control window = host.View.Controls["imageWindow1"];
                using (Bitmap snapshot = Host.ReadBitmap(Snapshot(host))) {
                    // half the image window, with the red cross on the mark: x 188 of 752, y 120 of 480 up
                    Assert.Equal(new Size(window.Width / 2, window.Height / 2), snapshot.Size);
                    // Pure red 5 pixels right of and 5 pixels below the point (Width*3/4,
                    // Height/4) shows both arms of the cross at the mark.
                    Assert.Equal(Color.Red.ToArgb(), snapshot.GetPixel(snapshot.Width * 3 / 4 + 5, snapshot.Height / 4).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), snapshot.GetPixel(snapshot.Width * 3 / 4, snapshot.Height / 4 + 5).ToArgb());
                }
                Assert.NotEmpty(Directory.GetFiles(host.Folder + "tmp"));

                // With stat 0 and all zeros, the old spot has no red. Red still appears somewhere
                // in the 60 x 15 area at (10, 10).
                host.SetMark(0, 0, 0, 0, 0);
                host.Core.measure();
                using (Bitmap snapshot = Host.ReadBitmap(Snapshot(host))) {
                    Assert.NotEqual(Color.Red.ToArgb(), snapshot.GetPixel(snapshot.Width * 3 / 4 + 5, snapshot.Height / 4).ToArgb());
                    Assert.Contains(Color.Red.ToArgb(), Pixels(snapshot, new Rectangle(10, 10, 60, 15)));
                }

                int snapshots = Directory.GetFiles(host.Folder).Length;
                // With the log directory emptied, the update still comes but no new file is
                // written, so the count stays at the earlier value.
                host.Core.setLogDirectory("");
                host.Core.measure();
                Assert.Equal(3, host.Updates.Count);
                Assert.Equal(snapshots, Directory.GetFiles(host.Folder).Length);
            }
        }

        /// <summary>The snapshot of the latest update, under its literal name.</summary>
        private static string Snapshot(Host host)
        {
            // Dividing by 1000000 drops the six HHmmss digits. Snapshots of one day therefore
            // share a folder named by the yyyyMMdd part, with the full stamp as the file name.
            ulong stamp = host.Updates[host.Updates.Count - 1].stamp;
            return host.Folder + (stamp / 1000000) + "\\" + stamp + ".bmp";
        }

        private static int[] Pixels(Bitmap bitmap, Rectangle area)
        {
            // The area is read row by row: index i is column i % Width and row i / Width. For
            // example, in a 60-wide area, i = 125 is (X+5, Y+2).
            int[] pixels = new int[area.Width * area.Height];
            for (int i = 0; i < pixels.Length; i++) {
                pixels[i] = bitmap.GetPixel(area.X + i % area.Width, area.Y + i / area.Width).ToArgb();
            }
            return pixels;
        }
    }
}
