using UnityEngine;

namespace RalraLia
{
	/// <summary>
	/// Singleton of a behaviour placed in the scene by hand: the instance is the one that woke up.
	/// </summary>
	public class ManualSingletonMono<T> : MonoBehaviour where T : ManualSingletonMono<T>
	{
		static T sInstance;

		public static T instance
		{
			get { return sInstance; }
		}

		protected virtual void Awake()
		{
			sInstance = (T)this;
		}
	}
}
