using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace TemplateObjet
{
	/// <summary>
	/// Marque un champ qui ne doit pas être recopié par le clonage automatique (<see cref="AutoObject.StaticClone(object)"/>)
	/// ni pris en compte par la comparaison automatique : le clone garde la valeur donnée par son constructeur.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class NonClone : Attribute
	{
	}

	/// <summary>
	/// Objet clonable et comparable en profondeur. Le Hashtable "Analyse" contient les objets déjà rencontrés
	/// (graphe d'objets avec références multiples ou cycliques).
	/// </summary>
	public interface IAutoObject : ICloneable, IComparable
	{
		object Clone(Hashtable Analyse);
		int CompareTo(Hashtable Analyse, object obj);
	}

	/// <summary>
	/// Clonage et comparaison en profondeur par réflexion, champ par champ (champs privés des classes de base compris),
	/// en ignorant les champs marqués <see cref="NonClone"/>. Sert aussi de classe de base aux objets qui n'ont pas à
	/// écrire leur propre clonage.
	/// </summary>
	[Serializable]
	public class AutoObject : IAutoObject
	{
		#region Instance
		public virtual object Clone()
		{
			return StaticClone(this);
		}

		public virtual object Clone(Hashtable Analyse)
		{
			return StaticClone(Analyse, this);
		}

		public virtual int CompareTo(object obj)
		{
			return StaticCompareTo(this, obj);
		}

		public virtual int CompareTo(Hashtable Analyse, object obj)
		{
			return StaticCompareTo(Analyse, this, obj);
		}
		#endregion

		#region Clonage
		/// <summary>
		/// Retourne une copie en profondeur de Source
		/// </summary>
		public static object StaticClone(object Source)
		{
			return StaticClone(new Hashtable(), Source);
		}

		/// <summary>
		/// Retourne une copie en profondeur de Source. Analyse associe chaque objet déjà copié à sa copie. Les objets
		/// <see cref="IAutoObject"/> rencontrés dans les champs sont copiés par leur propre méthode Clone(Hashtable) ;
		/// Source elle-même est toujours copiée champ par champ (ce qui permet de l'appeler depuis Clone(Hashtable)).
		/// </summary>
		public static object StaticClone(Hashtable Analyse, object Source)
		{
			if (Source == null)
				return null;
			Type T = Source.GetType();
			if (IsImmutable(T))
				return Source;
			if (!T.IsValueType && Analyse.ContainsKey(Source))
				return Analyse[Source];

			if (T.IsArray)
			{
				Array SourceArray = (Array)Source;
				int[] Lengths = new int[SourceArray.Rank];
				for (int r = 0; r < SourceArray.Rank; r++)
					Lengths[r] = SourceArray.GetLength(r);
				Array CloneArray = Array.CreateInstance(T.GetElementType(), Lengths);
				Analyse[Source] = CloneArray;
				int[] Index = new int[SourceArray.Rank];
				for (int i = 0; i < SourceArray.Length; i++)
				{
					int Reste = i;
					for (int r = SourceArray.Rank - 1; r >= 0; r--)
					{
						Index[r] = Reste % Lengths[r] + SourceArray.GetLowerBound(r);
						Reste /= Lengths[r];
					}
					CloneArray.SetValue(CloneValue(Analyse, SourceArray.GetValue(Index)), Index);
				}
				return CloneArray;
			}

			if (Source is IDictionary && !T.IsValueType)
				return CloneDictionary(Analyse, (IDictionary)Source, T);

			object Clone = CreateInstance(T);
			if (!T.IsValueType)
				Analyse[Source] = Clone;
			CopyFields(Analyse, Source, Clone, T, false);
			return Clone;
		}

		private static object CloneValue(Hashtable Analyse, object Value)
		{
			if (Value == null)
				return null;
			Type T = Value.GetType();
			if (IsImmutable(T))
				return Value;
			if (!T.IsValueType && Analyse.ContainsKey(Value))
				return Analyse[Value];
			if (Value is IAutoObject)
				return ((IAutoObject)Value).Clone(Analyse);
			return StaticClone(Analyse, Value);
		}

		private static object CloneDictionary(Hashtable Analyse, IDictionary Source, Type T)
		{
			IDictionary Clone = null;
			// Le comparateur d'un Dictionary<K,V> est conservé
			PropertyInfo ComparerProperty = T.GetProperty("Comparer", BindingFlags.Public | BindingFlags.Instance);
			if (ComparerProperty != null)
			{
				ConstructorInfo Ctor = T.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { ComparerProperty.PropertyType }, null);
				if (Ctor != null)
					Clone = (IDictionary)Ctor.Invoke(new object[] { ComparerProperty.GetValue(Source, null) });
			}
			if (Clone == null)
				Clone = (IDictionary)CreateInstance(T);
			Analyse[Source] = Clone;
			// Champs propres aux classes dérivées (hors framework)
			CopyFields(Analyse, Source, Clone, T, true);
			Clone.Clear();
			foreach (DictionaryEntry Entry in Source)
				Clone.Add(CloneValue(Analyse, Entry.Key), CloneValue(Analyse, Entry.Value));
			return Clone;
		}

		private static void CopyFields(Hashtable Analyse, object Source, object Clone, Type T, bool OnlyUserTypes)
		{
			for (Type Current = T; Current != null && Current != typeof(object); Current = Current.BaseType)
			{
				if (OnlyUserTypes && Current.Assembly == typeof(object).Assembly)
					break;
				foreach (FieldInfo Field in Current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Field.IsDefined(typeof(NonClone), true))
						continue;
					Field.SetValue(Clone, CloneValue(Analyse, Field.GetValue(Source)));
				}
			}
		}

		private static object CreateInstance(Type T)
		{
			if (!T.IsValueType)
			{
				ConstructorInfo Ctor = T.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (Ctor != null)
					return Ctor.Invoke(null);
			}
			return FormatterServices.GetUninitializedObject(T);
		}

		/// <summary>
		/// Valeurs partagées entre l'original et le clone (non modifiables, ou qui ne se copient pas)
		/// </summary>
		private static bool IsImmutable(Type T)
		{
			return T.IsPrimitive || T.IsEnum || T == typeof(string) || T == typeof(decimal) || T == typeof(DateTime)
				|| T == typeof(TimeSpan) || T == typeof(Guid) || T == typeof(DateTimeOffset) || T.IsPointer
				|| T == typeof(IntPtr) || T == typeof(UIntPtr) || typeof(Delegate).IsAssignableFrom(T)
				|| typeof(MemberInfo).IsAssignableFrom(T) || T == typeof(System.Reflection.Pointer)
				|| typeof(System.Globalization.CultureInfo).IsAssignableFrom(T);
		}
		#endregion

		#region Comparaison
		/// <summary>
		/// Compare en profondeur A et B (0 si égaux)
		/// </summary>
		public static int StaticCompareTo(object A, object B)
		{
			return StaticCompareTo(new Hashtable(), A, B);
		}

		/// <summary>
		/// Compare en profondeur A et B (0 si égaux). Analyse contient les objets déjà comparés. Les objets
		/// <see cref="IAutoObject"/> des champs sont comparés par leur propre CompareTo(Hashtable, object) ; A elle-même est
		/// toujours comparée champ par champ.
		/// </summary>
		public static int StaticCompareTo(Hashtable Analyse, object A, object B)
		{
			if (A == null && B == null) return 0;
			if (A == null) return -1;
			if (B == null) return 1;
			Type T = A.GetType();
			if (T != B.GetType())
				return T.ToString().CompareTo(B.GetType().ToString());
			if (IsImmutable(T))
				return CompareImmutable(A, B);
			if (!T.IsValueType)
			{
				if (object.ReferenceEquals(A, B) || Analyse.ContainsKey(A))
					return 0;
				Analyse[A] = 0;
			}

			if (A is IDictionary)
			{
				IDictionary DA = (IDictionary)A;
				IDictionary DB = (IDictionary)B;
				if (DA.Count != DB.Count)
					return DA.Count.CompareTo(DB.Count);
				foreach (DictionaryEntry Entry in DA)
				{
					if (!DB.Contains(Entry.Key))
						return 1;
					int x = CompareValue(Analyse, Entry.Value, DB[Entry.Key]);
					if (x != 0)
						return x;
				}
				return 0;
			}

			if (A is ICollection)
			{
				ICollection CA = (ICollection)A;
				ICollection CB = (ICollection)B;
				if (CA.Count != CB.Count)
					return CA.Count.CompareTo(CB.Count);
				IEnumerator EB = CB.GetEnumerator();
				foreach (object ItemA in CA)
				{
					EB.MoveNext();
					int x = CompareValue(Analyse, ItemA, EB.Current);
					if (x != 0)
						return x;
				}
				if (T.IsArray || T.Assembly == typeof(object).Assembly)
					return 0;
			}

			for (Type Current = T; Current != null && Current != typeof(object); Current = Current.BaseType)
			{
				// Les collections du framework ont été comparées élément par élément
				if (A is ICollection && Current.Assembly == typeof(object).Assembly)
					break;
				foreach (FieldInfo Field in Current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Field.IsDefined(typeof(NonClone), true))
						continue;
					int x = CompareValue(Analyse, Field.GetValue(A), Field.GetValue(B));
					if (x != 0)
						return x;
				}
			}
			return 0;
		}

		private static int CompareValue(Hashtable Analyse, object A, object B)
		{
			if (A == null && B == null) return 0;
			if (A == null) return -1;
			if (B == null) return 1;
			if (A is IAutoObject && !Analyse.ContainsKey(A))
				return ((IAutoObject)A).CompareTo(Analyse, B);
			return StaticCompareTo(Analyse, A, B);
		}

		private static int CompareImmutable(object A, object B)
		{
			if (A is IComparable)
				return ((IComparable)A).CompareTo(B);
			return object.Equals(A, B) ? 0 : A.GetHashCode().CompareTo(B.GetHashCode());
		}
		#endregion
	}

	/// <summary>
	/// Liste clonable en profondeur
	/// </summary>
	[Serializable]
	public class ListeClone<T> : List<T>, ICloneable
	{
		public virtual object Clone()
		{
			return AutoObject.StaticClone(this);
		}
	}

	/// <summary>
	/// Hashtable clonable en profondeur
	/// </summary>
	[Serializable]
	public class HashTableClone : Hashtable
	{
		public override object Clone()
		{
			return AutoObject.StaticClone(this);
		}
	}
}
