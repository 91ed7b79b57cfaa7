/*
 * Checks that an OmronViewControl registers itself with the core, connects its image window to the
 * core's coreRA, and moves or hides its cross-hair overlay after each measurement. It also checks
 * that disposing a view clears the registration only while that view is still the registered one,
 * and how cross-hair modes and settings set the overlay's size and colour.
 */
using System.Drawing;
using System.Reflection;
using Omron.FQ_Control;
using TorbeRel.OmronCore;
using TorbeRel.OmronView;
using Xunit;

namespace TorbeRel.OmronTests
{
    public class ViewTests
    {
        [Fact]
        public void TheViewShowsTheSensorAndItsCrossFollowsEachMeasurement()
        {
            using (Host host = new Host()) {
                // Init is expected to store the view in the core's private viewWindow field, which
                // Registered reads back.
                Assert.Same(host.View, Registered(host.Core));
                Assert.Same(host.Core.coreRA, ((ImageWindow)host.View.Controls["imageWindow1"]).ConnectCoreRAComponent);
                host.View.SetCrossHairsMode(2);
                host.SetMark(1, 0.9, 100, 60, 0);
                host.Core.measure();
                // The expected centre is 100 right of and 60 above the middle of CrossHairs, so
                // the third value moves the overlay along x and the fourth along y, with y
                // pointing up.
                RectangleF overlay = host.Overlay();
                // the control is the camera's 752 x 480, so the offset is not scaled
                Assert.Equal(new PointF(host.CrossHairs.Width / 2f + 100, host.CrossHairs.Height / 2f - 60), new PointF(overlay.X + overlay.Width / 2, overlay.Y + overlay.Height / 2));

                // With the first two values zero, a measurement leaves the overlay empty.
                host.SetMark(0, 0, 100, 60, 0);
                host.Core.measure();
                Assert.True(host.Overlay().IsEmpty);
            }
        }

        [Fact]
        public void DisposingTheViewUnregistersItButAStaleViewLeavesTheNewerOne()
        {
            using (Host host = new Host()) {
                OmronViewControl newer = new OmronViewControl();
                newer.Init(host.Core);
                // The disposed view is no longer registered, so its disposal must leave newer in
                // place.
                host.View.Dispose();
                Assert.Same(newer, Registered(host.Core));
                newer.Dispose();
                Assert.Null(Registered(host.Core));
            }
        }

        [Fact]
        public void CrossHairsModesShapeTheOverlay()
        {
            using (Host host = new Host(false)) {
                host.View.SetCrossHairsMode(2);
                host.View.SetCrossHairsPosition(true, 0, 0, 0);
                // Mode 2 gives a 70 by 70 overlay.
                Assert.Equal(new SizeF(70, 70), host.Overlay().Size);
                Assert.Equal(Color.Yellow, host.CrossHairs.BackColor);
                // each repaint releases the region it replaces
                Region replaced = host.CrossHairs.Region;
                host.View.SetCrossHairsPosition(true, 10, 0, 0);
                using (Graphics g = host.CrossHairs.CreateGraphics()) {
                    // GetBounds throwing ArgumentException shows the old region was disposed.
                    Assert.Throws<System.ArgumentException>(() => replaced.GetBounds(g));
                }
                host.View.CrossHairsCircleRadius = 50;
                host.View.CrossHairsCircleVisible = true;
                // The width is the diameter plus one pixel, 2 × 50 + 1 = 101, checked to zero
                // decimal places.
                Assert.Equal(101, host.Overlay().Width, 0);
                host.View.CrossHairsCircleVisible = false;
                host.View.CrossHairsRectangleSize = 60;
                host.View.CrossHairsRectangleVisible = true;
                // The rectangle follows the same rule: 2 × 60 + 1 = 121.
                Assert.Equal(121, host.Overlay().Width, 0);

                host.View.SetCrossHairsMode(0);
                Assert.True(host.Overlay().IsEmpty);
            }
            // Mono's GDI+ cannot clip a shown control to a region this large, so mode 1 is set
            // on a view that is not shown.
            using (OmronViewControl view = new OmronViewControl()) {
                CrossHairsControl crossHairs = (CrossHairsControl)view.Controls["crossHairsControl1"];
                view.SetCrossHairsMode(1);
                // In mode 1 the cross lines reach beyond the control's edges.
                Assert.True(crossHairs.CrossLineLength * 2 > crossHairs.Width + crossHairs.Height);
                Assert.Equal(Color.Red, crossHairs.BackColor);
            }
        }

        private static object Registered(OmronFQ2Control core)
        {
            // Returns the registered view, or null once none is registered.
            return typeof(OmronFQ2Control).GetField("viewWindow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(core);
        }
    }
}
