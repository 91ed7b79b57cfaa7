// Stand-in for the sensor vendor's .NET SDK and for the sensor behind it, written from the callers
// in this repository only. It opens no connection: the sensor's settings, measurements and images
// live in this object. See README.md.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using Omron.FQDotNet;

namespace Omron.FQ_Control
{
    public enum ITEM_KIND { MEASURE_WINDOW, TOTAL }

    public enum UPDATE_IMAGE_RUN { ONOFF_SWITCHING }

    public enum UPDATE_IMAGE_SETUP { TO_SWITCHING_RUN }

    /// <summary>
    /// Commands return 0, or a negative code when the sensor refuses them. Reading a value that was
    /// never stored, or an item that does not exist, throws.
    /// </summary>
    public class CoreRA
    {
        public delegate void ProcessStartedEventHandler(object sender);
        public delegate void ProcessClosedEventHandler(object sender);
        public delegate void ErrorProcEventHandler(int errorKind);

        public event ProcessStartedEventHandler ProcessStarted;
        public event ProcessClosedEventHandler ProcessClosed;
        public event ErrorProcEventHandler ErrorProc;

        public const int CameraWidth = 752, CameraHeight = 480;
        /// <summary>Error codes of refused commands.</summary>
        public const int NotConnected = -1, InvalidParameter = -2;

        public string IpAddress { get; set; }
        public bool IsConnected { get; private set; }
        public int DispImageTransferSize { get; set; } = CameraWidth;
        public bool LoggingEnabled { get; set; }
        public bool DataLoggingFileSave { get; set; }
        public bool ImageLoggingFileSave { get; set; }
        public string DataLoggingDirectory { get; set; }
        public string ImageLoggingDirectory { get; set; }

        private SensorViewModel viewModel;
        internal readonly List<ImageWindow> windows = new List<ImageWindow>();
        internal ImageWindow lastWindow;
        internal Bitmap camera = new Bitmap(CameraWidth, CameraHeight);
        private readonly List<Bitmap> images = new List<Bitmap>();
        private readonly List<string> logLines = new List<string>();
        /// <summary>
        /// The settings by path: System/..., Scene/n/..., Calibration/n/... and Dictionary/n/...;
        /// a scene's items are Scene/n/Measure/i/... and Scene/n/Position/i/..., numbered from 1.
        /// </summary>
        private readonly SortedDictionary<string, object> store = new SortedDictionary<string, object>(StringComparer.Ordinal);
        private int errorCode, sceneNo, calibrationNo, total, ok;
        private uint measCount;

        public CoreRA()
        {
            using (Graphics g = Graphics.FromImage(camera)) g.Clear(Color.Gray);
        }

        #region Connection and errors

        public int ConnectStart() { return ConnectStart(null); }

        public int ConnectStart(string myIp)
        {
            IPAddress address;
            if (!IPAddress.TryParse(IpAddress ?? "", out address) || (myIp != null && !IPAddress.TryParse(myIp, out address))) return Refuse(InvalidParameter);
            IsConnected = true;
            viewModel = new SensorViewModel(this);
            if (ProcessStarted != null) ProcessStarted(this);
            return 0;
        }

        public int Disconnect()
        {
            IsConnected = false;
            if (ProcessClosed != null) ProcessClosed(this);
            return 0;
        }

        public int SystemReset()
        {
            if (ProcessClosed != null) ProcessClosed(this);
            if (ProcessStarted != null) ProcessStarted(this);
            return 0;
        }

        private int Refuse(int code)
        {
            errorCode = code;
            if (ErrorProc != null) ErrorProc(code);
            return code;
        }

        public int GetErrorCode() { return errorCode; }
        public int ClearError() { errorCode = 0; return 0; }

        #endregion
        #region Measuring

        /// <summary>
        /// Nothing is measured from the image in this stub: the results are whatever data 0 to 4 of
        /// measure item 1 were last set to, so a caller must store them first. The sensor behind
        /// the SDK computes its results from the camera image.
        /// </summary>
        public int Measure()
        {
            if (!IsConnected) return Refuse(NotConnected);
            measCount++;
            images.Add(camera);
            List<object> results = Results();
            string line = measCount + "," + string.Join(",", results.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
            logLines.Add(line);
            if (LoggingEnabled && DataLoggingFileSave) {
                Directory.CreateDirectory(DataLoggingDirectory);
                File.AppendAllText(Path.Combine(DataLoggingDirectory, "LoggingData.csv"), line + Environment.NewLine);
            }
            if (LoggingEnabled && ImageLoggingFileSave) {
                Directory.CreateDirectory(ImageLoggingDirectory);
                camera.Save(Path.Combine(ImageLoggingDirectory, measCount + ".bmp"), ImageFormat.Bmp);
            }
            total++;
            if (results.Count > 0 && !(results[0] is string) && Convert.ToDouble(results[0]) == 1) ok++;
            Send(results);
            return 0;
        }

        public int ReMeasure(string fileName)
        {
            if (!IsConnected) return Refuse(NotConnected);
            using (Image image = Image.FromFile(fileName)) camera = new Bitmap(image, CameraWidth, CameraHeight);
            return Measure();
        }

        public int ReMeasure(int preImageNo)
        {
            if (!IsConnected) return Refuse(NotConnected);
            if (preImageNo < 0 || preImageNo >= images.Count) return Refuse(InvalidParameter);
            camera = images[preImageNo];
            return Measure();
        }

        public int ImageUpdate()
        {
            if (!IsConnected) return Refuse(NotConnected);
            Send(Results());
            return 0;
        }

        /// <summary>Data 0 to 4 of measure item 1, up to the first that was never stored.</summary>
        private List<object> Results()
        {
            List<object> results = new List<object>();
            object value;
            while (results.Count < 5 && store.TryGetValue(ItemPath("Measure", 1) + "Data/" + results.Count, out value)) results.Add(value);
            return results;
        }

        private void Send(List<object> results)
        {
            DISP_DATA dispData = new DISP_DATA();
            dispData.Text = new DISP_TEXT { count = results.Count, TextData = results.Select(v => new TEXT_DATA(v)).ToArray() };
            dispData.MeasureRecord.measCount = measCount;
            dispData.MeasureWindowInfo.format = (uint)ENCODEORDER.PLANAR;
            int skip = (int)viewModel.model.DispConfig.ImageWindowInfo.skip;
            dispData.Image = Planes(camera, viewModel.ImagewindowSize.Width / skip, viewModel.ImagewindowSize.Height / skip);
            foreach (ImageWindow window in windows) window.Invalidate();
            viewModel.model.Send(dispData);
        }

        /// <summary>The image scaled to width x height, as its blue, green and red planes.</summary>
        private static byte[] Planes(Bitmap image, int width, int height)
        {
            byte[] planes = new byte[3 * width * height];
            using (Bitmap scaled = new Bitmap(width, height, PixelFormat.Format24bppRgb)) {
                using (Graphics g = Graphics.FromImage(scaled)) g.DrawImage(image, 0, 0, width, height);
                BitmapData data = scaled.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[3 * width];
                for (int y = 0; y < height; y++) {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    for (int i = 0; i < row.Length; i++) planes[(i % 3) * width * height + y * width + i / 3] = row[i];
                }
                scaled.UnlockBits(data);
            }
            return planes;
        }

        public double GetTotalData(int kind) { return new double[] { total, ok, total - ok }[kind]; }
        public int ClearTotalData() { total = ok = 0; return 0; }
        public int ClearMeasureData() { logLines.Clear(); return 0; }
        public int SaveLoggingData(string fileName) { File.WriteAllLines(fileName, logLines); return 0; }
        public int SaveImage(int preImageNo, string fileName) { images[preImageNo].Save(fileName, ImageFormat.Bmp); return 0; }

        public int RefreshImageWindow()
        {
            foreach (ImageWindow window in windows) window.Refresh();
            return 0;
        }

        #endregion
        #region Scenes

        public int SceneCount() { return 32; }
        public int SceneNo() { return sceneNo; }

        public int ChangeScene(int sceneNo)
        {
            if (sceneNo < 0 || sceneNo >= SceneCount()) return Refuse(InvalidParameter);
            this.sceneNo = sceneNo;
            return 0;
        }

        public string SceneTitle(int sceneNo) { return Text(Scene(sceneNo) + "Title"); }
        public int SetSceneTitle(int sceneNo, string sceneTitle) { return Set(Scene(sceneNo) + "Title", sceneTitle); }
        public int CopyScene(int sourceSceneNo, int destinationSceneNo) { CopyKeys(Scene(sourceSceneNo), Scene(destinationSceneNo), false); return 0; }
        public int ClearScene(int sceneNo) { Remove(Scene(sceneNo)); return 0; }
        public int SaveScene(int sceneNo, string fileName) { return Save(Scene(sceneNo), fileName); }
        public int LoadScene(int sceneNo, string fileName) { return Load(Scene(sceneNo), fileName); }
        public int SaveSceneGroup(string fileName) { return Save("Scene/", fileName); }
        public int LoadSceneGroup(string fileName) { return Load("Scene/", fileName); }

        #endregion
        #region Data tables of the current scene

        public double CalculationData(int dataNo) { return Real(Data("Calculation", dataNo)); }
        public string CalculationData2(int dataNo, int form) { return Text(Data("Calculation", dataNo)); }
        public int GetCalculationData(int dataNo, ref int data) { data = Int(Data("Calculation", dataNo)); return 0; }
        public int GetCalculationData(int dataNo, ref double data) { data = Real(Data("Calculation", dataNo)); return 0; }
        public int GetCalculationData(int dataNo, ref string data, int form) { data = Text(Data("Calculation", dataNo)); return 0; }
        public int SetCalculationData(int dataNo, int data) { return Set(Data("Calculation", dataNo), data); }
        public int SetCalculationData(int dataNo, double data) { return Set(Data("Calculation", dataNo), data); }
        public int SetCalculationData(int dataNo, string data, int form) { return Set(Data("Calculation", dataNo), data); }

        public double CameraData(int dataNo) { return Real(Data("Camera", dataNo)); }
        public string CameraData2(int dataNo) { return Text(Data("Camera", dataNo)); }
        public int GetCameraData(int dataNo, ref int data) { data = Int(Data("Camera", dataNo)); return 0; }
        public int GetCameraData(int dataNo, ref double data) { data = Real(Data("Camera", dataNo)); return 0; }
        public int GetCameraData(int dataNo, ref string data) { data = Text(Data("Camera", dataNo)); return 0; }
        public int SetCameraData(int dataNo, int data) { return Set(Data("Camera", dataNo), data); }
        public int SetCameraData(int dataNo, double data) { return Set(Data("Camera", dataNo), data); }
        public int SetCameraData(int dataNo, string data) { return Set(Data("Camera", dataNo), data); }

        public double LinkOutputData(int dataNo) { return Real(Data("LinkOutput", dataNo)); }
        public string LinkOutputData2(int dataNo, int form) { return Text(Data("LinkOutput", dataNo)); }
        public int GetLinkOutputData(int dataNo, ref int data) { data = Int(Data("LinkOutput", dataNo)); return 0; }
        public int GetLinkOutputData(int dataNo, ref double data) { data = Real(Data("LinkOutput", dataNo)); return 0; }
        public int GetLinkOutputData(int dataNo, ref string data, int form) { data = Text(Data("LinkOutput", dataNo)); return 0; }
        public int SetLinkOutputData(int dataNo, int data) { return Set(Data("LinkOutput", dataNo), data); }
        public int SetLinkOutputData(int dataNo, double data) { return Set(Data("LinkOutput", dataNo), data); }
        public int SetLinkOutputData(int dataNo, string data, int form) { return Set(Data("LinkOutput", dataNo), data); }

        public double NoprotocolOutputData(int dataNo) { return Real(Data("NoprotocolOutput", dataNo)); }
        public string NoprotocolOutputData2(int dataNo, int form) { return Text(Data("NoprotocolOutput", dataNo)); }
        public int GetNoprotocolOutputData(int dataNo, ref int data) { data = Int(Data("NoprotocolOutput", dataNo)); return 0; }
        public int GetNoprotocolOutputData(int dataNo, ref double data) { data = Real(Data("NoprotocolOutput", dataNo)); return 0; }
        public int GetNoprotocolOutputData(int dataNo, ref string data, int form) { data = Text(Data("NoprotocolOutput", dataNo)); return 0; }
        public int SetNoprotocolOutputData(int dataNo, int data) { return Set(Data("NoprotocolOutput", dataNo), data); }
        public int SetNoprotocolOutputData(int dataNo, double data) { return Set(Data("NoprotocolOutput", dataNo), data); }
        public int SetNoprotocolOutputData(int dataNo, string data, int form) { return Set(Data("NoprotocolOutput", dataNo), data); }

        public double ParallelData(int dataNo) { return Real(Data("Parallel", dataNo)); }
        public string ParallelData2(int dataNo, int form) { return Text(Data("Parallel", dataNo)); }
        public int GetParallelData(int dataNo, ref int data) { data = Int(Data("Parallel", dataNo)); return 0; }
        public int GetParallelData(int dataNo, ref double data) { data = Real(Data("Parallel", dataNo)); return 0; }
        public int GetParallelData(int dataNo, ref string data, int form) { data = Text(Data("Parallel", dataNo)); return 0; }
        public int SetParallelData(int dataNo, int data) { return Set(Data("Parallel", dataNo), data); }
        public int SetParallelData(int dataNo, double data) { return Set(Data("Parallel", dataNo), data); }
        public int SetParallelData(int dataNo, string data, int form) { return Set(Data("Parallel", dataNo), data); }

        public double ParallelJudgeData(int dataNo) { return Real(Data("ParallelJudge", dataNo)); }
        public string ParallelJudgeData2(int dataNo, int form) { return Text(Data("ParallelJudge", dataNo)); }
        public int GetParallelJudgeData(int dataNo, ref int data) { data = Int(Data("ParallelJudge", dataNo)); return 0; }
        public int GetParallelJudgeData(int dataNo, ref double data) { data = Real(Data("ParallelJudge", dataNo)); return 0; }
        public int GetParallelJudgeData(int dataNo, ref string data, int form) { data = Text(Data("ParallelJudge", dataNo)); return 0; }
        public int SetParallelJudgeData(int dataNo, int data) { return Set(Data("ParallelJudge", dataNo), data); }
        public int SetParallelJudgeData(int dataNo, double data) { return Set(Data("ParallelJudge", dataNo), data); }
        public int SetParallelJudgeData(int dataNo, string data, int form) { return Set(Data("ParallelJudge", dataNo), data); }

        public double RetryData(int dataNo) { return Real(Data("Retry", dataNo)); }
        public string RetryData2(int dataNo, int form) { return Text(Data("Retry", dataNo)); }
        public int GetRetryData(int dataNo, ref int data) { data = Int(Data("Retry", dataNo)); return 0; }
        public int GetRetryData(int dataNo, ref double data) { data = Real(Data("Retry", dataNo)); return 0; }
        public int GetRetryData(int dataNo, ref string data, int form) { data = Text(Data("Retry", dataNo)); return 0; }
        public int SetRetryData(int dataNo, int data) { return Set(Data("Retry", dataNo), data); }
        public int SetRetryData(int dataNo, double data) { return Set(Data("Retry", dataNo), data); }
        public int SetRetryData(int dataNo, string data, int form) { return Set(Data("Retry", dataNo), data); }
        #endregion
        #region Measure and position items of the current scene

        public int AssignMeasureItem(string itemIdent) { return Assign("Measure", itemIdent); }
        public int MeasureItemCount() { return ItemCount("Measure"); }
        public string MeasureItemIdent(int itemNo) { return Text(Item("Measure", itemNo) + "Ident"); }
        public string MeasureItemTitle(int itemNo) { return Text(Item("Measure", itemNo) + "Title"); }
        public int SetMeasureItemTitle(int itemNo, string unitTitle) { return Set(Item("Measure", itemNo) + "Title", unitTitle); }
        public int CopyMeasureItem(int itemNo) { return CopyItem("Measure", itemNo); }
        public int DeleteMeasureItem(int itemNo) { return DeleteItem("Measure", itemNo); }
        public int TeachMeasureItem(int itemNo) { return Teach("Measure", itemNo); }
        public int MeasureItemJudge(int itemNo) { return Int(Item("Measure", itemNo) + "Data/0"); }
        public double MeasureItemData(int itemNo, int dataNo) { return Real(Item("Measure", itemNo) + "Data/" + dataNo); }
        public string MeasureItemData2(int itemNo, int dataNo, int form) { return Text(Item("Measure", itemNo) + "Data/" + dataNo); }
        public int GetMeasureItemData(int itemNo, int dataNo, ref int data) { data = Int(Item("Measure", itemNo) + "Data/" + dataNo); return 0; }
        public int GetMeasureItemData(int itemNo, int dataNo, ref double data) { data = Real(Item("Measure", itemNo) + "Data/" + dataNo); return 0; }
        public int GetMeasureItemData(int itemNo, int dataNo, ref string data, int form) { data = Text(Item("Measure", itemNo) + "Data/" + dataNo); return 0; }
        public int SetMeasureItemData(int itemNo, int dataNo, int data) { return Set(Item("Measure", itemNo) + "Data/" + dataNo, data); }
        public int SetMeasureItemData(int itemNo, int dataNo, double data) { return Set(Item("Measure", itemNo) + "Data/" + dataNo, data); }
        public int SetMeasureItemData(int itemNo, int dataNo, string data, int form) { return Set(Item("Measure", itemNo) + "Data/" + dataNo, data); }
        public int GetMeasureItemFigure(int itemNo, int figureNo, ref int[] figure) { figure = (int[])((int[])store[Item("Measure", itemNo) + "Figure/" + figureNo]).Clone(); return 0; }
        public int SetMeasureItemFigure(int itemNo, int figureNo, int[] figure) { return Set(Item("Measure", itemNo) + "Figure/" + figureNo, figure.Clone()); }

        public int AssignPositionItem(string itemIdent) { return Assign("Position", itemIdent); }
        public int PositionItemCount() { return ItemCount("Position"); }
        public string PositionItemIdent(int itemNo) { return Text(Item("Position", itemNo) + "Ident"); }
        public string PositionItemTitle(int itemNo) { return Text(Item("Position", itemNo) + "Title"); }
        public int SetPositionItemTitle(int itemNo, string unitTitle) { return Set(Item("Position", itemNo) + "Title", unitTitle); }
        public int CopyPositionItem(int itemNo) { return CopyItem("Position", itemNo); }
        public int DeletePositionItem(int itemNo) { return DeleteItem("Position", itemNo); }
        public int TeachPositionItem(int itemNo) { return Teach("Position", itemNo); }
        public int PositionItemJudge(int itemNo) { return Int(Item("Position", itemNo) + "Data/0"); }
        public double PositionItemData(int itemNo, int dataNo) { return Real(Item("Position", itemNo) + "Data/" + dataNo); }
        public string PositionItemData2(int itemNo, int dataNo, int form) { return Text(Item("Position", itemNo) + "Data/" + dataNo); }
        public int GetPositionItemData(int itemNo, int dataNo, ref int data) { data = Int(Item("Position", itemNo) + "Data/" + dataNo); return 0; }
        public int GetPositionItemData(int itemNo, int dataNo, ref double data) { data = Real(Item("Position", itemNo) + "Data/" + dataNo); return 0; }
        public int GetPositionItemData(int itemNo, int dataNo, ref string data, int form) { data = Text(Item("Position", itemNo) + "Data/" + dataNo); return 0; }
        public int SetPositionItemData(int itemNo, int dataNo, int data) { return Set(Item("Position", itemNo) + "Data/" + dataNo, data); }
        public int SetPositionItemData(int itemNo, int dataNo, double data) { return Set(Item("Position", itemNo) + "Data/" + dataNo, data); }
        public int SetPositionItemData(int itemNo, int dataNo, string data, int form) { return Set(Item("Position", itemNo) + "Data/" + dataNo, data); }
        public int GetPositionItemFigure(int itemNo, int figureNo, ref int[] figure) { figure = (int[])((int[])store[Item("Position", itemNo) + "Figure/" + figureNo]).Clone(); return 0; }
        public int SetPositionItemFigure(int itemNo, int figureNo, int[] figure) { return Set(Item("Position", itemNo) + "Figure/" + figureNo, figure.Clone()); }
        private string ItemPath(string kind, int itemNo) { return Scene(sceneNo) + kind + "/" + itemNo + "/"; }

        /// <summary>The path of an item that exists; any other throws.</summary>
        private string Item(string kind, int itemNo)
        {
            if (!store.ContainsKey(ItemPath(kind, itemNo) + "Ident")) throw new ArgumentOutOfRangeException("itemNo");
            return ItemPath(kind, itemNo);
        }

        private int ItemCount(string kind)
        {
            int count = 0;
            while (store.ContainsKey(ItemPath(kind, count + 1) + "Ident")) count++;
            return count;
        }

        private int Assign(string kind, string itemIdent)
        {
            int itemNo = ItemCount(kind) + 1;
            store[ItemPath(kind, itemNo) + "Ident"] = itemIdent;
            return itemNo;
        }

        private int CopyItem(string kind, int itemNo)
        {
            int copyNo = ItemCount(kind) + 1;
            CopyKeys(Item(kind, itemNo), ItemPath(kind, copyNo), false);
            return copyNo;
        }

        /// <summary>The items after the deleted one move down by one.</summary>
        private int DeleteItem(string kind, int itemNo)
        {
            Item(kind, itemNo);
            int count = ItemCount(kind);
            for (int i = itemNo; i < count; i++) CopyKeys(ItemPath(kind, i + 1), ItemPath(kind, i), true);
            Remove(ItemPath(kind, count));
            return 0;
        }

        private int Teach(string kind, int itemNo) { return store.ContainsKey(ItemPath(kind, itemNo) + "Ident") ? 0 : Refuse(InvalidParameter); }

        #endregion
        #region The whole sensor

        public string SensorName() { return Text("System/Name"); }
        public int SetSensorName(string name) { return Set("System/Name", name); }
        public int GetSystemData(string dataIdent0, string dataIdent1, ref int data) { data = Int("System/Data/" + dataIdent0 + "/" + dataIdent1); return 0; }
        public int SetSystemData(string dataIdent0, string dataIdent1, int data) { return Set("System/Data/" + dataIdent0 + "/" + dataIdent1, data); }
        public int GetRunMode() { return IntOr0("System/RunMode"); }
        public int SetRunMode(int mode) { return Set("System/RunMode", mode); }
        public int GetMeasureOut() { return IntOr0("System/MeasureOut"); }
        public int SetMeasureOut(int mode) { return Set("System/MeasureOut", mode); }
        public int GetPort(string ioIdent, int portKind, int portNo) { return IntOr0("System/Port/" + ioIdent + "/" + portKind + "/" + portNo); }
        public int PutPort(string ioIdent, int portKind, int portNo, int state) { return Set("System/Port/" + ioIdent + "/" + portKind + "/" + portNo, state); }
        public int GetAll(string ioIdent) { return IntOr0("System/All/" + ioIdent); }
        public int PutAll(string ioIdent, int state) { return Set("System/All/" + ioIdent, state); }
        public int RunOut(string ioIdent, int state) { return Set("System/RunOut/" + ioIdent, state); }
        /// <summary>
        /// IoMonitorStart, IoMonitorStop and SaveData do nothing here and always return 0, whereas
        /// the SDK passes these commands on to the connected sensor.
        /// </summary>
        public int IoMonitorStart() { return 0; }
        public int IoMonitorStop() { return 0; }
        public int SaveData() { return 0; }
        public string GetApplicationVersion(int kind) { return typeof(CoreRA).Assembly.GetName().Version.ToString(); }

        #endregion
        #region Files

        public int SaveBackupData(string fileName) { return Save("", fileName); }
        public int LoadBackupData(string fileName) { return Load("", fileName); }
        public int SaveSystemData(string fileName) { return Save("System/", fileName); }
        public int LoadSystemData(string fileName) { return Load("System/", fileName); }
        public int CalibrationNo() { return calibrationNo; }
        public int SaveCalibration(int calibrationNo, string fileName) { return Save("Calibration/" + calibrationNo + "/", fileName); }
        public int SaveCalibrationGroup(string fileName) { return Save("Calibration/", fileName); }
        public int LoadCalibrationGroup(string fileName) { return Load("Calibration/", fileName); }

        public int LoadCalibration(int calibrationNo, string fileName)
        {
            Load("Calibration/" + calibrationNo + "/", fileName);
            this.calibrationNo = calibrationNo;
            return 0;
        }

        public int SaveDictionary(int dictionaryNo, string fileName) { return Save("Dictionary/" + dictionaryNo + "/", fileName); }
        public int LoadDictionary(int dictionaryNo, string fileName) { return Load("Dictionary/" + dictionaryNo + "/", fileName); }
        public int SaveDictionaryGroup(string fileName) { return Save("Dictionary/", fileName); }
        public int LoadDictionaryGroup(string fileName) { return Load("Dictionary/", fileName); }

        /// <summary>One line a value: its path below the prefix, a tab, and the value with a letter for its type.</summary>
        private int Save(string prefix, string fileName)
        {
            File.WriteAllLines(fileName, store.Where(e => e.Key.StartsWith(prefix, StringComparison.Ordinal)).Select(e => e.Key.Substring(prefix.Length) + "\t" + Encode(e.Value)));
            return 0;
        }

        /// <summary>Replaces all values below the prefix by those of the file.</summary>
        private int Load(string prefix, string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            Remove(prefix);
            foreach (string line in lines) {
                int tab = line.IndexOf('\t');
                store[prefix + line.Substring(0, tab)] = Decode(line.Substring(tab + 1));
            }
            return 0;
        }

        private static string Encode(object value)
        {
            if (value is int[]) return "a" + string.Join(",", (int[])value);
            if (value is string) return "s" + Uri.EscapeDataString((string)value);
            if (value is int) return "i" + value;
            return "d" + ((double)value).ToString("R", CultureInfo.InvariantCulture);
        }

        private static object Decode(string text)
        {
            string value = text.Substring(1);
            switch (text[0]) {
                case 'a': return value.Length == 0 ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
                case 's': return Uri.UnescapeDataString(value);
                case 'i': return int.Parse(value, CultureInfo.InvariantCulture);
                default: return double.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        #endregion
        #region The store

        private static string Scene(int sceneNo) { return "Scene/" + sceneNo + "/"; }
        private string Data(string table, int dataNo) { return Scene(sceneNo) + table + "/" + dataNo; }
        private int Set(string key, object value) { store[key] = value; return 0; }
        private int Int(string key) { return Convert.ToInt32(store[key], CultureInfo.InvariantCulture); }
        private double Real(string key) { return Convert.ToDouble(store[key], CultureInfo.InvariantCulture); }
        private string Text(string key) { return Convert.ToString(store[key], CultureInfo.InvariantCulture); }
        private int IntOr0(string key) { return store.ContainsKey(key) ? Int(key) : 0; }

        private void Remove(string prefix)
        {
            foreach (string key in store.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList()) store.Remove(key);
        }

        /// <summary>Replaces the values below the prefix to by those below from.</summary>
        private void CopyKeys(string from, string to, bool move)
        {
            Remove(to);
            foreach (string key in store.Keys.Where(k => k.StartsWith(from, StringComparison.Ordinal)).ToList()) {
                store[to + key.Substring(from.Length)] = store[key];
                if (move) store.Remove(key);
            }
        }

        #endregion
    }

    /// <summary>Shows the latest camera image of the CoreRA it is connected to.</summary>
    public class ImageWindow : System.Windows.Forms.Control
    {
        private CoreRA coreRA;

        public CoreRA ConnectCoreRAComponent
        {
            get { return coreRA; }
            set {
                if (coreRA != null) coreRA.windows.Remove(this);
                coreRA = value;
                if (coreRA != null) {
                    coreRA.windows.Add(this);
                    coreRA.lastWindow = this;
                }
                Invalidate();
            }
        }

        public int FollowFlow { get; set; }
        public Point ImageOrigin { get; set; }
        public int ImageVisible { get; set; }
        public ITEM_KIND ItemKind { get; set; }
        public int ItemNo { get; set; }
        public double Magnification { get; set; }
        public int SubNo { get; set; }
        public UPDATE_IMAGE_RUN UpdateImageRun { get; set; }
        public UPDATE_IMAGE_SETUP UpdateImageSetup { get; set; }
        public int WindowNo { get; set; }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            if (coreRA != null) e.Graphics.DrawImage(coreRA.camera, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (coreRA != null) coreRA.windows.Remove(this);
            base.Dispose(disposing);
        }
    }

    public class FlowWindow : System.Windows.Forms.Control
    {
        public CoreRA ConnectCoreRAComponent { get; set; }
        public ITEM_KIND SelectedItemKind { get; set; }
        public int SelectedItemNo { get; set; }
    }
}
