/*
 * Recursive-descent parser that drives Lexor to build a tree of ElementBuilder nodes. The grammar
 * is: element is id '=' value; a value is a '{' comma-separated elements '}' block, a '[' n? ']'
 * '(' comma-separated values ')' list, a '-' identifier, or an atom. Build runs the parse once and
 * turns any exception into an Error string. Element then exposes the root node.
 */
using System;
using System.Collections;

namespace Melvavel.Serialization
{
	public class Parsor
	{
		Lexor lexor;
		ElementBuilder element;
		bool done;
		string strError;

		public Parsor(string file)
		{
			lexor=new Lexor(file);
		}
		public Parsor(System.IO.TextReader tr)
		{
			lexor=new Lexor(tr);
		}
		public Parsor(string text, bool dummy) // text is not a file name but its the serialized text
		{
			lexor=new Lexor(text, dummy);
		}

		public Element Element
		{
			get { return element; }
		}

		public string Error
		{
			get { return strError;  }
		}

		/// <summary>
		/// A second call fails with "One pass only", even after a failed first pass.
		/// </summary>
		public bool Build()
		{
			if(done)
			{
				strError="One pass only";
				return false;
			}
			done=true;
			try
			{
				_Body();
			}
			catch(Exception e)
			{
				// The message gives the lexer position at the failure, as "line", then the line,
				// then the column.
				strError="line "+lexor.Line+" "+lexor.Offset+" "+e.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Exactly one top-level element is allowed, and anything after it fails the END check.
		/// </summary>
		void _Body()
		{
			//one single element per file (structure can be multi component)
			_Element(null);
			_Expect(Lexor.LexUnits.END);
		}

		void _Element(ElementBuilder elem)
		{
			string id=null;
			Lexor.LexUnits state=lexor.Next(out id);
			if(state==Lexor.LexUnits.IDENTIFIANT)
			{
				_Expect(Lexor.LexUnits.EQUAL);
				// A null elem marks the root, which is also stored in the element field.
				if(elem==null)
					elem=element=new ElementBuilder(id);
				else
					elem=elem.AddElement(id);
				_Value(elem);
				return;
			}
			throw new Exception("Invalid element: id expected");
		}

		void _Value(ElementBuilder elem)
		{
			string value=null;
			Lexor.LexUnits state=lexor.Next(out value);
			switch(state)
			{
				case Lexor.LexUnits.BLOCK :
					_ValueStruct(elem);
					break;
				// The bracketed count only sets the starting capacity. The actual length comes
				// from the values between the parentheses, so [2](1,2,3) gives three items.
				case Lexor.LexUnits.DIM :
					int dim=_Dimensions();
					_Expect(Lexor.LexUnits.LIST);
					_ValueArray(elem, dim);
					break;
				// Negative numbers arrive as single tokens from the lexer, so here a MINUS can
				// only precede a key.
				case Lexor.LexUnits.MINUS :
					state=lexor.Next(out value);
					_NegativeKey(elem, state, value);
					break;
				default :
					_Atome(elem, state, value);
					break;
			}
		}

		void _Atome(ElementBuilder elem, Lexor.LexUnits lu, string val)
		{
			switch(lu)
			{
				case Lexor.LexUnits.STRING :
					elem.SetType(SerializedType.STRING);
					elem.SetValue(val);
					break;
				case Lexor.LexUnits.INTEGER :
					elem.SetType(SerializedType.INTEGER);
					elem.SetValue(val);
					break;
				case Lexor.LexUnits.FLOATING :
					elem.SetType(SerializedType.FLOATING);
					elem.SetValue(val);
					break;
				case Lexor.LexUnits.IDENTIFIANT :
					elem.SetType(SerializedType.KEY);
					elem.SetValue(val);
					break;
				default :
					throw new Exception("Atomic value expected");
			}
		}

		void _NegativeKey(ElementBuilder elem, Lexor.LexUnits lu, string val)
		{
			switch(lu)
			{
				case Lexor.LexUnits.IDENTIFIANT : //only -Infinity
					elem.SetType(SerializedType.KEY);
					elem.SetValue(val.Insert(0,"-"));
					break;
				default :
					throw new Exception("Atomic value expected");
			}
		}

		void _ValueStruct(ElementBuilder elem)
		{
			Lexor.LexUnits lu;
			// Elements are separated by commas, so a comma before '}' fails because _Element then
			// expects an id.
			elem.SetType(SerializedType.STRUCTURE);
			string val=null;
			// an empty structure, as written for an object with no fields, closes at once
			lu=lexor.Next(out val);
			if(lu==Lexor.LexUnits.END_BLOCK)
				return;
			// The looked-ahead token is pushed back so that _Element reads it as the first id.
			lexor.Undo(lu, val);
			//one or more elements
			do {
				_Element(elem);
				lu=lexor.Next(out val);
			}
			while(lu==Lexor.LexUnits.CONTINUE);
			_Expect(lu, Lexor.LexUnits.END_BLOCK);
		}

		void _ValueArray(ElementBuilder elem, int dim)
		{
			// With a count of 0 or "[]" the list must be "()". Any nonzero count requires at least
			// one value.
			elem.SetTypeList(dim);
			if(dim!=0)
			{
				Lexor.LexUnits lu;
				string val=null;
				do {
				_Value(elem.AddValue());
				lu=lexor.Next(out val);
				}
				while(lu==Lexor.LexUnits.CONTINUE);
				_Expect(lu, Lexor.LexUnits.END_LIST);
			}
			else
				_Expect(Lexor.LexUnits.END_LIST);

		}

		/// <summary>
		/// "[]" gives 0 and "[5]" gives 5.
		/// </summary>
		int _Dimensions()
		{
			int ret=0;
			string val=null;
			Lexor.LexUnits lu=lexor.Next(out val);
			if(lu==Lexor.LexUnits.INTEGER)
			{
				ret=int.Parse(val);
				_Expect(Lexor.LexUnits.END_DIM);
			}
			else
				_Expect(lu, Lexor.LexUnits.END_DIM);
			return ret;
		}

		void _Expect(Lexor.LexUnits expected)
		{
			string val=null;
			Lexor.LexUnits lu=lexor.Next(out val);
			_Expect(lu, expected);
		}
		void _Expect(Lexor.LexUnits lu, Lexor.LexUnits expected)
		{
			if(expected!=lu)
				throw new Exception("Expected ( "+expected+" ) differ from "+lu);
		}

		//inner class for parsing

		private class ElementBuilder : Element
		{
			/// <summary>
			/// Holds the number of children kept in a linear list before a structure switches to a
			/// Hashtable.
			/// </summary>
			private const int SMALL_STRUCT_SIZE=10;

			public ElementBuilder(string _id) : base(_id)
			{ }

			public void SetType(SerializedType type)
			{
				if(serialType!=SerializedType.UNDEFINED)
					throw new Exception("Current element is already typed");
				serialType=type;
			}
			public void SetTypeList(int dim)
			{
				if(dim<0)
					throw new Exception("Invalid array dimension");
				serialType=SerializedType.LIST;
				objValue=new ArrayList(dim);
			}

			public void SetValue(string value)
			{
				if(objValue!=null)
					throw new Exception("Current element has already a value");
				switch(serialType)
				{
					case SerializedType.STRING :
					case SerializedType.INTEGER :
					case SerializedType.FLOATING :
					case SerializedType.KEY :
						objValue=value;
						break;
					default :
						throw new Exception("Current element is not an integral type");
				}
			}

			public ElementBuilder AddElement(string id)
			{
				if(serialType!=SerializedType.STRUCTURE)
					throw new Exception("Current element is not a structure");
				ElementBuilder ret=new ElementBuilder(id);
				if(objValue==null)
					objValue=new ArrayList(SMALL_STRUCT_SIZE);
				// Up to ten children are appended to the list. The eleventh moves all of them into
				// a Hashtable. Hashtable.Add throws on a repeated id, so duplicate ids pass while
				// the structure is small but fail once it grows past ten.
				if(objValue.GetType()==typeof(ArrayList))
				{
					if(((ArrayList)objValue).Count<SMALL_STRUCT_SIZE)
					{
						((ArrayList)objValue).Add(ret);
						return ret;
					}
					Hashtable table=new Hashtable(SMALL_STRUCT_SIZE*2);
					foreach(ElementBuilder e in (ArrayList)objValue)
						table.Add(e.Id, e);
					objValue=table;
				}
				((Hashtable)objValue).Add(id, ret);
				return ret;
			}

			public ElementBuilder AddValue()
			{
				if(Type!=SerializedType.LIST)
					throw new Exception("Current element is not a list");
				if(objValue==null)
					objValue=new ArrayList();
				// List items carry an empty id.
				ElementBuilder comp=new ElementBuilder(string.Empty);
				((ArrayList)objValue).Add(comp);
				return comp;
			}
		}
	}
}//end of nmespace
