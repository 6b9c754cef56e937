using UnityEngine;

// 通信中の表示（通信している間だけ出す）
public class ConnectingIndicator : MonoBehaviour {
	public enum Type {
		Normal,
	}

	public void Play(Type type) {
		gameObject.SetActive(true);
	}

	public void Stop() {
		gameObject.SetActive(false);
	}
}
