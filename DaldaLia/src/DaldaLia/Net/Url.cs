/*
 * Wraps an absolute URL string and derives its host, port and path by converting it to a
 * System.Uri on each read, returning null, 0 or empty text when that conversion throws. The string
 * constructor may append a fixed suffix when the text after a marker equals the host, while the
 * Uri constructor stores AbsoluteUri as given. The equality operators and hash code compare the
 * string exactly; Equals(string) and StartsWith ignore case. XML serialization writes the string
 * as CDATA and reads it back as text.
 */
namespace DaldaLia.Net
{
    using DaldaLia.Data;
    using System;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;

    [Serializable]
    public sealed class Url : ISimpleXmlSerializable
    {
        /// <summary>
        /// Defaults to empty text, which Uri cannot parse, so a default-constructed instance
        /// reports a null Host.
        /// </summary>
        private string absoluteurl = string.Empty;

        public Url()
        {
        }

        public Url(string s)
        {
            this.absoluteurl = s;
            // Both sides are derived from the string just assigned. If Uri parsing fails, Host is
            // null while BearUrl is never null, so the suffix is not appended.
            if (this.BearUrl == this.Host)
            {
                this.absoluteurl = this.absoluteurl + StringTable.lm(281812169);
            }
        }

        public Url(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(StringTable.lm(281812177));
            }
            this.absoluteurl = uri.AbsoluteUri;
        }

        public static bool operator ==(Url obj1, Url obj2)
        {
            if (((object) obj1 == null) && ((object) obj2 == null))
            {
                return true;
            }
            if (((object) obj1 == null) || ((object) obj2 == null))
            {
                return false;
            }
            // String == is ordinal and case-sensitive, which matches GetHashCode. Equals(string)
            // ignores case, so the two can disagree.
            return (obj1.AbsoluteUrl == obj2.AbsoluteUrl);
        }

        public static bool operator !=(Url obj1, Url obj2)
        {
            return !(obj1 == obj2);
        }

        public static implicit operator Uri(Url obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(StringTable.lm(281807045));
            }
            // A new Uri is built on every conversion. The Host, Port and AbsolutePath getters
            // catch the exception it throws for empty or otherwise unparsable text.
            return new Uri(obj.absoluteurl);
        }

        public Url Clone()
        {
            Url url = new Url {
                absoluteurl = this.absoluteurl
            };
            return url;
        }

        public override int GetHashCode()
        {
            return (this.absoluteurl != null) ? this.absoluteurl.GetHashCode() : 0;
        }

        public override bool Equals(object obj)
        {
            Url url = obj as Url;
            if (url == null)
            {
                return false;
            }
            // url is known to be non-null here, so the overloaded operator falls through to the
            // string comparison.
            return (this == url);
        }

        public bool Equals(string url)
        {
            return this.absoluteurl.Equals(url, StringComparison.OrdinalIgnoreCase);
        }

        public bool StartsWith(string prefix)
        {
            return this.absoluteurl.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(StringTable.lm(281807055));
            }
            writer.WriteCData(this.AbsoluteUrl);
        }

        public object ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(StringTable.lm(281807066));
            }
            // ReadString returns the element's text content, which includes the CDATA section
            // written by WriteXml, so the value round-trips.
            this.AbsoluteUrl = reader.ReadString();
            return this;
        }

        [DataMember]
        public string BearUrl
        {
            get
            {
                // IndexOf returns -1 when the marker is absent, which makes num 1 and selects the
                // empty result. Otherwise num is the marker's start plus two: a marker at index 4
                // gives a substring starting at 6.
                int num = this.absoluteurl.IndexOf(StringTable.lm(281812187)) + 2;
                if (num != 1)
                {
                    return this.absoluteurl.Substring(num);
                }
                return string.Empty;
            }
        }

        [DataMember]
        public string AbsoluteUrl
        {
            get
            {
                return this.absoluteurl;
            }
            set
            {
                this.absoluteurl = value;
            }
        }

        public string Host
        {
            get
            {
                try
                {
                    // Any failure to convert or read the host yields null rather than an
                    // exception.
                    return ((Uri) this).Host;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
            }
        }

        public ushort Port
        {
            get
            {
                try
                {
                    return (ushort) ((Uri) this).Port;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
            }
        }

        public string AbsolutePath
        {
            get
            {
                try
                {
                    return ((Uri) this).AbsolutePath;
                }
                catch
                {
                    return string.Empty;
                }
            }
            set
            {
            }
        }
    }
}
