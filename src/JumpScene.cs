using UnityEngine;
using UnityEngine.SceneManagement;

public class JumpScene : MonoBehaviour {
    public int scene_index;//切换场景的index

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeScene() {
        print("SceneChange:"+scene_index);
        // Loads by build index, replacing the current scene; the index must exist in build
        // settings.
        SceneManager.LoadScene(scene_index);//通过index切换场景
    }
}
