/*
 * Deep-copies an object that implements ITextSerialize by round-tripping it through text. It
 * serializes the object into a memory stream, rewinds, parses the text back into an Element,
 * creates a new instance through the type's parameterless constructor, and lets that instance fill
 * itself through TextDeserialize.
 */
using System;
using System.IO;

namespace Melvavel.Serialization
{
    
	public static class TextClone
	{
		public static object CloneBySerialization(object o)
		{
			MemoryStream ms = new MemoryStream();
			StreamWriter sw = new StreamWriter(ms);
			StreamReader sr = new StreamReader(ms);
			
			// Serialize
			TextSerializer serializer = new TextSerializer("this", sw);
			serializer.Serialize(o, SerializedType.STRUCTURE, false);
			
			// StreamWriter buffers its output, so it must be flushed before the stream is rewound,
			// or the parser would read nothing.
			sw.Flush();
			sr.BaseStream.Position = 0;
			
			// Deserialize
			TextDeserializer deserializer = new TextDeserializer(sr);
			if (!deserializer.Build()) throw new Exception(deserializer.Error);
			Element element = deserializer.GetElement();
			// Only a structure root can be fed to TextDeserialize; a string, number or array
			// passed in as o produces some other element type and is rejected here.
			if (element.Type != SerializedType.STRUCTURE) throw new Exception("Element id=" + element.Id + " is not a STRUCTURE(or object)");

			Type type = o.GetType();
			System.Reflection.ConstructorInfo ci = type.GetConstructor(new Type[0]);
			if (ci == null) throw new Exception("Object " + type.ToString() + " has NO default constructor");
			object clone = ci.Invoke(null);
            ((ITextSerialize)clone).TextDeserialize(element, null);
			
			sw.Close();
			sr.Close();
			
			return clone;
		}
	}
}
