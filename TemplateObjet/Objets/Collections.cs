using System;
using System.Collections;
using System.Collections.Generic;

namespace TemplateObjet
{
	/// <summary>
	/// Dictionnaire générique
	/// </summary>
	[Serializable]
	public class DictionaryBis<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}

	/// <summary>
	/// Liste d'éléments indexés par une clé calculée sur chaque élément (<see cref="GetKey"/>) : une clé ne correspond
	/// qu'à un seul élément. L'énumération suit l'ordre d'ajout.
	/// </summary>
	public abstract class HashedList<T> : IEnumerable<T>
	{
		protected readonly List<T> _Items = new List<T>();
		protected readonly Dictionary<object, T> _Keys = new Dictionary<object, T>();

		/// <summary>
		/// Clé d'un élément
		/// </summary>
		protected abstract object GetKey(T item);

		/// <summary>
		/// Ajoute un élément (ArgumentException si un élément de même clé existe déjà)
		/// </summary>
		public void Add(T item)
		{
			_Keys.Add(GetKey(item), item);
			_Items.Add(item);
		}

		/// <summary>
		/// Un élément de même clé est dans la liste
		/// </summary>
		public bool Contains(T item)
		{
			return _Keys.ContainsKey(GetKey(item));
		}

		public bool ContainsKey(object Key)
		{
			return _Keys.ContainsKey(Key);
		}

		/// <summary>
		/// L'élément de clé Key
		/// </summary>
		public T this[object Key]
		{
			get { return _Keys[Key]; }
		}

		public int Count
		{
			get { return _Items.Count; }
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _Items.GetEnumerator();
		}
	}

	/// <summary>
	/// Liste indexée par clé dont l'ordre peut être trié
	/// </summary>
	public abstract class OrderedHashedList<T> : HashedList<T>
	{
		public void Sort(Comparison<T> Comparison)
		{
			_Items.Sort(Comparison);
		}
	}

	/// <summary>
	/// Arguments d'évènement portant une donnée typée
	/// </summary>
	public class TemplateEventArgs<T> : EventArgs
	{
		private T _Data;

		public TemplateEventArgs(T Data)
		{
			_Data = Data;
		}

		/// <summary>
		/// La donnée (modifiable par les abonnés pour la retourner à l'émetteur)
		/// </summary>
		public T Data
		{
			get { return _Data; }
			set { _Data = value; }
		}
	}

	/// <summary>
	/// Délégué à paramètres variables typés
	/// </summary>
	public delegate void TemplateDelegateP<T>(params T[] p);
}
