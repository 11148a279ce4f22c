/*
 * Writes objects with TextSerializer, parses the text back with TextDeserializer and checks the
 * typed values. It covers a structure with strings, numbers, hex, bools and lists, bare root
 * numbers with exponents, and cloning through TextClone. Sample writes more fields than it reads
 * back, so the structure test reads the extra ones straight from the parsed Element.
 */
using System;
using System.IO;
using Melvavel.Serialization;
using Xunit;

namespace Melvavel.Tests
{
    public class SerializationTests
    {
        class Sample : ITextSerialize
        {
            /// <summary>
            /// The embedded quotes check that a quote inside a string survives the round trip.
            /// </summary>
            public string Name = "a \"b\"";
            public int Count = -12;
            public float Ratio = 0.25f;
            public int[] Values = { 1, 0x1F, -3 };
            public byte[] Bytes = { 7, 200 };
            /// <summary>
            /// Used as a field name; a name with a space, as in S2, yields text that does not parse
            /// back.
            /// </summary>
            public string Key = "total";

            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddString("name", Name);
                serializer.AddInteger("count", Count);
                serializer.AddFloat("ratio", Ratio);
                // Written in hex and read back in S1 as the integer 255.
                serializer.AddHexa("mask", 255);
                serializer.AddBool("flag", true);
                serializer.AddIntegerList("values", Values);
                serializer.AddObject("bytes", Bytes);
                serializer.AddInteger(Key, Count);
            }

            /// <summary>
            /// Reads only five of the fields written; mask, flag and the Key entry are left to the
            /// tests.
            /// </summary>
            public void TextDeserialize(Element element, object context)
            {
                Name = element.GetString("name");
                Count = element.GetInteger("count");
                Ratio = element.GetFloat("ratio");
                Values = element.GetIntegerList("values");
                Bytes = element.GetByteList("bytes");
            }
        }

        class Empty : ITextSerialize
        {
            public int Count = 5;

            public void TextSerialize(ISerializer serializer)
            {
            }

            public void TextDeserialize(Element element, object context)
            {
                // Nothing is written, so count is always missing and the default 5 is taken.
                Count = element.GetInteger("count", 5);
            }
        }

        static Element Parse(string text)
        {
            var deserializer = new TextDeserializer(new StringReader(text));
            // Build must succeed; its Error text becomes the failure message.
            Assert.True(deserializer.Build(), deserializer.Error);
            return deserializer.GetElement();
        }

        static string Write(object value, SerializedType type, bool beautify)
        {
            var writer = new StringWriter();
            // The root element is always named "root", which S1 checks as root.Id.
            Assert.True(new TextSerializer("root", writer).Serialize(value, type, beautify));
            return writer.ToString();
        }

        [Fact]
        public void S1_StructureRoundTripsToTypedValues()
        {
            Element root = Parse(Write(new Sample(), SerializedType.STRUCTURE, true));

            Assert.Equal("root", root.Id);
            Assert.Equal(SerializedType.STRUCTURE, root.Type);
            Assert.Equal("a \"b\"", root.GetString("name"));
            Assert.Equal(-12, root.GetInteger("count"));
            Assert.Equal(0.25f, root.GetFloat("ratio"));
            Assert.Equal(255, root.GetInteger("mask"));
            Assert.True(root.GetBool("flag"));
            // 0x1F comes back as 31.
            Assert.Equal(new[] { 1, 31, -3 }, root.GetIntegerList("values"));
            Assert.Equal(new byte[] { 7, 200 }, root.GetByteList("bytes"));
            // A missing key returns the given default.
            Assert.Equal(7, root.GetInteger("missing", 7));
        }

        [Fact]
        public void S1_RootNumbersAndPositiveExponentsParseBack()
        {
            Assert.Equal(5, Parse(Write(5, SerializedType.INTEGER, false)).IntegerValue);
            Assert.Equal(1e10f, Parse(Write(1e10f, SerializedType.FLOATING, false)).FloatValue);
            // The largest float must survive its positive exponent.
            Assert.Equal(3.402823E+38f, Parse(Write(float.MaxValue, SerializedType.FLOATING, false)).FloatValue);
            Assert.Equal(-0.5f, Parse("x=-5e-1\n").FloatValue);
            // An exponent with a sign but no digits makes Build fail.
            Assert.False(new TextDeserializer(new StringReader("x=1e+")).Build());
        }

        [Fact]
        public void S2_CloneBySerializationCopiesTheValues()
        {
            var source = new Sample { Name = "x", Count = 3, Ratio = 2.5e12f, Values = new[] { 4, 5 } };
            var clone = (Sample)TextClone.CloneBySerialization(source);

            Assert.NotSame(source, clone);
            Assert.Equal("x", clone.Name);
            Assert.Equal(3, clone.Count);
            Assert.Equal(2.5e12f, clone.Ratio);
            Assert.Equal(new[] { 4, 5 }, clone.Values);

            // an object that writes no fields clones with its defaults
            Assert.Equal(5, ((Empty)TextClone.CloneBySerialization(new Empty { Count = 1 })).Count);
            // text that does not parse back reports the parse error
            Exception error = Assert.Throws<Exception>(() => TextClone.CloneBySerialization(new Sample { Key = "item total" }));
            // The parser's message, starting with "line ", is carried in the thrown exception.
            Assert.StartsWith("line ", error.Message);
        }
    }
}
