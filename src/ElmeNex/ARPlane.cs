/*
 * This represents one detected AR plane. SetAnchorData copies the anchor's pose onto this
 * transform and sizes the sprite, its box collider and the optional texture from the anchor's
 * extent and center. Select and Unselect swap the sprite colour with the colour saved in Awake, so
 * Awake must run first.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

namespace ElmeNex
{
    public partial class ARPlane : MonoBehaviour
    {
        public SpriteRenderer planeSprite;
        /// <summary>Optional texture laid over the plane, scaled to it.</summary>
        public GameObject planeTexture;
        /// <summary>Size of the plane texture at scale 1.</summary>
        public float planeSize = 1f;
        public Color selectionColor = Color.white;

        public ARPlaneAnchor AnchorData { get; private set; }

        private BoxCollider boxCollider;
        private Color originalColor;

        private void Awake()
        {
            // The collider sits on the sprite's object and is resized in SetAnchorData.
            boxCollider = planeSprite.GetComponent<BoxCollider>();
            originalColor = planeSprite.color;
        }

        private void OnDestroy()
        {
        }

        public void SetLayerRecursively(Transform _who, int _layer)
        {
            _who.gameObject.layer = _layer;
            // The array holds _who and all of its descendants, not only direct children, hence the
            // skip below.
            Transform[] _children = _who.GetComponentsInChildren<Transform>();
            int _childrenSize = _children.Length;
            for (int i = 0; i < _childrenSize; i++)
            {
                Transform _child = _children[i];
                if (_child == _who.transform)
                {
                    continue;
                }

                SetLayerRecursively(_child, _layer);
            }
        }

        public void SetAnchorData(ARPlaneAnchor _anchorData)
        {
            AnchorData = _anchorData;
            transform.position = UnityARMatrixOps.GetPosition(AnchorData.transform);
            transform.rotation = UnityARMatrixOps.GetRotation(AnchorData.transform);
            Transform _planeSpriteTransform = planeSprite.transform;
            planeSprite.size = new Vector2(AnchorData.extent.x, AnchorData.extent.z);
            // Extent x and z become the sprite's width and height, and the collider gets a fixed
            // 0.01 depth.
            boxCollider.size = new Vector3(AnchorData.extent.x, AnchorData.extent.z, 0.01f);
            // Center z is negated before it is used as the local position of both the sprite and
            // the texture.
            Vector3 _center = new Vector3(AnchorData.center.x, AnchorData.center.y, -AnchorData.center.z);
            _planeSpriteTransform.localPosition = _center;
            if (planeTexture != null)
            {
                // For example, an extent of 2 by 3 with planeSize 0.5 gives a scale of (4, 1, 6).
                planeTexture.transform.localScale = new Vector3(AnchorData.extent.x / planeSize,
                    1, AnchorData.extent.z / planeSize);
                planeTexture.transform.localPosition = _center;
                Animate();
            }
        }

        public void Select()
        {
            planeSprite.color = selectionColor;
        }

        public void Unselect()
        {
            planeSprite.color = originalColor;
        }

        public void Remove()
        {
            // This destroys the whole plane GameObject, not just this component.
            Destroy(gameObject);
        }

        public void Toggle(bool _toggle)
        {
            gameObject.SetActive(_toggle);
        }

        public void Animate()
        {
            if (planeTexture != null)
            {
            }
        }
    }
}
