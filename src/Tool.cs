/*
 * Static helpers: an in-place random shuffle of a list and a coroutine that runs an action after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 工具类
/// </summary>
public class Tool
{
    /// <summary>
    /// 洗牌
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="original">原来的list</param>
    /// <returns></returns>
    public static List<T> Shuffle<T>(List<T> original)
    {
        System.Random rng = new System.Random();

        int random = 0;
        for (int i = 0; i < original.Count; i++)
        {
            // Slot i swaps with a random slot from i to the end, so each item is placed once; the
            // passed list itself changes and is returned.
            random = rng.Next(i, original.Count);

            if (random != i)
            {
                T obj = original[i];
                original[i] = original[random];
                original[random] = obj;
            }
        }

        return original;
    }
    /// <summary>
    /// Does nothing until started with StartCoroutine; then waits delaySeconds and calls action
    /// once.
    /// </summary>
    public static IEnumerator DelayFuc(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

}
