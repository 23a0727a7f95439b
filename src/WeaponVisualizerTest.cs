/*
 * Test viewer for weapon prefabs. Prefabs are loaded from five Resources folders and grouped by
 * category. One weapon is shown at a time on a rotating anchor, and the user can step through it
 * with wraparound. Each shown weapon gets a pass/fail mark based on the components and children it
 * has. Material presets can be swapped in while the weapon keeps its own textures. A fighter model
 * can be spawned with an animator taken from another prefab, and copies of the shown weapon are
 * attached to its arm anchors.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class WeaponVisualizerTest : MonoBehaviour 
{
    public Transform anchor;
    public Transform fighterAnchor;
    public float rotationSpeed = 30f;
    public bool autoEquipOnWeaponChange;
    public Text weaponName;
    public GameObject checkOk;
    public GameObject checkWrong;
    public GameObject visualModel;
    public GameObject cityInfo;
    public Material woodMaterialPreset;
    public Material rustMaterialPreset;
    public Material silverMaterialPreset;
    public Material goldMaterialPreset;
    private Material originalMaterialPreset;
    private GameObject[] shields;
    private GameObject[] oneHand;
    private GameObject[] twoHands;
    private GameObject[] spears;
    private GameObject[] dual;
    /// <summary>
    /// Starts empty and is set to one of the category arrays by ChangeWeaponCategory.
    /// </summary>
    private GameObject[] weapons = new GameObject[0];
    private int currentWeapon;
    private GameObject instantiatedWeapon;
    private GameObject currentFighter;
    private GameObject leftWepaonInstance;
    private GameObject rightWepaonInstance;

    void Start () 
    {
        shields = Resources.LoadAll<GameObject>("Weapons/Shield");
        oneHand = Resources.LoadAll<GameObject>("Weapons/OneHand");
        twoHands = Resources.LoadAll<GameObject>("Weapons/TwoHands");
        spears = Resources.LoadAll<GameObject>("Weapons/Spear");
        dual = Resources.LoadAll<GameObject>("Weapons/Dual");

        // Enum.Parse throws if the string is not an EquipableType name, so category strings must
        // match the enum exactly.
        ChangeWeaponCategory("DUAL");
    }
    
    void Update ()
    {
        // The turn is scaled by frame time, so rotationSpeed is in degrees per second: 30 gives
        // one full turn every 12 seconds.
        anchor.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
    }

    #region Public

    public void NextWeapon()
    {
        ChangeWeapon(1);
    }

    public void PreviousWeapon()
    {
        ChangeWeapon(-1);
    }

    private void ChangeWeapon(int _direction)
    {
        // Index wraps at both ends. With 4 weapons, 3 + 1 = 4 becomes 0, and 0 - 1 = -1 becomes 3.
        // The category must hold at least one prefab for the lookup below.
        currentWeapon += _direction;
        if (currentWeapon >= weapons.Length)
        {
            currentWeapon = 0;
        }
        else if (currentWeapon < 0)
        {
            currentWeapon = weapons.Length - 1;
        }

        // Only one display instance exists at a time.
        if (instantiatedWeapon != null)
        {
            Destroy(instantiatedWeapon);
        }

        instantiatedWeapon = Instantiate(weapons[currentWeapon], anchor.position, anchor.rotation);
        // Parenting to the anchor makes the weapon turn with it in Update.
        instantiatedWeapon.transform.parent = anchor;

        Renderer _instantiatedWeaponRenderer = instantiatedWeapon.GetComponent<Renderer>();
        // A copy of the instance's own material is kept as the original preset.
        // ChangeMaterialOriginal restores from it, and every preset swap reads the weapon's
        // textures from it. If there is no Renderer, the copy from the previous weapon stays.
        if (_instantiatedWeaponRenderer != null)
            originalMaterialPreset = new Material(_instantiatedWeaponRenderer.material);

        CheckWeapon(instantiatedWeapon);

        // Instantiate appends "(Clone)" to the name, so it is removed for display.
        weaponName.text = instantiatedWeapon.name.Replace("(Clone)", string.Empty);
        weaponName.ArabicFix();

        if (autoEquipOnWeaponChange)
        {
            EquipWeapon();
        }
    }

    void OnDisable()
    {

    }

    public void ChangeMaterialWood()
    {
        ChangeMaterialTo(woodMaterialPreset);
    }

    public void ChangeMaterialRust()
    {
        ChangeMaterialTo(rustMaterialPreset);
    }

    public void ChangeMaterialOriginal()
    {
        ChangeMaterialTo(originalMaterialPreset);
    }

    public void ChangeMaterialSilver()
    {
        ChangeMaterialTo(silverMaterialPreset);
    }

    public void ChangeMaterialGold()
    {
        ChangeMaterialTo(goldMaterialPreset);
    }

    private void ChangeMaterialTo(Material _materialToChangeTo)
    {
        // Preset properties are copied first, then the three texture slots are restored from the
        // saved original. The result takes the preset's shading values but keeps the weapon's own
        // textures.
        instantiatedWeapon.GetComponent<Renderer>().material.CopyPropertiesFromMaterial(_materialToChangeTo);
        instantiatedWeapon.GetComponent<Renderer>().material.SetTexture("_MainTex", originalMaterialPreset.GetTexture("_MainTex"));
        instantiatedWeapon.GetComponent<Renderer>().material.SetTexture("_MOSE", originalMaterialPreset.GetTexture("_MOSE"));
        instantiatedWeapon.GetComponent<Renderer>().material.SetTexture("_BumpMap", originalMaterialPreset.GetTexture("_BumpMap"));
    }

    public void ChangeWeaponCategory(string _type)
    {
        // Resetting to 0 and calling ChangeWeapon(0) shows the first weapon of the new category
        // without stepping. A value with no case leaves the current array in place.
        currentWeapon = 0;

        switch((EquipableType) System.Enum.Parse(typeof(EquipableType), _type))
        {
            case EquipableType.ONEHAND:
                weapons = oneHand;
                break;
            case EquipableType.TWOHANDS:
                weapons = twoHands;
                break;
            case EquipableType.SPEAR:                                
                weapons = spears;
                break;
            case EquipableType.DUAL:
                weapons = dual;
                break;
            case EquipableType.SHIELD:
                weapons = shields;
                break;
        }

        ChangeWeapon(currentWeapon);
    }
    #endregion

    #region Private

    private void CheckWeapon(GameObject _weapon)
    {
        // A weapon passes only if it has a WeaponTrailEffect, a Weapon component, and a direct
        // child whose name contains "HitPoint". Iterating a Transform visits direct children only.
        if(_weapon.GetComponent<WeaponTrailEffect>() == null)
        {
            ChangeUICheck(false);
            return;
        }

        if(_weapon.GetComponent<Weapon>() == null)
        {
            ChangeUICheck(false);
            return;
        }

        bool _hasOneHitPoint = false;

        foreach (Transform _t in _weapon.transform)
        {
            if (_t.name.Contains("HitPoint"))
            {
                _hasOneHitPoint = true;
                break;
            }
        }

        ChangeUICheck(_hasOneHitPoint);
    }

    private void ChangeUICheck(bool _isOk)
    {
        if (_isOk)
        {
            checkOk.SetActive(true);
            checkWrong.SetActive(false);
        }
        else
        {
            checkOk.SetActive(false);
            checkWrong.SetActive(true);
        }
    }

    public void InstanitateFighter()
    {
        // Both prefabs are needed: visualModel supplies the body and cityInfo the animator data.
        if (visualModel == null)
            return;

        if (cityInfo == null)
            return;

        currentFighter = Instantiate(visualModel);
        currentFighter.transform.position = fighterAnchor.position;
        currentFighter.transform.rotation = fighterAnchor.rotation;

        // The cityInfo instance serves only as the source of the runtime animator controller and
        // avatar copied to the new Animator.
        GameObject info = Instantiate(cityInfo);
        
        Animator newAnim = currentFighter.AddComponent<Animator>();
        newAnim.runtimeAnimatorController = info.GetComponent<Animator>().runtimeAnimatorController;
        newAnim.avatar = info.GetComponent<Animator>().avatar;
    }

    public void EquipWeapon()
    {
        // Does nothing until InstanitateFighter has created a fighter.
        if (currentFighter == null)
            return;

        // Earlier equipped copies are removed right away, so each call leaves only the new set on
        // the fighter.
        DestroyImmediate(rightWepaonInstance);
        DestroyImmediate(leftWepaonInstance);

        // The hand is chosen from the displayed name: "Shield" goes to the left arm, "Dual" puts
        // one copy on each arm, and anything else goes to the right arm.
        if(instantiatedWeapon.name.Contains("Shield"))
        {
            leftWepaonInstance = Instantiate(instantiatedWeapon);
            FixWeaponToAnchor(leftWepaonInstance, currentFighter.GetComponent<FighterEquipment>().leftArmAnchor, currentFighter.GetComponent<FighterEquipment>().weaponSizeScaler);
        }
        else if (instantiatedWeapon.name.Contains("Dual"))
        {
            rightWepaonInstance = Instantiate(instantiatedWeapon);
            FixWeaponToAnchor(rightWepaonInstance, currentFighter.GetComponent<FighterEquipment>().rightArmAnchor, currentFighter.GetComponent<FighterEquipment>().weaponSizeScaler);

            leftWepaonInstance = Instantiate(instantiatedWeapon);
            FixWeaponToAnchor(leftWepaonInstance, currentFighter.GetComponent<FighterEquipment>().leftArmAnchor, currentFighter.GetComponent<FighterEquipment>().weaponSizeScaler);
        }
        else
        {
            rightWepaonInstance = Instantiate(instantiatedWeapon);
            FixWeaponToAnchor(rightWepaonInstance, currentFighter.GetComponent<FighterEquipment>().rightArmAnchor, currentFighter.GetComponent<FighterEquipment>().weaponSizeScaler);
        }
    }

    private void FixWeaponToAnchor(GameObject _wapon, Transform _anchor, float _weaponSizeScaler)
    {
        // The weapon is snapped to the anchor's origin and takes its rotation. Scale is multiplied
        // rather than set, so a prefab scale of 1 with a scaler of 0.8 gives 0.8.
        _wapon.transform.parent = _anchor;
        _wapon.transform.localPosition = Vector3.zero;
        _wapon.transform.rotation = _anchor.rotation;
        _wapon.transform.localScale *= _weaponSizeScaler;
    }

    #endregion
}
