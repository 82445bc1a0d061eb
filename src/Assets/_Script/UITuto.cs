/*
 * Button handlers that step a tutorial animator forward and back, and close the tutorial.
 */
using UnityEngine;

public class UITuto : MonoBehaviour
{

    public void NextTrigger(Animator anim)
    {
        anim.SetTrigger("next");
    }

    public void PreviousTrigger(Animator anim)
    {
        anim.SetTrigger("previous");
    }

    public void CLose(GameObject go)
    {
        // Storing 1 stops GameManager.EnableTutorial from showing the tutorial again; the fight
        // button disabled there is re-enabled.
        PlayerPrefs.SetInt("Tutorial", 1);
        Fight.FightManager.Instance.EnableButton(true);
        go.SetActive(false);
    }
}
