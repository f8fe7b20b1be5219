/*
 * Searches every descendant of a GameObject depth-first by exact name and returns the first match
 * or null. Inactive children are included because enumerating a Transform lists all direct
 * children, and the root itself is never compared.
 */
using UnityEngine;

/// <summary>
/// GameObject 拡張メソッド
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// 子孫から名前で検索する（非アクティブも対象）
	/// </summary>
	public static GameObject FindObject(this GameObject self, string name)
	{
		foreach (Transform child in self.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}

			GameObject found = child.gameObject.FindObject(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
