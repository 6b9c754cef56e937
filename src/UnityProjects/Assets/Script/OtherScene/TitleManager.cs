using UnityEngine;

public class TitleManager : MonoBehaviour {
	private enum State {
		Entry,
		LoadNextScene,
		SceneEnd,
	}

	State state;

	void Start() {
		SingletonMonoBehaviour<SaveData>.Instance.Load();
		if (string.IsNullOrEmpty(SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID)) {
			RequestPostEntry();
		} else {
			state = State.LoadNextScene;
		}
	}

	void Update() {
		if (state == State.LoadNextScene) {
			Application.LoadLevelAsync("MainMenu");
			state = State.SceneEnd;
		}
	}

	void RequestPostEntry() {
		state = State.Entry;
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.PostEntry(
			new NetworkHandleHolder<NetworkLoginManager>((manager) => { //Success
				SingletonMonoBehaviour<SaveData>.Instance.Save();
				state = State.LoadNextScene;
			},
			(manager) => { //Failure
				Debug.Log("Title : PostEntry Error " + manager.RequestStatus);
			}));
	}
}
