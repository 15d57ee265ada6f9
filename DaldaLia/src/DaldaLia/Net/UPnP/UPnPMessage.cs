/*
 * Parses one raw SSDP/UPnP datagram into header fields and an optional XML body, and exposes them
 * through read-only getters and properties. The constructor reads the bytes line by line, matches
 * each header by its prefix, and stores the parsed value in a field. When it reaches the blank
 * line after the headers and a positive Content-Length was seen, it loads the rest as XML and
 * stops. Fields keep their initial defaults when their header is missing or fails to parse.
 */
namespace DaldaLia.Net.UPnP
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Text;

	public sealed class UPnPMessage
	{
		private NotifySubtype	notifySubtype;
		private int			length;
		private int			maxAge;
		private Uri			location;
		private EventState	eventState;
		private SearchKind	searchKind;
		private ManState	manState;
		private string		usn;
		private string		methodOrStatus		= String.Empty;
		private string		startLine			= String.Empty;
		private string		host				= String.Empty;
		private DateTime	date				= DateTime.Now;
		private string		server				= String.Empty;
		private string		serviceType			= String.Empty;
		private ServerInfo	serverInfo			= new ServerInfo();
		private int			requestTimeout		= -1;
		private string		sourceHost			= String.Empty;
		private XmlDocument	upnpBody			= new XmlDocument();
		private int			sequenceId			= -1;
		private string bootId					= String.Empty;
		private string configId					= String.Empty;
		private string nextBootId				= String.Empty;
		private string searchport				= String.Empty;
			/// <summary>
			/// UPnPMessage
			/// </summary>
			/// <param name="message">The msg</param>
		internal UPnPMessage(byte[] message)
		{
			// Byte offset of the next line, used to find where the body starts in the raw buffer.
			int pos = 0;
			string line;
			MemoryStream stream	= null;
			StreamReader reader	= null;
			try
			{
				stream			= new MemoryStream(message); 
				reader			= new StreamReader(stream, Encoding.UTF8);
				while((line	=	reader.ReadLine()) != null)
				{
					try
					{
						// Each line counts as its length plus two for a CRLF terminator, so one
						// character is taken as one byte. For example, "HOST: a" (7 chars)
						// advances pos by 9.
						pos += line.Length + 2;
						// Text after the first colon, trimmed. With no colon, IndexOf gives -1, so
						// val is the whole trimmed line.
						string val = line.Substring(line.IndexOf(':') + 1).Trim();
						if( line.StartsWith("HTTP/1.0") || line.StartsWith("HTTP/1.1") )
						{
							startLine = line;
						}
						else if(line.EndsWith("HTTP/1.0") || line.EndsWith("HTTP/1.1"))
						{
							this.startLine = line; 
							methodOrStatus = line.Split(' ')[0];
						}
						else if(line.StartsWith("CACHE-CONTROL", StringComparison.OrdinalIgnoreCase))
						{
							// "max-age=1800" gives 1800; a value without '=' throws and is ignored
							// by the per-line catch.
							this.maxAge = int.Parse(val.Split('=')[1]);
						}
						else if(line.StartsWith("HOST", StringComparison.OrdinalIgnoreCase))
						{
							host = val.Trim(); 
							if(host == "239.255.255.250:1900")
							{
								manState = ManState.Discover;
							}
						}
						else if(line.StartsWith("NTS", StringComparison.OrdinalIgnoreCase))
						{
							switch(val)
							{
								case "ssdp:alive":
									notifySubtype = NotifySubtype.Alive;
									break;
								case "ssdp:byebye":
									notifySubtype = NotifySubtype.ByeBye;
									break;
							}
						}
						else if(line.StartsWith("Content-Length", StringComparison.OrdinalIgnoreCase))
						{
							this.length = int.Parse(val);
						}
						else if(line.StartsWith("DATE", StringComparison.OrdinalIgnoreCase))
						{
							date = DateTime.Parse(val);
						}
						else if(line.StartsWith("LOCATION", StringComparison.OrdinalIgnoreCase))
						{
							this.location = new Uri(val.Trim()); 
						}
						else if(line.StartsWith("SERVER", StringComparison.OrdinalIgnoreCase))
						{
							this.server = val.Trim(); 
						}
						else if(line.StartsWith("USN", StringComparison.OrdinalIgnoreCase))
						{
							usn = val;
						}
						else if(line.StartsWith("EXT:", StringComparison.OrdinalIgnoreCase))
						{
							switch(val)
							{
								case "239.255.255.250:1900":
									eventState = EventState.Active;
									break;
								case "239.255.255.250:1982":
									eventState = EventState.Inactive;
									break;
							}
						}
						else if(line.StartsWith("NOTIFY", StringComparison.OrdinalIgnoreCase))
						{
							switch(val)
							{
								case "255.255.255.255:1900":
									searchKind = SearchKind.All;
									break;
								case "255.255.255.255:1921":
									searchKind = SearchKind.RootDevice;
									break;
								case "224.0.1.250:1900": 
									searchKind = SearchKind.DeviceType;
									break;
								case "ssdp:update":
									searchKind = SearchKind.ServiceType;
									break;
							}
						}
						else if(line.StartsWith("HOST", StringComparison.OrdinalIgnoreCase))
						{
							if (val == "239.255.255.250:1900")
							{
								manState = ManState.Discover;
							}
						}
						else if(line.StartsWith("NT", StringComparison.OrdinalIgnoreCase))
						{
							serviceType = val.Trim();
						}
						else if(line.StartsWith("_USN", StringComparison.OrdinalIgnoreCase))
						{
							serverInfo = new ServerInfo(val.Trim());
						}
						else if(line.StartsWith("Timeout", StringComparison.OrdinalIgnoreCase))
						{
							// "Second-1800" gives 1800; the field stays -1 when the header is
							// absent or has no '-'.
							requestTimeout = int.Parse(val.Trim().Split('-')[1]);
						}
						else if(line.StartsWith("REALM", StringComparison.OrdinalIgnoreCase))
						{
							sourceHost = val.Trim();
						}
						else if(line.StartsWith("SequenceId", StringComparison.OrdinalIgnoreCase))
						{
							sequenceId	= int.Parse(val);
						}
						else if(line.StartsWith("BOOTID.UPNP.ORG", StringComparison.OrdinalIgnoreCase))
						{
							bootId	= val; 
						} 
						else if(line.StartsWith("CONFIGID.UPNP.ORG", StringComparison.OrdinalIgnoreCase))
						{
							configId	= val; 
						} 
						else if(line.StartsWith("NEXTBOOTID.UPNP.ORG", StringComparison.OrdinalIgnoreCase))
						{
							nextBootId	= val; 
						} 
						else if(line.StartsWith("SEARCHPORT", StringComparison.OrdinalIgnoreCase))
						{
							searchport	= val; 
						} 
						else if(line == string.Empty && this.length > 0)
						{
							// Clamps the read to the bytes that remain. For example, length 100,
							// message 80 bytes, pos 60: count = min(100, 20) = 20.
							int count		= Math.Min(this.length, Math.Max(message.Length - pos, 0));
							byte[] tmp		= new byte[count];
							// Seeks the underlying stream directly, by the pos offset, rather than
							// reading through the StreamReader's buffer.
							stream.Position = pos;
							stream.Read(tmp, 0, count);

							using(MemoryStream tmpStream = new MemoryStream(tmp))
							{
								// With a null resolver, the XmlDocument does not fetch external
								// entities or DTDs named in the body.
								this.upnpBody.XmlResolver = null;
								this.upnpBody.Load(tmpStream);
							}

							break;
						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				// Disposing the StreamReader also disposes the MemoryStream it wraps, so stream is
				// nulled to skip a second dispose.
				if(reader != null)
				{
					reader.Dispose();
					stream				= null;
				}

				if(stream != null)
				{
					stream.Dispose();
				}
			}
		}

		internal string GetMethod()
		{
			return this.methodOrStatus;
		}

		internal string GetStartLine()
		{
			return this.startLine;
		}

		/// <summary>
		/// Returns the second space-separated token of the start line as an integer. For example,
		/// "HTTP/1.1 200 OK" gives 200, while "M-SEARCH * HTTP/1.1" fails to parse "*" and gives
		/// -1.
		/// </summary>
		internal int GetStatusCode()
		{
			int statusCode = -1;

			try
			{
				string[] tmp = this.GetStartLine().Split(' ');
				statusCode			= int.Parse(tmp[1]);
			}
			catch
			{
			}

			return statusCode;
		}

		internal ManState GetManState()
		{
			return this.manState;
		}

		internal EventState GetEventState()
		{
			return this.eventState;
		}

		internal SearchKind GetSearchKind()
		{
			return this.searchKind;
		}

		internal Uri GetLocation()
		{
			return this.location;
		}

		internal string GetServiceType()
		{
			return this.serviceType;
		}

		internal ServerInfo GetServerInfo()
		{
			return this.serverInfo;
		}

		internal string GetHost()
		{
			return this.host;
		}

		internal NotifySubtype GetNotifySubtype()
		{
			return this.notifySubtype;
		}

		/// <summary>
		/// Without a parseable DATE header, this is the local time at which the message object was
		/// created.
		/// </summary>
		internal DateTime GetDate()
		{
			return this.date;
		}

		internal int GetMaxAge()
		{
			return this.maxAge;
		}

		internal string GetServer()
		{
			return this.server;
		}

		/// <summary>
		/// Stays an empty XmlDocument when there is no body or the body failed to load.
		/// </summary>
		public XmlDocument Body
		{
			get
			{
				return this.upnpBody;
			}
		}

		internal string GetUsn()
		{
			return this.usn;
		}

		public int SequenceId
		{
			get
			{
				return this.sequenceId;
			}
		}

		public string BootId
		{
			get
			{
				return this.bootId;
			}
		}

		public string ConfigId
		{
			get
			{
				return this.configId;
			}
		}

		public string NextBootId
		{
			get
			{
				return this.nextBootId;
			}
		}

		public string Searchport
		{
			get
			{
				return this.searchport;
			}
		}

		/// <summary>
		/// Seconds parsed from the Timeout header, or -1.
		/// </summary>
		public int Timeout
		{
			get
			{
				return this.requestTimeout;
			}
		}

		/// <summary>
		/// Returns the value of the REALM header.
		/// </summary>
		public string Connection
		{
			get
			{
				return this.sourceHost;
			}
		}
	}
}
