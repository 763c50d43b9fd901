/*
 * Cycles a two-road junction's lights while the player's car is near. lightActive checks the
 * distance every half second and sets isactive; lightChange reads it at the top of each cycle,
 * gives one road green and the other red with the matching stop checks on, holds that for 10 s,
 * blinks every yellow three times over 3 s, then swaps roads. Out of range, all lights and stop
 * checks go off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Traffic_LightCtr : MonoBehaviour
{
    public Transform[] X_RedLight;
    public Transform[] X_YellowLight;
    public Transform[] X_GreenLight;
    public Transform[] Z_RedLight;
    public Transform[] Z_YellowLight;
    public Transform[] Z_GreenLight;
    public GameObject[] stopChecks;
    /// <summary>
    /// Starts false, so the first active phase gives Z green and X red.
    /// </summary>
    private bool isXroad;
    private bool isactive;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(lightChange());
        StartCoroutine(lightActive());
    }    
    public IEnumerator lightChange()
    {
        while (true)
        {
            if (isactive)
            {
                if (isXroad)
                {
                    // The X green and both Z arrays are indexed by the X red length, so they need
                    // at least as many entries; stopChecks needs four.
                    for (int i = 0; i < X_RedLight.Length; i++)
                    {
                        X_GreenLight[i].gameObject.SetActive(true);
                        Z_RedLight[i].gameObject.SetActive(true);
                        X_RedLight[i].gameObject.SetActive(false);
                        Z_GreenLight[i].gameObject.SetActive(false);
                    }
                    // The first two stop checks go with X green, the last two with Z green.
                    stopChecks[0].gameObject.SetActive(true);
                    stopChecks[1].gameObject.SetActive(true);
                    stopChecks[2].gameObject.SetActive(false);
                    stopChecks[3].gameObject.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < X_RedLight.Length; i++)
                    {
                        X_GreenLight[i].gameObject.SetActive(false);
                        Z_RedLight[i].gameObject.SetActive(false);
                        X_RedLight[i].gameObject.SetActive(true);
                        Z_GreenLight[i].gameObject.SetActive(true);
                    }
                    stopChecks[0].gameObject.SetActive(false);
                    stopChecks[1].gameObject.SetActive(false);
                    stopChecks[2].gameObject.SetActive(true);
                    stopChecks[3].gameObject.SetActive(true);
                }
                // Yellows are cleared at each phase start so none stay lit beside the steady
                // lights.
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(false);
                    Z_YellowLight[i].gameObject.SetActive(false);
                }
                // isactive isn't read again until this 13 s phase ends, so leaving range mid-phase
                // lets it finish.
                yield return new WaitForSeconds(10);
                // Yellow on 0.5 s, off 0.5 s, three times, before the roads swap.
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(true);
                    Z_YellowLight[i].gameObject.SetActive(true);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(false);
                    Z_YellowLight[i].gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(true);
                    Z_YellowLight[i].gameObject.SetActive(true);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(false);
                    Z_YellowLight[i].gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(true);
                    Z_YellowLight[i].gameObject.SetActive(true);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(false);
                    Z_YellowLight[i].gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.5f);
                isXroad = !isXroad;
            }
            else
            {
                for (int i = 0; i < X_RedLight.Length; i++)
                {
                    X_GreenLight[i].gameObject.SetActive(false);
                    Z_RedLight[i].gameObject.SetActive(false);
                    X_RedLight[i].gameObject.SetActive(false);
                    Z_GreenLight[i].gameObject.SetActive(false);
                }
                stopChecks[0].gameObject.SetActive(false);
                stopChecks[1].gameObject.SetActive(false);
                stopChecks[2].gameObject.SetActive(false);
                stopChecks[3].gameObject.SetActive(false);
                for (int i = 0; i < X_YellowLight.Length; i++)
                {
                    X_YellowLight[i].gameObject.SetActive(false);
                    Z_YellowLight[i].gameObject.SetActive(false);
                }
                // Rechecks once a second until lightActive reports the car in range.
                yield return new WaitForSeconds(1);
            }
        }
    }

    public IEnumerator lightActive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Measured from this object to the player's car; PlayerCtr.Instance must exist by the
            // first check, half a second after Start.
            if (Vector3.Distance(transform.position, PlayerCtr.Instance.car.position) < 150f)
            {
                isactive = true;
            }
            else
            {
                isactive = false;
            }
        }
    }
}
