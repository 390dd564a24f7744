using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>
/// The example's level, played by frames.
/// </summary>
public class LevelTests
{
    readonly NivelManager manager = Level.Build();

    int State => manager.defeat_Animator.GetInteger("State");

    Player Character(int index) => manager.characters[index].GetComponent<Player>();

    [Fact]
    public void EachWaveStartsOnceTheLastIsClearedAndTheLastEndsInAWin()
    {
        Level.Play(manager, Level.Step);
        foreach (int count in manager.wavesCount)
        {
            Level.Play(manager, Level.Step);
            Enemy1[] wave = UnityEngine.Object.FindObjectsOfType<Enemy1>();
            Assert.Equal(count, wave.Length);
            Assert.All(wave, e => Assert.Contains(manager.startPoints, p => p.transform.position.Equals(e.transform.position)));
            Assert.All(wave, e => Assert.InRange(e.enemyType, 1, 4));
            Level.Play(manager, 2);
            Assert.Equal(count, UnityEngine.Object.FindObjectsOfType<Enemy1>().Length);
            Assert.Equal(0, State);
            Array.ForEach(wave, e => e.DoHit(e.hitPoints));
        }
        Level.Play(manager, Level.Step);
        Assert.Equal(NivelManager.WIN_STATE, State);
    }

    [Fact]
    public void HitsBringTheHouseDownAndNothingFollowsTheDefeat()
    {
        for (int frame = 0; frame < 30000 && State == 0; frame++)
        {
            Level.Play(manager, Level.Step);
        }
        Assert.Equal(NivelManager.DEFEAT_STATE, State);
        Assert.Null(UnityEngine.Object.FindObjectOfType<House>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy1>());
        int left = Enemy1.waveEnemies.Count;
        Level.Play(manager, 30);
        Assert.Equal(left, Enemy1.waveEnemies.Count);
        Assert.Equal(NivelManager.DEFEAT_STATE, State);
    }

    [Fact]
    public void KeysChooseUnlockedCharactersAndTheWeaponAndCameraFollow()
    {
        KeyCode[] keys = { KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha1 };
        for (int i = 0; i < keys.Length; i++)
        {
            Level.Play(manager, 0.04f, keys[i]);
            ThirdPersonCharacter chosen = manager.characters[(i + 1) % 4];
            Assert.Same(chosen, manager.active_Character);
            Assert.All(manager.characters, c => Assert.Equal(c == chosen, c.gameObject.activeSelf));
            Assert.Same(chosen.weapon_Sprite, manager.weapon_Image.sprite);
            Assert.Same(chosen.transform, manager.camera.target);
        }

        manager.LockCharacter(manager.characters[2]);
        Level.Play(manager, 0.04f, KeyCode.Alpha3);
        Assert.Same(manager.characters[0], manager.active_Character);
        manager.UnlockCharacter(manager.characters[2]);
        Level.Play(manager, Level.Step);
        Level.Play(manager, 0.04f, KeyCode.Alpha3);
        Assert.Same(manager.characters[2], manager.active_Character);
    }

    [Fact]
    public void ADeadCharacterIsLockedAndTheFirstUnlockedTakesItsPlace()
    {
        Level.Play(manager, 0.04f, KeyCode.Alpha2);
        Character(1).DoHit(100);
        Assert.Equal(new Color(1, .5f, .5f, 1), Character(1).character_Image.color);
        Assert.True(manager.CharacterLocked(manager.characters[1]));
        Assert.False(Character(1).gameObject.activeSelf);
        Assert.Same(manager.characters[0], manager.active_Character);
        Assert.True(manager.characters[0].gameObject.activeSelf);

        Level.Play(manager, Level.Step);
        Level.Play(manager, 0.04f, KeyCode.Alpha2);
        Assert.Same(manager.characters[0], manager.active_Character);
        Character(0).DoHit(100);
        Character(2).DoHit(100);
        Assert.Same(manager.characters[3], manager.active_Character);
        Assert.Contains("No more characters left, game over.", ScriptTests.Output(() => Character(3).DoHit(100)));
    }

    [Fact]
    public void ReplenishHealsACharacter25SecondsLater()
    {
        Level.Play(manager, 0.04f);
        Player girl = Character(2);
        girl.DoHit(40);
        manager.ReplenishCharacter(girl);
        Level.Play(manager, 24.9f);
        Assert.Equal(60, girl.hitPoints);
        Level.Play(manager, 0.2f);
        Assert.Equal(girl.maxHealth, girl.hitPoints);
    }

    [Fact]
    public void TheHudShowsTheActiveCharacterAndTheHouse()
    {
        Level.Play(manager, 0.04f);
        Assert.Equal(("Jugador: 100", "Casa: 50"), (manager.txtHitPoints.text, manager.txtHitPointsHouse.text));
        Character(0).DoHit(10);
        manager.house.DoHit(5);
        Level.Play(manager, 0.02f);
        Assert.Equal(("Jugador: 90", "Casa: 45"), (manager.txtHitPoints.text, manager.txtHitPointsHouse.text));
        Level.Play(manager, 0.02f, KeyCode.Alpha2);
        Assert.Equal("Jugador: 100", manager.txtHitPoints.text);
    }
}
