// Stand-in for the sensor vendor's .NET SDK (display data side), written from the callers in this
// repository only. Together with CoreRA.cs it plays the sensor as well: see README.md.
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using Omron.FQ_Control;

namespace Omron.FQDotNet
{
    public enum TYPE_DATA { REAL, TEXT }

    public enum ENCODEORDER { PLANAR }

    public struct IMAGE_WINDOW_INFO
    {
        public int originX, originY, ctrlNo, subNo, imageX, imageY, fitFlag, itemFlag;
        public uint unitNo, windowNo, flagDispPosition, skip;
        public double ratio;
    }

    public struct DATA_TYPE
    {
        public TYPE_DATA type;
    }

    /// <summary>
    /// One field of a result text: a stored number is a REAL field, a stored text a TEXT field.
    /// </summary>
    public class TEXT_DATA
    {
        public DATA_TYPE DataType;
        private readonly object value;

        internal TEXT_DATA(object value)
        {
            this.value = value;
            DataType.type = value is string ? TYPE_DATA.TEXT : TYPE_DATA.REAL;
        }

        public double GetReal() { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
    }

    public class DISP_TEXT
    {
        public int count;
        public TEXT_DATA[] TextData;
    }

    public struct MEASURE_RECORD
    {
        public uint measCount;
    }

    public struct MEASURE_WINDOW_INFO
    {
        public uint format;
    }

    public class DISP_DATA
    {
        public DISP_TEXT Text;
        public MEASURE_RECORD MeasureRecord;
        public MEASURE_WINDOW_INFO MeasureWindowInfo;
        /// <summary>Three planes, each a row after row of one byte per pixel.</summary>
        public byte[] Image;
    }

    public class DISP_CONFIG
    {
        private readonly CoreRA core;

        internal DISP_CONFIG(CoreRA core) { this.core = core; }

        /// <summary>
        /// The camera's 752 x 480 image is sent reduced by skip to the transfer size.
        /// </summary>
        public IMAGE_WINDOW_INFO ImageWindowInfo
        {
            get {
                IMAGE_WINDOW_INFO info = new IMAGE_WINDOW_INFO();
                info.fitFlag = 1;
                info.skip = (uint)(CoreRA.CameraWidth / core.DispImageTransferSize);
                info.imageX = core.DispImageTransferSize;
                info.imageY = CoreRA.CameraHeight / (int)info.skip;
                return info;
            }
        }
    }

    public class SensorModel
    {
        public event EventHandler<DISP_DATA> DispDataReceived;
        public DISP_CONFIG DispConfig { get; private set; }

        internal SensorModel(CoreRA core) { DispConfig = new DISP_CONFIG(core); }

        internal void Send(DISP_DATA dispData)
        {
            if (DispDataReceived != null) DispDataReceived(this, dispData);
        }
    }

    public class SensorViewModel
    {
        public SensorModel model;
        private readonly CoreRA core;

        internal SensorViewModel(CoreRA core)
        {
            this.core = core;
            model = new SensorModel(core);
        }

        /// <summary>
        /// The size the image window last connected to the CoreRA has now.
        /// </summary>
        public Size ImagewindowSize { get { return core.lastWindow == null ? Size.Empty : core.lastWindow.Size; } }
    }

    public static class MarshalUtils
    {
        /// <summary>
        /// Copies size bytes of planar data (the channels' planes one after the other) into rows of
        /// interleaved pixels. srcStride is the bytes of one pixel row over all channels, dstStride
        /// the distance between two destination rows.
        /// </summary>
        public static void PlanarToInterleaved(IntPtr src, IntPtr dst, uint size, uint channels, uint srcStride, uint dstStride)
        {
            byte[] planes = new byte[size];
            Marshal.Copy(src, planes, 0, (int)size);
            int n = (int)channels, width = (int)srcStride / n, plane = (int)size / n;
            byte[] row = new byte[srcStride];
            for (int y = 0; y < size / srcStride; y++) {
                for (int i = 0; i < row.Length; i++) {
                    row[i] = planes[(i % n) * plane + y * width + i / n];
                }
                Marshal.Copy(row, 0, dst + y * (int)dstStride, row.Length);
            }
        }
    }
}
