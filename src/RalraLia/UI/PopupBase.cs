using UnityEngine;

namespace RalraLia.UI
{
	public class PopupBase : MonoBehaviour
	{
		/// <summary>
		/// Called by PopupManager.Push once the popup shows.
		/// </summary>
		public virtual void Init(object[] initParams)
		{
		}

		public void Pop(bool hide)
		{
			if (hide)
				gameObject.SetActive(false);
		}
	}
}
