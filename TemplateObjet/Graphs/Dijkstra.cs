using System;
using System.Collections.Generic;

namespace TemplateObjet.Graphs
{
	/// <summary>
	/// Plus court chemin entre deux noeuds d'un graphe orienté pondéré (algorithme de Dijkstra). Les noeuds sont numérotés
	/// de 0 à NbNodes-1 ; un poids de Int32.MaxValue signifie qu'il n'y a pas d'arc.
	/// </summary>
	public class Dijkstra
	{
		/// <summary>
		/// Poids de l'arc From -> To (Int32.MaxValue : pas d'arc)
		/// </summary>
		public delegate int InternodeTraversalCost(int From, int To);

		/// <summary>
		/// Noeuds atteignables directement depuis StartingNode
		/// </summary>
		public delegate IEnumerable<int> NearbyNodesHint(int StartingNode);

		private readonly int _NbNodes;
		private readonly InternodeTraversalCost _Cost;
		private readonly NearbyNodesHint _Nearby;
		private int _ComputedSource = -1;
		private long[] _Distances = null;
		private int[] _Previous = null;

		public Dijkstra(int NbNodes, InternodeTraversalCost Cost, NearbyNodesHint Nearby)
		{
			if (Cost == null)
				throw new ArgumentNullException("Cost");
			_NbNodes = NbNodes;
			_Cost = Cost;
			_Nearby = Nearby;
		}

		/// <summary>
		/// Indique si Destination est atteignable depuis Source
		/// </summary>
		public bool PathExists(int Source, int Destination)
		{
			Compute(Source);
			return _Distances[Destination] != long.MaxValue;
		}

		/// <summary>
		/// Noeuds du plus court chemin de Source à Destination, Source et Destination compris (null si aucun chemin)
		/// </summary>
		public int[] GetMinimumPath(int Source, int Destination)
		{
			Compute(Source);
			if (_Distances[Destination] == long.MaxValue)
				return null;
			List<int> Path = new List<int>();
			for (int Node = Destination; Node != -1; Node = _Previous[Node])
				Path.Add(Node);
			Path.Reverse();
			return Path.ToArray();
		}

		private void Compute(int Source)
		{
			if (Source < 0 || Source >= _NbNodes)
				throw new ArgumentOutOfRangeException("Source");
			if (_ComputedSource == Source)
				return;
			long[] Distances = new long[_NbNodes];
			int[] Previous = new int[_NbNodes];
			bool[] Done = new bool[_NbNodes];
			for (int i = 0; i < _NbNodes; i++)
			{
				Distances[i] = long.MaxValue;
				Previous[i] = -1;
			}
			Distances[Source] = 0;
			// File de priorité : (distance, noeud)
			SortedSet<KeyValuePair<long, int>> Queue = new SortedSet<KeyValuePair<long, int>>(Comparer<KeyValuePair<long, int>>.Create(
				delegate(KeyValuePair<long, int> a, KeyValuePair<long, int> b)
				{
					int c = a.Key.CompareTo(b.Key);
					return c != 0 ? c : a.Value.CompareTo(b.Value);
				}));
			Queue.Add(new KeyValuePair<long, int>(0, Source));
			while (Queue.Count > 0)
			{
				KeyValuePair<long, int> Min = Queue.Min;
				Queue.Remove(Min);
				int Node = Min.Value;
				if (Done[Node])
					continue;
				Done[Node] = true;
				IEnumerable<int> Voisins = _Nearby != null ? _Nearby(Node) : AllNodes();
				foreach (int Voisin in Voisins)
				{
					if (Voisin < 0 || Voisin >= _NbNodes || Done[Voisin])
						continue;
					int Poids = _Cost(Node, Voisin);
					if (Poids == int.MaxValue)
						continue;
					long Distance = Distances[Node] + Poids;
					if (Distance < Distances[Voisin])
					{
						if (Distances[Voisin] != long.MaxValue)
							Queue.Remove(new KeyValuePair<long, int>(Distances[Voisin], Voisin));
						Distances[Voisin] = Distance;
						Previous[Voisin] = Node;
						Queue.Add(new KeyValuePair<long, int>(Distance, Voisin));
					}
				}
			}
			_Distances = Distances;
			_Previous = Previous;
			_ComputedSource = Source;
		}

		private IEnumerable<int> AllNodes()
		{
			for (int i = 0; i < _NbNodes; i++)
				yield return i;
		}
	}
}
