/*
 * Singleton base for components: Awake stores the component as the shared instance, and Instance
 * constructs a T when none is stored.
 */
using UnityEngine;

public abstract class AbsBehaviour<T>: MonoBehaviour where T : class ,new() {

	private static T _instance;

	protected AbsBehaviour(){}

	public static T Instance 
	{
		get
		{
			var ret = _instance;

			if( ret == null )
			{
				ret =  new T() as T;
				_instance  = ret;
			}

			return ret;
		}
	}

	void Awake()
	{
		_instance  = this as T;
	}
}
