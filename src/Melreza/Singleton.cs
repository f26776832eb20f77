using UnityEngine;

namespace Melreza
{
	/// <summary>
	/// One instance of T, made on first use on its own GameObject named after T and kept across
	/// scene loads; Initialize runs once for each instance made. An instance that was destroyed is
	/// made anew.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
					instance.Initialize();
				}
				return instance;
			}
		}

		protected virtual void Initialize()
		{
		}
	}
}
