/*
 * Moves a passenger in fixed steps between waypoints, using two coroutines that share the same
 * step state. ToMove walks forward through the path children to the seat and then hides the
 * object. PeoPleOutCar starts at the seat, walks the path backward to an end point and then idles.
 * UpDateSpeed or UpDateSpeed2 recomputes each leg, turns the passenger and shows or hides the
 * seat's luggage at path point 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks a passenger along the children of wait_peoplePath to seat endpath, or back out. It moves
/// peopleMoveSpeed fixed steps every tick on the way in.
/// </summary>
public class PeopleAniCtr : MonoBehaviour
{
    public bool isToCar;
    public int endpath;
    /// <summary>
    /// Index of the waypoint being walked to. On the way in it runs from -1 up to Paths.childCount,
    /// which is the seat, and one step past that ends the walk. On the way out it counts down to
    /// -1, the end point, and -2, which stops the walk.
    /// </summary>
    int next_PathPoint;
    Transform Paths;
    /// <summary>
    /// startSpeedNum counts the steps taken on the current leg, and pathSpeedNum is that leg's step
    /// total, after which the next waypoint is chosen.
    /// </summary>
    int startSpeedNum;
    int pathSpeedNum;
    Vector3 speed = new Vector3(0, 0, 0);
    Vector3 realNextPointpos = new Vector3(0, 0, 0);
    Vector3 nextPos;
  public void ToMove()
    {
        // Starting at -1 makes the first UpDateSpeed call target path child 0.
        next_PathPoint = -1;
        Paths = PlayerCtr.Instance.wait_peoplePath;
        UpDateSpeed();
        transform.GetComponent<Animator>().Play("Walk");
        StartCoroutine("PeoPleTOCarAni");
    }
    public void OverToMove() {
        StopCoroutine("PeoPleTOCarAni");
        gameObject.SetActive(false);
    }
    public IEnumerator PeoPleTOCarAni() {
        while (true) {
            // peopleMoveSpeed steps a tick: the skip button makes the walk that many times faster.
            for (int k = 0; k < Game_Manager.Instance.peopleMoveSpeed && speed != Vector3.zero; k++)
            {
                startSpeedNum++;
                if (startSpeedNum >= pathSpeedNum)
                {
                    // The next leg is chosen before this iteration's step, so a 25-step leg
                    // applies only 24 steps of its speed. The new leg starts from that point one
                    // step short, and its direction corrects for the gap.
                    UpDateSpeed();
                }

                transform.position += speed;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
      void UpDateSpeed() {
        speed = Vector3.zero;
        next_PathPoint++;
        // Reaching path point 3 shows the luggage for this seat, but only when Luggages has a
        // child at that index.
        if (next_PathPoint == 3&&endpath< PlayerCtr.Instance.Luggages.childCount) {
            PlayerCtr.Instance.Luggages.GetChild(endpath).gameObject.SetActive(true);
        }
        // One past the last path point, the target is the seat itself.
        if (next_PathPoint == Paths.childCount)
        {
            realNextPointpos = PlayerCtr.Instance.Seats.GetChild(endpath).position;
        }
        else
        {
            if (next_PathPoint > Paths.childCount)
            {
                // After the seat leg the walk ends and the passenger is hidden.
                StopCoroutine("PeoPleTOCarAni");
                gameObject.SetActive(false);
                return;
            }
            realNextPointpos = Paths.GetChild(next_PathPoint).position;
        }
        float distance = Vector3.Distance(realNextPointpos, transform.position);
        // Splits the leg into steps of about 0.1 units; a distance of 2.5 gives 25 steps of 0.1. A
        // leg shorter than 0.1 counts as one step, so the speed stays finite.
        pathSpeedNum = Mathf.Max(1, (int)(distance / 0.1f));

        speed = (realNextPointpos - transform.position) / pathSpeedNum;
        startSpeedNum = 0;
        Vector3 tmppo = realNextPointpos;
        // The look target keeps the passenger's own height, so the turn happens only around the
        // vertical axis.
        tmppo.y = transform.position.y;
        transform.LookAt(tmppo);
    }

    public void PeoPleOutCar() {
        Paths = PlayerCtr.Instance.wait_peoplePath;
        for (int i = 0; i < PlayerCtr.Instance.Seats.GetChild(endpath).childCount; i++) {
            PlayerCtr.Instance.Seats.GetChild(endpath).GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        speed = Vector3.zero;
        transform.position = PlayerCtr.Instance.Seats.GetChild(endpath).position;
        // Setting the index to Paths.childCount makes the first decrement in UpDateSpeed2 target
        // the last path point, so the path is walked backward from the seat.
        next_PathPoint = Paths.childCount;
        UpDateSpeed2();
        transform.GetComponent<Animator>().Play("Walk");
        StartCoroutine("PeoPleTOCarAni2");

    }
    public IEnumerator PeoPleTOCarAni2()
    {
        while (true)
        {
            // Unlike the walk in, this moves one step per GameTempDate.wts wait and ignores
            // peopleMoveSpeed.
            if (speed != Vector3.zero)
            {
                startSpeedNum++;
                if (startSpeedNum >= pathSpeedNum)
                {
                    UpDateSpeed2();
                }

                transform.position += speed;
            }
            yield return GameTempDate.wts;
        }
    }
    void UpDateSpeed2()
    {
        speed = Vector3.zero;
        next_PathPoint--;
        if (next_PathPoint == 3 && endpath < PlayerCtr.Instance.Luggages.childCount)
        {
            PlayerCtr.Instance.Luggages.GetChild(endpath).gameObject.SetActive(false);
        }
        if (next_PathPoint == -1)
        {
            Debug.Log("==123123==");
            // Below path point 0 the target is this seat's end point. endpath itself is reset to 0
            // when there are fewer end points than its value.
            if (endpath >= Game_Manager.Instance.end_PointPeoplePos.childCount) {
                endpath = 0;
            }
            realNextPointpos = Game_Manager.Instance.end_PointPeoplePos.GetChild(endpath).position;
        }
        else
        {
            if (next_PathPoint == -2)
            {
                // At -2 the walk stops and the passenger stays visible in the idle animation,
                // whereas the walk in hides it.
                transform.GetComponent<Animator>().Play("stand_iedl");
                StopCoroutine("PeoPleTOCarAni2");
                return;
            }
            realNextPointpos = Paths.GetChild(next_PathPoint).position;
        }
        float distance = Vector3.Distance(realNextPointpos, transform.position);
        pathSpeedNum = Mathf.Max(1, (int)(distance / 0.1f));

        speed = (realNextPointpos - transform.position) / pathSpeedNum;
        startSpeedNum = 0;
        Vector3 tmppo = realNextPointpos;
        tmppo.y = transform.position.y;
        transform.LookAt(tmppo);
    }
}
