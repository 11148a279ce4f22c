/*
 * Creates one biopsy-guide object for each of five probe models, all drawn in gold on the same
 * parent control, and indexes them by ID. The guide for the probe selected in configuration is
 * then looked up by that ID. BiopsyC360AClass supplies one convex probe's guide geometry and
 * leaves drawing to its convex base class. Check BiopsyExist before reading CurrentBiopsy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;


namespace Ixsavio.Biopsy
{
	#region ManageBiopsy

	/// <summary>
	/// ManageBiopsy
	/// </summary>
	public class ManageBiopsyClass
	{
		private BiopsyE610PClass							BiopsyE610P;
		private BiopsyE610AClass							BiopsyE610A;
		private BiopsyL740PClass							BiopsyL740P;
		private BiopsyC360VClass							BiopsyC360V;
		private BiopsyC360AClass							BiopsyC360A;
		/// <summary>
		/// Maps each guide's ID to its guide object; filled in the constructor and only read
		/// afterwards.
		/// </summary>
		private System.Collections.Hashtable				hashBiopsy							= new Hashtable();

		//***************************************************************************
		public ManageBiopsyClass(System.Windows.Forms.Control parent)
		{
			//on les ajoute à la main pour eviter une liste dans un fichier .ini
			//a modifier si il y a bcp plus de sonde

			BiopsyE610P = new BiopsyE610PClass(parent, Color.Gold);
			BiopsyE610A = new BiopsyE610AClass(parent, Color.Gold);
			BiopsyL740P = new BiopsyL740PClass(parent, Color.Gold);
			BiopsyC360V = new BiopsyC360VClass(parent, Color.Gold);
			BiopsyC360A = new BiopsyC360AClass(parent, Color.Gold);

			// Hashtable.Add throws ArgumentException on a duplicate key, so every guide class must
			// report a distinct ID or construction fails.
			hashBiopsy.Add(BiopsyE610P.ID, BiopsyE610P);
			hashBiopsy.Add(BiopsyE610A.ID, BiopsyE610A);
			hashBiopsy.Add(BiopsyL740P.ID, BiopsyL740P);
			hashBiopsy.Add(BiopsyC360V.ID, BiopsyC360V);
			hashBiopsy.Add(BiopsyC360A.ID, BiopsyC360A);
		}

		//***************************************************************************
		public BiopsyClass CurrentBiopsy
		{
			get
			{
				// The Hashtable indexer returns null for an unknown probe code, so this is null
				// whenever BiopsyExist would return false.
				return (BiopsyClass)hashBiopsy[Ixsavio.Live.ConfigurationClass.CurrentProbeCode];
			}
		}

		//***************************************************************************
		public bool BiopsyExist()
		{
			return hashBiopsy.Contains(Ixsavio.Live.ConfigurationClass.CurrentProbeCode);
		}

	}
	#endregion ManageBiopsy


	#region BiopsyC360A
	/// <summary>
	/// BiopsyC360A.
	/// </summary>
	internal class BiopsyC360AClass : BiopsyConvexeClass
	{
		//***********************************************************************
		public BiopsyC360AClass(System.Windows.Forms.Control parent, Color colorInit): base(parent, colorInit)
		{
			colorLineBiopsy		= colorInit;
			ctrlParent			= parent;
			iID					= (int)eBIOPSYCODE.C360A;
			// Radians, since this value goes straight into Math.Tan below.
			BIOPSYANGLE			= 0.40142572F;
			// Must come after the BIOPSYANGLE assignment; the tangent is computed once here from
			// that value.
			TANG_BIOPSYANGLE	= (float)Math.Tan(BIOPSYANGLE);
			PROBERAYON			= 60;						//En mm

			MAXBIOPSIEDEPTH		= 89.358F;

			// 25 × π/180 ≈ 0.436 rad; the left angle below gives 21 × π/180 ≈ 0.367 rad.
			BIOPSYANGLERIGHT	= 25.0F * (float) (Math.PI / 180.0);			// 25 degrés a droite
			BIOPSYANGLELEFT		= 21.0F * (float) (Math.PI / 180.0);		// 21 degrés à gauche
		}

		//*************************************************************************
		public override void Draw(Graphics g)
		{
			base.Draw(g);
		}
	}
	#endregion BiopsyC360A
}
