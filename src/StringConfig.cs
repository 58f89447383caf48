using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string table, read from Resources/Config/String: one text a line, "id&lt;tab&gt;text", where
/// "\n" stands for a line break.
/// </summary>
public class StringConfig {

	Dictionary<int, string> m_Strings = new Dictionary<int, string>();

	public StringConfig(){
		TextAsset asset = Resources.Load("Config/String", typeof(TextAsset)) as TextAsset;
		if( asset == null ){
			Debug.LogError("没有找到字符串表 Config/String");
			return;
		}
		foreach( string line in asset.text.Split('\n') ){
			int tab = line.IndexOf('\t');
			int id;
			if( tab > 0 && int.TryParse(line.Substring(0, tab), out id) ){
				m_Strings[id] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	public string F_GetStrById(int id){
		string text;
		if( m_Strings.TryGetValue(id, out text) ){
			return text;
		}
		Debug.LogError("字符串表中没有 " + id);
		return string.Empty;
	}
}
