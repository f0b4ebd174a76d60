using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public static class ClassCloneCreator
{
	// A deep copy of a plain object graph: fields are copied, nested objects, arrays and lists cloned.
	public static object Clone(object source)
	{
		return Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
	}

	static object Copy(object source, Dictionary<object, object> copies)
	{
		if (source == null)
		{
			return null;
		}
		Type type = source.GetType();
		if (type.IsPrimitive || type.IsEnum || source is string || source is Delegate || source is UnityEngine.Object)
		{
			return source;
		}
		object done;
		if (!type.IsValueType && copies.TryGetValue(source, out done))
		{
			return done;
		}
		if (source is Array array)
		{
			Array arrayCopy = (Array)array.Clone();
			copies[source] = arrayCopy;
			for (int i = 0; i < arrayCopy.Length; i++)
			{
				int[] index = new int[array.Rank];
				int rest = i;
				for (int d = array.Rank - 1; d >= 0; d--)
				{
					index[d] = array.GetLowerBound(d) + rest % array.GetLength(d);
					rest /= array.GetLength(d);
				}
				arrayCopy.SetValue(Copy(array.GetValue(index), copies), index);
			}
			return arrayCopy;
		}
		object copy = type.IsValueType ? source : Activator.CreateInstance(type, true);
		if (!type.IsValueType)
		{
			copies[source] = copy;
		}
		if (source is IList list && type.IsGenericType)
		{
			IList listCopy = (IList)copy;
			foreach (object item in list)
			{
				listCopy.Add(Copy(item, copies));
			}
			return listCopy;
		}
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				f.SetValue(copy, Copy(f.GetValue(source), copies));
			}
		}
		return copy;
	}
}
