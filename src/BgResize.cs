/*
 * Stretches the first SpriteRenderer's sprite once at Start to fill a world area 2.6 orthographic
 * sizes tall, at the screen's aspect ratio.
 */
using UnityEngine;

public class BgResize : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Resize();
	}
    private void Resize()
    {
        SpriteRenderer[] tSpRs = GetComponents<SpriteRenderer>();
        // Nothing is scaled when the object has no SpriteRenderer.
        if (tSpRs.Length == 0 || tSpRs[0] == null)
        {
            return;
        }
        transform.localScale = new Vector3(1,1,1);
        float tWidth = tSpRs[0].sprite.bounds.size.x;
        float tHeight = tSpRs[0].sprite.bounds.size.y;
        float tWOrld_Height = Camera.main.orthographicSize * 2.6f;
        // With orthographicSize 5 on a 1080x1920 screen, height is 13 and width is 13 / 1920 *
        // 1080 ≈ 7.31 units.
        float tWOrld_Width = tWOrld_Height / Screen.height * Screen.width;
        Vector3 tScale = transform.localScale;
        tScale.x = tWOrld_Width / tWidth;
        transform.localScale = tScale;
        Vector3 tScaley = transform.localScale;
        tScaley.y = tWOrld_Height / tHeight;
        transform.localScale = tScaley;
    }
}
