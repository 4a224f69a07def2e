/*
 * Runs an external executable with its standard output, error and input redirected and no window.
 * Run starts the process and two reader threads. The threads raise StdOutReceived and
 * StdErrReceived for each line, or for each binary chunk, and can marshal the calls through
 * PostEventSynchronizeObject. WaitForExit polls until the process has exited and the _readers
 * counter has dropped to zero. While it waits, it kills the process when the inherited
 * ProgressTraitment cancel flag is set. Execute wraps Run and WaitForExit inside a Doing step, and
 * WriteLine and WriteBytes feed the child's input.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.ComponentModel;

using LoadResources;

namespace TemplateObjet
{
    public class ProcessCaller : ProgressTraitment
    {
        public readonly string FileName;
        public readonly string Arguments;
        public readonly string WorkingDirectory;
        private Process _process;

        /// <summary>
        /// When set, events go through its Invoke and run on the thread it represents. When null,
        /// handlers run directly on the reader thread.
        /// </summary>
        public ISynchronizeInvoke PostEventSynchronizeObject = null;

        /// <summary>
        /// Blocks a second Run while a process is active. It is cleared by WaitForExit, on cancel,
        /// or when Start reports no process.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Reader threads still running; each one counts itself off when its stream ends.
        /// </summary>
        private int _readers;
        /// <summary>
        /// Null keeps the standard output encoding that Process chooses. Standard error defaults to
        /// Encoding.Default instead.
        /// </summary>
        public Encoding OutputEncoding = null;
        public Encoding OutputErrorEncoding = Encoding.Default;
        /// <summary>
        /// When non-null, standard output is read as raw bytes into this buffer instead of as
        /// lines. StdOutReceived then gets null text, and BinaryReadBufferLen holds the byte count.
        /// The handler must consume the bytes before returning, because the next Read overwrites
        /// the buffer.
        /// </summary>
        public byte[] BinaryReadBuffer;
        public int BinaryReadBufferLen;

        /// <summary>
        /// Returns 0 before any Run. Otherwise it reads Process.ExitCode, which is only meaningful
        /// once the process has exited.
        /// </summary>
        public int ExitCode
        {
            get
            {
                if (_process != null)
                    return _process.ExitCode;
                else
                    return 0;
            }
        }

        public delegate void DataReceivedEventHandler (ProcessCaller Caller, string Text);
        public event DataReceivedEventHandler  StdOutReceived;
        public event DataReceivedEventHandler StdErrReceived;
        public delegate void ExceptionOnReceiveReceivedEventHandler(ProcessCaller Caller, Exception ex);
        public event ExceptionOnReceiveReceivedEventHandler ExceptionOnReceived;

        public class AlreadyInRunException : Exception
        {
            public AlreadyInRunException()
                : base("Traitement déjà en cours !")
            { }
        }

        public ProcessCaller(string ApplicationFileName, string Args, string WorkingDir, logger.ULog log = null)
            : base(LString.From("Lanceur d'applications externes"), null, log)
        {
            this.FileName = ApplicationFileName;
            this.Arguments = Args;
            this.WorkingDirectory = WorkingDir;
        }

        /// <summary>
        /// Méthode raccourcie pour exécuter une appli externe avec des arguments.
        /// Méthode bloquante. Effectue un Doing ... EndDoing
        /// </summary>
        public void Execute(ProgressTraitment Traitment, params object[] Donnees)
        {
            if (Traitment == null)
            {
                Execute(Donnees);
                return;
            }

            // Making the caller the Parent means that cancelling it reaches this instance through
            // ForEachChildDo.
            Parent = Traitment;
            Execute(Donnees);
        }
        public void Execute(params object[] Donnees)
        {
            // The Doing token is disposed even if Run or WaitForExit throws, so the step is always
            // popped.
            using (Doing(FileName))
            {
                Run();
                WaitForExit();
            }
        }

        public virtual void Run()
        {
            if (_running)
                throw new AlreadyInRunException();
            _running = true;

            _process = new Process();

            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardOutput = true;
            _process.StartInfo.RedirectStandardError = true;
            _process.StartInfo.RedirectStandardInput = true;
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = FileName;
            _process.StartInfo.Arguments = Arguments;
            _process.StartInfo.WorkingDirectory = WorkingDirectory;
            
            if (OutputEncoding != null)
                _process.StartInfo.StandardOutputEncoding = OutputEncoding;
            if (OutputErrorEncoding != null)
                _process.StartInfo.StandardErrorEncoding = OutputErrorEncoding;

            if (_process.Start())
            {
                // Set to 2 before either thread starts, so WaitForExit can never see zero readers
                // between process start and reader start.
                Interlocked.Exchange(ref _readers, 2);
                Thread thread = new Thread(ReadStdOut);
                thread.Start();

                Thread thread2 = new Thread(ReadStdErr);
                thread2.Start();
            }
            else
                _running = false;
        }
        /// <summary>
        /// Polls every 500 ms until the process has exited and both readers have finished, so
        /// lines still buffered are delivered first.
        /// </summary>
        public virtual void WaitForExit()
        {
            if (_process == null)
                return;
            // Both conditions must hold before leaving. This means output still queued in the
            // pipes after the exit is delivered before WaitForExit returns.
            while (!_process.HasExited || Interlocked.CompareExchange(ref _readers, 0, 0) > 0)
            {
                Thread.Sleep(500);

                // On cancel the process is killed and _running is cleared. CancelCheck then throws
                // CancelException, which ends the wait.
                if (_CancelFlag != CancelExecutionFlag.NoAbort)
                {
                    _process.Kill();
                    _running = false;
                    CancelCheck();
                }
            }
            _running = false;
        }

        protected virtual void ReadStdOut()
        {
            try
            {
                if (BinaryReadBuffer != null)
                {
                    int c = 0;
                    do
                    {
                        // Read returns 0 at end of stream, which ends the loop.
                        c = _process.StandardOutput.BaseStream.Read(BinaryReadBuffer, 0, BinaryReadBuffer.Length);
                        BinaryReadBufferLen = c;
                        if ((c > 0) && (StdOutReceived != null))
                        {
                            if (PostEventSynchronizeObject == null)
                                StdOutReceived(this, null);
                            else
                                PostEventSynchronizeObject.Invoke(StdOutReceived, new object[2] { this, null });
                        }
                    } while (c > 0);
                    // The finally block still runs here, so the binary path also decrements
                    // _readers.
                    return;
                }

                string data;
                // ReadLine returns null once the child closes its output.
                while ((data = _process.StandardOutput.ReadLine()) != null)
                {
                    if (StdOutReceived != null)
                    {
                        if (PostEventSynchronizeObject == null)
                            StdOutReceived(this, data);
                        else
                            PostEventSynchronizeObject.Invoke(StdOutReceived, new object[2] { this, data });
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors from the stream or from a handler end this reader and are reported here.
                // ReadStdErr swallows its own errors silently.
                if (ExceptionOnReceived != null)
                    ExceptionOnReceived(this, ex);
            }
            finally
            {
                Interlocked.Decrement(ref _readers);
            }
        }
        protected virtual void ReadStdErr()
        {
            try
            {
                string data;
                while ((data = _process.StandardError.ReadLine()) != null)
                {
                    if (StdErrReceived != null)
                    {
                        if (PostEventSynchronizeObject == null)
                            StdErrReceived(this, data);
                        else
                            PostEventSynchronizeObject.Invoke(StdErrReceived, new object[2] { this, data });
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Interlocked.Decrement(ref _readers);
            }
        }

        /// <summary>
        /// Does nothing before Run. Flush pushes the line to the child immediately instead of
        /// leaving it buffered.
        /// </summary>
        public void WriteLine(string Txt)
        {
            if (_process == null)
                return;
            _process.StandardInput.WriteLine(Txt);
            _process.StandardInput.Flush();
        }
        public void WriteBytes(byte[] Buffer, int Pos, int Length)
        {
            if (_process == null)
                return;
            _process.StandardInput.BaseStream.Write(Buffer, Pos, Length);
            _process.StandardInput.BaseStream.Flush();
        }
        /// <summary>
        /// Needs Run to have been called first, because it uses _process without a null check.
        /// </summary>
        public System.IO.Stream GetWriteStream()
        {
            return _process.StandardInput.BaseStream;
        }
    }
}
