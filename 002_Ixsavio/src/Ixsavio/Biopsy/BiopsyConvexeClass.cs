/*
 * Draws two dashed guide lines that bound a biopsy path over a convex probe image. Each Draw call
 * first works out the geometry in millimetres from the probe and scan-converter settings in
 * InitBiopsy. It then finds the probe centre in pixels and reads the current depth in
 * UpdatePixelValue. Each line starts at a polar point on the sector edge and ends at a Cartesian
 * point at the current depth. The protected fields carry these values between the steps, so the
 * order of the calls matters.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Ixsavio.Live;
using Ixsavio.UIGraph;

namespace Ixsavio.Biopsy
{
    class BiopsyConvexeClass: BiopsyClass
    {
        protected float BIOPSYANGLE;
        protected float TANG_BIOPSYANGLE;
        protected float PROBERAYON;
        protected float MAXBIOPSIEDEPTH;

        protected float BIOPSYANGLERIGHT;
        protected float BIOPSYDISTANCERIGHT;

        protected float BIOPSYANGLELEFT;
        protected float BIOPSYDISTANCELEFT;


        protected Point ptStartLineBiopsy;
        protected Point ptEndLineBiopsy;
        protected Point ptCenterProbe;

        protected float fltAngleStart;
        protected float fltRayonStartMM;

        protected float fltAngleA;
        protected float fltRayonAMM;

        protected float fltRayonStartLeftMM;
        protected float fltRayonStartRightMM;

        public BiopsyConvexeClass(Control parent, Color colorInit )
            : base(parent, colorInit)
        {
        }

        /// <summary>
        /// Reads BIOPSYANGLE, TANG_BIOPSYANGLE and MAXBIOPSIEDEPTH, so those fields must hold
        /// values before Draw runs. d is the lateral offset of the path at full depth measured from
        /// the probe centre. h and v split d along the sector edge, whose angle from horizontal is
        /// a.
        /// </summary>
        protected virtual void InitBiopsy()
        {
            
            PROBERAYON = ConfigurationClass.stProbes.RadiusImage;

            float d = ( MAXBIOPSIEDEPTH + PROBERAYON ) * TANG_BIOPSYANGLE;
            float a = (float)( Math.PI / 2 - ConfigurationClass.stScanConverter.fltHalfOfAngle  );
            float h = (float)( Math.Cos( a ) * d );
            float v = (float)( Math.Sin( a ) * d );

            // ag is the angle between the needle path and the sector edge. rf + h gives the radius
            // at which the path crosses the edge.
            float ag = (float)( Math.PI / 2 - Math.Abs( BIOPSYANGLE ) - ConfigurationClass.stScanConverter.fltHalfOfAngle );
            float rf = (float)( v * Math.Tan( ag ) );

            fltAngleStart = - ConfigurationClass.stScanConverter.fltHalfOfAngle;
            fltRayonStartMM = rf + h;

            fltAngleA = 0;
            fltRayonAMM = MAXBIOPSIEDEPTH + PROBERAYON;

            // The left and right start radii sit on opposite sides of the centre radius by the
            // same offset. Each lateral distance rescales -d by that radius's ratio to the centre
            // radius.
            fltRayonStartLeftMM = fltRayonStartMM + m;
            BIOPSYDISTANCELEFT = - d * fltRayonStartLeftMM / fltRayonStartMM;

            fltRayonStartRightMM = fltRayonStartMM - m;
            BIOPSYDISTANCERIGHT = - d * fltRayonStartRightMM / fltRayonStartMM;
        }

        protected virtual void UpdatePixelValue()
        {
            Point ptMin = new Point();
            Point ptMax = new Point();
            int IndexY = 63;
            CalculateTableClass.GetPointsTopBottomLineX(IndexY, ref ptMin, ref ptMax);

            // The probe's arc centre lies one image radius, converted to pixels, above the top
            // point that GetPointsTopBottomLineX returns.
            ptCenterProbe.Y = (int)(ptMin.Y - ConfigurationClass.stProbes.RadiusImage / ConfigurationClass.PixelValue);
            ptCenterProbe.X = ptMin.X;

            this.Depth = ConfigurationClass.CurrentConfig.stCommonLive.iDepth;
        }

        private Point ConvertPolaireMMToPoint(float rayonMM, float angle, Point centerPixel)
        {
            float r1 = ConvertMMToPixel(rayonMM);
            return GraphClass.GetPoint(r1, angle, centerPixel);
        }
        /// <summary>
        /// Divides millimetres by the millimetres-per-pixel value, so 10 mm at 0.2 gives 50 px. A
        /// zero scale returns 0 instead of dividing by zero.
        /// </summary>
        private float ConvertMMToPixel( float MM )
        {
            if( ConfigurationClass.PixelValue == 0 ) return 0;
            return (float)(MM / ConfigurationClass.PixelValue);
        }

        protected Point StartBiopsy { get { return ptStartLineBiopsy; } }
        protected Point EndBiopsy { get { return ptEndLineBiopsy; } }

        protected Point StartBiopsyLeft { get { return ConvertPolaireMMToPoint(fltRayonStartLeftMM, fltAngleStart, ptCenterProbe); } }
        protected Point EndBiopsyLeft
        {
            get
            {
                Point pt = new Point();

                float biopsyDistanceLeftmm = 0.0f;
                // Horizontal offset at the current depth, e.g. (50 + 40) mm × tan(angle) plus the
                // lateral distance found in InitBiopsy. Adding 0.5 before the int cast rounds to
                // the nearest pixel for non-negative values.
                biopsyDistanceLeftmm = (fltDepth + PROBERAYON) * (float)Math.Tan(BIOPSYANGLELEFT) + BIOPSYDISTANCELEFT;
                float x = ConvertMMToPixel(biopsyDistanceLeftmm);
                pt.X = (int)(x + ptCenterProbe.X + 0.5);

                pt.Y = (int)(ConvertMMToPixel(fltDepth + PROBERAYON) + ptCenterProbe.Y + 0.5);

                return pt;
            }
        }

        protected Point StartBiopsyRight { get { return ConvertPolaireMMToPoint(fltRayonStartRightMM, fltAngleStart, ptCenterProbe); } }
        protected Point EndBiopsyRight
        {
            get
            {
                Point pt = new Point();

                float biopsyDistanceRightmm = 0.0f;
                biopsyDistanceRightmm = (float)(fltDepth + PROBERAYON) * (float)Math.Tan(BIOPSYANGLERIGHT) + BIOPSYDISTANCERIGHT;
                float x = ConvertMMToPixel(biopsyDistanceRightmm);

                pt.X = (int)(x + ptCenterProbe.X + 0.5);
                pt.Y = (int)(ConvertMMToPixel((float)(fltDepth + PROBERAYON)) + ptCenterProbe.Y + 0.5);

                return pt;
            }
        }

        /// <summary>
        /// InitBiopsy must run before UpdatePixelValue and the point properties, because the start
        /// and end points read the fields both methods set. Points are mapped to control
        /// coordinates through PointUI before drawing.
        /// </summary>
        public override void Draw(Graphics g)
        {
            InitBiopsy();

            UpdatePixelValue();

            Pen penLine = new Pen(colorLineBiopsy, 1);
            SolidBrush brush = new SolidBrush(colorLineBiopsy);
            Pen dotted_pen = new Pen(colorLineBiopsy, 1);
            dotted_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;


            Point ptStartLeftUI = BiopsyClass.PointUI(StartBiopsyLeft);
            Point ptEndLeftUI = BiopsyClass.PointUI(EndBiopsyLeft);

            Point ptStartRightUI = BiopsyClass.PointUI(StartBiopsyRight);
            Point ptEndRightUI = BiopsyClass.PointUI(EndBiopsyRight);

            g.DrawLine(dotted_pen, ptStartLeftUI.X, ptStartLeftUI.Y, ptEndLeftUI.X, ptEndLeftUI.Y);
            g.DrawLine(dotted_pen, ptStartRightUI.X, ptStartRightUI.Y, ptEndRightUI.X, ptEndRightUI.Y);

            penLine.Dispose();
            dotted_pen.Dispose();
            brush.Dispose();

        }
    }
}
