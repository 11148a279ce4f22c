/*
 * Computes and draws biopsy needle guide lines for a linear probe, plus a convex-probe variant.
 * For the linear case, the needle path runs at a fixed angle from an entry point offset from the
 * probe centre. It is evaluated in millimetres at the start and end scan lines, then converted to
 * pixels. Draw recalculates this geometry before reading the Up/Down boundary properties, which
 * depend on the XA, XB and YB fields it sets. When the path goes past the configured live depth
 * before the end line, its end is clipped to that depth. The convex class only sets angle and size
 * fields and leaves drawing to its base.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixsavio.Live;

namespace Ixsavio.Biopsy
{
    /// <summary>
    /// objet : definir bagard biospy
    /// </summary>
    class BiopsyL740PClass : BiopsyClass
    {


        private const double BIOPSYANGLE = Math.PI * 47.5 / 180;//echantillonage
        private const double BIOPSYANGLELEFT = Math.PI * 49.5 / 180;//gauche
        private const double BIOPSYANGLERIGHT = Math.PI * 45.5 / 180;//droit
        private const double BIOPSYSPACE = 1;
        private const double BiopsyDistance = 24.800;
        private double needleToLine0;
        private double tanBiopsyLeft = Math.Tan(BIOPSYANGLELEFT);
        private double tanBiopsyRight = Math.Tan(BIOPSYANGLERIGHT);
        private double tanBiopsyAngle = Math.Tan(BIOPSYANGLE);
        /// <summary>
        /// Millimetre coordinates of the path at the start line (A) and end line (B). They are
        /// written only by UpdateStartEndBiopsy.
        /// </summary>
        private double YA, XA, YB, XB;
        private Point ptStartLineBiopsy;
        private Point ptEndLineBiopsy;

        //constru
        public BiopsyL740PClass(Control parent, Color colorInit) : base(parent, colorInit)
        {
            colorLineBiopsy = colorInit;
            ctrlParent = parent;
            fltDepth = 0;
            iID = 10;
        }

        /// <summary>
        /// X comes from the per-line pixel table. Y is the depth divided by the pixel size, rounded
        /// to the nearest pixel by adding 0.5 before truncating.
        /// </summary>
        private void ConvertXMMtoPixelNeedle(double depthMM, int ligne, ref Point pt)
        {
            int x = CalculateTableClass.iX0[ligne];
            int y = (int)(depthMM / ConfigurationClass.PixelValue + 0.5);
            pt = new Point(x, y);
        }

        public Point StartBiopsy
        {
            get { return ptStartLineBiopsy; }

        }

        public Point EndBiopsy
        {
            get { return ptEndLineBiopsy; }
        }

        public void UpdateStartEndBiopsy()
        {
            needleToLine0 = BiopsyDistance - ConfigurationClass.stProbes.WidthGeo / 2;        
            // XA is the horizontal distance from the needle to the start line, and the path depth
            // there is XA·tan(47.5°). For example, XA = 10 gives YA ≈ 10.91 mm.
            XA = needleToLine0 + CalculateTableClass.iStartLinePosition * ConfigurationClass.stProbes.Pitch;
            YA = XA * tanBiopsyAngle;
            ConvertXMMtoPixelNeedle(YA, CalculateTableClass.iStartLinePosition, ref ptStartLineBiopsy);
            XB = needleToLine0 + CalculateTableClass.iEndLinePosition * ConfigurationClass.stProbes.Pitch;
            YB = XB * tanBiopsyAngle;
            // If the path is still shallower than the displayed depth at the end line, it ends on
            // that line's own x. Otherwise it is cut at the depth limit.
            if (YB < ConfigurationClass.CurrentConfig.stCommonLive.iDepth)
            {
                ConvertXMMtoPixelNeedle(YB, CalculateTableClass.iEndLinePosition, ref ptEndLineBiopsy);

            }
            else
            {
                YB = ConfigurationClass.CurrentConfig.stCommonLive.iDepth;
                double temp = ConfigurationClass.CurrentConfig.stCommonLive.iDepth / tanBiopsyAngle - needleToLine0;
                ptEndLineBiopsy.Y = (int)(YB / ConfigurationClass.PixelValue + 0.5);
                ptEndLineBiopsy.X = (int)(temp / ConfigurationClass.PixelValue + 0.5) + CalculateTableClass.iX0[0];
            }
        }

        public Point StartBiopsyUp
        {

            get
            {
                // The upper boundary steps back BIOPSYSPACE mm and uses the shallower 45.5° slope,
                // so it lies above the centre path.
                return new Point(StartBiopsy.X, (int)((XA - BIOPSYSPACE) * tanBiopsyRight / ConfigurationClass.PixelValue + 0.5));
            }
        }

        public Point EndBiopsyUp
        {
            get
            {
                Point ptEndConvert;
                // This is the same clipping test as UpdateStartEndBiopsy and reuses its YB, so
                // that method must run first.
                if (YB < ConfigurationClass.CurrentConfig.stCommonLive.iDepth)
                {
                    ptEndConvert = new Point(EndBiopsy.X, (int)((XB - BIOPSYSPACE) * tanBiopsyRight / ConfigurationClass.PixelValue + 0.5));
                }
                else
                {
                    ptEndConvert = new Point();
                    ptEndConvert.Y = EndBiopsy.Y;
                    ptEndConvert.X = (int)((YB / tanBiopsyRight + BIOPSYSPACE - needleToLine0) / ConfigurationClass.PixelValue + 0.5 + CalculateTableClass.iX0[0]);
                }
                return ptEndConvert;
            }
        }


        public Point StartBiopsyDown
        {

            get
            {
                // The lower boundary steps forward BIOPSYSPACE mm and uses the steeper 49.5°
                // slope, so it lies below the centre path.
                return new Point(StartBiopsy.X, (int)((XA + BIOPSYSPACE) * tanBiopsyLeft / ConfigurationClass.PixelValue + 0.5));

            }
        }
        public Point EndBiopsyDown
        {
            get
            {
                Point ptEndConvert;
                if (YB < ConfigurationClass.CurrentConfig.stCommonLive.iDepth)
                {
                    ptEndConvert = new Point(EndBiopsy.X, (int)((XB + BIOPSYSPACE) * tanBiopsyLeft / ConfigurationClass.PixelValue + 0.5));
                }
                else
                {
                    ptEndConvert = new Point();
                    ptEndConvert.Y = EndBiopsy.Y;
                    ptEndConvert.X = (int)((YB / tanBiopsyLeft - BIOPSYSPACE - needleToLine0) / ConfigurationClass.PixelValue + 0.5 + CalculateTableClass.iX0[0]);
                }
                return ptEndConvert;

            }
        }

        public override void Draw(Graphics g)
        {
            // Refreshing the geometry here keeps the boundary properties in step with the current
            // probe and depth settings.
            UpdateStartEndBiopsy();
            Pen penLine = new Pen(colorLineBiopsy, 1);
            SolidBrush brushPoint = new SolidBrush(colorLineBiopsy);
            Pen penLineDash = new Pen(colorLineBiopsy, 1);
            penLineDash.DashStyle = DashStyle.Dash;
            // Only the two dashed boundary lines are drawn; the centre path itself is not.
            Point pt1 = PointUI(StartBiopsyUp);
            Point pt2 = PointUI(EndBiopsyUp);
            Point pt3 = PointUI(StartBiopsyDown);
            Point pt4 = PointUI(EndBiopsyDown);
            //ve angle min 
            g.DrawLine(penLineDash, pt1.X, pt1.Y, pt2.X, pt2.Y);
            g.DrawLine(penLineDash, pt3.X, pt3.Y, pt4.X, pt4.Y);
            penLine.Dispose();
            penLineDash.Dispose();
            brushPoint.Dispose();
        }

    

    }

    class BiopsyC360VClass : BiopsyConvexeClass
    {


        //constru
        public BiopsyC360VClass(Control parent, Color colorInit) : base(parent, colorInit)
        {
            colorLineBiopsy = colorInit;
            ctrlParent = parent;
            iID = 3;
            // The centre angle is 23°, with the right and left angles 2° either side, mirroring
            // the linear probe's ±2° spread.
            BIOPSYANGLE = (float)(Math.PI * 23 / 180);
            TANG_BIOPSYANGLE = (float)Math.Tan(BIOPSYANGLE);
            PROBERAYON = 60 ; /*6  cm*/
            MAXBIOPSIEDEPTH = 89.358f;//89.358 mm
            BIOPSYANGLERIGHT = (float)(Math.PI * 25 / 180);
            BIOPSYANGLELEFT = (float)(Math.PI * 21 / 180);
        }

        /// <summary>
        /// All convex drawing is done by the base class using the fields set in the constructor.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
        }

    }
}
