/*
 * Memoizes one value per key in a concurrent dictionary, building missing values with a factory
 * the caller supplies.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace EmbeddedHttpServer.Utils
{
	public class TemporaryBasedCache<TypeKey, TypeValue>
	{
		int _MaxNbElements = 100;
		readonly ConcurrentDictionary<TypeKey, TypeValue> _Cache = new ConcurrentDictionary<TypeKey, TypeValue>();
		public TemporaryBasedCache(int maxElements = 100)
		{
		}

		public delegate TypeValue CreateValueHandler(TypeKey key);

		public TypeValue Fetch(TypeKey key, CreateValueHandler createHandler = null)
		{
			TypeValue value;
			if(_Cache.TryGetValue(key, out value))
				return value;
			value = createHandler(key);
			// When two threads miss at once, both build a value and the first stored one is kept,
			// but each caller returns its own.
			_Cache.TryAdd(key, value);
			return value;
		}
	}
}
