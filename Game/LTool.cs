using System;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>Small file helpers.</summary>
public static class LTool
{
	/// <summary>
	/// Writes obj as JSON (the form FileUtil.loadConfig reads) to path, making its folder if
	/// needed. With encode true the text is stored encoded with MD5Code; loadConfig reads both
	/// forms. A failed write is logged, not thrown.
	/// </summary>
	public static void SerializeInfo<T>(T obj, string path, bool encode)
	{
		try
		{
			string text = FileUtil.ToJson(obj, false);
			if (encode)
				text = MD5Code.Encode(text);
			FileUtil.WriteAllText(path, text);
		}
		catch (Exception e)
		{
			Debug.LogError("LTool.SerializeInfo: cannot write " + path + ": " + e.Message);
		}
	}
}
