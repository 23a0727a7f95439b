/*
 * Shows the parent window's fighter as a rendered texture and can zoom onto the fighter's head.
 * ShowGladiator asks the parent to render the fighter. While it waits, it shows a copy of the
 * previous frame with a loading indicator. When the render callback arrives, it attaches drag
 * input, applies any requested pose and records the fighter's original position the first time a
 * new fighter is shown. FocusHead uses that position and the m_headMode flag to move the fighter
 * in and out of head view. OnWindowClose releases the backup texture.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public partial class CustomizationDetailView : MonoBehaviour
{
    

    public bool IsBusy
    {
        get { return m_fighterImg.IsBusy; }
    }
    
    public void ActiveModule(
        CustomizationWindow parent,
        bool active)
    {
        // m_parent must be set before ShowGladiator runs, because the render request and its
        // callback both read m_parent.Fighter.
        m_parent = parent;
        ShowGladiator(false);

        this.gameObject.SetActive(active);
    }

    public void ShowGladiator(
        bool overrideRotation = false,
        float targetRotation = 0.0f,
        float x = 0.0f, float y = 0.0f, float z = 0.0f)
    {
        var onFighterRendered = new Action<GameObject, Texture>((go,tex)=>{

                this.m_fighterImg.gameObject.SetActive(true);
                go.GetComponent<OrbitalObject>().Btn = this.m_fighterImg.GetComponent<DragButton>();

                if (overrideRotation)
                {
                    go.transform.localRotation =  Quaternion.Euler(0, targetRotation, 0);
                    go.transform.localPosition = new Vector3(x, y, z);
                }
                m_fighterImg.rawImg.color = Color.white;
                m_fighterImg.SetTexture(tex);

                // The position is recorded only when the fighter changes, so re-rendering the same
                // fighter keeps the pre-zoom position that FocusHead restores.
                if(m_currentFighter!=m_parent.Fighter)
                {
                    //do it only once
                    m_currentFighter = m_parent.Fighter;
                    m_fighterOriginalPosition = go.transform.position;
                    m_headMode = false;
                }
            });

       

        var rawImg = this.m_fighterImg.rawImg;
        var tex = rawImg.texture;
        if (tex != null)
        {
            // The backup is created once at the size of the first texture. Later blits are scaled
            // into that size.
            if(m_backup == null)
                m_backup = new RenderTexture(tex.width, tex.height, 16);

            // Copying the current frame keeps the old image on screen until the new render
            // replaces it in the callback.
            Graphics.Blit(tex, m_backup);
            m_fighterImg.SetTexture(m_backup);
            m_fighterImg.ShowLoading();
        }

        m_parent.InstantiateAndRenderFighter(
            m_parent.Fighter,
            this.m_fighterImg.transform as RectTransform,
            onFighterRendered
        );

    }


    public void FocusHead(bool focusOnHead = true)
    {
        if(m_parent == null) return;
        if(m_parent.FighterGO==null) return;

        var objectRenderer = ObjectRenderer.Instance;

        // ToggleRotateArroundCenterOfMass flips a mode, so m_headMode ensures each direction fires
        // only once. A repeated call with the same argument only re-applies the helmet visibility.
        if(objectRenderer != null && !focusOnHead && m_headMode)
        {
            m_parent.FighterGO.transform.position = m_fighterOriginalPosition;
            
            m_parent.FighterGO.GetComponent<OrbitalObject>().ToggleRotateArroundCenterOfMass();
            m_headMode = false;
        }

        if(objectRenderer != null && focusOnHead && !m_headMode)
        {
            // The target is 7 units along the renderer anchor's forward axis and 0.25 down from
            // the anchor.
            var pos = objectRenderer.anchor.position +

                      objectRenderer.anchor.forward *7f+
                      Vector3.down * 0.25f
            ;

            
            //ensure one update for the animator
            m_parent.FighterGO.GetComponent<Animator>().Update(Time.deltaTime);
            var fEq = m_parent.FighterGO.GetComponent<FighterEquipment>();
            var helmetAnchor =  fEq.helmetAnchor.position ;
            
            // The whole fighter is shifted by the gap between the target and the helmet anchor, so
            // the helmet anchor lands on the target point.
            var dif = pos - helmetAnchor;
            m_parent.FighterGO.transform.position+= dif;

            m_parent.FighterGO.GetComponent<OrbitalObject>().ToggleRotateArroundCenterOfMass();
            m_headMode = true;
        }

        //toggle helmet
        if(focusOnHead)
            ToggleHelmet(false, m_parent.FighterGO);
        else
            ToggleHelmet(true, m_parent.FighterGO);
    }

    


    Vector3 m_fighterOriginalPosition;
    bool m_headMode;

    /// <summary>
    /// Does nothing when no item is in the Head slot. When hiding the helmet, it passes null as the
    /// helmet to the skin configurator along with hiding the helmet object.
    /// </summary>
    void ToggleHelmet(bool toggle, GameObject fighterGO)
    {
        var fighterEquipment = fighterGO.GetComponent<FighterEquipment>();
        var helmet = fighterEquipment.GetItem(SlotType.Head);

        if (helmet != null)
        {
            if(toggle)
                m_parent.FighterGO.GetComponent<FighterVisualAspectConfigurator>().ApplyHelmetSkinConfig(
                    m_parent.Fighter.savableSkinConfig.GetSkinConfig(), 
                    helmet
                );
            else 
                m_parent.FighterGO.GetComponent<FighterVisualAspectConfigurator>().ApplyHelmetSkinConfig(
                    m_parent.Fighter.savableSkinConfig.GetSkinConfig(), 
                    null
                );

            helmet.gameObject.SetActive(toggle);
        }
    }

    /// <summary>
    /// Destroying the render texture frees it, and nulling the field lets the next ShowGladiator
    /// create a fresh one.
    /// </summary>
    public void OnWindowClose()
    {
        if(m_backup != null)
        {
            Destroy(m_backup);
            m_backup = null;
        }
    }

}
