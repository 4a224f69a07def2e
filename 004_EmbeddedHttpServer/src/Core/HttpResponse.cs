namespace EmbeddedHttpServer.Core
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading.Tasks;
	using EmbeddedHttpServer.Constants;
	using EmbeddedHttpServer.Exceptions;
	using EmbeddedHttpServer.Utils;
	using TemplateObjet;

	/// <summary>
	/// Représentation des en-têtes HTTP en écriture de la librairie.
	/// </summary>
	public class HttpResponse
	{
		#region Subclasses

		/// <summary>
		/// Définition d'une spécification de plage de données.
		/// </summary>
		public class Range
		{
			/// <summary>
			/// Position initiale (inclus dans la plage).
			/// </summary>
			public long Begin;
			/// <summary>
			/// Position finale (inclus dans la plage).
			/// </summary>
			public long End;
			/// <summary>
			/// Longueur de la donnée, toujours connue.
			/// </summary>
			public long DocumentLength;

			/// <summary>
			/// Propriété calculée de la longueur de la plage (inclus)
			/// </summary>
			public long Length { get { return End - Begin + 1; } }


			/// <summary>
			/// Création d'une plage
			/// </summary>
			/// <param name="begin">Position initiale (inclus dans la plage)</param>
			/// <param name="end">Position finale (inclus dans la plage)</param>
			/// <param name="totalLength">Longueur totale de la donnée</param>
			public Range ( long begin, long end, long totalLength )
			{
				this.Begin = begin;
				this.End = end;
				this.DocumentLength = totalLength;
			}

			/// <summary>
			/// Découpe une liste de plages décrites dans un en-tête Range
			/// </summary>
			/// <param name="strToParse">Texte en entrée à découper en plages.</param>
			/// <param name="contentLength">Longueur (non zéro) de la donnée de référence</param>
			/// <returns>La liste des plages dans cette liste ou un tableau vide</returns>
			public static Range[] ParseFromString ( string strToParse, long contentLength )
			{
				// Null or empty input yields an empty array, and SendAsync then sends the full
				// body with no 206. Each comma-separated spec is parsed on its own, and a spec
				// that does not parse is dropped without an error.
				if ( strToParse == null || strToParse == "" )
					return new Range[ 0 ];
				List<Range> ranges = new List<Range>();
				foreach ( string s in strToParse.Split( new char[] { ',' } ) ) {
					Range r = null;
					string rangeSpec = s.Trim();
					// The "bytes=" unit prefix only ever leads the first spec, but it is stripped
					// case-insensitively from any spec. For example, "bytes=0-99, 200-" gives
					// "0-99" and "200-".
					if ( rangeSpec.StartsWith( "bytes=", StringComparison.InvariantCultureIgnoreCase ) )
						rangeSpec = rangeSpec.Substring( 6 );
					// A suffix spec "-N" keeps the last N bytes. With contentLength 1000 and
					// "-500", the range is Begin 500, End 999. If N exceeds the length, Begin goes
					// negative, and SendAsync rejects that through the Length check.
					if ( rangeSpec.StartsWith( "-" ) ) {
						// -500 : les derniers 500 octets du flux
						if ( long.TryParse( rangeSpec.Substring( 1 ), out long lastN ) )
							r = new Range( contentLength - lastN, contentLength - 1, contentLength );
					}
					else if ( rangeSpec.EndsWith( "-" ) ) {
						// 500- : du 501° octet jusqu'à la fin du fichier
						if ( long.TryParse( rangeSpec.Substring( 0, rangeSpec.Length - 1 ), out long firstN ) )
							r = new Range( firstN, contentLength - 1, contentLength );
					}
					else {
						// 500-999 : du 501° octet au 1000e
						string[] ns = rangeSpec.Split( new char[] { '-' } );
						// Exactly two numeric parts are required, so "1-2-3" is ignored. No
						// ordering check is made here; when p2 < p1, Length is zero or negative,
						// and SendAsync answers 416.
						if ( ns.Length == 2 && long.TryParse( ns[ 0 ], out long p1 ) && long.TryParse( ns[ 1 ], out long p2 ) )
							r = new Range( p1, p2, contentLength );
					}
					if ( r != null )
						ranges.Add( r );
				}
				return ranges.ToArray();
			}
		}
		#endregion

		/// <summary>
		/// This size is used both for chunk framing and for the buffer placed in front of the
		/// compressor.
		/// </summary>
		const int _TRANSFER_CHUNK_SIZE = 32768;

		/// <summary>
		/// Spécification du comportement voulu pour la compression du flux
		/// </summary>
		HttpZipTransferPolicy _ZipPolicy = HttpZipTransferPolicy.Auto;
		/// <summary>
		/// DateTime de création de la réponse
		/// </summary>
		readonly DateTime _DateResponse = DateTime.UtcNow;
		/// <summary>
		/// Code de la réponse
		/// </summary>
		HttpStatusCode _ResponseCode = HttpStatusCode.OK;
		/// <summary>
		/// Type MIME de la réponse (HTML/UTF-8 par défaut)
		/// </summary>
		string _ContentType = "text/html; charset=utf-8";
		/// <summary>
		/// Longueur en octets de la réponse à fournir (-1=inconnue, transfert chunked)
		/// </summary>
		long _ContentLength = -1;
		/// <summary>
		/// La date de modification de la donnée envoyée en réponse
		/// </summary>
		DateTime _LastModified = new DateTime( 2000, 1, 1 );
		/// <summary>
		/// Flux source des données de la réponse
		/// </summary>
		Stream _ConfiguredResponseStream;
		/// <summary>
		/// Réinitialise le flux configuré à sa position de départ avant envoi ?
		/// </summary>
		bool _AutoRewindStream;
		/// <summary>
		/// Encodage du corps HTTP envoyé
		/// </summary>
		HttpCompressionMethod _TransferEncoding = HttpCompressionMethod.none;
		/// <summary>
		/// Les en-têtes ont été envoyés au client ?
		/// </summary>
		bool _HeaderSent = false;


		/// <summary>
		/// The status starts at 404 (the client slot sets 200 before a found resource's handler
		/// runs). Keep-alive starts from what the client asked for.
		/// </summary>
		internal HttpResponse ( HttpRequest originalRequest )
		{
			this._OriginalRequest = originalRequest;
			this._KeepAlive = originalRequest.KeepAlive;
			this._ResponseCode = HttpStatusCode.NotFound;
		}

		/// <summary>
		/// Spécification du comportement voulu pour la compression du flux
		/// </summary>
		public HttpZipTransferPolicy ZipPolicy
		{
			get
			{
				return _ZipPolicy;
			}
			set
			{
				_ZipPolicy = value;
			}
		}
		/// <summary>
		/// Vrai si les en-têtes ont été envoyés au client
		/// </summary>
		public bool HeaderSent { get { return this._HeaderSent; } }

		/// <summary>Code de la réponse</summary>
		public HttpStatusCode ResponseCode { get { return _ResponseCode; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._ResponseCode = value; } }

		/// <summary>
		/// Texte de statut
		/// </summary>
		public string ResponseStatusText { get; set; }

		/// <summary>
		/// Type MIME de la réponse
		/// </summary>
		public string ContentType { get { return _ContentType; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._ContentType = value; } }

		/// <summary>
		/// Durée en secondes du cache navigateur
		/// </summary>
		public int MaxAge { get { return _MaxAge; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._MaxAge = value; } }
		private int _MaxAge = 0;

		/// <summary>
		/// Annonce de la prise en charge des plages (Accept-Ranges)
		/// </summary>
		public bool AcceptRanges { get { return _AcceptRanges; } set { if ( _HeaderSent ) throw new HttpHeaderAlreadySentException( ); this._AcceptRanges = value; } }
		public bool _AcceptRanges = false;

		/// <summary>
		/// Valeur du header Retry-After 
		/// </summary>
		public int RetryAfter { get { return _RetryAfter;  } set { if ( _HeaderSent ) throw new HttpHeaderAlreadySentException( ); this._RetryAfter = value; } }
		private int _RetryAfter = 0;

		/// <summary>
		/// Valeur du ETag envoyé dans la réponse
		/// </summary>
		public string ETag { get { return _ETag; } set { if ( _HeaderSent ) throw new HttpHeaderAlreadySentException( ); this._ETag = value; } }
		string _ETag = null;

		/// <summary>
		/// Spécification de la plage retournée
		/// </summary>
		public Range ContentRange { get { return this._ContentRange; } set { this._ContentRange = value; } }

		private Range _ContentRange = null;


		/// <summary>
		/// Longueur de la réponse en octets, -1: inconnu, transfert chunked (défaut)
		/// </summary>
		public long ContentLength { get { return _ContentLength; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._ContentLength = value; } }

		/// <summary>
		/// Date de modification de la donnée transmise en réponse
		/// </summary>
		public DateTime LastModified { get { return _LastModified; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._LastModified = value; } }

		/// <summary>
		/// Adresse de redirection
		/// </summary>
		public string Location { get { return _Location; } set { if (_HeaderSent) throw new HttpHeaderAlreadySentException( ); this._Location = value; } }
		string _Location;

		/// <summary>
		/// Requête d'origine
		/// </summary>
		public HttpRequest Request { get { return this._OriginalRequest; } }
		private readonly HttpRequest _OriginalRequest;

		/// <summary>
		/// Valeur de Keep-Alive de la réponse
		/// </summary>
		public bool KeepAlive { get { return _KeepAlive; } set { 
			if ( _HeaderSent) throw new HttpHeaderAlreadySentException( );
			// Keep-alive can only be turned off here. If the request did not ask for keep-alive,
			// setting true is ignored.
			if ( _OriginalRequest.KeepAlive ) _KeepAlive = value;
			}
		}
		bool _KeepAlive;


		/// <summary>
		/// Retourne le port attendu si la connexion doit migrer en SSL ou 0 si non disponible
		/// </summary>
		/// <returns>Le port ou 0 si SSL non disponible</returns>
		public int GetSSLPort()
		{
			return _OriginalRequest.GetSSLPort();
		}

		/// <summary>
		/// Retourne l'URL correspondante à la requête actuelle avec le schéma HTTPS ou null si HTTPS n'est pas disponible
		/// </summary>
		/// <returns>Null si SSL indisponible ou URL composée à partir de Host en-tête ou défaut</returns>
		public string GetSSLRedirectURL()
		{
			string host = _OriginalRequest.URI.Host;
			int port = _OriginalRequest.GetSSLPort();
			// A port of 0 means HTTPS is not available, so the caller must handle null.
			if ( port == 0) return null;
			// Reprise de l'authentification Basic
			string auth = "";
			// Basic credentials are decoded and placed, escaped, as user:password@ in the redirect
			// URL, so the client carries them over to the HTTPS address. Any other scheme is
			// dropped. Invalid base64 throws FormatException.
			if ( _OriginalRequest._AuthorizationString != null ) {
				string[] auths = _OriginalRequest._AuthorizationString.Split(new char[] { ' ' } );
				if ( auths.Length == 2 && auths[0].ToLower() == "basic" )
					auth = Uri.EscapeDataString(Encoding.GetEncoding("ISO-8859-15").GetString(Convert.FromBase64String(auths[1]))).Replace("%3A", ":") + "@";
			}
			// Examen de l'hôte
			return new Uri( Uri.UriSchemeHttps + "://" + auth + host + ":" + port.ToString()+ _OriginalRequest.URI.PathAndQuery ).ToString();
		}
		/// <summary>
		/// Affecte un en-tête content-disposition à la réponse
		/// </summary>
		/// <param name="filename">Nom du fichier à proposer en téléchargement dans le navigateur</param>
		public void SetContentDisposition(string filename)
		{
			// When the client reports no version, or a version of 5.16 or later, the quoted form
			// with escaped quotes is used. Older versions get the bare "filename=" form.
			var versionInfo = this.Request.VersionPolaris;
			// si on n'a pas le numéro de version on fournir une version utf*
			if (    versionInfo == null 
				|| versionInfo.Major > 5
				|| (versionInfo.Major == 5 && versionInfo.Minor >= 16))
			{
				// solution utilise pour gérer les fichier Unicode (nouvelle norme)
				SetHeader("content-disposition", string.Format( "attachment; filename=\"{0}\"", filename.Replace( "\"", "\\\"")));
			}
			else
			{
				// solution historiquement utilie pour gérer les fichier ASCII (polaris <= 5.15)
				SetHeader("content-disposition", "filename=" + filename);
			}
		}/// <summary>
		/// Ajout ou remplacement d'un en-tête d'information dans la composition de la réponse
		/// </summary>
		/// <param name="header">Nom de l'en-tête à ajouter</param>
		/// <param name="value">Valeur de la clé</param>
		public void SetHeader(string header, string value)
		{
			// Header names are case-sensitive keys, so "Content-Type" and "content-type" would
			// both be emitted. A repeated call with the same name replaces the value.
			if (this._HeadersMisc == null) this._HeadersMisc = new Dictionary<string, string>();
			this._HeadersMisc[header] = value;
		}
		Dictionary<string, string> _HeadersMisc = null;

		#region Cookie
		List<HttpCookie> _Cookies = null;

		/// <summary>
		/// Affecte un cookie courant à la connexion en cours
		/// </summary>
		/// <param name="name">Nom du cookie à affecter, * est interdit</param>
		/// <param name="value">Valeur du cookie</param>
		/// <param name="isSecure">Vrai s'il doit être transmis que via SSL</param>
		/// <param name="maxAge">Durée en secondes avant expiration navigateur ou aucune indication de durée</param>
		/// <param name="path">Restriction de chemin écrit</param>
		public void SetCookie(string name, string value, bool isSecure = true, int maxAge = 0, string path = "/")
		{
			if (this._Cookies == null) this._Cookies = new List<HttpCookie>();
			// Over a loopback or same-machine link, the Secure flag is removed. Otherwise a cookie
			// set over plain HTTP to a local client would never be sent back.
			if (isSecure && (this._OriginalRequest.LinkType == LinkType.Local || this._OriginalRequest.LinkType == LinkType.Host ))
				isSecure = false;
			this._Cookies.Add(new HttpCookie(name, value, isSecure, maxAge, path));
		}
		#endregion

		/// <summary>
		/// Evalue les conditions de retour en cache par rapport à la requête pour retourner une réponse de type HttpCode.NotModified (304)
		/// </summary>
		/// <param name="lastModifiedDate">Date de la dernière modification de la donnée envoyée à la date de génération de la réponse. Pensez à utiliser HttpResource.GetLastModifiedFromPathSnapshot() </param>
		/// <param name="eTag">Valeur unique identifiant la donnée envoyée en réponse.</param>
		/// <remarks>Pour retourner une valeur en fonction de l'état d'une ressource Html/*, BFile, provenant du PathSnapshot0, ne pas utiliser AssureNotModified mais AssureNotModifiedOnResourceFromFilename</remarks>
		public bool AssureNotModified(DateTime lastModifiedDate, string eTag = null)
		{
			// normalisation de la date pour la comparaison
			lastModifiedDate = HttpResource.SanitizeDateTime(lastModifiedDate);
			// IfModifiedSince is treated as absent when its year is 2000 or earlier. This matches
			// the default _LastModified of 2000-01-01, which is never emitted either.
			bool ifModifSinceIsValid = _OriginalRequest.IfModifiedSince.Year > 2000;
			bool etagIsValid = _OriginalRequest.IfNoneMatch != null
				&& _OriginalRequest.IfNoneMatch != "" &&
				eTag != null;
			// les deux systèmes de comparaison sont fournis, il faut qu'ils correspondent
			if (ifModifSinceIsValid    && etagIsValid)
			{
				if (    lastModifiedDate == _OriginalRequest.IfModifiedSince
					&& eTag == _OriginalRequest.IfNoneMatch )
				{
					this.ConfigureResponse(HttpStatusCode.NotModified);
					return true;
				}
			}
			// soit le premier moyen de compraison est valide : l'heure
			else if (ifModifSinceIsValid)
			{
				// The comparison is exact equality, not "not modified since". Both sides are
				// normalised by SanitizeDateTime so the precision matches.
				if (    lastModifiedDate == _OriginalRequest.IfModifiedSince )
				{
					this.ConfigureResponse(HttpStatusCode.NotModified);
					return true;
				}
			}
			// soit le second moyen de comparaison est valide : l'étiquette unique
			// le navigateur ne peut normalement pas transmettre If-None-Match sans If-Modified-Since
			else if (etagIsValid)
			{
				if (    eTag != null && eTag == _OriginalRequest.IfNoneMatch )
				{
					this.ConfigureResponse(HttpStatusCode.NotModified);
					return true;
				}
			}
			
			// These values are recorded only when no 304 is sent, so the full response carries
			// Last-Modified and ETag for the next conditional request.
			_LastModified = lastModifiedDate;
			_ETag = eTag;
			return false;
		}
		/// <summary>
		/// Evalue les conditions de retour en cache par rapport à la requête pour retourner une réponse de type HttpCode.NotModified (304) sur un document non modifié sur le disque
		/// </summary>
		/// <param name="filename">Nom du fichier à examiner</param>
		public bool AssureNotModifiedOnResourceFromFilename( string filename )
		{
			long length;
			// The file is opened only to read its length, with FileShare.Read so concurrent
			// readers are not blocked. A missing file throws here before any response is
			// configured.
			using ( Stream stream = File.Open( filename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				length = stream.Length;
			}
			var lastModif = HttpResource.SanitizeDateTime( File.GetLastWriteTimeUtc( filename ) );
			// The ETag combines the modification ticks and the byte length. For example, ticks
			// 637000000000000000 and 2048 bytes give "637000000000000000.2048", so a change to
			// either value invalidates client caches.
			string etag = lastModif.Ticks.ToString() + "." + length.ToString();
			return this.AssureNotModified( lastModif, etag );
		}

		/// <summary>
		/// Calcule le type de compression suivant l'entente avec le navigateur et les aspects MIME
		/// </summary>
		/// <returns>Type de compression ou none</returns>
		private HttpCompressionMethod GuessBestTransferEncoding()
		{
			var policy = _ZipPolicy;
			// compression désactivée ?
			if (policy == HttpZipTransferPolicy.None)
				return HttpCompressionMethod.none;
			// Le type de donnée doit-il être compressée : toujours, ou filtre automatique sur les types mime compressibles
			bool matchTypeMime =    policy == HttpZipTransferPolicy.Always
								|| _ContentType.StartsWith("text/") 
								|| _ContentType.StartsWith("application/javascript") 
								|| _ContentType.StartsWith("application/x-javascript") 
								|| _ContentType.StartsWith("application/json");
			// Compression autoriséee
			if (matchTypeMime)
			{
				var accept = _OriginalRequest.AcceptEncoding;
				// gzip ?
				if ((accept & HttpCompressionMethod.gzip) == HttpCompressionMethod.gzip) return HttpCompressionMethod.gzip;
				// deflate ?
				if ((accept & HttpCompressionMethod.deflate) == HttpCompressionMethod.deflate) return HttpCompressionMethod.deflate;
			}

			// aucune compression à supporter
			return HttpCompressionMethod.none;
		}

		/// <summary>
		/// Retourne un flux compressé en fonction de la méthode de compression
		/// </summary>
		/// <param name="transferEncoding">Méthode de compression</param>
		/// <param name="outStream">Flux de destination</param>
		/// <returns>Le flux d'écriture à utiliser</returns>
		private Stream GetTransferEncodingStream(HttpCompressionMethod transferEncoding, Stream outStream)
		{
			switch (transferEncoding)
			{
				case HttpCompressionMethod.none:
					return outStream;
				case HttpCompressionMethod.gzip:
					return new AsyncGzipOutputStream(outStream);
				case HttpCompressionMethod.deflate:
					return new AsyncDeflateOutputStream(outStream);
				default:
					// Any value beyond none, gzip and deflate has no writer stream, so adding a
					// method to the enum requires a case here and in BuildResponseHeaders.
					throw new NotImplementedException(string.Format("Flux d'encodage de transport {0} non géré", transferEncoding));
			}
		}

		/// <summary>
		/// Calcule toutes les origines de données et affecte les propiétés en conséquence
		/// </summary>
		private void FinalizeConfigureResponse()
		{
			//
			// comblement des informations restantes
			//

			// Stream renseigné par contenu à retourner
			if (_ConfiguredResponseStream != null)
			{
				// The length is refreshed from the stream every time, so an earlier ContentLength
				// assignment is overridden. A non-seekable stream forces chunked transfer (-1).
				_ContentLength = _ConfiguredResponseStream.CanSeek ? _ConfiguredResponseStream.Length : -1;
			}

			// Compression automatique du contenu ?
			if (_TransferEncoding == HttpCompressionMethod.none)
			{
				// Bodies of 1024 bytes or less are never compressed. Unknown lengths are
				// candidates. Once compression is chosen, the compressed size is unknown, so the
				// length becomes -1 and the body is chunked.
				if (_ContentLength == -1 || _ContentLength > 1024)
				{
					_TransferEncoding = this.GuessBestTransferEncoding();
					if (_TransferEncoding != HttpCompressionMethod.none )
						_ContentLength = -1;
				}
			}

			// Ranges are advertised and honoured only for a known, non-zero, uncompressed length.
			// A range set earlier by the caller is discarded, because SendAsync recomputes it from
			// the request.
			_AcceptRanges = _ContentLength > 0;
			_ContentRange = null;
		}
		/// <summary>
		/// Génération de l'intégralité des en-têtes HTTP de la réponse
		/// </summary>
		/// <returns></returns>
		private string BuildResponseHeaders()
		{
			StringBuilder builder = new StringBuilder();

			// The status text and every caller-supplied header value go through StripLineBreaks,
			// so a CR or LF cannot end the header block early or inject extra headers.
			builder.AppendFormat("HTTP/1.1 {0} {1}\r\n", (int)_ResponseCode, StripLineBreaks(this.ResponseStatusText ?? _ResponseCode.ToString()));

			builder.Append("Server: ");
			builder.Append(this._OriginalRequest.HttpServer.ServerTag);
			builder.Append("\r\n");

			builder.Append("Date: ");
			builder.Append(_DateResponse.ToString("r"));
			builder.Append("\r\n");
			
			// A MaxAge of zero disables all caching, not just freshness.
			if (_MaxAge == 0) builder.Append("Cache-control: no-cache, no-store, must-revalidate\r\n");
			else
			{
				builder.Append("Cache-control: max-age=");
				builder.Append(_MaxAge);
				builder.Append("\r\n");
			}

			if (this._RetryAfter > 0)
			{
				builder.Append("Retry-After: ");
				builder.Append(this._RetryAfter);
				builder.Append("\r\n");
			}

			if (this._ETag != null)
			{
				builder.Append("ETag: ");
				builder.Append(StripLineBreaks(this._ETag));
				builder.Append("\r\n");
			}
			if (this._Location != null)
			{
				builder.Append("Location: ");
				builder.Append(StripLineBreaks(this._Location));
				builder.Append("\r\n");
			}

			if (this._AcceptRanges)
			{
				builder.Append("Accept-Ranges: bytes\r\n");
			}

			if (this._HeadersMisc != null)
			{
				foreach (var headerPair in this._HeadersMisc)
				{
					builder.Append(StripLineBreaks(headerPair.Key));
					builder.Append(": ");
					builder.Append(StripLineBreaks(headerPair.Value));
					builder.Append("\r\n");
				}
			}

			// A 304 carries no entity headers (type, length, encoding), because no body follows.
			if (_ResponseCode != HttpStatusCode.NotModified)
			{
				if (_LastModified.Year > 2000)
				{
					builder.Append("Last-Modified: ");
					builder.Append(_LastModified.ToString("r"));
					builder.Append("\r\n");
				}

				builder.Append("Content-Type: ");
				builder.Append(StripLineBreaks(_ContentType));
				builder.Append("\r\n");
				// Chunked transfert i.e. Content-Length unknown
				if (_ContentLength < 0)
					builder.Append("Transfer-Encoding: chunked\r\n");
				else
					builder.AppendFormat("Content-Length: {0}\r\n", _ContentLength);

				switch (_ResponseCode)
				{
					case HttpStatusCode.PartialContent:
						if (this._ContentRange != null)
							builder.AppendFormat("Content-Range: bytes {0}-{1}/{2}\r\n", _ContentRange.Begin, _ContentRange.End, _ContentRange.DocumentLength);
						break;
				}

				switch (this._TransferEncoding)
				{
					case HttpCompressionMethod.none:
						break;
					case HttpCompressionMethod.gzip:
						builder.Append("Content-Encoding: gzip\r\n");
						break;
					case HttpCompressionMethod.deflate:
						builder.Append("Content-Encoding: deflate\r\n");
						break;
					default:
						throw new NotImplementedException(string.Format("Format de transfert {0} non géré", _TransferEncoding));
				}
			}


			if (this._Cookies != null)
			{
				foreach (var cookie in this._Cookies)
				{
					cookie.RenderCookie(builder);
				}
			}

			// Envoi des données en capacité de fermer la connexion
			if (_KeepAlive)
			{
				// The timeout advertised to the client is the one the client slot enforces.
				builder.Append(string.Format("Keep-Alive: timeout={0}\r\n", this._OriginalRequest._ClientSlot._KeepAliveTimeout));
			}
			else
			{
				builder.Append("Connection: close\r\n");
			}
			// The empty line closes the header block. Headers are encoded as ASCII, so non-ASCII
			// characters in values become '?'.
			builder.Append("\r\n");
			return builder.ToString();
		}

		/// <summary>
		/// Retire les retours chariot et sauts de ligne d'une valeur d'en-tête
		/// </summary>
		/// <param name="value">Valeur à écrire dans un en-tête</param>
		/// <returns>La valeur sur une seule ligne</returns>
		private static string StripLineBreaks(string value)
		{
			if (value == null) return null;
			return value.Replace("\r", "").Replace("\n", "");
		}

		/// <summary>
		/// En-tête d'une partie multipart/byteranges
		/// </summary>
		private static string BuildRangePartHeader(string rangeBoundary, Range range)
		{
			return rangeBoundary + string.Format("Content-Range: bytes {0}-{1}/{2}\r\n\r\n", range.Begin, range.End, range.DocumentLength);
		}

		/// <summary>
		/// Envoi (asynchrone) des en-têtes de la réponse sur le flux réseau
		/// </summary>
		/// <param name="networkStream">Flux réseau associé à l'équivalent d'une sessions HTTP</param>
		private async Task SendResponseHeadersAsync(Stream networkStream)
		{
			// The flag is set before the write, so setters throw from this point on, even if the
			// write itself fails.
			this._HeaderSent = true;
			// construction du tampon d'en-têtes
			byte[] workBuffer = System.Text.Encoding.ASCII.GetBytes(this.BuildResponseHeaders());
			// envoi du tampon
			await networkStream.WriteAsync(workBuffer, 0, workBuffer.Length).ConfigureAwait(false);
		}

		/// <summary>
		/// Prépare la chaîne de transmission pour l'envoi des données
		/// </summary>
		/// <param name="networkStream">Flux réseau connu</param>
		/// <returns>Une suite de flux s'appuyant les uns les autres à la fin duquel il se trouve le flux donné en paramètre</returns>
		private Stack<Stream> PrepareTransferStream(Stream networkStream)
		{
			var streamsStack = new Stack<Stream>();
			// requête HEAD, les en-têtes sont automatiquement fournis mais les donées ne seront jamais envoyées
			if (_OriginalRequest.Method == "HEAD")
			{
				networkStream.Close();
				streamsStack.Push(Stream.Null);
				return streamsStack;
			}
			// request GET, le contenu des tampons sera envoyé au client
			streamsStack.Push(networkStream);
			// En cas de chunk element, un flux chunked est activé juste avant le flux réseau
			if (this._ContentLength < 0)
			{
				// Stack order from the top is: compressor, then buffer, then chunker, then
				// network. Each stream writes into the one below it.
				streamsStack.Push(new ChunkedWriteStream(streamsStack.Peek(), _TRANSFER_CHUNK_SIZE));
			}
			// Compression activée, elle est ajoutée après un tampon intermédiaire
			if (_TransferEncoding != HttpCompressionMethod.none)
			{
				// The buffer groups small compressor outputs into chunk-sized writes before they
				// reach chunk framing.
				streamsStack.Push(new BufferedStream(streamsStack.Peek(), _TRANSFER_CHUNK_SIZE));
				streamsStack.Push(this.GetTransferEncodingStream(this._TransferEncoding, streamsStack.Peek()));
			}

			return streamsStack;
		}


		/// <summary>
		/// Envoi la réponse au navigateur (asynchrone)
		/// </summary>
		/// <param name="networkStream">Flux connecté au navigateur</param>
		internal async Task SendAsync(Stream networkStream)
		{
			ProgressTraitment progress = Request.Traitment;

			using ( ProgressTraitment.DoLogToken logToken = progress.Doing("Envoi de la réponse") )
			{
				//
				// calcul des entités non renseignées obligatoires en fonction des valeurs préalablement fournies
				//

				this.FinalizeConfigureResponse();

				//
				//  Analyse de l'entête de requête Range
				//

				Range[] ranges = null;
				string rangeBoundary = null;
				string rangeTerminator = null;
				// A Range header is honoured only when the length is known and positive.
				// FinalizeConfigureResponse has already set the length to -1 for compressed or
				// non-seekable bodies, so those bodies are always sent in full.
				if (_ContentLength > 0 && this._OriginalRequest._RangeRequest != null)
				{
					try
					{
						ranges = Range.ParseFromString(_OriginalRequest._RangeRequest, _ContentLength);
						if (ranges != null && ranges.Length > 0)
						{
							long totalLength = _ContentLength;
							// From here, ContentLength is the sum of the range lengths. For
							// example, "0-99,200-299" gives 200; for multipart responses the part
							// headers and the closing boundary are added below.
							this._ContentLength = 0;

							// Evaluation de la longueur finale
							foreach (Range range in ranges)
							{
								// A range with zero or negative length, or one longer than the
								// document, aborts the whole request with 416 through the catch
								// below.
								if (range.End >= totalLength) range.End = totalLength - 1;
								if (range.Length <= 0 || range.Length > totalLength)
									throw new HttpErrorException(HttpStatusCode.RequestedRangeNotSatisfiable, null, false);
								_ContentLength += range.Length;
							}
							// avec mise à jour de l'ensemble des informations liées au statut
							_ResponseCode = HttpStatusCode.PartialContent;
							// Une seule plage, on renvoie directement la même
							if (ranges.Length == 1)
							{
								this._ContentRange = ranges[0];
							}
							else
							{
								// Multiple ranges use multipart/byteranges. The boundary comes
								// from the current ticks, and each part header repeats the
								// original content type.
								string boundary = "PC_BOUND_" + DateTime.UtcNow.Ticks.ToString();
								rangeBoundary = "--" + boundary + "\r\nContent-Type: " + _ContentType + "\r\n";
								rangeTerminator = "--" + boundary + "--\r\n";
								foreach (Range range in ranges)
									_ContentLength += Encoding.ASCII.GetByteCount(BuildRangePartHeader(rangeBoundary, range)) + 2;
								_ContentLength += Encoding.ASCII.GetByteCount(rangeTerminator);
								this._ContentType = "multipart/byteranges; boundary=" + boundary;
							}
						}
					}
					catch
					{
						// Any failure in parsing or validation replaces the response with a 416
						// page. Finalize is run again so the new body's length and encoding are
						// recomputed.
						ranges = null;
						this.ConfigureResponse(HttpStatusCode.RequestedRangeNotSatisfiable);
						this.FinalizeConfigureResponse();
					}
				}

				//
				//  Envoi des en-têtes
				// 
				await SendResponseHeadersAsync(networkStream).ConfigureAwait(false);

				//
				// Préparation de la chaîne d'envoi des données (en fonction des options)
				// 

				Stack<Stream> streamsStack = this.PrepareTransferStream(networkStream);

				using (Stream outputStream = streamsStack.Peek())
				{
					// Le flux de données est-il connu à l'avance
					Stream srcStream = this._ConfiguredResponseStream;
					if (srcStream != null )
					{
						// The length is recomputed after headers are sent, so this value no longer
						// affects framing.
						this._ContentLength = srcStream.CanSeek ? srcStream.Length : -1;

						//
						//  Envoi des données
						// =-------------

						using (srcStream)
						{
							// Only streams configured with rewind are reset. Other streams are
							// sent from their current position.
							if (_AutoRewindStream && srcStream.CanSeek)
								srcStream.Seek(0, SeekOrigin.Begin);
							// conditions de progression
							long doneCount = 0, totalCount = 0;
							byte[] workBuffer = new byte[81920];

							//
							//  Envoi par plages
							// 
							//

							if (ranges != null && ranges.Length > 0)
							{
								foreach (Range range in ranges)
								{
									totalCount += range.Length;
								}
								foreach (Range range in ranges)
								{
									// Each range is reached by an absolute seek, so a non-seekable
									// source cannot get here: a known length requires CanSeek.
									srcStream.Seek(range.Begin, SeekOrigin.Begin);
									if (ranges.Length > 1)
									{
										byte[] rangeInfoStr = Encoding.ASCII.GetBytes(BuildRangePartHeader(rangeBoundary, range));
										// copy header
										await outputStream.WriteAsync(rangeInfoStr, 0, rangeInfoStr.Length).ConfigureAwait(false);
									}
									long rangeBytesToCopy = range.Length;
									while (rangeBytesToCopy > 0)
									{
										int nbItemSize = rangeBytesToCopy > workBuffer.Length ? workBuffer.Length : (int)rangeBytesToCopy;
										int readed = await srcStream.ReadAsync(workBuffer, 0, nbItemSize, progress.CancellationToken).ConfigureAwait(false);
										// A source that ends before the requested range is
										// complete would send fewer bytes than Content-Length
										// announced, so the transfer is aborted instead.
										if (readed == 0)
											throw new IOException("Problème dans la lecture des données");
										await outputStream.WriteAsync(workBuffer, 0, readed).ConfigureAwait(false);
										rangeBytesToCopy -= readed;
										doneCount += readed;
										logToken.SetProgress("{0}/{1} ({2:P0})", doneCount, totalCount, ((decimal)doneCount) / ((decimal)totalCount));
									}
									if (ranges.Length > 1)
										await outputStream.WriteAsync(new byte[] { 13, 10 }, 0, 2).ConfigureAwait(false);
								}
								if (ranges.Length > 1)
								{
									byte[] rangeEndStr = Encoding.ASCII.GetBytes(rangeTerminator);
									await outputStream.WriteAsync(rangeEndStr, 0, rangeEndStr.Length).ConfigureAwait(false);
								}
							}
							else
							{
								//
								//  Transfert standard
								// =---------------

								if (srcStream.CanSeek)
									totalCount = srcStream.Length - srcStream.Position;
								int nbRead = 0;
								do
								{
									nbRead = await srcStream.ReadAsync(workBuffer, 0, workBuffer.Length, progress.CancellationToken).ConfigureAwait(false);
									if (nbRead > 0)
									{
										await outputStream.WriteAsync(workBuffer, 0, nbRead).ConfigureAwait(false);
										doneCount += nbRead;
										if ( totalCount > 0)
											logToken.SetProgress("{0}/{1} ({2:P0})", doneCount, totalCount, ((decimal)doneCount) / ((decimal)totalCount));
										else
											logToken.SetProgress("{0}", doneCount);
									}
								} while (nbRead > 0);
							}
						} 
					}


					//
					// Clôture du flux de données
					//

					while (streamsStack.Count > 0)
					{
						Stream workStream = streamsStack.Pop();
						IAsyncFinishingStream finisher = workStream as IAsyncFinishingStream;
						if (finisher != null)
							await finisher.FinishAsync(System.Threading.CancellationToken.None);
						else
							await workStream.FlushAsync();
					}
				}
			}
		}

		/// <summary>
		/// Configure la réponse pour passer le client sur HTTPS
		/// </summary>
		/// <param name="permanent">Redirection permanente si vrai, temporaire sinon</param>
		/// <param name="msg">Message à envoyer avec le résultat</param>
		public void ConfigureResponseRedirectToSSL(bool permanent = false, string msg = null)
		{
			var url = GetSSLRedirectURL( );
			if ( url == null )
            {
				ConfigureResponseString("Port SSL non défini : impossible de continuer sur un canal non sécurisé !", "text/plain; charset=utf-8", HttpStatusCode.Forbidden);
				return;
            }
			// The connection is closed after the redirect, because the client reconnects on the
			// HTTPS port.
			this._KeepAlive = false;
			ConfigureResponseRedirection(url, permanent, msg);
		}
		/// <summary>
		/// Configure la réponse en simulant une redirection pour passer le client vers une nouvelle URL
		/// </summary>
		/// <param name="url">URL de redirection</param>
		/// <param name="permanent">Redirection permanente si vrai, temporaire sinon</param>
		/// <param name="msg">Message à envoyer avec le résultat</param>
		public void ConfigureResponseRedirection(string url, bool permanent = false, string msg = null)
		{
			HttpStatusCode code = permanent ? HttpStatusCode.MovedPermanently : HttpStatusCode.Found;
			this.Location = url;
			// With no message, the server builds its generic page for the 301/302 status. Location
			// is set first so that page can use it.
			if (msg == null)
			{
				this._OriginalRequest.HttpServer.OnBuildGenericResponsePage(this, code);
				return;
			}
			ConfigureResponseString(msg, "text/plain; charset=utf-8", code);
		}

		/// <summary>
		/// Configure la demande de connexion dans le cas d'une URL non accessible au visiteur
		/// </summary>
		/// <param name="body">Message à envoyer avec le résultat</param>
		/// <param name="realm">Royaume servant de DISPLAY pour le demande d'authentification</param>
		public void ConfigureResponseAuth(string body = "Une connexion est requise pour accéder à cette fonction.", string realm = null)
		{
			if (realm == null) realm = "vos identifiants sont requis";
			// Double quotes in the realm are escaped so the realm cannot end the quoted header
			// value early.
			this.SetHeader("WWW-Authenticate", string.Format("Basic realm=\"{0}\"", realm.Replace("\"", "\\\"") ));
			
			if ( body == null)
			{
				this._OriginalRequest.HttpServer.OnBuildGenericResponsePage(this, HttpStatusCode.Unauthorized);
				return;
			}
			ConfigureResponseString(body, "text/plain; charset=utf-8", HttpStatusCode.Unauthorized);
		}
		/// <summary>
		/// Configure la réponse en fonction d'un code HTTP sans corps
		/// </summary>
		/// <param name="responseCode">Code renvoyé au client</param>
		public void ConfigureResponse(HttpStatusCode responseCode)
		{
			this._OriginalRequest.HttpServer.OnBuildGenericResponsePage(this, responseCode);
		}
		/// <summary>
		/// Configure la réponse d'erreur avec HTTP 500 et l'affichage d'une page d'exception jolie générée par le serveur HTTP
		/// </summary>
		/// <param name="ex">Exception à afficher</param>
		public void ConfigureResponseError(Exception ex)
		{
			this._OriginalRequest.HttpServer.OnBuildExceptionPage(this, ex);
		}
		/// <summary>
		/// Configure la réponse comportant une chaîne constante
		/// </summary>
		/// <remarks>La chaîne sera encodée en UTF-8 sans BOM avant l'envoi.
		/// Utilisez directement un flux si vous souhaitez disposer d'un contrôle spécifique.</remarks>
		public void ConfigureResponseString(string txt, string contentType, HttpStatusCode responseCode = HttpStatusCode.OK)
		{
			this.ConfigureResponseStream(new MemoryStream(Encoding.UTF8.GetBytes(txt)), contentType, responseCode);
		}
		/// <summary>
		/// Configure la réponse comportant une chaîne après sa construction
		/// </summary>
		/// <remarks>La chaîne sera encodée en UTF-8 sans BOM avant l'envoi.
		/// Utilisez directement un flux si vous souhaitez disposer d'un contrôle spécifique.</remarks>
		public void ConfigureResponseString(StringBuilder txt, string contentType, HttpStatusCode responseCode = HttpStatusCode.OK)
		{
			this.ConfigureResponseStream(new MemoryStream(Encoding.UTF8.GetBytes(txt.ToString())), contentType, responseCode);
		}

		/// <summary>
		/// Composition d'un flux temporaire pour exporter les données à partir de votre code
		/// </summary>
		/// <param name="contentType">Le type MIME du contenu</param>
		/// <param name="responseSizeInMb">Dimensionnement du contenu à transmettre (zéro intéressant pour SSE)</param>
		/// <returns></returns>
		public Stream ConfigureResponseStream(string contentType, HttpStatusCode responseCode = HttpStatusCode.OK, int responseSizeInMb = 10 )
		{
			// The returned pipe is what the caller writes to. The underlying temporary stream is
			// sent and rewound before sending, because the caller's writes leave it at its end.
			var stream = TmpStream.CreateWithMb(responseSizeInMb);
			this.ConfigureResponseStream(stream, contentType, responseCode, true);
			return new PipeStream(stream, true);
		}
		/// <summary>
		/// Configure la réponse comportant un fichier
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="contentType">Type MIME pour transmission, déterminé automatiquement à partir de l'extension si non fourni</param>
		/// <remarks>Le flux de données sera automatiquement fermé en fin de traitement. </remarks>
		public void ConfigureResponseFile(string filename, string contentType = null, HttpStatusCode responseCode = HttpStatusCode.OK, int maxAge = 0 )
		{
			// Content type and MaxAge are set before the freshness check, so a 304 keeps the
			// caller's cache duration.
			this._ContentType = contentType ?? HttpResource.GetContentTypeFromFileExtension(Path.GetExtension(filename));
			this._MaxAge = maxAge;
			if (this.AssureNotModifiedOnResourceFromFilename(filename))
				return;
			this.ConfigureResponseStream(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true), this._ContentType, responseCode);
		}
		/// <summary>
		/// Configure la réponse en fournissant un flux comme donnée à envoyer. Le flux sera automatiquement fermé après la prochaine configuration de réponse ou à la fin de la requête en cours
		/// </summary>
		/// <param name="srcStream"></param>
		/// <param name="contentType"></param>
		/// <remarks>Le flux de données sera automatiquement fermé en fin de traitement. Il doit être positionnée au début du flux</remarks>
		public void ConfigureResponseStream(Stream srcStream, string contentType, HttpStatusCode responseCode = HttpStatusCode.OK, bool rewindStreamBeforeSend = false )
		{

			this._ResponseCode = responseCode;
			this._ContentType = contentType;
			// Any previously configured body stream is closed when it is replaced, so a handler
			// that reconfigures the response does not leak the earlier file or buffer.
			if (_ConfiguredResponseStream != null)
				_ConfiguredResponseStream.Close();
			this._ConfiguredResponseStream = srcStream;
			this._AutoRewindStream = rewindStreamBeforeSend;
		}
	}
}
