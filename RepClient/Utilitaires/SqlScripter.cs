using System;
using System.IO;

namespace RepClient.Utilitaires
{
    /// <summary>
    /// Execute un script SQL sans interruption sauf erreurs "SGBD"
    /// </summary>
    public abstract class SqlScripter
    {
        /// <summary>
        /// Progression de l'execution
        /// </summary>
        public delegate void SqlScripterProgressionEventHandler(SqlScripter Scripter, int Progression);

        /// <summary>
        /// Progression
        /// </summary>
        public event SqlScripterProgressionEventHandler Progress;

        /// <summary>
        /// Avancement du scripte 0-_Lignes
        /// </summary>
        protected int _Progress = 0;
        /// <summary>
        /// Nombre de ligne du script
        /// </summary>
        protected readonly int _Lines = 0;

        /// <summary>
        /// Compte les lignes du scripte
        /// </summary>
        /// <param name="Stream"></param>
        public SqlScripter(Stream Stream)
        {
            // Starts at zero so the count covers every line the reader returns, including a last
            // line with no trailing newline.
            _Lines = 0;
            StreamReader sr = new StreamReader(Stream);
            try
            {
                // The stream must be seekable, since it is rewound to the start once counting
                // ends.
                while (!sr.EndOfStream)
                {
                    sr.ReadLine();
                    _Lines++;
                }
                //reset the stream start from begining
                Stream.Seek(0, SeekOrigin.Begin);
                //0 line -> 1 line -> error of div by zero
                if (_Lines == 0)
                    _Lines++;
            }
            finally
            {
                
            }
        }

        /// <summary>
        /// Reports _Progress as it stands, from 0 up to _Lines; _Lines is never zero, so a listener
        /// can divide by it.
        /// </summary>
        protected void OnProgress()
        {
            if (Progress != null)
                Progress(this, _Progress);
        }

        public object Tag = null;
        /// <summary>
        /// Defaults to false, so an error stops the script unless a caller sets this.
        /// </summary>
        public bool IgnoreErrors = false;

        public virtual void Execute()
        {

        }

        public virtual void Close()
        {
        }

    }
}
