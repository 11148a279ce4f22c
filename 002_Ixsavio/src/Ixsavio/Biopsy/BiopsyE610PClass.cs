/*
 * Sets the fixed needle geometry of this convex biopsy guide, a 5 degree angle with -3 and -7
 * degree side angles and a depth limit, then recomputes the start radius and the side distances
 * from the configured probe radius and scan half-angle; drawing is left to the base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixsavio.Live;

namespace Ixsavio.Biopsy
{
	internal class BiopsyE610PClass : BiopsyConvexeClass
	{
		public BiopsyE610PClass(Control parent, Color colorInit) : base (parent, colorInit)
		{
			colorLineBiopsy=colorInit;
			ctrlParent=parent;
			iID=7;
			// 0.017453293 is pi/180, so 5 degrees becomes about 0.0873 radians.
			BIOPSYANGLE=5*0.017453293f; 
			TANG_BIOPSYANGLE=(float)Math.Tan(BIOPSYANGLE);
			PROBERAYON=10.73f;
			// The cast binds to 14164 first, so the division is in floating point and gives 141.64
			// rather than 141.
			MAXBIOPSIEDEPTH=(float)14164/100;
			BIOPSYANGLERIGHT= -3 *  0.017453293f; 
			BIOPSYANGLELEFT=-7 * 0.017453293f;
		}
	
		protected override void InitBiopsy()
		{
			  // This replaces the constructor's 10.73 once InitBiopsy runs.
			  PROBERAYON=ConfigurationClass.stProbes.RadiusImage;
			  float firstside=(MAXBIOPSIEDEPTH+PROBERAYON)*TANG_BIOPSYANGLE;
			  float deltaangle=(float)(Math.PI/2-ConfigurationClass.stScanConverter.fltHalfOfAngle);
			  float DY=(float)(Math.Cos(deltaangle)*firstside);
			  float DX=(float)(Math.Sin(deltaangle)*firstside);
			  float angle= (float)(Math.PI/2-Math.Abs(BIOPSYANGLE)- ConfigurationClass.stScanConverter.fltHalfOfAngle);
			  float deltaX=(float)(DX*Math.Tan(angle));

			  fltAngleStart=ConfigurationClass.stScanConverter.fltHalfOfAngle;
			  fltRayonStartMM=deltaX + DY;
			  fltAngleA=0;
			  fltRayonAMM=MAXBIOPSIEDEPTH+PROBERAYON;

			  fltRayonStartLeftMM=fltRayonStartMM-m;
			  // The side distances scale firstside by each side's start radius over the central
			  // start radius.
			  BIOPSYDISTANCELEFT=firstside*fltRayonStartLeftMM/fltRayonStartMM;
			  fltRayonStartRightMM=fltRayonStartMM+m;
			  BIOPSYDISTANCERIGHT=firstside*fltRayonStartRightMM/fltRayonStartMM;
		}

		public override void Draw(System.Drawing.Graphics g)
		{
			base.Draw(g);
		}
	}
}
