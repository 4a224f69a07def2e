namespace EmbeddedHttpServer.Core
{
	using EmbeddedHttpServer.Constants;
	using EmbeddedHttpServer.Utils;
	using logger;
	using System;
	using System.IO;
	using System.Net;
	using System.Net.Security;
	using System.Net.Sockets;
	using System.Security.Authentication;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;
	using TemplateObjet;

	/// <summary>
	/// Connexion d'un client sur un point d'écoute : lit les requêtes, les fait servir par les ressources du serveur
	/// et renvoie les réponses, tant que la connexion est maintenue (keep-alive).
	/// </summary>
	internal class HttpClientSlot
	{
		internal readonly HttpServerSlot _AccessPoint;
		private readonly ULog _Logs;
		private readonly TcpClient _TcpClient;
		private readonly IPEndPoint _RemoteEndPoint;
		internal readonly LinkType _LinkType;
		/// <summary>
		/// Durée en secondes d'attente de la requête suivante sur une connexion maintenue
		/// </summary>
		internal readonly int _KeepAliveTimeout = 15;
		/// <summary>
		/// Durée en secondes d'attente de données au cours d'une requête
		/// </summary>
		private const int _REQUEST_TIMEOUT = 60;

		private readonly DateTime _Created = DateTime.UtcNow;
		private HttpClientStatus _Status = HttpClientStatus.Idle;
		private DateTime _StatusSince = DateTime.UtcNow;
		private readonly IOStats _IOStats = new IOStats();
		private IOStats _RequestIOStats;
		private HttpRequest _CurrentRequest;
		private HttpResponse _CurrentResponse;
		private bool _CloseRequested;

		public IPEndPoint RemoteEndPoint { get { return _RemoteEndPoint; } }

		internal HttpClientSlot(HttpServerSlot accessPoint, ULog logs, TcpClient tcpClient)
		{
			_AccessPoint = accessPoint;
			_Logs = logs;
			_TcpClient = tcpClient;
			_RemoteEndPoint = (IPEndPoint)tcpClient.Client.RemoteEndPoint;
			_LinkType = accessPoint._HttpServer.GetLinkType(_RemoteEndPoint.Address);
		}

		private void SetStatus(HttpClientStatus status)
		{
			_Status = status;
			_StatusSince = DateTime.UtcNow;
		}

		private void CountRead(int count)
		{
			_IOStats.AddRead(count);
			_RequestIOStats?.AddRead(count);
			if (_AccessPoint._HttpServer._UseStatistics)
				_AccessPoint._IOStats?.AddRead(count);
		}

		private void CountWritten(int count)
		{
			_IOStats.AddWritten(count);
			_RequestIOStats?.AddWritten(count);
			if (_AccessPoint._HttpServer._UseStatistics)
				_AccessPoint._IOStats?.AddWritten(count);
		}

		/// <summary>
		/// Ferme la connexion, immédiatement ou à la fin de la requête en cours ; une connexion en attente de requête est
		/// fermée tout de suite.
		/// </summary>
		public void Close(bool immediate)
		{
			_CloseRequested = true;
			if (immediate || _Status == HttpClientStatus.Idle)
				_TcpClient.Close();
		}

		/// <summary>
		/// Port HTTPS où rediriger ce client, 0 si le serveur n'écoute pas en SSL ou n'a pas de certificat
		/// </summary>
		public int GuessBestSSLPort()
		{
			var server = _AccessPoint._HttpServer;
			if (server.SSLCertificate == null)
				return 0;
			foreach (var lad in server.CurrentlyListenOn)
			{
				if (lad.SSL)
					return lad.Port;
			}
			return 0;
		}

		public HttpUsage GetUsage()
		{
			var now = DateTime.UtcNow;
			var request = _CurrentRequest;
			var response = _CurrentResponse;
			var requestStats = _RequestIOStats;
			var usage = new HttpUsage
			{
				Name = _RemoteEndPoint.ToString(),
				Status = _Status,
				StatusLifetime = (now - _StatusSince).TotalMilliseconds,
				SlotLifetime = (now - _Created).TotalMilliseconds,
				ClientIOStats = _IOStats.Copy(),
				RequestIOStats = requestStats?.Copy(),
			};
			if (request != null)
			{
				usage.Request = request.ToString();
				usage.RequestLength = request.Headers["transfer-encoding"] != null ? -1 : request.ContentLength;
			}
			if (response != null)
				usage.ResponseLength = response.ContentLength;
			return usage;
		}

		internal async Task RunAsync()
		{
			// The accept loop does not await this task: it goes on at once.
			await Task.Yield();
			HttpServer server = _AccessPoint._HttpServer;
			bool handedOver = false;
			try
			{
				NetworkStream networkStream = _TcpClient.GetStream();
				Stream stream = networkStream;
				if (_AccessPoint.IsSSL)
				{
					var cert = server.SSLCertificate;
					if (cert == null)
						throw new InvalidOperationException("aucun certificat SSL n'est installé");
					var sslStream = new SslStream(networkStream, false);
					await sslStream.AuthenticateAsServerAsync(cert, false, SslProtocols.Tls12, false).ConfigureAwait(false);
					stream = sslStream;
				}
				var input = new ClientStream(this, stream);
				bool firstRequest = true;

				while (!_CloseRequested)
				{
					SetStatus(HttpClientStatus.Idle);
					input.Timeout = _KeepAliveTimeout;
					string line;
					// Empty lines before a request line are ignored.
					do
					{
						line = await input.ReadLineAsync().ConfigureAwait(false);
					} while (line == "");
					if (line == null)
						break;

					SetStatus(HttpClientStatus.ReadingRequest);
					input.Timeout = _REQUEST_TIMEOUT;
					_RequestIOStats = new IOStats();
					var traitment = new ProgressTraitment(new LoadResources.LString("Requête HTTP"), server.Traitment, _Logs.CreateLogOperation());
					try
					{
						var request = new HttpRequest(this, traitment, traitment.Logs);
						_CurrentRequest = request;
						_CurrentResponse = null;

						bool isHttp;
						try
						{
							isHttp = request.Parse(line);
						}
						catch (Exception)
						{
							isHttp = false;
						}
						if (!isHttp)
						{
							// A first line that is not an HTTP request line: the connection goes to the compatibility
							// subscriber with every byte read so far, if it is plain TCP and there is one.
							if (firstRequest && stream == networkStream && server.OnCompatibiltyRequired(networkStream, _TcpClient, input.GetAlreadyRead()))
							{
								handedOver = true;
								return;
							}
							_Logs.Warning("requête HTTP invalide de {0}", _RemoteEndPoint);
							break;
						}
						firstRequest = false;

						while (!request._Complete)
						{
							line = await input.ReadLineAsync().ConfigureAwait(false);
							if (line == null)
								throw new EndOfStreamException();
							request.Parse(line);
						}

						SetStatus(HttpClientStatus.CollectingEnv);
						await request.Finalize(_TcpClient, input).ConfigureAwait(false);

						SetStatus(HttpClientStatus.Executing);
						var response = new HttpResponse(request);
						_CurrentResponse = response;
						try
						{
							HttpResource resource = server.FetchResource(request.URI.AbsolutePath);
							if (resource == null)
								response.ConfigureResponse(HttpStatusCode.NotFound);
							else
							{
								// A found resource answers 200 unless its handler sets another code (032 answers with the code as it stands).
								response.ResponseCode = HttpStatusCode.OK;
								await resource.ServeResponseAsync(response).ConfigureAwait(false);
							}
						}
						catch (Exception ex)
						{
							request.Logs.Error(ex, "erreur à l'exécution de {0}", request);
							response.ConfigureResponseError(ex);
						}

						SetStatus(HttpClientStatus.WritingResponse);
						await response.SendAsync(new NonClosingStream(input)).ConfigureAwait(false);

						if (!response.KeepAlive)
							break;

						// The unread part of the body is skipped so the next request starts at its own first line.
						var body = request.RequestBodyStream;
						if (body != null)
						{
							SetStatus(HttpClientStatus.Reading);
							await body.CopyToAsync(Stream.Null).ConfigureAwait(false);
						}
					}
					finally
					{
						traitment.Dispose();
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException || ex is TimeoutException || ex is AuthenticationException)
			{
				_Logs.Debug("connexion {0} interrompue : {1}", _RemoteEndPoint, ex.Message);
			}
			catch (Exception ex)
			{
				_Logs.Error(ex, "erreur sur la connexion {0}", _RemoteEndPoint);
			}
			finally
			{
				SetStatus(HttpClientStatus.Closing);
				_AccessPoint.Detach(this);
				if (!handedOver)
					_TcpClient.Close();
			}
		}

		/// <summary>
		/// Flux de la connexion : lecture par lignes (en-têtes) ou par blocs (corps) à travers un tampon, écriture directe,
		/// avec comptage des octets. Une lecture sans donnée pendant Timeout secondes ferme la connexion.
		/// </summary>
		private class ClientStream : Stream
		{
			private readonly HttpClientSlot _Slot;
			private readonly Stream _Inner;
			private readonly HttpBuffer _Buffer = new HttpBuffer(16384);
			internal int Timeout;

			internal ClientStream(HttpClientSlot slot, Stream inner)
			{
				_Slot = slot;
				_Inner = inner;
			}

			/// <summary>
			/// Octets lus depuis l'ouverture de la connexion, tant que la première ligne n'est pas consommée
			/// </summary>
			internal byte[] GetAlreadyRead()
			{
				var res = new byte[_Buffer.Length];
				Buffer.BlockCopy(_Buffer.Datas, 0, res, 0, _Buffer.Length);
				return res;
			}

			private async Task<bool> FillAsync()
			{
				if (_Buffer.Offset == _Buffer.Length)
				{
					_Buffer.Clear();
				}
				else if (_Buffer.Length == _Buffer.Size)
				{
					if (_Buffer.Offset == 0)
						throw new InvalidDataException("ligne HTTP trop longue");
					Buffer.BlockCopy(_Buffer.Datas, _Buffer.Offset, _Buffer.Datas, 0, _Buffer.Length - _Buffer.Offset);
					_Buffer.Length -= _Buffer.Offset;
					_Buffer.Offset = 0;
				}
				var readTask = _Inner.ReadAsync(_Buffer.Datas, _Buffer.Length, _Buffer.Size - _Buffer.Length);
				if (await Task.WhenAny(readTask, Task.Delay(Timeout * 1000)).ConfigureAwait(false) != readTask)
				{
					_Slot._TcpClient.Close();
					throw new TimeoutException();
				}
				int read = await readTask.ConfigureAwait(false);
				if (read == 0)
					return false;
				_Buffer.Length += read;
				_Slot.CountRead(read);
				return true;
			}

			/// <summary>
			/// Ligne suivante sans CR/LF, null si la connexion se termine avant
			/// </summary>
			internal async Task<string> ReadLineAsync()
			{
				while (true)
				{
					int end = Array.IndexOf(_Buffer.Datas, (byte)'\n', _Buffer.Offset, _Buffer.Length - _Buffer.Offset);
					if (end >= 0)
					{
						string line = Encoding.UTF8.GetString(_Buffer.Datas, _Buffer.Offset, end - _Buffer.Offset).TrimEnd('\r');
						_Buffer.Offset = end + 1;
						return line;
					}
					if (!await FillAsync().ConfigureAwait(false))
					{
						if (_Buffer.Offset == _Buffer.Length)
							return null;
						throw new EndOfStreamException();
					}
				}
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return true; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }

			public override int Read(byte[] buffer, int offset, int count)
			{
				return ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();
			}

			public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
			{
				if (_Buffer.Offset == _Buffer.Length && !await FillAsync().ConfigureAwait(false))
					return 0;
				int n = Math.Min(count, _Buffer.Length - _Buffer.Offset);
				Buffer.BlockCopy(_Buffer.Datas, _Buffer.Offset, buffer, offset, n);
				_Buffer.Offset += n;
				return n;
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				_Inner.Write(buffer, offset, count);
				_Slot.CountWritten(count);
			}

			public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
			{
				await _Inner.WriteAsync(buffer, offset, count, cancellationToken).ConfigureAwait(false);
				_Slot.CountWritten(count);
			}

			public override void Flush()
			{
				_Inner.Flush();
			}

			public override Task FlushAsync(CancellationToken cancellationToken)
			{
				return _Inner.FlushAsync(cancellationToken);
			}
		}
	}
}
