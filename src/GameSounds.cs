/*
 * Plays the game's sound effects through the SoundPlayer on CyberspaceDefenderBehaviour.INSTANCE,
 * so none of these calls may run before that behaviour's Start. Each method plays one fixed
 * resource at full volume, except PlayZap, which rotates through three zap sounds.
 */
using System;
using UnityEngine;

public class GameSounds
{
    private static string[] zapSoundEffectResources = { "sounds/zap1", "sounds/zap2", "sounds/zap3"};
    private static int lastZapIndex = 0;

    public static void PlayZap()
    {
        // Random.Range with int arguments excludes the upper bound, so the step is 1 or 2 and
        // never a multiple of 3. The chosen zap therefore always differs from the previous one;
        // for example, last 2 plus step 2 gives 4, which wraps to 1.
        int stepSize = UnityEngine.Random.Range(1, 3);

        int zapIndex = lastZapIndex + stepSize;
        while (zapIndex >= zapSoundEffectResources.Length)
        {
            zapIndex -= zapSoundEffectResources.Length;
        }

        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play(zapSoundEffectResources[zapIndex], 1.0f);

        lastZapIndex = zapIndex;
    }

    public static void PlayCreepDeath()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/short_pop_sound", 1.0f);
    }

    public static void PlayLaser1()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/laser1", 1.0f);
    }

    public static void PlayLaser2()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/laser2", 1.0f);
    }

    public static void PlayPop()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/explosion_very_small_pop", 1.0f);
    }

    public static void PlayDefeat()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/defeat", 1.0f);
    }

    public static void PlayVictory()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/victory", 1.0f);
    }

    public static void PlayEMP()
    {
        CyberspaceDefenderBehaviour.INSTANCE.soundPlayer.Play("sounds/terminal", 1.0f);
    }
}
