using System.Xml;

namespace DaldaLia.Data
{
    /// <summary>
    /// A value that writes itself to XML and reads itself back.
    /// </summary>
    public interface ISimpleXmlSerializable
    {
        void WriteXml(XmlWriter writer);
        object ReadXml(XmlReader reader);
    }
}
