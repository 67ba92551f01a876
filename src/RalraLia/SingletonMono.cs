using UnityEngine;

namespace RalraLia
{
	/// <summary>
	/// Singleton of a behaviour: the one in the scene, or else one made on a new object on first use.
	/// </summary>
	public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
	{
		static T sInstance;

		public static T instance
		{
			get
			{
				if (sInstance == null)
					sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				return sInstance;
			}
		}

		protected virtual void Awake()
		{
			sInstance = (T)this;
		}
	}
}
