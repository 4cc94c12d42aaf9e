/*
 * Steps two legs in turn. Each frame leg01 tries to move; once it is standing still, leg02 gets a
 * try and keeps the turn, frame after frame, for as long as it is moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkerLegController : MonoBehaviour
{
    public LegController leg01;
    public LegController leg02;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LegUpdateCoroutine());
    }

    IEnumerator LegUpdateCoroutine()
    {
        while (true)
        {
            leg01.TryMove();
            yield return null;

            if (leg01.isMoving == false)
            {
                do
                {
                    leg02.TryMove();
                    yield return null;
                } while (leg02.isMoving);
            }
        }
    }
}
