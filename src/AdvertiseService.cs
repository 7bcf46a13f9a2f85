using UnityEngine;
using UnityEngine.Advertisements;
using SmartLocalization.Editor;

/// <summary>
/// Pays ad rewards. Each static flag marks a reward waiting for the next finished video.
/// </summary>
public class AdvertiseService : MonoBehaviour {

	public InventoryController inventory;
	public LocalInArenaTimer timer;
	public Lobby lobby;
	public MainCanvas canvas;

	public static bool OpenBag;
	public static bool FiveRes;
	public static bool DobleExp;

	public void onRewardedVideoClosed()
	{
	}

	public void onRewardedVideoFailedToLoad()
	{
	}

	/// <summary>
	/// Each flag is cleared after it pays, so a later finished video cannot pay it twice.
	/// </summary>
	public void onRewardedVideoFinished(int amount, string name)
	{
		if (OpenBag) 
		{
			inventory.AddSlots ();
			OpenBag = false;
		}

		if (FiveRes) {
			// The same reward goes to the lobby in the "Lobby" scene and to the canvas everywhere
			// else.
			if (Application.loadedLevelName == "Lobby")
				lobby.OnEndRewarded ();
			else
				canvas.Reward ();
			FiveRes = false;
		}

		if (DobleExp) {
			timer.OnFinishRew ();
			DobleExp = false;
		}
	}

	public void onRewardedVideoLoaded()
	{
	}

	public void onRewardedVideoShown()
	{
	}

	static AdvertiseService instance;

	void Start () {
		instance = this;
	}

	/// <summary>
	/// Shows a rewarded video; only a finished one reaches onRewardedVideoFinished on the registered
	/// service; a skipped or failed one, or none ready, clears the waiting flags, so it pays nothing
	/// now or later.
	/// </summary>
	public static void Show()
	{
		if (Advertisement.IsReady ("rewardedVideo"))
			Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = OnShowResult });
		else
			OpenBag = FiveRes = DobleExp = false;
	}

	static void OnShowResult(ShowResult result)
	{
		if (result != ShowResult.Finished)
			OpenBag = FiveRes = DobleExp = false;
		else if (instance != null)
			instance.onRewardedVideoFinished (1, "rewardedVideo");
	}
}
