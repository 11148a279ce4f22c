using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixsavio.Biopsy
{
	public class BiopsyClass
	{
		protected Control	ctrlParent; 
		protected Color		colorLineBiopsy; 
		protected int		iID;
		protected float		fltDepth;
		protected float		blanking;
		public EnumDomain GuideDomain
		{
			get
			{
				return eDomain;
			}
		}
		
		protected float m = 1.0f;
		protected EnumDomain eDomain = EnumDomain.ALL;		
		public BiopsyClass(Control parent, Color colorInit)
		{
			Init(parent, colorInit, EnumDomain.ALL);
		}
		public BiopsyClass(Control parent, Color colorInit, EnumDomain dInit)
		{
			Init(parent, colorInit, dInit);
		}
		private void Init(Control parent, Color colorInit, EnumDomain dInit)
		{
			colorLineBiopsy = colorInit;
			ctrlParent = parent;
			eDomain = dInit;
		}
		public float Blanking
		{
			get
			{
				return blanking;
			}
			set
			{
				blanking = value;
			}
		}
		public float Depth
		{
			set
			{
				fltDepth = value;
			}
		}
		public int ID
		{
			get
			{
				return iID;
			}
		}
		
		public virtual void Draw(Graphics g)
		{
		}

		//Conversion pour mode biopsie en 2 temps
		
		static Rectangle rectUSImage = new Rectangle();
		/// <summary>
		/// This is static and shared by every guide, so it must be set before PointUI is called.
		/// </summary>
		public static void SetUSRectangle(Rectangle image)
		{
			rectUSImage = image;
		}

		/// <summary>
		/// This maps a point to the UI. It flips Y within the image and mirrors X by width, then
		/// X gets the rectangle offset; Y gets it only unflipped, because the flip already uses
		/// the absolute Bottom.
		/// </summary>
		public static Point PointUI(Point p)
		{
			if(Ixsavio.Live.ConfigurationClass.BImageUpDown)
			{
				p.Y =  rectUSImage.Bottom - 1 - p.Y;			
			}
			else p.Y += rectUSImage.Y;
			if(Ixsavio.Live.ConfigurationClass.BImageLeftRight)
			{
				p.X =  rectUSImage.Width - 1 - p.X;			
			}
			p.X += rectUSImage.X; 			
			return p;
		}

	
	}
}
