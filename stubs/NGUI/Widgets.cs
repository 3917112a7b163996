// Stand-in for the NGUI widgets the game sets: labels, sprites and their colours. They draw
// nothing; they keep what the game gives them, for the host to read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float fill = 1f;

	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}
