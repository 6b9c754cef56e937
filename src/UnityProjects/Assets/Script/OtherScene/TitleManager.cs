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
		// the store's page is what a version difference opens, here and in the menu
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetStoreURL(
			new NetworkHandleHolder<NetworkLoginManager>((manager) => Proceed(), (manager) => Proceed()));
	}

	void Proceed() {
		if (string.IsNullOrEmpty(SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID)) {
			RequestPostEntry();
		} else {
			state = State.LoadNextScene;
		}
	}

	void Update() {
		if (state == State.LoadNextScene) {
			SingletonMonoBehaviour<Global>.Instance.User.NowLogined = true;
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
			},
			(manager) => { //Maintenance
				MaintenanceUtil.GoMaintenance();
			},
			(manager) => { //VersionDifferent: the store's page, staying on the title
				string storeURL = SingletonMonoBehaviour<Global>.Instance.StoreURL;
				if (string.IsNullOrEmpty(storeURL) == false) {
					Application.OpenURL(storeURL);
				}
			}));
	}
}
