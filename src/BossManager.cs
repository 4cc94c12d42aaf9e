/*
 * Drives a boss health bar: Health writes straight to the bar's fill, and Active shows or hides
 * the bar's root object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossManager : MonoBehaviour
{
    [SerializeField] private GameObject bossBarUI;
    [SerializeField] private Image bossBar;

    private float _health;
    public float Health 
    { 
        get { return _health; }
        set
        {
            _health = value;
            // The value goes directly into Image.fillAmount, which takes a 0 to 1 fraction, so
            // Health is meant as a fraction such as 0.25 for a quarter bar.
            bossBar.fillAmount = _health;
        }
    }

    private bool _active;
    public bool Active
    {
        get { return _active; }
        set
        {
            _active = value;
            bossBarUI.SetActive(_active);
        }
    }

    // INSTANCE
    public static BossManager instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A later duplicate destroys only this component, not its GameObject.
            Destroy(this);
        }
    }
}
