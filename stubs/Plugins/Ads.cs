// Stands in for the phone ad plug-in (its manager and enums) and the cross-promotion banner
// plug-in. No ads here: each call prints what was asked.
using System;

public class AdmobAd {
	public enum BannerAdType { BANNER, TWO_HUNDRED_BY_TWENTY }
	public enum AdLayout { TOP_CENTER, BOTTOM_CENTER }
}

public class AdMob_Manager {
	static AdMob_Manager instance;

	public static AdMob_Manager Instance {
		get {
			if (instance == null) instance = new AdMob_Manager();
			return instance;
		}
	}

	public void showInterstitial(bool isTest) {
		Console.WriteLine("Ads: showInterstitial(" + isTest + ")");
	}

	public void loadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool isTest) {
		Console.WriteLine("Ads: loadBanner(" + type + ", " + layout + ", " + isTest + ")");
	}

	public void hideBanner(bool hide) {
		Console.WriteLine("Ads: hideBanner(" + hide + ")");
	}
}

public class IAS_Manager {
	static IAS_Manager instance;

	public static IAS_Manager Instance {
		get {
			if (instance == null) instance = new IAS_Manager();
			return instance;
		}
	}

	public void ResetMainBanners() {
		Console.WriteLine("Cross-promotion: ResetMainBanners()");
	}
}
