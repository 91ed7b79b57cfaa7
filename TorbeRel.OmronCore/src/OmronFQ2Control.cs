/*
 * Wraps an Omron FQ_Control CoreRA sensor connection in a COM-visible ActiveX control, so COM
 * clients can connect to a sensor, drive it and receive its events. The constructor creates the
 * CoreRA and forwards its process-started, process-closed and error events. When a process starts,
 * the handler reaches CoreRA's view model through reflection, subscribes to display-data updates,
 * and briefly attaches a hidden image window. Each display update with a new measure count is
 * parsed into status, score, position and angle. That result moves the crosshairs of a registered
 * view window, is optionally saved as an annotated bitmap under the log directory, and is raised
 * as OnMeasureDataUpdate with a UTC timestamp. Most other public methods forward one call to
 * CoreRA and turn any exception into -1000 or null, while static functions write and remove the
 * registry keys a COM container needs.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorbeRel.OmronCore
{

    /// <summary>
    /// ClassInterfaceType.None means COM clients reach the object only through IOmronFQ2Control,
    /// and events only through IOmronFQ2ControlEvents. The Guid is the CLSID whose registry key
    /// RegisterClass and UnregisterClass receive.
    /// </summary>
    [
    ProgId("TorbeRel.OmronFQ2Control"),
    ClassInterface(ClassInterfaceType.None),
    ComDefaultInterface(typeof(IOmronFQ2Control)),
    ComSourceInterfaces(typeof(IOmronFQ2ControlEvents))
    ]
    [ComVisible(true)]
    [Guid("6049C30A-2C1C-4988-B9D8-645103554C54")]
    public class OmronFQ2Control : IOmronFQ2Control
    {

        #region Attributes

        /// <summary>
        /// Created once in the constructor, and every property, wrapper and handler goes through
        /// this instance. The event subscriptions are on this instance, so assigning another CoreRA
        /// to this public field would leave them attached to the old one.
        /// </summary>
        public Omron.FQ_Control.CoreRA coreRA;
        /// <summary>
        /// Set only through RegisterViewWindow and cleared through UnregisterViewWindow. While it
        /// is null, crosshair updates are skipped and the hidden image window disconnects itself
        /// instead of being handed over.
        /// </summary>
        private IOmronViewControl viewWindow = null;
        /// <summary>
        /// Taken from CoreRA's view model on each process start, and DispDataReceived is subscribed
        /// on it. CreateBitmap reads its display configuration, so both depend on a process having
        /// started at least once.
        /// </summary>
        private Omron.FQDotNet.SensorModel sensorModel;
       /// <summary>
       /// Owner of sensorModel, kept because CreateBitmap reads the image window size from it.
       /// </summary>
       private Omron.FQDotNet.SensorViewModel sensorViewModel;
        /// <summary>
        /// Lives only from construction until the first process start, where it is disposed and set
        /// to null.
        /// </summary>
        private Omron.FQ_Control.FlowWindow flowWnd;
        /// <summary>
        /// Measure count of the last display data acted on. Further updates with the same count are
        /// ignored, so repeated display data for one measurement triggers at most one crosshair
        /// move and one event.
        /// </summary>
        private uint lastMeasureCount = 0;
        /// <summary>
        /// Needed beside lastMeasureCount because a first measure count of 0 would otherwise equal
        /// the initial value and be ignored.
        /// </summary>
        private bool lastMeasureCountIsSet = false;
        /// <summary>
        /// Null turns picture saving off. It is set by setLogDirectory and used as a plain string
        /// prefix, so it is expected to end with a path separator.
        /// </summary>
        private string pictureLogPath = null;

        /// <summary>
        /// Raised at the end of CoreRA_ProcessStarted, after the model subscription and the hidden
        /// window handling are done.
        /// </summary>
        public event ProcessStartedEventHandler OnProcessStarted;
        /// <summary>
        /// Raised without arguments when CoreRA reports its process closed; no state of this
        /// control is reset at that point.
        /// </summary>
        public event ProcessClosedEventHandler OnProcessClosed;
        /// <summary>
        /// Receives CoreRA's error kind unchanged.
        /// </summary>
        public event ErrorProcedureEventHandler OnErrorOccured;
        /// <summary>
        /// Raised with timestamp, status, x, y, angle and score in that order, from
        /// SensorModel_DispDataReceived only.
        /// </summary>
        public event MeasureDataUpdateEventHandler OnMeasureDataUpdate;
        #endregion Attributes
        #region Properties

        /// <summary>
        /// Forwards directly to CoreRA without storing a copy. The connect overloads assign it
        /// before starting a connection when they are given a non-empty sensor address.
        /// </summary>
        [ComVisible(true)]
        public string IpAddress {
            get { return coreRA.IpAddress; }
            set {coreRA.IpAddress = value; }
        }

        /// <summary>
        /// Read from CoreRA on each access, so it reflects the current connection state without
        /// caching.
        /// </summary>
        [ComVisible(true)]
        public bool IsConnected { get { return coreRA.IsConnected; } }

        #endregion Properties
        #region Methods

        /// <summary>
        /// Each instance owns its own CoreRA. The three handlers attached here stay attached for
        /// the lifetime of the object and are never removed.
        /// </summary>
        public OmronFQ2Control()
        {
            coreRA = new Omron.FQ_Control.CoreRA();
            coreRA.ProcessStarted += new Omron.FQ_Control.CoreRA.ProcessStartedEventHandler(CoreRA_ProcessStarted);
            coreRA.ProcessClosed += new Omron.FQ_Control.CoreRA.ProcessClosedEventHandler(CoreRA_ProcessClosed);
            coreRA.ErrorProc += new Omron.FQ_Control.CoreRA.ErrorProcEventHandler(CoreRA_ErrorProc);

            // The same transfer size is set again in CoreRA_ProcessStarted, just before the hidden
            // image window is created.
            coreRA.DispImageTransferSize = 376;

            // Connected to CoreRA right away so it exists before any process starts. It is used
            // there once to select the first measure item and then disposed.
            flowWnd = new Omron.FQ_Control.FlowWindow();
            flowWnd.ConnectCoreRAComponent = coreRA;

        }

        /// <summary>
        /// With no subscriber attached, the error kind is dropped.
        /// </summary>
        private void CoreRA_ErrorProc(int errorKind)
        {
            if (OnErrorOccured != null) OnErrorOccured(errorKind);
        }

        /// <summary>
        /// Only the notification passes through; the sender argument is discarded.
        /// </summary>
        private void CoreRA_ProcessClosed(object sender)
        {
            if (OnProcessClosed != null) OnProcessClosed();
        }

        /// <summary>
        /// Runs on every process start, not only the first. It rebinds to the current view model,
        /// uses the flow window once if it still exists, and briefly attaches a hidden image
        /// window. OnProcessStarted is raised only after all of that, so subscribers see the
        /// control fully wired.
        /// </summary>
        private void CoreRA_ProcessStarted(object sender)
        {
            // Unhooks the previous model before sensorModel is replaced. This keeps an old model
            // from still feeding this handler, and keeps a reused model from being subscribed
            // twice.
            if (sensorModel != null) {
                sensorModel.DispDataReceived -= SensorModel_DispDataReceived;
            }

            // The view model is read from CoreRA's non-public instance field named viewModel. Both
            // NonPublic and Instance binding flags are needed for GetField to see a private
            // instance field.
            FieldInfo vm = typeof(Omron.FQ_Control.CoreRA).GetField("viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            sensorViewModel = (Omron.FQDotNet.SensorViewModel)(vm.GetValue(coreRA));
            // The display-data model is taken from that view model, and both references are kept
            // for later use in CreateBitmap.
            sensorModel = sensorViewModel.model;

            sensorModel.DispDataReceived += SensorModel_DispDataReceived;

            // dispose flowwindow so that there are no unused images
            // select measurement item 1
            if (flowWnd != null)
            {
                // The selection is set before Dispose because the window cannot be used
                // afterwards. Setting the field to null makes every later process start skip this
                // block.
                flowWnd.SelectedItemKind = Omron.FQ_Control.ITEM_KIND.MEASURE_WINDOW;
                flowWnd.SelectedItemNo = 1;
                flowWnd.Dispose();
                flowWnd = null;
            }

            // create an invisible imagewindow to enforce the creation of dispData from measurements
            // (otherwise the delegates of CoreRA would receive camera updates and not have to do a new measurement)
            coreRA.DispImageTransferSize = 376;
            // The window is configured and connected, then either disconnected or handed over, and
            // disposed before this method goes on. It is never shown or added to a form here.
            Omron.FQ_Control.ImageWindow invisibleOmronCameraImageWnd = new Omron.FQ_Control.ImageWindow();
            invisibleOmronCameraImageWnd.ConnectCoreRAComponent = coreRA;
            invisibleOmronCameraImageWnd.FollowFlow = 0;
            invisibleOmronCameraImageWnd.ImageOrigin = new System.Drawing.Point(0, 0);
            invisibleOmronCameraImageWnd.ImageVisible = 1;
            invisibleOmronCameraImageWnd.Location = new System.Drawing.Point(1000, 1000);
            invisibleOmronCameraImageWnd.Magnification = 1.0D;
            invisibleOmronCameraImageWnd.Margin = new System.Windows.Forms.Padding(0);
            invisibleOmronCameraImageWnd.Name = "invisibleOmronCameraImageWnd";
            invisibleOmronCameraImageWnd.Size = new System.Drawing.Size(752, 502);
            // Without a registered view window, the hidden window drops its CoreRA connection
            // itself. With one, the view window is asked to reconnect and is given this control
            // rather than the CoreRA instance.
            if (viewWindow == null) {
                invisibleOmronCameraImageWnd.ConnectCoreRAComponent = null;
            } else {
                viewWindow.ReconnectToCoreRA(this);
            }
            invisibleOmronCameraImageWnd.Dispose();
            invisibleOmronCameraImageWnd = null;


            // but as this is useless, the measure window should be changed to make measurements faster.

            Omron.FQDotNet.IMAGE_WINDOW_INFO image_window_info;
            image_window_info.originX = image_window_info.originY = image_window_info.ctrlNo = image_window_info.subNo = (int)(image_window_info.unitNo = image_window_info.windowNo = image_window_info.flagDispPosition = 0);
            image_window_info.fitFlag = 1;
            image_window_info.imageX = 376;
            image_window_info.imageY = 240;
            image_window_info.itemFlag = 4;
            image_window_info.ratio = -1.0d;
            image_window_info.skip = 2;

            if (OnProcessStarted != null) {
                OnProcessStarted();
            }
        }

        /// <summary>
        /// Existing comments say what is sent. Values are parsed from the display text on every
        /// update, but crosshairs, bitmap and event follow only when the measure count changes.
        /// </summary>
        private void SensorModel_DispDataReceived(object sender, Omron.FQDotNet.DISP_DATA dispData) {
            // do nothing with the picture here, but send the values via a custom-defined event.
            // don't ask for statuses: the GUI might unsubscribe when switching measurement ("scene")

            int stat; uint measureCount;
            // The readings are narrowed to float by the casts below, so any precision beyond float
            // is lost before the event is raised.
            float x, y, a, s;

            // Count is checked before Take(5), so a null text block, fewer than five items, or any
            // non-REAL item among the first five all lead to status -1. In that case no GetReal
            // call is made.
            if (dispData.Text == null || dispData.Text.count < 5 || !dispData.Text.TextData.Take(5).All(e => e.DataType.type == Omron.FQDotNet.TYPE_DATA.REAL)) {
                stat = -1; // codes: -1: GUI Error, 0: Not found, 1: OK, >1: multiple Marks found.
                x = y = a = s = 0.0f;
            } else {
                // Fixed layout of the first five items: 0 status, 1 score, 2 x, 3 y, 4 angle. The
                // int cast truncates toward zero, so a status of 2.9 becomes 2.
                stat = (int)dispData.Text.TextData[0].GetReal();
                s = (float)dispData.Text.TextData[1].GetReal();
                x = (float)dispData.Text.TextData[2].GetReal();
                y = (float)dispData.Text.TextData[3].GetReal();
                a = (float)dispData.Text.TextData[4].GetReal();
            }


            measureCount = dispData.MeasureRecord.measCount; // get this from dispData, because dispData.Text.TextData[1]TextData[0] is almost always 0
            // send updates when image changes or no update has been sent yet
            if (measureCount != lastMeasureCount || !lastMeasureCountIsSet) {

                // Crosshairs are moved even for the very first count, which is never raised as an
                // event. Only stat == 1 passes true, so error, not-found and multiple-mark results
                // all pass false with whatever coordinates were parsed.
                if (viewWindow != null) {
                    viewWindow.SetCrossHairsPosition(stat == 1, x, y, a);
                }

                if (lastMeasureCountIsSet) { // don't send the first result since the view window gets constructed after!
                    // One timestamp serves both as the bitmap file name and as the event's first
                    // argument. This lets a saved picture be matched to its event, e.g. event
                    // value N is saved as N.bmp.
                    var ts = GetTimestamp();

                    // Saving runs synchronously inside this handler and before the event is
                    // raised, so a slow disk delays every subscriber.
                    if (!String.IsNullOrEmpty(pictureLogPath)) {
                        CreateBitmap(dispData, ts);
                    }

                    if (OnMeasureDataUpdate != null) {
                        OnMeasureDataUpdate(ts, stat, x, y, a, s);
                    }
                }
                // Updated after the branch in both cases. The first update therefore only primes
                // the state, and the second distinct count is the first one reported.
                lastMeasureCount = measureCount;
                lastMeasureCountIsSet = true;
            }
        }

        /// <summary>
        /// Builds a 24-bit RGB bitmap from the display image and annotates it from the same text
        /// items the caller parses. It then saves it below pictureLogPath in a folder named from
        /// the leading digits of bmpNumber. Errors during saving are swallowed, but errors before
        /// the save reach the caller.
        /// </summary>
        protected void CreateBitmap(Omron.FQDotNet.DISP_DATA dispData, ulong bmpNumber) {
            // Needs sensorModel, so it can only work after a process has started. The image window
            // info read here decides the bitmap size.
            Omron.FQDotNet.IMAGE_WINDOW_INFO imageWindowInfo = sensorModel.DispConfig.ImageWindowInfo;
            int width, height;

            // cameras with quadratic image size (420 px) automatically double resolution to 840px. we don't want this, because it makes image processing much slower.
            if (imageWindowInfo.fitFlag == 1) { // (0: fix magnification, 1: fit window)
                // With fitFlag 1 the size is the view model's window size divided by skip. For
                // example, a 752 by 480 window with skip 2 gives 376 by 240; integer division
                // drops any remainder.
                width = sensorViewModel.ImagewindowSize.Width / (int)imageWindowInfo.skip;
                height = sensorViewModel.ImagewindowSize.Height / (int)imageWindowInfo.skip;
            } else { // with imageWindowInfo.fitFlag == 0, skip is always 2, so height = 2*640/2 = 640 (sick multicam 090)
                width = imageWindowInfo.imageX;
                height = imageWindowInfo.imageY;
            }
            // Byte count of three planes of width * height bytes each, e.g. 376 * 240 * 3 =
            // 270720. It is passed as the size of the planar source data.
            int size = 3 * width * height;

            // The bitmap is disposed when this using block ends, after the save attempt, whether
            // or not saving succeeded.
            using (System.Drawing.Bitmap bmNew = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb)) {
                // Open the bitmap.
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, width, height);
                // Locked read-write in the same 24-bit format so Scan0 can be written directly.
                // The lock is released before Graphics.FromImage draws on the bitmap.
                System.Drawing.Imaging.BitmapData bitmapDataSave = bmNew.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                // Only PLANAR data is copied. For any other format the bitmap keeps the pixels it
                // was created with, and only the annotation is drawn on it.
                if (dispData.MeasureWindowInfo.format == (uint)Omron.FQDotNet.ENCODEORDER.PLANAR) {
                    // An interleaved planar image. For other formats, the image data may be in buffer1. 
                    // For some sensors, there are two images. One for the sensor itself, and one for external output.
                    // And/or, there may be multiple images passed from the sensor, as in 2D W cameras,
                    // which have a full resolution overview color bitmap, and a monochrome calculation bitmap.

                    // get data of rgb image
                    System.Runtime.InteropServices.GCHandle gch = System.Runtime.InteropServices.GCHandle.Alloc(dispData.Image, System.Runtime.InteropServices.GCHandleType.Pinned);
                    // The handle pins the managed image array so its address stays valid during
                    // the native copy, and it is freed right after. The destination stride is
                    // passed separately from 3 * width because GDI+ pads each row to a multiple of
                    // four bytes. Math.Abs covers the negative stride of a bottom-up bitmap; for
                    // width 376 both values are 1128.
                    IntPtr pImage = gch.AddrOfPinnedObject();

                    // convert planar to interleaved images
                    Omron.FQDotNet.MarshalUtils.PlanarToInterleaved(pImage, bitmapDataSave.Scan0, (uint)size, 3, 3 * (uint)width, (uint)Math.Abs(bitmapDataSave.Stride));
                    gch.Free();
                }

                // Close the bitmap.
                bmNew.UnlockBits(bitmapDataSave);



                // parse measurement data to annotate image.
                float stat = -1.0f, x = 0.0f, y = 0.0f, a = 0.0f;
                // Same validation as in SensorModel_DispDataReceived, but the score is not read
                // here. When validation fails, stat stays -1 and the picture is labelled as a
                // camera error.
                if (dispData.Text != null && dispData.Text.count >= 5 && dispData.Text.TextData.Take(5).All(e => e.DataType.type == Omron.FQDotNet.TYPE_DATA.REAL)) {
                    // The status is truncated to int and then stored as a float. The exact
                    // comparisons below against 1.0f and 0.0f therefore act on whole numbers.
                    stat = (int)dispData.Text.TextData[0].GetReal();
                    x = (float)dispData.Text.TextData[2].GetReal();
                    y = (float)dispData.Text.TextData[3].GetReal();
                    a = (float)dispData.Text.TextData[4].GetReal();
                }

                // Both the Graphics and the Font are disposed at the end of this block. The font
                // is created even when only crosshairs are drawn.
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmNew))
                using (System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12)) {
                    // Branch order matters: 1 draws crosshairs and 0 writes Not found. Any other
                    // positive value writes the number of marks, and negative values such as -1
                    // write the camera error text.
                    if (stat == 1.0f) { // if mark found
                        using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Red, 2)) {
                            // Maps sensor coordinates to pixels with the origin at the image
                            // centre and y pointing up. x = 0 lands at width/2 and x = 376 at the
                            // right edge; y = 0 lands at height/2 and y = 240 at the top. For
                            // example, with width 376 and x = 188 the centre is at 376 * 0.75 =
                            // 282.
                            g.TranslateTransform(width * (x / 752.0f + 0.5f), height * (y / (-480.0f) + 0.5f));
                            // Rotates by -a degrees around that point, because GDI+ turns positive
                            // angles clockwise on a screen whose y axis points down.
                            g.RotateTransform(-a);
                            // Shifting back by half the image size places the lines below, which
                            // are written around (width/2, height/2), exactly on the translated
                            // and rotated point. Each arm reaches 10 pixels from the centre,
                            // giving a 20 pixel cross.
                            g.TranslateTransform(-width / 2.0f, -height / 2.0f);
                            g.DrawLine(pen, new System.Drawing.PointF(width / 2.0f - 10, height / 2.0f), new System.Drawing.PointF(width / 2.0f + 10, height / 2.0f));
                            g.DrawLine(pen, new System.Drawing.PointF(width / 2.0f, height / 2.0f - 10), new System.Drawing.PointF(width / 2.0f, height / 2.0f + 10));
                        }
                    } else if (stat == 0.0f) {
                        g.DrawString("Not found", font, System.Drawing.Brushes.Red, 10, 10);
                    } else if (stat > 0) {
                        // stat is printed with default float formatting, e.g. three marks show as
                        // multiple marks found (3).
                        g.DrawString(String.Format("multiple marks found ({0})", stat), font, System.Drawing.Brushes.Red, 10, 10);
                    } else {
                        g.DrawString(String.Format("camera error {0}", stat), font, System.Drawing.Brushes.Red, 10, 10);
                    }
                }

                // save picture into directory structure: <pictureLogPath>YYYYMMDD\YYYYMMDDhhmmss
                try {
                    // Dividing by 1000000 drops the six hour, minute and second digits, so all
                    // pictures of one UTC day share a folder. For example, a number ending in
                    // 05140709 gives a folder name ending in 05.
                    string dateFolder = pictureLogPath + (bmpNumber / 1000000).ToString() + "\\";
                    // CreateDirectory does nothing when the folder already exists, so it is safe
                    // to call on every save. Any exception from it or from Save is caught, and
                    // that picture is dropped without notice.
                    System.IO.Directory.CreateDirectory(dateFolder);
                    bmNew.Save(dateFolder + bmpNumber.ToString() + ".bmp");
                } catch (Exception) {
                }
            } // scope of bmNew, dispose later.
        }

        /// <summary>
        /// Packs the current UTC time into a decimal number read as YYYYMMDDhhmmss, multiplying
        /// each field by a power of 100 and the four-digit year by 10000000000. For example, day 5,
        /// hour 14, minute 7 and second 9 contribute 5000000 + 140000 + 700 + 9. Calls within the
        /// same second return the same value, so their bitmaps get the same file name.
        /// </summary>
        protected ulong GetTimestamp() {
            DateTime now = DateTime.UtcNow;
            return (ulong)(now.Second) + (ulong)(now.Minute) * 100 + (ulong)(now.Hour) * 10000 + (ulong)(now.Day) * 1000000 + (ulong)(now.Month) * 100000000 + (ulong)(now.Year) * 10000000000;
        }

        /// <summary>
        /// Hands the control itself back to COM callers as a plain object.
        /// </summary>
        [ComVisible(true)]
        public object getControlInstance()
        {
            return this;
        }

        /// <summary>
        /// A non-empty path turns on CoreRA's data and image logging into path + tmp and also
        /// enables bitmap saving. An empty or null path only turns bitmap saving off and leaves
        /// CoreRA's logging settings as they were.
        /// </summary>
        [ComVisible(true)]
        public void setLogDirectory(string path)
        {
            if (!String.IsNullOrEmpty(path)) {
                pictureLogPath = path;

                coreRA.LoggingEnabled = true;
                // The folder name is built by plain concatenation, so path should end with a
                // separator. For example, logs\ gives logs\tmp, while logs gives logstmp.
                coreRA.DataLoggingDirectory = path + "tmp";
                coreRA.ImageLoggingDirectory = path + "tmp";
                coreRA.ImageLoggingFileSave = true;
                coreRA.DataLoggingFileSave = true;

                // create path if not exists
                try {
                    // If either CreateDirectory throws, bitmap saving is switched off again by
                    // clearing pictureLogPath. The CoreRA logging settings assigned above stay as
                    // they are.
                    System.IO.Directory.CreateDirectory(path);
                    System.IO.Directory.CreateDirectory(coreRA.DataLoggingDirectory); // not required, but make sure they are equal, as they should be used for external annotations.
                } catch (Exception e) {
                    pictureLogPath = null;
                }
            } else {
                pictureLogPath = null;
            }
        }

        [ComVisible(true)]
        public int assignMeasureItem(string itemIdent)
        {
            // Every forwarding method from here on follows this pattern. The CoreRA result is
            // returned unchanged, and any exception becomes -1000 for int and double results or
            // null for string results.
            try {
                return coreRA.AssignMeasureItem(itemIdent);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int assignPositionItem(string itemIdent)
        {
            try {
                return coreRA.AssignPositionItem(itemIdent);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double calculationData(int dataNo)
        {
            try {
                return coreRA.CalculationData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string calculationData2(int dataNo)
        {
            try {
                // Passes a fixed second argument of 1 to CoreRA, as every string getter whose name
                // ends in 2 does.
                return coreRA.CalculationData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int calibrationNo()
        {
            try {
                return coreRA.CalibrationNo();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double cameraData(int dataNo)
        {
            try {
                return coreRA.CameraData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string cameraData2(int dataNo)
        {
            try {
                return coreRA.CameraData2(dataNo);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Changes the scene in CoreRA only. lastMeasureCount is not reset here, so the next update
        /// is reported only if its measure count differs from the last one seen.
        /// </summary>
        [ComVisible(true)]
        public int changeScene(int sceneNo)
        {
            try {
                return coreRA.ChangeScene(sceneNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int clearError()
        {
            try {
                return coreRA.ClearError();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int clearMeasureData()
        {
            try {
                // Does not touch this control's own measure-count state or log directory.
                return coreRA.ClearMeasureData();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int clearScene(int sceneNo)
        {
            try {
                return coreRA.ClearScene(sceneNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int clearTotalData()
        {
            try {
                return coreRA.ClearTotalData();
            } catch (Exception) {
                return -1000;
            }
        }

        #region connect, disconnect

        /// <summary>
        /// An empty or null sensorIp keeps the address already held in IpAddress. An empty or null
        /// myIp selects the ConnectStart overload without a local address, and ConnectStart's
        /// return code is passed straight back.
        /// </summary>
        [ComVisible(true)]
        public int connect(string sensorIp, string myIp)
        {
            try {
                if (!String.IsNullOrEmpty(sensorIp)) {
                    IpAddress = sensorIp;
                }

                int rc;
                if (String.IsNullOrEmpty(myIp)) {
                    rc = coreRA.ConnectStart();
                } else {
                    rc = coreRA.ConnectStart(myIp);
                }
                return rc;

            } catch (Exception e) {
                return -1000;
            }
        }


        /// <summary>
        /// Behaves like the two-argument overload called with no local address.
        /// </summary>
        [ComVisible(true)]
        public int connect(string sensorIp)
        {
            try {
                if (!String.IsNullOrEmpty(sensorIp)) {
                    IpAddress = sensorIp;
                }
                return coreRA.ConnectStart();

            } catch (Exception e) {
                return -1000;
            }
        }

        /// <summary>
        /// Returns CoreRA's code and leaves viewWindow, sensorModel and the measure-count state as
        /// they are.
        /// </summary>
        [ComVisible(true)]
        public int disconnect()
        {
            try {                
                return coreRA.Disconnect();
            } catch (Exception) {
                return -1000;
            }
        }

        #endregion connect, disconnect

        [ComVisible(true)]
        public int copyMeasureItem(int itemNo)
        {
            try {
                return coreRA.CopyMeasureItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int copyPositionItem(int itemNo)
        {
            try {
                return coreRA.CopyPositionItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int copyScene(int sourceSceneNo, int destinationSceneNo)
        {
            try {
                return coreRA.CopyScene(sourceSceneNo, destinationSceneNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int deleteMeasureItem(int itemNo)
        {
            try {
                return coreRA.DeleteMeasureItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int deletePositionItem(int itemNo)
        {
            try {
                return coreRA.DeletePositionItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int GetAll(string ioIdent)
        {
            try {
                // ioIdent is passed to CoreRA unchanged; no validation happens here.
                return coreRA.GetAll(ioIdent);
            } catch (Exception) {
                return -1000;
            }
        }
        
        [ComVisible(true)]
        public string getApplicationVersion()
        {
            try {
                // Passes a fixed argument of 0 to CoreRA.
                return coreRA.GetApplicationVersion(0);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// The ref overloads let COM callers choose int, double or string. The method returns
        /// CoreRA's status code, and the value itself comes back through data.
        /// </summary>
        [ComVisible(true)]
        public int getCalculationData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetCalculationData(dataNo, ref data);
            } catch (Exception e) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getCalculationData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetCalculationData(dataNo, ref data);
            } catch (Exception e) {
                return -1000;
            }
        }

        /// <summary>
        /// String overloads of the ref getters pass a fixed trailing 0 to CoreRA, except
        /// getCameraData.
        /// </summary>
        [ComVisible(true)]
        public int getCalculationData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetCalculationData(dataNo, ref data, 0);
            } catch (Exception e) {
                return -1000;
            }
        }

        /// <summary>
        /// Unlike the other ref string getters, no trailing argument is passed here.
        /// </summary>
        [ComVisible(true)]
        public int getCameraData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetCameraData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getCameraData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetCameraData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getCameraData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetCameraData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getErrorCode()
        {
            try {
                return coreRA.GetErrorCode();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getLinkOutputData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetLinkOutputData(dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getLinkOutputData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetLinkOutputData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getLinkOutputData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetLinkOutputData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getMeasureItemData(int itemNo, int dataNo, ref double data)
        {
            try {
                return coreRA.GetMeasureItemData(itemNo, dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getMeasureItemData(int itemNo, int dataNo, ref int data)
        {
            try {
                return coreRA.GetMeasureItemData(itemNo, dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getMeasureItemData(int itemNo, int dataNo, ref string data)
        {
            try {
                return coreRA.GetMeasureItemData(itemNo, dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getMeasureItemFigure(int itemNo, int figureNo, ref int[] figure)
        {
            try {
                // The figure array is passed by ref, so CoreRA may hand back a different array to
                // the caller.
                return coreRA.GetMeasureItemFigure(itemNo, figureNo, ref figure);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getMeasureOut()
        {
            try {
                return coreRA.GetMeasureOut();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getNoprotocolOutputData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetNoprotocolOutputData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getNoprotocolOutputData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetNoprotocolOutputData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getNoprotocolOutputData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetNoprotocolOutputData(dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetParallelData(dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetParallelData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetParallelData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelJudgeData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetParallelJudgeData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelJudgeData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetParallelJudgeData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getParallelJudgeData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetParallelJudgeData(dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getPort(string ioIdent, int portKind, int portNo)
        {
            try {
                // Port kind and number go to CoreRA as given, with no range check in this wrapper.
                return coreRA.GetPort(ioIdent, portKind, portNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getPositionItemData(int itemNo, int dataNo, ref string data)
        {
            try {
                return coreRA.GetPositionItemData(itemNo, dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getPositionItemData(int itemNo, int dataNo, ref int data)
        {
            try {
                return coreRA.GetPositionItemData(itemNo, dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getPositionItemData(int itemNo, int dataNo, ref double data)
        {
            try {
                return coreRA.GetPositionItemData(itemNo, dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getPositionItemFigure(int itemNo, int figureNo, ref int[] figure)
        {
            try {
                return coreRA.GetPositionItemFigure(itemNo, figureNo, ref figure);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getRetryData(int dataNo, ref double data)
        {
            try {
                return coreRA.GetRetryData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getRetryData(int dataNo, ref string data)
        {
            try {
                return coreRA.GetRetryData(dataNo, ref data, 0);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getRetryData(int dataNo, ref int data)
        {
            try {
                return coreRA.GetRetryData(dataNo, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getRunMode()
        {
            try {
                return coreRA.GetRunMode();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int getSystemData(string dataIdent0, string dataIdent1, ref int data)
        {
            try {
                return coreRA.GetSystemData(dataIdent0, dataIdent1, ref data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double getTotalData(int kind)
        {
            try {
                // Returns a double, so a failure arrives as -1000.0.
                return coreRA.GetTotalData(kind);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int imageUpdate()
        {
            try {
                // Only CoreRA's return code comes back here; any image data reaches this control
                // through DispDataReceived.
                return coreRA.ImageUpdate();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int ioMonitorStart()
        {
            try {
                return coreRA.IoMonitorStart();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int ioMonitorStop()
        {
            try {
                return coreRA.IoMonitorStop();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double linkOutputData(int dataNo)
        {
            try {
                return coreRA.LinkOutputData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string linkOutputData2(int dataNo)
        {
            try {
                return coreRA.LinkOutputData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int loadBackupData(string fileName)
        {
            try {
                // fileName is passed unchanged; it is not combined with pictureLogPath or any
                // other folder.
                return coreRA.LoadBackupData(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadCalibration(int calibrationNo, string fileName)
        {
            try {
                return coreRA.LoadCalibration(calibrationNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadCalibrationGroup(string fileName)
        {
            try {
                return coreRA.LoadCalibrationGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadDictionary(int dictionaryNo, String fileName)
        {
            try {
                return coreRA.LoadDictionary(dictionaryNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadDictionaryGroup(string fileName)
        {
            try {
                return coreRA.LoadDictionaryGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadScene(int sceneNo, string fileName)
        {
            try {
                // Loads into the given scene number only and does not switch the current scene.
                return coreRA.LoadScene(sceneNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadSceneGroup(string fileName)
        {
            try {
                return coreRA.LoadSceneGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int loadSystemData(string fileName)
        {
            try {
                return coreRA.LoadSystemData(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int measure()
        {
            // Returns only CoreRA's code. Parsed results are reported separately through
            // OnMeasureDataUpdate when display data with a new measure count arrives.
            try {
                return coreRA.Measure();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int measureItemCount()
        {
            try {
                return coreRA.MeasureItemCount();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double measureItemData(int itemNo, int dataNo)
        {
            try {
                return coreRA.MeasureItemData(itemNo, dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string measureItemData2(int itemNo, int dataNo)
        {
            try {
                // Like the other string getters ending in 2, it passes a fixed trailing 1 and
                // returns null on any exception.
                return coreRA.MeasureItemData2(itemNo, dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public string measureItemIdent(int itemNo)
        {
            try {
                return coreRA.MeasureItemIdent(itemNo);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int measureItemJudge(int itemNo)
        {
            try {
                return coreRA.MeasureItemJudge(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string measureItemTitle(int itemNo)
        {
            try {
                return coreRA.MeasureItemTitle(itemNo);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public double noprotocolOutputData(int dataNo)
        {
            try {
                return coreRA.NoprotocolOutputData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string noprotocolOutputData2(int dataNo)
        {
            try {
                return coreRA.NoprotocolOutputData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public double parallelData(int dataNo)
        {
            try {
                return coreRA.ParallelData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string parallelData2(int dataNo)
        {
            try {
                return coreRA.ParallelData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public double parallelJudgeData(int dataNo)
        {
            try {
                return coreRA.ParallelJudgeData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string parallelJudgeData2(int dataNo)
        {
            try {
                return coreRA.ParallelJudgeData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int positionItemCount()
        {
            try {
                return coreRA.PositionItemCount();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double positionItemData(int itemNo, int dataNo)
        {
            try {
                return coreRA.PositionItemData(itemNo, dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string positionItemData2(int itemNo, int dataNo)
        {
            try {
                return coreRA.PositionItemData2(itemNo, dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public string positionItemIdent(int itemNo)
        {
            try {
                return coreRA.PositionItemIdent(itemNo);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int positionItemJudge(int itemNo)
        {
            try {
                return coreRA.PositionItemJudge(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string positionItemTitle(int itemNo)
        {
            try {
                return coreRA.PositionItemTitle(itemNo);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int putAll(string ioIdent, int state)
        {
            try {
                // state is forwarded as an int without checks.
                return coreRA.PutAll(ioIdent, state);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int putPort(string ioIdent, int portKind, int portNo, int state)
        {
            try {
                return coreRA.PutPort(ioIdent, portKind, portNo, state);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int refreshImageWindow()
        {
            try {
                // Forwards to CoreRA only; the hidden image window from CoreRA_ProcessStarted no
                // longer exists at this point.
                return coreRA.RefreshImageWindow();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int reMeasure(int preImageNo)
        {
            try {
                // The two reMeasure overloads choose between a stored image number and an image
                // file name.
                return coreRA.ReMeasure(preImageNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int reMeasure(string imagefileName)
        {
            try {
                return coreRA.ReMeasure(imagefileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public double retryData(int dataNo)
        {
            try {
                return coreRA.RetryData(dataNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string retryData2(int dataNo)
        {
            try {
                return coreRA.RetryData2(dataNo, 1);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int runOut(string ioIdent, int state)
        {
            try {
                return coreRA.RunOut(ioIdent, state);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveBackupData(string fileName)
        {
            try {
                return coreRA.SaveBackupData(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveCalibration(int calibrationNo, string fileName)
        {
            try {
                return coreRA.SaveCalibration(calibrationNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveCalibrationGroup(string fileName)
        {
            try {
                return coreRA.SaveCalibrationGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveData()
        {
            try {
                return coreRA.SaveData();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveDictionary(int dictionaryNo, string fileName)
        {
            try {
                return coreRA.SaveDictionary(dictionaryNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveDictionaryGroup(string fileName)
        {
            try {
                return coreRA.SaveDictionaryGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveImage(int preImageNo, string fileName)
        {
            try {
                // Saves through CoreRA and is independent of the bitmap saving done by
                // CreateBitmap.
                return coreRA.SaveImage(preImageNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveLoggingData(string fileName)
        {
            try {
                return coreRA.SaveLoggingData(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveScene(int sceneNo, string fileName)
        {
            try {
                return coreRA.SaveScene(sceneNo, fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveSceneGroup(string fileName)
        {
            try {
                return coreRA.SaveSceneGroup(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int saveSystemData(string fileName)
        {
            try {
                return coreRA.SaveSystemData(fileName);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int sceneCount()
        {
            try {
                return coreRA.SceneCount();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int sceneNo()
        {
            try {
                return coreRA.SceneNo();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public string sceneTitle(int sceneNo)
        {
            try {
                return coreRA.SceneTitle(sceneNo);
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public string sensorName()
        {
            try {
                return coreRA.SensorName();
            } catch (Exception) {
                return null;
            }
        }

        [ComVisible(true)]
        public int setCalculationData(int dataNo, double data)
        {
            try {
                return coreRA.SetCalculationData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setCalculationData(int dataNo, int data)
        {
            try {
                return coreRA.SetCalculationData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setCalculationData(int dataNo, string data)
        {
            try {
                // String overloads of the setters pass a fixed trailing 1, while the string
                // getters pass 0. setCameraData with a string passes none.
                return coreRA.SetCalculationData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setCameraData(int dataNo, int data)
        {
            try {
                return coreRA.SetCameraData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setCameraData(int dataNo, string data)
        {
            try {
                return coreRA.SetCameraData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setCameraData(int dataNo, double data)
        {
            try {
                return coreRA.SetCameraData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setLinkOutputData(int dataNo, int data)
        {
            try {
                return coreRA.SetLinkOutputData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setLinkOutputData(int dataNo, double data)
        {
            try {
                return coreRA.SetLinkOutputData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setLinkOutputData(int dataNo, string data)
        {
            try {
                return coreRA.SetLinkOutputData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureItemData(int itemNo, int dataNo, int data)
        {
            try {
                return coreRA.SetMeasureItemData(itemNo, dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureItemData(int itemNo, int dataNo, double data)
        {
            try {
                return coreRA.SetMeasureItemData(itemNo, dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureItemData(int itemNo, int dataNo, string data)
        {
            try {
                return coreRA.SetMeasureItemData(itemNo, dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureItemFigure(int itemNo, int figureNo, int[] figure)
        {
            try {
                // The figure array is passed as is, with no length check here.
                return coreRA.SetMeasureItemFigure(itemNo, figureNo, figure);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureItemTitle(int itemNo, string unitTitle)
        {
            try {
                return coreRA.SetMeasureItemTitle(itemNo, unitTitle);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setMeasureOut(int mode)
        {
            try {
                return coreRA.SetMeasureOut(mode);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setNoprotocolOutputData(int dataNo, string data)
        {
            try {
                return coreRA.SetNoprotocolOutputData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setNoprotocolOutputData(int dataNo, double data)
        {
            try {
                return coreRA.SetNoprotocolOutputData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setNoprotocolOutputData(int dataNo, int data)
        {
            try {
                return coreRA.SetNoprotocolOutputData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelData(int dataNo, double data)
        {
            try {
                return coreRA.SetParallelData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelData(int dataNo, int data)
        {
            try {
                return coreRA.SetParallelData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelData(int dataNo, string data)
        {
            try {
                return coreRA.SetParallelData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelJudgeData(int dataNo, string data)
        {
            try {
                return coreRA.SetParallelJudgeData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelJudgeData(int dataNo, double data)
        {
            try {
                return coreRA.SetParallelJudgeData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setParallelJudgeData(int dataNo, int data)
        {
            try {
                return coreRA.SetParallelJudgeData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setPositionItemData(int itemNo, int dataNo, double data)
        {
            try {
                return coreRA.SetPositionItemData(itemNo, dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setPositionItemData(int itemNo, int dataNo, string data)
        {
            try {
                return coreRA.SetPositionItemData(itemNo, dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setPositionItemData(int itemNo, int dataNo, int data)
        {
            try {
                return coreRA.SetPositionItemData(itemNo, dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setPositionItemFigure(int itemNo, int figureNo, int[] figure)
        {
            try {
                return coreRA.SetPositionItemFigure(itemNo, figureNo, figure);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setPositionItemTitle(int itemNo, string unitTitle)
        {
            try {
                return coreRA.SetPositionItemTitle(itemNo, unitTitle);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setRetryData(int dataNo, double data)
        {
            try {
                return coreRA.SetRetryData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setRetryData(int dataNo, string data)
        {
            try {
                return coreRA.SetRetryData(dataNo, data, 1);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setRetryData(int dataNo, int data)
        {
            try {
                return coreRA.SetRetryData(dataNo, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setRunMode(int mode)
        {
            try {
                return coreRA.SetRunMode(mode);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setSceneTitle(int sceneNo, string sceneTitle)
        {
            try {
                return coreRA.SetSceneTitle(sceneNo, sceneTitle);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setSensorName(string name)
        {
            try {
                return coreRA.SetSensorName(name);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int setSystemData(string dataIdent0, string dataIdent1, int data)
        {
            try {
                return coreRA.SetSystemData(dataIdent0, dataIdent1, data);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int systemReset()
        {
            try {
                // Like disconnect, this leaves the control's own fields untouched.
                return coreRA.SystemReset();
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int teachMeasureItem(int itemNo)
        {
            try {
                return coreRA.TeachMeasureItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        [ComVisible(true)]
        public int teachPositionItem(int itemNo)
        {
            try {
                return coreRA.TeachPositionItem(itemNo);
            } catch (Exception) {
                return -1000;
            }
        }

        /// <summary>
        /// COM registration passes the full HKEY_CLASSES_ROOT\CLSID\{guid} key. The method adds the
        /// entries a control container looks for, then registers both COM interfaces under
        /// Interface with their type library and proxy stub.
        /// </summary>
        [ComRegisterFunction()]
        static public void RegisterClass(string i_Key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            i_Key = i_Key.Replace("HKEY_CLASSES_ROOT\\", "");

            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.CreateSubKey(i_Key);

            // And create the 'Control' key - this allows it to show up in the ActiveX control container 
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.CreateSubKey("InprocServer32");
            // Assembly.CodeBase gives the assembly's location as a file URI.
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            RegistryKey miscStatus = k.CreateSubKey("MiscStatus");
            // An int argument makes SetValue write a DWORD; the value is written unchanged as the
            // key's default value.
            miscStatus.SetValue("", 131473);
            miscStatus.Close();

            RegistryKey typeLib = k.CreateSubKey("TypeLib");
            Guid libid = Marshal.GetTypeLibGuidForAssembly(typeof(OmronFQ2Control).Assembly);
            // Format B writes the GUID in braces, the form the other registry GUID values here use
            // too.
            typeLib.SetValue("", libid.ToString("B"));
            typeLib.Close();

            RegistryKey version = k.CreateSubKey("Version");
            int major, minor;
            // The version is the type library version derived from the assembly and written as
            // major.minor.
            Marshal.GetTypeLibVersionForAssembly(typeof(OmronFQ2Control).Assembly, out major, out minor);
            version.SetValue("", String.Format("{0}.{1}", major, minor));
            version.Close();

            // Finally close the main key
            k.Close();


            // Each interface key gets the interface name as default value, a TypeLib subkey and a
            // ProxyStubClsid32 subkey. Both interfaces use the same proxy stub CLSID string.
            k = Registry.ClassesRoot.CreateSubKey("Interface\\" + typeof(IOmronFQ2Control).GUID.ToString("B"));
            k.SetValue("", "IOmronFQ2Control");
            typeLib = k.CreateSubKey("TypeLib");
            libid = Marshal.GetTypeLibGuidForAssembly(typeof(IOmronFQ2Control).Assembly);
            typeLib.SetValue("", libid.ToString("B"));
            typeLib.Close();
            RegistryKey proxyStub = k.CreateSubKey("ProxyStubClsid32");
            proxyStub.SetValue("", "{00020420-0000-0000-C000-000000000046}");
            proxyStub.Close();
            k.Close();

            k = Registry.ClassesRoot.CreateSubKey("Interface\\" + typeof(IOmronFQ2ControlEvents).GUID.ToString("B"));
            k.SetValue("", "IOmronFQ2ControlEvents");
            typeLib = k.CreateSubKey("TypeLib");
            libid = Marshal.GetTypeLibGuidForAssembly(typeof(IOmronFQ2Control).Assembly);
            typeLib.SetValue("", libid.ToString("B"));
            typeLib.Close();
            proxyStub = k.CreateSubKey("ProxyStubClsid32");
            proxyStub.SetValue("", "{00020420-0000-0000-C000-000000000046}");
            proxyStub.Close();
            k.Close();
        }

        [ComUnregisterFunction]
        static public void UnregisterClass(string i_Key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            i_Key = i_Key.Replace("HKEY_CLASSES_ROOT\\", "");

            // DeleteSubKeyTree throws ArgumentException for a missing key, so each removal is
            // tried on its own. A key that is already gone does not stop the others or make
            // unregistration fail.
            try { Registry.ClassesRoot.DeleteSubKeyTree(i_Key); } catch (ArgumentException exc) { }
            try { Registry.ClassesRoot.DeleteSubKeyTree("Interface\\" + typeof(IOmronFQ2Control).GUID.ToString("B")); } catch (ArgumentException exc) { }
            try { Registry.ClassesRoot.DeleteSubKeyTree("Interface\\" + typeof(IOmronFQ2ControlEvents).GUID.ToString("B")); } catch (ArgumentException exc) { }
        }

        #region ViewWindow handling

        /// <summary>
        /// Replaces any earlier view window without notifying it. Only the most recent one receives
        /// crosshair updates and reconnect calls.
        /// </summary>
        public void RegisterViewWindow(IOmronViewControl omronViewControl)
        {
            viewWindow = omronViewControl;
        }

        public void UnregisterViewWindow(IOmronViewControl omronViewControl)
        {
            // Compares references, so a view window that has already been replaced cannot clear
            // the current one.
            if (viewWindow == omronViewControl)
            {
                viewWindow = null;
            }
        }
        #endregion ViewWindow handling
        #endregion Methods
    }

}
