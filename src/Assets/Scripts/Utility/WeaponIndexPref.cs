/*
 * Stores this component's inspector-set weapon index under the "Weapon" PlayerPrefs key,
 * overwriting any earlier value; both branches do the same.
 */
using UnityEngine;

public class WeaponIndexPref : MonoBehaviour
{
    [SerializeField]
    protected int m_WeaponIndex;

    void Start()
    {
        
    }

    public void SaveWeaponIndex()
    {
        if(!PlayerPrefs.HasKey("Weapon"))
        {
            PlayerPrefs.SetInt("Weapon", m_WeaponIndex);
            Debug.Log(PlayerPrefs.GetInt("Weapon"));
        }
        else
        {
            PlayerPrefs.SetInt("Weapon", m_WeaponIndex);
            Debug.Log(PlayerPrefs.GetInt("Weapon"));
        }
    }
}
