namespace Plugin {
	/// <summary>
	/// Same order as GoogleMobileAds.Api.AdPosition, which AdvertisingAdMobile casts it to.
	/// </summary>
	public enum BannerPosition {
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

}
