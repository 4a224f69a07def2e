/*
 * Buffers usage counters and measured values in memory and sends them in batches of up to 1000
 * through a callback, from a loop started by Start. AddUsage and Collect write under a lock on
 * _Metrics, while _MetricsKey keeps each pending code once in first-insertion order. Run drains a
 * batch, awaits the sender, then waits the number of seconds it returns. A batch is kept with its
 * ETag and retried only when sending throws. The class never sets the static App itself.
 */
using logger;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IOLicence
{
	public class MetricsManager
	{
		/// <summary>
		/// When a send fails while more than this many codes are pending, the whole buffer is
		/// discarded.
		/// </summary>
		const int MAX_METRICS_IN_BUFFER_BEFORE_DESTROY = 100000;
		const int MAX_METRICS_IN_ONE_MSG = 1000;

		public static MetricsManager App;

		CancellationTokenSource _RunningCtrl;

		Dictionary<string, object> _Metrics = new Dictionary<string, object>();
		bool _CollectOptionalMetrics;
		/// <summary>
		/// Changed only under lock(_Metrics); a code leaves the queue and the dictionary together
		/// when it is batched.
		/// </summary>
		Queue<string> _MetricsKey = new Queue<string>();

		GetCanCollectOptionalParamsHandler _GetParamsCallback;
		SendMetricsHandler _SendMetricsCallback;

		public MetricsManager(GetCanCollectOptionalParamsHandler getParamCallback, SendMetricsHandler sendMetricsCallback, bool autostart = true)
		{
			_GetParamsCallback = getParamCallback;
			_SendMetricsCallback = sendMetricsCallback;

			if (autostart)
				Start();
		}

		public void Start()
		{
			_RunningCtrl = new CancellationTokenSource();
			// Run is not awaited, so Start returns once Run reaches its first await and the loop
			// then continues on its own.
			Run(_RunningCtrl.Token);
		}

		public void Stop()
		{
			// Calling this before Start throws NullReferenceException because _RunningCtrl is
			// still null.
			_RunningCtrl.Cancel();
		}

		async Task Run(CancellationToken ct)
		{
			var logs = ULog.AppLog.CreateLogOperation("metrics");

			string lastErrorMsg = null;
			string currentMsgETag = null;
			List<MetricData> currentMsg = null;

			while (!ct.IsCancellationRequested)
			{
				// Replaced by the sender's result, or by 60 after a NotReadyException; zero or
				// negative values fall back to 10 at the delay.
				int nextRetentionTime = 10;

				try
				{
					if (_GetParamsCallback != null)
						_CollectOptionalMetrics = _GetParamsCallback(this);

					// A batch left over from a failed send is reused with the same ETag. Its codes
					// were already removed, so new values for the same codes queue up separately
					// for a later batch.
					if (currentMsg == null)
					{
						// The ETag is the UTC tick count at the moment the batch is built.
						currentMsgETag = DateTime.UtcNow.Ticks.ToString();
						currentMsg = new List<MetricData>();

						lock (_Metrics)
							while (_MetricsKey.Count > 0 && currentMsg.Count < MAX_METRICS_IN_ONE_MSG)
							{
								var key = _MetricsKey.Dequeue();
								currentMsg.Add(new MetricData { Code = key, Value = _Metrics[key].ToString() });
								_Metrics.Remove(key);
							}
					}

					if (currentMsg.Count > 0)
					{
						var handler = _SendMetricsCallback;
						// With no send callback the batch is still cleared below, so its metrics
						// are dropped.
						if (handler != null)
							nextRetentionTime = await handler(this, currentMsg, currentMsgETag, ct);
					}

					currentMsg = null;

					if (lastErrorMsg != null)
					{
						logs.Info("Reprise de la collecte des métriques");
						lastErrorMsg = null;
					}
				}
				catch (Exception e)
				{
					// Cancellation during a send is not logged. NotReadyException only sets a
					// 60-second wait. Other errors are logged only when their message differs from
					// the previous one.
					if ((e is TaskCanceledException && ct.IsCancellationRequested) == false)
					{
						if ((e is NotReadyException) == false)
						{
							var errorMsg = e.Message;
							if (errorMsg != lastErrorMsg)
							{
								lastErrorMsg = errorMsg;
								logs.Error(e, "Erreur de publication de métriques");
							}
							if (_Metrics.Count > MAX_METRICS_IN_BUFFER_BEFORE_DESTROY)
							{
								logs.Warning("trop de retard dans l'envoi des métriques, abandon ...");
								lock (_Metrics)
								{
									_Metrics.Clear();
									// Only pending codes are cleared; the batch held in currentMsg
									// is kept for the next attempt.
									_MetricsKey.Clear();
								}
							}
						}
						else
						{
							nextRetentionTime = 60;
						}
					}
				}

				if (!ct.IsCancellationRequested)
				{
					// No token is passed, so after Stop the loop ends only when the current wait
					// finishes.
					await Task.Delay(TimeSpan.FromSeconds(nextRetentionTime > 0 ? nextRetentionTime : 10));
				}
			}
		}

		public void AddUsage(string code, bool isOptional = true)
		{
			if (code == null)
				return;

			// _CollectOptionalMetrics starts false and is set only by Run's callback, so optional
			// codes reported before the first round are dropped.
			if (isOptional && !_CollectOptionalMetrics)
				return;

			lock (_Metrics)
			{
				if (_Metrics.ContainsKey(code))
				{
					long count = 0;
					// If Collect stored a value that is not a long under this code, counting
					// restarts at 1.
					if (_Metrics[code] is long)
						count = (long)_Metrics[code];

					_Metrics[code] = count + 1;
				}
				else
				{
					_MetricsKey.Enqueue(code);
					_Metrics[code] = (long)1;
				}
			}
		}

		public void Collect(string code, object value, bool isOptional)
		{
			if (code == null || value == null)
				return;

			if (isOptional && !_CollectOptionalMetrics)
				return;

			lock (_Metrics)
			{
				if (_Metrics.ContainsKey(code) == false)
				{
					_MetricsKey.Enqueue(code);

				}
				// Overwrites any pending value but keeps the code's place in the queue, so only
				// the last value before a batch is taken gets sent.
				_Metrics[code] = value;
			}
		}

		public class NotReadyException : Exception
		{
			public NotReadyException(string msg)
				: base(msg)
			{ }
		}

		/// <summary>
		/// Fonction de rappel pour savoir si les métriques optionnelles peuvent être envoyées
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		public delegate bool GetCanCollectOptionalParamsHandler(MetricsManager manager);

		/// <summary>
		/// Fonction de rappel pour envoyer les métriques au serveur
		/// </summary>
		/// <param name="manager">L'objet manager appelant</param>
		/// <param name="data">Les données de la métrique</param>
		/// <param name="etag">Le numéro du paquet de métriques</param>
		/// <param name="ct">Le token d'annulation de l'envoi</param>
		/// <returns>Un entier à 0 si le paquet a été envoyé ou le nombre de secondes avant de retenter l'envoi</returns>
		public delegate Task<int> SendMetricsHandler(MetricsManager manager, List<MetricData> data, string etag, CancellationToken ct);
	}

	public class MetricData
	{
		/// <summary>
		/// Value holds the ToString() of the recorded object.
		/// </summary>
		public string Code;
		public string Value;
	}
}
