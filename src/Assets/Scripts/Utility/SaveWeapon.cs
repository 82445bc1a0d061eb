/*
 * Holds weapon prefabs and spawns one by index, then calls LoadItem on its GameItem. The P and M
 * keys spawn index 0 and 1.
 */
using UnityEngine;
using Item;

public class SaveWeapon : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_Weapons;

    public static SaveWeapon instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            LoadWeapons(0);
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            LoadWeapons(1);
        }
    }

    public void LoadWeapons(int index)
    {
        // The copy is placed at the prefab's own stored position. An index outside m_Weapons
        // throws.
        GameObject weapon = Instantiate(m_Weapons[index], m_Weapons[index].transform.position, Quaternion.identity);
        weapon.GetComponent<GameItem>().LoadItem();
    }
}
