/*
 * Searches the descendants of a root GameObject by name, depth-first, returning either the object
 * or a component of type T on it. The root itself is never matched. Each node's children are
 * searched before its own name is checked, so for root/A/A the inner A is returned. The component
 * variant skips any object with the name but no T and keeps searching.
 */
using UnityEngine;

public class GameObjectUtil
{
	/**
	 * 指定GameObject下の子GameObjectを名前検索でサーチ（深さ優先探索）
	 * @param		childName	探すGameObjectの名前
	 * @return	子GameObject
	 */
	public static GameObject FindChildObject(GameObject rootObject, string childName)
	{
		GameObject childObject = null;
		foreach (Transform childTransform in rootObject.transform)
		{
			childObject = FindChildObjectImpl(childTransform.gameObject, childName);
			if (childObject != null)
			{
				return childObject;
			}
		}

		return null;
	}

	private static GameObject FindChildObjectImpl(GameObject parentObject, string childName)
	{
		GameObject childObject = null;
		foreach (Transform childTransform in parentObject.transform)
		{
			childObject = FindChildObjectImpl(childTransform.gameObject, childName);
			if (childObject != null)
			{
				return childObject;
			}
		}

		// Checked only after every descendant has failed, so deeper matches win over this object.
		if (parentObject.name == childName)
		{
			return parentObject;
		}

		return null;
	}

	/**
	 * 指定GameObject下の子GameObjectを名前検索でサーチし、その子コンポーネントを取得する（深さ優先探索）
	 * @param childName 探すGameObjectの名前
	 * @return 子コンポーネント
	 */
	public static T FindChildObjectComponent<T>(GameObject rootObject, string childName) where T : Component
	{
		foreach (Transform childTransform in rootObject.transform)
		{
			T childComponent = FindChildObjectComponentImpl<T>(childTransform.gameObject, childName);
			if (childComponent != null)
				return childComponent;
		}
		
		return null;
	}

	private static T FindChildObjectComponentImpl<T>(GameObject parentObject, string childName) where T : Component
	{
		foreach (Transform childTransform in parentObject.transform)
		{
			T childComponent = FindChildObjectComponentImpl<T>(childTransform.gameObject, childName);
			if (childComponent != null)
				return childComponent;
		}

		if (parentObject.name == childName)
		{
			// An object with the right name but no T component does not end the search; the caller
			// moves on to the next branch.
			T component = parentObject.GetComponent<T>();
			if (component != null)
				return component;
		}

		return null;
	}
}
