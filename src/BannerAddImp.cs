using UnityEngine;

/// <summary>
/// Draws the house banner that BannerLoad fetched at the top or bottom edge of the screen.
/// </summary>
public class BannerAddImp : MonoBehaviour
{
	private Rect _RectBanner;

	/// <summary>
	/// Called from the caller's OnGUI: places the banner at the top (or bottom) edge with the given
	/// width and height, and draws it there while visible and loaded.
	/// </summary>
	public void SetXAndY (bool aIsTop, float aWidth, float aHeight, bool aIsVisible)
	{
		_RectBanner = new Rect (0, aIsTop ? 0 : Screen.height - aHeight, aWidth, aHeight);
		if (aIsVisible && BannerLoad._mTextureBanner != null) {
			GUI.DrawTexture (_RectBanner, BannerLoad._mTextureBanner);
		}
	}
}
