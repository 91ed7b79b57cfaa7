/*
 * Runs the sensor control and its view in a plain WinForms window. The sensor address and log
 * folder come from the command line. Once the form is shown, a Windows Forms timer makes every
 * later call to the core, from the message loop's thread, so the events the core raises print in
 * step with the calls. After the last tick, disconnect runs and the form closes, which ends
 * Application.Run and Main.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TorbeRel.OmronCore;
using TorbeRel.OmronView;

namespace OmronExample
{
    /// <summary>
    /// Plays the COM host's part for the two controls: one view joined to one core, the core's
    /// events printed, a few measurements of a found mark about a second apart, then disconnect.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Two arguments are required, the address and the log folder; a third, an image file,
            // is optional and only adds one re-measure after the marks.
            if (args.Length < 2) {
                Console.WriteLine("usage: OmronExample.exe <sensor address> <log folder> [image file]");
                return;
            }
            OmronFQ2Control core = new OmronFQ2Control();
            OmronViewControl view = new OmronViewControl();
            Form form = new Form();
            form.Text = "OmronExample";
            form.ClientSize = view.Size;
            form.Controls.Add(view);
            view.Init((OmronFQ2Control)core.getControlInstance());

            core.OnProcessStarted += () => Console.WriteLine("OnProcessStarted");
            core.OnProcessClosed += () => Console.WriteLine("OnProcessClosed");
            core.OnErrorOccured += errorKind => Console.WriteLine("OnErrorOccured {0}", errorKind);
            core.OnMeasureDataUpdate += (stamp, stat, x, y, angle, correlation) =>
                Console.WriteLine("OnMeasureDataUpdate {0} stat={1} x={2} y={3} angle={4} correlation={5}", stamp, stat, x, y, angle, correlation);

            // The folder is given a trailing separator if it lacks one, so on Windows "C:\logs"
            // reaches setLogDirectory as "C:\logs\" and "C:\logs\" is passed unchanged.
            string logFolder = args[1].EndsWith(Path.DirectorySeparatorChar.ToString()) ? args[1] : args[1] + Path.DirectorySeparatorChar;
            core.setLogDirectory(logFolder);
            view.SetCrossHairsMode(2);
            Console.WriteLine("connect: {0}", core.connect(args[0]));
            Console.WriteLine("assignMeasureItem: {0}", core.assignMeasureItem("Search"));

            // x, y, angle and correlation of the mark at each measurement; the first one only sets
            // the control's baseline.
            double[][] marks = { new[] { 0.0, 0.0, 0.0, 0.99 }, new[] { 120.0, 60.0, 10.0, 0.95 }, new[] { -150.0, -80.0, -20.0, 0.9 }, new[] { 200.0, 120.0, 45.0, 0.85 } };
            // The tick count decides each tick's work. Ticks 0 to 3 measure the four marks. With
            // an image file, tick 4 re-measures it and tick 5 disconnects; without one, tick 4
            // disconnects.
            int step = 0;
            Timer timer = new Timer();
            timer.Interval = 1000;
            // Each tick, including the last, advances step, so the branches below see 0, 1, 2 and
            // so on.
            timer.Tick += (sender, e) => {
                if (step < marks.Length) {
                    double[] mark = marks[step];
                    // Measure item 1 gets data 0 set to 1, then data 1 to 4 set to the
                    // correlation, x, y and angle, which are read from mark's order x, y, angle,
                    // correlation.
                    Console.WriteLine("setMeasureItemData: {0} {1} {2} {3} {4}",
                        core.setMeasureItemData(1, 0, 1), core.setMeasureItemData(1, 1, mark[3]),
                        core.setMeasureItemData(1, 2, mark[0]), core.setMeasureItemData(1, 3, mark[1]), core.setMeasureItemData(1, 4, mark[2]));
                    Console.WriteLine("measure: {0}", core.measure());
                } else if (step == marks.Length && args.Length > 2) {
                    Console.WriteLine("reMeasure: {0}", core.reMeasure(args[2]));
                } else {
                    timer.Stop();
                    Console.WriteLine("disconnect: {0}", core.disconnect());
                    form.Close();
                }
                step++;
            };
            // The timer starts only after the window is shown, so no call reaches the core before
            // the view is on screen.
            form.Shown += (sender, e) => timer.Start();
            Application.Run(form);
        }
    }
}
