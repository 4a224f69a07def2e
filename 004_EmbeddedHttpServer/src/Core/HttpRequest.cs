/*
 * Parses an HTTP request one text line at a time into its method, target URI, headers, cookies and
 * related flags, then prepares the body stream and session once the headers are done. The reading
 * code calls Parse for each line until the blank line marks the end of the headers, then calls
 * Finalize with the client connection and body reader. Finalize wraps the body according to
 * Content-Length or chunked encoding, lets the query data consume it, and looks up a session. Most
 * header values are exposed as read-only properties.
 */
using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Utils;

using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using TemplateObjet;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// 	Requête HTTP. <p />
	/// 	  <p />Classe mutable
	/// </summary>
	public class HttpRequest
	{
		public readonly logger.ULog Logs;

		readonly char[] _HeaderSeparator = new char[] { ':' };
		private string _UserAgent = "unknown";
		private string _ContentType = "";
		/// <summary>
		/// Stays at this value when the request has no If-Modified-Since header.
		/// </summary>
		private DateTime _IfModifiedSince = new DateTime(2000, 1, 1);
		private int _Step = 1; // 1 = Verb + query, 2 = Header, 0 = Complete
		private StringBuilder _HeaderLine = new StringBuilder();
		private HttpValues _QueryData = new HttpValues();
		private HttpValues _Cookies = new HttpValues();
		internal HttpHeadersCollection _Headers = new HttpHeadersCollection();

		private string _Method = "";
		private string _Accept = "";
		private CultureInfo _Culture = CultureInfo.CurrentCulture;

		/// <summary>
		/// Requête issue d'un client
		/// </summary>
		internal readonly HttpClientSlot _ClientSlot;

		public TemplateObjet.ProgressTraitment Traitment { get; private set; }

		private int _RequestLength;
		public int RequestLength
		{
			get { return _RequestLength; }
		}

		private long _ContentLength;
		public long ContentLength
		{
			get { return _ContentLength; }
		}

		private string _Origin;
		public string Origin
		{
			get { return _Origin; }
		}

		private string _ApiToken;
		public string ApiToken
		{
			get { return _ApiToken; }
		}

		private Stream _RequestBodyStream;
		public Stream RequestBodyStream
		{
			get { return _RequestBodyStream; }
		}

		private Uri _URI;
		public Uri URI
		{
			get { return _URI; }
		}

		public string UserAgent
		{
			get { return _UserAgent; }
		}

		/// <summary>
		/// Resolves a fixed host name through DNS on every access and reports true if any of its
		/// addresses equals the client address; any resolution error gives false.
		/// </summary>
		public bool IsProxy
		{
			get
			{
				try
				{
					foreach (IPAddress hostAddress in Dns.GetHostAddresses("proxysync.example"))
					{
						if (RemoteEndpoint.Address.Equals(hostAddress))
							return true;
					}
					return false;
				}
				catch { return false; }
			}
		}

		public string ContentType
		{
			get { return _ContentType; }
		}

		string _RootURI;
		public string RootURI
		{
			get
			{
				if (_RootURI == null)
				{
					_RootURI = _URI.ToString();
					int pos = _RootURI.IndexOf('/', 8);
					if (pos > 0)
						_RootURI = _RootURI.Substring(0, pos + 1);
				}
				return _RootURI;
			}
		}

		public DateTime IfModifiedSince
		{
			get { return _IfModifiedSince; }
		}

		private string _IfNoneMatch;
		public string IfNoneMatch
		{
			get { return _IfNoneMatch; }
		}

		private string _RequestId = null;

		public override string ToString()
		{
			// Cached on the first call after _URI is set, so later changes to the request length
			// do not appear. A 2,500,000-character request becomes 2500 ko, then 2.50 mo, and is
			// shown as "(2.50mo.)".
			if (_RequestId == null && _URI != null)
			{
				string uri = _URI.ToString();
				if (uri.Length > 1000)
					uri = uri.Substring(0, 1000) + "…";

				string unit = "o";
				double length = this._RequestLength;
				if (length > 1000)
				{
					length /= 1000;
					unit = "ko";
				}
				if (length > 1000)
				{
					length /= 1000;
					unit = "mo";
				}
				if (unit == "o")
					_RequestId = string.Format("{0} {1} ({2}o.)", _Method, uri, (int)length);
				else
					_RequestId = string.Format("{0} {1} ({2:F2}{3}.)", _Method, uri, length, unit);
			}
			return _RequestId ?? "?";
		}

		internal HttpRequest(HttpClientSlot clientSlot, TemplateObjet.ProgressTraitment tt, logger.ULog logs)
		{
			_ClientSlot = clientSlot;
			this.Traitment = tt;
			this.Logs = logs;
		}

		internal void _DisableKeepAlive()
		{
			_KeepAlive = false;
		}

		/// <summary>
		/// Runs after the headers have been parsed, because it relies on the chunked flag,
		/// Content-Length, User-Agent and cookies being set.
		/// </summary>
		internal async Task Finalize(TcpClient client, Stream requestBodyReader)
		{
			_RemoteEndPoint = (IPEndPoint)client.Client.RemoteEndPoint;

			if (_UserAgent != null)
			{
				// API Polaris / Javascript
				if (_UserAgent.StartsWith("polaris", StringComparison.InvariantCultureIgnoreCase))
				{
					Version sv;
					// Substring(8) skips "polaris" and one separator character, so "Polaris/5.20"
					// yields version 5.20; anything that does not parse leaves the version null.
					if (_UserAgent.Length > 8 && Version.TryParse(_UserAgent.Substring(8), out sv))
						_VersionPolaris = sv;
				}
				// Le widget Polaris, hébergé chez un tiers, ne donne pas d'information sur sa version dans userAgent
				else if (_UserAgent == "" || _UserAgent == "unknow" || _UserAgent == "unknown")
					_VersionPolaris = new Version(5, 15, 0, 0); // Avant déclaration userAgent => minimum accepté
			}
			// Chunked bodies are decoded from chunk framing; otherwise the reader is limited to
			// Content-Length bytes, which is 0 when that header is absent.
			if (_Chunked)
				_RequestBodyStream = new ChunkedReadStream(requestBodyReader);
			else
				_RequestBodyStream = new CappedStream(requestBodyReader, _ContentLength);

			// CAUTION l'exécution du FillFromRequest peut avoir un effet sur _RequestBodyStream, en particulier si l'implémentation est async,
			// en effet on sort de l'exécution a ce point la, comme pour une méthode asynchrone
			if (await _QueryData.FillFromRequestAsync(this))
			{
				_RequestBodyStream.Close();
				_RequestBodyStream = null;
			}

			HttpSessionsManager sessionsManager = this.HttpServer._SessionsManager;
			if (sessionsManager != null)
			{
				// A sessionId query value wins over the SESSION_ID cookie, and an empty id skips
				// the lookup. A session found here gets its last-used time refreshed.
				string sessionId = QueryData["sessionId"];
				if (sessionId == null)
					sessionId = Cookies["SESSION_ID"];
				if (sessionId != null && sessionId != "")
				{
					_Session = sessionsManager.FetchById(sessionId);
					if (_Session != null)
					{
						_Session.LastUsed = DateTime.UtcNow;
						_Session.SetLogInformation(this.Logs);
					}
				}
			}
		}

		public void ReinitSession(HttpSession session)
		{
			_Session = session;
		}

		internal HttpSession _Session;
		public HttpSession Session
		{
			get { return _Session; }
		}

		Version _VersionPolaris;
		public Version VersionPolaris
		{
			get { return _VersionPolaris; }
		}

		private string _UriLine;
		internal string _RangeRequest;
		internal string _AuthorizationString;
		private bool _Chunked;
		internal IPEndPoint _RemoteEndPoint;

		/// <summary>
		/// Returns false only when a request line has no space; the request line must come first,
		/// then headers, then an empty line. A header line is buffered, not parsed, until the next
		/// header or the empty line arrives, so folded continuation lines can be joined.
		/// </summary>
		public bool Parse(string lineToParse)
		{
			// Counts the characters of each line passed in.
			_RequestLength += lineToParse.Length;
			if (lineToParse.Length == 0)
			{
				_ParseHeader();
				if (_URI == null)
				{
					_URI = new Uri("http://default" + _UriLine);
				}
				_Step = 0;
			}
			else
			{
				if (_Step == 2)
				{
					// Un header peut-être sur plusieurs lignes horizontalement.
					// Dans ce cas, les ligne horizontales suivante commencent par espace ou tabulation.
					if (lineToParse[0] != '\t' && lineToParse[0] != ' ')
					{
						// A line that starts a new header flushes the buffered one; trimmed
						// continuation lines are appended with no separator.
						_ParseHeader();
					}
					_HeaderLine.Append(lineToParse.Trim());
				}
				else
				{
					string[] parts = lineToParse.Split(' ');
					if (parts.Length > 1)
					{
						this._Method = parts[0].ToUpper();
						switch (_Method)
						{
							case "GET":
							case "HEAD":
							case "POST":
							case "PUT":
							case "PATCH":
							case "CONNECT":
							case "DELETE":
							case "OPTIONS":
							case "TRACE":
								if (parts[1].StartsWith("http://", StringComparison.InvariantCulture)
									|| parts[1].StartsWith("https://", StringComparison.InvariantCulture))
								{
									_URI = new Uri(parts[1]);
								}
								else
								{
									_UriLine = parts[1];
								}

								_Step = 2;
								return true;

							default:
								// Any other verb aborts parsing with an exception.
								throw new Exception("Erreur de protocole HTTP : verbe inconnu !");
						}
					}
					return false;
				}
			}
			return true;
		}

		public HttpValues QueryData
		{
			get { return _QueryData; }
		}

		public HttpValues Cookies
		{
			get { return _Cookies; }
		}


		public string RangeRequest
		{
			get { return _RangeRequest; }
		}


		public string AuthorizationString
		{
			get { return _AuthorizationString; }
		}

		/// <summary>
		/// Splits only on the first colon, so "Host: site:8080" keeps "site:8080" as the value.
		/// Keys are lowercased, and every header is also added to the collection after the switch,
		/// including unknown ones.
		/// </summary>
		private void _ParseHeader()
		{
			if (_HeaderLine.Length == 0)
				return;
			string[] parts = _HeaderLine.ToString().Split(_HeaderSeparator, 2);
			_HeaderLine = new StringBuilder();
			string key = parts[0].Trim().ToLower();
			string value = "";
			if (parts.Length > 1)
			{
				value = parts[1].Trim();
			}
			switch (key)
			{
				case "accept":
					_Accept = value;
					break;

				// This needs _UriLine from the request line, so it relies on the request line
				// being parsed first; with an absolute target _UriLine is null and the URI from
				// the request line is kept.
				case "host":
					if (_UriLine == null)
						break;
					StringBuilder urlBuilder = new StringBuilder();
					if (this.IsSSL)
						urlBuilder.Append("https://");
					else
						urlBuilder.Append("http://");
					urlBuilder.Append(value.Trim().ToLower());
					urlBuilder.Append(_UriLine);
					_URI = new Uri(urlBuilder.ToString());
					break;

				case "connection":
					// Any value other than keep-alive turns keep-alive off; without the header it
					// stays false.
					if (value.ToLower() == "keep-alive")
						_KeepAlive = true;
					else
						_KeepAlive = false;
					break;

				case "origin":
					_Origin = value;
					break;

				case "user-agent":
					_UserAgent = value;
					break;

				case "content-type":
					_ContentType = value.Trim().ToLower();
					break;

				case "content-length":
					// Throws if the value is not a whole number.
					_ContentLength = Convert.ToInt64(value);
					break;

				case "if-modified-since":
					// The "r" pattern accepts only RFC 1123 dates such as "Sun, 06 Nov 1994
					// 08:49:37 GMT" and throws on other formats.
					_IfModifiedSince = DateTime.ParseExact(value, "r", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
					break;

				case "if-none-match":
					_IfNoneMatch = value.Trim();
					break;

				case "cookie":
					string[] cookies = value.Split(';');
					for (int i = 0; i < cookies.Length; i++)
					{
						string cookie = cookies[i].Trim();
						if (cookie != "")
							this._Cookies.GetFromCookieString(cookie);
					}
					break;

				case "accept-encoding":
					string[] encodings = value.Split(',');
					for (int i = 0; i < encodings.Length; i++)
					{
						// Tokens are compared whole after trimming, so only bare gzip or deflate
						// set a flag; the flags are combined with OR.
						switch (encodings[i].Trim())
						{
							case "gzip":
								this._AcceptEncoding |= HttpCompressionMethod.gzip;
								break;

							case "deflate":
								this._AcceptEncoding |= HttpCompressionMethod.deflate;
								break;
						}
					}
					break;

				case "range":
				case "bytes":
					_RangeRequest = value.Trim();
					break;

				case "transfer-encoding":
					if (value.Trim().ToLower() == "chunked")
						_Chunked = true;
					break;

				case "authorization":
					_AuthorizationString = value.Trim();
					break;
			}
			_Headers.Add(key, value);
		}

		private bool _KeepAlive;

		public bool IsSSL
		{
			get { return this._ClientSlot._AccessPoint.IsSSL; }
		}

		public IPEndPoint RemoteEndpoint
		{
			get { return this._RemoteEndPoint; }
		}

		public LinkType LinkType
		{
			get { return this._ClientSlot._LinkType; }
		}

		public bool KeepAlive
		{
			get { return _KeepAlive; }
		}

		public string Method
		{
			get { return _Method; }
		}

		public string Accept
		{
			get { return _Accept; }
		}

		HttpCompressionMethod _AcceptEncoding;
		public HttpCompressionMethod AcceptEncoding
		{
			get { return _AcceptEncoding; }
		}

		public HttpServer HttpServer
		{
			get { return this._ClientSlot._AccessPoint._HttpServer; }
		}

		/// <summary>
		/// On an SSL access point the current URI port is returned; otherwise the client slot
		/// chooses a port.
		/// </summary>
		public int GetSSLPort()
		{
			if (_ClientSlot._AccessPoint._IsSSL)
				return _URI.Port;
			return _ClientSlot.GuessBestSSLPort();
		}

		/// <summary>
		/// True once Parse has seen the empty line ending the headers.
		/// </summary>
		internal bool _Complete => _Step == 0;

		public HttpHeadersCollection Headers
		{
			get { return _Headers; }
		}
	}
}
