/*
 * Rebuilds the player's visible armor from the armor inventory. SetArmor resets blend shapes, the
 * hat and defense, then for each item adds its defense, clones its skinned mesh onto the body's
 * skeleton and applies its blend shape or hides the hat. Each clone carries an ArmorInfo pointing
 * to its Armor, which ChangeMaterials reads to swap between normal and menu materials.
 * GetTargetIndex and HasCorrectSlot map armor types to slot indices.
 */
using UnityEngine;
using TMPro;
using Rewired;

public class PlayerArmor : MonoBehaviour
{
    public SkinnedMeshRenderer playerBody;
    public SkinnedMeshRenderer hat;
    public TextMeshProUGUI defenseText;
    [HideInInspector] public bool hasActivePotion;

    [Space(10)]
    public Material normalBodyMat;
    public Material menuBodyMat;
    private int _defense;
    /// <summary>
    /// The setter writes the value and refreshes defenseText, so every change, including the reset
    /// to 0 in SetArmor, shows at once; defenseText must be assigned.
    /// </summary>
    public int defense
    {
        get
        {
            return _defense;
        }
        set
        {
            _defense = value;
            defenseText.text = _defense.ToString();
        }
    }
    public CustomInventory armorInventory;

    [HideInInspector] public bool hasShoes;

    public static PlayerArmor instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SetArmor();
    }

    public void SetArmor()
    {
        AllObjects.DestroyInsideParent(playerBody.transform);

        BlendShapesReset();
        defense = 0;

        // Each entry is cast straight to Armor, so any other item type here throws
        // InvalidCastException. Example: items with defense 3 and 5 give a total of 8.
        foreach (InventoryItem item in armorInventory.items)
        {
            Armor armor = (Armor)item.item;

            defense = defense + armor.defense;

            TransferMesh(armor.mesh, armor);
            SetBlendShapes(armor.armorType, armor);
        }

        if(PlayerMenu.instance.characterWindow.activeSelf)
        {
            ChangeMaterials(false);
        }
    }

    /// <summary>
    /// Blend shape indices 0, 1 and 2 follow legs, shoes and torso; a hat hides the default hat
    /// renderer instead. Shoes also set hasShoes, which PlayerFootsteps reads to pick the
    /// footprint.
    /// </summary>
    void SetBlendShapes (ArmorType armorType, Armor armor)
    {
        if(armorType == ArmorType.legs)
        {
            playerBody.SetBlendShapeWeight(0, armor.blendStrength);
        }
        else if (armorType == ArmorType.shoes)
        {
            playerBody.SetBlendShapeWeight(1, armor.blendStrength);
            hasShoes = true;
        }
        else if (armorType == ArmorType.torso)
        {
            playerBody.SetBlendShapeWeight(2, armor.blendStrength);
        }
        else if(armorType == ArmorType.hat)
        {
            hat.enabled = false;
        }
    }

    void BlendShapesReset()
    {
        hasShoes = false;
        hat.enabled = true;
        playerBody.SetBlendShapeWeight(0, 0);
        playerBody.SetBlendShapeWeight(1, 0);
        playerBody.SetBlendShapeWeight(2, 0);
    }

    /// <summary>
    /// The clone reuses the body's bones and root bone, so it deforms with the player's skeleton;
    /// ArmorInfo lets ChangeMaterials find the source Armor later.
    /// </summary>
    void TransferMesh(SkinnedMeshRenderer mesh, Armor armor)
    {
        var clone = Instantiate(mesh);
        clone.transform.parent = playerBody.transform;

        clone.bones = playerBody.bones;
        clone.rootBone = playerBody.rootBone;

        //Guarda los traspasos de armadura
        ArmorInfo info = clone.gameObject.AddComponent<ArmorInfo>();
        info.currentArmor = armor;
    }

    /// <summary>
    /// Hat maps to 0, torso to 1, legs to 2, and every other type, shoes included, to 3.
    /// </summary>
    public int GetTargetIndex (Armor armor)
    {
        if(armor.armorType == ArmorType.hat)
        {
            return 0;
        }
        else if(armor.armorType == ArmorType.torso)
        {
            return 1;
        }
        else if(armor.armorType == ArmorType.legs)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    public bool HasCorrectSlot (Item item, int index)
    {
        if(!IsItemArmor(item))
        {
            return false;
        }

        Armor armor = (Armor)item;
        if(GetTargetIndex(armor) == index)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the exact runtime type, so a subclass of Armor does not count here.
    /// </summary>
    bool IsItemArmor(Item item)
    {
        if(item.GetType() == typeof(Armor))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //Cambio de materiales por armadura para fada entre animaciones
    public void ChangeMaterials (bool outline)
    {
        Material bodyMaterial;

        if (outline)
        {
            bodyMaterial = normalBodyMat;
        }

        else
        {
            bodyMaterial = menuBodyMat;
        }

        //Para darle un material guardado y poder hacer el traspaso de materiales más fluido
        playerBody.material = bodyMaterial;

        // Expects every child of the body to have a SkinnedMeshRenderer with an ArmorInfo, as
        // clones from TransferMesh do; true picks normal materials, false menu ones.
        foreach (Transform child in playerBody.transform)
        {
            SkinnedMeshRenderer mesh = child.GetComponent<SkinnedMeshRenderer>();
            ArmorInfo armorInfo = mesh.GetComponent<ArmorInfo>();

            Material mat;

            if (outline)
            {
                mat = armorInfo.currentArmor.normalMaterial;
            }

            else
            {
                mat = armorInfo.currentArmor.menuMaterial;
            }

            mesh.material = mat;
        }
    }

    //Necesario para cuando el jugador elimina algo de su inventario
    public void RefreshArmorSlots()
    {
        foreach (Transform tr in GetComponent<CustomInventory>().slotsParent)
        {
            tr.GetComponent<ArmorSlot>().ForceRefresh();
        }
    }
}
