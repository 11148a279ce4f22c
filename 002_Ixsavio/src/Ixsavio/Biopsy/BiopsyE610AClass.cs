/*
 * Draws the biopsy guide for the E610A convex probe, choosing between two guide geometries held in
 * etypeGuide. The constructor loads the HUMAN parameters, and InitBiopsy reloads them through
 * InitModel for whichever guide is selected. HUMAN then defers to the convex base computation.
 * VETO instead derives the start radius and the left and right distances from the probe radius and
 * scan half-angle in ConfigurationClass. Setting TypeGuide has no effect until InitBiopsy runs
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixsavio.Live;


namespace Ixsavio.Biopsy
{
	internal class BiopsyE610AClass : BiopsyConvexeClass
	{
		private enumE610AGuide etypeGuide = enumE610AGuide.HUMAN;

		public enumE610AGuide TypeGuide
		{
			set{etypeGuide = value;}
		}

		/// <summary>
		/// Any string that Enum.Parse rejects, including null or a name in the wrong case, yields
		/// HUMAN rather than an exception.
		/// </summary>
		public static enumE610AGuide ParseEnumE610AGuide(string str)
		{
			try
			{
				return (enumE610AGuide)Enum.Parse (typeof(enumE610AGuide), str);
			}
			catch
			{
				return enumE610AGuide.HUMAN;
			}
		}

        public BiopsyE610AClass(Control parent, Color colorInit)
            : base(parent, colorInit)
        {
			colorLineBiopsy = colorInit;
			ctrlParent = parent;

			iID = (int)enumTransducer.CONVEXE_HD_E610A;

			// Max
			BIOPSYANGLE = 0.036651913f;
			TANG_BIOPSYANGLE = (float)Math.Tan(BIOPSYANGLE);
			PROBERAYON = 10;
			MAXBIOPSIEDEPTH = 370;

			// Limites
			BIOPSYANGLERIGHT = 0.0715585f;
			BIOPSYANGLELEFT = 0.0017453292f;
		}

		/// <summary>
		/// Each call fully overwrites the angle, depth and limit fields for the selected guide. A
		/// value outside HUMAN and VETO leaves the previous values in place.
		/// </summary>
		private void InitModel()
		{
			if (etypeGuide == enumE610AGuide.HUMAN)
			{
				BIOPSYANGLE = 0.036651913f;
				TANG_BIOPSYANGLE = (float)Math.Tan(BIOPSYANGLE);
				PROBERAYON = 10;
				MAXBIOPSIEDEPTH = 370;

				// Limites
				BIOPSYANGLERIGHT = 0.0715585f;
				BIOPSYANGLELEFT = 0.0017453292f;
			}
			else if (etypeGuide == enumE610AGuide.VETO)
			{
				BIOPSYANGLE = 0.09250245f;
				TANG_BIOPSYANGLE = (float)Math.Tan(BIOPSYANGLE);
				PROBERAYON = 10;
				MAXBIOPSIEDEPTH = 133;

				// Angle du bas
				BIOPSYANGLERIGHT = -0.057595864f;

 				// Angle du haut
				BIOPSYANGLELEFT = -0.12740904f;
			}
		}

		protected override void InitBiopsy()
		{
			InitModel();
			if (etypeGuide == enumE610AGuide.HUMAN)
			{
				base.InitBiopsy();
			}
			else if (etypeGuide == enumE610AGuide.VETO)
			{
				// For VETO, the probe radius from the configuration replaces the value of 10 that
				// InitModel just set.
				PROBERAYON = ConfigurationClass.stProbes.RadiusImage;
				// dist is the lateral offset of the guide line at the maximum radius: the tangent
				// of the guide angle times (depth plus probe radius).
				float dist = (MAXBIOPSIEDEPTH + PROBERAYON) * TANG_BIOPSYANGLE;
                float a1 = (float)(Math.PI / 2 - ConfigurationClass.stScanConverter.fltHalfOfAngle);
				float xa = (float)(Math.Cos(a1) * dist);
				float ya = (float)(Math.Sin(a1) * dist);
                float a2 = (float)(Math.PI / 2 - System.Math.Abs(BIOPSYANGLE) - ConfigurationClass.stScanConverter.fltHalfOfAngle);
				float yb = (float)(ya*Math.Tan(a2));
                fltAngleStart = ConfigurationClass.stScanConverter.fltHalfOfAngle;
				fltRayonStartMM = yb + xa;

				fltAngleA = 0;
				fltRayonAMM = MAXBIOPSIEDEPTH + PROBERAYON;

				// Angle du haut
				fltRayonStartLeftMM = fltRayonStartMM - m;
				// Both side distances scale dist by the ratio of their shifted start radius to the
				// central start radius.
				BIOPSYDISTANCELEFT = dist * fltRayonStartLeftMM/fltRayonStartMM;

				// Angle du bas
				fltRayonStartRightMM = fltRayonStartMM + m;
				BIOPSYDISTANCERIGHT = dist * fltRayonStartRightMM/fltRayonStartMM;
			}
		}

		public override void Draw(Graphics g)
		{
			base.Draw (g);
		}
	}
}
