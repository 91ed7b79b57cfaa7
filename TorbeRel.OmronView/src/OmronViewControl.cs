/*
 * Hosts a camera image window with the crosshair overlay stacked over it, and exposes both to COM
 * clients as an ActiveX control. Init binds the view to an OmronFQ2Control, which registers this
 * view and feeds the image window through its coreRA; Dispose undoes that registration. The
 * crosshair methods and properties pass straight through to the overlay. The static register and
 * unregister functions write and remove the registry entries for the control class and the
 * IOmronFQ2View interface.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TorbeRel.OmronCore;
using System.Reflection;
using Omron.FQ_Control;

namespace TorbeRel.OmronView
{
    [Guid("A5DB3BFE-F073-4E4E-A201-497083DE2D04")]
    [ProgId("TorbeRel.OmronFQ2ViewControl")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IOmronFQ2View))]
    public partial class OmronViewControl : UserControl, IOmronFQ2View, IOmronViewControl
    {
        public delegate void ConnectedDisconnectedDelegate();

        /// <summary>
        /// The designer uses this to shift the image window 22 pixels up and make it 22 pixels
        /// taller, so it is 502 high in a 480-high control.
        /// </summary>
        public static readonly int ImageWndOffsetY = -22;
        /// <summary>
        /// CrossHairsControl reads these to turn measured offsets into control pixels.
        /// </summary>
        public static readonly int CameraResolutionX = 752;
        public static readonly int CameraResolutionY = 480;

        /// <summary>
        /// Set by Init and cleared in Dispose.
        /// </summary>
        protected OmronFQ2Control core = null;

        public OmronViewControl()
        {
            InitializeComponent();
        }

        [ComVisible(true)]
        public void Init(OmronFQ2Control coreControl)
        {
            // The core is stored for Dispose, which unregisters this view from it.
            this.core = coreControl;
            coreControl.RegisterViewWindow(this);
            imageWindow1.ConnectCoreRAComponent = coreControl.coreRA;

        }

        [ComVisible(true)]
        public void SetCrossHairsMode(int mode)
        {
            crossHairsControl1.SetCrossHairsMode(mode);
        }

        [ComVisible(true)]
        public void SetCrossHairsPosition(Boolean measurementValid, float x, float y, float angle)
        {
            crossHairsControl1.SetCrossHairsPosition(measurementValid, x, y, angle);
        }

        [ComVisible(true)]
        public void ReconnectToCoreRA(OmronFQ2Control coreControl)
        {
            // Rebinds only the image window's source; the stored core and its registration are
            // left as they are.
            imageWindow1.ConnectCoreRAComponent = coreControl.coreRA;
        }

        [ComVisible(true)]
        public Boolean CrossHairsCircleVisible
        {
            get { return crossHairsControl1.CircleVisible; }
            set { crossHairsControl1.CircleVisible = value; }
        }

        [ComVisible(true)]
        public Boolean CrossHairsRectangleVisible
        {
            get { return crossHairsControl1.RectangleVisible; }
            set { crossHairsControl1.RectangleVisible = value; }
        }

        [ComVisible(true)]
        public int CrossHairsCircleRadius
        {
            get { return crossHairsControl1.CircleRadius; }
            // Passes the radius through; the overlay repaints in its own setter.
            set { crossHairsControl1.CircleRadius = value; }
        }

        [ComVisible(true)]
        public int CrossHairsRectangleSize
        {
            // RectangleWidth is half the side, so a value of 15 draws a square 30 pixels across.
            get { return crossHairsControl1.RectangleWidth; }
            set { crossHairsControl1.RectangleWidth = value; }
        }

        [ComVisible(true)]
        public Boolean CrossHairsCrossVisible
        {
            // Switches the whole overlay control, not its CrossVisible flag, so the circle and
            // square are hidden along with the cross.
            get { return crossHairsControl1.Visible; }
            set { crossHairsControl1.Visible = value; }
        }



        protected override void Dispose(bool disposing)
        {

            // Unregistering happens before the components are disposed. core is cleared so that a
            // second Dispose call skips this step.
            if(core != null)
            {
                core.UnregisterViewWindow(this);
                core = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region COM Registration Functions
        /// <summary>
        /// Called during COM registration with the class key path.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterClass(string i_Key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder skey = new StringBuilder(i_Key);
            skey.Replace(@"HKEY_CLASSES_ROOT\", "");

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(skey.ToString()))
            {
                // The empty Control subkey marks the class as an ActiveX control, and CodeBase
                // records where the assembly file is.
                key.CreateSubKey("Control").Close();
                using (Microsoft.Win32.RegistryKey inprocServer32Key = key.CreateSubKey("InprocServer32"))
                {
                    inprocServer32Key.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
                }

                using (Microsoft.Win32.RegistryKey miscStatusKey = key.CreateSubKey("MiscStatus"))
                {
                    // MiscStatus, TypeLib and Version tell hosts the control's status flags and
                    // its type library, with the GUID in braced form and the version as
                    // major.minor.
                    miscStatusKey.SetValue("", 131473);
                }

                using (Microsoft.Win32.RegistryKey typeLibKey = key.CreateSubKey("TypeLib"))
                {
                    Guid libId = Marshal.GetTypeLibGuidForAssembly(typeof(OmronViewControl).Assembly);
                    typeLibKey.SetValue("", libId.ToString("B"));
                }

                using (Microsoft.Win32.RegistryKey versionKey = key.CreateSubKey("Version"))
                {
                    int major, minor;
                    Marshal.GetTypeLibVersionForAssembly(typeof(OmronViewControl).Assembly, out major, out minor);
                    versionKey.SetValue("", string.Format("{0}.{1}", major, minor));
                }
            }

            // Registers the default interface with its name, its type library and a fixed
            // proxy/stub class id, which COM uses to marshal calls.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"Interface\" + typeof(IOmronFQ2View).GUID.ToString("B")))
            {
                key.SetValue("", "IOmronFQ2View");
                using (Microsoft.Win32.RegistryKey typeLibKey = key.CreateSubKey("TypeLib"))
                {
                    Guid libId = Marshal.GetTypeLibGuidForAssembly(typeof(IOmronFQ2View).Assembly);
                    typeLibKey.SetValue("", libId.ToString("B"));
                }
                using (Microsoft.Win32.RegistryKey proxyStubKey = key.CreateSubKey("ProxyStubClsid32"))
                {
                    proxyStubKey.SetValue("", "{00020420-0000-0000-C000-000000000046}");
                }
            }
        }

        [ComUnregisterFunction()]
        public static void UnregisterClass(string i_Key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder skey = new StringBuilder(i_Key);
            skey.Replace(@"HKEY_CLASSES_ROOT\", "");

            try
            {
                // DeleteSubKeyTree throws ArgumentException when the key is missing. That
                // exception is ignored, so unregistering a class that is not registered still
                // succeeds.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(skey.ToString());
            }
            catch (ArgumentException) { }

            try
            {
                // The interface key is removed the same way, whether or not the class key existed.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(@"Interface\" + typeof(IOmronFQ2View).GUID.ToString("B"));
            }
            catch (ArgumentException) { }

        }
        #endregion
    }
}
