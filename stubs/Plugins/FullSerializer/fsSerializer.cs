// Stand-in for FullSerializer's fsSerializer: maps objects to and from the fsData tree by reflection, with FullSerializer's member rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FullSerializer
{
	public class fsSerializer
	{
		const string TypeKey = "$type";
		static readonly Dictionary<Type, List<Member>> members = new Dictionary<Type, List<Member>>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		class Member
		{
			public string Name;
			public Type Type;
			public Func<object, object> Get;
			public Action<object, object> Set;
		}

		public fsResult TrySerialize<T>(T instance, out fsData data) { return TrySerialize(typeof(T), instance, out data); }

		public fsResult TrySerialize(Type storageType, object instance, out fsData data)
		{
			try { data = Write(storageType, instance); return fsResult.Success; }
			catch (Exception e) { data = null; return fsResult.Fail(e.Message); }
		}

		public fsResult TryDeserialize<T>(fsData data, ref T instance)
		{
			object result = instance;
			fsResult r = TryDeserialize(data, typeof(T), ref result);
			if (r.Succeeded) instance = (T)result;
			return r;
		}

		public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
		{
			try { result = Read(data, storageType, result); return fsResult.Success; }
			catch (Exception e) { return fsResult.Fail(e.Message); }
		}

		fsData Write(Type declared, object value)
		{
			if (value == null) return fsData.Null;
			Type t = value.GetType();
			if (t.IsEnum) return new fsData(value.ToString());
			if (value is string || value is char) return new fsData(value.ToString());
			if (value is bool) return new fsData((bool)value);
			if (value is float) return new fsData(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
			if (value is double || value is decimal) return new fsData(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			if (t.IsPrimitive) return new fsData(value is ulong ? unchecked((long)(ulong)value) : Convert.ToInt64(value, CultureInfo.InvariantCulture));

			Type[] kv = DictionaryTypes(t);
			if (kv != null)
			{
				if (IsKeyText(kv[0]))
				{
					var dict = fsData.CreateDictionary();
					foreach (DictionaryEntry e in (IDictionary)value)
						dict.AsDictionary[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = Write(kv[1], e.Value);
					return dict;
				}
				var pairs = fsData.CreateList();
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					var pair = fsData.CreateDictionary();
					pair.AsDictionary["Key"] = Write(kv[0], e.Key);
					pair.AsDictionary["Value"] = Write(kv[1], e.Value);
					pairs.AsList.Add(pair);
				}
				return pairs;
			}
			Type element = ElementType(t);
			if (element != null)
			{
				var list = fsData.CreateList();
				foreach (object item in (IEnumerable)value) list.AsList.Add(Write(element, item));
				return list;
			}

			var callbacks = value as fsISerializationCallbacks;
			if (callbacks != null) callbacks.OnBeforeSerialize(declared);
			var data = fsData.CreateDictionary();
			if (t != declared && Nullable.GetUnderlyingType(declared) != t)
				data.AsDictionary[TypeKey] = new fsData(t.FullName);
			foreach (Member m in Members(t))
				data.AsDictionary[m.Name] = Write(m.Type, m.Get(value));
			if (callbacks != null) callbacks.OnAfterSerialize(declared, ref data);
			return data;
		}

		object Read(fsData data, Type t, object existing)
		{
			if (data == null || data.IsNull) return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t.IsEnum) return data.IsString ? Enum.Parse(t, data.AsString) : Enum.ToObject(t, data.AsInt64);
			if (t == typeof(string)) return data.IsString ? data.AsString : Convert.ToString(data.RawValue, CultureInfo.InvariantCulture);
			if (t == typeof(char)) return data.AsString[0];
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(data.RawValue, t, CultureInfo.InvariantCulture);
			if (t == typeof(object) && !data.IsDictionary && !data.IsList) return data.RawValue;

			Type[] kv = DictionaryTypes(t);
			if (kv != null)
			{
				var dict = (IDictionary)Activator.CreateInstance(t);
				if (data.IsDictionary)
					foreach (var p in data.AsDictionary) dict[ReadKey(p.Key, kv[0])] = Read(p.Value, kv[1], null);
				else
					foreach (fsData pair in data.AsList) dict[Read(pair.AsDictionary["Key"], kv[0], null)] = Read(pair.AsDictionary["Value"], kv[1], null);
				return dict;
			}
			Type element = ElementType(t);
			if (element != null)
			{
				var items = data.AsList.Select(d => Read(d, element, null)).ToList();
				if (t.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
					return array;
				}
				object collection = Activator.CreateInstance(t);
				MethodInfo add = typeof(ICollection<>).MakeGenericType(element).GetMethod("Add");
				foreach (object item in items) add.Invoke(collection, new[] { item });
				return collection;
			}

			fsData typeName;
			if (data.AsDictionary.TryGetValue(TypeKey, out typeName)) t = FindType(typeName.AsString);
			object instance = existing != null && existing.GetType() == t ? existing : Create(t);
			var callbacks = instance as fsISerializationCallbacks;
			if (callbacks != null) callbacks.OnBeforeDeserialize(t, ref data);
			foreach (Member m in Members(t))
			{
				fsData field;
				if (data.AsDictionary.TryGetValue(m.Name, out field))
					m.Set(instance, Read(field, m.Type, m.Get(instance)));
			}
			if (callbacks != null) callbacks.OnAfterDeserialize(t);
			return instance;
		}

		static bool IsKeyText(Type key) { return key == typeof(string) || key.IsEnum || key.IsPrimitive; }

		static object ReadKey(string key, Type t)
		{
			if (t.IsEnum) return Enum.Parse(t, key);
			return Convert.ChangeType(key, t, CultureInfo.InvariantCulture);
		}

		static Type[] DictionaryTypes(Type t)
		{
			if (!typeof(IDictionary).IsAssignableFrom(t)) return null;
			Type generic = t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
			return generic != null ? generic.GetGenericArguments() : new[] { typeof(object), typeof(object) };
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			Type generic = t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
			return generic != null ? generic.GetGenericArguments()[0] : null;
		}

		static object Create(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		static Type FindType(string name)
		{
			lock (types)
			{
				Type t;
				if (!types.TryGetValue(name, out t))
				{
					t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
					if (t == null) throw new Exception("Unable to find type " + name);
					types[name] = t;
				}
				return t;
			}
		}

		// Public fields and public get/set properties, plus non-public members marked [fsProperty] or [SerializeField];
		// [fsIgnore] and [NonSerialized] members are skipped. Engine value types (vectors, colours) keep their fields only.
		static List<Member> Members(Type type)
		{
			lock (members)
			{
				List<Member> list;
				if (members.TryGetValue(type, out list)) return list;
				list = new List<Member>();
				var attr = (fsObjectAttribute)Attribute.GetCustomAttribute(type, typeof(fsObjectAttribute));
				bool optIn = attr != null && attr.MemberSerialization == fsMemberSerialization.OptIn;
				bool engine = type.Assembly.GetName().Name == "UnityEngine";
				var names = new HashSet<string>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					foreach (FieldInfo f in t.GetFields(flags))
					{
						if (f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute), false) || !Include(f, f.FieldType, f.IsPublic, optIn)) continue;
						FieldInfo field = f;
						Add(list, names, f, f.FieldType, o => field.GetValue(o), (o, v) => field.SetValue(o, v));
					}
					if (engine) continue;
					foreach (PropertyInfo p in t.GetProperties(flags))
					{
						MethodInfo get = p.GetGetMethod(true), set = p.GetSetMethod(true);
						if (get == null || set == null || p.GetIndexParameters().Length > 0 || !Include(p, p.PropertyType, get.IsPublic && set.IsPublic, optIn)) continue;
						PropertyInfo prop = p;
						Add(list, names, p, p.PropertyType, o => prop.GetValue(o, null), (o, v) => prop.SetValue(o, v, null));
					}
				}
				members[type] = list;
				return list;
			}
		}

		static bool Include(MemberInfo m, Type type, bool isPublic, bool optIn)
		{
			if (m.IsDefined(typeof(fsIgnoreAttribute), true) || typeof(Delegate).IsAssignableFrom(type)) return false;
			bool marked = m.IsDefined(typeof(fsPropertyAttribute), true) || m.IsDefined(typeof(UnityEngine.SerializeField), true);
			return marked || (isPublic && !optIn);
		}

		static void Add(List<Member> list, HashSet<string> names, MemberInfo m, Type type, Func<object, object> get, Action<object, object> set)
		{
			var attr = (fsPropertyAttribute)Attribute.GetCustomAttribute(m, typeof(fsPropertyAttribute), true);
			string name = attr != null && !string.IsNullOrEmpty(attr.Name) ? attr.Name : m.Name;
			if (names.Add(name)) list.Add(new Member { Name = name, Type = type, Get = get, Set = set });
		}
	}
}
