/*
 * Draws a crosshair overlay by reshaping the control itself. It can add a ring-shaped circle and a
 * square outline around the centre. OnPaint builds a path of the shapes and assigns it as the
 * control's Region, so only those shapes show and BackColor fills the cross. Property setters and
 * SetCrossHairsMode store values and repaint. SetCrossHairsPosition stores a measured offset and
 * angle that OnPaint uses only in mode 2, where the whole figure is rotated about the centre and
 * shifted. In mode 2 with no valid measurement, or whenever the cross is hidden, the region is
 * empty and nothing shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorbeRel.OmronView
{
    [Guid("14B46E94-A4FD-3F68-ADE7-BF8B1217A769")]
    public partial class CrossHairsControl : UserControl
    {
        bool crossVisible;
        bool circleVisible;
        bool rectangleVisible;
        Color circleColor;
        Color rectangleColor;
        int crossLineThickness;
        int circleLineThickness;
        int rectangleLineThickness;
        int crossLineLength;
        int circleRadius;
        int rectangleWidth;

        /// <summary>
        /// Offset and angle from the latest SetCrossHairsPosition call. Only mode 2 uses them:
        /// OnPaint scales the offsets to control pixels and takes the angle in degrees.
        /// </summary>
        float posXDelta;
        float posYDelta;
        float rotAngle;
        /// <summary>
        /// Set by SetCrossHairsMode: 0 hides the cross, 1 shows a cross spanning the control, and 2
        /// shows a short cross moved by the measured offset. Any other value is stored as it is and
        /// paints without an offset.
        /// </summary>
        int mode;
        Boolean measurementValid;

        #region Properties
        public Boolean CrossVisible
        {
            get { return crossVisible; }
            set { crossVisible = value; Refresh(); }
        }

        public Boolean CircleVisible
        {
            get { return circleVisible; }
            set { circleVisible = value; Refresh(); }
        }

        public Boolean RectangleVisible
        {
            get { return rectangleVisible; }
            set { rectangleVisible = value; Refresh(); }
        }

        /// <summary>
        /// The cross has no colour of its own; it is the part of BackColor left visible by the
        /// Region set in OnPaint. This setter does not call Refresh itself.
        /// </summary>
        public Color CrossColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color CircleColor
        {
            get { return circleColor; }
            set { circleColor = value; Refresh(); }
        }

        public Color RectangleColor
        {
            get { return rectangleColor; }
            set { rectangleColor = value; Refresh(); }
        }

        public int CrossLineThickness
        {
            get { return crossLineThickness; }
            set { crossLineThickness = value; Refresh(); }
        }

        public int CircleLineThickness
        {
            get { return circleLineThickness; }
            set { circleLineThickness = value; Refresh(); }
        }

        public int RectangleLineThickness
        {
            get { return rectangleLineThickness; }
            set { rectangleLineThickness = value; Refresh(); }
        }

        public int CrossLineLength
        {
            get { return crossLineLength; }
            set { crossLineLength = value; Refresh(); }
        }

        public int CircleRadius
        {
            get { return circleRadius; }
            set { circleRadius = value; Refresh(); }
        }

        public int RectangleWidth
        {
            get { return rectangleWidth; }
            set { rectangleWidth = value; Refresh(); }
        }
        
        #endregion Properties

        /// <summary>
        /// The defaults give a 1-pixel red cross of half-length 40. Once made visible, the circle
        /// has radius 15 and the square has half-side 15. crossVisible stays false until it is set.
        /// </summary>
        public CrossHairsControl()
        {
            BackColor = Color.Red;
            circleColor = Color.Red;
            rectangleColor = Color.Red;
            crossLineThickness = 1;
            crossLineLength = 40;
            circleLineThickness = 1;
            circleRadius = 15;
            rectangleLineThickness = 1;
            rectangleWidth = 15;

            mode = 0;

            InitializeComponent();
        }

        /// <summary>
        /// The visibility and length fields are written directly, so the single Refresh at the end
        /// does the repaint; the colour setters still refresh on their own.
        /// </summary>
        public void SetCrossHairsMode(int mode)
        {
            switch (mode)
            {
                case 0:  // mode 0:表示しない 
                    crossVisible = false;
                    break;
                case 1:  // mode 1:ズレ量調整用完全十字（全長に伸ばす） 
                    crossVisible = true;
                    crossLineLength = 5000;
                    CrossColor = Color.Red;
                    CircleColor = Color.Red;
                    RectangleColor = Color.Red;
                    break;
                case 2:  // mode 2:ズレ量表示用短い十字（ズレ量分右上に重ねて表示） 
                    crossVisible = true;
                    // Keeps the short cross no longer than the shapes around it need. With radius
                    // 15 and half-side 15 this gives Min(Min(35, 35), 40) = 35 pixels each way
                    // from the centre.
                    crossLineLength = Math.Min(Math.Min(circleRadius * 2 + 5, rectangleWidth * 2 + 5), 40);
                    CrossColor = Color.Yellow;
                    CircleColor = Color.Yellow;
                    RectangleColor = Color.Yellow;
                    break;
            }
            this.mode = mode;
            Refresh();
        }

        public void SetCrossHairsPosition(Boolean measurementValid, float x, float y, float angle)
        {
            this.measurementValid = measurementValid;
            posXDelta = x;
            posYDelta = y;
            rotAngle = angle;

            // In the other modes OnPaint does not use the stored position, so no repaint is
            // needed.
            if (mode == 2)
            {
                Refresh();
            }

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // All shapes are built around the control's centre; in mode 2 the matrix moves them
            // afterwards.
            float cX = Width / 2f;
            float cY = Height / 2f;

            GraphicsPath rgnPath = new GraphicsPath();
            // With winding fill, the reversed inner outlines cancel the outer ones, so the circle
            // and square add only their rings to the region instead of solid areas.
            rgnPath.FillMode = FillMode.Winding;
            
            // circle保存用のGraphicsPath
            GraphicsPath circlePath = new GraphicsPath();
            //rectangle保存用のGraphicsPath
            GraphicsPath rectPath = new GraphicsPath();

            Matrix orgMatrix = null;
            
            // In mode 2 without a valid measurement nothing is added, so the region becomes empty
            // and the overlay disappears.
            if ((mode != 2) || measurementValid)
            {
                if (mode == 2)
                {
                    // 画素寸法が小さいほうの比率を使用
                    float posScale = Width * OmronViewControl.CameraResolutionY >= Height * OmronViewControl.CameraResolutionX ? (float)Height / OmronViewControl.CameraResolutionY : (float)Width / OmronViewControl.CameraResolutionX;
                    // posScale is the smaller of Width/CameraResolutionX and
                    // Height/CameraResolutionY; at 752 by 480 both are 1. Matrix calls prepend by
                    // default, so points are first rotated by -rotAngle degrees about the centre
                    // and then shifted. The Y offset is negated because screen Y grows downward.
                    orgMatrix = new Matrix();
                    orgMatrix.Translate(posXDelta * posScale, -posYDelta * posScale);
                    orgMatrix.RotateAt(-rotAngle, new PointF(cX, cY));
                }

                if (crossVisible)
                {
                    // A length of zero or less falls back to cX + cY, which reaches every edge;
                    // mode 1 uses 5000 for the same effect.
                    float w = crossLineLength > 0 ? crossLineLength : cX + cY;
                    // Two bars of crossLineThickness, centred on the control's centre lines; the
                    // winding fill keeps their overlap filled.
                    rgnPath.AddRectangle(new RectangleF(cX - crossLineThickness / 2.0f, cY - w, crossLineThickness, w * 2));
                    rgnPath.AddRectangle(new RectangleF(cX - w, cY - crossLineThickness / 2.0f, w * 2, crossLineThickness));

                    if (orgMatrix != null)
                    {
                        // The cross is transformed before the circle and square paths are added,
                        // so each path is transformed only once.
                        rgnPath.Transform(orgMatrix);
                    }


                    // The circle and square are drawn only inside this branch, so hiding the cross
                    // hides them too.
                    if (circleVisible)
                    {
                        // The inner ellipse is shrunk by half the line thickness and the outer
                        // grown by the same amount. With thickness 1 and radius 15 they span 29
                        // and 31 pixels.
                        circlePath.AddEllipse(cX - circleRadius + circleLineThickness / 2.0f, cY - circleRadius + circleLineThickness / 2.0f, 2 * circleRadius - CircleLineThickness, 2 * circleRadius - CircleLineThickness);
                        //線が太くなるときは、要素の順番を反対にしてaddPath
                        circlePath.Reverse();
                        circlePath.AddEllipse(cX - circleRadius - circleLineThickness / 2.0f, cY - circleRadius - circleLineThickness / 2.0f, 2 * circleRadius + CircleLineThickness, 2 * circleRadius + CircleLineThickness);

                        if (orgMatrix != null)
                        {
                            circlePath.Transform(orgMatrix);
                        }
 
                        SolidBrush circleBrush = new SolidBrush(CircleColor);
                        // The ring is filled in CircleColor and also added to the region, so the
                        // fill stays visible.
                        e.Graphics.FillPath(circleBrush, circlePath);
                        circleBrush.Dispose();
                        rgnPath.AddPath(circlePath, false);
                    }

                    if (rectangleVisible)
                    {
                        // A square of side 2 * rectangleWidth, built from an inner and an outer
                        // outline like the circle. With width 15 and thickness 1 the sides are 29
                        // and 31.
                        rectPath.AddRectangle(new RectangleF(cX - rectangleWidth + rectangleLineThickness / 2.0f, cY - rectangleWidth + rectangleLineThickness / 2.0f, 2 * rectangleWidth - rectangleLineThickness, 2 * rectangleWidth - rectangleLineThickness));
                        //線が太くなるときは、要素の順番を反対にしてaddPath
                        rectPath.Reverse();
                        rectPath.AddRectangle(new RectangleF(cX - rectangleWidth - rectangleLineThickness / 2.0f, cY - rectangleWidth - rectangleLineThickness / 2.0f, 2 * rectangleWidth + rectangleLineThickness, 2 * rectangleWidth + rectangleLineThickness));

                        if (orgMatrix != null)
                        {
                            rectPath.Transform(orgMatrix);
                        }

                        Pen rectanglePen = new Pen(RectangleColor);
                        // Only the two outlines are stroked, in RectangleColor with a default pen.
                        // The ring between them is added to the region and so shows BackColor.
                        e.Graphics.DrawPath(rectanglePen, rectPath);
                        rectanglePen.Dispose();
                        rgnPath.AddPath(rectPath, false);
                    }

                }
            }

            // The previous Region is disposed only after the new one is assigned, so the control
            // never holds a disposed region.
            Region oldRegion = this.Region;
            this.Region = new Region(rgnPath);
            if (oldRegion != null)
            {
                oldRegion.Dispose();
            }

            // The paths and matrix are local to each paint. The Region has already been built from
            // rgnPath, so they can all be disposed here.
            rgnPath.Dispose();
            circlePath.Dispose();
            rectPath.Dispose();
            if (orgMatrix != null)
            {
                orgMatrix.Dispose();
            }

        }
    }
}
