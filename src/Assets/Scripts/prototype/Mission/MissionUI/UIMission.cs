using Game;
using UnityEngine;

public class UIMission : MonoBehaviour {

    [SerializeField]
    private SceneLoader m_SceneLoader;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LoadLevel()
    {
        m_SceneLoader.ActiveScene();
    }

    public void DisableButton(UnityEngine.UI.Button btn)
    {
        btn.interactable = false;
    }

    /// <summary>
    /// Replaces the mission in this slot and keeps its reward.
    /// </summary>
    public void AddRelic(int index)
    {
        MissionManager.instance.SwitchMission(index);
    }
}
