/*
 * Thin wrapper over Parsor for a file name or a TextReader; callers run Build, then read Error if
 * it returned false, or GetElement if it succeeded, as TextClone does.
 */
using System.IO;

namespace Melvavel.Serialization
{
	public class TextDeserializer
	{
        Parsor parsor;

        public TextDeserializer(string file)
        {
            parsor = new Parsor(file);
        }

        public TextDeserializer(TextReader tr)
        {
            parsor = new Parsor(tr);
        }

        public bool Build()
        {
            return parsor.Build();
        }

        public string Error {
            get { return parsor.Error;}
        }

        public Element GetElement()
        {
            return parsor.Element;
        }
   }
}
