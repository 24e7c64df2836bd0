using System;
using System.Collections;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace Ixveren
{
    public class SerializableHashtable : Hashtable, IXmlSerializable
    {
        // The types that the program keeps in these tables: a file names one of them by its name, and no other type is built.
        static readonly Type[] types = { typeof(string), typeof(bool), typeof(int), typeof(float), typeof(double), typeof(System.Drawing.Point), typeof(System.Drawing.Size), typeof(SerializableHashtable) };

        /// <summary>
        /// Maps a Type attribute to one of the kept types. Only the text before the first comma is
        /// compared, so "System.Int32, mscorlib" matches as "System.Int32". Any other name throws
        /// before a serializer is built.
        /// </summary>
        static Type type(string name)
        {
            string fullName = name.Split(',')[0].Trim();
            foreach (Type type in types)
                if (type.FullName == fullName)
                    return type;
            throw new XmlException("The type \"" + name + "\" is not kept in a SerializableHashtable.");
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read Xml from a reader
        /// </summary>
        /// <param name="r">A reader</param>

        public void ReadXml(XmlReader r)
        {
            // An empty element has no end tag. Its state must be taken before Read() moves past
            // it, or the closing ReadEndElement would have nothing to read.
            bool wasEmpty = r.IsEmptyElement;
       
            r.Read();
            if (wasEmpty)
                return;
            
            while (r.NodeType != XmlNodeType.EndElement)
            {
                r.ReadStartElement("KeyValuePair");

                // The reader still stands on the Key element, so its Type attribute is read before
                // ReadStartElement enters it.
                Type keyType = type(r.GetAttribute("Type"));
                r.ReadStartElement("Key");
                object key = new XmlSerializer(keyType).Deserialize(r);
                r.ReadEndElement();

                Type valueType = type(r.GetAttribute("Type"));
                r.ReadStartElement("Value");
                object value = new XmlSerializer(valueType).Deserialize(r);
                r.ReadEndElement();
                
                r.ReadEndElement();

                // Hashtable.Add throws when a key appears twice in the file.
                Add(key, value);
                // Skips whitespace so the loop test meets the enclosing end element.
                r.MoveToContent();
            }
            
            r.ReadEndElement();

        }

        /// <summary>
        /// Write Xml to a writer
        /// </summary>
        /// <param name="w">A writer</param>

        public void WriteXml(XmlWriter w)
        {
            ArrayList sortedKey = new ArrayList(Keys);
            // Sorting keeps the written order the same between saves. All keys must be comparable
            // with each other, so a mix of string and int keys makes Sort throw.
            sortedKey.Sort();

            foreach (object key in sortedKey)
            {
                object value = this[key];

                // Null values are not written, so after reading, such a key is absent and
                // tryGetValue returns its init.
                if (value != null)
                {
                    w.WriteStartElement("KeyValuePair");

                    w.WriteStartElement("Key");
                    w.WriteAttributeString("Type", key.GetType().AssemblyQualifiedName);
                    new XmlSerializer(key.GetType()).Serialize(w, key);
                    w.WriteEndElement();

                    w.WriteStartElement("Value");
                    w.WriteAttributeString("Type", value.GetType().AssemblyQualifiedName);
                    new XmlSerializer(value.GetType()).Serialize(w, value);
                    w.WriteEndElement();

                    w.WriteEndElement();
                }
            }
        
        }


        /// <summary>
        /// read this from a file.
        /// </summary>
        /// <param name="f">a file path to read.</param>
        /// <returns>Read data</returns>
        public static SerializableHashtable read(string f)
        {
            // FileMode.Open throws when the file does not exist.
            using (FileStream sr = new FileStream(f, FileMode.Open))
                return read(sr);
        }

        /// <summary>
        /// read this from a text stream.
        /// </summary>
        /// <param name="s">a text stream to read.</param>
        /// <returns>Read data</returns>
        public static SerializableHashtable read(Stream s)
        {
            return (SerializableHashtable)(new XmlSerializer(typeof(SerializableHashtable)).Deserialize(s));
        }

        /// <summary>
        /// Write this data to a file. 
        /// </summary>
        /// <param name="f">a file path to write.</param>
        public void write(string f)
        {
            // FileMode.Create empties an existing file first.
            using (FileStream sw = new FileStream(f, FileMode.Create))
                new XmlSerializer(typeof(SerializableHashtable)).Serialize(sw, this);
        }

        /// <summary>
        /// Get and cast.
        /// </summary>
        /// <typeparam name="type">The objects type.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="init">If there is no value, use this value.</param>
        /// <returns>cast(this[key]) or init.</returns>
        public type tryGetValue<type>(string key,type init)
        {
            // A value of another type throws InvalidCastException. A boxed int asked for as float
            // fails, since unboxing needs the exact type.
            if (ContainsKey(key))
                return (type)this[key];
            return init;
        }
    }
}
