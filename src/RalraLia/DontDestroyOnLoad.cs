using UnityEngine;

namespace RalraLia
{
	public class DontDestroyOnLoad : MonoBehaviour {

		// Use this for initialization
		void Start()
		{
			// Runs in Start, not Awake. Unity applies this only to root objects.
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
