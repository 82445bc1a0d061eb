/*
 * Acts as a scene singleton that starts and clears event islands. StartEventIsland replaces
 * whatever sits under the spawn point with the chosen island prefab. It also sets the fight
 * background, switches to the pirate camera, resets fight positions and shows the fight panel.
 * EndEvent hands control back to FightManager. The parrot potion counter is kept here, so it
 * persists across islands while EventIsland spends it.
 */
using Fight;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public static EventManager Instance;

    [SerializeField]
    private Transform m_spawnEventIsland;

    [SerializeField]
    private GameObject m_FightPanel;

    [SerializeField]
    private GameObject[] m_EventIsland;

    [SerializeField]
    protected int m_NbPotionForParrot;

    private void Awake()
    {
        Instance = this;
    }

    public void StartEventIsland(int index)
    {
        // Destroy takes effect at the end of the frame, so iterating the children while destroying
        // them is safe. The old island still exists during this frame.
        foreach (Transform child in m_spawnEventIsland)
        {
            Destroy(child.gameObject);
        }

        GameObject island = m_EventIsland[index];
        Instantiate(island, island.transform.position, island.transform.rotation, m_spawnEventIsland);


        // GetBackground is called on the prefab, not the new instance. The check and the value
        // passed are two separate random picks.
        if (island.GetComponent<EventIsland>().GetBackground() != null)
        {
            FightManager.Instance.InitBackground(island.GetComponent<EventIsland>().GetBackground());
        }
           

        VideoCamera.CameraManager.Instance.ActivePirateCamera();
        FightManager.Instance.ResetPositionForEvent();

        m_FightPanel.SetActive(true);
    }

    public void EndEvent()
    {
        FightManager.Instance.PetitPas();
    }

    public void DestroyEvent()
    {
        foreach (Transform child in m_spawnEventIsland)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. It clears the spawn point after 1.5 s.
    /// </summary>
    public IEnumerator DestroyEventIsland()
    {
        yield return new WaitForSeconds(1.5f);
        foreach (Transform child in m_spawnEventIsland)
        {
            Destroy(child.gameObject);
        }
    }

    public int NbPotionForParrot
    {
        get
        {
            return m_NbPotionForParrot;
        }
        set
        {
            m_NbPotionForParrot = value;
        }
    }
}
