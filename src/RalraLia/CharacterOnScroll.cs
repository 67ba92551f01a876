/*
 * Holds one character's list index and raises events carrying that index; Init, OnSelect and
 * OnUnselect each raise their event only when it has handlers.
 */
using UnityEngine;

namespace RalraLia
{
	// Gắn lên từng character
	public class CharacterOnScroll : MonoBehaviour
	{
		int mIndex;

		public event System.Action<int> EventCharacterSelected;
		public event System.Action<int> EventCharacterUnselected;
		public event System.Action<int> EventInited;

		public void Init(int index)
		{
			mIndex = index;
			if (EventInited != null)
				EventInited(mIndex);
		}

		public void OnSelect()
		{
			if (EventCharacterSelected != null)
				EventCharacterSelected(mIndex);
		}

		public void OnUnselect()
		{
			if (EventCharacterUnselected != null)
				EventCharacterUnselected(mIndex);
		}
	}
}
