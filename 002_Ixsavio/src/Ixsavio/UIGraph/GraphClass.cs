/*
 * Holds the state, bounds and mouse logic of an on-screen tool, and leaves its drawing, moving and
 * resizing to subclasses through protected virtual hooks. A tool is drawn only when visible, and
 * it can be captured only when enabled. While it is captured, each Drag call takes the mouse
 * offset since the last stored position and passes it to OnMove, or to OnSizing when a sizing
 * index is set. The graph rectangle is kept inside the Limits rectangle whenever either one is
 * assigned. GetRayonAngle and GetPoint convert between points and radius/angle pairs around a
 * centre.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixsavio.Wrapper;
using Ixsavio;

namespace Ixsavio.UIGraph
{
    //Class for managing tool : graphic and logic stuff

    public class GraphClass
    {
        // Caliper can have the main two states : Free or Captured
        public enum CaptureStates
        {
            FREE,
            CAPTURED
        };

        #region member data
        /// <summary>
        /// Only SetInCapturedState sets CAPTURED. ReleaseCapture puts it back to FREE, and it also
        /// clears the sizing index.
        /// </summary>
        private CaptureStates eState = CaptureStates.FREE;	// tool state
        private bool bEnabled;	// draw tool flag
        private bool bVisible;	// tool can be void
        private bool bActive;	// tool is selected

        private Rectangle rectLimits;	// limits for all caliper lines
        private Rectangle rectGraph; // complete graph
        private Control ctrlParent;
        private String strId;

        public string ToolId
        {
            get { return strId; }
            set
            {
                strId = value;
            }
        }
        /// <summary>
        /// A value of -1 means moving. Zero or more is the handle index passed to OnSizing.
        /// </summary>
        private int iSizing = -1;
        /// <summary>
        /// Drag subtracts this value from the current mouse position, in parent client coordinates,
        /// to get the offset. MoveOffset, the LastMousePosition setter and SetCursorPosToScreen
        /// replace it.
        /// </summary>
        private Point pointLastPosition = new Point(0, 0);
        #endregion

        #region constructor
        public GraphClass(Control parent, string id)
        {
            strId = id;
            Init(parent);
        }
        public GraphClass()
        {
            Init(null);
        }
        /// <summary>
        /// Both constructors leave the tool hidden and disabled, so it does not draw or capture
        /// until Visible and Enabled are set. Assigning Limits here also clamps the still-empty
        /// graph rectangle into those bounds.
        /// </summary>
        private void Init(Control parent)
        {
            iSizing = -1;
            bVisible = false;
            bEnabled = false;
            ctrlParent = parent;

            if (ctrlParent != null) {
                Limits = ctrlParent.ClientRectangle;
            } else {
                Limits = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            }
        }
        #endregion

        #region Graph management

        /// <summary>
        /// When no Graphics is passed, one is created from the parent control and disposed at the
        /// end. A Graphics supplied by the caller is left open. Nothing happens when the tool is
        /// hidden or when no surface can be found. The background is painted before the subclass
        /// drawing.
        /// </summary>
        public void Draw(Graphics graphicProvided)
        {
            Graphics g = graphicProvided;

            if (!bVisible)
                return;

            if ((g == null) && (ctrlParent != null))
                g = ctrlParent.CreateGraphics();

            if (g == null)
                return;

            OnDrawBackground(g);
            OnDraw(g);

            if ((graphicProvided == null) && (g != null))
                g.Dispose();
        }
        protected virtual void OnDrawBackground(Graphics g)
        {
        }
        #endregion

        #region Mouse state management

        /// <summary>
        /// set the tool in captured state
        /// </summary>
        /// <returns>true if success</returns>
        public virtual bool SetInCapturedState()
        {
            if (!bEnabled)
                return false;

            Active = true;
            eState = CaptureStates.CAPTURED;
            OnCapture();
            return true;
        }

        /// <summary>
        /// release the two state (captured and sizing)
        /// </summary>
        public virtual void Release()
        {
            ReleaseCapture();
        }

        // Release Captured state

        public virtual void ReleaseCapture()
        {
            // The early return means OnRelease runs once per capture, even when release is
            // requested several times.
            if (eState == CaptureStates.FREE)
                return;

            iSizing = -1;
            eState = CaptureStates.FREE;

            OnRelease();
        }
        public void Reset()
        {
            // The capture is released first. Setting Active to false is ignored when the tool is
            // hidden or disabled, so in that case the active flag keeps its value.
            ReleaseCapture();
            Active = false;
        }

        /// <summary>
        /// see if the tool is dragable
        /// </summary>
        /// <returns>true if dragable</returns>
        public bool Dragable()
        {
            if (!bVisible) return false;
            if (!bEnabled) return false;
            if (eState != CaptureStates.CAPTURED) return false;
            return true;
        }

        /// <summary>
        /// Reading this property moves the stored position to the current mouse position. Each
        /// offset is therefore counted once, and the next read starts from this point.
        /// </summary>
        Size MoveOffset
        {
            get
            {
                Point c;
                Size o = GetOffset(out c);
                pointLastPosition = c; // save last position to update moving
                return o;
            }
        }

        private Size GetOffset(out Point current)
        {
            current = CurrentMousePosition;
            Size o = new Size(current.X - pointLastPosition.X,
                              current.Y - pointLastPosition.Y);
            return o;
        }
        /// <summary>
        /// test if it's the first move
        /// </summary>
        /// <returns>true if that's not</returns>
        public bool MouseHasMove()
        {
            Point current;
            Size o = GetOffset(out current);
            return !o.IsEmpty;
        }

        /// <summary>
        /// this method controls the drag and the sizing
        /// </summary>
        public void Drag()
        {
            // When there is no offset since the last call, OnMove and OnSizing are not called at
            // all.
            if (!Dragable())
                return;
            // get move offset
            Size o = MoveOffset;
            if (o.IsEmpty)
                return;

            if (SizingIndex == -1)
                OnMove(o);
            else
                OnSizing(SizingIndex, o);
        }
        public Point LastMousePosition
        {
            get
            {
                return pointLastPosition;
            }
            set
            {
                pointLastPosition = value;
            }
        }
        #endregion

        #region properties Accessor
        public bool Visible
        {
            get { return bVisible; }
            set
            {
                if (bVisible == value)
                    return;
                // Hiding the tool ends a capture that is in progress. Captured is still true at
                // this point because the visible flag has not yet been cleared.
                if (!value)
                {
                    if (Captured)
                        ReleaseCapture();
                }
                bVisible = value;
            }
        }
        public bool Enabled
        {
            get { return bEnabled; }
            set
            {
                if (bEnabled == value)
                    return;
                if (!value)
                {
                    if (Captured)
                        ReleaseCapture();
                }
                bEnabled = value;
            }
        }
        public virtual bool Captured
        {
            get
            {
                // A CAPTURED state reports false while the tool is hidden or disabled. The stored
                // state stays as it is, and it counts again once both flags are back.
                if (!bVisible) return false;
                if (!bEnabled) return false;
                return eState == CaptureStates.CAPTURED;
            }
        }

        protected int SizingIndex
        {
            get
            {
                return iSizing;
            }
            set
            {
                iSizing = value;
            }
        }
        public bool InSizing
        {
            get
            {
                return Captured && (iSizing >= 0);
            }
        }
        // if not in sizing return -1
        public int GetSizingIndex()
        {
            if( InSizing )
                return iSizing;
            return -1 ;
        }
        public bool InMoving
        {
            get
            {
                return Captured && (iSizing == -1);
            }
        }
        public bool Active
        {
            // The getter and setter both depend on visibility and enabled state. Setting true on a
            // hidden or disabled tool is ignored. Setting false clears the flag and releases any
            // capture.
            get { return bActive && bVisible && bEnabled; }
            set
            {
                if (bActive == value)
                    return;
                if (!bVisible || !bEnabled)
                    return;
                if (bVisible && bEnabled)
                    if (value)
                    {
                        bActive = true;

                        return;
                    }
                bActive = false;
                ReleaseCapture();
            }
        }
        protected Point CurrentMousePosition
        {
            get
            {
                // Control.MousePosition is in screen coordinates. It is converted to the parent's
                // client area so it matches the graph and limit rectangles.
                Point pt = Control.MousePosition;
                if (ctrlParent != null)
                    pt = ctrlParent.PointToClient(pt);
                return pt;
            }
        }
        #endregion

        #region Board and Rectangle area management

        //
        // Graph rectangle is define by the tool itself and is independant and can pass 
        //    out of the rectangle Limits
        // Limits rectangle is the reunion where the tool can be visible (in case of ImageScreen 
        //    smaller than the screen itself)
        // Graph rectangle is always included inside (or equal to) the Limits rectangle.
        
        public Point GraphCenter
        {
            get {
                Point p = rectGraph.Location;
                return new Point(p.X + rectGraph.Width / 2, 
                                 rectGraph.Location.Y + rectGraph.Height / 2);
            }
        }
        public Point LimitsCenter
        {
            get {
                return new Point (rectLimits.X + rectLimits.Width / 2,
                                  rectLimits.Y + rectLimits.Height / 2);
            }
        }

        /// <summary>
        /// Unlike GraphCenter, this subtracts one from the size and truncates. For X=0 and Width=10
        /// it returns 4, while GraphCenter returns 5.
        /// </summary>
        public Point GetGraphCenter()
        {
            float x = GraphRectangle.Location.X;
            float y = GraphRectangle.Location.Y;
            float w = GraphRectangle.Width;
            float h = GraphRectangle.Height;
            return new Point((int)(x + (w - 1) / 2), (int)(y + (h - 1) / 2));
        }
        /// <summary>
        /// The graph rectangle is not changed here. The tool is moved only through the subclass's
        /// OnMove, using the offset from the current center to p.
        /// </summary>
        public void SetGraphCenter(Point p)
        {
            // Get old center
            Point origin = GetGraphCenter();

            // make offset
            Size o = new Size(p.X - origin.X, p.Y - origin.Y);
            // move graph
            OnMove(o);
        }

        public Control Parent
        {
            get
            {
                return ctrlParent;
            }
        }

        protected Rectangle GraphRectangle
        {
            get
            {
                return rectGraph;
            }
            set
            {
                rectGraph = value;
                AdjustPosition();
            }
        }
        /// <summary>
        /// The width and height are first capped at one less than the limits. Then the rectangle is
        /// moved back inside. For limits X=0, Width=100 and a graph at X=90, Width=20, Right is
        /// 110, so X becomes 90 + (99 - 110) = 79 and Right becomes 99.
        /// </summary>
        protected void AdjustPosition()
        {
            if (rectGraph.Width > (rectLimits.Width - 1))
                rectGraph.Width = rectLimits.Width - 1;
            if (rectGraph.Height > (rectLimits.Height - 1))
                rectGraph.Height = rectLimits.Height - 1;

            if (rectGraph.X < rectLimits.X)
                rectGraph.X = rectLimits.X;
            else if (rectGraph.Right >= rectLimits.Right)
                rectGraph.X += (rectLimits.Right - 1) - rectGraph.Right;

            if (rectGraph.Y < rectLimits.Y)
                rectGraph.Y = rectLimits.Y;
            else if (rectGraph.Bottom >= rectLimits.Bottom)
                rectGraph.Y += (rectLimits.Bottom - 1) - rectGraph.Bottom;
        }
        public Rectangle Limits
        {
            set
            {
                rectLimits = value;
                AdjustPosition();
            }
            get
            {
                return rectLimits;
            }
        }
        

        #endregion

        #region Cursor managements
        /// <summary>
        /// The parent control must be set, because pos is in its client coordinates. After the
        /// cursor jumps, the stored position is reset to the cursor's new position, so the next
        /// Drag does not treat the jump as movement.
        /// </summary>
        public void SetCursorPosToScreen(Point pos) {
            pos = ctrlParent.PointToScreen(pos);
            WrapperClass.SetCursorPos(pos.X, pos.Y);
            LastMousePosition = CurrentMousePosition;
        }
        #endregion

        #region Detail Caliper Management
        public virtual void ToggleSizingMoving() { }
        #endregion

        #region VIRTUALs
        // to override in each specific class

        protected virtual void OnDraw(Graphics g) {;}
        protected virtual void OnCapture() { ;}
        protected virtual void OnRelease() { ;}
        protected virtual void OnSizing(int index, Size offset) { ;}
        protected virtual void OnMove(Size offset) { ;}

        // Manualy move in all states 

        public void MoveCaliper(int x, int y)
        {
            if (SizingIndex == -1)
                OnMove(new Size(x, y));
            else
                OnSizing(SizingIndex, new Size(x, y));
        }
        #endregion

        /// <summary>
        /// tool function
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ptCenterProbe"></param>
        /// <param name="dblRayon"></param>
        /// <param name="dblAngle"></param>
        public static void GetRayonAngle(Point pt, Point ptCenterProbe, out double dblRayon, out double dblAngle)
        {
            // dblRayon is the Euclidean distance to the centre. The angle is the arcsine of the X
            // difference over that distance, so it falls in [-π/2, π/2]. At zero distance it is 0,
            // which avoids dividing by zero.
            dblRayon = System.Math.Sqrt(System.Math.Pow(pt.X - ptCenterProbe.X, 2) + System.Math.Pow(pt.Y - ptCenterProbe.Y, 2));
            if (dblRayon != 0)
            {
                double dblSin = (pt.X - ptCenterProbe.X) / dblRayon;
                dblAngle = System.Math.Asin(dblSin);
            }
            else
                dblAngle = 0;
        }
        /// <summary>
        /// Sin sets the X offset and Cos sets the Y offset, so an angle of 0 puts the point
        /// dblRayon pixels below the centre in screen coordinates. Both offsets are rounded to
        /// whole pixels.
        /// </summary>
        public static Point GetPoint(double dblRayon, double dblAngle, Point ptCenter)
        {
            Point ptResult = new Point();
            ptResult.X = (int)System.Math.Round(System.Math.Sin(dblAngle) * dblRayon) + ptCenter.X;
            ptResult.Y = (int)System.Math.Round(System.Math.Cos(dblAngle) * dblRayon) + ptCenter.Y;
            return ptResult;
        }
    }

}
