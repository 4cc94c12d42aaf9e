/*
 * Deactivates its object at start unless its platform equals GameInfoManager.Platform; the NONE
 * default never matches.
 */
using UnityEngine;

public class ShowForPlatform : MonoBehaviour
{
    [SerializeField] private GamePlatform gamePlatform = GamePlatform.NONE;

    private void Start()
    {
        if (gamePlatform != GameInfoManager.Platform)
        {
            gameObject.SetActive(false);
        }
    }
}
