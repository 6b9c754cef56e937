// Stands in for NGUI's UIInput: the text field's value (typed text comes from the caller here).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";

	public string value { get => mValue; set => mValue = value ?? ""; }
}
