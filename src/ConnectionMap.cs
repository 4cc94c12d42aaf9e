using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the links between powered machines and the batteries they draw from, and draws each as
/// a cable stretched from the machine to the battery.
/// </summary>
public class ConnectionMap : MonoBehaviour
{
    [System.Serializable]
    public class Connection
    {
        public GameObject user;
        public GameObject battery;
    }

    public GameObject cablePrefab;
    public List<Connection> connections = new List<Connection>();

    public static ConnectionMap instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The cable is parented to the machine, so it goes when the machine goes.
    /// </summary>
    public void AddConection(GameObject user, GameObject battery)
    {
        connections.Add(new Connection { user = user, battery = battery });

        Vector3 from = user.transform.position;
        Vector3 to = battery.transform.position;

        GameObject cable = Instantiate(cablePrefab, user.transform);
        cable.transform.position = (from + to) / 2f;
        cable.transform.rotation = Quaternion.LookRotation(to - from);
        cable.transform.localScale = new Vector3(1f, 1f, Vector3.Distance(from, to));
    }
}
