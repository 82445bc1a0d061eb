/*
 * Plays game sound effects through one AudioSource, with one argument-free public method per
 * sound. It also ends the final boss sequence and can reload the first scene. Methods backed by an
 * array pick a clip at random, and the rest play a single fixed clip. PlayOneShot lets clips
 * overlap instead of cutting one another off.
 */
using UnityEngine;
using Item;
using Fight;

public class PlayerAudio : MonoBehaviour
{
    public AudioSource sourceAudio;  
    public AudioClip[] sonattack;
    public AudioClip[] sonHit;
    public AudioClip[] barril;

    public AudioClip[] pirateDeath;

    public AudioClip piece;
    public AudioClip woodPannel;
    public AudioClip bubulle;
    public AudioClip slime;
    public AudioClip choice;
    public AudioClip erreur;
    public AudioClip applause;
    public AudioClip coffre;
    public AudioClip carte;
    public AudioClip nouvelitem;
    public AudioClip glouglou;
    public AudioClip casse;
    public AudioClip bruitdepas;
    public AudioClip magie;
    public AudioClip gem;
    public AudioClip crabdeath;
    public AudioClip shieldcreate;
    public AudioClip shielddestroy;

    public AudioClip parrot;
    public AudioClip fly;
    public AudioClip blood;
    public AudioClip critical;
    public AudioClip scream;
    public AudioClip tikiBoss;

    public void Attack()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
        // For an empty array the index is 0 and the lookup fails.
        sourceAudio.PlayOneShot(sonattack[Random.Range(0, sonattack.Length)]);
    }
    public void LevelComplete()
    {
        sourceAudio.PlayOneShot(applause);
    }
    public void Wood()
    {
        sourceAudio.PlayOneShot(woodPannel);
    }
    public void Dialogue()
    {
        sourceAudio.PlayOneShot(bubulle);
    }
    public void Aveugle()
    {
        sourceAudio.PlayOneShot(slime);
    }
    public void Select()
    {
        sourceAudio.PlayOneShot(choice);
    }
    public void Error()
    {
        sourceAudio.PlayOneShot(erreur);
    }
    public void TikiBossAttack()
    {
        sourceAudio.PlayOneShot(tikiBoss);
    }
    public void HumanDeath()
    {
        sourceAudio.PlayOneShot(pirateDeath[Random.Range(0,pirateDeath.Length)]);
    }
    public void Barril()
    {
        sourceAudio.PlayOneShot(barril[Random.Range(0, barril.Length)]);
    }
    public void Hitted()
    {
        sourceAudio.PlayOneShot(sonHit[Random.Range(0,sonHit.Length)]);

    }
    public void Coin()
    {
        sourceAudio.PlayOneShot(piece);
    }
    public void Death()
    {
        sourceAudio.PlayOneShot(scream);
    }
    public void Addchest()
    {
       sourceAudio.PlayOneShot(coffre);
    }
    public void Cardflip()
    {
        sourceAudio.PlayOneShot(carte);
    }
    public void Newcard()
    {
        sourceAudio.PlayOneShot(nouvelitem);
    }
    public void Healhero()
    {
        sourceAudio.PlayOneShot(glouglou);
    }
    public void Verrecasse()
    {
        sourceAudio.PlayOneShot(casse);
    }
    public void Footsteps()
    {
        sourceAudio.PlayOneShot(bruitdepas);
    }
    public void Heal()
    {
        sourceAudio.PlayOneShot(magie);
    }
    public void Addgem()
    {
        sourceAudio.PlayOneShot(gem);
    }
    public void Crabdeath()
    {
        sourceAudio.PlayOneShot(crabdeath);
    }
    public void ShieldOn()
    {
        sourceAudio.PlayOneShot(shieldcreate);
    }
    public void ShieldOFF()
    {
        sourceAudio.PlayOneShot(shielddestroy);
    }
    public void ParrotAttack()
    {
        sourceAudio.PlayOneShot(parrot);
    }
    public void ParrotFly()
    {
        sourceAudio.PlayOneShot(fly);
    }
    public void Bloodloss()
    {
        sourceAudio.PlayOneShot(blood);
    }
    public void CriticalSound()
    {
        sourceAudio.PlayOneShot(critical);
    }
    /// <summary>
    /// Tells TreasureManager to move to the next island and clears FightManager's DontMoove flag.
    /// It then schedules the parent, with this object under it, to be destroyed after 1.5 seconds,
    /// so sounds and calls made on this object still work during that delay.
    /// </summary>
    public void EndBossFinal()
    {
        TreasureManager.Instance.GoNextIsland();
        FightManager.Instance.DontMoove = false ;
        Destroy(gameObject.transform.parent.gameObject,1.5f);

    }

    public void LoadMenu()
    {
        // Loads the scene at build index 0 in place of the current one.
        Application.LoadLevel(0);
    }

}
