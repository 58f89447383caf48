// Stand-in for NGUI 2.x widgets (no NGUI here): UIWidget, UILabel, UISprite and UIAtlas keep what the scripts
// set and read back (text, sprite name, atlas, colour); nothing is drawn. A sprite's pixel size is its atlas texture's size.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// Sets localScale to the widget's pixel size when it is known.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	public void MarkAsChangedLite() { }

	public override void MakePixelPerfect()
	{
		if (mAtlas == null || mAtlas.texture == null || mAtlas.texture.width <= 0) return;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(mAtlas.texture.width, mAtlas.texture.height, s.z);
	}
}

public class UIAtlas : MonoBehaviour
{
	public Texture2D texture;
	public List<string> spriteNames = new List<string>();
}
