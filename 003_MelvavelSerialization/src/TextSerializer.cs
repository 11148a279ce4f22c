/*
 * Writes an object graph as text: the root value as id=value, structures as {…} holding the
 * comma-separated fields that the object's TextSerialize emits back through the nested Serializer,
 * and arrays as [count](…). The private Serializer holds all the state: the nesting depth, whether
 * the next item at that depth is the first one, a stack that saves that flag for each enclosing
 * level, and three layout flags. Structures and lists push a level on entry and pop it on exit, so
 * commas, newlines and tabs come out right only if calls arrive strictly nested.
 */
using System;
using System.Collections;
using System.IO;

namespace Melvavel.Serialization
{
	public class TextSerializer
    {
        string id;
        Serializer serializer;

        public TextSerializer(string _id, TextWriter stream)
        {
            id = _id;
            serializer = new Serializer(stream);
        }

        public bool Serialize(object obj, SerializedType type, bool beautify)
        {
            if (serializer == null) return false;
            serializer.Beautify = beautify;
            serializer.AddObject(id, obj);
            // Clearing the serializer makes each TextSerializer write a single root value; a
            // second Serialize call returns false without writing. The writer is not flushed here,
            // so the caller must flush it, as TextClone does.
            serializer = null;
            return true;
        }

		class Serializer : ISerializer
        {
            TextWriter stream;
            /// <summary>
            /// Depth of open structures and lists; at zero, which holds only for the root value,
            /// AddId writes no comma and no newline.
            /// </summary>
            int list_level;
            /// <summary>
            /// True until the first item at the current depth has been written; AddId uses it to
            /// put a comma before every later item.
            /// </summary>
            bool first;
            /// <summary>
            /// bGlobalBeautify holds the caller's choice, bBeautify the layout in force right now
            /// (a list may change it until its EndList), and bBeautifyIntegralList the layout used
            /// for lists of anything but structures.
            /// </summary>
            bool bGlobalBeautify; 
            bool bBeautify; 
            bool bBeautifyIntegralList; 

            /// <summary>
            /// Saves the enclosing level's first flag on each PushLevel, so PopLevel can restore it
            /// and the next sibling still gets its comma.
            /// </summary>
            Stack firsts = new Stack();

            public Serializer(TextWriter _stream)
            {
                stream = _stream;
            }

            /// <summary>
            /// Writes one tab per open level, so items sit one tab deeper than their opening brace
            /// or parenthesis, while closers, written after PopLevel, line up with the outer level.
            /// </summary>
            private void NewLine()
            {
                stream.WriteLine();
                for(int t=0; t<list_level; t++)
                    stream.Write('\t');
            }

            /// <summary>
            /// Traced for a structure with int a=1 and int list b={1,2} under id "this", without
            /// beautify, the output is this={a=1,b=[2](1,2)}. Here b gets a comma because first was
            /// already cleared by a, and the list items pass null ids, so each writes only its
            /// separator.
            /// </summary>
            private void AddId(string id)
            {
                if (list_level > 0)
                {
                    if (! first) stream.Write(',');
                    else first = false;
                    if (bBeautify) NewLine();
                }
                if (id != null)
                {
                    stream.Write(id);
                    stream.Write('=');
                }
            }

            /// <summary>
            /// For the input a"b: at index 1 the quote first writes the pending a, then a backslash
            /// and the quote, and unwritten becomes 2; the b is copied after the loop. A value with
            /// nothing to escape leaves unwritten at 0 and is written whole. Null writes nothing,
            /// so AddString emits "" just as for an empty string. Characters other than backslash
            /// and quote, newlines included, pass through unchanged.
            /// </summary>
            private void EscapeQuote(string value)
            {
                // Escape quotes with backslash
                int start=0, unwritten=0;

                if (value == null) return;

                for(; start < value.Length; start ++)
                {
                    char c = value[start];
                    if (c == '\\' || c == '\"')
                    {
                        for(; unwritten < start; unwritten ++)
                            stream.Write(value[unwritten]);
                        stream.Write('\\');
                        stream.Write(c);
                        unwritten = start + 1;
                    }
                }
                if (unwritten != 0)
                {
                    for(; unwritten != value.Length; unwritten ++)
                        stream.Write(value[unwritten]);
                }
                else
                    stream.Write(value);
            }

            public bool Beautify {
                // Setting Beautify also overwrites BeautifyIntegralList, so BeautifyIntegralList
                // must be set after Beautify if it is to differ.
                set { bBeautifyIntegralList = bGlobalBeautify = bBeautify = value; }
                get { return bGlobalBeautify; }
            }

            public bool BeautifyIntegralList {
                set { bBeautifyIntegralList = value; }
                get { return bBeautifyIntegralList; }
            }

            public void AddString(string id, string value)
            {
                AddId(id);
                stream.Write('"');
                EscapeQuote(value);
                stream.Write('"');
            }

            public void AddInteger(string id, int value)
            {
                AddId(id);
                stream.Write(value.ToString());
            }

            public void AddHexa(string id, int value)
            {
                AddId(id);
                // The value is written in uppercase hex with no padding: 255 becomes 0xFF, and -1
                // becomes 0xFFFFFFFF because the X format shows the two's-complement bits of a
                // negative int.
                stream.Write("0x" + value.ToString("X"));
            }

            public void AddFloat(string id, float value)
            {
                AddId(id);
                stream.Write(value.ToString("g", SerializationCulture.Floating));
            }

            public void AddDouble(string id, double value)
            {
                AddId(id);
                stream.Write(value.ToString("g", SerializationCulture.Floating));
            }
            public void AddFloat(string id, float value, string format)
            {
                AddId(id);
                stream.Write(value.ToString(format, SerializationCulture.Floating));
            }

            public void AddBool(string id, bool value)
            {
                AddInteger(id, value ? 1 : 0);
            }

            /// <summary>
            /// The structure must implement ITextSerialize. Its fields are written one level
            /// deeper, and when the current layout beautifies, the closing brace goes on a new line
            /// at the outer depth.
            /// </summary>
            public void AddStructure(string id, object structure)
            {
                AddId(id);
                stream.Write('{');
                ITextSerialize its = (ITextSerialize)structure;
                PushLevel();
                its.TextSerialize(this);
                PopLevel();
                if (bBeautify) NewLine();
                stream.Write('}');
            }

            public void AddObject(string id, object o)
            {
                // Dispatch compares the exact runtime type, so o must be non-null, and any value
                // that is not a string, int, float, double or array (bool and byte included) goes
                // to AddStructure.
                Type type = o.GetType();
                if (type == typeof(string)) { AddString(id, (string)o); return; }
                if (type == typeof(int)) { AddInteger(id, (int)o); return; }
                if (type == typeof(float)) { AddFloat(id, (float)o); return; }
                if (type == typeof(double)) { AddDouble(id, (double)o); return; }
                if (type.IsArray)
                {
                    type = type.GetElementType();
                    if (type == typeof(string)) { AddStringList(id, (string[])o); return; }
                    if (type == typeof(int)) { AddIntegerList(id, (int[])o); return; }
                    if (type == typeof(float)) { AddFloatList(id, (float[])o); return; }
                    if (type == typeof(double)) { AddDoubleList(id, (double[])o); return; }
                    if (type == typeof(byte)) { AddByteList(id, (byte[])o); return; }
                    // Arrays of objects are written item by item through AddObject; an array of
                    // any other value type throws here.
                    AddObjectList(id, (object[])o);
                    return;
                }
                AddStructure(id,o);
            }

            private void PushLevel()
            {
                firsts.Push(first);
                list_level ++;
                first = true;
            }

            private void PopLevel()
            {
                list_level --;
                first = (bool)firsts.Pop();
            }

            /// <summary>
            /// Writes id=[count]( and opens a level only when the list is non-empty, returning true
            /// so that the caller writes the items and then calls EndList. An empty list is closed
            /// at once as [0]() and leaves the current layout unchanged.
            /// </summary>
            bool StartList(string id, int count, bool beautify)
            {
                AddId(id);
                stream.Write('[');
                stream.Write(count.ToString());
                stream.Write(']');
                stream.Write('(');
                if (count > 0)
                {
                    bBeautify = beautify;
                    PushLevel();
                    return true;
                }
                stream.Write(')');
                return false;
            }

            /// <summary>
            /// Closes the list at the outer depth, then resets the layout to the global setting,
            /// not to the setting of any enclosing list.
            /// </summary>
            void EndList()
            {
                PopLevel();
                if (bBeautify) NewLine();
                stream.Write(')');
                bBeautify = bGlobalBeautify;
            }

            private void AddList(string id, object list, SerializedType serialized_type)
            {
                bool beautify;

                // Lists of structures follow the global layout; all other lists, object lists
                // included, follow BeautifyIntegralList.
                if (serialized_type == SerializedType.STRUCTURE) 
                    beautify = bGlobalBeautify;
                else
                    beautify = bBeautifyIntegralList;

                if (StartList(id, ((Array)list).Length, beautify))
                {
                    switch(serialized_type)
                    {
                        case SerializedType.INTEGER:
                            {
                                int[] array = (int[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddInteger(null, array[i]);
                            }
                            break;
                        case SerializedType.FLOATING:
                            {
                                float[] array = (float[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddFloat(null, array[i]);
                            }
                            break;
                        case SerializedType.LONG_FLOATING:
                            {
                                double[] array = (double[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddDouble(null, array[i]);
                            }
                            break;
                        case SerializedType.STRING:
                            {
                                string[] array = (string[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddString(null, array[i]);
                            }
                            break;
                        // Bytes are widened to int and written as plain decimals, so a byte list
                        // produces the same text as an int list with the same values.
                        case SerializedType.BYTE:
                            {
                                byte[] array = (byte[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddInteger(null, array[i]);
                            }
                            break;
                        // Structure lists write each item directly as {…}, whereas object lists
                        // (the next case) dispatch each item on its runtime type and may therefore
                        // mix primitives, arrays and structures.
                        case SerializedType.STRUCTURE:
                            {
                                object[] array = (object[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddStructure(null, array[i]);
                            }
                            break;
                        case SerializedType.OBJECT:
                            {
                                object[] array = (object[])list;
                                for(int i=0; i<array.Length; i++)
                                    AddObject(null, array[i]);
                            }
                            break;
                    }
                    EndList();
                }
            }

            public void AddStructureList(string id, object[] list)
            {
                AddList (id, list, SerializedType.STRUCTURE);
            }

            public void AddObjectList(string id, object[] list)
            {
                AddList (id, list, SerializedType.OBJECT);
            }

            public void AddIntegerList(string id, int[] list)
            {
                AddList (id, list, SerializedType.INTEGER);
            }

            public void AddByteList(string id, byte[] list)
            {
                AddList (id, list, SerializedType.BYTE);
            }

            public void AddStringList(string id, string[] list)
            {
                AddList (id, list, SerializedType.STRING);
            }

            public void AddFloatList(string id, float[] list)
            {
                AddList (id, list, SerializedType.FLOATING);
            }

            public void AddDoubleList(string id, double[] list)
            {
                AddList (id, list, SerializedType.LONG_FLOATING);
            }
        }
	}
}
