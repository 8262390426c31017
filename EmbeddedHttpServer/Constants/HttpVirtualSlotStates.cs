/*
 * Lifecycle states of a request slot; Stop waits until every slot returns to free.
 */
namespace EmbeddedHttpServer.Constants
{
	public enum HttpVirtualSlotStates
	{
		free,
		waiting,
		reading,
		queueing,
		executing,
		writing
	}
}
