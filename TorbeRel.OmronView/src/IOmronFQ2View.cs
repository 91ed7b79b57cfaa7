/*
 * Declares a COM-visible IDispatch interface through which COM clients attach a view to an
 * OmronFQ2Control with Init, release it with Dispose, and set the crosshair mode, visibility and
 * sizes.
 */
using System;
using System.Windows.Forms;
using TorbeRel.OmronCore;
using System.Runtime.InteropServices;
 
namespace TorbeRel.OmronView
{
    [Guid("B6AB5D29-8E14-4B7F-A4FC-18CCBF119B63")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IOmronFQ2View
    {
        /// <summary>
        /// The DispId numbers are what late-bound COM callers use, so they must stay unique and
        /// unchanged.
        /// </summary>
        [DispId(1)] void Init(OmronFQ2Control control);        
        [DispId(2)] void Dispose();

        #region CrossHairs

        /// <summary>
        /// The mode is a plain int, and this interface sets no valid range for it.
        /// </summary>
        [DispId(3)] void SetCrossHairsMode(int mode);
        [DispId(4)] bool CrossHairsCircleVisible { get; set; }
        [DispId(5)] bool CrossHairsRectangleVisible { get; set; }

        [DispId(6)] int CrossHairsCircleRadius { get; set; }
        [DispId(7)] int CrossHairsRectangleSize { get; set; }
        [DispId(8)] bool CrossHairsCrossVisible { get; set; }
        #endregion
    }
}
