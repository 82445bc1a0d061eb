/*
 * Marks a boss encounter on the treasure manager and switches to fight song 3 when this object
 * awakes.
 */
using Ennemy;
using Fight;
using UnityEngine;
using Item;
public class Boss : MonoBehaviour
{
    private void Awake()
    {
        TreasureManager.Instance.Boss = true;
        AudioManager.instance.SwitchFightSong(3);
    }
}
