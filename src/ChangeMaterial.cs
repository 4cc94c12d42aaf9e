/*
 * Setting useSpecialMaterial reassigns this renderer's material to the special or the normal one,
 * even when the value hasn't changed; the getter returns only the stored flag.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    bool _useSpecialMaterial;
    public bool useSpecialMaterial
    {
        get
        {
            return _useSpecialMaterial;
        }
        set
        {
            _useSpecialMaterial = value;
            ChangeCurrentMaterial(_useSpecialMaterial);
        }
    }

    public Material normalMaterial;
    public Material specialMaterial;

    void ChangeCurrentMaterial(bool value) {
        GetComponent<Renderer>().material = value ? specialMaterial : normalMaterial;
    }
}
