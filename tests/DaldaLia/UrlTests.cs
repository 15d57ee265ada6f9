using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using DaldaLia.Net;
using Xunit;

namespace WiSeVNC.Tests.DaldaLia
{
    public class UrlTests
    {
        [Fact]
        public void UrlIsParsedComparedAndKeptInXml()
        {
            Url url = new Url("http://desk.example:5800/viewer/index.html");
            Assert.Equal("desk.example", url.Host);
            Assert.Equal(5800, url.Port);
            Assert.Equal("/viewer/index.html", url.AbsolutePath);
            Assert.True(url == new Url("http://desk.example:5800/viewer/index.html"));
            Assert.False(url == new Url("HTTP://DESK.example:5800/viewer/index.html"));
            Assert.True(url.Equals("HTTP://DESK.example:5800/viewer/index.html"));
            Assert.True(url.StartsWith("HTTP://desk"));

            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                writer.WriteStartElement("url");
                url.WriteXml(writer);
                writer.WriteEndElement();
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
            {
                reader.MoveToContent();
                Assert.True(url == (Url)new Url().ReadXml(reader));
            }
        }

        [Fact]
        public void PortRangeHoldsBothEndsAndKeepsThemInXml()
        {
            PortRange range = new PortRange(5900, 5910);
            Assert.True(range.IsValid(5900) && range.IsValid(5910));
            Assert.False(range.IsValid(5899) || range.IsValid(5911));
            Assert.Equal("5900-5910", range.ToString());

            DataContractSerializer serializer = new DataContractSerializer(typeof(PortRange));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, range);
            stream.Position = 0;
            Assert.Equal("5900-5910", serializer.ReadObject(stream).ToString());
        }
    }
}
