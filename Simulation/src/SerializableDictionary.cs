/*
 * A dictionary that both runtime serialization and XmlSerializer can write and read. Runtime
 * serialization stores a count plus one KeyValueSerialization entry per pair under numbered names
 * and rebuilds the dictionary from them. XML output writes each pair as an item element holding a
 * key element and a value element, each filled by an XmlSerializer for the key or value type. Both
 * XmlSerializers are created on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.Serializable]
public class SerializableDictionary<TKey,TVal> : Dictionary<TKey,TVal>, ISerializable, IXmlSerializable
{
    #region Constructors
    public SerializableDictionary()
        : base()
    {
    }

    public SerializableDictionary(IDictionary<TKey, TVal> dictionary)
        : base(dictionary)
    {
    }

    public SerializableDictionary(IEqualityComparer<TKey> comparer)
        : base(comparer)
    {
    }

    public SerializableDictionary(int capacity)
        : base(capacity)
    {
    }

    public SerializableDictionary(IDictionary<TKey, TVal> dictionary, IEqualityComparer<TKey> comparer)
        : base(dictionary, comparer)
    {
    }

    public SerializableDictionary(int capacity, IEqualityComparer<TKey> comparer)
        : base(capacity, comparer)
    {
    }

    /// <summary>
    /// Reads Item0 through Item{ItemCount-1}; because the base constructor runs without arguments,
    /// the rebuilt dictionary uses the default key comparer whatever the source used.
    /// </summary>
    public SerializableDictionary(SerializationInfo info, StreamingContext context)
    {
        int itemCount = info.GetInt32("ItemCount");
        for (int i = 0; i < itemCount; i++)
        {
            KeyValueSerialization<TKey, TVal> kvp = (KeyValueSerialization<TKey, TVal>)info.GetValue(String.Format("Item{0}", i), typeof(KeyValueSerialization<TKey, TVal>));
            this.Add(kvp.Key, kvp.Value);
        }
    }
    #endregion

    #region ISerializable Members
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Numbering follows enumeration order, e.g. three pairs give ItemCount 3 and Item0, Item1,
        // Item2, which the deserialization constructor reads back in a loop.
        info.AddValue("ItemCount", this.Count);
        int itemIdx = 0;
        foreach (var kvp in this)
        {
            KeyValueSerialization<TKey, TVal> serialization = new KeyValueSerialization<TKey, TVal>();
            serialization.Key = kvp.Key;
            serialization.Value = kvp.Value;

            info.AddValue(String.Format("Item{0}", itemIdx), serialization, typeof(KeyValueSerialization<TKey, TVal>));
            itemIdx++;
        }
    }
    #endregion

    #region IXmlSerializable Members
    /// <summary>
    /// Writes only the items; the enclosing element is opened and closed by the caller, and ReadXml
    /// consumes that same wrapper.
    /// </summary>
    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
        foreach (var kvp in this)
        {
            writer.WriteStartElement("item");

            writer.WriteStartElement("key");
            KeySerializer.Serialize(writer, kvp.Key);
            writer.WriteEndElement();


            writer.WriteStartElement("value");
            ValueSerializer.Serialize(writer, kvp.Value);
            writer.WriteEndElement();
            writer.WriteEndElement();

        }
    }

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
        // An empty wrapper element means there are no pairs.
        if (reader.IsEmptyElement) { reader.Read(); return; }
        // Moves past the wrapper's start tag to its first child.
        if (!reader.Read()) { throw new XmlException("Unexpected end of document while reading start element."); }

        // Reads items until the wrapper's end tag; each item must hold key then value in that
        // order, or ReadStartElement throws.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");

            reader.ReadStartElement("key");
            TKey key = (TKey)KeySerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadStartElement("value");
            TVal value = (TVal)ValueSerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadEndElement();

            // Add throws ArgumentException when a key appears twice in the XML.
            this.Add(key, value);

            // Skips whitespace so the loop test sees either the next item or the end tag.
            reader.MoveToContent();
        }

        // Consumes the wrapper's end tag, leaving the reader positioned after this dictionary.
        reader.ReadEndElement();
    }

    XmlSchema IXmlSerializable.GetSchema()
    {
        // Returning null is allowed; no schema is offered.
        return null;
    }
    #endregion

    private XmlSerializer _keySerializer; 
    /// <summary>
    /// Created once per dictionary on first use and kept for every later key read or write.
    /// </summary>
    private XmlSerializer KeySerializer
    {
        get
        {
            if (_keySerializer == null)
            {
                _keySerializer = new XmlSerializer(typeof(TKey));
            }
            return _keySerializer;
        }
    }

    private XmlSerializer _valueSerializer; 
    /// <summary>
    /// Built the same way as KeySerializer, but for the value type.
    /// </summary>
    protected XmlSerializer ValueSerializer
    {
        get
        {
            if (_valueSerializer == null)
            {
                _valueSerializer = new XmlSerializer(typeof(TVal)); 
            }
            return _valueSerializer;
        }
    }


} 
