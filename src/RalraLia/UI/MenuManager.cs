using System.Collections.Generic;
using UnityEngine;

namespace RalraLia.UI
{
	/// <summary>
	/// Shows one of the scene's menus at a time.
	/// </summary>
	public class MenuManager : ManualSingletonMono<MenuManager>
	{
		public List<GameObject> Menus = new List<GameObject>();

		public void ShowMenu(string name)
		{
			foreach (GameObject menu in Menus)
			{
				if (menu.name != name)
					menu.SetActive(false);
			}
			Menus.Find(menu => menu.name == name).SetActive(true);
		}
	}
}
