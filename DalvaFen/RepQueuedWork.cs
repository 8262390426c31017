/*
 * Abstract XML-serializable queued job: it supplies a title and runs with progress reporting under
 * a parent daemon.
 */
using TemplateObjet;
using NetworkLayer.Comm;

namespace DalvaFen
{
    public abstract class RepQueuedWork : SerializableXml<RepQueuedWork>
    {
        public abstract string GetWorkTitle();
        public abstract void Run(ProgressTraitment WorkingTraitment, TALDABEXDaemon ParentDaemon);
    }
}
