using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ixsavio.UserInterface;
using Ixsavio.Live;

namespace Ixsavio.UIGraph
{
	/// <summary>
	/// Outline of the colour-flow box over the B image, the twin of GraphGateClass.
	/// </summary>
	public class CFMBoxClass : GraphClass
	{
		private Color colorBox = ConstantInterfaceClass.COLORCFMBOX;

		// Contour du box : l'arc du haut de la premiere a la derniere ligne, puis l'arc du bas en retour
		private Point[] aptBox = new Point[0];

		public CFMBoxClass(Control parent) : base(parent, null)
		{
		}

		/// <summary>
		/// The box spans the beam lines iBoxLinePosition to iBoxLinePosition + iBoxNbOfLines - 1.
		/// Its top lies iBoxPosition / CFM_BOX_POSITION_SHIFT_VALUE mm below the top of each line
		/// and it is iBoxSize mm deep, converted with pixelValue (mm per pixel). A linear probe's
		/// box has straight sides on the first and last lines; a convex probe's has radial sides
		/// and two arcs through every line between them.
		/// </summary>
		public void InitParametersCFMBox(structCFMLive stCFMLive, bool bLinear, double pixelValue)
		{
			double dblTopPix = stCFMLive.iBoxPosition / (double)ConstantLiveClass.CFM_BOX_POSITION_SHIFT_VALUE / pixelValue;
			double dblBottomPix = dblTopPix + stCFMLive.iBoxSize / pixelValue;
			int iFirstLine = stCFMLive.iBoxLinePosition;
			int iLastLine = stCFMLive.iBoxLinePosition + stCFMLive.iBoxNbOfLines - 1;
			int iStep = bLinear ? Math.Max(iLastLine - iFirstLine, 1) : 1;

			List<Point> top = new List<Point>();
			List<Point> bottom = new List<Point>();
			for (int iLine = iFirstLine; iLine <= iLastLine; iLine += iStep)
			{
				top.Add(PointOnLine(iLine, dblTopPix));
				bottom.Add(PointOnLine(iLine, dblBottomPix));
			}
			bottom.Reverse();
			top.AddRange(bottom);
			aptBox = top.ToArray();
		}

		// Point a une distance donnee (en pixels) du haut de la ligne, le long de la ligne
		private static Point PointOnLine(int iLine, double dblDistancePix)
		{
			Point ptTop = new Point();
			Point ptBottom = new Point();
			CalculateTableClass.GetPointsTopBottomLineX(iLine, ref ptTop, ref ptBottom);
			double dx = ptBottom.X - ptTop.X;
			double dy = ptBottom.Y - ptTop.Y;
			double dblLength = Math.Sqrt(dx * dx + dy * dy);
			if (dblLength == 0)
				return ptTop;
			return new Point((int)Math.Round(ptTop.X + dx * dblDistancePix / dblLength),
			                 (int)Math.Round(ptTop.Y + dy * dblDistancePix / dblLength));
		}

		protected override void OnDraw(Graphics g)
		{
			if (aptBox.Length < 2)
				return;
			Pen pen = new Pen(colorBox, 1f);
			g.DrawPolygon(pen, aptBox);
			pen.Dispose();
		}
	}
}
