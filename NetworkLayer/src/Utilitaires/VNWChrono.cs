using System;
using System.Diagnostics;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Mesure la durée d'un transfert : ElapsedTime court jusqu'à Stop.
    /// </summary>
    public class VNWChrono
    {
        private readonly Stopwatch _Watch = new Stopwatch();

        public void Start()
        {
            _Watch.Start();
        }

        public void Stop()
        {
            _Watch.Stop();
        }

        public TimeSpan ElapsedTime
        {
            get { return _Watch.Elapsed; }
        }
    }
}
