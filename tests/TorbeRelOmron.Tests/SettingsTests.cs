/*
 * Checks that the core's settings calls on a connected Host give back what was set. These calls
 * cover scenes, measure and position items, seven data tables, ports, sensor settings, totals, and
 * the files that save and load them. Success returns 0. A missing index, key or file gives -1000,
 * or null where the call returns text. Some other refusals only need to be negative. Items are
 * numbered from 1 and close up when one is deleted.
 */
using System.IO;
using TorbeRel.OmronCore;
using Xunit;

namespace TorbeRel.OmronTests
{
    public class SettingsTests
    {
        [Fact]
        public void ScenesAreSelectedCopiedClearedSavedAndLoaded()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                // The 32 scenes run from 0 to 31. changeScene(32) is refused and leaves scene 3
                // selected.
                Assert.Equal(32, core.sceneCount());
                Assert.Equal(0, core.setSceneTitle(3, "Front"));
                Assert.Equal(0, core.changeScene(3));
                Assert.Equal(3, core.sceneNo());
                Assert.True(core.changeScene(32) < 0);
                Assert.Equal(3, core.sceneNo());
                // Calculation data set while scene 3 is selected belongs to that scene, so
                // copyScene carries it along with the title.
                Assert.Equal(0, core.setCalculationData(0, 7));

                // Scene 4 gets the copy before scene 3 is cleared. Clearing gives a null title and
                // -1000 for the calculation data.
                Assert.Equal(0, core.copyScene(3, 4));
                Assert.Equal(0, core.saveScene(3, host.Folder + "scene"));
                Assert.Equal(0, core.clearScene(3));
                Assert.Null(core.sceneTitle(3));
                Assert.Equal(-1000, core.calculationData(0));
                // The clear of scene 3 did not touch scene 4, which still shows "Front" and 7.
                Assert.Equal(0, core.changeScene(4));
                Assert.Equal("Front", core.sceneTitle(4));
                Assert.Equal(7, core.calculationData(0));

                // Loading the saved file into scene 3 brings back its title. A missing file gives
                // -1000 and is checked last.
                Assert.Equal(0, core.loadScene(3, host.Folder + "scene"));
                Assert.Equal("Front", core.sceneTitle(3));
                Assert.Equal(-1000, core.loadScene(3, host.Folder + "missing"));
            }
        }

        [Fact]
        public void MeasureItemsAreAssignedReadCopiedTaughtAndDeleted()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                int i = 0; double d = 0; string s = null; int[] figure = null;
                // assignMeasureItem returns the new item's number, counted from 1 in order of
                // assignment. measureItemIdent gives back the name that was passed.
                Assert.Equal(1, core.assignMeasureItem("Search"));
                Assert.Equal(2, core.assignMeasureItem("Edge"));
                Assert.Equal(2, core.measureItemCount());
                Assert.Equal("Edge", core.measureItemIdent(2));
                Assert.Equal(0, core.setMeasureItemTitle(1, "Mark"));
                Assert.Equal("Mark", core.measureItemTitle(1));

                // Field 0 is the judge, so setting it to 1 shows in measureItemJudge. A field can
                // be read as an int, a double or text, either by ref or through a call that
                // returns it.
                Assert.Equal(0, core.setMeasureItemData(1, 0, 1));
                Assert.Equal(0, core.getMeasureItemData(1, 0, ref i));
                Assert.Equal(1, i);
                Assert.Equal(1, core.measureItemJudge(1));
                Assert.Equal(0, core.setMeasureItemData(1, 1, 2.5));
                Assert.Equal(2.5, core.measureItemData(1, 1));
                Assert.Equal(0, core.getMeasureItemData(1, 1, ref d));
                Assert.Equal(2.5, d);
                Assert.Equal(0, core.setMeasureItemData(1, 2, "left"));
                Assert.Equal("left", core.measureItemData2(1, 2));
                Assert.Equal(0, core.getMeasureItemData(1, 2, ref s));
                Assert.Equal("left", s);
                // The returning numeric call gives -1000 for a text field, while measureItemData2
                // gives the text.
                Assert.Equal(-1000, core.measureItemData(1, 2));
                // A figure is an int array stored under its own index, and it reads back element
                // for element.
                Assert.Equal(0, core.setMeasureItemFigure(1, 0, new[] { 10, 20, 30 }));
                Assert.Equal(0, core.getMeasureItemFigure(1, 0, ref figure));
                Assert.Equal(new[] { 10, 20, 30 }, figure);

                // The copy is appended as item 3 with the same fields. Teaching works on it but
                // not on item 4, which does not exist.
                Assert.Equal(3, core.copyMeasureItem(1));
                Assert.Equal("left", core.measureItemData2(3, 2));
                Assert.Equal(0, core.teachMeasureItem(3));
                Assert.True(core.teachMeasureItem(4) < 0);
                // Deleting item 1 moves the rest down. "Edge" becomes item 1, and the copy, still
                // titled "Mark", becomes item 2.
                Assert.Equal(0, core.deleteMeasureItem(1));
                Assert.Equal(2, core.measureItemCount());
                Assert.Equal("Edge", core.measureItemIdent(1));
                Assert.Equal("Mark", core.measureItemTitle(2));

                // After the delete there is no item 3. The text call gives null, and the set,
                // delete and copy calls give -1000.
                Assert.Null(core.measureItemIdent(3));
                Assert.Equal(-1000, core.setMeasureItemData(3, 0, 1));
                Assert.Equal(-1000, core.deleteMeasureItem(3));
                Assert.Equal(-1000, core.copyMeasureItem(3));
            }
        }

        [Fact]
        public void PositionItemsAreAssignedReadCopiedTaughtAndDeleted()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                int i = 0; double d = 0; string s = null; int[] figure = null;
                // The position item calls mirror the measure item ones. Fields are set on item 1,
                // which is then copied to item 2 and deleted, so every read below comes from the
                // copy, now item 1.
                Assert.Equal(1, core.assignPositionItem("Position"));
                Assert.Equal(0, core.setPositionItemTitle(1, "Shift"));
                Assert.Equal(0, core.setPositionItemData(1, 0, 1));
                Assert.Equal(0, core.setPositionItemData(1, 1, 2.5));
                Assert.Equal(0, core.setPositionItemData(1, 2, "up"));
                Assert.Equal(0, core.setPositionItemFigure(1, 0, new[] { 1, 2 }));
                Assert.Equal(2, core.copyPositionItem(1));
                Assert.Equal(0, core.deletePositionItem(1));

                Assert.Equal(1, core.positionItemCount());
                Assert.Equal("Position", core.positionItemIdent(1));
                Assert.Equal("Shift", core.positionItemTitle(1));
                // Field 0 set to 1 again shows as the judge.
                Assert.Equal(1, core.positionItemJudge(1));
                Assert.Equal(0, core.getPositionItemData(1, 0, ref i));
                Assert.Equal(1, i);
                Assert.Equal(2.5, core.positionItemData(1, 1));
                Assert.Equal(0, core.getPositionItemData(1, 1, ref d));
                Assert.Equal(2.5, d);
                Assert.Equal("up", core.positionItemData2(1, 2));
                Assert.Equal(0, core.getPositionItemData(1, 2, ref s));
                Assert.Equal("up", s);
                Assert.Equal(0, core.getPositionItemFigure(1, 0, ref figure));
                Assert.Equal(new[] { 1, 2 }, figure);
                Assert.Equal(0, core.teachPositionItem(1));

                // Only one position item is left, so item 2 gives null and -1000. Figure index 1
                // was never set on item 1.
                Assert.Null(core.positionItemTitle(2));
                Assert.Equal(-1000, core.positionItemData(2, 0));
                Assert.Equal(-1000, core.getPositionItemFigure(1, 1, ref figure));
            }
        }

        [Fact]
        public void EachDataTableReadsBackWhatWasSet()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                int i = 0; double d = 0; string s = null;
                // Each of the seven tables is tested the same way. Index 1 holds an int, 2 a
                // double and 3 text, and each is read back by ref. The double and the text are
                // also read through the returning calls.
                Assert.Equal(0, core.setCalculationData(1, 5));
                Assert.Equal(0, core.getCalculationData(1, ref i));
                Assert.Equal(0, core.setCalculationData(2, 2.5));
                Assert.Equal(0, core.getCalculationData(2, ref d));
                Assert.Equal(0, core.setCalculationData(3, "a"));
                Assert.Equal(0, core.getCalculationData(3, ref s));
                // calculationData(2) must match the double read by ref, and calculationData2(3)
                // the text.
                Assert.Equal((5, 2.5, "a", 2.5, "a"), (i, d, s, core.calculationData(2), core.calculationData2(3)));

                // Camera data follows the same pattern, with its own values.
                Assert.Equal(0, core.setCameraData(1, 6));
                Assert.Equal(0, core.getCameraData(1, ref i));
                Assert.Equal(0, core.setCameraData(2, 3.5));
                Assert.Equal(0, core.getCameraData(2, ref d));
                Assert.Equal(0, core.setCameraData(3, "b"));
                Assert.Equal(0, core.getCameraData(3, ref s));
                Assert.Equal((6, 3.5, "b", 3.5, "b"), (i, d, s, core.cameraData(2), core.cameraData2(3)));

                // Link output data gets its own values, so a read that came from another table
                // would not match.
                Assert.Equal(0, core.setLinkOutputData(1, 7));
                Assert.Equal(0, core.getLinkOutputData(1, ref i));
                Assert.Equal(0, core.setLinkOutputData(2, 4.5));
                Assert.Equal(0, core.getLinkOutputData(2, ref d));
                Assert.Equal(0, core.setLinkOutputData(3, "c"));
                Assert.Equal(0, core.getLinkOutputData(3, ref s));
                Assert.Equal((7, 4.5, "c", 4.5, "c"), (i, d, s, core.linkOutputData(2), core.linkOutputData2(3)));

                // Nonprotocol output data is tested the same way.
                Assert.Equal(0, core.setNoprotocolOutputData(1, 8));
                Assert.Equal(0, core.getNoprotocolOutputData(1, ref i));
                Assert.Equal(0, core.setNoprotocolOutputData(2, 5.5));
                Assert.Equal(0, core.getNoprotocolOutputData(2, ref d));
                Assert.Equal(0, core.setNoprotocolOutputData(3, "d"));
                Assert.Equal(0, core.getNoprotocolOutputData(3, ref s));
                Assert.Equal((8, 5.5, "d", 5.5, "d"), (i, d, s, core.noprotocolOutputData(2), core.noprotocolOutputData2(3)));

                // Parallel data and parallel judge data are separate tables, each with its own
                // values.
                Assert.Equal(0, core.setParallelData(1, 9));
                Assert.Equal(0, core.getParallelData(1, ref i));
                Assert.Equal(0, core.setParallelData(2, 6.5));
                Assert.Equal(0, core.getParallelData(2, ref d));
                Assert.Equal(0, core.setParallelData(3, "e"));
                Assert.Equal(0, core.getParallelData(3, ref s));
                Assert.Equal((9, 6.5, "e", 6.5, "e"), (i, d, s, core.parallelData(2), core.parallelData2(3)));

                Assert.Equal(0, core.setParallelJudgeData(1, 10));
                Assert.Equal(0, core.getParallelJudgeData(1, ref i));
                Assert.Equal(0, core.setParallelJudgeData(2, 7.5));
                Assert.Equal(0, core.getParallelJudgeData(2, ref d));
                Assert.Equal(0, core.setParallelJudgeData(3, "f"));
                Assert.Equal(0, core.getParallelJudgeData(3, ref s));
                Assert.Equal((10, 7.5, "f", 7.5, "f"), (i, d, s, core.parallelJudgeData(2), core.parallelJudgeData2(3)));

                // The retry table is the last one checked, and it also covers an unset index.
                Assert.Equal(0, core.setRetryData(1, 11));
                Assert.Equal(0, core.getRetryData(1, ref i));
                Assert.Equal(0, core.setRetryData(2, 8.5));
                Assert.Equal(0, core.getRetryData(2, ref d));
                Assert.Equal(0, core.setRetryData(3, "g"));
                Assert.Equal(0, core.getRetryData(3, ref s));
                Assert.Equal((11, 8.5, "g", 8.5, "g"), (i, d, s, core.retryData(2), core.retryData2(3)));

                // Index 4 was never set in the retry table. The ref read gives -1000 and
                // retryData2 gives null.
                Assert.Equal(-1000, core.getRetryData(4, ref i));
                Assert.Null(core.retryData2(4));
            }
        }

        [Fact]
        public void PortsAndOutputsKeepTheirStates()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                // getPort reads 0 until putPort writes 1 for the same arguments. The same port
                // with last argument 2 still reads 0.
                Assert.Equal(0, core.getPort("IO", 0, 1));
                Assert.Equal(0, core.putPort("IO", 0, 1, 1));
                Assert.Equal(1, core.getPort("IO", 0, 1));
                Assert.Equal(0, core.getPort("IO", 0, 2));
                // The value given to putAll is the one GetAll returns.
                Assert.Equal(0, core.putAll("IO", 1));
                Assert.Equal(1, core.GetAll("IO"));
                Assert.Equal(0, core.runOut("IO", 1));
                // Starting and stopping the I/O monitor only need to return 0. The measure-out
                // setting starts at 0 and keeps what setMeasureOut gives it.
                Assert.Equal(0, core.ioMonitorStart());
                Assert.Equal(0, core.ioMonitorStop());
                Assert.Equal(0, core.getMeasureOut());
                Assert.Equal(0, core.setMeasureOut(1));
                Assert.Equal(1, core.getMeasureOut());
            }
        }

        [Fact]
        public void SensorSettingsAndTotals()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                int gain = 0;
                // Run mode starts at 0 on this connection and keeps the value it is set to.
                Assert.Equal(0, core.getRunMode());
                Assert.Equal(0, core.setRunMode(1));
                Assert.Equal(1, core.getRunMode());
                Assert.Equal(0, core.setSensorName("Line 1"));
                Assert.Equal("Line 1", core.sensorName());
                // System data is keyed by group and name. A name that was never set, such as
                // "Exposure", gives -1000.
                Assert.Equal(0, core.setSystemData("Camera", "Gain", 4));
                Assert.Equal(0, core.getSystemData("Camera", "Gain", ref gain));
                Assert.Equal(4, gain);
                Assert.Equal(-1000, core.getSystemData("Camera", "Exposure", ref gain));
                // The reported application version is the version of the assembly that holds
                // CoreRA.
                Assert.Equal(typeof(Omron.FQ_Control.CoreRA).Assembly.GetName().Version.ToString(), core.getApplicationVersion());

                // Three measurements are made: one with stat 1, then two with stat 0. Total 0
                // counts all 3, the first one included even though it raised no update. Total 1 is
                // the single stat-1 result, and total 2 the two stat-0 results.
                host.SetMark(1, 0.9, 0, 0, 0);
                core.measure();
                host.SetMark(0, 0, 0, 0, 0);
                core.measure();
                core.measure();
                Assert.Equal(new[] { 3.0, 1, 2 }, new[] { core.getTotalData(0), core.getTotalData(1), core.getTotalData(2) });
                // Total index 3 is out of range. clearTotalData brings total 0 back to 0.
                Assert.Equal(-1000, core.getTotalData(3));
                Assert.Equal(0, core.clearTotalData());
                Assert.Equal(0, core.getTotalData(0));
                Assert.Equal(0, core.saveData());
            }
        }

        [Fact]
        public void BackupSystemDataAndSceneGroupFilesRestoreTheirSettings()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                // All three files are saved with sensor name "A" and scene title "S". Both values
                // are then changed to "B" and "T", so each load shows what it restores.
                core.setSensorName("A");
                core.setSceneTitle(0, "S");
                Assert.Equal(0, core.saveBackupData(host.Folder + "backup"));
                Assert.Equal(0, core.saveSystemData(host.Folder + "system"));
                Assert.Equal(0, core.saveSceneGroup(host.Folder + "scenes"));
                core.setSensorName("B");
                core.setSceneTitle(0, "T");

                // The system file restores only the sensor name, and the scene-group file only the
                // scene title. The backup file restores both.
                Assert.Equal(0, core.loadSystemData(host.Folder + "system"));
                Assert.Equal(("A", "T"), (core.sensorName(), core.sceneTitle(0)));
                Assert.Equal(0, core.loadSceneGroup(host.Folder + "scenes"));
                Assert.Equal("S", core.sceneTitle(0));
                core.setSensorName("B");
                core.setSceneTitle(0, "T");
                Assert.Equal(0, core.loadBackupData(host.Folder + "backup"));
                Assert.Equal(("A", "S"), (core.sensorName(), core.sceneTitle(0)));
                // A missing system file gives -1000.
                Assert.Equal(-1000, core.loadSystemData(host.Folder + "missing"));
            }
        }

        [Fact]
        public void CalibrationAndDictionaryFilesLoadBack()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                // Calibration number 0 is selected at first. Loading calibration 2 from its file
                // makes 2 current, and the failed load of 3 leaves it at 2.
                Assert.Equal(0, core.calibrationNo());
                Assert.Equal(0, core.saveCalibration(2, host.Folder + "calibration"));
                Assert.Equal(0, core.loadCalibration(2, host.Folder + "calibration"));
                Assert.Equal(2, core.calibrationNo());
                Assert.Equal(-1000, core.loadCalibration(3, host.Folder + "missing"));
                Assert.Equal(2, core.calibrationNo());
                Assert.Equal(0, core.saveCalibrationGroup(host.Folder + "calibrations"));
                Assert.Equal(0, core.loadCalibrationGroup(host.Folder + "calibrations"));
                // Dictionary and dictionary-group files only need to save and load back with 0. A
                // missing group file gives -1000.
                Assert.Equal(0, core.saveDictionary(1, host.Folder + "dictionary"));
                Assert.Equal(0, core.loadDictionary(1, host.Folder + "dictionary"));
                Assert.Equal(0, core.saveDictionaryGroup(host.Folder + "dictionaries"));
                Assert.Equal(0, core.loadDictionaryGroup(host.Folder + "dictionaries"));
                Assert.Equal(-1000, core.loadDictionaryGroup(host.Folder + "missing"));
            }
        }

        [Fact]
        public void ImagesAndLoggingDataOfTheMeasurementsAreSaved()
        {
            using (Host host = new Host()) {
                OmronFQ2Control core = host.Core;
                // clearMeasureData after the first measurement leaves only the next two in the
                // log.
                host.SetMark(1, 0.9, 0, 0, 0);
                core.measure();
                Assert.Equal(0, core.clearMeasureData());
                core.measure();
                core.measure();
                Assert.Equal(0, core.saveLoggingData(host.Folder + "log"));
                // The lines start with 2 and 3, so the leading number keeps counting across the
                // clear. Stat, correlation, x, y and angle follow in the order SetMark takes them.
                Assert.Equal(new[] { "2,1,0.9,0,0,0", "3,1,0.9,0,0,0" }, File.ReadAllLines(host.Folder + "log"));
                // Stored image 2 is written at the full 752 x 480 camera size. Index 3 has no
                // stored image and gives -1000.
                Assert.Equal(0, core.saveImage(2, host.Folder + "image.bmp"));
                using (var image = Host.ReadBitmap(host.Folder + "image.bmp")) {
                    Assert.Equal(new System.Drawing.Size(752, 480), image.Size);
                }
                Assert.Equal(-1000, core.saveImage(3, host.Folder + "none.bmp"));
            }
        }
    }
}
