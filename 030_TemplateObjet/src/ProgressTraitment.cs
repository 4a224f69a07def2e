/*
 * A cancellable unit of work with a unique ID, a log, a parent link and a stack of LogProcessItem
 * steps. Each instance registers a weak reference in a static dictionary keyed by ID. Search and
 * the child methods can therefore find live instances without keeping them alive, and Dispose
 * removes the entry. Doing and LogDoing push a step and return a DoLogToken whose Dispose pops it,
 * so steps nest with using. UserCancel and SystemCancel set the flag, cascade to children and
 * cancel the token source. CancelCheck turns that into a CancelException, and Copy, OpenFile and
 * the Cancelable* waits call it between short slices.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics;

using LoadResources;

using TemplateObjet.Progression;

namespace TemplateObjet
{
    public class CancelException : Exception
    {
        /// <summary>
        /// True when the cancel came from SystemCancel. The parameterless constructor leaves it
        /// false and uses the user message.
        /// </summary>
        public readonly bool SystemAbort;
        public CancelException() : base(LoadPack.Translate("Annulation demandée par l'utilisateur")) { }
        public CancelException(bool SystemAbort) : base((SystemAbort) ? LoadPack.Translate("Annulation demandée par le système") : LoadPack.Translate("Annulation demandée par l'utilisateur"))
        {
            this.SystemAbort = SystemAbort;
        }
    }

    public class ProgressTraitment : ICancelable, IDisposable
    {
        /// <summary>
        /// Swapped by UseLog and restored by LogSwitch.Dispose.
        /// </summary>
        public logger.ULog Logs { get; internal set; }

        public object ContextData = null;
        public object ContextReturnData = null;

        public readonly ProgressStats Stats = new ProgressStats();

        /// <summary>
        /// Top item is the current step. The constructor pushes the base step, so the stack is
        /// non-empty until that step is popped. Access is not synchronized.
        /// </summary>
        private readonly Stack<LogProcessItem> _ProcessStack = new Stack<LogProcessItem>();
         
        public DateTime StartTime { get; private set; } = DateTime.UtcNow;
        bool _CanUserCancel = true;
        public bool CanUserCancel { get => _CanUserCancel; set => _CanUserCancel=value; }

        /// <summary>
        /// Token for the base step pushed in the constructor. Title reads its name and Dispose pops
        /// it.
        /// </summary>
        public DoLogToken Step { get; private set; }

        // Identification unique de la tâche
        // REMARQUE : Cette section est totalement thraitement par des verroux pour éviter que deux traitement simultanés n'obtiennent la même
        // référence, par exemple si des instruction Traitement devaient être réentrant dans différents threads.
        static readonly object _ID_PoolSem = new object();
        /// <summary>
        /// Incremented only under _ID_PoolSem, so each instance gets a distinct ID starting at 1.
        /// </summary>
        static ulong ID_Pool = 0;
        private readonly ulong _ID;
        
        /// <summary>
        /// Weak references let instances be collected. Search then returns null for them, and the
        /// finalizer's call to Dispose removes their entries.
        /// </summary>
        private static readonly ConcurrentDictionary<ulong, WeakReference<ProgressTraitment>> _AllTraitments = new ConcurrentDictionary<ulong, WeakReference<ProgressTraitment>>();

        public static ProgressTraitment Search(ulong id)
        {
            if (_AllTraitments.TryGetValue(id, out WeakReference<ProgressTraitment> wpt) && wpt.TryGetTarget(out ProgressTraitment pt))
                return pt;
            return null;
        }
        /// <summary>
        /// Snapshot of every registered instance still alive, in dictionary order.
        /// </summary>
        public static List<ProgressTraitment> ProcessesDump()
        {
            var res = new List<ProgressTraitment>();
            foreach (var wpt in _AllTraitments.Values)
            {
                if (wpt.TryGetTarget(out var pt))
                    res.Add(pt);
            }
            return res;
        }
        /// <summary>
        /// Scans the whole registry each call. It returns only direct children, those whose Parent
        /// is this instance.
        /// </summary>
        public IList<ProgressTraitment> GetChilds()
        {
            var res = new List<ProgressTraitment>();
            foreach (var wpt in _AllTraitments.Values)
            {
                if (wpt.TryGetTarget(out var pt))
                {
                    if (pt != null && pt.Parent == this)
                        res.Add(pt);
                }
            }
            return res;
        }
        /// <summary>
        /// Runs the action synchronously for each live direct child. Cancel uses it to cascade down
        /// the tree.
        /// </summary>
        public void ForEachChildDo(Action<ProgressTraitment> action)
        {
            foreach (var wpt in _AllTraitments.Values)
            {
                if (wpt.TryGetTarget(out var pt))
                {
                    if (pt != null && pt.Parent == this)
                        action(pt);
                }
            }
        }
        /// <summary>
        /// Children are awaited one after another, not concurrently.
        /// </summary>
        public async System.Threading.Tasks.Task ForEachChildDoAsync(Func<ProgressTraitment, System.Threading.Tasks.Task> actionAsync)
        {
            foreach (var wpt in _AllTraitments.Values)
            {
                if (wpt.TryGetTarget(out var pt))
                {
                    if (pt != null && pt.Parent == this)
                        await actionAsync(pt);
                }
            }
        }
        
        // Identification
        public ulong ID { get { return _ID; } }
        // Titre par défaut
        public virtual string Title { get { return Step._LogItem.Name.Translate(); } set { } }

        // traitement associé (s'il y en a un)
        public ProgressTraitment Parent { get; protected set; }

        /// <summary>
        /// Stack.ToArray gives the current step first and the base step last.
        /// </summary>
        public LogProcessItem[] DumpProcessLog()
        {
            return _ProcessStack.ToArray();
        }

        /// <summary>
        /// Same as Doing, but also writes the message through Logs.Info.
        /// </summary>
        public DoLogToken LogDoing(string logInformation, params object[] args)
        {
            LogProcessItem logItem = new LogProcessItem(logInformation, args);
            _ProcessStack.Push(logItem);
            Logs.Info(logInformation, args);
            return new DoLogToken { _Process = this, _LogItem = logItem };
        }
        public DoLogToken Doing(LoadResources.LString logInformation)
        {
            LogProcessItem logItem = new LogProcessItem(logInformation);
            _ProcessStack.Push(logItem);
            return new DoLogToken { _Process = this, _LogItem = logItem };
        }
        public DoLogToken Doing(string logInformation, params object[] args)
        {
            LogProcessItem logItem = new LogProcessItem(logInformation, args);
            _ProcessStack.Push(logItem);
            return new DoLogToken { _Process = this, _LogItem = logItem };
        }

        /// <summary>
        /// The source is created lazily. After ResetCancel clears it, the next read creates a
        /// fresh, uncancelled source.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get
            {
                if (_CTS is null)
                    _CTS = new CancellationTokenSource();
                return _CTS.Token;
            }
        }
        /// <summary>
        /// Takes the next ID under the lock and pushes the base step, then registers the instance.
        /// With a parent and no log, it inherits the parent's log; otherwise it falls back to the
        /// application log.
        /// </summary>
        public ProgressTraitment(LoadResources.LString name = null, ProgressTraitment parentTraitment = null, logger.ULog log = null)
        {
            lock (_ID_PoolSem)
            {
                _ID = (++ID_Pool);
            }

            Step = (name != null) ? Doing(name) : Doing("Process anonyme");

            _AllTraitments.TryAdd(_ID, new WeakReference<ProgressTraitment>(this));

            if (parentTraitment != null)
            {
                Parent = parentTraitment;
                if (log is null)
                    log = parentTraitment.Logs;
            }
            Logs = log ?? logger.ULog.AppLog;
        }

        /// <summary>
        /// The finalizer calls Dispose so that collected instances leave the registry.
        /// </summary>
        ~ProgressTraitment()
        {
            this.Dispose();
        }
        public string Initiator { get; private set; }

        /// <summary>
        /// Removes the registry entry, disposes the token source and pops the base step. Calling it
        /// twice pops a second item if one remains.
        /// </summary>
        public virtual void Dispose()
        {
            _AllTraitments?.TryRemove(_ID, out var _);
            if (_CTS != null)
                _CTS.Dispose();
            Step?.Dispose();
        }

        public ProgressTraitment NoUserCancel()
        {
            CanUserCancel = false;
            return this;
        }
        /// <summary>
        /// Opens a sub-log from the current log and switches to it. The returned LogSwitch restores
        /// the previous one.
        /// </summary>
        public LogSwitch UseLog(string logName = null, bool? sendLog = null, bool changeCtx=false, bool changeProcess = false, bool permanent = false, string logTxt = null, params object[] args)
        {
            return UseLog(Logs.OpenLog(logName, sendLog, changeCtx, changeProcess, logTxt, args), permanent);
        }
        public LogSwitch UseLog(logger.ULog log, bool permanent = false)
        {
            // When permanent, the switch holds no instance, so disposing it restores nothing and
            // the new log stays.
            LogSwitch ls = new LogSwitch(Logs, permanent ? null : this);
            Logs = log;
            return ls;
        }

        public override string ToString()
        {
            return string.Format("{0}", ID);
        }

        public class LogSwitch : IDisposable
        {
            public logger.ULog ParentLog { get; private set; }
            internal ProgressTraitment _ParentTraitment;
            internal LogSwitch(logger.ULog parentLog, ProgressTraitment traitment)
            {
                ParentLog = parentLog;
                _ParentTraitment = traitment;
            }

            /// <summary>
            /// Restores the saved log once. Later calls do nothing because the reference is
            /// cleared.
            /// </summary>
            public void Dispose()
            {
                if (_ParentTraitment != null)
                {
                    _ParentTraitment.Logs = ParentLog;
                    _ParentTraitment = null;
                }
            }
        }
        /// <summary>
        /// Token à transmettre à chaque 'LangProcessItem' lorsqu'un traitement long commence.
        /// A l'issue du using(), les logs de cette instance LogProcessItem sont automatiquement synthétisés
        /// dans les journaux du ProgressTraitment
        /// </summary>
        public class DoLogToken : IDisposable
        {
            internal ProgressTraitment _Process = null;
            internal LogProcessItem _LogItem = null;

            /// <summary>
            /// Indique une nouvelle étape. La valeur stepArgs peut contenir la variable en chaîne '{0}' pour indiquer un éventuel pourcentage d'avancement.
            /// </summary>
            public void SetProgress(string stepName, params object[] stepArgs)
            {
                _LogItem.ChangeProgress(stepName, stepArgs);
            }
            /// <summary>
            /// These forward to the owning instance, so steps opened from a token nest on the same
            /// stack.
            /// </summary>
            public DoLogToken LogDoing(string logInformation, params object[] args)
            {
                return _Process.LogDoing(logInformation, args);
            }
            public DoLogToken Doing(LoadResources.LString logInformation)
            {
                return _Process.Doing(logInformation);
            }
            public DoLogToken Doing(string logInformation, params object[] args)
            {
                return _Process.Doing(logInformation, args);
            }
            public TimeSpan EllapsedTime()
            {
                return DateTime.UtcNow - _LogItem.StartedDate;
            }
            /// <summary>
            /// Pops the top step, whichever token it belongs to, so tokens must be disposed in
            /// reverse order of creation, as nested using blocks do. The step that becomes current
            /// gets its RejoinDate stamped.
            /// </summary>
            public void Dispose()
            {
                if (_Process._ProcessStack.Count > 0)
                {
                    _Process._ProcessStack.Pop();
                    if (_Process._ProcessStack.Count > 0)
                        _Process._ProcessStack.Peek().RejoinDate = DateTime.UtcNow;
                }
            }
        }

        // méthodes pour gérer l'annulation
        protected enum CancelExecutionFlag : int
        {
            NoAbort = 0,
            UserAbort = 1,
            SystemAbort = 2
        }
        /// <summary>
        /// Written by Cancel and ResetCancel, and read by CancelCheck and by
        /// ProcessCaller.WaitForExit.
        /// </summary>
        protected CancelExecutionFlag _CancelFlag = CancelExecutionFlag.NoAbort;
        public class CancellingEventArgs
        {
            ProgressTraitment _FakeTraitment;
            public ProgressTraitment Traitment { get { return _FakeTraitment; } }
            internal CancellingEventArgs(ProgressTraitment fakeTraitment)
            {
                _FakeTraitment = fakeTraitment;
            }
        }
        /// <summary>
        /// Slice in milliseconds between cancel checks in the Cancelable* waits.
        /// </summary>
        const int _CancelableThreesold = 1000;
        public delegate void CancellingHandler(CancellingEventArgs args);
        public event CancellingHandler Canceling;

        private CancellationTokenSource _CTS;

        /// <summary>
        /// Reading CancellationToken creates a source if none exists. For example, after
        /// SystemCancel, OnCancel has cancelled the source and the flag is SystemAbort, so this
        /// throws CancelException(true). The flag test also covers a flag set while no source was
        /// cancelled.
        /// </summary>
        public void CancelCheck()
        {
            // fin si annulation demandée
            if (CancellationToken.IsCancellationRequested)
                throw new CancelException(_CancelFlag == CancelExecutionFlag.SystemAbort);

            if (_CancelFlag != CancelExecutionFlag.NoAbort)
            {
                if (_CancelFlag == CancelExecutionFlag.SystemAbort)
                    throw new CancelException(true);

                throw new CancelException();
            }
        }
        /// <summary>
        /// Throws LException when CanUserCancel is false. Children reached through the cascade are
        /// cancelled regardless of their own CanUserCancel.
        /// </summary>
        public void UserCancel()
        {
            if (!_CanUserCancel)
                throw new LException("Cette tâche n'est pas annulable par l'utilisateur");
            Cancel(CancelExecutionFlag.UserAbort);
        }
        public void SystemCancel()
        {
            Cancel(CancelExecutionFlag.SystemAbort);
        }
        /// <summary>
        /// Resets only this instance. Children keep their flags, and a later CancelCheck creates a
        /// new source.
        /// </summary>
        public void ResetCancel()
        {
            _CTS?.Dispose();
            _CTS = null;
            _CancelFlag = CancelExecutionFlag.NoAbort;
        }

        /// <summary>
        /// Sets the flag and then recursively cancels every live descendant, since each child's
        /// Cancel cascades again. Finally OnCancel cancels the token and raises Canceling.
        /// </summary>
        private void Cancel(CancelExecutionFlag cancelType)
        {
            if (cancelType == CancelExecutionFlag.NoAbort)
            {
                ResetCancel();
            }

            _CancelFlag = cancelType;

            // annulation des sous-traitements
            ForEachChildDo(tt => tt.Cancel(cancelType));

            OnCancel();
        }
        /// <summary>
        /// Waits with no limit in 1000 ms tries, checking for cancel between them. The caller owns
        /// the monitor afterwards and must exit it.
        /// </summary>
        public void CancelableEnterMonitor(object SyncObject)
        {
            while (!Monitor.TryEnter(SyncObject, _CancelableThreesold))
            {
                CancelCheck();
            }
        }

        #region methodes optimisées pour enregistrer les journaux ! utile pour le réseau ?
        #region methodes pour copy de stream
        /// <summary>
        /// Copies in chunks of at most bufferSize bytes. A length of -1 on a non-seekable source
        /// reads until Read returns 0. infoResumeAt and infoResumeTotalLength let a resumed
        /// transfer report overall progress. With progression false the Stats step is left
        /// untouched, but the step text is still updated.
        /// </summary>
        public void Copy(System.IO.Stream source, System.IO.Stream destination, long length = -1, int bufferSize = 131072, long infoResumeAt = 0, long infoResumeTotalLength = 0, bool progression = true)
        {
            byte[] buffer = new byte[bufferSize];

            int lu = 0;

            if (length == -1 && source.CanSeek)
                length = source.Length;

            if (infoResumeTotalLength <= 0)
                infoResumeTotalLength = length;

            var stp = Stats;
            if (!progression)
                stp = null;
            // Gives the current stats step a scale of 100, so CurrentNbMade can hold the
            // percentage directly.
            stp?.ChangeToStep(Stats.CurrentStepIndex, 100);

                long totalLus = 0;
                int lastPer = -1;
                int per = 0;

                do
                {
                    CancelCheck();

                    // Example: with length 300000 and a 131072-byte buffer, the reads are 131072,
                    // 131072 and then 37856. Length is then 0, so lu stays 0 and the loop ends
                    // without another Read.
                    if (length >= 0)
                    {
                        if (bufferSize < length) lu = bufferSize;
                        else lu = (int)length;
                    }
                    else lu = bufferSize;

                    if (lu > 0)
                        lu = source.Read(buffer, 0, lu);
                    if (lu > 0)
                    {
                        destination.Write(buffer, 0, lu);
                        totalLus += lu;
                        length -= lu;

                        LogProcessItem logItem = _ProcessStack.Count > 0 ? _ProcessStack.Peek() : null;
                        if (logItem != null && infoResumeTotalLength > 0)
                        {
                            long totalWithLast = totalLus + infoResumeAt;
                            // Uses long arithmetic before the int cast. For example, infoResumeAt
                            // 1000000 plus 1000000 copied, over a total of 4000000, gives 50.
                            per = (int)((totalWithLast * 100) / infoResumeTotalLength);
                            if (per != lastPer && Stats != null)
                            {
                                lastPer = per;
                                if (stp != null)
                                    stp.CurrentNbMade = per;
                            }
                            logItem.ChangeProgress("{0:F2} mio. - {1}%", totalWithLast / 1000000.0, per);
                        }
                        else
                            logItem.ChangeProgress("{0:F2} mio.", totalLus / 1000000.0);
                    }

                } while (lu > 0);
        }
        /// <summary>
        /// Same chunked copy as Copy, plus an optional sleep of delay milliseconds before each
        /// chunk. Stats are skipped when there is no Stats object or it has zero steps, rather than
        /// by a flag.
        /// </summary>
        public void SlowCopy(System.IO.Stream source, System.IO.Stream destination, long length = -1, int bufferSize = 131072, long infoResumeAt = 0, long infoResumeTotalLength = 0, int delay = 0)
        {
            byte[] buffer = new byte[bufferSize];

            int lu = 0;

            if (length == -1 && source.CanSeek)
                length = source.Length;

            if (infoResumeTotalLength <= 0)
                infoResumeTotalLength = length;

            var stp = Stats;
            if (stp?.NbSteps == 0)
                stp = null;
            stp?.ChangeToStep(Stats.CurrentStepIndex, 100);

            long totalLus = 0;
            int lastPer = -1;
            int per = 0;

            do
            {
                CancelCheck();

                if (delay > 0)
                    System.Threading.Thread.Sleep(delay);

                if (length >= 0)
                {
                    if (bufferSize < length) lu = bufferSize;
                    else lu = (int)length;
                }
                else lu = bufferSize;

                if (lu > 0)
                    lu = source.Read(buffer, 0, lu);
                if (lu > 0)
                {
                    destination.Write(buffer, 0, lu);
                    totalLus += lu;
                    length -= lu;

                    // Notifier de l'avancement du transfert pour permettre une reprise
                    LogProcessItem logItem = _ProcessStack.Count > 0 ? _ProcessStack.Peek() : null;
                    // The percentage and text use the same formula as Copy, counting infoResumeAt
                    // toward the total.
                    if (logItem != null && infoResumeTotalLength > 0)
                    {
                        long totalWithLast = totalLus + infoResumeAt;
                        per = (int)((totalWithLast * 100) / infoResumeTotalLength);
                        if (per != lastPer && Stats != null)
                        {
                            lastPer = per;
                            if (stp != null)
                                stp.CurrentNbMade = per;
                        }
                        logItem.ChangeProgress("{0:F2} mio. - {1}%", totalWithLast / 1000000.0, per);
                    }
                    else
                        logItem.ChangeProgress("{0:F2} mio.", totalLus / 1000000.0);

                }
            } while (lu > 0);
        }
        #endregion

        /// <summary>
        /// Win32 codes compared with the low 16 bits of the exception's HRESULT.
        /// </summary>
        private const int ERROR_SHARING_VIOLATION = 0x20;
        private const int ERROR_LOCK_VIOLATION = 0x21;
        #region Enhanced OpenFile methodes
        /// <summary>
        /// Retries every 500 ms while the file fails with a sharing or lock violation; any other
        /// IOException is rethrown. A timeOut of -1 waits forever. Example: with timeOut 1200 the
        /// file is tried four times, with waits of 500, 500 and 200 ms in between, and then
        /// TimeoutException is thrown. Cancel is checked before each wait.
        /// </summary>
        public System.IO.Stream OpenFile(string filename, System.IO.FileMode fileMode, System.IO.FileAccess fileAccess, System.IO.FileShare fileShare = System.IO.FileShare.Read, int timeOut = -1)
        {
            bool stop = true; // Indique s'il faut boucler
            do
            {
                // On essaye d'ouvrir le fichier
                try
                {
                    return System.IO.File.Open(filename, fileMode, fileAccess, fileShare);
                }
                catch (System.IO.IOException e)
                {
                    // Si le fichier est déjà ouvert on réessaie au bout de x millisecondes,
                    // Sinon on relance l'exception
                    int errorCode = Marshal.GetHRForException(e) & 0xFFFF;
                    if (errorCode != ERROR_SHARING_VIOLATION && errorCode != ERROR_LOCK_VIOLATION)
                        throw;
                }

                // Détermination du temps d'attente pour l'essaie suivant
                int sleepTime = 500;

                // On check si on peut encore attendre
                CancelCheck();
                if (timeOut != -1)
                {
                    // The last wait is cut to whatever time remains. Once timeOut reaches 0, the
                    // next failure ends the loop.
                    if (timeOut > sleepTime)
                    {
                        timeOut -= sleepTime;
                    }
                    else
                    {
                        // S'il ne reste plus de temps d'attente, on s'arrête
                        if (timeOut == 0)
                        {
                            stop = false;
                        }
                        else
                        {
                            sleepTime = timeOut;
                            timeOut = 0;
                        }
                    }
                }


                // On attend le temps parametré
                System.Threading.Thread.Sleep(sleepTime);
            } while (stop);

            throw new TimeoutException();
        }
        /// <summary>
        /// Same retry rules as OpenFile, except that at timeOut 0 it stops at once. The waits are
        /// cancelled through CancellationToken, so Task.Delay throws when this instance is
        /// cancelled. File.Open itself still runs synchronously.
        /// </summary>
        public async System.Threading.Tasks.Task<System.IO.Stream> OpenFileAsync(string filename, System.IO.FileMode fileMode, System.IO.FileAccess fileAccess, System.IO.FileShare fileShare = System.IO.FileShare.Read, int timeOut = -1)
        {
            while (true)
            {
                // On essaye d'ouvrir le fichier
                try
                {
                    return System.IO.File.Open(filename, fileMode, fileAccess, fileShare);
                }
                catch (System.IO.IOException e)
                {
                    // Si le fichier est déjà ouvert on réessaie au bout de x millisecondes,
                    // Sinon on relance l'exception
                    int errorCode = Marshal.GetHRForException(e) & 0xFFFF;
                    if (errorCode != ERROR_SHARING_VIOLATION && errorCode != ERROR_LOCK_VIOLATION)
                        throw;
                }

                // Détermination du temps d'attente pour l'essaie suivant
                int sleepTime = 500;

                // On check si on peut encore attendre
                CancelCheck();
                if (timeOut != -1)
                {
                    if (timeOut > sleepTime)
                    {
                        timeOut -= sleepTime;
                    }
                    else
                    {
                        // S'il ne reste plus de temps d'attente, on s'arrête
                        if (timeOut == 0)
                        {
                            break;
                        }
                        else
                        {
                            sleepTime = timeOut;
                            timeOut = 0;
                        }
                    }
                }


                // On attend le temps parametré
                await System.Threading.Tasks.Task.Delay(sleepTime, this.CancellationToken).ConfigureAwait(false);
            }

            throw new TimeoutException();
        }
        #endregion
        #region méthodes optimisées pour la gestion de l'annulable
        /// <summary>
        /// Counts whole 1000 ms tries, so the wait rounds up. Example: TimeOut 2500 gives three
        /// tries, about 3 s, before returning false. A TimeOut of -1 never gives up. A true result
        /// leaves the caller holding the monitor.
        /// </summary>
        public bool CancelableEnterMonitor(object SyncObject, int TimeOut)
        {
            int total = 0;
            do
            {
                if (Monitor.TryEnter(SyncObject, _CancelableThreesold))
                    return true;
                CancelCheck();
                total += _CancelableThreesold;
            } while ((TimeOut == -1) || (total < TimeOut));
            return false;
        }
        /// <summary>
        /// Waits on the handle with no limit, checking for cancel every 1000 ms.
        /// </summary>
        public void CancelableWaitOne(System.Threading.WaitHandle MutexToWaitFrom)
        {
            while (!MutexToWaitFrom.WaitOne(_CancelableThreesold, false))
            {
                CancelCheck();
            }
        }
        /// <summary>
        /// Same rounding as the monitor variant. For example, TimeOut 1500 allows two tries, about
        /// 2 s.
        /// </summary>
        public bool CancelableWaitOne(System.Threading.WaitHandle MutexToWaitFrom, int TimeOut)
        {
            int total = 0;
            do
            {
                if (MutexToWaitFrom.WaitOne(_CancelableThreesold, false))
                    return true;
                CancelCheck();
                total += _CancelableThreesold;
            } while ((TimeOut == -1) || (total < TimeOut));
            return false;
        }
        /// <summary>
        /// Sleeps in 250 ms slices, or in one slice when less than 250, checking for cancel after
        /// each slice. The total rounds up: 600 sleeps 750 ms. Zero or negative values do not
        /// sleep.
        /// </summary>
        public void CancelableSleep(int TimeToSleep)
        {
            int total = 0;
            int interCel = 250;
            if (TimeToSleep < 250)
                interCel = TimeToSleep;
            while (total < TimeToSleep)
            {
                Thread.Sleep(interCel);
                CancelCheck();
                total += interCel;
            }
        }
        #endregion
        #endregion

        // permet de specialiser par la suite
        protected virtual void OnCancel()
        {
            // Cancels the token only if a source already exists. An override that skips the base
            // call leaves both the token and the Canceling event untouched.
            _CTS?.Cancel();
            if (Canceling != null)
            {
                try
                {
                    // The argument wraps a new parentless ProgressTraitment, which takes an ID and
                    // registers like any other. Exceptions from handlers are swallowed.
                    Canceling(new CancellingEventArgs(new ProgressTraitment(LString.From("Annulation"))));
                }
                catch { }
            }
        }
    }
}
