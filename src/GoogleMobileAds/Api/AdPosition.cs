namespace GoogleMobileAds.Api
{
	/// <summary>
    /// Represents the position of a banner view on the screen.
    /// </summary>
  public enum AdPosition
  {
    Top,
    Bottom
  }
}
