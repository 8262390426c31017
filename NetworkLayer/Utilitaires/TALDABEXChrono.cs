namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// This class is usefoul for benchmarking services
    /// </summary>
    public class TALDABEXChrono
    {
        private System.DateTime _Start = System.DateTime.Now;
        private System.DateTime _Stop = System.DateTime.Now;

        /// <summary>
        /// Get the elapsed time available only when the chrono is stopped
        /// </summary>
        public System.TimeSpan ElapsedTime { get { return _Stop - _Start; } }

        /// <summary>
        /// Start the chrono
        /// </summary>
        public void Start() {
            _Start = System.DateTime.Now;
        }

        /// <summary>
        /// Stop the chrono
        /// </summary>
        public void Stop() { _Stop = System.DateTime.Now; }

        /// <summary>
        /// Stop the chrono and get the Elapsed Time
        /// </summary>
        /// <returns>Elaped Time</returns>
        public System.TimeSpan StopAndLook() { 
            _Stop = System.DateTime.Now;
            return _Stop - _Start;
        }
    }

}
