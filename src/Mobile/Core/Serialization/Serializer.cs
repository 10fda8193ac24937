/*
 * Converts objects to and from JSON with DataContractJsonSerializer and to and from XML with
 * XmlSerializer, always working through in-memory streams.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace Mobile.Core.Serialization;

public static class Serializer
{
    public static string SerializeObjectJSON(object obj)
    {
        try
        {
            var stream = new MemoryStream();
            // The runtime type of obj is used, so members of a derived type are written. A null
            // obj throws here.
            DataContractJsonSerializer dtJson = new(obj.GetType());
            dtJson.WriteObject(stream, obj);
            // The stream is rewound after writing so the reader starts from the first byte.
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }
        catch (Exception ex)
        {
            string.Format("Napaka v xml-ju pri poiskusu serializacije{0} {1}", ex.Message, ex.InnerException);
            throw;
        }
    }

    public static T DeserializeObjectJSON<T>(string contents)
    {
        try
        {
            // Inputs shorter than three characters, such as "" or "{}", return default(T) without
            // parsing.
            if (contents == null || contents.Length < 3)
            {
                return default(T);
            }
            using (MemoryStream stream = new(System.Text.Encoding.UTF8.GetBytes(contents)))
            {
                DataContractJsonSerializer dtJson = new(typeof(T));
                return (T)dtJson.ReadObject(stream);
            }
        }
        catch (Exception ex)
        {
            string.Format("Napaka pri deserializaciji:{0}{1}", ex.Message, ex.InnerException);
            throw;
        }
    }

    public static T DeserializeXML<T>(string xmlContent)
    {
        using (MemoryStream stream = new())
        {
            // The writer encodes the text as UTF-8 into the stream. It is flushed and rewound
            // before the deserializer reads it.
            using (StreamWriter writer = new(stream))
            {
                writer.Write(xmlContent);
                writer.Flush();
                stream.Position = 0;

                XmlSerializer xmlSerializer = new(typeof(T));

                return (T)xmlSerializer.Deserialize(stream);
            }
        }
    }

    public static string SerializeXML<T>(object objContent)
    {
        using (MemoryStream stream = new())
        {
            using (StreamReader reader = new(stream))
            {
                XmlSerializer xmlSerializer = new(typeof(T));
                // The serializer is built for T rather than the runtime type, so objContent must
                // be assignable to T.
                xmlSerializer.Serialize(stream, objContent);

                stream.Position = 0;

                return reader.ReadToEnd();
            }
        }
    }


}
