using UnityEngine;

/// <summary>
/// Creates the GameManager from its prefab when the scene has none, so any scene can be started
/// directly.
/// </summary>
public class ApplicationBootObject : MonoBehaviour {
	GameObject managerObject = null;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Rechecks every frame until found; renaming keeps later GameObject.Find("GameManager")
		// lookups working.
		if(managerObject == null) {
			managerObject = GameObject.Find("GameManager");

			if(managerObject == null) {
				managerObject = Instantiate(Resources.Load("Prefabs/GameManager") as GameObject);
				managerObject.name = "GameManager";
			}
		}
	}
}
