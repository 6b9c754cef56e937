/*
 * Lets an inspector-serialized target MonoBehaviour and method name run as a parameterless action.
 * Action builds the delegate lazily on its first Execute and caches it. Actions runs its entries
 * in list order. The attribute carries a caption for a property drawer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DelegateUtility
{
	/// <summary>
	/// Actionを登録するのに使うクラス
	/// </summary>
	[Serializable]
	public class Action
	{
		[SerializeField]
		public MonoBehaviour Target;
		[SerializeField]
		public string Method;
		
		public System.Action Handler = null;
		
		public void Execute()
		{
			// NOTE : 初回のみ ハンドラを作る
			if (Handler == null && Target != null && !string.IsNullOrEmpty(Method))
			{
				// Method must contain a dot; the text after the first dot is the method name. For
				// example, "Player.Jump" binds Jump on Target.
				var s = Method.Split('.');
				// The handler is cached, so later edits to Target or Method have no effect after
				// the first call.
				Handler = Delegate.CreateDelegate(typeof(System.Action), Target, s[1]) as System.Action;
			}

			// NOTE : 実行
			if (Handler != null) Handler();
		}
	}
	
	[Serializable]
	public class Actions
	{
		public List<Action> Entries = new List<Action>();
		
		public void Execute(){
			foreach (var e in Entries) {
				e.Execute();
			}
		}
	}
	
	/// <summary>
	/// アクションの表示に防除属性
	/// </summary>
	public class ActionsDrawerAttribute : PropertyAttribute
	{
		public string Caption;
		public ActionsDrawerAttribute(string caption)
		{
			this.Caption = caption;
		}
	}
}
