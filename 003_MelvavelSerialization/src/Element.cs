/*
 * Stores one node of a parsed text tree and answers typed queries on it. Each node has an id, a
 * SerializedType and an objValue. For atomic types objValue is the raw token text, and it is
 * parsed again on every read. Typed getters throw when the node's type does not fit. The GetX(id,
 * default) helpers return the default when the child id is absent, so callers can read data whose
 * layout has changed. Structure and structure-list getters build objects through a parameterless
 * constructor and hand each node to ITextSerialize.TextDeserialize.
 */
using System;
using System.Collections;


namespace Melvavel.Serialization
{
	// they need a way to get info
	// from serialized data even
	// if the structure of the
	// data change or was partially
	// unserialized, could have
	// default parametters
	
	public class Element
	{
		// structure
		// { STRING, INTEGER, FLOAT, {..}{..}...{..}, [n] ( .... ) }
		//
		// the id is like the identifiant
		// the type tell how to access the data .GetString(string id, string default_value)
														//.GetInteger(string id, int default_value)
														//.GetFloat(string id, float default_value)
		//the value have to be parsed

		private readonly string	strId;
		/// <summary>
		/// serialType decides what objValue holds: token text for STRING, INTEGER, FLOATING and
		/// KEY, an ArrayList of Element for LIST, and for STRUCTURE either an ArrayList of up to
		/// ten children or a Hashtable keyed by id.
		/// </summary>
		protected	SerializedType	serialType;
		//if it has a type
		protected	object	objValue;
		//if type is anything else than structure

		public Element( string _id)
		{
			strId	=_id;
			serialType=SerializedType.UNDEFINED;
			objValue=null;
		}

		public string Id
		{
			get { return strId; }
		}

		public SerializedType Type
		{
			get { return serialType; }
		}

		public string Value
		{
			get {
				// The text is returned unconverted for all four atomic types, so a number comes
				// back as written, for example "0x1F" or "-2.5e+3".
				if(	serialType!=SerializedType.STRING &&
					serialType!=SerializedType.FLOATING &&
					serialType!=SerializedType.INTEGER &&
					serialType!=SerializedType.KEY )
					throw new Exception("Current element is not a integral value");
				return (string)objValue;
			}
		}

		public float FloatValue
		{
			// An INTEGER is widened through IntegerValue. FLOATING text is parsed as a double in
			// the fixed en-US culture and narrowed to float, so "1.5" gives 1.5f. A KEY yields a
			// value only for NaN, Infinity and -Infinity, and any other key falls through to the
			// exception.
			get{
				if(serialType==SerializedType.INTEGER)
					return IntegerValue;
				if(serialType==SerializedType.FLOATING)
					return (float)double.Parse((string)objValue,SerializationCulture.Floating);
				if(serialType==SerializedType.KEY)
				{
					switch((string)objValue)
					{
						case "NaN" :
							return float.NaN;
						case "-Infinity" :
							return float.NegativeInfinity;
						case "Infinity" :
							return float.PositiveInfinity;
					}
				}
				throw new Exception("Current element is not a floating value");
			}
		}

		public int IntegerValue
		{
			get{
				if(serialType!=SerializedType.INTEGER)
					throw new Exception("Current element is not an integer value");
				string value=(string)objValue;
				// Hexadecimal is recognised only by an 'x' in the second character: "0x1F" becomes
				// "1F", which is 31. "-5" has '5' there, so it goes to int.Parse and gives -5.
				if(value.Length>2 && value[1]=='x')
					return int.Parse(value.Substring(2),System.Globalization.NumberStyles.AllowHexSpecifier);
				return int.Parse(value);
			}
		}

		public bool BoolValue
		{
			get{
				// Only INTEGER and STRING convert. 0 is false and any other integer is true. A
				// string is true only if it equals "true" ignoring case, so "TRUE" is true and
				// "yes" is false.
				if(serialType==SerializedType.INTEGER)
					return IntegerValue!=0;
				if(serialType==SerializedType.STRING)
					return string.Compare((string)objValue,"true",true)==0;
				throw new Exception("Current element cannot be converter to bool");
			}
		}

		public Element this[string index]
		{
			get{
				if(serialType!=SerializedType.STRUCTURE)
					throw new Exception("Current element is not a structure");
				// Small structures keep a linear list and bigger ones a Hashtable, so both layouts
				// have to be handled. With the list, a missing id returns null and duplicate ids
				// return the first match. A structure with no children holds neither.
				if(objValue==null)
					return null;
				if(objValue.GetType()==typeof(ArrayList))
				{
					foreach(Element e in (ArrayList)objValue)
						if(index==e.Id)
							return e;
					return null;
				}
				return (Element)((Hashtable)objValue)[index];
			}
		}

		public Element ContentOfAnonymous
		{
			get{
				if(serialType!=SerializedType.STRUCTURE)
					throw new Exception("Current element is not a structure");
				// Anonymous means an empty or null id with exactly one child. That child is
				// returned, whichever of the two storage layouts holds it.
				if(strId!=null && strId.Length>0 || NrElements!=1)
					throw new Exception("Current element is not anonymous");
				if(objValue.GetType()==typeof(ArrayList))
					return (Element)((ArrayList)objValue)[0];
				foreach(Element e in ((Hashtable)objValue).Values)
					return e;
				return null;
			}
		}

		public string GetString( string id, string default_value)
		{
			// Only a missing child yields the default. A child of the wrong type still throws from
			// Value, FloatValue, IntegerValue or BoolValue.
			Element e=this[id];
			if(e==null)
				return default_value;
			return e.Value;
		}
		/// <summary>
		/// The single-argument overloads use null, 0, 0f and false as their defaults.
		/// </summary>
		public string GetString(string id)
		{
			return GetString(id, null);
		}
		public float GetFloat( string id, float default_value)
		{
			Element e=this[id];
			if(e==null)
				return default_value;
			return e.FloatValue;
		}
		public float GetFloat(string id)
		{
			return GetFloat(id,0);
		}
		public int GetInteger( string id, int default_value)
		{
			Element e=this[id];
			if(e==null)
				return default_value;
			return e.IntegerValue;
		}
		public int GetInteger(string id)
		{
			return GetInteger(id,0);
		}
		public bool GetBool( string id, bool default_value)
		{
			Element e=this[id];
			if(e==null)
				return default_value;
			return e.BoolValue;
		}
		public bool GetBool(string id)
		{
			return GetBool(id,false);
		}

		public object GetStructure(string id, Type type)
		{
            return GetObject(this[id], type);
		}

		public int[] GetIntegerList(string id)
		{
			return (int[])GetList(this[id], ListOf.INTEGER);
		}
		/// <summary>
		/// The int-index overloads go through this[int], so the current node must be a LIST whose
		/// item at that index is itself a LIST. An out-of-range index gives null.
		/// </summary>
		public int[] GetIntegerList(int index)
		{
			return (int[])GetList(this[index], ListOf.INTEGER);
		}
		public int[][] GetIntegerListList(string id)
		{
			return (int[][])GetListList(this[id], ListOf.INTEGER);
		}
		public float[] GetFloatList(string id)
		{
			return (float[])GetList(this[id], ListOf.FLOAT);
		}
		public float[] GetFloatList(int index)
		{
			return (float[])GetList(this[index], ListOf.FLOAT);
		}
		public byte[] GetByteList(string id)
		{
			return (byte[])GetList(this[id], ListOf.BYTE);
		}
		public byte[] GetByteList(int index)
		{
			return (byte[])GetList(this[index], ListOf.BYTE);
		}
		public string[] GetStringList(string id)
		{
			return (string[])GetList(this[id], ListOf.STRING);
		}
		public string[] GetStringList(int index)
		{
			return (string[])GetList(this[index], ListOf.STRING);
		}

		public Array GetStructureList(string id, Type type)
		{
			return GetList(this[id],type);
		}

		

		//STANDARD LIST OF UNBYXED SIMPLE TYPE

		private enum ListOf { STRING, INTEGER, FLOAT, BYTE }

		/// <summary>
		/// The result array is sized by NrElements and filled in list order. A null element
		/// (missing id) gives null, and a list written "[]()" gives an empty array.
		/// </summary>
		static private object GetList(Element element, ListOf of)
		{
			if(element==null)
				return null;
			if(element.Type!=SerializedType.LIST)
				throw new Exception("Element id="+element.Id+" is not a LIST");
			object ret=null;
			int pt=0;
			switch(of)
			{
				case ListOf.INTEGER :
					int[] int_list=new int[element.NrElements];
					foreach(Element e in (ArrayList)element.objValue)
						int_list[pt++]=e.IntegerValue;
					ret=int_list;
					break;
				case ListOf.FLOAT :
					float[] float_list=new float[element.NrElements];
					foreach(Element e in (ArrayList)element.objValue)
						float_list[pt++]=e.FloatValue;
					ret=float_list;
					break;
				case ListOf.BYTE :
					byte[] byte_list=new byte[element.NrElements];
					foreach(Element e in (ArrayList)element.objValue)
						byte_list[pt++]=(byte)e.IntegerValue;
					ret=byte_list;
					break;
				case ListOf.STRING :
					string[] string_list=new string[element.NrElements];
					foreach(Element e in (ArrayList)element.objValue)
						string_list[pt++]=e.Value;
					ret=string_list;
					break;
			}
			return ret;
		}

		//for the structure list the structure MUST have a defaul constructor
		//the type passed must have an interface ITextSerialize
		static private Array GetList(Element element, Type type)
		{
			if(element==null)
				return null;
			if(element.Type!=SerializedType.LIST)
				throw new Exception("Element id="+element.Id+" is not a LIST");
			int pt=0;
			// The parameterless constructor is looked up once and invoked for each item. Each item
			// is deserialized with null as the second argument. A type that does not implement
			// ITextSerialize fails at the cast.
			System.Reflection.ConstructorInfo ci=type.GetConstructor(new Type[]{});
			if(ci==null)
                throw new Exception("Object " + type.ToString() + " has NO default constructor");
			Array ret=Array.CreateInstance(type, element.NrElements);
			foreach(Element e in (ArrayList)element.objValue)
			{
				object emb=ci.Invoke(null);
				((ITextSerialize)emb).TextDeserialize(e, null);
				ret.SetValue(emb, pt++);
			}
			return ret;
		}

        static private object GetObject(Element element, Type type)
        {
            if (element == null)
                return null;
            if (element.Type != SerializedType.STRUCTURE)
                throw new Exception("Element id=" + element.Id + " is not a STRUCTURE(or object)");
            // Same construction path as the structure list above, applied to a single STRUCTURE
            // node.
            System.Reflection.ConstructorInfo ci = type.GetConstructor(new Type[] { });
            if (ci == null)
                throw new Exception("Object " + type.ToString() + " has NO default constructor");
            object emb = ci.Invoke(null);
            ((ITextSerialize)emb).TextDeserialize(element, null);
            return emb;
        }

		/// <summary>
		/// Builds a jagged array. Every item of the outer LIST must itself be a LIST, or the inner
		/// GetList throws. For example "[2]( [2](1,2), [1](3) )" gives {{1,2},{3}}.
		/// </summary>
		static private object GetListList(Element element, ListOf of)
		{
			if(element==null)
				return null;
			if(element.Type!=SerializedType.LIST)
				throw new Exception("Element id="+element.Id+" is not a LIST");
			object ret=null;
			int pt=0;
			switch(of)
			{
				case ListOf.INTEGER :
					int[][] int_list=new int[element.NrElements][];
					foreach(Element e in (ArrayList)element.objValue)
						int_list[pt++]=(int[])GetList(e,of);
					ret=int_list;
					break;
				case ListOf.FLOAT :
					float[][] float_list=new float[element.NrElements][];
					foreach(Element e in (ArrayList)element.objValue)
						float_list[pt++]=(float[])GetList(e,of);
					ret=float_list;
					break;
				case ListOf.BYTE :
					byte[][] byte_list=new byte[element.NrElements][];
					foreach(Element e in (ArrayList)element.objValue)
						byte_list[pt++]=(byte[])GetList(e,of);
					ret=byte_list;
					break;
				case ListOf.STRING :
					string[][] string_list=new string[element.NrElements][];
					foreach(Element e in (ArrayList)element.objValue)
						string_list[pt++]=(string[])GetList(e,of);
					ret=string_list;
					break;
			}
			return ret;
		}

		//functions for to directly explore all enumerated element of a list
		//or a structure

		//list of element, one by one
		public Element this[int index]
		{
			get{
				if(Type!=SerializedType.LIST)
					throw new Exception("Current element is not list");
				ArrayList vec=(ArrayList)objValue;
				// An index outside 0..Count-1 returns null instead of throwing.
				if(index>=0 && index<vec.Count)
					return (Element)vec[index];
				return null;
			}
		}
		public int NrElements
		{
			get{
				// Atomic types report 0, and so does a structure that has no children yet.
				if(objValue==null)
					return 0;
				switch(Type)
				{
					case SerializedType.LIST :
						return ((ArrayList)objValue).Count;
					case SerializedType.STRUCTURE :
						if(objValue.GetType()==typeof(ArrayList))
							return ((ArrayList)objValue).Count;
						return ((Hashtable)objValue).Count;
					case SerializedType.UNDEFINED :
						return 0;
				}
				return 0;
			}
		}

		public string GetString(int index)
		{
			return this[index].Value;
		}
		public float GetFloat(int index)
		{
			return this[index].FloatValue;
		}
		public int GetInteger(int index)
		{
			return this[index].IntegerValue;
		}
		public bool GetBool(int index)
		{
			return this[index].BoolValue;
		}
	}

	
}//end of namespace
