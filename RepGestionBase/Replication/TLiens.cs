/*
 * A CollectionClass of uint values that adds only an empty constructor.
 */
using DalvaFen;
using LoadResources;

namespace RepGestionBase.Replication
{
	public class TLiens : CollectionClass<uint>
	{
		public TLiens()
		{
		}
	}
}
