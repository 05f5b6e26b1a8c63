// Stand-in for NGUI's UILabel and UITexture: widgets that hold their text, size and colour and draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
}

public class UITexture : MonoBehaviour
{
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Color color { get; set; } = Color.white;

    /// <summary> Places the widget on the rectangle (x, y, width, height) of its parent; the pivot is the centre, as NGUI's default. </summary>
    public void SetRect(float x, float y, float width, float height)
    {
        var p = transform.localPosition;
        transform.localPosition = new Vector3((float)System.Math.Floor(x + width / 2 + 0.5f), (float)System.Math.Floor(y + height / 2 + 0.5f), p.z);
        this.width = Mathf.FloorToInt(width + 0.5f);
        this.height = Mathf.FloorToInt(height + 0.5f);
    }
}
