using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Ixsavio.UserInterface;
using Ixsavio.Live;
using MELVAVEL.ReadClip;

namespace Ixsavio.UIGraph
{
	public class GraphGateClass : GraphClass
	{
		// Variables de triangle gate
		private const int SIZINGGATESIZE	= 0;
		private const int GATEWIDTH			= 12;
		private const int WIDTHANGLECORRECT	= 50;
		
		// Variables de gate
		private Color colorGate						= ConstantInterfaceClass.COLORGATE;
		private Color colorGateActive				= ConstantInterfaceClass.COLORGATEMOVING;
		private Color colorGateMoving				= ConstantInterfaceClass.COLORGATEMOVING;
		private Color colorGateSizing				= ConstantInterfaceClass.COLORGATESIZING;
		private Color colorCorrectAngle				= Color.White;
		
		private DashStyle dashGate					= DashStyle.Solid;
		private DashStyle dashGateMoving			= DashStyle.Solid;
		private DashStyle dashGateSizing			= DashStyle.Dash;
		private Point ptCenterGate;
		private Point ptStartGateLine;
		private Point ptEndGateLine;
		private Point vectorGateLine;

		// Proprietes
		private Control ctrlParent;

		// Variables de geometrie de la bordure enç courbe
		private int iLimitBottom;
		
		// Variables de la gate
		private bool bIsLinear;
		
		// Array de points pour les gates
		private Point[] aptGates					= new Point[6];
	
		// Array de points pour les correcteurs d'angle
		private Point[] aptCorrectorAngles			= new Point[2];
		
		private Point ptTopLimitLeft				= new Point();
		private Point ptTopLimitRight				= new Point();
		// Si bIsLinear = false
		private Point ptCenterProbe;
		private double dblAngleConvexe;
		private double dblRayonConvexe;
		// Angles de directions de gate
		private double dblAngleLimitLeft;
		private double dblAngleLimitRigth;

		//	Variables de gate en dbc
		private int iRayonLimitInf;
		private int iRayonLimitSup;

		//	Variables de gate en mm
		private double pixelSize;
		private int iLineGate;
		private int iDepthGateMM;
		private int iSizeGateMM;
		private short shSteeringGate;
		private short shAngleCorrector;

		//	Variables de gate en pixel
		private int iGateSizePix;
		private int iGateDepthPix;

		//	Parametres a definir en dehors
		private float fltStepLine;
		private float fltPixelLine0;
		private float fltStepAngleLine;

		// Constructeur
		public GraphGateClass(Control parent):base(parent, null)
		{
			ctrlParent = parent;
		}

		// Methodes generales

		// Fonction d'update des parametres d'une gate a partir d'un stockage
		public void UpdateParametersGate(int iGateDepth, int iGateSize, int iLinePosition, bool bLinear, double initpixelSize, short steering, short angleCorrect)
		{
			// Out-of-range or too-deep stored values are replaced: the line goes to 63 and the
			// depth to half the live depth minus the gate size. The limit lines themselves count
			// as out of range, since the test uses >= and <=.
			if(iLinePosition >= CalculateTableClass.iEndLinePosition || iLinePosition <= CalculateTableClass.iStartLinePosition 
				|| (iGateDepth + iGateSize) > ConfigurationClass.CurrentConfig.stCommonLive.iDepth)
			{
				iLinePosition = 63;
				iGateDepth = ConfigurationClass.CurrentConfig.stCommonLive.iDepth / 2 - iGateSize;
			}

			// Variables de geometrie
			pixelSize = initpixelSize;
			
			// Calcul des param en gate
			iLineGate = iLinePosition;
			iDepthGateMM = iGateDepth;
			iSizeGateMM = iGateSize;

			bIsLinear = bLinear;
			shSteeringGate = steering;
			shAngleCorrector = angleCorrect;

			// Initialisation des tailles en pixel
			iGateDepthPix = ConvertMMtoPixel(iDepthGateMM);
			iGateSizePix = ConvertMMtoPixel(iSizeGateMM);

			// On calcule les infos sur le centre de la trapzo convexe
			Point ptCenter = new Point();
			if(bIsLinear)
			{
				fltStepLine = ConfigurationClass.stScanConverter.fltLinearStep;
				fltPixelLine0 = ConfigurationClass.stScanConverter.fltStart;
				Point ptTopRight = new Point();

				CalculateTableClass.GetPointsTopBottomLineX(CalculateTableClass.iStartLinePosition, ref ptTopLimitLeft, ref ptTopRight);
				iLimitBottom = ptTopRight.Y;
				CalculateTableClass.GetPointsTopBottomLineX(CalculateTableClass.iEndLinePosition, ref ptTopLimitRight, ref ptTopRight);

				ptCenter = GetNewCenter();
			}// Lineaire ?
			else // Convexe
			{
				// On calcule le point C
				Point ptTopLeft = new Point();
				Point ptBottomRight = new Point();
				
				int iProbeTest = 63; // Index arbitaire;
				CalculateTableClass.GetPointsTopBottomLineX(iProbeTest, ref ptTopLeft, ref ptBottomRight);
			
				// The probe centre lies above the top of line 63 by the image radius converted to
				// pixels, on the same X. Any line would give this X only if line 63 is the axis.
				ptCenterProbe.Y = (int)(ptTopLeft.Y - ConfigurationClass.stProbes.RadiusImage / pixelSize);
				ptCenterProbe.X = ptTopLeft.X;

				CalculateTableClass.GetPointsTopBottomLineX(iLineGate, ref ptStartGateLine, ref ptEndGateLine);
				
				double dblRayonbis = 0.0;
				// The same call runs twice so both radii use the gate line. The angle written by
				// the second call is the one kept in dblAngleConvexe.
				GetRayonAngle(ptStartGateLine, ptCenterProbe, out dblRayonbis, out dblAngleConvexe);
				// Adding 0.5 before the int cast rounds a positive radius to the nearest pixel.
				// For example, 87.6 becomes 88.
				iRayonLimitInf = (int)(dblRayonbis + 0.5);
				GetRayonAngle(ptEndGateLine, ptCenterProbe, out dblRayonbis, out dblAngleConvexe);
				iRayonLimitSup = (int)(dblRayonbis + 0.5);

				dblAngleLimitLeft = - ConfigurationClass.stScanConverter.fltHalfOfAngle;
				dblAngleLimitRigth = - dblAngleLimitLeft;

				ptCenter = GetNewCenter();
				fltStepAngleLine = ConfigurationClass.stScanConverter.fltIncTheta;
			}

			// On corrrige les points limites si ils dpasse de l'cran ou pas
			if(ptTopLimitLeft.X <= 0)
			{
				ptTopLimitLeft.X = 0;
			}
			if(ptTopLimitRight.X >= ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage))
			{
				ptTopLimitRight.X = ConstantClass.XSizeImageScreen(ConfigurationClass.LargeImage);
			}

			// Dessin gate a l'origine
			DrawGateAtOrigin();

			this.ApplyTransformation(ptCenter);
		}

		// On dessine les points de la rectangle autour du centre (0;0) avec largeur et profondeur de gate
		private void DrawGateAtOrigin()
		{
			int iHalfHeight = 6;
			// The half-width is half the gate size along the line, and the integer division
			// happens before the 0.5 is added. A 9-pixel gate gives 4, not 5.
			int iHalfWidth = (int)(iGateSizePix / 2 + 0.5);

			// The angle corrector is a 24-pixel segment, centred, before rotation.
			aptCorrectorAngles[0] = new Point(-GATEWIDTH, 0);
			aptCorrectorAngles[1] = new Point(GATEWIDTH, 0);

			// Points 0 and 5 are the ends on the axis, and 1-2 and 3-4 are the 12-pixel end ticks.
			// StartGate and EndGate read indexes 0 and last, so this order must hold.
			aptGates[0] = new Point(-iHalfWidth, 0);
			aptGates[1] = new Point(-iHalfWidth, -iHalfHeight);
			aptGates[2] = new Point(-iHalfWidth, +iHalfHeight);
			aptGates[3] = new Point(iHalfWidth, -iHalfHeight);
			aptGates[4] = new Point(iHalfWidth, iHalfHeight);
			aptGates[5] = new Point(iHalfWidth, 0);
		}

		// On calcule la position du centre de la gate
		private Point GetNewCenter()
		{
			// On calcule le centre du trapze
			int iHalfWidth = (int)(iGateSizePix / 2 + 0.5);
			
			CalculateTableClass.GetPointsTopBottomLineX(iLineGate, ref ptStartGateLine, ref ptEndGateLine);
			vectorGateLine.X = ptEndGateLine.X - ptStartGateLine.X;
			vectorGateLine.Y = ptEndGateLine.Y - ptStartGateLine.Y;
		
			// Calcul des profondeurs
			Point ptGateCenter = new Point();
			if(bIsLinear)
			{
				// In linear mode the centre sits on the line at top Y plus depth plus half size.
				// The Y value is passed as depth, so this assumes the line starts at Y 0.
				ptGateCenter = IntersectionLineGateAxes(vectorGateLine, ptStartGateLine, iGateDepthPix + iHalfWidth);
			}//Lin ?
			else //cvx
			{
				// In convex mode the centre radius is the start radius plus depth plus half size,
				// measured along the current angle from the probe centre.
				dblRayonConvexe = iRayonLimitInf + (double)iGateDepthPix + iHalfWidth;
				ptGateCenter = GetPoint(dblRayonConvexe, dblAngleConvexe, CenterProbe);
			}

			return ptGateCenter;
		}

		// On applique les transformations affines
		private void ApplyTransformation(Point ptCenter)
		{
			// Calcul des angles de rotation
			float fCosinusPlan = 0, fSinusPlan = 0;
			double dblAngleCorrect = 0;
			if(bIsLinear)
			{
				// The steering angle is measured from vertical, so 90 minus steering gives the
				// direction of the line. Zero steering is forced to an exact cos 0 and sin 1,
				// which avoids float error on a vertical line.
				dblAngleCorrect= ((90 - shSteeringGate) * (double)(float)(System.Math.PI / 180.0));
				if(shSteeringGate == 0)
				{
					fCosinusPlan = 0; fSinusPlan = 1;
				}
				else
				{
					fCosinusPlan = (float)Math.Cos(dblAngleCorrect);
					fSinusPlan = (float)Math.Sin(dblAngleCorrect);
				}
			}
			else
			{
				// In convex mode the beam direction comes from the polar angle of the gate line
				// around the probe centre.
				dblAngleCorrect=((90 * System.Math.PI / 180) - dblAngleConvexe); 
				fCosinusPlan = (float)Math.Cos(dblAngleCorrect);
				fSinusPlan = (float)Math.Sin(dblAngleCorrect);
			}

			// The corrector uses the plane angle plus the correction angle in degrees. For
			// example, with no steering and a 30 degree correction, the total is 120 degrees.
			float fCosinusAngle = (float)Math.Cos(dblAngleCorrect + (shAngleCorrector * (double)(float)(System.Math.PI / 180.0)));
			float fSinusAngle = (float)Math.Sin(dblAngleCorrect + (shAngleCorrector * (double)(float)(System.Math.PI / 180.0)));

			for(int i = 0; i < aptGates.Length; ++i)
			{
				int iPointX = aptGates[i].X;
				int iPointY = aptGates[i].Y;

				// The sign pattern gives a rotation followed by a Y flip, then a translation by
				// the centre. Screen Y grows downward.
				aptGates[i].X = (int)(fCosinusPlan * iPointX + fSinusPlan * iPointY) + ptCenter.X;
				aptGates[i].Y = (int)(fSinusPlan * iPointX - fCosinusPlan * iPointY) + ptCenter.Y;
			}
			for(int j = 0; j < aptCorrectorAngles.Length; ++j)
			{
				int iPointX = aptCorrectorAngles[j].X;
				int iPointY = aptCorrectorAngles[j].Y;

				aptCorrectorAngles[j].X = (int)(fCosinusAngle * iPointX + fSinusAngle * iPointY) + ptCenter.X;
				aptCorrectorAngles[j].Y = (int)(fSinusAngle * iPointX - fCosinusAngle * iPointY) + ptCenter.Y;
			}
		}
		private void ApplyRotation(Point ptCenter)
		{
		}
		private void ApplyTranslation(Point ptCenter)
		{
			// Cas Lineaire ?
			if(bIsLinear)
			{
				for(int i = 0; i < aptGates.Length; ++i)
				{
					int iPointX = aptGates[i].X;
					int iPointY = aptGates[i].Y;

					aptGates[i].X = iPointX + ptCenter.X;
					aptGates[i].Y = iPointY + ptCenter.Y;
				}
				for(int j = 0; j < aptCorrectorAngles.Length; ++j)
				{
					int iPointX = aptCorrectorAngles[j].X;
					int iPointY = aptCorrectorAngles[j].Y;

					aptCorrectorAngles[j].X = iPointX + ptCenter.X;
					aptCorrectorAngles[j].Y = iPointY + ptCenter.Y;
				}
			}
		}

		// Accesseurs
		public Point StartGate
		{
			get
			{
				return aptGates[0];
			}
		}
		public Point TopLimitLeft
		{
			set
			{
				ptTopLimitLeft = value;
			}
		}
		public Point EndGate
		{
			get
			{
				return aptGates[aptGates.Length -1];
			}
		}
		public Point CenterGate
		{
			get
			{
				// The centre is the midpoint of the end points, using integer division. A start X
				// of 10 and an end X of 15 give 12.
				ptCenterGate.X = StartGate.X + (EndGate.X - StartGate.X) / 2;
				ptCenterGate.Y = StartGate.Y + (EndGate.Y - StartGate.Y) / 2;

				return ptCenterGate;
			}
		}
		public Point CenterProbe
		{
			get
			{
				return ptCenterProbe;
			}
		}
		private	static readonly Color COLOR_ANGLE_WARNING	= Color.Red;
		public bool AngleWarning
		{
			get
			{
				// A warning shows for corrections strictly between 60 and 120 degrees. The values
				// 60 and 120 do not trigger it.
				return (shAngleCorrector > 60 && shAngleCorrector < 120);
			}
		}

		// Mise a jour depuis les parametres UI
		public void SetSteering(short steering)
		{
			// Steering is only applied to linear probes, and convex probes ignore the call.
			if(bIsLinear)
			{
				shSteeringGate = steering;
				DrawGateAtOrigin();
				Point ptCenter = GetNewCenter();
				this.ApplyTransformation(ptCenter);
			}
		}

		// Conversion de donnees pour sauvegarde
		private void ConvertPixelDataToDopplerData()
		{
			if(bIsLinear)
			{
				Point ptGateCenter = IntersectionLineGateAxes(vectorGateLine, EndGate, 0);
				// The line index comes from X at the top of the screen: (x minus the pixel of line
				// 0) divided by the step, rounded.
				this.iLineGate = (int)((ptGateCenter.X - fltPixelLine0) / fltStepLine + 0.5);
				iGateDepthPix = StartGate.Y;
				iDepthGateMM = ConvertPixeltoMM(iGateDepthPix);
			}
			else
			{
				// The convex line index comes from the angle offset from the left limit divided by
				// the angle step, rounded.
				iLineGate = (int)((dblAngleConvexe - dblAngleLimitLeft) / fltStepAngleLine + 0.5);
				iGateDepthPix = (int)(dblRayonConvexe - iRayonLimitInf - (iGateSizePix / 2.0) + 0.5);
				iDepthGateMM = ConvertPixeltoMM(iGateDepthPix);
			}
		}

		// On recupere les donnees de sauvegarde
		public void GetGateData(ref int iStartLine, ref int iDepthMM, ref int iHeighMM)
		{
			iStartLine = iLineGate;
			iDepthMM = iDepthGateMM;
			iHeighMM = iSizeGateMM;
		}

		// MAJ des methode de dessin
		protected override void OnDraw(Graphics g)
		{
			Color colorDrawing = colorGate;

			if(Active)
			{
				colorDrawing = colorGateActive;
			}
			else if(Captured)
			{
				colorDrawing = colorGateMoving;
			}
			else if(SizingIndex != -1)
			{
				colorDrawing = colorGateSizing;
			}

			// Creation du pen
			Pen pen = new Pen(colorDrawing, 1f);
			
			// On dessine les ligne de la gate
			g.DrawLine(pen, ptStartGateLine.X, ptStartGateLine.Y, StartGate.X, StartGate.Y);
			g.DrawLine(pen, aptGates[1].X, aptGates[1].Y, aptGates[2].X, aptGates[2].Y);
			g.DrawLine(pen, aptGates[3].X, aptGates[3].Y, aptGates[4].X, aptGates[4].Y);
			g.DrawLine(pen, ptEndGateLine.X, ptEndGateLine.Y, EndGate.X, EndGate.Y);

			// Si on a un angle corrector pour les deux triangles ?
			if(ConfigurationClass.PWAngleUsed)
			{
				// On dessine les ligne du correcteur d'angle
				Color colorAngleCorrect = colorCorrectAngle;
				if(AngleWarning)
				{
					colorAngleCorrect = COLOR_ANGLE_WARNING;
				}
				Pen penCorrectAngle = new Pen(colorAngleCorrect, 1f);
				g.DrawLine(penCorrectAngle, aptCorrectorAngles[0].X, aptCorrectorAngles[0].Y, aptCorrectorAngles[1].X, aptCorrectorAngles[1].Y);
				penCorrectAngle.Dispose();
			}

			pen.Dispose();
		}

		// Fonctions de SIZING
		// On fait le sizing de la gate
		private void SetPWGateSizeUp()
		{
			bool bOKUp = false;
			
			// This value is in millimetres despite the name. The size grows by 1 mm per step up to
			// 10 mm, and stays unchanged at or above 10.
			int iSizePix = iSizeGateMM;

			if(iSizePix < 10)
				iSizePix++;

			int iSizeGateInPixel = ConvertMMtoPixel(iSizePix);

			
			// On met une detection de sizing si valeur trop grande
			if(bIsLinear)
			{
				Point ptC = this.CenterGate;	// Où le millieu du segment
				// Growth is refused if the enlarged gate would leave the top or go past the bottom
				// limit, or past the inner or outer radius on a convex probe.
				if(ptC.Y - iSizeGateInPixel / 2 > 0)
				{
					if(this.CenterGate.Y + iSizeGateInPixel / 2 < iLimitBottom)
						bOKUp = true;
				}
			} // Lin ?
			else
			{
				if(dblRayonConvexe - iSizeGateInPixel / 2 > iRayonLimitInf && dblRayonConvexe + iSizeGateInPixel / 2 < iRayonLimitSup)
				{
					bOKUp = true;
				}	
			} // CVx ?

			// On convertis
			if(bOKUp)
			{
				// On met a jour la variable
				iSizeGateMM = iSizePix;

				// On convertis les rectangles
				iGateSizePix = ConvertMMtoPixel(iSizeGateMM);

				// On met a jour
				RefreshGate();
			}
		}
		private void SetPWGateSizeDown()
		{
			// The size never drops below 1 mm, yet the gate is still refreshed.
			if(iSizeGateMM > 1)
			{
				iSizeGateMM--;
			}

			iGateSizePix = ConvertMMtoPixel(iSizeGateMM);

			RefreshGate();
		}

		public void RefreshGateSize(int sizeGateMM)
		{
			iSizeGateMM = sizeGateMM;
			iGateSizePix = ConvertMMtoPixel(iSizeGateMM);
			
			RefreshGate();			
		}

		// Fonction de zoom/dezoom sur l'image
		private void RefreshGate()
		{
			// On dessine a l'origine
			DrawGateAtOrigin();

			// On calcule les angles avec le nouveau iEndLine
			Point ptGateCenter = GetNewCenter();

			// On get les rectangles a jour avec angle et steering
			ApplyTransformation(ptGateCenter);
		}

		// MAJ des angles de gate
		public void RefreshAngleCorrection(short angle)
		{
			shAngleCorrector = angle;

			RefreshGate();
		}

		// Message de Sizing
		protected override void OnSizing(int index, Size offset)
		{
			// A zero offset is ignored so that resetting the cursor does not retrigger handlers.
			if(offset.Width == 0 && offset.Height == 0)
			{
				return;
			}

			// Rajout zoom pondere de la gate pour PW
			if(index == SIZINGGATESIZE)
			{
				// Dragging up (negative height) enlarges the gate, and dragging down shrinks it,
				// by 1 mm per event.
				if(offset.Height < 0)
				{
					SetPWGateSizeUp();
				}
				else if(offset.Height > 0)
				{
					SetPWGateSizeDown();
				}

				Point ptSizingPosition = this.CenterGate;

				// On met a jour
				Point ptMousePosition = ctrlParent.PointToScreen(ptSizingPosition);
				// The cursor is moved back to the gate centre, and LastMousePosition is reset so
				// the next offset is measured from there.
				Wrapper.WrapperClass.SetCursorPos(ptMousePosition.X, ptMousePosition.Y);

				LastMousePosition = CurrentMousePosition;
			}
		}

		// Message de Moving
		protected override void OnMove(Size offset)
		{
			if(offset.Width == 0 && offset.Height == 0)
			{
				return;
			}

			// Contraintes a donner
			Point ptCenterGate = CenterGate;
			
			// Cas linaire ?
			if(bIsLinear)
			{
				// On calcule les contraintes de gate LIN
				if(StartGate.Y + offset.Height < ptTopLimitLeft.Y)
				{
					offset.Height = ptTopLimitLeft.Y - StartGate.Y;
				}
				if(EndGate.Y + offset.Height > iLimitBottom)
				{
					offset.Height = iLimitBottom - EndGate.Y;
				}

				ptCenterGate.X += offset.Width;
				ptCenterGate.Y += offset.Height;
				// On calcule les nouvelles ligne
				Point ptGateCenter = IntersectionLineGateAxes(vectorGateLine, ptCenterGate, 0);
				Point ptGateBottom = IntersectionLineGateAxes(vectorGateLine, ptCenterGate, iLimitBottom);
				
				// A move is only accepted while the line crosses the top between the left and
				// right limits. Otherwise the gate stays put, but the cursor is still recentred.
				if(ptGateCenter.X > ptTopLimitLeft.X && ptGateCenter.X < ptTopLimitRight.X)
				{
					ApplyTranslation(new Point(offset.Width, offset.Height));
					this.ptStartGateLine = ptGateCenter;
					this.ptEndGateLine = ptGateBottom;

					ConvertPixelDataToDopplerData();
				}
			} // Lineaire ?
			else
			{
				ptCenterGate.X += offset.Width;
				ptCenterGate.Y += offset.Height;

				// Contraintes de rayon pour l'instant

				double dblRayon = 0, dblAngle = 0;
				GetRayonAngle(ptCenterGate, CenterProbe, out dblRayon, out dblAngle);

				// Contrainte d'angle
				if(Math.Abs(dblAngle) < Math.Abs(dblAngleLimitLeft)
					&& Math.Abs(dblAngle) < Math.Abs(dblAngleLimitRigth))
				{
					// Contrainte de rayon (seulement si angle ok)
					if(dblRayon > iRayonLimitInf + iGateSizePix
						&& dblRayon < iRayonLimitSup - iGateSizePix)
					{
						dblAngleConvexe = dblAngle;
						dblRayonConvexe = dblRayon;

						// UPDATE des parametres en DUR
						ConvertPixelDataToDopplerData();

						ptCenterGate = GetNewCenter();

						DrawGateAtOrigin();
						ApplyTransformation(ptCenterGate);
					}
				}
			}
			
			// On Met a jour la position du curseur
			ptCenterGate = CenterGate;
			Point ptCenterMousePosition = ctrlParent.PointToScreen(ptCenterGate);
			Wrapper.WrapperClass.SetCursorPos(ptCenterMousePosition.X, ptCenterMousePosition.Y);

			LastMousePosition = CurrentMousePosition;
		}
		
		// Fonctions sur le zoom
		protected override void OnCapture()
		{
			// On met a jour la position de la souris
			Point ptSizingOrMovingPosition = new Point();
			Point ptMouse = new Point();

			if(InMoving)
			{
				ptSizingOrMovingPosition = this.CenterGate;
				ptMouse = ctrlParent.PointToScreen(ptSizingOrMovingPosition);
				Wrapper.WrapperClass.SetCursorPos(ptMouse.X, ptMouse.Y);
			}
			else if(InSizing)
			{
				ptSizingOrMovingPosition = this.StartGate;
				ptMouse = ctrlParent.PointToScreen(ptSizingOrMovingPosition);
				Wrapper.WrapperClass.SetCursorPos(ptMouse.X, ptMouse.Y);
			}

			LastMousePosition = CurrentMousePosition;
		}

		public override void ToggleSizingMoving()
		{
			if(SizingIndex == -1)
			{
				SizingIndex = SIZINGGATESIZE;
			}
			else
			{
				SizingIndex = -1;
			}
		}

		//	Fonction de conversion
		private int ConvertMMtoPixel(double Mm)
		{
			return (int)(Mm / this.pixelSize + 0.5);
		}
		private int ConvertPixeltoMM(int pixel)
		{
			return (int)(pixel * this.pixelSize + 0.5);
		}
	
		private Point IntersectionLineGateAxes(Point vectorDirector, Point ptInLine, int y)
		{
			// y = 0 pour la ligne HAUT
			// y = iLimitBottom pour la ligne BAS

			int iX = 0;
			Point pt = new Point();
			
			pt.Y = y - ptInLine.Y;

			// X is found by similar triangles along the direction vector. A vertical vector (X 0)
			// keeps the X of the given point, while a zero Y component would divide by zero.
			iX = (int)(vectorDirector.X * pt.Y / vectorDirector.Y + ptInLine.X + 0.5);

			return new Point(iX, y);  
		}
	}
}
