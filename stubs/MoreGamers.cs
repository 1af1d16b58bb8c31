// Plain stand-in for the MoreGamers ad SDK and the game's interstitial ad manager: a requested
// banner arrives at once as a blank texture; an interstitial is only printed.
using UnityEngine;

public class MoreGamers
{
	public static event System.EventHandler<MG.Events.EventBannerArgs> OnBannerReceived;

	public void banner(MG.Enums.BannerSize size)
	{
		OnBannerReceived?.Invoke(this, new MG.Events.EventBannerArgs { Image = new Texture((int)size, 75), ClickURL = "market://details?id=game" });
	}
}

public class InterstetialManager : MonoBehaviour
{
	public void DisplayInterstitialMessage(string placement) { Debug.Log("Interstitial shown: " + placement); }
}

namespace MG.Events
{
	public class EventBannerArgs : System.EventArgs
	{
		public object Image;
		public string ClickURL;
	}
}

namespace MG.Enums
{
	public enum BannerSize { Standard = 450 }
}

namespace MG.Utils
{
	public class Singleton<T> where T : class, new()
	{
		public static readonly T Instance = new T();
	}
}
