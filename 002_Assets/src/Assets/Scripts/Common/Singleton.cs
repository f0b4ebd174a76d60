// One instance per T, created on first use and reached as Singleton<T>.singleton or .Instance.
// Common.Singleton and Client.Common.Singleton (what "Common.Singleton" means inside Client.*) share its store.
public class Singleton<T> where T : class, new()
{
	static T instance;

	public static T singleton
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}

	public static T Instance
	{
		get { return singleton; }
	}
}

namespace Common
{
	public class Singleton<T> : global::Singleton<T> where T : class, new()
	{
	}
}

namespace Client.Common
{
	public class Singleton<T> : global::Singleton<T> where T : class, new()
	{
	}
}
