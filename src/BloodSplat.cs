/*
 * Scatters decals once at start: each of bloodSplatQuantity passes picks a random prefab, places
 * it near this object, spins it about the vertical and scales it randomly.
 */
using UnityEngine;

public partial class BloodSplat : MonoBehaviour

{
    [System.Serializable]
    public class SizeVariation
    {
        public float min = 1f;
        public float max = 1f;
    }

    public GameObject[] bloodSplat = new GameObject[0];
    public int bloodSplatQuantity;
    public SizeVariation sizeVariation = new SizeVariation();

    void Start()
    {
        for (int i = 0; i < bloodSplatQuantity; i++)
        {
            // The offset lies within one unit, but only x and z are kept, because y is replaced by
            // a fixed world height rather than one relative to this object.
            Vector3 _RandomPosition = transform.position + Random.insideUnitSphere;
            _RandomPosition.y = 0.05f;

            Quaternion _RandomRotation = Quaternion.LookRotation(Vector3.up) * Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward);

            // bloodSplat must be non-empty whenever the quantity is positive; the integer Range
            // excludes Length, so every index it returns is valid.
            GameObject _BloodSplat = Instantiate(bloodSplat[Random.Range(0, bloodSplat.Length)], _RandomPosition, _RandomRotation);

            _BloodSplat.transform.localScale = _BloodSplat.transform.localScale * Random.Range(sizeVariation.min, sizeVariation.max);
        }
    }
}
