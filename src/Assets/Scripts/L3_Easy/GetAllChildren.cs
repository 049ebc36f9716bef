/*
 * An extension method that collects every descendant of a GameObject, depth first, excluding the
 * object itself.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GetAllChildren{
	//再帰的にすべての子を取得しList化するメソッド
	public static List<GameObject> GetAll(this GameObject obj) {
		List<GameObject> allChildren = new List<GameObject>();
		GetChildren(obj, ref allChildren);
		return allChildren;
	}
 
	//GetAllChildrenメソッドで使用する再帰的にすべての子を取得するメソッド
	public static void GetChildren(GameObject obj, ref List<GameObject> allChildren) {
		// GetComponentInChildren finds the object's own Transform first. Iterating it visits
		// direct children, and each child is added before its own children, so A with children B
		// (holding C) and D gives B, C, D.
		Transform children = obj.GetComponentInChildren<Transform>();
		if (children.childCount == 0) return;
		foreach (Transform ob in children) {
			allChildren.Add(ob.gameObject);
			GetChildren(ob.gameObject, ref allChildren);
		}
	}
}
