using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Atlases built at run time from textures of the resource packs, cached by name; a tag frees a
/// group of them at once ("" is never freed by tag).
/// </summary>
public class AtlasMgr {

	Dictionary<string, UIAtlas> m_ResDic = new Dictionary<string, UIAtlas>();
	Dictionary<string, string> m_ResTag = new Dictionary<string, string>();

	public UIAtlas F_IsResInResDic(string name){
		UIAtlas atlas;
		if( m_ResDic.TryGetValue(name, out atlas) && atlas != null ){
			return atlas;
		}
		return null;
	}

	/// <summary>
	/// A new atlas with the frames of modelAtlas on the texture tex.
	/// </summary>
	public UIAtlas F_ChangeAnimFromTexture2d(Texture2D tex, string name, UIAtlas modelAtlas, string tag){
		if( tex == null ){
			return null;
		}
		List<string> sprites = modelAtlas != null ? modelAtlas.spriteNames : new List<string>();
		return AddAtlas(name, tex, sprites, tag);
	}

	/// <summary>
	/// Shows the whole texture on the sprite, through an atlas of one sprite named after it.
	/// </summary>
	public void F_ChangeImageAtlasFromResPack(UISprite sprite, string name, Texture2D tex, string modelAtlasName, string tag){
		if( sprite == null ){
			return;
		}
		UIAtlas atlas = F_IsResInResDic(name);
		if( atlas == null ){
			if( tex == null ){
				return;
			}
			atlas = AddAtlas(name, tex, new List<string>{ name }, tag);
		}
		sprite.atlas = atlas;
		sprite.spriteName = name;
	}

	/// <summary>
	/// Replaces the texture of the sprite's current atlas, for every sprite that uses it.
	/// </summary>
	public void F_ChangeImageTexture(UISprite sprite, Texture2D tex){
		if( sprite != null && sprite.atlas != null && tex != null ){
			sprite.atlas.texture = tex;
		}
	}

	public void F_DelResByTagetStr(string tag){
		List<string> names = new List<string>();
		foreach( KeyValuePair<string, string> kv in m_ResTag ){
			if( kv.Value == tag ){
				names.Add(kv.Key);
			}
		}
		foreach( string name in names ){
			UIAtlas atlas = m_ResDic[name];
			if( atlas != null ){
				Object.Destroy(atlas.gameObject);
			}
			m_ResDic.Remove(name);
			m_ResTag.Remove(name);
		}
	}

	UIAtlas AddAtlas(string name, Texture2D tex, List<string> sprites, string tag){
		UIAtlas old = F_IsResInResDic(name);
		if( old != null ){
			Object.Destroy(old.gameObject);
		}
		GameObject obj = new GameObject(name);
		Object.DontDestroyOnLoad(obj);
		UIAtlas atlas = obj.AddComponent<UIAtlas>();
		atlas.texture = tex;
		atlas.spriteNames = new List<string>(sprites);
		m_ResDic[name] = atlas;
		m_ResTag[name] = tag;
		return atlas;
	}
}
