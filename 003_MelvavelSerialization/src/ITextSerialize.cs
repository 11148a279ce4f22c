/*
 * Declares the type tags for serialized values, the writer interface ISerializer through which an
 * object emits its named fields, bare values and lists, and ITextSerialize, which a type
 * implements to write itself into an ISerializer and to rebuild itself from a parsed Element.
 */
namespace Melvavel.Serialization
{
    public enum SerializedType
    {
        UNDEFINED = 0,
        STRING=1,
        INTEGER=2,
        FLOATING=3,
        STRUCTURE=4,
        LIST=5,
        BYTE=6,
        LONG_FLOATING=7,
        OBJECT=8,
        KEY=9
    };

    public interface ISerializer
    {
        bool Beautify {get; set;}
        bool BeautifyIntegralList {get; set;}
        void AddString(string id, string value);
        void AddInteger(string id, int value);
        void AddHexa(string id, int value);
        void AddDouble(string id, double value);
        void AddFloat(string id, float value);
        void AddFloat(string id, float value, string format);
        void AddStructure(string id, object structure);
        void AddObjectList(string id, object[] list);
        void AddStructureList(string id, object[] list);
        void AddIntegerList(string id, int[] list);
        void AddByteList(string id, byte[] list);
        void AddFloatList(string id, float[] list);
        void AddDoubleList(string id, double[] list);
        void AddStringList(string id, string[] list);
        void AddObject(string id, object o);
        void AddBool(string id, bool b);
    }

    public interface ITextSerialize
    {
        void TextSerialize(ISerializer serializer);
        /// <summary>
        /// TextClone passes null as context, so implementations reached through cloning must accept
        /// a null context.
        /// </summary>
        void TextDeserialize(Element element, object context);
    }
}
