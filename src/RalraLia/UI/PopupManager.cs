using System.Collections.Generic;

namespace RalraLia.UI
{
	/// <summary>
	/// Shows the scene's popups over the menus.
	/// </summary>
	public class PopupManager : ManualSingletonMono<PopupManager>
	{
		public List<PopupBase> Popups = new List<PopupBase>();

		/// <summary>
		/// Shows the popup of that name, then hands it initParams through Init.
		/// </summary>
		public void Push(string name, params object[] initParams)
		{
			PopupBase popup = Popups.Find(x => x.name == name);
			popup.gameObject.SetActive(true);
			popup.Init(initParams);
		}
	}
}
