/*
 * A playable character that, on death, tints its portrait, locks itself in the level manager,
 * hides its object rather than destroying it, and asks the manager to swap to an unlocked
 * character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/**
 * Clase para modelar el comportamiento del jugador:

 */
public class Player : Damageable
{

    public NivelManager manager;
    public Image character_Image;
    public Animator char_Animator;
    public override void Die()
    {
        gameObject.SetActive(false);
        manager.ForceCharacterSwap();
    }

    

    private IEnumerator Deactivate(float deactivation_Time)
    {
        yield return new WaitForSeconds(deactivation_Time);
        gameObject.SetActive(false);
        manager.ForceCharacterSwap();
    }

    public override void NotifyDeath()
    {
        // The lock happens here, before Die runs, so ForceCharacterSwap already skips this
        // character.
        character_Image.color = new Color(1, .5f, .5f, 1);
        manager.LockCharacter(gameObject.GetComponent<ThirdPersonCharacter>());
    }
}
