using UnityEngine;

namespace RalraLia
{
	/// <summary>
	/// The game's door to the ad network, which DUAdsManager drives.
	/// </summary>
	public class AdsManager : SingletonMono<AdsManager>
	{
		public enum AdsVideoEndError
		{
			None,
			UserCancel
		}

		protected override void Awake()
		{
			base.Awake();
			DUAdsManager.instance.Init();
		}

		public void ShowVideo(System.Action<AdsVideoEndError> callback)
		{
			DUAdsManager.instance.PlayRewardVideo(callback);
		}

		public void OnAdsAvalable(bool available)
		{
			Debug.Log("Ads available: " + available);
		}
	}
}
